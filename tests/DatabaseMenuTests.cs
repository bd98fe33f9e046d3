/*
 * Exercises the main window's Database menu for export, lookup, the tools and a new database, each
 * on a fresh Client database. The export test writes four formats from one client and imports the
 * XML output into a second client, so a round trip can be compared through Client.Calls. The tools
 * test grows the file with pictures and then clears them before shrinking, and checks that no
 * calls or entries are lost.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ncid.Net.PhoneNumbers;
using Xunit;

namespace ncid.Net.Tests
{
    /// <summary>
    /// Database > Export, Lookup and Tools.
    /// </summary>
    public class DatabaseMenuTests
    {
        /// <summary>
        /// One incoming call has a message and a name; the other is outgoing with both empty, which
        /// shows up as trailing separators in the exports.
        /// </summary>
        static void StoreCalls(Client client)
        {
            client.Db.StoreDB(new DateTime(2026, 12, 14, 9, 30, 0), "5550100", "1", 'I', "Call back", "Ann Lee");
            client.Db.StoreDB(new DateTime(2026, 12, 14, 9, 31, 0), "5550101", "2", 'O', "", "");
        }

        [Fact]
        public void ExportWritesCsvTextXmlAndPictures()
        {
            // The second client receives the XML export, so the two call lists can be compared.
            using (Client other = new Client())
            using (Client client = new Client())
            {
                StoreCalls(client);
                client.Db.StoreReverse(new PhoneBookEntry("Ann Lee", "5550100", new Bitmap(6, 6)));
                string csv = Path.Combine(client.Folder, "calls.csv");
                string text = Path.Combine(client.Folder, "calls.txt");
                string xml = Path.Combine(client.Folder, "calls.xml");

                // The second argument selects the export format; the file names show that 1 to 4
                // give CSV, text, XML and pictures.
                Ui.Click(client.Form, "databaseExportMenuItem_Click", Ui.FileDialog(csv, 1));
                Ui.Click(client.Form, "databaseExportMenuItem_Click", Ui.FileDialog(text, 2));
                Ui.Click(client.Form, "databaseExportMenuItem_Click", Ui.FileDialog(xml, 3));
                string pictures = Directory.CreateDirectory(Path.Combine(client.Folder, "pictures")).FullName;
                Ui.Click(client.Form, "databaseExportMenuItem_Click", Ui.FileDialog(Path.Combine(pictures, "ncid"), 4));

                // The CSV is read as UTF-16 (Encoding.Unicode): a header line, then one line per
                // call, with empty fields left between commas.
                Assert.Equal(new[] { "DateTime,CallerId,Line,InOut,Message,CallerName", "2026-12-14 09:30,5550100,1,I,Call back,Ann Lee", "2026-12-14 09:31,5550101,2,O,," },
                    File.ReadAllLines(csv, Encoding.Unicode));
                // The text export is tab-separated; index 2 is the second call, so one line comes
                // before the first call.
                Assert.Equal("2026-12-14 09:31\t5550101\t2\tO\t\t", File.ReadAllLines(text, Encoding.Unicode)[2]);
                // The picture file name is a four-digit counter followed by the entry name without
                // its space.
                using (Image picture = Image.FromFile(Path.Combine(pictures, "0001AnnLee.png")))
                    Assert.Equal(new Size(6, 6), picture.Size);
                // After the picture export, the log directory setting points at the picture
                // folder.
                Assert.Equal(pictures, Settings.Default.LogDirectory);

                // The XML import must bring back the same calls, the entry and a picture in the
                // second client.
                Ui.Call(other.Form, "ImportXML", (object)new[] { xml });
                Assert.Equal(client.Calls(), other.Calls());
                Assert.Equal("5550100 Ann Lee", string.Join(",", other.Rows("select NUMBER, NAME from REVERSE").Select(r => r[0] + " " + r[1])));
                Assert.NotNull(other.Rows("select PICTURE from REVERSE")[0][0] as byte[]);
            }
        }

        [Fact]
        public void LookupNamesStoredCallsFromThePhoneBook()
        {
            using (Client client = new Client())
            {
                StoreCalls(client);
                client.Db.StoreDB(new DateTime(2026, 12, 14, 9, 32, 0), "6660100", "1", 'I', "", "");
                // Only the wildcard entry can match: 6660100 does not start with 555.
                client.Db.StoreReverse("555*", "Office");

                Ui.Click(client.Form, "databaseLookupMenuItem_Click");

                // The lookup names both 555 calls Office, replacing the stored name Ann Lee while
                // keeping the message; the 6660100 call stays unnamed.
                Assert.Equal("2026-12-14 09:30 1|5550100|I|Call back|Office\n" +
                             "2026-12-14 09:31 2|5550101|O||Office\n" +
                             "2026-12-14 09:32 1|6660100|I||", client.Calls());
            }
        }

        [Fact]
        public void ToolsKeepTheCallsAndNewStartsAnEmptyDatabase()
        {
            using (Client client = new Client())
            {
                StoreCalls(client);
                // Twenty entries with 200 by 200 pictures grow the file, and clearing the pictures
                // then leaves space for the shrink to reclaim.
                for (int i = 0; i < 20; i++)
                    client.Db.StoreReverse(new PhoneBookEntry("Big", "55501" + i.ToString("00"), new Bitmap(200, 200)));
                for (int i = 0; i < 20; i++)
                    client.Db.StoreReversePicture("55501" + i.ToString("00"), (byte[])null);
                Ui.Call(client.Form, "LoadReverse");
                // Size and calls are taken before the tools run, to compare against afterwards.
                long size = new FileInfo(client.Database).Length;
                string calls = client.Calls();

                string shown = null;
                // The shrink's message box is answered OK and its text kept, so the DB_READY text
                // can be checked.
                Ui.Click(client.Form, "databaseToolsShrinkMenuItem_Click", Ui.MessageBox(DialogResult.OK, t => shown = t));
                Assert.Equal(ncid_Net.DB_READY, shown);
                Assert.True(new FileInfo(client.Database).Length < size);
                Ui.Click(client.Form, "databaseToolsCompressMenuItem_Click", Ui.MessageBox(DialogResult.OK));
                Ui.Click(client.Form, "databaseToolsRepairMenuItem_Click", Ui.MessageBox(DialogResult.OK));
                Ui.Click(client.Form, "databaseToolsVerifyMenuItem_Click", Ui.MessageBox(DialogResult.OK));
                // Compress, repair and verify must leave the calls and all twenty entries as they
                // were.
                Assert.Equal(calls, client.Calls());
                Assert.Equal(20, client.Rows("select NUMBER from REVERSE").Count);

                Ui.Click(client.Form, "databaseNewMenuItem_Click", Ui.MessageBox(DialogResult.OK));
                Assert.Empty(client.Rows("select * from CALL"));
                Assert.Empty(client.Rows("select * from REVERSE"));
                // A logged call after New must still be stored, with NONE and NO NAME kept as
                // empty fields.
                client.Receive("CIDLOG: *DATE*12142026*TIME*0935*LINE*1*NMBR*5550100*MESG*NONE*NAME*NO NAME*");
                Assert.Equal("2026-12-14 09:35 1|5550100|I||", client.Calls());
            }
        }
    }
}
