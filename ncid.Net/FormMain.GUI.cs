/*
 * Updates the main form's text box from any thread and sets the localized menu texts and shortcut
 * keys. AppendText marshals through formsContext when it is called off the UI thread.
 * LoadGuiResources runs once, from the constructor, after InitializeComponent has built the menus.
 */
namespace ncid.Net
{
    using System;
    using System.Drawing;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;

    partial class FormMain
    {
        /// <summary>
        /// Appends the line received from the remote server with cross thread control.
        /// </summary>
        /// <param name="text">The text to be appended.</param>
        void AppendText(String text)
        {
            // Send waits for the UI thread to run the append, so lines from the consumer thread
            // appear in the order they were parsed.
            if (tbox.InvokeRequired)
            {
                formsContext.Send(delegate { AppendText(text); }, null);
            }
            else
            {
                // The text is pasted at position 0, so the newest line is on top and older lines
                // move down.
                tbox.SelectionStart = 0;
                tbox.SelectionLength = 0;
                tbox.Paste(text);

                // The pasted range is then selected, which highlights the newest text.
                tbox.SelectionStart = 0;
                tbox.SelectionLength = text.Length;
                tbox.Invalidate();
            }
        }

        /// <summary>
        /// Sets the menu text and, unless key is Keys.None, its shortcut; ShowShortcutKeys is set
        /// in both cases. Passing Keys.None keeps whatever shortcut the designer gave the item.
        /// </summary>
        void SetShortcutKey(ref ToolStripMenuItem menu, String text, Keys key = Keys.None)
        {
            menu.Text = text;
            if (key != Keys.None)
            {
                menu.ShortcutKeys = key;
            }
            menu.ShowShortcutKeys = true;
        }

        private void LoadGuiResources()
        {
            // Menu texts come from the ncid_Net resources in the culture set in the constructor.
            SetShortcutKey(ref ncidMenuItem, ncid_Net.MenuNcid, Keys.None);
            SetShortcutKey(ref ncidConnectMenuItem, ncid_Net.MenuNcidConnect, Keys.F5);
            SetShortcutKey(ref ncidSaveMenuItem, ncid_Net.MenuSave, Keys.S | Keys.Control);
            SetShortcutKey(ref ncidExitMenuItem, ncid_Net.MenuExit, Keys.F4 | Keys.Alt);

            SetShortcutKey(ref editMenuItem, ncid_Net.MenuEdit, Keys.None);
            SetShortcutKey(ref editCopyMenuItem, ncid_Net.MenuCopy, Keys.C | Keys.Control);
            SetShortcutKey(ref editSelectAllMenuItem, ncid_Net.MenuSelectAll, Keys.A | Keys.Control);
            SetShortcutKey(ref editClearAllMenuItem, ncid_Net.MenuClearAll, Keys.None);

            SetShortcutKey(ref displayMenuItem, ncid_Net.MenuDisplay, Keys.None);
            SetShortcutKey(ref displayHideMenuItem, ncid_Net.MenuHide, Keys.H | Keys.Control);
            SetShortcutKey(ref displayShowMenuItem, ncid_Net.MenuShow, Keys.None);

            SetShortcutKey(ref databaseMenuItem, ncid_Net.MenuDatabase, Keys.None);
            SetShortcutKey(ref databaseViewMenuItem, ncid_Net.MenuView, Keys.None);
            SetShortcutKey(ref databaseImportMenuItem, ncid_Net.MenuImport, Keys.None);
            SetShortcutKey(ref databaseImportFileMenuItem, ncid_Net.MenuImportFile, Keys.None);
            SetShortcutKey(ref databaseImportOutlookMenuItem, ncid_Net.MenuImportOutlook, Keys.None);
            SetShortcutKey(ref databaseImportDatabaseMenuItem, ncid_Net.MenuImportDatabase, Keys.None);
            SetShortcutKey(ref databaseExportMenuItem, ncid_Net.MenuExport, Keys.None);
            SetShortcutKey(ref databaseLookupMenuItem, ncid_Net.MenuLookup, Keys.None);
            SetShortcutKey(ref databaseToolsMenuItem, ncid_Net.MenuTools, Keys.None);
            SetShortcutKey(ref databaseToolsNewItem, ncid_Net.MenuNewDB, Keys.None);
            SetShortcutKey(ref databaseToolsRepairMenuItem, ncid_Net.MenuRepair, Keys.None);
            SetShortcutKey(ref databaseToolsCompressMenuItem, ncid_Net.MenuCompress, Keys.None);
            SetShortcutKey(ref databaseToolsShrinkMenuItem, ncid_Net.MenuShrink, Keys.None);
            SetShortcutKey(ref databaseToolsVerifyMenuItem, ncid_Net.MenuVerify, Keys.None);

            SetShortcutKey(ref optionsMenuItem, ncid_Net.MenuOption, Keys.None);
            SetShortcutKey(ref optionsSettings, ncid_Net.Settings, Keys.None);
            SetShortcutKey(ref optionsUpdateMenuItem, ncid_Net.MenuUpdate, Keys.None);

            // The help menu shows '?' and gets F1 as its shortcut.
            SetShortcutKey(ref infoMenuItem, "?", Keys.F1);
            SetShortcutKey(ref infoAboutMenuItem, ncid_Net.MenuInfoAbout, Keys.None);
            SetShortcutKey(ref infoDonateMenuItem, ncid_Net.MenuInfoDonate, Keys.None);

            SetShortcutKey(ref notifyIconShowMenuItem, ncid_Net.MenuShow, Keys.None);
            SetShortcutKey(ref notifyIconMailMenuItem, ncid_Net.MAIL_Send, Keys.None);
            // The tray item for sending mail is shown and checked only when call mail is on in the
            // settings. SendMail needs both, so unchecking the item pauses mail without changing
            // the setting.
            if (Settings.Default.SmtpSendCall)
            {
                notifyIconMailMenuItem.Checked = true;
                notifyIconMailMenuItem.Visible = true;
            }
            else
            {
                notifyIconMailMenuItem.Checked = false;
                notifyIconMailMenuItem.Visible = false;
            }
            SetShortcutKey(ref notifyIconExitMenuItem, ncid_Net.MenuExit, Keys.None);

            sbUpdates.Text = ncid_Net.UPDATES;

            // Starts with the off icon; SetConnectState changes it once a connection state is set.
            notifyIcon.Icon = ncid_Net.PhoneOff;
        }
    }
}
