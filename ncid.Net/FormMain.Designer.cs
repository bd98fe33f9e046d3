namespace ncid.Net
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbox;
        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.ToolStripStatusLabel sbConnectionState;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ToolStripStatusLabel sbCallState;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem ncidMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ncidConnectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ncidExitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem infoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem infoAboutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editSelectAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ncidSaveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayHideMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayShowMenuItem;
        private System.Windows.Forms.ContextMenuStrip notifyIconContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem notifyIconShowMenuItem;
        private System.Windows.Forms.ToolStripMenuItem notifyIconExitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editClearAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseToolsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseToolsCompressMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseToolsRepairMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseToolsShrinkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseToolsVerifyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseExportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseImportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseImportOutlookMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseImportFileMenuItem;
        private System.Windows.Forms.Timer ExitTimer;
        private System.Windows.Forms.ToolStripMenuItem databaseImportDatabaseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseLookupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem infoDonateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsUpdateMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel sbUpdates;
        private System.Windows.Forms.ToolStripMenuItem optionsEMail;
        private System.Windows.Forms.ToolStripMenuItem optionsSettings;
        private System.Windows.Forms.ToolStripMenuItem databaseImportThunderbirdMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databaseToolsNewItem;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.ToolStripMenuItem notifyIconMailMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                readCompleted.Dispose();
                if (ncidQueue != null)
                {
                    ncidQueue.Dispose();
                }
                ncidQueue = null;
                if (ncidClient != null)
                {
                    ncidClient.Close();
                }
                connectState = enumConnectState.shutdown;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.tbox = new System.Windows.Forms.TextBox();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.sbUpdates = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbConnectionState = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbCallState = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIconContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.notifyIconShowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconMailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.ncidMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ncidConnectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ncidSaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ncidExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSelectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editClearAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayHideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayShowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseImportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseImportOutlookMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseImportThunderbirdMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseImportFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseImportDatabaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseLookupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseToolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseToolsNewItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseToolsCompressMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseToolsRepairMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseToolsShrinkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseToolsVerifyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsEMail = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsUpdateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoAboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoDonateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExitTimer = new System.Windows.Forms.Timer(this.components);
            this.statusBar.SuspendLayout();
            this.notifyIconContextMenuStrip.SuspendLayout();
            this.menuStripMain.SuspendLayout();
            this.SuspendLayout();
            //
            // tbox
            //
            this.tbox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tbox, "tbox");
            this.tbox.Name = "tbox";
            this.tbox.ReadOnly = true;
            this.tbox.TextChanged += new System.EventHandler(this.tbox_TextChanged);
            //
            // statusBar
            //
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sbUpdates,
            this.sbConnectionState,
            this.sbCallState,
            this.progressBar});
            this.statusBar.Name = "statusBar";
            //
            // sbUpdates
            //
            this.sbUpdates.AutoToolTip = true;
            this.sbUpdates.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.sbUpdates.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.sbUpdates.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            resources.ApplyResources(this.sbUpdates, "sbUpdates");
            this.sbUpdates.IsLink = true;
            this.sbUpdates.Name = "sbUpdates";
            this.sbUpdates.Click += new System.EventHandler(this.sbUpdates_Click);
            //
            // sbConnectionState
            //
            this.sbConnectionState.ActiveLinkColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.sbConnectionState.BackColor = System.Drawing.SystemColors.Control;
            this.sbConnectionState.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.sbConnectionState.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.sbConnectionState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.sbConnectionState.Margin = new System.Windows.Forms.Padding(5, 3, 2, 2);
            this.sbConnectionState.Name = "sbConnectionState";
            resources.ApplyResources(this.sbConnectionState, "sbConnectionState");
            //
            // sbCallState
            //
            this.sbCallState.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.sbCallState.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.sbCallState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.sbCallState.Margin = new System.Windows.Forms.Padding(2, 3, 0, 2);
            this.sbCallState.Name = "sbCallState";
            resources.ApplyResources(this.sbCallState, "sbCallState");
            //
            // progressBar
            //
            this.progressBar.BackColor = System.Drawing.SystemColors.Control;
            this.progressBar.ForeColor = System.Drawing.Color.Green;
            this.progressBar.Name = "progressBar";
            resources.ApplyResources(this.progressBar, "progressBar");
            //
            // notifyIcon
            //
            this.notifyIcon.ContextMenuStrip = this.notifyIconContextMenuStrip;
            resources.ApplyResources(this.notifyIcon, "notifyIcon");
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            //
            // notifyIconContextMenuStrip
            //
            this.notifyIconContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.notifyIconShowMenuItem,
            this.notifyIconMailMenuItem,
            this.notifyIconExitMenuItem});
            this.notifyIconContextMenuStrip.Name = "notifyIconContext";
            resources.ApplyResources(this.notifyIconContextMenuStrip, "notifyIconContextMenuStrip");
            //
            // notifyIconShowMenuItem
            //
            this.notifyIconShowMenuItem.Name = "notifyIconShowMenuItem";
            resources.ApplyResources(this.notifyIconShowMenuItem, "notifyIconShowMenuItem");
            this.notifyIconShowMenuItem.Click += new System.EventHandler(this.displayShowMenuItem_Click);
            //
            // notifyIconMailMenuItem
            //
            this.notifyIconMailMenuItem.CheckOnClick = true;
            this.notifyIconMailMenuItem.Name = "notifyIconMailMenuItem";
            resources.ApplyResources(this.notifyIconMailMenuItem, "notifyIconMailMenuItem");
            //
            // notifyIconExitMenuItem
            //
            this.notifyIconExitMenuItem.Name = "notifyIconExitMenuItem";
            resources.ApplyResources(this.notifyIconExitMenuItem, "notifyIconExitMenuItem");
            this.notifyIconExitMenuItem.Click += new System.EventHandler(this.ncidExitMenuItem_Click);
            //
            // menuStripMain
            //
            resources.ApplyResources(this.menuStripMain, "menuStripMain");
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ncidMenuItem,
            this.editMenuItem,
            this.displayMenuItem,
            this.databaseMenuItem,
            this.optionsMenuItem,
            this.infoMenuItem});
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStripMain_ItemClicked);
            //
            // ncidMenuItem
            //
            this.ncidMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ncidConnectMenuItem,
            this.ncidSaveMenuItem,
            this.ncidExitMenuItem});
            this.ncidMenuItem.Name = "ncidMenuItem";
            resources.ApplyResources(this.ncidMenuItem, "ncidMenuItem");
            //
            // ncidConnectMenuItem
            //
            this.ncidConnectMenuItem.Name = "ncidConnectMenuItem";
            resources.ApplyResources(this.ncidConnectMenuItem, "ncidConnectMenuItem");
            this.ncidConnectMenuItem.Click += new System.EventHandler(this.ncidConnectMenuItem_Click);
            //
            // ncidSaveMenuItem
            //
            this.ncidSaveMenuItem.Name = "ncidSaveMenuItem";
            resources.ApplyResources(this.ncidSaveMenuItem, "ncidSaveMenuItem");
            this.ncidSaveMenuItem.Click += new System.EventHandler(this.ncidSaveMenuItem_Click);
            //
            // ncidExitMenuItem
            //
            this.ncidExitMenuItem.Name = "ncidExitMenuItem";
            resources.ApplyResources(this.ncidExitMenuItem, "ncidExitMenuItem");
            this.ncidExitMenuItem.Click += new System.EventHandler(this.ncidExitMenuItem_Click);
            //
            // editMenuItem
            //
            this.editMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editCopyMenuItem,
            this.editSelectAllMenuItem,
            this.editClearAllMenuItem});
            this.editMenuItem.Name = "editMenuItem";
            resources.ApplyResources(this.editMenuItem, "editMenuItem");
            //
            // editCopyMenuItem
            //
            this.editCopyMenuItem.Name = "editCopyMenuItem";
            resources.ApplyResources(this.editCopyMenuItem, "editCopyMenuItem");
            this.editCopyMenuItem.Click += new System.EventHandler(this.editCopyMenuItem_Click);
            //
            // editSelectAllMenuItem
            //
            this.editSelectAllMenuItem.Name = "editSelectAllMenuItem";
            resources.ApplyResources(this.editSelectAllMenuItem, "editSelectAllMenuItem");
            this.editSelectAllMenuItem.Click += new System.EventHandler(this.editSelectAllMenuItem_Click);
            //
            // editClearAllMenuItem
            //
            this.editClearAllMenuItem.Name = "editClearAllMenuItem";
            resources.ApplyResources(this.editClearAllMenuItem, "editClearAllMenuItem");
            this.editClearAllMenuItem.Click += new System.EventHandler(this.editClearAllMenuItem_Click);
            //
            // displayMenuItem
            //
            this.displayMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.displayHideMenuItem,
            this.displayShowMenuItem});
            this.displayMenuItem.Name = "displayMenuItem";
            resources.ApplyResources(this.displayMenuItem, "displayMenuItem");
            //
            // displayHideMenuItem
            //
            this.displayHideMenuItem.Name = "displayHideMenuItem";
            resources.ApplyResources(this.displayHideMenuItem, "displayHideMenuItem");
            this.displayHideMenuItem.Click += new System.EventHandler(this.displayHideMenuItem_Click);
            this.displayHideMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.displayHideMenuItem_Paint);
            //
            // displayShowMenuItem
            //
            this.displayShowMenuItem.Name = "displayShowMenuItem";
            resources.ApplyResources(this.displayShowMenuItem, "displayShowMenuItem");
            this.displayShowMenuItem.Click += new System.EventHandler(this.displayShowMenuItem_Click);
            this.displayShowMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.displayShowMenuItem_Paint);
            //
            // databaseMenuItem
            //
            this.databaseMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.databaseViewMenuItem,
            this.databaseImportMenuItem,
            this.databaseExportMenuItem,
            this.databaseLookupMenuItem,
            this.databaseToolsMenuItem});
            this.databaseMenuItem.Name = "databaseMenuItem";
            resources.ApplyResources(this.databaseMenuItem, "databaseMenuItem");
            //
            // databaseViewMenuItem
            //
            this.databaseViewMenuItem.Name = "databaseViewMenuItem";
            resources.ApplyResources(this.databaseViewMenuItem, "databaseViewMenuItem");
            this.databaseViewMenuItem.Click += new System.EventHandler(this.databaseViewMenuItem_Click);
            //
            // databaseImportMenuItem
            //
            this.databaseImportMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.databaseImportOutlookMenuItem,
            this.databaseImportThunderbirdMenuItem,
            this.databaseImportFileMenuItem,
            this.databaseImportDatabaseMenuItem});
            this.databaseImportMenuItem.Name = "databaseImportMenuItem";
            resources.ApplyResources(this.databaseImportMenuItem, "databaseImportMenuItem");
            //
            // databaseImportOutlookMenuItem
            //
            this.databaseImportOutlookMenuItem.Name = "databaseImportOutlookMenuItem";
            resources.ApplyResources(this.databaseImportOutlookMenuItem, "databaseImportOutlookMenuItem");
            this.databaseImportOutlookMenuItem.Click += new System.EventHandler(this.databaseImportOutlookMenuItem_Click);
            //
            // databaseImportThunderbirdMenuItem
            //
            this.databaseImportThunderbirdMenuItem.Name = "databaseImportThunderbirdMenuItem";
            resources.ApplyResources(this.databaseImportThunderbirdMenuItem, "databaseImportThunderbirdMenuItem");
            this.databaseImportThunderbirdMenuItem.Click += new System.EventHandler(this.databaseImportThunderbirdMenuItem_Click);
            //
            // databaseImportFileMenuItem
            //
            this.databaseImportFileMenuItem.Name = "databaseImportFileMenuItem";
            resources.ApplyResources(this.databaseImportFileMenuItem, "databaseImportFileMenuItem");
            this.databaseImportFileMenuItem.Click += new System.EventHandler(this.databaseImportFileMenuItem_Click);
            //
            // databaseImportDatabaseMenuItem
            //
            this.databaseImportDatabaseMenuItem.Name = "databaseImportDatabaseMenuItem";
            resources.ApplyResources(this.databaseImportDatabaseMenuItem, "databaseImportDatabaseMenuItem");
            this.databaseImportDatabaseMenuItem.Click += new System.EventHandler(this.databaseImportDatabaseMenuItem_Click);
            //
            // databaseExportMenuItem
            //
            this.databaseExportMenuItem.Name = "databaseExportMenuItem";
            resources.ApplyResources(this.databaseExportMenuItem, "databaseExportMenuItem");
            this.databaseExportMenuItem.Click += new System.EventHandler(this.databaseExportMenuItem_Click);
            //
            // databaseLookupMenuItem
            //
            this.databaseLookupMenuItem.Name = "databaseLookupMenuItem";
            resources.ApplyResources(this.databaseLookupMenuItem, "databaseLookupMenuItem");
            this.databaseLookupMenuItem.Click += new System.EventHandler(this.databaseLookupMenuItem_Click);
            //
            // databaseToolsMenuItem
            //
            this.databaseToolsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.databaseToolsNewItem,
            this.databaseToolsCompressMenuItem,
            this.databaseToolsRepairMenuItem,
            this.databaseToolsShrinkMenuItem,
            this.databaseToolsVerifyMenuItem});
            this.databaseToolsMenuItem.Name = "databaseToolsMenuItem";
            resources.ApplyResources(this.databaseToolsMenuItem, "databaseToolsMenuItem");
            //
            // databaseToolsNewItem
            //
            this.databaseToolsNewItem.Name = "databaseToolsNewItem";
            resources.ApplyResources(this.databaseToolsNewItem, "databaseToolsNewItem");
            this.databaseToolsNewItem.Click += new System.EventHandler(this.databaseNewMenuItem_Click);
            //
            // databaseToolsCompressMenuItem
            //
            this.databaseToolsCompressMenuItem.Name = "databaseToolsCompressMenuItem";
            resources.ApplyResources(this.databaseToolsCompressMenuItem, "databaseToolsCompressMenuItem");
            this.databaseToolsCompressMenuItem.Click += new System.EventHandler(this.databaseToolsCompressMenuItem_Click);
            //
            // databaseToolsRepairMenuItem
            //
            this.databaseToolsRepairMenuItem.Name = "databaseToolsRepairMenuItem";
            resources.ApplyResources(this.databaseToolsRepairMenuItem, "databaseToolsRepairMenuItem");
            this.databaseToolsRepairMenuItem.Click += new System.EventHandler(this.databaseToolsRepairMenuItem_Click);
            //
            // databaseToolsShrinkMenuItem
            //
            this.databaseToolsShrinkMenuItem.Name = "databaseToolsShrinkMenuItem";
            resources.ApplyResources(this.databaseToolsShrinkMenuItem, "databaseToolsShrinkMenuItem");
            this.databaseToolsShrinkMenuItem.Click += new System.EventHandler(this.databaseToolsShrinkMenuItem_Click);
            //
            // databaseToolsVerifyMenuItem
            //
            this.databaseToolsVerifyMenuItem.Name = "databaseToolsVerifyMenuItem";
            resources.ApplyResources(this.databaseToolsVerifyMenuItem, "databaseToolsVerifyMenuItem");
            this.databaseToolsVerifyMenuItem.Click += new System.EventHandler(this.databaseToolsVerifyMenuItem_Click);
            //
            // optionsMenuItem
            //
            this.optionsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsSettings,
            this.optionsEMail,
            this.optionsUpdateMenuItem});
            this.optionsMenuItem.Name = "optionsMenuItem";
            resources.ApplyResources(this.optionsMenuItem, "optionsMenuItem");
            //
            // optionsSettings
            //
            this.optionsSettings.Name = "optionsSettings";
            resources.ApplyResources(this.optionsSettings, "optionsSettings");
            this.optionsSettings.Click += new System.EventHandler(this.optionsSettings_Click);
            //
            // optionsEMail
            //
            this.optionsEMail.Name = "optionsEMail";
            resources.ApplyResources(this.optionsEMail, "optionsEMail");
            this.optionsEMail.Click += new System.EventHandler(this.optionsEMail_Click);
            //
            // optionsUpdateMenuItem
            //
            this.optionsUpdateMenuItem.Name = "optionsUpdateMenuItem";
            resources.ApplyResources(this.optionsUpdateMenuItem, "optionsUpdateMenuItem");
            this.optionsUpdateMenuItem.Click += new System.EventHandler(this.optionsUpdateMenuItem_Click);
            //
            // infoMenuItem
            //
            this.infoMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.infoAboutMenuItem,
            this.infoDonateMenuItem});
            this.infoMenuItem.Name = "infoMenuItem";
            resources.ApplyResources(this.infoMenuItem, "infoMenuItem");
            //
            // infoAboutMenuItem
            //
            this.infoAboutMenuItem.Name = "infoAboutMenuItem";
            resources.ApplyResources(this.infoAboutMenuItem, "infoAboutMenuItem");
            this.infoAboutMenuItem.Click += new System.EventHandler(this.infoAboutMenuItem_Click);
            //
            // infoDonateMenuItem
            //
            this.infoDonateMenuItem.Name = "infoDonateMenuItem";
            resources.ApplyResources(this.infoDonateMenuItem, "infoDonateMenuItem");
            this.infoDonateMenuItem.Click += new System.EventHandler(this.infoDonateMenuItem_Click);
            //
            // ExitTimer
            //
            this.ExitTimer.Interval = 90000;
            this.ExitTimer.Tick += new System.EventHandler(this.ExitTimer_Tick);
            //
            // FormMain
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.menuStripMain);
            this.Controls.Add(this.tbox);
            this.DoubleBuffered = true;
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "FormMain";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.Load += new System.EventHandler(this.Main_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormMain_Paint);
            this.Resize += new System.EventHandler(this.Main_Resize);
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.notifyIconContextMenuStrip.ResumeLayout(false);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
