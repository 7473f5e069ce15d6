/*
 * Describes one mail recipient as an address with an optional display name and a
 * MapiMailMessage.RecipientType that defaults to To, and converts it into the MapiRecipDesc
 * structure used for MAPI interop.
 */
namespace CSampler_Pro
{
    public class Recipient
    {
        public string Address;
        public string DisplayName;
        public MapiMailMessage.RecipientType RecipientType = MapiMailMessage.RecipientType.To;

        public Recipient(string address)
        {
            Address = address;
        }

        public Recipient(string address, string displayName)
        {
            Address = address;
            DisplayName = displayName;
        }

        public Recipient(string address, MapiMailMessage.RecipientType recipientType)
        {
            Address = address;
            RecipientType = recipientType;
        }

        public Recipient(string address, string displayName, MapiMailMessage.RecipientType recipientType)
        {
            Address = address;
            DisplayName = displayName;
            RecipientType = recipientType;
        }

        /// <summary>
        /// Without a display name the address goes into Name and the Address field stays unset;
        /// with one, both are filled. RecipientClass takes the numeric value of RecipientType.
        /// </summary>
        internal MapiMailMessage.MAPIHelperInterop.MapiRecipDesc GetInteropRepresentation()
        {
            MapiMailMessage.MAPIHelperInterop.MapiRecipDesc descriptor = new MapiMailMessage.MAPIHelperInterop.MapiRecipDesc();

            if (DisplayName == null)
            {
                descriptor.Name = Address;
            }
            else
            {
                descriptor.Name = DisplayName;
                descriptor.Address = Address;
            }

            descriptor.RecipientClass = (int)RecipientType;
            return descriptor;
        }
    }
}
