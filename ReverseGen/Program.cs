/*
 * Exports the phone numbers of Outlook contacts into an XML phonebook. Main reads the output name
 * and optional dialing prefixes into PhoneNumber's static settings, opens an XmlTextWriter and
 * connects to Outlook through COM. It then walks each top-level folder and its direct subfolders.
 * ExtractFolder loads and shrinks each contact's picture and calls PrintEntry once per phone
 * field. PrintEntry writes one entry element holding the normalized number, the name and a base64
 * PNG picture. The single writer is passed to every call and is closed in Main's finally block.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using Microsoft.Office.Interop.Outlook;
using ncid.Net.PhoneNumbers;

namespace ncid.Net
{
    class Program
    {
        /// <summary>
        /// Passed to Items.Restrict so that only items whose message class is IPM.Contact are
        /// enumerated, which is what lets ExtractFolder cast each item to ContactItem.
        /// </summary>
        private const string filter = "[MessageClass] = \"IPM.Contact\"";

        #region Entry

        /// <summary>
        /// Returns silently without writing anything when the number or name is null or empty, or
        /// when PhoneNumber reduces the number to length zero. A non-empty comment is written as an
        /// XML comment before the element, for example "mobil: " followed by the name.
        /// </summary>
        private static void PrintEntry(XmlTextWriter wr, String number, String name, Image picture, String comment = null)
        {
            if (number == null || number.Length == 0)
                return;
            if (name == null || name.Length == 0)
                return;

            // Normalization depends on the static prefixes and codes set in Main, so those must be
            // configured before any entry is printed.
            PhoneNumber pn = new PhoneNumber(number);
            if (pn.Length == 0)
                return;

            if (comment != null && comment.Length > 0)
                wr.WriteComment(comment + ": " + name);

            wr.WriteStartElement("entry");

            wr.WriteAttributeString("number", pn.ToString());
            wr.WriteAttributeString("name", name);

            if (picture != null)
            {
                // The picture is re-encoded as PNG whatever its source format, and the whole
                // buffer is written as one base64 attribute value.
                MemoryStream m = new MemoryStream();
                picture.Save(m, ImageFormat.Png);

                wr.WriteStartAttribute("picture");
                wr.WriteBase64(m.ToArray(), 0, (int)m.Length);
                wr.WriteEndAttribute();
            }

            wr.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// The comma-separated second argument is parsed by Main in the order listed here; trailing
        /// fields may be omitted.
        /// </summary>
        static void Help()
        {
            Console.WriteLine(" 1.  Argument   Output file name");
            Console.WriteLine(" --- optional ---");
            Console.WriteLine(" 2.  Argument   International Prefix,Country Code,Area Prefix,Area Code,Local Prefix");
            Console.WriteLine(" --- Samples ---");
            Console.WriteLine("Gemany: ReverseGen outlook  00,49,0,69");
            Console.WriteLine("USA   : ReverseGen outlook 011,1,1,203,0");
            Console.WriteLine("Set special values in ncid.Net.config!");
        }

        /// <summary>
        /// Scales by the smaller of the width and height ratios, so the result fits inside the box
        /// and keeps its aspect ratio. For example, 144x144 into 72x96 gives ratios 0.5 and 0.667
        /// and picks 0.5, giving 72x72. Sizes are truncated by the int cast, the caller owns the
        /// returned bitmap, and the source is not disposed here.
        /// </summary>
        public static Image ResizeImage(Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            return b;
        }

        #region ExtractItems

        /// <summary>
        /// Prints the folder name indented by level, followed by the number of contacts processed.
        /// A failure on one contact skips only that contact. A failure in the folder itself, such
        /// as in Restrict, ends the loop and reports the count reached so far.
        /// </summary>
        private static void ExtractFolder(XmlTextWriter wr, Microsoft.Office.Interop.Outlook.MAPIFolder folder, int level = 0)
        {
            int cnt = 0;
            for (int i = 0; i < level; i++)
                Console.Write("  ");
            Console.Write(folder.Name);

            try
            {
                Items folderItems = folder.Items.Restrict(filter);
                foreach (ContactItem item in folderItems)
                {
                    try
                    {
                        Image picture = null;
                        if (item.HasPicture)
                        {
                            try
                            {
                                foreach (Attachment att in item.Attachments)
                                {
                                    if (att.DisplayName == "ContactPicture.jpg")
                                    {
                                        String tempFile = String.Empty;
                                        // The EntryID makes the temp file name distinct per
                                        // contact. Any leftover file of that name is deleted
                                        // before the attachment is saved over it.
                                        tempFile = Path.GetTempPath() + item.EntryID + "_ContactPicture.jpg";
                                        if (File.Exists(tempFile))
                                            File.Delete(tempFile);
                                        att.SaveAsFile(tempFile);
                                        picture = Image.FromFile(tempFile);

                                        // Pictures within 72x96 are kept as loaded. Larger ones
                                        // are replaced by a resized copy, and the using block
                                        // disposes the original.
                                        if (picture.Width <= 72 && picture.Height <= 96)
                                            break;
                                        using (Image original = picture)
                                            picture = ResizeImage(original, new Size(72, 96));
                                        break;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        // Each non-empty phone field yields its own entry with the same name and
                        // picture, so a number stored in two fields is written twice. Business
                        // numbers are labelled with the company name, the car phone with "Auto"
                        // and the mobile with "mobil".
                        PrintEntry(wr, item.Business2TelephoneNumber, item.FullName, picture, item.CompanyName);

                        PrintEntry(wr, item.BusinessTelephoneNumber, item.FullName, picture, item.CompanyName);

                        PrintEntry(wr, item.CarTelephoneNumber, item.FullName, picture, "Auto");

                        PrintEntry(wr, item.CompanyMainTelephoneNumber, item.FullName, picture, item.CompanyName);

                        PrintEntry(wr, item.Home2TelephoneNumber, item.FullName, picture);

                        PrintEntry(wr, item.HomeTelephoneNumber, item.FullName, picture);

                        PrintEntry(wr, item.MobileTelephoneNumber, item.FullName, picture, "mobil");

                        PrintEntry(wr, item.OtherTelephoneNumber, item.FullName, picture);

                        PrintEntry(wr, item.PrimaryTelephoneNumber, item.FullName, picture);

                        // Disposal is safe only after all PrintEntry calls, because each call
                        // encodes the picture immediately.
                        if (picture != null)
                            picture.Dispose();

                        // Counts only contacts that got through every PrintEntry call without
                        // throwing.
                        cnt++;

                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            Console.WriteLine(": {0}", cnt);
        }

        /// <summary>
        /// Visits only the direct children of topFolder at level + 1; folders nested deeper are not
        /// reached.
        /// </summary>
        private static void ExtractSubFolders(XmlTextWriter wr, Microsoft.Office.Interop.Outlook.Folder topFolder, int level = 0)
        {
            foreach (Microsoft.Office.Interop.Outlook.Folder subFolder in topFolder.Folders)
            {
                ExtractFolder(wr, subFolder, level + 1);
            }
        }
        #endregion

        static void Main(string[] args)
        {
            // An empty argument, or one starting with '-' or '/', is a request for help, not a file
            // name.
            if (args.Length == 0 || args[0].Length == 0 || args[0][0] == '-' || args[0][0] == '/')
            {
                Help();
                return;
            }

            #region Options

            // The extension is forced to .xml, so "outlook" becomes "outlook.xml" and "book.txt"
            // becomes "book.xml".
            string outlookFile = System.IO.Path.ChangeExtension(args[0], "xml");
            string opt = "";

            // Registry values are loaded first so the command-line list can override them. Fields
            // absent from the list keep their registry values, so "00,49,0,69" leaves LocalPrefix
            // unchanged.
            PhoneNumber.InitFromRegistry();

            if (args.Length > 1)
            {
                opt = args[1];
                String[] nrOptions = args[1].Split(',');
                if (nrOptions.Length > 0)
                    PhoneNumber.IntlPrefix = nrOptions[0];
                if (nrOptions.Length > 1)
                    PhoneNumber.CountryCode = nrOptions[1];
                if (nrOptions.Length > 2)
                    PhoneNumber.AreaPrefix = nrOptions[2];
                if (nrOptions.Length > 3)
                    PhoneNumber.AreaCode = nrOptions[3];
                if (nrOptions.Length > 4)
                    PhoneNumber.LocalPrefix = nrOptions[4];
            }
            #endregion

            #region Open

            Console.WriteLine("Outlook " + outlookFile + " " + opt);
            Console.WriteLine("------------------------------------------");
            Console.WriteLine("Prefixes " + PhoneNumber.IntlPrefix + ", " + PhoneNumber.AreaPrefix + ", " + PhoneNumber.LocalPrefix);
            Console.WriteLine("Codes    " + PhoneNumber.CountryCode + ", " + PhoneNumber.AreaCode);

            XmlTextWriter wr = null;

            try
            {
                try
                {
                    wr = new XmlTextWriter(outlookFile, Encoding.UTF8);
                    wr.Formatting = Formatting.Indented;
                    wr.WriteStartDocument();

                    wr.WriteStartElement("ncid");
                    wr.WriteStartElement("phonebook");

                    #region Outlook Folder

                    Microsoft.Office.Interop.Outlook.Application objApp;                    //Outlook Application.
                    Microsoft.Office.Interop.Outlook.NameSpace objNS;

                    // The COM class is found by CLSID and created late-bound, then cast to the
                    // Outlook Application interface.
                    Type olType = Type.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046"));
                    objApp = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(olType);

                    // Outlook not available
                    if (objApp == null)
                    {
                        Console.WriteLine("Sorry. Can not connect to Outlook application.");
                        wr.WriteComment("Sorry. Can not connect to Outlook application.");
                        // Returning here still runs the outer finally, so the XML file is closed
                        // with only this comment inside.
                        return;
                    }

                    // Namespace not available
                    objNS = objApp.GetNamespace("MAPI");
                    if (objNS == null)
                    {
                        Console.WriteLine("Sorry. Can not connect to Outlook Namespace.");
                        wr.WriteComment("Sorry. Can not connect to Outlook Namespace.");
                        return;
                    }

                    Console.WriteLine("Connected to Outlook - start extracting all contacts.");

                    // Each top-level folder is extracted itself at level 0, then its immediate
                    // subfolders are extracted.
                    foreach (Microsoft.Office.Interop.Outlook.Folder topFolder in objNS.Folders)
                    {
                        ExtractFolder(wr, topFolder);
                        ExtractSubFolders(wr, topFolder);
                    }
                    #endregion
                }
                catch (System.Exception e)
                {
                    // Any failure is reported only by its message. Contacts already written stay
                    // in the file because the finally block still runs.
                    Console.WriteLine(e.Message);
                }
            }
            finally
            {
                if (wr != null)
                {
                    // Writes an explicit end tag for the innermost open element, even when no
                    // entries were written, before the writer is closed.
                    wr.WriteFullEndElement();
                    wr.Close();
                }
            }
            #endregion

            Console.WriteLine("End");
        }
    }
}
