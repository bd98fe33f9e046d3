/*
 * Shows the call log and the phone book in two grids, both bound to tables of one typed dataset.
 * ConnectString has to be set before the form is shown: its setter builds the database helper, and
 * FormData_Shown opens SQL CE connections from the same string to fill both tables. Changes reach
 * the database in two ways. Grid edits and row removals stay in the dataset until a navigator Save
 * button calls the table adapter's Update. Name edits, picture changes, copies to the phone book
 * and vCard drops write through NcidDatabase and then refill the tables through ReloadGrid, which
 * clears them first. The call grid's filter combines three things: filterState, the number/line
 * combo and the In/Out toggle buttons. Window bounds and the phone book sort order are kept in
 * Settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

using System.Data;
using System.Data.SqlServerCe;

namespace ncid.Net
{
    public partial class FormData : Form
    {
        /// <summary>
        /// When true, finishing a name edit in the phone book grid also writes that name into the
        /// matching calls and reloads both grids. When false, the edit stays in the dataset until
        /// Save. FormData_Load sets it to true, and the option button toggles it.
        /// </summary>
        bool UpdateCallList;
        /// <summary>
        /// Only the Edit menu item sets this to true, and every non-left mouse down resets it to
        /// false. callDataGrid_CellEndEdit writes a name to the database only while it is true. A
        /// name cell opened by a right click therefore changes nothing in the database.
        /// </summary>
        bool EditReverse;
        /// <summary>
        /// This is the filter state that counts. The Paint handlers of the filter button and the
        /// filter menu item copy it into their Checked property, so the two controls never disagree
        /// for long.
        /// </summary>
        bool filterState;
        /// <summary>
        /// Set once FormData_Load has restored the stored bounds. Mono raises Move and Resize while
        /// the window is visible before Load has run.
        /// </summary>
        bool boundsRestored;

        /// <summary>
        /// Picks which dataset tables ReloadGrid refills; all refills both the CALL and REVERSE
        /// tables.
        /// </summary>
        enum gridSelector
        {
            call,
            reverse,
            all
        };

        /// <summary>
        /// The value is stored in Settings.PhoneBookSorting as its int, so reordering the members
        /// would change the meaning of saved settings. For example, NameAsc is stored as 3.
        /// </summary>
        enum phoneBookSorting
        {
            None,
            NumberAsc,
            NumberDesc,
            NameAsc,
            NameDesc
        };

        /// <summary>
        /// Created in the ConnectString setter and null before it; every menu action that writes
        /// through it needs ConnectString set first.
        /// </summary>
        NcidDatabase database;

        // since we use a bindingsorce we can't use the sorting of the gridview and must implement the toggling in the code
        int columnCallTime;
        /// <summary>
        /// These starting indices are used only for a column whose design-time header FormData_Load
        /// does not find. Load overwrites each one with the index whose header text matches.
        /// </summary>
        int columnCallInOut = 1;
        int columnCallNumber = 2;
        int columnCallLine = 3;
        int columnCallMessage = 4;
        int columnCallName = 5;

        /// <summary>
        /// Starts at 0 by default; FormData_Load replaces it with the index of the column whose
        /// design header is NUMBER.
        /// </summary>
        int columnReverseNumber;
        int columnReverseName = 1;
        int columnReversePic = 2;
        /// <summary>
        /// The constructor overwrites this with the stored setting; the initializer only matters if
        /// that line is removed.
        /// </summary>
        phoneBookSorting phbSorting = phoneBookSorting.NumberAsc;

        /// <summary>
        /// Web Search
        /// </summary>
        private Dictionary<string, string> InverseWeb = new Dictionary<string, string>(5);

        /// <summary>
        /// initializer
        /// </summary>
        public FormData()
        {
            // Must run before the following lines, which touch controls that InitializeComponent
            // creates.
            InitializeComponent();
            this.PhoneBookStatusLabel.Text = ncid_Net.PhoneBookStatusLabel;
            // Any stored int passes this cast. A value outside the enum falls to the default
            // branch of the switch in FormData_Load, which sorts by number ascending.
            this.phbSorting = (phoneBookSorting)Settings.Default.PhoneBookSorting;
            this.Icon = ncid_Net.PhoneOn;
        }

        #region Form

        /// <summary>
        /// Localizes every text, records the column indices by header, applies the saved sorts and
        /// restores the window bounds. The call and phone book data are loaded later, in
        /// FormData_Shown.
        /// </summary>
        private void FormData_Load(object sender, EventArgs e)
        {
            // Runs first so the Internet submenu holds its search entries before the menu texts
            // are set.
            LoadInverseWeb();

            tabControlDB.Dock = DockStyle.Fill;
            // The picture dialog starts in My Pictures; loadPictureMenuItem_Click later moves it
            // to the folder of the last loaded file.
            openPictureFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

            // language dependent stuff

            // call
            this.callTab.Text = ncid_Net.TAB_CALL;

            // call navigator
            this.callNavigatorCountItem.ToolTipText = ncid_Net.NAV_Count;
            // The call navigator has DeleteItem set to null in the designer, so this button
            // removes rows only through callNavigatorDeleteItem_Click.
            this.callNavigatorDeleteItem.Text = ncid_Net.NAV_Delete;
            this.callNavigatorDeleteItem.ToolTipText = ncid_Net.NAV_Delete;
            this.callNavigatorMoveFirstItem.Text = ncid_Net.NAV_MoveFirst;
            this.callNavigatorMoveFirstItem.ToolTipText = ncid_Net.NAV_MoveFirst;
            this.callNavigatorMovePreviousItem.Text = ncid_Net.NAV_MovePrev;
            this.callNavigatorMovePreviousItem.ToolTipText = ncid_Net.NAV_MovePrev;
            this.callNavigatorPositionItem.ToolTipText = ncid_Net.NAV_Position;
            this.callNavigatorMoveNextItem.Text = ncid_Net.NAV_MoveNext;
            this.callNavigatorMoveNextItem.ToolTipText = ncid_Net.NAV_MoveNext;
            this.callNavigatorMoveLastItem.Text = ncid_Net.NAV_MoveLast;
            this.callNavigatorMoveLastItem.ToolTipText = ncid_Net.NAV_MoveLast;
            this.callNavigatorSaveItem.Text = ncid_Net.NAV_Save;
            this.callNavigatorSaveItem.ToolTipText = ncid_Net.NAV_Save;
            // Replaces the designer image of the Save button; the button stays disabled until its
            // Paint handler finds changes in the dataset.
            this.callNavigatorSaveItem.Image = ncid_Net.floppy;
            this.callNavigatorCopyItem.Text = ncid_Net.NAV_Copy;
            this.callNavigatorCopyItem.ToolTipText = ncid_Net.NAV_Copy;
            this.callNavigatorFilterItem.Image = ncid_Net.FilterOff;

            // call datagrid context menu
            this.SetShortcutKey(ref editMenuItem, ncid_Net.MenuEdit);
            // The SetShortcutKey overload with two arguments passes Keys.None, so these items get
            // their text but no shortcut key.
            this.SetShortcutKey(ref deleteMenuItem, ncid_Net.MenuDelete);
            this.SetShortcutKey(ref copyToPhonebookMenuItem, ncid_Net.MenuCopyToPhonebook);
            this.SetShortcutKey(ref internetMenuItem, ncid_Net.MenuInternet);
            this.SetShortcutKey(ref loadPictureMenuItem, ncid_Net.MenuPicLoad);
            this.SetShortcutKey(ref removePictureMenuItem, ncid_Net.MenuPicRemove);
            this.SetShortcutKey(ref insertPictureMenuItem, ncid_Net.MenuPicInsert);
            // Set directly rather than through SetShortcutKey, so the Filter item keeps
            // ShowShortcutKeys at its default.
            this.filterMenuItem.Text = ncid_Net.MenuFilter;

            // call datagrid headers
            int columns = this.callDataGrid.Columns.Count;
            // The match uses the design-time header text, so the loop must run before the header
            // is replaced by the localized text; a second pass would find no match.
            for (int i = 0; i < columns; i++)
            {
                switch (this.callDataGrid.Columns[i].HeaderText)
                {
                    case "CALLTIME":
                        this.callDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_CALLTIME;
                        columnCallTime = i;
                        break;
                    case "NUMBER":
                        this.callDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_NUMBER;
                        columnCallNumber = i;
                        break;
                    case "LINE":
                        this.callDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_LINE;
                        columnCallLine = i;
                        break;
                    case "INOUT":
                        this.callDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_INOUT;
                        columnCallInOut = i;
                        break;
                    case "MESSAGE":
                        this.callDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_MESSAGE;
                        columnCallMessage = i;
                        break;
                    case "NAME":
                        this.callDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_NAME;
                        columnCallName = i;
                        break;
                }
            }

            // sorting & filter
            this.callDataGrid.Sort(this.callDataGrid.Columns[0], System.ComponentModel.ListSortDirection.Descending);  // the calltime is always the first column

            // reverse
            this.reverseTab.Text = ncid_Net.TAB_REVERSE;

            // reverse navigator
            this.reverseNavigatorAddNewItem.Text = ncid_Net.NAV_Add;
            this.reverseNavigatorAddNewItem.ToolTipText = ncid_Net.NAV_Add;
            this.reverseNavigatorCountItem.ToolTipText = ncid_Net.NAV_Count;
            this.reverseNavigatorDeleteItem.Text = ncid_Net.NAV_Delete;
            this.reverseNavigatorDeleteItem.ToolTipText = ncid_Net.NAV_Delete;
            this.reverseNavigatorMoveFirstItem.Text = ncid_Net.NAV_MoveFirst;
            this.reverseNavigatorMoveFirstItem.ToolTipText = ncid_Net.NAV_MoveFirst;
            this.reverseNavigatorMovePreviousItem.Text = ncid_Net.NAV_MovePrev;
            this.reverseNavigatorMovePreviousItem.ToolTipText = ncid_Net.NAV_MovePrev;
            this.reverseNavigatorPositionItem.ToolTipText = ncid_Net.NAV_Position;
            this.reverseNavigatorMoveNextItem.Text = ncid_Net.NAV_MoveNext;
            this.reverseNavigatorMoveNextItem.ToolTipText = ncid_Net.NAV_MoveNext;
            this.reverseNavigatorMoveLastItem.Text = ncid_Net.NAV_MoveLast;
            this.reverseNavigatorMoveLastItem.ToolTipText = ncid_Net.NAV_MoveLast;
            this.reverseNavigatorSaveItem.Text = ncid_Net.NAV_Save;
            this.reverseNavigatorSaveItem.ToolTipText = ncid_Net.NAV_Save;
            this.reverseNavigatorSaveItem.Image = ncid_Net.floppy;
            // The index of each entry is what SetFilter passes to ReloadGrid: 0 filters by number,
            // 1 by line.
            this.reverseNavigatorFilterSelection.Items.AddRange(
                new object[] { ncid_Net.COLUMN_NUMBER, ncid_Net.COLUMN_LINE });
            // Starts on number. The KeyPress handler blocks typing, so only the two entries added
            // above can be chosen.
            this.reverseNavigatorFilterSelection.SelectedIndex = 0;

            // reverse javascript update
            UpdateCallList = true;
            this.reverseNavigatorOptionItem.Image = ncid_Net.TelephoneEdit;
            this.reverseNavigatorOptionItem.ToolTipText = ncid_Net.OPTION_UpdateAll;
            this.reverseNavigatorOptionItem.Text = ncid_Net.OPTION_UpdateAll;

            // reverse datagrid headers
            columns = this.reverseDataGrid.Columns.Count;
            // Same header-to-index mapping for the phone book grid; columnReversePic drives the
            // picture menu, row heights and formatting.
            for (int i = 0; i < columns; i++)
            {
                switch (this.reverseDataGrid.Columns[i].HeaderText)
                {
                    case "NUMBER":
                        this.reverseDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_NUMBER;
                        columnReverseNumber = i;
                        break;
                    case "NAME":
                        this.reverseDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_NAME;
                        columnReverseName = i;
                        break;
                    case "PICTURE":
                        this.reverseDataGrid.Columns[i].HeaderText = ncid_Net.COLUMN_PICTURE;
                        columnReversePic = i;
                        break;
                }
            }

            // None and any unknown stored value land in the default branch together with
            // NumberAsc, giving number ascending.
            switch (phbSorting)
            {
                case phoneBookSorting.NumberAsc:
                default:
                    this.reverseDataGrid.Sort(this.reverseDataGrid.Columns[this.columnReverseNumber], System.ComponentModel.ListSortDirection.Ascending);
                    break;
                case phoneBookSorting.NumberDesc:
                    this.reverseDataGrid.Sort(this.reverseDataGrid.Columns[this.columnReverseNumber], System.ComponentModel.ListSortDirection.Descending);
                    break;
                case phoneBookSorting.NameAsc:
                    this.reverseDataGrid.Sort(this.reverseDataGrid.Columns[this.columnReverseName], System.ComponentModel.ListSortDirection.Ascending);
                    break;
                case phoneBookSorting.NameDesc:
                    this.reverseDataGrid.Sort(this.reverseDataGrid.Columns[this.columnReverseName], System.ComponentModel.ListSortDirection.Descending);
                    break;
            }

            // Both assignments raise Resize or Move while boundsRestored is still false.
            // SavePositionAndLocation ignores those events, so it cannot store a new size with the
            // old location half way through the restore.
            this.Size = Settings.Default.DataWindowSize;
            this.Location = Settings.Default.DataWindowLocation;
            // From here on, every Move, Resize and FormClosing event of the visible form writes
            // its bounds back to Settings.
            boundsRestored = true;
            // The designer positions do not fill the tabs; calling the resize handlers lays out
            // each navigator and grid for the restored size.
            callTab_Resize(sender, e);
            ReverseTab_Resize(sender, e);
        }

        private void FormData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The sender is the form itself, so the form's Location and Size are what get saved.
            this.SavePositionAndLocation((Control)sender);
        }

        private void FormData_Move(object sender, EventArgs e)
        {
            this.SavePositionAndLocation((Control)sender);
        }

        private void FormData_Resize(object sender, EventArgs e)
        {
            this.SavePositionAndLocation((Control)sender);
        }

        /// <summary>
        /// Writes and saves the settings on every qualifying event. Nothing is written while the
        /// form is hidden, before FormData_Load has restored the bounds, or while the form is
        /// minimized, whose bounds would otherwise replace the normal ones.
        /// </summary>
        private void SavePositionAndLocation(Control control)
        {
            if (!this.Visible || !boundsRestored)
                return;

            // do not save values when minimized
            if (this.WindowState == FormWindowState.Minimized)
                return;

            Settings.Default.DataWindowLocation = control.Location;
            Settings.Default.DataWindowSize = control.Size;
            Settings.Default.Save();
        }

        #endregion 

        #region Db properties

        string connectString;
        /// <summary>
        /// Must be set before the form is shown. Setting it again replaces the NcidDatabase helper,
        /// but the adapters' connections are created only once, in FormData_Shown.
        /// </summary>
        public string ConnectString
        {
            get { return this.connectString; }
            set 
            { 
                this.connectString = value;
                this.database = new NcidDatabase(this.connectString);
            }
        }

        #endregion

        /// <summary>
        /// The call table is filled unfiltered with Fill. Both In/Out buttons start checked in the
        /// designer, so this matches what LoadCallByIO would do with "IO". The phone book goes
        /// through ReloadGrid, which also sets AllowUserToAddRows.
        /// </summary>
        private void FormData_Shown(object sender, EventArgs e)
        {
            this.callTableAdapter.Connection = new SqlCeConnection(this.connectString);
            this.callTableAdapter.Fill(this.ncidDataSet.CALL);

            this.reverseTableAdapter.Connection = new SqlCeConnection(this.connectString);
            this.ReloadGrid(gridSelector.reverse);
        }

        #region GetCurrentRow

        /// <summary>
        /// All three call getters read the row of CurrentCell, so the caller must make sure it is
        /// not null. Each one casts the cell value to string and trims it.
        /// </summary>
        private string GetCallName()
        {
            int selectedRow = this.callDataGrid.CurrentCell.RowIndex;
            return ((string)this.callDataGrid.Rows[selectedRow].Cells[columnCallName].Value).Trim();
        }

        private string GetCallNumber()
        {
            int selectedRow = this.callDataGrid.CurrentCell.RowIndex;
            return ((string)this.callDataGrid.Rows[selectedRow].Cells[columnCallNumber].Value).Trim();
        }

        private string GetCallLine()
        {
            int selectedRow = this.callDataGrid.CurrentCell.RowIndex;
            return ((string)this.callDataGrid.Rows[selectedRow].Cells[columnCallLine].Value).Trim();
        }

        /// <summary>
        /// Unlike the call getters, this returns an empty string when there is no current row or
        /// the number cell holds DBNull.
        /// </summary>
        private string GetReverseNumber()
        {
            if (reverseDataGrid.CurrentRow == null)
                return string.Empty;

            if (reverseDataGrid.CurrentRow.Cells[columnReverseNumber].Value == DBNull.Value)
                return string.Empty;

            return ((string)reverseDataGrid.CurrentRow.Cells[columnReverseNumber].Value).Trim();
        }

        #endregion

        #region call navigator

        private void callNavigatorCopyItem_Click(object sender, EventArgs e)
        {
            CopyToPhonebook();
        }

        /// <summary>
        /// Only the dataset changes here; the rows disappear from the database when
        /// callNavigatorSaveItem_Click calls Update.
        /// </summary>
        private void callNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            // selected rows points to all selected cells
            foreach (DataGridViewRow item in this.callDataGrid.SelectedRows)
            {
                // SelectedRows returns a new collection on each access, so removing rows inside
                // the loop does not disturb the enumeration. Removing the bound item marks its
                // DataRow deleted (Mono's Rows.Remove only unlinks the grid row), and the database
                // changes only on Save.
                this.callDataSource.Remove(item.DataBoundItem);
            }
            this.callDataGrid.ClearSelection();
        }

        /// <summary>
        /// The Checked flip from CheckOnClick is ignored, and the Paint handler later restores
        /// Checked from filterState.
        /// </summary>
        private void callNavigatorFilterItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked; filterState is the state that counts.
            SetFilter(!this.filterState);
            this.callNavigatorFilterItem.Invalidate();
        }

        /// <summary>
        /// Validate commits the value of the open cell editor, and EndEdit pushes the pending row
        /// edit into its DataRow. Only then does Update see every change to write.
        /// </summary>
        private void callNavigatorSaveItem_Click(object sender, EventArgs e)
        {
            // write back edited content
            this.Validate();
            this.callDataSource.EndEdit();
            this.callTableAdapter.Update(this.ncidDataSet);
        }

        #endregion

        #region reverse navigator

        /// <summary>
        /// Rows.Count - 1 is the new-entry row while AllowUserToAddRows is on. The handler scrolls
        /// to that row, makes its number cell current and opens the editor without selecting the
        /// text.
        /// </summary>
        private void reverseNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            int row = this.reverseDataGrid.Rows.Count - 1;
            this.reverseDataGrid.CancelEdit();
            this.reverseDataGrid.FirstDisplayedScrollingRowIndex = row;
            this.reverseDataGrid.Refresh();
            try
            {
                this.reverseDataGrid.CurrentCell = this.reverseDataGrid.Rows[row].Cells[columnReverseNumber];
            }
            catch
            {
                // setting the current cell may fail
            }
            this.reverseDataGrid.BeginEdit(false);
        }

        /// <summary>
        /// Flips UpdateCallList and shows the icon and text of the mode that is now active; this
        /// affects only the next phone book name edits.
        /// </summary>
        private void reverseNavigatorOptionItem_Click(object sender, EventArgs e)
        {
            if (!UpdateCallList)
            {
                this.reverseNavigatorOptionItem.Image = ncid_Net.TelephoneEdit;
                this.reverseNavigatorOptionItem.ToolTipText = ncid_Net.OPTION_UpdateAll;
                this.reverseNavigatorOptionItem.Text = ncid_Net.OPTION_UpdateAll;
                UpdateCallList = true;
            }
            else
            {
                this.reverseNavigatorOptionItem.Image = ncid_Net.BookEdit;
                this.reverseNavigatorOptionItem.ToolTipText = ncid_Net.OPTION_UpdatePhoneBook;
                this.reverseNavigatorOptionItem.Text = ncid_Net.OPTION_UpdatePhoneBook;
                UpdateCallList = false;
            }
            reverseNavigator.Invalidate();
        }

        /// <summary>
        /// Like the call Save, this commits the editor and the pending row first, then writes the
        /// dataset changes through the REVERSE adapter.
        /// </summary>
        private void reverseNavigatorSaveItem_Click(object sender, EventArgs e)
        {
            // write back edited content
            this.Validate();
            this.reverseDataSource.EndEdit();
            this.reverseTableAdapter.Update(this.ncidDataSet);
        }

        #endregion

        #region editContext

        private void copyToPhonebookMenuItem_Click(object sender, EventArgs e)
        {
            CopyToPhonebook();
        }

        /// <summary>
        /// Works on the database directly, not on the dataset. It removes the phone book entry for
        /// the current call's number and blanks the name on calls with that number. The reload
        /// clears both tables, so edits not yet saved there are lost.
        /// </summary>
        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            if (this.callDataGrid.CurrentCell == null)
                return;

            string callerNumber = GetCallNumber();
            this.callDataSource.ResumeBinding();

            // Works on the database directly, not on the dataset, and then reloads both grids
            // from it.
            this.database.DeleteReverse(callerNumber);
            this.database.UpdateCalls(callerNumber, String.Empty);
            this.ReloadGrid(gridSelector.all);
        }

        /// <summary>
        /// BeginEdit(true) selects the whole text. The item is enabled only when the current cell
        /// is in the name column (see callDataGrid_CellEnter), so the edit that follows ends in the
        /// branch of callDataGrid_CellEndEdit that writes to the database.
        /// </summary>
        private void editMenuItem_Click(object sender, EventArgs e)
        {
            if (this.callDataGrid.CurrentCell != null)
            {
                EditReverse = true;
                this.callDataGrid.BeginEdit(true);
            }
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked before Click, so Checked is the requested new
        /// state.
        /// </summary>
        private void filterMenuItem_Click(object sender, EventArgs e)
        {
            SetFilter(this.filterMenuItem.Checked);
        }

        /// <summary>
        /// The menu text is the search name from inverse.xml and also the dictionary key. A number
        /// without an area code gets AreaPrefix and AreaCode put in front of it before it is copied
        /// and formatted into the link.
        /// </summary>
        private void internetMenuChildItem_Click(object sender, EventArgs e)
        {
            ToolStripItem childItem = (ToolStripItem)sender;
            if (InverseWeb.ContainsKey(childItem.Text))
            {
                string call = GetCallNumber();
                PhoneNumbers.PhoneNumber pn = new PhoneNumbers.PhoneNumber(call);
                if (!pn.HasAreaCode)
                    call = ncid.Net.PhoneNumbers.PhoneNumber.AreaPrefix + ncid.Net.PhoneNumbers.PhoneNumber.AreaCode + pn.ToString();

                Clipboard.SetText(call);
                // The href from inverse.xml is a format string. {0} receives the number and {1}
                // the CountryCode value. The number is also put on the clipboard.
                string linkString = String.Format(InverseWeb[childItem.Text], call, ncid.Net.PhoneNumbers.PhoneNumber.CountryCode);
                Helper.OpenUrl(linkString);
            }
        }

        /// <summary>
        /// Evaluated on every paint, so the item follows whatever the clipboard holds at the moment
        /// the menu is drawn.
        /// </summary>
        private void insertPictureMenuItem_Paint(object sender, PaintEventArgs e)
        {
            insertPictureMenuItem.Enabled = Clipboard.ContainsImage();
        }

        /// <summary>
        /// A clipboard image wider than 72 or taller than 96 is passed to Helper.ResizeImage with
        /// 72x96. For example, 144x96 is resized, while 72x96 is stored as it is. Only
        /// SqlCeException is caught and shown; the grid is reloaded in any case.
        /// </summary>
        private void insertPictureMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Image Picture = Clipboard.GetImage();
                if (Picture.Width > 72 || Picture.Height > 96)
                    Picture = Helper.ResizeImage(Picture, new Size(72, 96));
                // Comes from the current phone book row, which
                // reverseDataGrid_CellContextMenuStripNeeded moved to the clicked row before it
                // showed this menu.
                string callNumber = GetReverseNumber();
                this.database.StoreReversePicture(callNumber, Picture);
            }
            catch (SqlCeException ex)
            {
                MessageBox.Show(ex.Message, ncid_Net.MSG_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.ReloadGrid(gridSelector.reverse);
        }

        /// <summary>
        /// Picks an image file and stores it for the current phone book number. The next dialog
        /// opens in the folder of this file. An oversized original is disposed by the using block
        /// once the resized copy exists, and the stored image is disposed after the database call.
        /// </summary>
        private void loadPictureMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK != openPictureFileDialog.ShowDialog())
                return;

            try
            {
                Image Picture = Image.FromFile(openPictureFileDialog.FileName);
                openPictureFileDialog.InitialDirectory = Path.GetDirectoryName(openPictureFileDialog.FileName);
                if (Picture.Width > 72 || Picture.Height > 96)
                    using (Image original = Picture)
                        Picture = Helper.ResizeImage(original, new Size(72, 96));
                string callNumber = GetReverseNumber();
                this.database.StoreReversePicture(callNumber, Picture);
                Picture.Dispose();
            }
            catch (SqlCeException ex)
            {
                MessageBox.Show(ex.Message, ncid_Net.MSG_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.ReloadGrid(gridSelector.reverse);
        }

        /// <summary>
        /// As with the call grid, only the bound DataRows are removed; the database changes on
        /// Save.
        /// </summary>
        private void reverseNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            // selected rows points to all selected cells
            foreach (DataGridViewRow item in this.reverseDataGrid.SelectedRows)
            {
                this.reverseDataSource.Remove(item.DataBoundItem);
            }
            this.reverseDataGrid.ClearSelection();
        }

        /// <summary>
        /// The (byte[])null cast selects the byte-array overload of StoreReversePicture, since a
        /// bare null would be ambiguous between it and the Image overload.
        /// </summary>
        private void removePictureMenuItem_Click(object sender, EventArgs e)
        {
            string callNumber = GetReverseNumber();
            this.database.StoreReversePicture(callNumber, (byte[])null);
            this.ReloadGrid(gridSelector.reverse);
        }

        #endregion

        #region Helper properties

        /// <summary>
        /// Always sets the text and turns on ShowShortcutKeys. ShortcutKeys is assigned only for a
        /// key other than Keys.None, so an item without a key keeps whatever shortcut it already
        /// had.
        /// </summary>
        private void SetShortcutKey(ref ToolStripMenuItem menu, string text, Keys key)
        {
            menu.Text = text;
            if (key != Keys.None)
            {
                menu.ShortcutKeys = key;
            }
            menu.ShowShortcutKeys = true;
        }

        private void SetShortcutKey(ref ToolStripMenuItem menu, string text)
        {
            SetShortcutKey(ref menu, text, Keys.None);
        }

        /// <summary>
        /// Reads inverse.xml, found by going one level up from the executable path, so it sits
        /// beside the executable. The root must be "inverse". Under it, each child named after the
        /// culture (for de-DE that is "de-de") or after its two-letter language ("de") is used, so
        /// both can contribute entries. Each "search" child adds a submenu item from its name and
        /// href attributes. Any failure disables the Internet menu but keeps the items added before
        /// it: a missing file, a missing attribute, or a repeated name, which makes Dictionary.Add
        /// throw.
        /// </summary>
        private void LoadInverseWeb()
        {
            string filename = Path.Combine(Application.ExecutablePath, "..\\inverse.xml");
            CultureInfo ci = CultureInfo.CurrentCulture;
            string cn = ci.Name.ToLower();
            string cl = ci.TwoLetterISOLanguageName.ToLower();

            XmlDocument xd = new XmlDocument();
            // With no resolver, XmlDocument fetches no external DTDs or entities while loading the
            // file.
            xd.XmlResolver = null;
            try
            {
                xd.Load(filename);
                foreach (XmlNode ff in xd.ChildNodes)
                {
                    if (ff.Name == "inverse")
                    {
                        foreach (XmlNode fh in ff.ChildNodes)
                        {
                            if (fh.Name.ToLower() == cn || fh.Name.ToLower() == cl)
                            {
                                foreach (XmlNode fi in fh.ChildNodes)
                                {
                                    if (fi.Name.ToLower() == "search")
                                    {
                                        string SearchEngine = fi.Attributes["name"].Value;
                                        string LinkUrl = fi.Attributes["href"].Value;

                                        // internetMenu
                                        ToolStripMenuItem TsMenu = new ToolStripMenuItem();
                                        TsMenu.Name = SearchEngine;
                                        TsMenu.Text = SearchEngine;
                                        InverseWeb.Add(SearchEngine, LinkUrl);
                                        TsMenu.Click += new EventHandler(internetMenuChildItem_Click);
                                        this.internetMenuItem.DropDownItems.Add(TsMenu);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                this.internetMenuItem.Enabled = false;
            }
        }

        #endregion

        /// <summary>
        /// does the copy to phone book function
        /// </summary>
        private void CopyToPhonebook()
        {
            // Needs a current row. When the call has no name, the user is asked for one, limited
            // to 64 characters like the NAME columns; an empty or cancelled answer stops the copy.
            if (this.callDataGrid.CurrentRow.Cells[columnCallNumber].Value == null)
                return;

            string name = GetCallName();
            if (name == null || name.Length == 0)
            {
                name = InputDialog.InputBox(this, ncid_Net.InputCallerNameTitle, ncid_Net.InputCallerNamePrompt, 64);
                if (name == null || name.Length == 0)
                    return;
            }

            string number = GetCallNumber();

            // Only the phone book is refilled, so the call grid shows the new name only after its
            // next reload.
            this.database.StoreReverse(number, name);
            ReloadGrid(gridSelector.reverse);
        }

        /// <summary>
        /// filter logic
        /// </summary>
        /// <param name="newFilterState"></param>
        private void SetFilter(bool newFilterState)
        {
            // Set before anything else so the Paint handlers of the menu item and the button show
            // the new state even if the reload below throws.
            filterState = newFilterState;
            if (callDataGrid.CurrentRow != null)
            {
                string lastLine = this.callDataGrid.CurrentRow.Cells[columnCallTime].Value.ToString();
            }

            // 0 collects numbers and 1 collects lines. ReloadGrid maps the same index to
            // FillByNumber or FillByLine.
            int filterSelection = reverseNavigatorFilterSelection.SelectedIndex;

            if (newFilterState)
            {
                // Takes one value from each selected row that has both a time and a line. For
                // example, selected numbers " 123 " and "456" give ["123", "456"]; each value is
                // then fetched with its own query and the results are appended to the table.
                List<string> selectedLines = new List<string>(5);

                foreach (DataGridViewRow drv in this.callDataGrid.SelectedRows)
                {
                    if (drv.Cells[columnCallTime].Value != null && drv.Cells[columnCallLine].Value != null)
                    {
                        if (filterSelection == 0)
                            selectedLines.Add(drv.Cells[columnCallNumber].Value.ToString().Trim());
                        else
                            selectedLines.Add(drv.Cells[columnCallLine].Value.ToString().Trim());
                    }
                }

                this.callNavigatorFilterItem.Image = ncid.Net.ncid_Net.FilterOn;
                this.callNavigatorFilterItem.ToolTipText = ncid.Net.ncid_Net.NAV_FilterOn;
                // With no rows selected the list is empty. ReloadGrid then falls back to
                // LoadCallByIO and shows all calls, while the button already shows FilterOn.
                this.ReloadGrid(gridSelector.call, filterSelection, selectedLines);
            }
            else
            {
                this.callNavigatorFilterItem.Image = ncid.Net.ncid_Net.FilterOff;
                this.callNavigatorFilterItem.ToolTipText = ncid.Net.ncid_Net.NAV_FilterOff;
                this.ReloadGrid(gridSelector.call);
            }

            // Clears the selection so the reloaded rows do not carry over a stale selection; a
            // later filter needs a new selection.
            callDataGrid.ClearSelection();

            this.filterMenuItem.Invalidate();
            this.callNavigatorFilterItem.Invalidate();
        }

        /// <summary>
        /// IOFilter returns "I", "O", "IO" or an empty string. For example, only the In button
        /// checked gives "I", and FillByIO is called with "I". The empty string matches no case, so
        /// nothing is filled, and the table that ReloadGrid cleared stays empty.
        /// </summary>
        private void LoadCallByIO()
        {
            string FilterType = IOFilter();
            switch (FilterType)
            {
                case "I":
                case "O":
                    this.callTableAdapter.FillByIO(this.ncidDataSet.CALL, FilterType);
                    break;
                case "IO":
                    this.callTableAdapter.Fill(this.ncidDataSet.CALL);
                    break;
            }
        }

        /// <summary>
        /// reloads data from database
        /// </summary>
        /// <param name="grid">all, call or reverse</param>
        /// <param name="selection">column to filter</param>
        /// <param name="filter">list of matching strings</param>
        private void ReloadGrid(gridSelector grid, int selection = -1, List<string> filter = null)
        {
            #region show wait volcano

            // The using block keeps the wait cursor for the whole refill and disposes it on exit,
            // also when a fill throws.
            using (WaitCursor wc = WaitCursor.Show())
            {
                #endregion

                // Mono opens an editor on a click on the current cell even with
                // EditProgrammatically; it must not outlive the rows it edits.
                this.callDataGrid.EndEdit();
                this.reverseDataGrid.EndEdit();

                if (grid == gridSelector.all || grid == gridSelector.call)
                {
                    // ClearBeforeFill is turned off so that several FillByNumber or FillByLine
                    // calls append to one table. The table is cleared once here by hand, which
                    // also discards unsaved CALL edits. The old setting is put back after the
                    // fills.
                    bool old = this.callTableAdapter.ClearBeforeFill;
                    this.callTableAdapter.ClearBeforeFill = false;
                    this.ncidDataSet.CALL.Clear();

                    // Any missing part means no filter: a negative selection, a null list or an
                    // empty list all load the calls chosen by the In/Out buttons only.
                    if (selection < 0 || filter == null || filter.Count == 0)
                    {
                        LoadCallByIO();
                    }
                    else
                    {
                        foreach (string value in filter)
                        {
                            // Empty values are skipped, since a blank number or line would be a
                            // query of its own.
                            if (value.Length > 0)
                            {
                                switch (selection)
                                {
                                    case 0:
                                        this.callTableAdapter.FillByNumber(this.ncidDataSet.CALL, value, IOFilter());
                                        break;
                                    case 1:
                                        this.callTableAdapter.FillByLine(this.ncidDataSet.CALL, value, IOFilter());
                                        break;
                                }
                            }
                        }
                    }
                    this.callTableAdapter.ClearBeforeFill = old;
                    // ResetBindings(false) tells the grid that the values changed but the schema
                    // did not, so it redraws the rows without rebuilding its columns.
                    this.callDataSource.RaiseListChangedEvents = true;
                    this.callDataSource.ResetBindings(false);
                    this.callDataGrid.Invalidate();
                }
                if (grid == gridSelector.all || grid == gridSelector.reverse)
                {
                    // The phone book is always reloaded in full. No filter applies to it. Mono's
                    // CurrencyManager moves its position before the grid has the new rows, so the
                    // new-entry row is off meanwhile. Under Mono it stays off: its DataGridView
                    // throws once a number typed there is left, and then closes every window.
                    this.reverseDataGrid.AllowUserToAddRows = false;
                    // Clearing the table discards any phone book edits not yet saved, in the same
                    // way as the CALL branch.
                    this.ncidDataSet.REVERSE.Clear();
                    this.reverseTableAdapter.ClearBeforeFill = true;
                    this.reverseTableAdapter.Fill(this.ncidDataSet.REVERSE);
                    this.reverseDataSource.RaiseListChangedEvents = true;
                    this.reverseDataSource.ResetBindings(false);
                    // Mono.Runtime exists only under Mono, so the new-entry row comes back only on
                    // .NET Framework.
                    this.reverseDataGrid.AllowUserToAddRows = Type.GetType("Mono.Runtime") == null;
                    this.reverseDataGrid.Invalidate();
                }

                #region hide wait volcano
            }
            #endregion
        }

        /// <summary>
        /// Puts the navigator across the top of the tab and the grid 1 pixel below it, leaving room
        /// for the status strip. With a client height of 468, a navigator bottom of 25 and a
        /// 20-pixel strip, the grid gets 468 - 25 - 2 - 20 = 421. The navigator's Resize event is
        /// also wired here.
        /// </summary>
        private void ReverseTab_Resize(object sender, EventArgs e)
        {
            this.reverseTab.SuspendLayout();
            this.reverseNavigator.Left = 0;
            this.reverseNavigator.Top = 0;
            this.reverseNavigator.Width = this.reverseTab.ClientSize.Width;
            this.reverseDataGrid.Left = reverseNavigator.Left;
            this.reverseDataGrid.Top = reverseNavigator.Bottom + 1;
            this.reverseDataGrid.Width = this.reverseTab.ClientSize.Width;
            this.reverseDataGrid.Height = this.reverseTab.ClientSize.Height - reverseNavigator.Bottom - 2 - this.statusStrip.Height;
            this.reverseTab.ResumeLayout();
            this.reverseTab.Invalidate();
        }

        #region datagrid events

        #region CALL

        /// <summary>
        /// Header clicks have row -1 and are ignored. Making the clicked cell current lets
        /// GetCallNumber and the menu handlers work on the clicked row. The menu itself is the
        /// grid's ContextMenuStrip, which callDataGrid_CellEnter sets or removes.
        /// </summary>
        private void callDataGrid_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            this.callDataGrid.CurrentCell = this.callDataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
        }

        /// <summary>
        /// Acts only on the name column and only while EditReverse is set. The name comes from
        /// EditedFormattedValue, since the bound value may not hold the edit yet. The calls are
        /// updated only when StoreReverse returns true, and BeginInvoke delays the full reload
        /// until the grid has left the edit.
        /// </summary>
        private void callDataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != columnCallName)
                return;

            if (this.EditReverse)
            {
                this.callDataSource.ResumeBinding();

                string name = ((string)this.callDataGrid.CurrentCell.EditedFormattedValue).Trim();
                string callerNumber = GetCallNumber();

                if (this.database.StoreReverse(callerNumber, name))
                {
                    this.database.UpdateCalls(callerNumber, name);
                }

                // Runs once the grid has finished this cell change; Mono is still inside it here.
                this.BeginInvoke((MethodInvoker)delegate { this.ReloadGrid(gridSelector.all); });
            }
        }

        /// <summary>
        /// The context menu is removed first and restored only for data rows. Edit and Delete are
        /// enabled only in the name column, so a right click elsewhere still offers copy, filter
        /// and Internet. Exceptions while switching are ignored, and the copy button stays disabled
        /// if one occurs before it is enabled.
        /// </summary>
        private void callDataGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            this.callNavigatorCopyItem.Enabled = false;
            this.callDataGrid.ContextMenuStrip = null;
            try            
            {
                if (e.RowIndex >= 0)
                {
                    this.callNavigatorCopyItem.Enabled = true;
                    this.copyToPhonebookMenuItem.Enabled = true;
                    this.callDataGrid.ContextMenuStrip = this.contextMenuName;
                    this.editMenuItem.Enabled = (e.ColumnIndex == columnCallName);
                    this.deleteMenuItem.Enabled = (e.ColumnIndex == columnCallName);
                }
            }
            catch
            {

            }
            this.callNavigatorCopyItem.Invalidate();

            // Outside the name column, the whole current row is marked selected, so SelectedRows
            // holds it for the filter and for the Delete button.
            if (callDataGrid.CurrentCell != null && e.RowIndex >= 0 && e.ColumnIndex != columnCallName)
                callDataGrid.CurrentRow.Selected = true;
        }

        /// <summary>
        /// Left clicks are ignored. A right or middle click on a name cell opens the editor, but
        /// callDataGrid_CellMouseDown has just cleared EditReverse, so ending that edit writes
        /// nothing to the database.
        /// </summary>
        private void callDataGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                return;

            if (this.callDataGrid.CurrentCell != null && e.RowIndex >= 0)
            {
                if (e.ColumnIndex == columnCallName)
                {
                    this.callDataGrid.BeginEdit(true);
                }
            }
        }

        /// <summary>
        /// Left clicks are ignored. Header and row-header clicks give an index of -1, and the
        /// indexer throws for those; the catch swallows it.
        /// </summary>
        private void callDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                return;

            try
            {
                // BeginEdit is not really possible on right click because the right click steals focus 
                // which causes an exception while trying to edit the cell
                this.EditReverse = false;
                this.callDataGrid.CurrentCell = this.callDataGrid[e.ColumnIndex, e.RowIndex];
            }
            catch
            {

            }
        }

        private void callDataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Copies filterState into Checked on every paint, undoing the automatic CheckOnClick flip.
        /// </summary>
        private void callNavigatorFilterItem_Paint(object sender, PaintEventArgs e)
        {
            this.callNavigatorFilterItem.Checked = this.filterState;
        }

        /// <summary>
        /// CALL.DataSet is ncidDataSet, so pending changes in either table enable this Save button;
        /// Update through the CALL adapter then writes only the CALL changes.
        /// </summary>
        private void callNavigatorSaveItem_Paint(object sender, PaintEventArgs e)
        {
            this.callNavigatorSaveItem.Enabled = this.ncidDataSet.CALL.DataSet.HasChanges();
        }

        /// <summary>
        /// Keeps the menu item's check mark in line with filterState, which SetFilter and the
        /// filter button also change.
        /// </summary>
        private void filterMenuItem_Paint(object sender, PaintEventArgs e)
        {
            this.filterMenuItem.Checked = this.filterState;
        }

        #endregion

        #region REVERSE

        /// <summary>
        /// Offers the picture menu only on the picture cell of a stored row whose number is neither
        /// null, DBNull nor empty. Making that cell current is what GetReverseNumber reads when a
        /// picture menu item is clicked.
        /// </summary>
        private void reverseDataGrid_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            int rows = e.RowIndex;
            if (rows >= 0 && !this.reverseDataGrid.Rows[rows].IsNewRow)
            {
                if (e.ColumnIndex == columnReversePic)
                {
                    try
                    {
                        if (this.reverseDataGrid.Rows[rows].Cells[columnReverseNumber].Value == null)
                        {
                            return;
                        }
                        if (this.reverseDataGrid.Rows[rows].Cells[columnReverseNumber].Value == DBNull.Value)
                        {
                            return;
                        }

                        string number = this.reverseDataGrid.Rows[rows].Cells[columnReverseNumber].Value.ToString();
                        if (number.Length == 0)
                            return;
                        this.reverseDataGrid.CurrentCell = this.reverseDataGrid.Rows[rows].Cells[e.ColumnIndex];
                        e.ContextMenuStrip = this.contextMenuPicture;
                    }
                    catch
                    {

                    }
                }
            }
        }

        private void reverseDataGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Mono never raises CellContextMenuStripNeeded, so a right click asks the handler for
            // the picture menu there.
            if (e.Button != MouseButtons.Right || Type.GetType("Mono.Runtime") == null)
                return;
            // The event args are built from the clicked indices and handed to the same handler as
            // on Windows, and the menu it picks is shown at the mouse position.
            DataGridViewCellContextMenuStripNeededEventArgs menu = new DataGridViewCellContextMenuStripNeededEventArgs(e.ColumnIndex, e.RowIndex);
            reverseDataGrid_CellContextMenuStripNeeded(sender, menu);
            if (menu.ContextMenuStrip != null)
                menu.ContextMenuStrip.Show(Cursor.Position);
        }

        private void reverseDataGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A row without picture shows the style's NullValue image, as Windows does by itself.
            // Mono's image cell would hand DBNull to ImageConverter, and its NullValue is no image.
            if (e.ColumnIndex == columnReversePic && e.Value == DBNull.Value)
            {
                // The as cast gives null when NullValue is not an Image, and the cell then draws
                // nothing.
                e.Value = e.CellStyle.NullValue as Image;
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Acts only on the name column. A null number cancels the edit and a null name does
        /// nothing. Both values are trimmed, and the database is written only when both are
        /// non-empty and UpdateCallList is on. Otherwise the edit stays in the dataset for Save.
        /// Exceptions, including failed casts, are swallowed.
        /// </summary>
        private void reverseDataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != columnReverseName)
                return;

            try
            {
                if (this.reverseDataGrid.CurrentRow.Cells[columnReverseNumber].Value == null)
                {
                    this.reverseDataGrid.CancelEdit();
                    return;
                }
                if (this.reverseDataGrid.CurrentRow.Cells[columnReverseName].Value == null)
                {
                    return;
                }

                string number = ((string)this.reverseDataGrid.CurrentRow.Cells[columnReverseNumber].Value).Trim();
                string name = ((string)this.reverseDataGrid.CurrentRow.Cells[columnReverseName].Value).Trim();

                if (name.Length > 0 && number.Length > 0 && this.UpdateCallList)
                {
                    this.callDataSource.ResumeBinding();
                    this.database.UpdateCalls(number, name);
                    this.database.StoreReverse(number, name);
                    // Runs once the grid has finished this cell change; Mono is still inside it.
                    this.BeginInvoke((MethodInvoker)delegate { this.ReloadGrid(gridSelector.all); });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs for every cell of the phone book grid, so no cell can be left empty. OK on the
        /// warning keeps the user in the cell, and Cancel calls CancelEdit to drop the typed value.
        /// </summary>
        private void reverseDataGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.FormattedValue == null || string.IsNullOrEmpty(e.FormattedValue.ToString()))
            {
                e.Cancel = true;

                string message = String.Format(ncid_Net.WARN_NonEmptyCell, this.reverseDataGrid.Columns[e.ColumnIndex].HeaderText);
                if (DialogResult.Cancel == MessageBox.Show(message, ncid_Net.WARN_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Error))
                {
                    this.reverseDataGrid.CancelEdit();
                }
            }
        }

        /// <summary>
        /// Only the number and name headers change the stored order; the picture header returns
        /// without saving. Any direction other than Ascending, including None, is saved as the
        /// descending variant. Clicking the name header while it shows Ascending stores NameAsc,
        /// which is 3.
        /// </summary>
        private void reverseDataGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            SortOrder sort = this.reverseDataGrid.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection;

            if (e.ColumnIndex == columnReverseNumber)
            {
                if (sort == System.Windows.Forms.SortOrder.Ascending)
                    phbSorting = phoneBookSorting.NumberAsc;
                else
                    phbSorting = phoneBookSorting.NumberDesc;
            }
            else if (e.ColumnIndex == columnReverseName)
            {
                if (sort == System.Windows.Forms.SortOrder.Ascending)
                    phbSorting = phoneBookSorting.NameAsc;
                else
                    phbSorting = phoneBookSorting.NameDesc;
            }
            else
                return;
             
            Settings.Default.PhoneBookSorting = (int)phbSorting;
            Settings.Default.Save();
        }

        /// <summary>
        /// A row with a picture is made 96 high, matching the 96-pixel height limit used when a
        /// picture is inserted or loaded; rows without one are 22 high.
        /// </summary>
        private void reverseDataGrid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // The loop covers the added range: RowIndex 3 with RowCount 2 gives rows 3 and 4.
            int count = e.RowIndex + e.RowCount;
            for (int rows = e.RowIndex; rows < count; rows++)
            {
                DataGridViewRow row = this.reverseDataGrid.Rows[rows];
                DataGridViewCell cell = row.Cells[columnReversePic];
                if (!(Convert.IsDBNull(cell.Value)))
                {
                    row.Height = 96;
                }
                else
                {
                    row.Height = 22;
                }
            }
        }

        /// <summary>
        /// Starting at row 0 with the full row count sets the height of every row, including the
        /// new-entry row, whose picture value is null and not DBNull, so it gets 96.
        /// </summary>
        private void reverseDataGrid_DataBindingComplete(object sender, EventArgs e)
        {
            // Mono raises no RowsAdded for the rows that come from the binding.
            reverseDataGrid_RowsAdded(sender, new DataGridViewRowsAddedEventArgs(0, this.reverseDataGrid.Rows.Count));
        }

        private void reverseDataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Mono's grid rebuilds its rows on a reset (a refill, a sort, a save) without
            // DataBindingComplete; it has done so before this handler runs.
            if (e.ListChangedType == ListChangedType.Reset)
                reverseDataGrid_DataBindingComplete(sender, e);
        }

        #endregion

        /// <summary>
        /// Applies the same rule as callNavigatorSaveItem_Paint: any pending change in the dataset
        /// enables the call Save button.
        /// </summary>
        private void bindingNavigatorSave_Paint(object sender, PaintEventArgs e)
        {
            this.callNavigatorSaveItem.Enabled = this.ncidDataSet.HasChanges();
        }

        #region DragnDrop
        /// <summary>
        /// A file drop offers Copy and a URL offers Link. The URL check runs last, so it wins when
        /// both formats are present.
        /// </summary>
        private void reverseDataGrid_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            if (e.Data.GetData("UniformResourceLocator", true) != null)
                e.Effect = DragDropEffects.Link;
        }

        private void reverseDataGrid_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// When a URL is present, it replaces any file list. Each entry is parsed as a Uri: files
        /// and UNC paths are read from disk, anything else is downloaded with WebRequest. A
        /// non-empty vCard_FullName is a format string with {0} title, {1} given name and {2}
        /// family name, so "{1} {2}" gives "Given Family"; an empty one uses FormattedName. Every
        /// phone number of a card is stored with the same name, and the first photo is stored only
        /// when StoreReverse returns true. Errors are shown per file, and the grid is reloaded
        /// after each file, even one that failed.
        /// </summary>
        private void reverseDataGrid_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent("UniformResourceLocator"))
            {
                string vCardStore = Settings.Default.vCard_FullName;
                string[] vCardFiles = null;
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    vCardFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (e.Data.GetDataPresent("UniformResourceLocator"))
                {
                    string Location = e.Data.GetData(typeof(System.String)) as string;
                    vCardFiles = new string[1];
                    vCardFiles[0] = Location;
                }

                if (vCardFiles == null)
                    return;

                foreach (string file in vCardFiles)
                {
                    try
                    {
                        Thought.vCards.vCard oNewcard = null;

                        Uri uri = new Uri(file);
                        if (uri.IsFile || uri.IsUnc)
                        {
                            oNewcard = new Thought.vCards.vCard(file);
                        }
                        else
                        {
                            var request = WebRequest.Create(file);
                            using (HttpWebResponse urlResponse = (HttpWebResponse)request.GetResponse())
                            using (StreamReader sr = new StreamReader(urlResponse.GetResponseStream()))
                                oNewcard = new Thought.vCards.vCard(sr);
                        }

                        String FullName = vCardStore.Length > 0 ? String.Format(vCardStore,
                            oNewcard.Title, oNewcard.GivenName, oNewcard.FamilyName)
                            : oNewcard.FormattedName;

                        Bitmap Picture = null;
                        if (oNewcard.Photos.Count > 0)
                            Picture = oNewcard.Photos[0].GetBitmap();

                        foreach (Thought.vCards.vCardPhone phone in oNewcard.Phones)
                        {
                            PhoneNumbers.PhoneNumber pn = new PhoneNumbers.PhoneNumber(phone.FullNumber);
                            string pns = pn.ToString();
                            // Same completion as for the Internet search: a number without an area
                            // code gets AreaPrefix and AreaCode put in front, so the stored number
                            // matches the form used for calls.
                            if (!pn.HasAreaCode)
                                pns = ncid.Net.PhoneNumbers.PhoneNumber.AreaPrefix +
                                    ncid.Net.PhoneNumbers.PhoneNumber.AreaCode + pn.ToString();

                            if (this.database.StoreReverse(pns, FullName) && Picture != null)
                                this.database.StoreReversePicture(pns, Picture);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, ncid_Net.MSG_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    this.ReloadGrid(gridSelector.reverse);
                }
            }
        }

        #endregion

        /// <summary>
        /// Keeps the standard drag cursors while dragging from the call grid.
        /// </summary>
        private void callDataGrid_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = true;
        }

        /// <summary>
        /// Like the call Save button, this checks the whole dataset, so pending call edits also
        /// enable the phone book Save.
        /// </summary>
        private void reverseNavigatorSaveItem_Paint(object sender, PaintEventArgs e)
        {
            this.reverseNavigatorSaveItem.Enabled = this.ncidDataSet.REVERSE.DataSet.HasChanges();
        }

        /// <summary>
        /// While a filter is active, the combo is disabled, so the column the filter was built on
        /// cannot change under it.
        /// </summary>
        private void reverseNavigatorFilterSelection_Paint(object sender, PaintEventArgs e)
        {
            this.reverseNavigatorFilterSelection.Enabled = !this.callNavigatorFilterItem.Checked;
        }

        /// <summary>
        /// Marking every key as handled blocks typing, so the combo can only be switched between
        /// its two entries.
        /// </summary>
        private void reverseNavigatorFilterSelection_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Puts the navigator at the top and gives the grid the rest of the tab; with a client
        /// height of 468 and a 25-pixel navigator, the grid gets 443.
        /// </summary>
        private void callTab_Resize(object sender, EventArgs e)
        {
            this.callTab.SuspendLayout();
            this.callNavigator.Top = 0;
            this.callNavigator.Left = 0;
            this.callNavigator.Width = this.callTab.ClientSize.Width;
            this.callDataGrid.Left = 0;
            this.callDataGrid.Top = this.callNavigator.Height;
            this.callDataGrid.Width = this.callTab.ClientSize.Width;
            this.callDataGrid.Height = this.callTab.ClientSize.Height - this.callNavigator.Height;
            this.callTab.ResumeLayout();
            this.callTab.Invalidate();
        }

        /// <summary>
        /// Forces a repaint of the phone book grid whenever its window region changes.
        /// </summary>
        private void reverseDataGrid_RegionChanged(object sender, EventArgs e)
        {
            this.reverseDataGrid.Invalidate();
        }

        private void callDataGrid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
        }

        /// <summary>
        /// Color according to the selected value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFilter_Paint(object sender, PaintEventArgs e)
        {
            // Shared by the In and Out buttons: a checked button draws green text and an unchecked
            // one red, so the current In/Out choice is visible at a glance.
            ToolStripButton control = (ToolStripButton)sender;
            if (control.Checked)
            {
                control.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                control.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Adds the button texts from the designer in the order In, then Out, giving "I", "O", "IO"
        /// or an empty string. LoadCallByIO and the FillByNumber and FillByLine queries receive
        /// this value, so changing a button's text changes what is queried.
        /// </summary>
        private string IOFilter()
        {
            string ReturnValue=string.Empty;
            if (this.btnFilterIn.Checked)
                ReturnValue += this.btnFilterIn.Text;
            if (this.btnFilterOut.Checked)
                ReturnValue += this.btnFilterOut.Text;
            return ReturnValue;
        }

        /// <summary>
        /// Reloads the call table with no number or line list, so after an In/Out toggle only the
        /// In/Out choice applies to the rows shown.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            this.ReloadGrid(gridSelector.call);
        }

        /// <summary>
        /// A row counts as valid only when its number cell holds a non-null, non-DBNull, non-empty
        /// value. For any other row Cancel stays true and the grid keeps the user on it.
        /// </summary>
        private void reverseDataGrid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            int rows = e.RowIndex;

            // suppress the popup window as it seems to be superfluous
            e.Cancel = true;

            if (this.reverseDataGrid.Rows[rows].Cells[columnReverseNumber].Value == null)
                return;
            if (this.reverseDataGrid.Rows[rows].Cells[columnReverseNumber].Value == System.DBNull.Value)
                return;
            string number = this.reverseDataGrid.Rows[rows].Cells[columnReverseNumber].Value.ToString();
            if (number.Length == 0)
                return;

            // non empty values are valid
            e.Cancel = false;
        }

        #endregion
    }
}
