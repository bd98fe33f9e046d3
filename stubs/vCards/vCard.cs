// Stand-in for the vCard library Thought.vCards, with the members that ncid.Net calls. It reads
// vCard files of versions 2.1 and 3.0: the name (N, FN, TITLE), the phone numbers (TEL) and the
// photos given inline in base64 (PHOTO).
namespace Thought.vCards
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Text;

    public class vCardPhone
    {
        public vCardPhone(string fullNumber)
        {
            FullNumber = fullNumber;
        }

        public string FullNumber { get; set; }
    }

    public class vCardPhoto
    {
        readonly byte[] data;

        public vCardPhoto(byte[] data)
        {
            this.data = data;
        }

        public byte[] GetBytes()
        {
            return data;
        }

        public Bitmap GetBitmap()
        {
            return new Bitmap(new MemoryStream(data));
        }
    }

    public class vCard
    {
        public vCard(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                Read(reader);
            }
        }

        public vCard(TextReader input)
        {
            Read(input);
        }

        public string Title { get; set; } = string.Empty;

        public string GivenName { get; set; } = string.Empty;

        public string FamilyName { get; set; } = string.Empty;

        public string FormattedName { get; set; } = string.Empty;

        public List<vCardPhone> Phones { get; } = new List<vCardPhone>();

        public List<vCardPhoto> Photos { get; } = new List<vCardPhoto>();

        void Read(TextReader input)
        {
            string property = null;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                // A line that starts with a blank continues the one before (folding).
                if (property != null && line.Length > 0 && (line[0] == ' ' || line[0] == '\t'))
                {
                    property += line.Substring(1);
                    continue;
                }
                if (property != null)
                    ReadProperty(property);
                property = line;
            }
            if (property != null)
                ReadProperty(property);
        }

        /// <summary>
        /// One property such as "item1.TEL;TYPE=WORK:+1 203 555 0100": its group, name,
        /// parameters and value.
        /// </summary>
        void ReadProperty(string property)
        {
            int colon = property.IndexOf(':');
            if (colon <= 0)
                return;
            string[] head = property.Substring(0, colon).Split(';');
            string value = property.Substring(colon + 1);
            string name = head[0].Substring(head[0].IndexOf('.') + 1).ToUpperInvariant();

            switch (name)
            {
                case "N":
                    List<string> parts = Split(value);
                    FamilyName = parts[0];
                    GivenName = parts.Count > 1 ? parts[1] : string.Empty;
                    break;
                case "FN":
                    FormattedName = Unescape(value);
                    break;
                case "TITLE":
                    Title = Unescape(value);
                    break;
                // The TYPE parameters of a number are dropped here; Thought.vCards records them as
                // the phone's type.
                case "TEL":
                    Phones.Add(new vCardPhone(Unescape(value)));
                    break;
                case "PHOTO":
                    // A photo given by URL rather than inline data is skipped in this stub,
                    // whereas Thought.vCards keeps it as a vCardPhoto with its Url.
                    if (IsBase64(head))
                        Photos.Add(new vCardPhoto(Convert.FromBase64String(value.Replace(" ", string.Empty).Replace("\t", string.Empty))));
                    break;
            }
        }

        /// <summary>
        /// ENCODING=b (3.0), ENCODING=BASE64 or a bare BASE64 (2.1).
        /// </summary>
        static bool IsBase64(string[] head)
        {
            for (int i = 1; i < head.Length; i++)
            {
                string parameter = head[i].ToUpperInvariant();
                if (parameter == "BASE64" || parameter == "ENCODING=B" || parameter == "ENCODING=BASE64")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The fields of a structured value, split at each ';' that is not escaped.
        /// </summary>
        static List<string> Split(string value)
        {
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    part.Append(value[i]).Append(value[++i]);
                }
                else if (value[i] == ';')
                {
                    parts.Add(Unescape(part.ToString()));
                    part.Clear();
                }
                else
                {
                    part.Append(value[i]);
                }
            }
            parts.Add(Unescape(part.ToString()));
            return parts;
        }

        static string Unescape(string value)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    char c = value[++i];
                    text.Append(c == 'n' || c == 'N' ? '\n' : c);
                }
                else
                {
                    text.Append(value[i]);
                }
            }
            return text.ToString().Trim();
        }
    }
}
