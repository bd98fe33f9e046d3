/*
 * Exercises Database > Import for each kind of source the menu reads: XML, vCard and CSV files
 * picked by filter index, another program database and an address book. Each test writes its input
 * into the client's folder, runs the menu handler with the file chosen, and reads the phone book
 * back as "NUMBER NAME" pairs sorted by number. Several tests then send a logged call to check
 * that imported entries name later calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ncid.Net.Tests
{
    /// <summary>
    /// Database > Import: files, a database file and a Thunderbird address book.
    /// </summary>
    public class ImportTests
    {
        /// <summary>
        /// A blank 4 by 4 PNG, used as the expected bytes for imported pictures here and in the
        /// drop test of DataViewTests.
        /// </summary>
        public static readonly byte[] Photo = Png(4, 4);

        /// <summary>
        /// A vCard 3.0 with two numbers and a photo.
        /// </summary>
        public static readonly string VCard = "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Lee;Ann;;;\r\nFN:Ann Lee\r\n" +
            "TEL;TYPE=WORK:(203) 555-0100\r\nitem1.TEL;TYPE=HOME:2035550101\r\n" +
            "PHOTO;ENCODING=b;TYPE=PNG:" + Convert.ToBase64String(Photo).Insert(40, "\r\n ") + "\r\nEND:VCARD\r\n";

        static byte[] Png(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            new Bitmap(width, height).Save(png, ImageFormat.Png);
            return png.ToArray();
        }

        static string PhoneBook(Client client)
        {
            // Sorting is by string, so '*' (0x2A) sorts before the digits: "555*" comes before
            // "5550100".
            return string.Join(",", client.Rows("select NUMBER, NAME from REVERSE order by NUMBER").Select(r => r[0] + " " + r[1]));
        }

        static string Write(Client client, string name, string text)
        {
            string file = Path.Combine(client.Folder, name);
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// Calls older than the stored ones are imported too.
        /// </summary>
        [Fact]
        public void XmlFileBringsPhoneBookAndCalls()
        {
            using (Client client = new Client())
            {
                // A call already stored at 09:31; the file then adds an older 09:30 call as well.
                client.Db.StoreDB(new DateTime(2026, 12, 14, 9, 31, 0), "5550199", "1", 'I', "", "");
                // The second call gives only a time and a number; its line, direction and name are
                // left out.
                string file = Write(client, "ncid.xml", "<?xml version=\"1.0\"?><ncid><phonebook>" +
                    "<entry number=\"5550101\" name=\"Bob\" picture=\"" + Convert.ToBase64String(Photo) + "\"/></phonebook><cidlog>" +
                    "<call datetime=\"2026-12-14T09:30:00\" line=\"1\" number=\"5550100\" inout=\"O\" message=\"Call back\" name=\"Ann\"/>" +
                    "<call datetime=\"2026-12-14T09:31:00\" number=\"5550101\"/></cidlog></ncid>");

                Ui.Click(client.Form, "databaseImportFileMenuItem_Click", Ui.FileDialog(file, 1));

                // The missing line is stored as 0, the missing direction as I, and the name Bob is
                // taken from the entry imported with it.
                Assert.Equal("2026-12-14 09:30 1|5550100|O|Call back|Ann\n2026-12-14 09:31 0|5550101|I||Bob\n2026-12-14 09:31 1|5550199|I||", client.Calls());
                Assert.Equal("5550101 Bob", PhoneBook(client));
                // The picture is stored with exactly the bytes from the file.
                Assert.Equal(Photo, (byte[])client.Rows("select PICTURE from REVERSE")[0][0]);
            }
        }

        /// <summary>
        /// The numbers are stored reduced, as received calls are, and name the next call.
        /// </summary>
        [Fact]
        public void VCardBringsAnEntryForEachNumberWithThePhoto()
        {
            using (Client client = new Client())
            {
                string file = Write(client, "ann.vcf", VCard);

                Ui.Click(client.Form, "databaseImportFileMenuItem_Click", Ui.FileDialog(file, 2));

                // The (203) 555-0100 form is reduced to digits; both numbers take the name in
                // last-name-first form.
                Assert.Equal("2035550100 Lee, Ann,2035550101 Lee, Ann", PhoneBook(client));
                foreach (object[] row in client.Rows("select PICTURE from REVERSE"))
                    Assert.Equal(Photo, (byte[])row[0]);
                // A call with NO NAME from the reduced number is named from the imported entry.
                client.Receive("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*2035550100*MESG*NONE*NAME*NO NAME*");
                Assert.Equal("2026-12-14 09:30 1|2035550100|I||Lee, Ann", client.Calls());
            }
        }

        [Fact]
        public void CsvFileBringsEveryLineButComments()
        {
            using (Client client = new Client())
            {
                // The comment line is dropped, the spaces around Bob are trimmed, the wildcard is
                // kept, and the name after the first comma keeps its own comma.
                string file = Write(client, "reverse.csv", "# number,name\r\n5550100,Ann\r\n5550101, Bob \r\n555*,Office\r\n2035550192,Lee, Ann");

                Ui.Click(client.Form, "databaseImportFileMenuItem_Click", Ui.FileDialog(file, 3));

                Assert.Equal("2035550192 Lee, Ann,555* Office,5550100 Ann,5550101 Bob", PhoneBook(client));
            }
        }

        [Fact]
        public void DatabaseFileBringsItsCallsWithTheirLinesAndItsPhoneBook()
        {
            using (Client other = new Client())
            using (Client client = new Client())
            {
                other.Db.StoreDB(new DateTime(2026, 12, 14, 9, 30, 0), "5550100", "2", 'I', "Hello", "Ann");
                other.Db.StoreDB(new DateTime(2026, 12, 14, 9, 31, 0), "5550101", "3", 'O', "", "");
                other.Db.StoreReverse("5550100", "Ann");
                // Tables with a column that the program does not know are read all the same.
                Client.Query(other.Database, "ALTER TABLE CALL ADD COLUMN NOTE nvarchar(64)");
                Client.Query(other.Database, "ALTER TABLE REVERSE ADD COLUMN NOTE nvarchar(64)");
                client.Db.StoreDB(new DateTime(2026, 12, 14, 9, 31, 0), "5550199", "1", 'I', "", "");

                Ui.Click(client.Form, "databaseImportDatabaseMenuItem_Click", Ui.FileDialog(other.Database));

                Assert.Equal("2026-12-14 09:30 2|5550100|I|Hello|Ann\n2026-12-14 09:31 1|5550199|I||\n2026-12-14 09:31 3|5550101|O||", client.Calls());
                Assert.Equal("5550100 Ann", PhoneBook(client));
                client.Receive("CIDLOG: *DATE*12142026*TIME*0932*LINE*1*NMBR*5550100*MESG*NONE*NAME*NO NAME*");
                // Only the end of the call list is checked: the new call from 5550100 is named Ann
                // from the imported entry.
                Assert.EndsWith("1|5550100|I||Ann", client.Calls());
            }
        }

        [Fact]
        public void ThunderbirdAddressBookComesThroughReverseBird()
        {
            using (Client client = new Client())
            {
                string book = Write(client, "abook.mab",
                    "// <!-- <mdb:mork:z v=\"1.4\"/> -->\n" +
                    "< <(a=c)> // (f=iso-8859-1)\n  (B9=FirstName)(BA=LastName)(BB=DisplayName)(BC=WorkPhone)\n  (BD=HomePhone)(BE=CellularNumber)(BF=PrimaryEmail)>\n" +
                    "<(80=John)(81=Smith)(82=+1 203 555 0100)(83=1 \\(203\\) 555-0101)(84=Jane Doe)>\n" +
                    "{1:^80 {(k^C0:c)(s=9)}\n  [1(^B9^80)(^BA^81)(^BC^82)(^BE^83)]\n  [2(^BB^84)(^BD=+1 203 555 0199)(^BF=jane@example.org)]}\n");
                // With these dialling settings, the book's international and long-distance numbers
                // in area 203 are expected to reduce to seven-digit local numbers.
                Settings.Default.InternationalPrefix = "011";
                Settings.Default.CountryCode = "1";
                Settings.Default.LongDistancePrefix = "1";
                Settings.Default.AreaCode = "203";

                Ui.Click(client.Form, "databaseImportThunderbirdMenuItem_Click", Ui.FileDialog(book));

                // John's work and mobile numbers each become an entry under his first and last
                // name, and Jane's home number is stored under her display name.
                Assert.Equal("5550100 John Smith,5550101 John Smith,5550199 Jane Doe", PhoneBook(client));
            }
        }
    }
}
