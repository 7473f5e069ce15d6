/*
 * Typed CollectionBase of Recipient objects for a MAPI mail message. The Add overloads build a
 * Recipient from an address plus an optional display name and recipient type.
 * GetInteropRepresentation copies every recipient into one contiguous unmanaged array of
 * MapiRecipDesc structures for a native call. The caller must dispose that result to release the
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace CSampler_Pro
{
	public class RecipientCollection : CollectionBase
	{
		public void Add(Recipient value)
		{
			List.Add(value);
		}

		public void Add(string address)
		{
			this.Add(new Recipient(address));
		}

		public void Add(string address, string displayName)
		{
			this.Add(new Recipient(address, displayName));
		}

		public void Add(string address, MapiMailMessage.RecipientType recipientType)
		{
			this.Add(new Recipient(address, recipientType));
		}

		public void Add(string address, string displayName, MapiMailMessage.RecipientType recipientType)
		{
			this.Add(new Recipient(address, displayName, recipientType));
		}

		public Recipient this[int index]
		{
			get
			{
				return (Recipient)List[index];
			}
		}

		internal InteropRecipientCollection GetInteropRepresentation()
		{
			return new InteropRecipientCollection(this);
		}

		/// <summary>
		/// Owns one HGlobal block holding _count MapiRecipDesc structures laid out back to back.
		/// This is a struct, so copies share the same handle, and only one copy should be disposed.
		/// </summary>
		internal struct InteropRecipientCollection : IDisposable
		{
			public InteropRecipientCollection(RecipientCollection outer)
			{
				_count = outer.Count;
				// An empty collection allocates nothing and passes a zero handle, which makes
				// Dispose a no-op.
				if (_count == 0)
					_handle = IntPtr.Zero;
				else
				{
					int size = Marshal.SizeOf(typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc));  
					_handle = Marshal.AllocHGlobal(_count * size);
					long ptrOffset = _handle.ToInt64();
					foreach(Recipient recipient in outer)
					{
						// fDeleteOld is false because freshly allocated memory holds no previous
						// structure to free.
						Marshal.StructureToPtr(recipient.GetInteropRepresentation(), new IntPtr(ptrOffset), false);
						ptrOffset += size;
					}
				}
			}

			public IntPtr Handle
			{
				get
				{
					return _handle;
				}
			}

			/// <summary>
			/// DestroyStructure releases the memory marshalled inside each element before
			/// FreeHGlobal frees the block. Zeroing the handle makes a second Dispose on this same
			/// instance do nothing.
			/// </summary>
			public void Dispose()
			{
				if (_handle != IntPtr.Zero)
				{
					Type recipType = typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc);
					int size = Marshal.SizeOf(recipType);
					long ptrOffset = _handle.ToInt64();

					for (int x = 0; x < _count; x++)
					{
						Marshal.DestroyStructure(new IntPtr(ptrOffset), recipType);
						ptrOffset += size;
					}
					Marshal.FreeHGlobal(_handle);
					_handle = IntPtr.Zero;
					_count = 0;
				}
			}

			private IntPtr _handle;

			private int _count;
		}
	}
}
