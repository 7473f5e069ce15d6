using System.Collections.Generic;

namespace CSampler_Pro
{
    public class MapiMailMessage
    {
        public enum RecipientType
        {
            To = 1,
            CC = 2,
            BCC = 3
        }

        public RecipientCollection Recipients = new RecipientCollection();

        public List<string> Files = new List<string>();

        public MapiMailMessage(string subject, string body)
        {
        }

        public void ShowDialog()
        {
        }

        internal class MAPIHelperInterop
        {
            public class MapiRecipDesc
            {
                public int Reserved;
                public int RecipientClass;
                public string Name;
                public string Address;
            }
        }
    }
}
