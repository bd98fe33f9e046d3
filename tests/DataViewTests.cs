/*
 * Exercises the data window's call list and phone book on a fresh Client database. Each test
 * stores calls or entries through the program's database object, opens the window as Open does,
 * drives its grids and toolbar handlers, and then checks both what the grids show and what
 * Client.Rows reads back from the database file. Open returns only once the phone-book adapter has
 * a connection, so no assertion runs before the first fill. All calls fall on one fixed day, so
 * the expected Calls strings differ only in hour, line, number, direction, message and name.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ncid.Net.ncidDatasetTableAdapters;
using Xunit;

namespace ncid.Net.Tests
{
    /// <summary>
    /// Database > View: the call list and the phone book.
    /// </summary>
    public class DataViewTests
    {
        /// <summary>
        /// Each test adds whole hours to this day, so the stored calls read 09:00, 10:00 and so on
        /// in Client.Calls.
        /// </summary>
        static readonly DateTime day = new DateTime(2026, 12, 14);

        /// <summary>
        /// The window as the menu opens it, once its first fill has run.
        /// </summary>
        static FormData Open(Client client)
        {
            FormData data = Ui.Run(() =>
            {
                FormData form = new FormData();
                // The window is pointed at this client's own database before it is shown.
                form.ConnectString = client.Form.BuildConnectionString();
                form.Show();
                return form;
            });
            // A connection on the phone-book adapter is the sign that the first fill has run;
            // asserting before it could find empty grids.
            Ui.Until(() => Ui.Run(() => Ui.Field<REVERSETableAdapter>(data, "reverseTableAdapter").Connection != null));
            return data;
        }

        static DataGridView Grid(FormData data, string name)
        {
            return Ui.Field<DataGridView>(data, name);
        }

        /// <summary>
        /// One column of the grid's rows, in the order shown.
        /// </summary>
        static string Column(FormData data, string grid, string column)
        {
            // The grid's blank new-row placeholder is skipped, and Convert.ToString turns a DBNull
            // cell into an empty string, so four calls give, for example,
            // "5550102,5550100,5550101,5550100".
            return Ui.Run(() => string.Join(",", Grid(data, grid).Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value))));
        }

        static void Select(FormData data, params int[] rows)
        {
            Ui.Run(() =>
            {
                DataGridView grid = Grid(data, "callDataGrid");
                // The old selection is cleared first so that only the given indices end up
                // selected; the indices follow display order, which is newest first.
                grid.ClearSelection();
                foreach (int row in rows)
                    grid.Rows[row].Selected = true;
            });
        }

        static void ClickFilter(FormData data)
        {
            // One button both applies and removes the filter: the first click filters on the
            // selection and the next one shows every row again.
            Ui.Run(() => Ui.Field<ToolStripButton>(data, "callNavigatorFilterItem").PerformClick());
        }

        [Fact]
        public void CallsShowNewestFirstAndFilterByDirectionNumberAndLine()
        {
            using (Client client = new Client())
            {
                // Newest first, the grid holds 12:00 5550102 in, 11:00 5550100 out, 10:00 5550101
                // out and 09:00 5550100 in.
                client.Db.StoreDB(day.AddHours(9), "5550100", "1", 'I', "", "");
                client.Db.StoreDB(day.AddHours(10), "5550101", "2", 'O', "", "");
                client.Db.StoreDB(day.AddHours(11), "5550100", "1", 'O', "", "");
                client.Db.StoreDB(day.AddHours(12), "5550102", "2", 'I', "", "");
                FormData data = Open(client);
                Assert.Equal("5550102,5550100,5550101,5550100", Column(data, "callDataGrid", "nUMBERDataGridViewTextBoxColumn"));

                // With the outgoing button unchecked, the filter keeps only the incoming calls at
                // 12:00 and 09:00.
                Ui.Run(() => Ui.Field<ToolStripButton>(data, "btnFilterOut").Checked = false);
                Ui.Click(data, "btnFilter_Click");
                Assert.Equal("5550102,5550100", Column(data, "callDataGrid", "nUMBERDataGridViewTextBoxColumn"));

                Ui.Run(() => Ui.Field<ToolStripButton>(data, "btnFilterOut").Checked = true);
                Ui.Click(data, "btnFilter_Click");
                // Row 1 is the 11:00 call from 5550100, so filtering on it keeps both calls from
                // that number in either direction: 11:00 O and 09:00 I.
                Select(data, 1);
                ClickFilter(data);
                Assert.Equal("11:00 O,09:00 I", Ui.Run(() => string.Join(",", Grid(data, "callDataGrid").Rows.Cast<DataGridViewRow>()
                    .Select(r => ((DateTime)r.Cells[0].Value).ToString("HH:mm") + " " + r.Cells["INOUT"].Value))));

                ClickFilter(data);
                Assert.Equal(4, Ui.Run(() => Grid(data, "callDataGrid").Rows.Count));
                Ui.Run(() => Ui.Field<ToolStripComboBox>(data, "reverseNavigatorFilterSelection").SelectedIndex = 1);
                Select(data, 0);
                ClickFilter(data);
                Assert.Equal("5550102,5550101", Column(data, "callDataGrid", "nUMBERDataGridViewTextBoxColumn"));
            }
        }

        [Fact]
        public void DeletedCallsAreRemovedFromTheDatabaseOnSave()
        {
            using (Client client = new Client())
            {
                client.Db.StoreDB(day.AddHours(9), "5550100", "1", 'I', "", "");
                client.Db.StoreDB(day.AddHours(10), "5550101", "1", 'I', "", "");
                client.Db.StoreDB(day.AddHours(11), "5550102", "1", 'I', "", "");
                FormData data = Open(client);

                // In newest-first order, rows 0 and 2 are the 11:00 and 09:00 calls.
                Select(data, 0, 2);
                Ui.Click(data, "callNavigatorDeleteItem_Click");
                // A delete only changes the grid; the file still has all three calls until the
                // save runs.
                Assert.Equal(3, client.Rows("select * from CALL").Count);
                Ui.Click(data, "callNavigatorSaveItem_Click");

                // Only the 10:00 call is left, with its empty message and name shown as the two
                // trailing fields.
                Assert.Equal("2026-12-14 10:00 1|5550101|I||", client.Calls());
            }
        }

        /// <summary>
        /// A row with a picture is shown 96 high, one without 22, after the window opens and after
        /// the save has refilled the phone book.
        /// </summary>
        [Fact]
        public void PhoneBookChangesAreWrittenOnSave()
        {
            using (Client client = new Client())
            {
                client.Db.StoreReverse("5550100", "Ann");
                client.Db.StoreReverse("5550101", "Bob");
                // Ann gets a 72 by 96 picture and Bob none, which makes the expected row heights
                // 96 and 22.
                client.Db.StoreReversePicture("5550100", new Bitmap(72, 96));
                FormData data = Open(client);
                BindingSource phoneBook = Ui.Field<BindingSource>(data, "reverseDataSource");
                DataGridView grid = Grid(data, "reverseDataGrid");
                Func<string> heights = () => Ui.Run(() => string.Join(",", grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Height)));
                Ui.Run(() => Ui.Field<TabControl>(data, "tabControlDB").SelectedIndex = 1);
                // The grid is painted into a throwaway bitmap so that its rows are drawn before
                // their heights are read.
                Ui.Run(() => grid.DrawToBitmap(new Bitmap(grid.Width, grid.Height), new Rectangle(Point.Empty, grid.Size)));
                Assert.Equal("96,22", heights());

                // The new entry goes straight into the bound table, the first entry is renamed,
                // and Bob is found by name rather than by position.
                Ui.Run(() =>
                {
                    ((DataView)phoneBook.List).Table.Rows.Add("5550102", "Cid");
                    ((DataRowView)phoneBook[0])["NAME"] = "Anna";
                    grid.ClearSelection();
                    grid.Rows.Cast<DataGridViewRow>().First(r => "Bob".Equals(r.Cells[1].Value)).Selected = true;
                });
                Ui.Click(data, "reverseNavigatorDeleteItem_Click");
                Ui.Click(data, "reverseNavigatorSaveItem_Click");

                // After the delete and the save, Bob is gone, Ann is stored as Anna and the added
                // Cid is written.
                Assert.Equal("5550100 Anna,5550102 Cid", string.Join(",", client.Rows("select NUMBER, NAME from REVERSE order by NUMBER").Select(r => r[0] + " " + r[1])));
                // After the refill, Anna keeps her picture and Cid has none, so the heights are 96
                // and 22 again.
                Assert.Equal("96,22", heights());
            }
        }

        [Fact]
        public void CopyToPhoneBookAndANameEditReachTheCalls()
        {
            using (Client client = new Client())
            {
                // Newest first, row 0 is the unnamed 11:00 call, row 1 is Bob's 10:00 call and row
                // 2 is the unnamed 09:00 call; cell 5 is the one the copy and edit handlers act
                // on.
                client.Db.StoreDB(day.AddHours(9), "5550100", "1", 'I', "", "");
                client.Db.StoreDB(day.AddHours(10), "5550101", "1", 'I', "", "Bob");
                client.Db.StoreDB(day.AddHours(11), "5550100", "1", 'I', "", "");
                FormData data = Open(client);
                DataGridView calls = Grid(data, "callDataGrid");

                Ui.Run(() => calls.CurrentCell = calls.Rows[1].Cells[5]);
                // Bob's call already has a name, so the copy is expected to finish without a
                // prompt.
                Ui.Click(data, "callNavigatorCopyItem_Click");
                Ui.Run(() => calls.CurrentCell = calls.Rows[0].Cells[5]);
                // Row 0 has no name, so the copy opens the caller-name box; the handler types Ann
                // and accepts, and returns false for any other window.
                Ui.Click(data, "callNavigatorCopyItem_Click", f =>
                {
                    if (f.Text != ncid_Net.InputCallerNameTitle)
                        return false;
                    f.Controls["textBox"].Text = "Ann";
                    ((Button)f.AcceptButton).PerformClick();
                    return true;
                });
                Assert.Equal("5550100 Ann,5550101 Bob", string.Join(",", client.Rows("select NUMBER, NAME from REVERSE order by NUMBER").Select(r => r[0] + " " + r[1])));

                // Editing the name on the 09:00 call from 5550100 is expected to reach every call
                // from that number and its phone-book entry.
                Ui.Run(() => calls.CurrentCell = calls.Rows[2].Cells[5]);
                Ui.Click(data, "editMenuItem_Click");
                Ui.Run(() =>
                {
                    calls.EditingControl.Text = "Anna";
                    calls.EndEdit();
                });

                // Both calls from 5550100 now read Anna, even the 11:00 one that was not edited,
                // while Bob's call is unchanged.
                Assert.Equal("2026-12-14 09:00 1|5550100|I||Anna\n" +
                             "2026-12-14 10:00 1|5550101|I||Bob\n" +
                             "2026-12-14 11:00 1|5550100|I||Anna", client.Calls());
                Assert.Equal("Anna", client.Rows("select NAME from REVERSE where NUMBER = '5550100'")[0][0]);
                // Both grids show the new name as well, not only the file.
                Assert.Equal("Anna,Bob,Anna", Column(data, "callDataGrid", "nAMEDataGridViewTextBoxColumn"));
                Assert.Equal("Anna,Bob", Column(data, "reverseDataGrid", "nAMEDataGridViewTextBoxColumn1"));
            }
        }

        [Fact]
        public void DroppedVCardJoinsThePhoneBookWithItsPicture()
        {
            using (Client client = new Client())
            {
                string card = Path.Combine(client.Folder, "ann.vcf");
                // The card holds two numbers and a photo, as the ImportTests.VCard summary states.
                File.WriteAllText(card, ImportTests.VCard);
                FormData data = Open(client);

                // The drag-drop handler is called directly with a file-drop data object that names
                // the card.
                Ui.Call(data, "reverseDataGrid_DragDrop", data,
                    new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { card }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));

                // Each number becomes its own entry, stored in digits only and named in
                // last-name-first form from the card's N line.
                Assert.Equal(new[] { "2035550100 Lee, Ann", "2035550101 Lee, Ann" },
                    client.Rows("select NUMBER, NAME from REVERSE order by NUMBER").Select(r => r[0] + " " + r[1]));
                // Every stored picture must decode as an image of the card photo's 4 by 4 size.
                foreach (object[] row in client.Rows("select PICTURE from REVERSE"))
                    using (Image picture = Image.FromStream(new MemoryStream((byte[])row[0])))
                        Assert.Equal(new Size(4, 4), picture.Size);
            }
        }
    }
}
