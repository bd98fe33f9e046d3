namespace ncid.Net
{
    partial class FormData
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormData));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contextMenuName = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToPhonebookMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.internetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControlDB = new System.Windows.Forms.TabControl();
            this.callTab = new System.Windows.Forms.TabPage();
            this.callNavigator = new System.Windows.Forms.BindingNavigator(this.components);
            this.callDataSource = new System.Windows.Forms.BindingSource(this.components);
            this.ncidDataSet = new ncid.Net.ncidDataset();
            this.callNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            this.callNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            this.callNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            this.callNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.callNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            this.callNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.callNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            this.callNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            this.callNavigatorSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.callNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.callNavigatorSaveItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.callNavigatorCopyItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.reverseNavigatorFilterSelection = new System.Windows.Forms.ToolStripComboBox();
            this.callNavigatorFilterItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFilterIn = new System.Windows.Forms.ToolStripButton();
            this.btnFilterOut = new System.Windows.Forms.ToolStripButton();
            this.callDataGrid = new System.Windows.Forms.DataGridView();
            this.reverseTab = new System.Windows.Forms.TabPage();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.PhoneBookStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.reverseDataGrid = new System.Windows.Forms.DataGridView();
            this.nUMBERDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nAMEDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PICTURE = new System.Windows.Forms.DataGridViewImageColumn();
            this.reverseDataSource = new System.Windows.Forms.BindingSource(this.components);
            this.reverseNavigator = new System.Windows.Forms.BindingNavigator(this.components);
            this.reverseNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.reverseNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            this.reverseNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            this.reverseNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            this.reverseNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.reverseNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            this.reverseNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.reverseNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            this.reverseNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            this.reverseNavigatorSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.reverseNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.reverseNavigatorSaveItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.reverseNavigatorOptionItem = new System.Windows.Forms.ToolStripButton();
            this.contextMenuPicture = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.loadPictureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removePictureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertPictureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openPictureFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.callTableAdapter = new ncid.Net.ncidDatasetTableAdapters.CALLTableAdapter();
            this.reverseTableAdapter = new ncid.Net.ncidDatasetTableAdapters.REVERSETableAdapter();
            this.cALLTIMEDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.INOUT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lINEDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nUMBERDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mESSAGEDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nAMEDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuName.SuspendLayout();
            this.tabControlDB.SuspendLayout();
            this.callTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callNavigator)).BeginInit();
            this.callNavigator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ncidDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.callDataGrid)).BeginInit();
            this.reverseTab.SuspendLayout();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reverseDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reverseDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reverseNavigator)).BeginInit();
            this.reverseNavigator.SuspendLayout();
            this.contextMenuPicture.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuName
            // 
            this.contextMenuName.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editMenuItem,
            this.deleteMenuItem,
            this.copyToPhonebookMenuItem,
            this.filterMenuItem,
            this.internetMenuItem});
            this.contextMenuName.Name = "contextMenuNumber";
            this.contextMenuName.Size = new System.Drawing.Size(181, 114);
            // 
            // editMenuItem
            // 
            this.editMenuItem.Name = "editMenuItem";
            this.editMenuItem.Size = new System.Drawing.Size(180, 22);
            this.editMenuItem.Text = "&Edit";
            this.editMenuItem.Click += new System.EventHandler(this.editMenuItem_Click);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Name = "deleteMenuItem";
            this.deleteMenuItem.Size = new System.Drawing.Size(180, 22);
            this.deleteMenuItem.Text = "&Delete";
            this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
            // 
            // copyToPhonebookMenuItem
            // 
            this.copyToPhonebookMenuItem.Name = "copyToPhonebookMenuItem";
            this.copyToPhonebookMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyToPhonebookMenuItem.Text = "Copy to Phonebook";
            this.copyToPhonebookMenuItem.Click += new System.EventHandler(this.copyToPhonebookMenuItem_Click);
            // 
            // filterMenuItem
            // 
            this.filterMenuItem.CheckOnClick = true;
            this.filterMenuItem.Name = "filterMenuItem";
            this.filterMenuItem.Size = new System.Drawing.Size(180, 22);
            this.filterMenuItem.Text = "Filter";
            this.filterMenuItem.Click += new System.EventHandler(this.filterMenuItem_Click);
            this.filterMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.filterMenuItem_Paint);
            // 
            // internetMenuItem
            // 
            this.internetMenuItem.Name = "internetMenuItem";
            this.internetMenuItem.Size = new System.Drawing.Size(180, 22);
            this.internetMenuItem.Text = "&Internet";
            // 
            // tabControlDB
            // 
            this.tabControlDB.Controls.Add(this.callTab);
            this.tabControlDB.Controls.Add(this.reverseTab);
            this.tabControlDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlDB.Location = new System.Drawing.Point(0, 0);
            this.tabControlDB.Name = "tabControlDB";
            this.tabControlDB.SelectedIndex = 0;
            this.tabControlDB.Size = new System.Drawing.Size(705, 494);
            this.tabControlDB.TabIndex = 3;
            // 
            // callTab
            // 
            this.callTab.Controls.Add(this.callNavigator);
            this.callTab.Controls.Add(this.callDataGrid);
            this.callTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.callTab.Location = new System.Drawing.Point(4, 22);
            this.callTab.Name = "callTab";
            this.callTab.Padding = new System.Windows.Forms.Padding(3);
            this.callTab.Size = new System.Drawing.Size(697, 468);
            this.callTab.TabIndex = 0;
            this.callTab.Text = "Call";
            this.callTab.UseVisualStyleBackColor = true;
            this.callTab.Resize += new System.EventHandler(this.callTab_Resize);
            // 
            // callNavigator
            // 
            this.callNavigator.AddNewItem = null;
            this.callNavigator.BindingSource = this.callDataSource;
            this.callNavigator.CountItem = this.callNavigatorCountItem;
            this.callNavigator.DeleteItem = null;
            this.callNavigator.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.callNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.callNavigatorMoveFirstItem,
            this.callNavigatorMovePreviousItem,
            this.callNavigatorSeparator1,
            this.callNavigatorPositionItem,
            this.callNavigatorCountItem,
            this.callNavigatorSeparator2,
            this.callNavigatorMoveNextItem,
            this.callNavigatorMoveLastItem,
            this.callNavigatorSeparator3,
            this.callNavigatorDeleteItem,
            this.callNavigatorSaveItem,
            this.toolStripSeparator2,
            this.callNavigatorCopyItem,
            this.toolStripSeparator5,
            this.reverseNavigatorFilterSelection,
            this.callNavigatorFilterItem,
            this.toolStripSeparator4,
            this.btnFilterIn,
            this.btnFilterOut});
            this.callNavigator.Location = new System.Drawing.Point(3, 3);
            this.callNavigator.MoveFirstItem = this.callNavigatorMoveFirstItem;
            this.callNavigator.MoveLastItem = this.callNavigatorMoveLastItem;
            this.callNavigator.MoveNextItem = this.callNavigatorMoveNextItem;
            this.callNavigator.MovePreviousItem = this.callNavigatorMovePreviousItem;
            this.callNavigator.Name = "callNavigator";
            this.callNavigator.PositionItem = this.callNavigatorPositionItem;
            this.callNavigator.Size = new System.Drawing.Size(691, 25);
            this.callNavigator.TabIndex = 10;
            this.callNavigator.Text = "callNavigator";
            // 
            // callDataSource
            // 
            this.callDataSource.DataMember = "CALL";
            this.callDataSource.DataSource = this.ncidDataSet;
            // 
            // ncidDataSet
            // 
            this.ncidDataSet.DataSetName = "ncidDataSet";
            this.ncidDataSet.Locale = new System.Globalization.CultureInfo("en-US");
            this.ncidDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // callNavigatorCountItem
            // 
            this.callNavigatorCountItem.Name = "callNavigatorCountItem";
            this.callNavigatorCountItem.Size = new System.Drawing.Size(35, 22);
            this.callNavigatorCountItem.Text = "of {0}";
            this.callNavigatorCountItem.ToolTipText = "Die Gesamtanzahl der Elemente.";
            // 
            // callNavigatorMoveFirstItem
            // 
            this.callNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callNavigatorMoveFirstItem.Image = ((System.Drawing.Image)(resources.GetObject("callNavigatorMoveFirstItem.Image")));
            this.callNavigatorMoveFirstItem.Name = "callNavigatorMoveFirstItem";
            this.callNavigatorMoveFirstItem.RightToLeftAutoMirrorImage = true;
            this.callNavigatorMoveFirstItem.Size = new System.Drawing.Size(23, 22);
            this.callNavigatorMoveFirstItem.Text = "Erste verschieben";
            // 
            // callNavigatorMovePreviousItem
            // 
            this.callNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callNavigatorMovePreviousItem.Image = ((System.Drawing.Image)(resources.GetObject("callNavigatorMovePreviousItem.Image")));
            this.callNavigatorMovePreviousItem.Name = "callNavigatorMovePreviousItem";
            this.callNavigatorMovePreviousItem.RightToLeftAutoMirrorImage = true;
            this.callNavigatorMovePreviousItem.Size = new System.Drawing.Size(23, 22);
            this.callNavigatorMovePreviousItem.Text = "Vorherige verschieben";
            // 
            // callNavigatorSeparator1
            // 
            this.callNavigatorSeparator1.Name = "callNavigatorSeparator1";
            this.callNavigatorSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // callNavigatorPositionItem
            // 
            this.callNavigatorPositionItem.AccessibleName = "Position";
            this.callNavigatorPositionItem.AutoSize = false;
            this.callNavigatorPositionItem.Name = "callNavigatorPositionItem";
            this.callNavigatorPositionItem.Size = new System.Drawing.Size(50, 23);
            this.callNavigatorPositionItem.Text = "0";
            this.callNavigatorPositionItem.ToolTipText = "Aktuelle Position";
            // 
            // callNavigatorSeparator2
            // 
            this.callNavigatorSeparator2.Name = "callNavigatorSeparator2";
            this.callNavigatorSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // callNavigatorMoveNextItem
            // 
            this.callNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callNavigatorMoveNextItem.Image = ((System.Drawing.Image)(resources.GetObject("callNavigatorMoveNextItem.Image")));
            this.callNavigatorMoveNextItem.Name = "callNavigatorMoveNextItem";
            this.callNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
            this.callNavigatorMoveNextItem.Size = new System.Drawing.Size(23, 22);
            this.callNavigatorMoveNextItem.Text = "Nächste verschieben";
            // 
            // callNavigatorMoveLastItem
            // 
            this.callNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callNavigatorMoveLastItem.Image = ((System.Drawing.Image)(resources.GetObject("callNavigatorMoveLastItem.Image")));
            this.callNavigatorMoveLastItem.Name = "callNavigatorMoveLastItem";
            this.callNavigatorMoveLastItem.RightToLeftAutoMirrorImage = true;
            this.callNavigatorMoveLastItem.Size = new System.Drawing.Size(23, 22);
            this.callNavigatorMoveLastItem.Text = "Letzte verschieben";
            // 
            // callNavigatorSeparator3
            // 
            this.callNavigatorSeparator3.Name = "callNavigatorSeparator3";
            this.callNavigatorSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // callNavigatorDeleteItem
            // 
            this.callNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callNavigatorDeleteItem.Image = ((System.Drawing.Image)(resources.GetObject("callNavigatorDeleteItem.Image")));
            this.callNavigatorDeleteItem.Name = "callNavigatorDeleteItem";
            this.callNavigatorDeleteItem.RightToLeftAutoMirrorImage = true;
            this.callNavigatorDeleteItem.Size = new System.Drawing.Size(23, 22);
            this.callNavigatorDeleteItem.Text = "Löschen";
            this.callNavigatorDeleteItem.Click += new System.EventHandler(this.callNavigatorDeleteItem_Click);
            // 
            // callNavigatorSaveItem
            // 
            this.callNavigatorSaveItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callNavigatorSaveItem.Enabled = false;
            this.callNavigatorSaveItem.Image = ((System.Drawing.Image)(resources.GetObject("callNavigatorSaveItem.Image")));
            this.callNavigatorSaveItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.callNavigatorSaveItem.Name = "callNavigatorSaveItem";
            this.callNavigatorSaveItem.Size = new System.Drawing.Size(23, 22);
            this.callNavigatorSaveItem.Text = "Save";
            this.callNavigatorSaveItem.Click += new System.EventHandler(this.callNavigatorSaveItem_Click);
            this.callNavigatorSaveItem.Paint += new System.Windows.Forms.PaintEventHandler(this.callNavigatorSaveItem_Paint);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // callNavigatorCopyItem
            // 
            this.callNavigatorCopyItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callNavigatorCopyItem.Image = ((System.Drawing.Image)(resources.GetObject("callNavigatorCopyItem.Image")));
            this.callNavigatorCopyItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.callNavigatorCopyItem.Name = "callNavigatorCopyItem";
            this.callNavigatorCopyItem.Size = new System.Drawing.Size(23, 22);
            this.callNavigatorCopyItem.Text = "toolStripButton1";
            this.callNavigatorCopyItem.Click += new System.EventHandler(this.callNavigatorCopyItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // reverseNavigatorFilterSelection
            // 
            this.reverseNavigatorFilterSelection.MaxDropDownItems = 2;
            this.reverseNavigatorFilterSelection.Name = "reverseNavigatorFilterSelection";
            this.reverseNavigatorFilterSelection.Size = new System.Drawing.Size(121, 25);
            this.reverseNavigatorFilterSelection.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.reverseNavigatorFilterSelection_KeyPress);
            this.reverseNavigatorFilterSelection.Paint += new System.Windows.Forms.PaintEventHandler(this.reverseNavigatorFilterSelection_Paint);
            // 
            // callNavigatorFilterItem
            // 
            this.callNavigatorFilterItem.CheckOnClick = true;
            this.callNavigatorFilterItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.callNavigatorFilterItem.Image = ((System.Drawing.Image)(resources.GetObject("callNavigatorFilterItem.Image")));
            this.callNavigatorFilterItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.callNavigatorFilterItem.Name = "callNavigatorFilterItem";
            this.callNavigatorFilterItem.Size = new System.Drawing.Size(23, 22);
            this.callNavigatorFilterItem.Text = "Filter";
            this.callNavigatorFilterItem.Click += new System.EventHandler(this.callNavigatorFilterItem_Click);
            this.callNavigatorFilterItem.Paint += new System.Windows.Forms.PaintEventHandler(this.callNavigatorFilterItem_Paint);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // btnFilterIn
            // 
            this.btnFilterIn.Checked = true;
            this.btnFilterIn.CheckOnClick = true;
            this.btnFilterIn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnFilterIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnFilterIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFilterIn.Image = ((System.Drawing.Image)(resources.GetObject("btnFilterIn.Image")));
            this.btnFilterIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFilterIn.Name = "btnFilterIn";
            this.btnFilterIn.Size = new System.Drawing.Size(23, 22);
            this.btnFilterIn.Text = "I";
            this.btnFilterIn.Click += new System.EventHandler(this.btnFilter_Click);
            this.btnFilterIn.Paint += new System.Windows.Forms.PaintEventHandler(this.btnFilter_Paint);
            // 
            // btnFilterOut
            // 
            this.btnFilterOut.Checked = true;
            this.btnFilterOut.CheckOnClick = true;
            this.btnFilterOut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnFilterOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnFilterOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFilterOut.Image = ((System.Drawing.Image)(resources.GetObject("btnFilterOut.Image")));
            this.btnFilterOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFilterOut.Name = "btnFilterOut";
            this.btnFilterOut.Size = new System.Drawing.Size(23, 22);
            this.btnFilterOut.Tag = "O";
            this.btnFilterOut.Text = "O";
            this.btnFilterOut.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.btnFilterOut.Click += new System.EventHandler(this.btnFilter_Click);
            this.btnFilterOut.Paint += new System.Windows.Forms.PaintEventHandler(this.btnFilter_Paint);
            // 
            // callDataGrid
            // 
            this.callDataGrid.AllowUserToAddRows = false;
            this.callDataGrid.AllowUserToOrderColumns = true;
            this.callDataGrid.AllowUserToResizeColumns = false;
            this.callDataGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.callDataGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.callDataGrid.AutoGenerateColumns = false;
            this.callDataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.callDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.callDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.callDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.callDataGrid.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.callDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.callDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cALLTIMEDataGridViewTextBoxColumn,
            this.INOUT,
            this.lINEDataGridViewTextBoxColumn,
            this.nUMBERDataGridViewTextBoxColumn,
            this.mESSAGEDataGridViewTextBoxColumn,
            this.nAMEDataGridViewTextBoxColumn});
            this.callDataGrid.ContextMenuStrip = this.contextMenuName;
            this.callDataGrid.DataSource = this.callDataSource;
            this.callDataGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.callDataGrid.Location = new System.Drawing.Point(3, 31);
            this.callDataGrid.Name = "callDataGrid";
            this.callDataGrid.RowHeadersVisible = false;
            this.callDataGrid.RowHeadersWidth = 40;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.callDataGrid.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.callDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.callDataGrid.Size = new System.Drawing.Size(564, 287);
            this.callDataGrid.TabIndex = 9;
            this.callDataGrid.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.callDataGrid_CellContextMenuStripNeeded);
            this.callDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.callDataGrid_CellEndEdit);
            this.callDataGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.callDataGrid_CellEnter);
            this.callDataGrid.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.callDataGrid_CellMouseClick);
            this.callDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.callDataGrid_CellMouseDown);
            this.callDataGrid.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.callDataGrid_GiveFeedback);
            this.callDataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.callDataGrid_KeyPress);
            // 
            // reverseTab
            // 
            this.reverseTab.Controls.Add(this.statusStrip);
            this.reverseTab.Controls.Add(this.reverseDataGrid);
            this.reverseTab.Controls.Add(this.reverseNavigator);
            this.reverseTab.Location = new System.Drawing.Point(4, 22);
            this.reverseTab.Name = "reverseTab";
            this.reverseTab.Padding = new System.Windows.Forms.Padding(3);
            this.reverseTab.Size = new System.Drawing.Size(697, 468);
            this.reverseTab.TabIndex = 1;
            this.reverseTab.Text = "PhoneBook";
            this.reverseTab.UseVisualStyleBackColor = true;
            this.reverseTab.Resize += new System.EventHandler(this.ReverseTab_Resize);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.Window;
            this.statusStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PhoneBookStatusLabel});
            this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.statusStrip.Location = new System.Drawing.Point(3, 445);
            this.statusStrip.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(691, 20);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 10;
            this.statusStrip.Text = "statusStrip";
            // 
            // PhoneBookStatusLabel
            // 
            this.PhoneBookStatusLabel.Name = "PhoneBookStatusLabel";
            this.PhoneBookStatusLabel.Size = new System.Drawing.Size(128, 15);
            this.PhoneBookStatusLabel.Text = "PhoneBookStatusLabel";
            // 
            // reverseDataGrid
            // 
            this.reverseDataGrid.AllowDrop = true;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.reverseDataGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.reverseDataGrid.AutoGenerateColumns = false;
            this.reverseDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.reverseDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.reverseDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.reverseDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.reverseDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nUMBERDataGridViewTextBoxColumn1,
            this.nAMEDataGridViewTextBoxColumn1,
            this.PICTURE});
            this.reverseDataGrid.DataSource = this.reverseDataSource;
            this.reverseDataGrid.Location = new System.Drawing.Point(0, 31);
            this.reverseDataGrid.Name = "reverseDataGrid";
            this.reverseDataGrid.RowHeadersWidth = 40;
            this.reverseDataGrid.ShowCellErrors = false;
            this.reverseDataGrid.ShowCellToolTips = false;
            this.reverseDataGrid.ShowRowErrors = false;
            this.reverseDataGrid.Size = new System.Drawing.Size(671, 232);
            this.reverseDataGrid.TabIndex = 4;
            this.reverseDataGrid.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.reverseDataGrid_CellContextMenuStripNeeded);
            this.reverseDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.reverseDataGrid_CellEndEdit);
            this.reverseDataGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.reverseDataGrid_CellFormatting);
            this.reverseDataGrid.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.reverseDataGrid_CellMouseClick);
            this.reverseDataGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.reverseDataGrid_CellValidating);
            this.reverseDataGrid.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.reverseDataGrid_ColumnHeaderMouseClick);
            this.reverseDataGrid.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.reverseDataGrid_RowsAdded);
            this.reverseDataGrid.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.reverseDataGrid_DataBindingComplete);
            this.reverseDataGrid.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.reverseDataGrid_RowValidating);
            this.reverseDataGrid.RegionChanged += new System.EventHandler(this.reverseDataGrid_RegionChanged);
            this.reverseDataGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.reverseDataGrid_DragDrop);
            this.reverseDataGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.reverseDataGrid_DragEnter);
            // 
            // nUMBERDataGridViewTextBoxColumn1
            // 
            this.nUMBERDataGridViewTextBoxColumn1.DataPropertyName = "NUMBER";
            this.nUMBERDataGridViewTextBoxColumn1.HeaderText = "NUMBER";
            this.nUMBERDataGridViewTextBoxColumn1.MaxInputLength = 32;
            this.nUMBERDataGridViewTextBoxColumn1.Name = "nUMBERDataGridViewTextBoxColumn1";
            this.nUMBERDataGridViewTextBoxColumn1.Width = 120;
            // 
            // nAMEDataGridViewTextBoxColumn1
            // 
            this.nAMEDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nAMEDataGridViewTextBoxColumn1.DataPropertyName = "NAME";
            this.nAMEDataGridViewTextBoxColumn1.HeaderText = "NAME";
            this.nAMEDataGridViewTextBoxColumn1.MaxInputLength = 64;
            this.nAMEDataGridViewTextBoxColumn1.Name = "nAMEDataGridViewTextBoxColumn1";
            // 
            // PICTURE
            // 
            this.PICTURE.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.PICTURE.DataPropertyName = "PICTURE";
            this.PICTURE.HeaderText = "PICTURE";
            this.PICTURE.MinimumWidth = 75;
            this.PICTURE.Name = "PICTURE";
            this.PICTURE.ReadOnly = true;
            this.PICTURE.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PICTURE.Width = 75;
            // 
            // reverseDataSource
            // 
            this.reverseDataSource.DataMember = "REVERSE";
            this.reverseDataSource.DataSource = this.ncidDataSet;
            this.reverseDataSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.reverseDataSource_ListChanged);
            // 
            // reverseNavigator
            // 
            this.reverseNavigator.AddNewItem = this.reverseNavigatorAddNewItem;
            this.reverseNavigator.AutoSize = false;
            this.reverseNavigator.BindingSource = this.reverseDataSource;
            this.reverseNavigator.CountItem = this.reverseNavigatorCountItem;
            this.reverseNavigator.DeleteItem = null;
            this.reverseNavigator.Dock = System.Windows.Forms.DockStyle.None;
            this.reverseNavigator.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.reverseNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reverseNavigatorMoveFirstItem,
            this.reverseNavigatorMovePreviousItem,
            this.reverseNavigatorSeparator,
            this.reverseNavigatorPositionItem,
            this.reverseNavigatorCountItem,
            this.reverseNavigatorSeparator2,
            this.reverseNavigatorMoveNextItem,
            this.reverseNavigatorMoveLastItem,
            this.reverseNavigatorSeparator3,
            this.reverseNavigatorAddNewItem,
            this.reverseNavigatorDeleteItem,
            this.toolStripSeparator1,
            this.reverseNavigatorSaveItem,
            this.toolStripSeparator3,
            this.reverseNavigatorOptionItem});
            this.reverseNavigator.Location = new System.Drawing.Point(3, 3);
            this.reverseNavigator.MoveFirstItem = this.reverseNavigatorMoveFirstItem;
            this.reverseNavigator.MoveLastItem = this.reverseNavigatorMoveLastItem;
            this.reverseNavigator.MoveNextItem = this.reverseNavigatorMoveNextItem;
            this.reverseNavigator.MovePreviousItem = this.reverseNavigatorMovePreviousItem;
            this.reverseNavigator.Name = "reverseNavigator";
            this.reverseNavigator.PositionItem = this.reverseNavigatorPositionItem;
            this.reverseNavigator.Size = new System.Drawing.Size(691, 25);
            this.reverseNavigator.TabIndex = 9;
            this.reverseNavigator.Text = "reverseNavigator";
            this.reverseNavigator.Resize += new System.EventHandler(this.ReverseTab_Resize);
            // 
            // reverseNavigatorAddNewItem
            // 
            this.reverseNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseNavigatorAddNewItem.Image = ((System.Drawing.Image)(resources.GetObject("reverseNavigatorAddNewItem.Image")));
            this.reverseNavigatorAddNewItem.Name = "reverseNavigatorAddNewItem";
            this.reverseNavigatorAddNewItem.RightToLeftAutoMirrorImage = true;
            this.reverseNavigatorAddNewItem.Size = new System.Drawing.Size(23, 22);
            this.reverseNavigatorAddNewItem.Text = "Neu hinzufügen";
            this.reverseNavigatorAddNewItem.Visible = false;
            this.reverseNavigatorAddNewItem.Click += new System.EventHandler(this.reverseNavigatorAddNewItem_Click);
            // 
            // reverseNavigatorCountItem
            // 
            this.reverseNavigatorCountItem.Name = "reverseNavigatorCountItem";
            this.reverseNavigatorCountItem.Size = new System.Drawing.Size(35, 22);
            this.reverseNavigatorCountItem.Text = "of {0}";
            this.reverseNavigatorCountItem.ToolTipText = "Die Gesamtanzahl der Elemente.";
            // 
            // reverseNavigatorMoveFirstItem
            // 
            this.reverseNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseNavigatorMoveFirstItem.Image = ((System.Drawing.Image)(resources.GetObject("reverseNavigatorMoveFirstItem.Image")));
            this.reverseNavigatorMoveFirstItem.Name = "reverseNavigatorMoveFirstItem";
            this.reverseNavigatorMoveFirstItem.RightToLeftAutoMirrorImage = true;
            this.reverseNavigatorMoveFirstItem.Size = new System.Drawing.Size(23, 22);
            this.reverseNavigatorMoveFirstItem.Text = "Erste verschieben";
            // 
            // reverseNavigatorMovePreviousItem
            // 
            this.reverseNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseNavigatorMovePreviousItem.Image = ((System.Drawing.Image)(resources.GetObject("reverseNavigatorMovePreviousItem.Image")));
            this.reverseNavigatorMovePreviousItem.Name = "reverseNavigatorMovePreviousItem";
            this.reverseNavigatorMovePreviousItem.RightToLeftAutoMirrorImage = true;
            this.reverseNavigatorMovePreviousItem.Size = new System.Drawing.Size(23, 22);
            this.reverseNavigatorMovePreviousItem.Text = "Vorherige verschieben";
            // 
            // reverseNavigatorSeparator
            // 
            this.reverseNavigatorSeparator.Name = "reverseNavigatorSeparator";
            this.reverseNavigatorSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // reverseNavigatorPositionItem
            // 
            this.reverseNavigatorPositionItem.AccessibleName = "Position";
            this.reverseNavigatorPositionItem.AutoSize = false;
            this.reverseNavigatorPositionItem.Name = "reverseNavigatorPositionItem";
            this.reverseNavigatorPositionItem.Size = new System.Drawing.Size(50, 23);
            this.reverseNavigatorPositionItem.Text = "0";
            this.reverseNavigatorPositionItem.ToolTipText = "Aktuelle Position";
            // 
            // reverseNavigatorSeparator2
            // 
            this.reverseNavigatorSeparator2.Name = "reverseNavigatorSeparator2";
            this.reverseNavigatorSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // reverseNavigatorMoveNextItem
            // 
            this.reverseNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseNavigatorMoveNextItem.Image = ((System.Drawing.Image)(resources.GetObject("reverseNavigatorMoveNextItem.Image")));
            this.reverseNavigatorMoveNextItem.Name = "reverseNavigatorMoveNextItem";
            this.reverseNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
            this.reverseNavigatorMoveNextItem.Size = new System.Drawing.Size(23, 22);
            this.reverseNavigatorMoveNextItem.Text = "Nächste verschieben";
            // 
            // reverseNavigatorMoveLastItem
            // 
            this.reverseNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseNavigatorMoveLastItem.Image = ((System.Drawing.Image)(resources.GetObject("reverseNavigatorMoveLastItem.Image")));
            this.reverseNavigatorMoveLastItem.Name = "reverseNavigatorMoveLastItem";
            this.reverseNavigatorMoveLastItem.RightToLeftAutoMirrorImage = true;
            this.reverseNavigatorMoveLastItem.Size = new System.Drawing.Size(23, 22);
            this.reverseNavigatorMoveLastItem.Text = "Letzte verschieben";
            // 
            // reverseNavigatorSeparator3
            // 
            this.reverseNavigatorSeparator3.Name = "reverseNavigatorSeparator3";
            this.reverseNavigatorSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // reverseNavigatorDeleteItem
            // 
            this.reverseNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseNavigatorDeleteItem.Image = ((System.Drawing.Image)(resources.GetObject("reverseNavigatorDeleteItem.Image")));
            this.reverseNavigatorDeleteItem.Name = "reverseNavigatorDeleteItem";
            this.reverseNavigatorDeleteItem.RightToLeftAutoMirrorImage = true;
            this.reverseNavigatorDeleteItem.Size = new System.Drawing.Size(23, 22);
            this.reverseNavigatorDeleteItem.Text = "Löschen";
            this.reverseNavigatorDeleteItem.Click += new System.EventHandler(this.reverseNavigatorDeleteItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // reverseNavigatorSaveItem
            // 
            this.reverseNavigatorSaveItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseNavigatorSaveItem.Enabled = false;
            this.reverseNavigatorSaveItem.Image = ((System.Drawing.Image)(resources.GetObject("reverseNavigatorSaveItem.Image")));
            this.reverseNavigatorSaveItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reverseNavigatorSaveItem.Name = "reverseNavigatorSaveItem";
            this.reverseNavigatorSaveItem.Size = new System.Drawing.Size(23, 22);
            this.reverseNavigatorSaveItem.Text = "toolStripButton1";
            this.reverseNavigatorSaveItem.Click += new System.EventHandler(this.reverseNavigatorSaveItem_Click);
            this.reverseNavigatorSaveItem.Paint += new System.Windows.Forms.PaintEventHandler(this.reverseNavigatorSaveItem_Paint);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // reverseNavigatorOptionItem
            // 
            this.reverseNavigatorOptionItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseNavigatorOptionItem.Image = ((System.Drawing.Image)(resources.GetObject("reverseNavigatorOptionItem.Image")));
            this.reverseNavigatorOptionItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reverseNavigatorOptionItem.Name = "reverseNavigatorOptionItem";
            this.reverseNavigatorOptionItem.Size = new System.Drawing.Size(23, 22);
            this.reverseNavigatorOptionItem.Text = "Options";
            this.reverseNavigatorOptionItem.Click += new System.EventHandler(this.reverseNavigatorOptionItem_Click);
            // 
            // contextMenuPicture
            // 
            this.contextMenuPicture.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadPictureMenuItem,
            this.removePictureMenuItem,
            this.insertPictureMenuItem});
            this.contextMenuPicture.Name = "contextMenuPicture";
            this.contextMenuPicture.Size = new System.Drawing.Size(122, 70);
            // 
            // loadPictureMenuItem
            // 
            this.loadPictureMenuItem.Name = "loadPictureMenuItem";
            this.loadPictureMenuItem.Size = new System.Drawing.Size(121, 22);
            this.loadPictureMenuItem.Text = "Insert";
            this.loadPictureMenuItem.Click += new System.EventHandler(this.loadPictureMenuItem_Click);
            // 
            // removePictureMenuItem
            // 
            this.removePictureMenuItem.Name = "removePictureMenuItem";
            this.removePictureMenuItem.Size = new System.Drawing.Size(121, 22);
            this.removePictureMenuItem.Text = "Delete";
            this.removePictureMenuItem.Click += new System.EventHandler(this.removePictureMenuItem_Click);
            // 
            // insertPictureMenuItem
            // 
            this.insertPictureMenuItem.Name = "insertPictureMenuItem";
            this.insertPictureMenuItem.Size = new System.Drawing.Size(121, 22);
            this.insertPictureMenuItem.Text = "Einfügen";
            this.insertPictureMenuItem.Click += new System.EventHandler(this.insertPictureMenuItem_Click);
            this.insertPictureMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.insertPictureMenuItem_Paint);
            // 
            // openPictureFileDialog
            // 
            this.openPictureFileDialog.FileName = "*.*";
            // 
            // callTableAdapter
            // 
            this.callTableAdapter.ClearBeforeFill = true;
            // 
            // reverseTableAdapter
            // 
            this.reverseTableAdapter.ClearBeforeFill = true;
            // 
            // cALLTIMEDataGridViewTextBoxColumn
            // 
            this.cALLTIMEDataGridViewTextBoxColumn.DataPropertyName = "CALLTIME";
            this.cALLTIMEDataGridViewTextBoxColumn.HeaderText = "CALLTIME";
            this.cALLTIMEDataGridViewTextBoxColumn.MaxInputLength = 32;
            this.cALLTIMEDataGridViewTextBoxColumn.Name = "cALLTIMEDataGridViewTextBoxColumn";
            this.cALLTIMEDataGridViewTextBoxColumn.ReadOnly = true;
            this.cALLTIMEDataGridViewTextBoxColumn.Width = 92;
            // 
            // INOUT
            // 
            this.INOUT.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.INOUT.DataPropertyName = "INOUT";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.INOUT.DefaultCellStyle = dataGridViewCellStyle5;
            this.INOUT.HeaderText = "INOUT";
            this.INOUT.MaxInputLength = 1;
            this.INOUT.Name = "INOUT";
            this.INOUT.ReadOnly = true;
            this.INOUT.Width = 71;
            // 
            // lINEDataGridViewTextBoxColumn
            // 
            this.lINEDataGridViewTextBoxColumn.DataPropertyName = "LINE";
            this.lINEDataGridViewTextBoxColumn.HeaderText = "LINE";
            this.lINEDataGridViewTextBoxColumn.MaxInputLength = 32;
            this.lINEDataGridViewTextBoxColumn.Name = "lINEDataGridViewTextBoxColumn";
            this.lINEDataGridViewTextBoxColumn.Width = 60;
            // 
            // nUMBERDataGridViewTextBoxColumn
            // 
            this.nUMBERDataGridViewTextBoxColumn.DataPropertyName = "NUMBER";
            this.nUMBERDataGridViewTextBoxColumn.HeaderText = "NUMBER";
            this.nUMBERDataGridViewTextBoxColumn.MaxInputLength = 32;
            this.nUMBERDataGridViewTextBoxColumn.Name = "nUMBERDataGridViewTextBoxColumn";
            this.nUMBERDataGridViewTextBoxColumn.Width = 85;
            // 
            // mESSAGEDataGridViewTextBoxColumn
            // 
            this.mESSAGEDataGridViewTextBoxColumn.DataPropertyName = "MESSAGE";
            this.mESSAGEDataGridViewTextBoxColumn.HeaderText = "MESSAGE";
            this.mESSAGEDataGridViewTextBoxColumn.MaxInputLength = 64;
            this.mESSAGEDataGridViewTextBoxColumn.Name = "mESSAGEDataGridViewTextBoxColumn";
            this.mESSAGEDataGridViewTextBoxColumn.Width = 91;
            // 
            // nAMEDataGridViewTextBoxColumn
            // 
            this.nAMEDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nAMEDataGridViewTextBoxColumn.DataPropertyName = "NAME";
            this.nAMEDataGridViewTextBoxColumn.HeaderText = "NAME";
            this.nAMEDataGridViewTextBoxColumn.MaxInputLength = 64;
            this.nAMEDataGridViewTextBoxColumn.Name = "nAMEDataGridViewTextBoxColumn";
            // 
            // FormData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(705, 494);
            this.Controls.Add(this.tabControlDB);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "FormData";
            this.Text = "Dataview";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormData_FormClosing);
            this.Load += new System.EventHandler(this.FormData_Load);
            this.Shown += new System.EventHandler(this.FormData_Shown);
            this.Move += new System.EventHandler(this.FormData_Move);
            this.Resize += new System.EventHandler(this.FormData_Resize);
            this.contextMenuName.ResumeLayout(false);
            this.tabControlDB.ResumeLayout(false);
            this.callTab.ResumeLayout(false);
            this.callTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callNavigator)).EndInit();
            this.callNavigator.ResumeLayout(false);
            this.callNavigator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.callDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ncidDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.callDataGrid)).EndInit();
            this.reverseTab.ResumeLayout(false);
            this.reverseTab.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reverseDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reverseDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reverseNavigator)).EndInit();
            this.reverseNavigator.ResumeLayout(false);
            this.reverseNavigator.PerformLayout();
            this.contextMenuPicture.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.BindingSource callDataSource;
        private ncidDataset ncidDataSet;
        private ncid.Net.ncidDatasetTableAdapters.CALLTableAdapter callTableAdapter;
        private System.Windows.Forms.ContextMenuStrip contextMenuName;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
        private ncid.Net.ncidDatasetTableAdapters.REVERSETableAdapter reverseTableAdapter;
        private System.Windows.Forms.TabControl tabControlDB;
        private System.Windows.Forms.TabPage callTab;
        private System.Windows.Forms.TabPage reverseTab;
        private System.Windows.Forms.BindingSource reverseDataSource;
        private System.Windows.Forms.DataGridView reverseDataGrid;
        private System.Windows.Forms.DataGridView callDataGrid;
        private System.Windows.Forms.BindingNavigator callNavigator;
        private System.Windows.Forms.ToolStripLabel callNavigatorCountItem;
        private System.Windows.Forms.ToolStripButton callNavigatorDeleteItem;
        private System.Windows.Forms.ToolStripButton callNavigatorMoveFirstItem;
        private System.Windows.Forms.ToolStripButton callNavigatorMovePreviousItem;
        private System.Windows.Forms.ToolStripSeparator callNavigatorSeparator1;
        private System.Windows.Forms.ToolStripTextBox callNavigatorPositionItem;
        private System.Windows.Forms.ToolStripSeparator callNavigatorSeparator2;
        private System.Windows.Forms.ToolStripButton callNavigatorMoveNextItem;
        private System.Windows.Forms.ToolStripButton callNavigatorMoveLastItem;
        private System.Windows.Forms.ToolStripSeparator callNavigatorSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton callNavigatorSaveItem;
        private System.Windows.Forms.BindingNavigator reverseNavigator;
        private System.Windows.Forms.ToolStripButton reverseNavigatorAddNewItem;
        private System.Windows.Forms.ToolStripLabel reverseNavigatorCountItem;
        private System.Windows.Forms.ToolStripButton reverseNavigatorDeleteItem;
        private System.Windows.Forms.ToolStripButton reverseNavigatorMoveFirstItem;
        private System.Windows.Forms.ToolStripButton reverseNavigatorMovePreviousItem;
        private System.Windows.Forms.ToolStripSeparator reverseNavigatorSeparator;
        private System.Windows.Forms.ToolStripTextBox reverseNavigatorPositionItem;
        private System.Windows.Forms.ToolStripSeparator reverseNavigatorSeparator2;
        private System.Windows.Forms.ToolStripButton reverseNavigatorMoveNextItem;
        private System.Windows.Forms.ToolStripButton reverseNavigatorMoveLastItem;
        private System.Windows.Forms.ToolStripSeparator reverseNavigatorSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton reverseNavigatorSaveItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton reverseNavigatorOptionItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel PhoneBookStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem copyToPhonebookMenuItem;
        private System.Windows.Forms.ToolStripButton callNavigatorCopyItem;
        private System.Windows.Forms.ToolStripButton callNavigatorFilterItem;
        private System.Windows.Forms.ToolStripMenuItem filterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem internetMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuPicture;
        private System.Windows.Forms.ToolStripMenuItem loadPictureMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removePictureMenuItem;
        private System.Windows.Forms.OpenFileDialog openPictureFileDialog;
        private System.Windows.Forms.ToolStripMenuItem insertPictureMenuItem;
        private System.Windows.Forms.ToolStripComboBox reverseNavigatorFilterSelection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton btnFilterIn;
        private System.Windows.Forms.ToolStripButton btnFilterOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.DataGridViewTextBoxColumn nUMBERDataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn nAMEDataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewImageColumn PICTURE;
        private System.Windows.Forms.DataGridViewTextBoxColumn cALLTIMEDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn INOUT;
        private System.Windows.Forms.DataGridViewTextBoxColumn lINEDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nUMBERDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mESSAGEDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nAMEDataGridViewTextBoxColumn;
    }
}
