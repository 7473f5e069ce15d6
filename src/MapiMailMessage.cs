/*
 * Builds a Simple MAPI message from a subject, a body, recipients and attachment paths, and hands
 * it to MAPISendMail, which shows the mail program's compose window. Callers fill Recipients and
 * Files before calling ShowDialog. ShowDialog passes the recipients through the collection's
 * interop form and writes one unmanaged file descriptor per path, freeing those descriptors
 * whether or not the call succeeds. Return codes above user abort become exceptions whose text
 * comes from the errores table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace CSampler_Pro
{
    /// <summary>
    /// A new e-mail handed to the user's mail program through Windows' Simple MAPI: ShowDialog
    /// opens it with the subject, body, recipients and attached files, for the user to send.
    /// </summary>
    public class MapiMailMessage
    {
        /// <summary>
        /// The values match Simple MAPI's recipient classes (MAPI_TO, MAPI_CC, MAPI_BCC), which
        /// MapiRecipDesc.RecipientClass carries.
        /// </summary>
        public enum RecipientType
        {
            To = 1,
            CC = 2,
            BCC = 3
        }

        private string subject;
        private string body;

        public RecipientCollection Recipients = new RecipientCollection();

        /// <summary>
        /// Full paths of the files to attach; each path's name without its folder becomes the name
        /// shown for the attachment.
        /// </summary>
        public List<string> Files = new List<string>();

        public MapiMailMessage(string subject, string body)
        {
            this.subject = subject;
            this.body = body;
        }

        /// <summary>
        /// Opens the mail program's new-message window and returns when it has taken the message.
        /// A MAPI failure code becomes an exception; the user cancelling is not a failure.
        /// </summary>
        public void ShowDialog()
        {
            MAPIHelperInterop.MapiMessage message = new MAPIHelperInterop.MapiMessage();
            message.Subject = subject;
            message.NoteText = body;

            // The interop array backs message.Recipients, so it is disposed only after
            // MAPISendMail has returned.
            using (RecipientCollection.InteropRecipientCollection recipientes = Recipients.GetInteropRepresentation())
            {
                message.Recipients = recipientes.Handle;
                message.RecipientCount = Recipients.Count;

                IntPtr archivos = IntPtr.Zero;
                // With this layout a descriptor takes 24 bytes in a 32-bit process (three ints,
                // three pointers) and 40 in a 64-bit one, where the ints are padded to 16; three
                // files then take 120 bytes, with the third at offset 80.
                int size = Marshal.SizeOf(typeof(MAPIHelperInterop.MapiFileDesc));

                try
                {
                    if (Files.Count > 0)
                    {
                        archivos = Marshal.AllocHGlobal(Files.Count * size);
                        for (int i = 0; i < Files.Count; i++)
                        {
                            MAPIHelperInterop.MapiFileDesc archivo = new MAPIHelperInterop.MapiFileDesc();
                            // -1 lets the mail program place each attachment itself.
                            archivo.Position = -1;
                            archivo.PathName = Files[i];
                            archivo.FileName = Path.GetFileName(Files[i]);
                            // false because the block is fresh, so there are no old strings in it
                            // to free.
                            Marshal.StructureToPtr(archivo, new IntPtr(archivos.ToInt64() + i * size), false);
                        }
                    }
                    // With no files this stays IntPtr.Zero and FileCount stays 0, so the message
                    // has no attachments.
                    message.Files = archivos;
                    message.FileCount = Files.Count;

                    // No session and no parent window; MAPI_LOGON_UI lets MAPI ask for a logon,
                    // and MAPI_DIALOG shows the message to the user instead of sending it
                    // directly.
                    int error = MAPIHelperInterop.MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPIHelperInterop.MAPI_LOGON_UI | MAPIHelperInterop.MAPI_DIALOG, 0);

                    // 0 is success and 1 is the user cancelling; anything higher is reported, so
                    // 11 gives "A specified attachment was not found" and 30, past the end of the
                    // table, gives "error 30".
                    if (error > MAPIHelperInterop.MAPI_USER_ABORT)
                        throw new Exception("MAPISendMail: " + (error < errores.Length ? errores[error] : "error " + error));
                }
                finally
                {
                    if (archivos != IntPtr.Zero)
                    {
                        // DestroyStructure frees the ANSI copies of PathName and FileName that
                        // StructureToPtr allocated, before the block itself is released.
                        for (int i = 0; i < Files.Count; i++)
                            Marshal.DestroyStructure(new IntPtr(archivos.ToInt64() + i * size), typeof(MAPIHelperInterop.MapiFileDesc));
                        Marshal.FreeHGlobal(archivos);
                    }
                }
            }
        }

        // Simple MAPI's return codes, by number.
        private static readonly string[] errores =
        {
            "OK", "User abort", "General MAPI failure", "MAPI login failure", "Disk full",
            "Insufficient memory", "Access denied", "-unknown-", "Too many sessions",
            "Too many files were specified", "Too many recipients were specified",
            "A specified attachment was not found", "Attachment open failure",
            "Attachment write failure", "Unknown recipient", "Bad recipient type", "No messages",
            "Invalid message", "Text too large", "Invalid session", "Type not supported",
            "A recipient was specified ambiguously", "Message in use", "Network failure",
            "Invalid edit fields", "Invalid recipients", "Not supported"
        };

        /// <summary>
        /// Simple MAPI's structures and call (MAPI.h): ULONG fields are 32-bit, pointers and strings
        /// (ANSI) native size.
        /// </summary>
        internal class MAPIHelperInterop
        {
            public const int MAPI_USER_ABORT = 1;
            public const int MAPI_LOGON_UI = 0x1;
            public const int MAPI_DIALOG = 0x8;

            /// <summary>
            /// These are declared as classes, so passing one by value marshals a pointer to the
            /// structure, which is what MAPISendMail expects for its message.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public class MapiMessage
            {
                public int Reserved;
                public string Subject;
                public string NoteText;
                public string MessageType;
                public string DateReceived;
                public string ConversationID;
                public int Flags;
                public IntPtr Originator;
                public int RecipientCount;
                public IntPtr Recipients;
                public int FileCount;
                public IntPtr Files;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public class MapiRecipDesc
            {
                public int Reserved;
                public int RecipientClass;
                public string Name;
                public string Address;
                public int EntryIdSize;
                public IntPtr EntryId;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public class MapiFileDesc
            {
                public int Reserved;
                public int Flags;
                public int Position;
                public string PathName;
                public string FileName;
                public IntPtr FileType;
            }

            [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
            public static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);
        }
    }
}
