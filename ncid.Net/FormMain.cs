/*
 * Main form of the caller ID client. It holds the fields shared by the connection, database and UI
 * parts of FormMain, starts everything in Main_Load and handles the menus. Main_Load finds the
 * database file, creates or upgrades it, loads the reverse phonebook and opens the server
 * connection; only after that does it subscribe to network and power events. SetConnectState maps
 * each connection state to the status bar, tray icon and balloon texts, and calls from other
 * threads reach it through formsContext. Database work started from the menus is serialized by
 * databaseMonitor, and Lookup matches numbers against the '*' patterns in reverseLookup.
 */
namespace ncid.Net
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlServerCe;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Net;
    using System.Net.Mail;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.Security.Permissions;
    using System.Security.Principal;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using ncid.Net.PhoneNumbers;
    using Microsoft.Win32;

    public partial class FormMain : Form
    {
        /// <summary>
        /// The Windows power broadcast message and its event codes, which HibernateFilter compares
        /// with Message.Msg and WParam.
        /// </summary>
        const long WM_POWERBROADCAST = 0x0218;
        const long PBT_APMSUSPEND = 0x0004;
        const long PBT_APMRESUMECRITICAL = 0x0006;
        const long PBT_APMRESUMESUSPEND = 0x0007;
        const long PBT_APMBATTERYLOW = 0x0009;
        const long PBT_APMPOWERSTATUSCHANGE = 0x000A;
        const long PBT_APMRESUMEAUTOMATIC = 0x0012;
        /// <summary>
        /// Set at the end of the constructor. The static network handlers and HibernateFilter reach
        /// the form through it, and Main_Resize returns early while it is still null.
        /// </summary>
        static FormMain formMain = null;
        /// <summary>
        /// The server host in use. OpenNcidConnection sets it, CloseNcidConnection clears it, and
        /// the connected status texts show it.
        /// </summary>
        String ncidServer = String.Empty;
        /// <summary>
        /// Overwritten from Settings.Default.Port on each OpenNcidConnection, before FindNcidServer
        /// uses it.
        /// </summary>
        Int32 ncidPort = 3333;
        /// <summary>
        /// Loaded from the settings in Main_Load; ParseNcidLine empties a name or message equal to
        /// these values.
        /// </summary>
        String ncidNoName = String.Empty;
        String ncidNoMsg = String.Empty;

        /// <summary>
        /// All three switches default to level 0, which is TraceLevel.Off, unless the configuration
        /// file sets them.
        /// </summary>
        static TraceSwitch NcidMessagesSwitch = new TraceSwitch("NcidMessagesSwitch", "Trace ncid messages", "0");
        static TraceSwitch SqlMessagesSwitch = new TraceSwitch("SqlMessagesSwitch", "Trace SQL messages", "0");
        static TraceSwitch TraceDumpSwitch = new TraceSwitch("EnableTraceDump", "Enable Trace Dump", "0");

        /// <summary>
        /// culture is given to the resources and supplies the list separator for CSV export;
        /// cultinv formats the export timestamps.
        /// </summary>
        readonly System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        readonly System.Globalization.CultureInfo cultinv = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// Timeout passed to ShowBalloonTip for the CIDINFO balloons.
        /// </summary>
        readonly Int32 balloonTime = 10;
        /// <summary>
        /// Reverse phonebook. Each key is a NUMBER pattern in which '*' matches any run of
        /// characters, and each value holds the name and picture. LoadReverse fills it and Lookup
        /// reads it.
        /// </summary>
        readonly Dictionary<String, PhoneBookEntry> reverseLookup = new Dictionary<string, PhoneBookEntry>();
        /// <summary>
        /// reverse.csv in the program's folder, imported at start.
        /// </summary>
        readonly String reverseFile = Application.StartupPath + "\\reverse.csv";
        /// <summary>
        /// Announce line '200 &lt;text&gt;&lt;version&gt;': message takes every non-digit character
        /// and version the digits and dot after it. Example: '200 Server: X 1.2' gives message
        /// 'Server: X ' and version '1.2'.
        /// </summary>
        readonly static Regex announceRegex = new Regex(@"^200\s+(?'message'[^\d]+)(?'version'(\d*\.?\d*)?)", RegexOptions.Compiled);
        /// <summary>
        /// '300' followed by at least one space; the rest of the line is the message.
        /// </summary>
        readonly static Regex endlogRegex = new Regex(@"^300\s+(?'message'.*)", RegexOptions.Compiled);
        /// <summary>
        /// MSG: or MSGLOG:, in any case, followed by at least one space.
        /// </summary>
        readonly static Regex messageRegex = new Regex(@"^MSG(LOG)?:\s+(?'message'.*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// LOG: lines whose text starts with '#'; the '#' and the spaces after it are not part of
        /// message.
        /// </summary>
        readonly static Regex commentRegex = new Regex(@"^LOG:\s+\#\s*(?'message'.*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// END: or ENDLOG:, in any case; ParseNcidLine only traces these.
        /// </summary>
        readonly static Regex endofcallRegex = new Regex(@"^END(LOG)?:.*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Day-month-year layout for the CIDFormat value 'DMY': DATE is DDMMYYYY and TIME is HHMM.
        /// The starred fields may come in any order, and a field given twice leaves its last value
        /// in the group.
        /// </summary>
        readonly static Regex cidLogRegexDMY = new Regex(@"^(?'type'(CID|OUT|HUP|BLK))(?'log'LOG)?:\s*\*((DATE\*(?'day'\d{2})(?'month'\d{2})(?'year'\d{4})\*)|(TIME\*(?'hour'\d{2})(?'minute'\d{2})\*)|(LINE\*(?'line'[^\*]*)\*)|(NMBR\*(?'number'[^\*]*)\*)|(MESG\*(?'message'[^\*]*)\*)|(NAME\*(?'name'[^\*]*)\*))*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Month-day-year layout, the server's own: DATE is followed by MMDDYYYY. ParseNcidLine
        /// uses this pattern as the gate, then picks the DMY or MDY pattern by the CIDFormat
        /// setting.
        /// </summary>
        readonly static Regex cidLogRegexMDY = new Regex(@"^(?'type'(CID|OUT|HUP|BLK))(?'log'LOG)?:\s*\*((DATE\*(?'month'\d{2})(?'day'\d{2})(?'year'\d{4})\*)|(TIME\*(?'hour'\d{2})(?'minute'\d{2})\*)|(LINE\*(?'line'[^\*]*)\*)|(NMBR\*(?'number'[^\*]*)\*)|(MESG\*(?'message'[^\*]*)\*)|(NAME\*(?'name'[^\*]*)\*))*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// The line and number groups each take the run of characters up to the next '*'.
        /// </summary>
        readonly static Regex cidInfoRegex = new Regex(@"^CIDINFO:\s*\*LINE\*(?'line'[^\*]*)\*RING\*(?'number'[^\*]*)\*.*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Default name only; Main_Load replaces it with the full path.
        /// </summary>
        String dbFilename = "ncid.sdf";
        /// <summary>
        /// Serializes use of the database file between CreateDB, LoadReverse and the database menu
        /// handlers. Monitor is reentrant, so nested calls on the UI thread pass.
        /// </summary>
        readonly Object databaseMonitor = new Object();
        /// <summary>
        /// Held while the server connection is opened or closed. ncidConnectMenuItem_Click uses
        /// TryEnter, so a click during a connect or close on another thread is ignored.
        /// </summary>
        readonly Object ncidConnectMonitor = new Object();
        /// <summary>
        /// Per-connection objects. OpenNcidConnection creates them and CloseNcidConnection closes
        /// and clears them; Dispose closes the client.
        /// </summary>
        TcpClient ncidClient = null;
        NetworkStream ncidStream = null;
        BlockingCollection<String> ncidQueue = null;
        Thread ncidReaderThread = null;
        Thread ncidConsumerThread = null;
        /// <summary>
        /// Set by CheckForUpdates when a newer version is known; FormMain_Paint then shows
        /// sbUpdates with that version in its tooltip.
        /// </summary>
        Version newVersion = null;
        String cidFormat = String.Empty;

        /// <summary>
        /// Connection states shown by SetConnectState. lastcall is a connected state that also
        /// carries the last call text. shutdown is set in Dispose and makes FormMain_Paint leave
        /// the icon alone.
        /// </summary>
        enum enumConnectState
        {
            init,
            ipDisconnected,
            ipConnected,
            unknownServer,
            ncidDisconnected,
            ncidConnecting,
            ncidConnected,
            shutdown,
            lastcall
        };
        /// <summary>
        /// Last state passed to SetConnectState; FormMain_Paint picks the form icon from it.
        /// </summary>
        enumConnectState connectState;
        /// <summary>
        /// Store for CALL rows. Main_Load and databaseNewMenuItem_Click build it from the
        /// connection string.
        /// </summary>
        NcidDatabase database = null;
        /// <summary>
        /// Set by CloseNcidConnection, or by readCallBack at the end of the stream, and read by the
        /// reader thread after each one-byte read completes, so the thread can leave its loop.
        /// </summary>
        bool readClose = false;
        /// <summary>
        /// AutoReset: each Set releases a single WaitOne of the reader thread and resets itself, so
        /// every one-byte read needs its own Set from readCallBack.
        /// </summary>
        readonly EventWaitHandle readCompleted = new EventWaitHandle(false, EventResetMode.AutoReset);
        /// <summary>
        /// The context of the thread that creates the form. SetConnectState and AppendText marshal
        /// through it: the form's own Invoke throws while Main_Resize recreates the window's handle
        /// (ShowInTaskbar), which under Mono ended the consumer thread.
        /// </summary>
        readonly SynchronizationContext formsContext;

        public FormMain()
        {
            // Resource lookups use the current culture.
            ncid_Net.Culture = culture;
            InitializeComponent();
            // Captured after InitializeComponent, because creating the first control installs the
            // Windows Forms synchronization context on this thread, and
            // SynchronizationContext.Current returns it from then on.
            formsContext = SynchronizationContext.Current;

            // Settings from an earlier install are migrated once. The flag is then cleared and
            // saved so later starts skip Upgrade, and failures are ignored.
            if (Settings.Default.UpgradeSettings)
            {
                try
                {
                    Settings.Default.Upgrade();
                    Settings.Default.UpgradeSettings = false;
                    Settings.Default.Save();
                }
                catch { }
            }
            LoadGuiResources();

            SuspendLayout();
            // The saved position and size are applied in the Normal state, and then the form
            // starts minimized. SavePositionAndLocation does not store minimized bounds, so the
            // restored size stays usable.
            WindowState = FormWindowState.Normal;
            StartPosition = FormStartPosition.Manual;
            Location = Settings.Default.MainWindowLocation;
            Size = Settings.Default.MainWindowSize;
            WindowState = FormWindowState.Minimized;
            // Assigned last, so Main_Resize runs during construction only set ShowInTaskbar.
            formMain = this;
            ResumeLayout();
        }

        #region Form control events
        /// <summary>
        /// SendCompleted handler: errors from the asynchronous send arrive here and are only
        /// traced.
        /// </summary>
        static void HasSentMail(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Trace.WriteLineIf(NcidMessagesSwitch.TraceError, "ncid.Net Error: " + e.Error.ToString());
            }
            else
            {
                Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "e-mail sent.");
            }
        }

        /// <summary>
        /// Sends one call notice by SMTP without waiting for delivery. Errors thrown by SendAsync
        /// itself are appended to the text box, while delivery errors reach HasSentMail.
        /// </summary>
        void SendMail(String Subject, String Message)
        {
            using (WaitCursor.Show())
            {
                // Both the SmtpSendCall setting and the tray mail item must be on.
                if (!Settings.Default.SmtpSendCall)
                {
                    return;
                }
                if (!notifyIconMailMenuItem.Checked)
                {
                    return;
                }

                String SmtpServer = Settings.Default.SmtpServer;
                String SmtpUser = Settings.Default.SmtpUser;
                // The stored secret is decrypted with Helper.Decrypt; an empty result falls back
                // to the plain SmtpPassword setting.
                String SmtpPassword = Helper.Decrypt(Settings.Default.SmtpSecretPassword);
                if (SmtpPassword.Length == 0)
                {
                    // read clear passwort if stored in previous versions
                    SmtpPassword = Settings.Default.SmtpPassword;
                }

                String SmtpMailTo = Settings.Default.SmtpMailTo;
                String SmtpMailFrom = Settings.Default.SmtpMailFrom;

                // A new client per mail, with its own SendCompleted handler, configured from the
                // current settings.
                SmtpClient client = new SmtpClient(SmtpServer);
                client.Credentials = new System.Net.NetworkCredential(SmtpUser, SmtpPassword);

                MailAddress from = new MailAddress(SmtpMailFrom);
                MailAddress to = new MailAddress(SmtpMailTo);
                MailMessage message = new MailMessage(from, to);
                message.Body = Message;
                // Body and subject are sent as UTF-8, so names outside ASCII arrive unchanged.
                message.BodyEncoding = System.Text.Encoding.UTF8;
                message.Subject = Subject;
                message.SubjectEncoding = System.Text.Encoding.UTF8;
                client.SendCompleted += new SendCompletedEventHandler(HasSentMail);
                String userState = Subject;

                try
                {
                    // The subject goes along as userState.
                    client.SendAsync(message, userState);
                }
                catch (SmtpFailedRecipientsException E)
                {
                    AppendText("### e-mail error: " + E.Message + "\r\n");
                }
                catch (SmtpException E)
                {
                    AppendText("### e-mail error: " + E.Message + "\r\n");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets newVersion when a newer release is known.
        /// </summary>
        private void CheckForUpdates(bool force)
        {
            using (WaitCursor.Show())
            {
                Assembly Assembly = Assembly.GetEntryAssembly();
                AssemblyName AssemblyName = Assembly.GetName();
                Version AssemblyVersion = AssemblyName.Version;

                // Unforced, as at start, a version stored by an earlier check is trusted and
                // returns without network access. After that, UpdateCheckEnabled is respected.
                // Forced from the menu, the method always checks online and reports the result in
                // a message box.
                if (!force)
                {
                    // have we found an update ?
                    String UpdateFoundVersion = Settings.Default.UpdateFoundVersion;

                    if (UpdateFoundVersion.Length > 0)
                    {
                        try
                        {
                            // A stored version that is not newer than the running one falls
                            // through to the usual check, and one that cannot be parsed is
                            // ignored.
                            Version version = new Version(UpdateFoundVersion);
                            if (version > AssemblyVersion)
                            {
                                newVersion = version;
                                return;
                            }
                        }
                        catch { }
                    }

                    // activ check for updates ?
                    if (!Settings.Default.UpdateCheckEnabled)
                    {
                        return;
                    }
                }

                // is the check interval over ?
                DateTime StamDate = Settings.Default.UpdateCheckedDate;
                DateTime NowDate = DateTime.Now;

                // Example: a last check 8.5 days ago with an interval of 7 gives TotalDays 8.5 >
                // 7, so a check runs; at exactly 7 days it does not.
                TimeSpan Span = NowDate - StamDate;

                if (force || (Span.TotalDays > Settings.Default.UpdateCheckInterval))
                {
                    // The check date is stamped before the download, so a failed download still
                    // counts as a check. The stamp is saved only when a newer version is found.
                    Settings.Default.UpdateCheckedDate = NowDate; // write now date (do not check for every start)
                    String SourceForgeUrl = "https://updates.example/ncid/version.xml";
                    XmlDocument document = new XmlDocument();

                    using (WaitCursor.Show())
                    {
                        try
                        {
                            // Network or XML errors are swallowed, so a forced check that fails
                            // shows no message.
                            document.Load(SourceForgeUrl);
                            // Only top-level nodes named ncid.net, in any case, are searched. The
                            // first child named version decides, and the method returns after it.
                            foreach (XmlNode o in document)
                            {
                                if (o.Name.ToLower() == "ncid.net")
                                {
                                    foreach (XmlNode o2 in o)
                                    {
                                        if (o2.Name.ToLower() == "version")
                                        {
                                            Version version = new Version(o2.InnerText);
                                            if (version > AssemblyVersion)
                                            {
                                                newVersion = version;
                                                // Stored with three parts, for example 1.2.3, and
                                                // saved together with the check date.
                                                Settings.Default.UpdateFoundVersion = version.ToString(3);
                                                Settings.Default.Save();
                                                // Only a forced check reports by message box; at
                                                // start the status label alone shows the update.
                                                if (force)
                                                {
                                                    MessageBox.Show(ncid_Net.UPDATE_FOUND, ncid_Net.CAPTION_UPDATE, MessageBoxButtons.OK);
                                                }
                                            }
                                            else
                                            {
                                                if (force)
                                                {
                                                    MessageBox.Show(ncid_Net.UPDATE_OK, ncid_Net.CAPTION_UPDATE, MessageBoxButtons.OK);
                                                }
                                            }
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// '*' becomes the SQL LIKE wildcard: '0301*' gives '0301%'.
        /// </summary>
        static String number2like(String pattern)
        {
            return pattern.Replace('*', '%');
        }

        /// <summary>
        /// '*' becomes '.*' and the pattern is anchored at both ends: '0301*' gives '^0301.*$',
        /// which matches '03011234' but not '903011234'.
        /// </summary>
        static String number2regex(String pattern)
        {
            String regex = pattern.Replace("*", ".*");
            return "^" + regex + "$";
        }

        /// <summary>
        /// Returns the entry of the first reverseLookup key whose pattern matches number, or
        /// PhoneBookEntry.Empty when none does.
        /// </summary>
        PhoneBookEntry Lookup(String number)
        {
            try
            {
                foreach (KeyValuePair<String, PhoneBookEntry> val in reverseLookup)
                {
                    // A new Regex is built for each key on every call, so the cost grows with the
                    // size of the phonebook. A key that does not form a valid pattern throws,
                    // which ends the scan and returns Empty.
                    Regex RegEx = new Regex(number2regex(val.Key));
                    if (RegEx.IsMatch(number))
                    {
                        return val.Value;
                    }
                }
            }
            catch { }
            return PhoneBookEntry.Empty;
        }

        /// <summary>
        /// Adds or removes AppName under the current user's Run key, which is reopened writable for
        /// the change. Registry errors are swallowed.
        /// </summary>
        void SetStartup(String AppName, bool enable)
        {
            String rkApp = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(rkApp);

            try
            {
                if (enable)
                {
                    registryKey.Close();
                    registryKey = Registry.CurrentUser.OpenSubKey(rkApp, true);
                    // The value is the quoted executable path followed by the argument 'wait'.
                    registryKey.SetValue(AppName, "\"" + Application.ExecutablePath.ToString() + "\" wait");
                    registryKey.Close();
                }
                else
                {
                    registryKey.Close();
                    registryKey = Registry.CurrentUser.OpenSubKey(rkApp, true);
                    // Deleting a value that is not there is not an error.
                    registryKey.DeleteValue(AppName, false);
                    registryKey.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Saves the bounds only for a visible, non-minimized window.
        /// </summary>
        void SavePositionAndLocation(Control control)
        {
            if (!Visible)
            {
                return;
            }
            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            Settings.Default.MainWindowLocation = control.Location;
            Settings.Default.MainWindowSize = control.Size;
            Settings.Default.Save();
        }

        /// <summary>
        /// Records cs in connectState and updates the status bar, tray icon, tray tooltip and
        /// balloon texts for it. Calls from other threads go through formsContext.Send and wait
        /// until the update is done. message is used only by lastcall, as the tray text and call
        /// status; null counts as empty.
        /// </summary>
        void SetConnectState(enumConnectState cs, String message = null)
        {
            if (this.InvokeRequired)
            {
                formsContext.Send(delegate { SetConnectState(cs, message); }, null);
                return;
            }
            connectState = cs;
            if (message == null)
            {
                message = String.Empty;
            }
            // Failures while setting texts or icons are swallowed, and the status bar is still
            // invalidated below.
            try
            {
                switch (cs)
                {
                    case enumConnectState.unknownServer:
                        sbConnectionState.Text = ncid_Net.NcidServerNotFound;
                        sbConnectionState.BackColor = Color.Red;
                        notifyIcon.BalloonTipTitle = ncid_Net.NcidServerNotFound;
                        notifyIcon.Text = notifyIcon.BalloonTipText = ncid_Net.NcidDisconnected;
                        notifyIcon.Icon = ncid_Net.PhoneOff;
                        sbCallState.Visible = false;
                        break;

                    case enumConnectState.ipDisconnected:
                        sbConnectionState.Text = ncid_Net.IpDisconnected;
                        sbConnectionState.BackColor = Color.Red;
                        notifyIcon.BalloonTipTitle = ncid_Net.IpDisconnected;
                        notifyIcon.Text = notifyIcon.BalloonTipText = ncid_Net.IpDisconnected;
                        notifyIcon.Icon = ncid_Net.PhoneOff;
                        sbCallState.Visible = false;
                        break;

                    case enumConnectState.ipConnected:
                        sbConnectionState.Text = ncid_Net.IpConnected;
                        sbConnectionState.BackColor = Color.Yellow;
                        notifyIcon.BalloonTipTitle = ncid_Net.IpConnected;
                        notifyIcon.Text = notifyIcon.BalloonTipText = ncid_Net.IpConnected;
                        notifyIcon.Icon = ncid_Net.PhoneOff;
                        sbCallState.Visible = false;
                        break;

                    case enumConnectState.ncidDisconnected:
                        sbConnectionState.Text = ncid_Net.NcidDisconnected;
                        sbConnectionState.BackColor = Color.Red;
                        notifyIcon.BalloonTipTitle = ncid_Net.NcidServerNotFound;
                        notifyIcon.Text = notifyIcon.BalloonTipText = ncid_Net.NcidDisconnected;
                        notifyIcon.Icon = ncid_Net.PhoneOff;
                        sbCallState.Visible = false;
                        break;

                    // ncidConnecting also clears the text box, so each connect starts with an
                    // empty display.
                    case enumConnectState.ncidConnecting:
                        sbConnectionState.Text = ncid_Net.NcidConnecting + " ...";
                        sbConnectionState.BackColor = Color.Yellow;
                        notifyIcon.BalloonTipTitle = ncid_Net.NcidConnecting + " ...";
                        notifyIcon.Text = notifyIcon.BalloonTipText = ncid_Net.NcidDisconnected;
                        notifyIcon.Icon = ncid_Net.PhoneOff;
                        tbox.Clear();
                        tbox.Invalidate();
                        sbCallState.Visible = false;
                        break;

                    // Shows ncidServer, which OpenNcidConnection has set before it moves to this
                    // state.
                    case enumConnectState.ncidConnected:
                        sbConnectionState.Text = ncid_Net.NcidConnected + " " + ncidServer;
                        sbConnectionState.BackColor = Color.LightGreen;
                        sbCallState.Text = ncid_Net.NcidConnected + " " + ncidServer;
                        notifyIcon.BalloonTipTitle = ncid_Net.NcidConnected + " " + ncidServer;
                        notifyIcon.Text = ncid_Net.NcidConnected + " " + ncidServer;
                        notifyIcon.Icon = ncid_Net.PhoneOn;
                        sbCallState.Text = ncid_Net.NcidConnected + " " + ncidServer;
                        sbCallState.Visible = true;
                        break;

                    // Keeps the connected look and shows the call text in the tray tooltip and the
                    // call status.
                    case enumConnectState.lastcall:
                        sbConnectionState.Text = ncid_Net.NcidConnected + " " + ncidServer;
                        sbConnectionState.BackColor = Color.LightGreen;
                        notifyIcon.BalloonTipTitle = ncid_Net.LastCall;
                        notifyIcon.Text = notifyIcon.BalloonTipText = message;
                        notifyIcon.Icon = ncid_Net.PhoneOn;
                        sbCallState.Text = message;
                        sbCallState.Visible = true;
                        break;
                }
            }
            catch { }
            statusBar.Invalidate();
            // Yields briefly after the status-bar invalidate; callers on the network threads reach
            // here through formsContext.
            Thread.Sleep(1);
        }

        /// <summary>
        /// Startup sequence, run once when the form loads: database path, creation or upgrade,
        /// tracing, phone prefixes, phonebook, autostart and update check, then the connection.
        /// Network and power events are attached only after the first OpenNcidConnection.
        /// </summary>
        private void Main_Load(object sender, System.EventArgs e)
        {
            bool NewDatabaseFile = false;
            // A client that is never connected, so ncidClient is not null before the first
            // connect.
            ncidClient = new TcpClient();
            ncidNoName = Settings.Default.Ncid_NoName;
            ncidNoMsg = Settings.Default.Ncid_NoMsg;

            // calculate Database-Path
            String strPath = Path.Combine(Application.CommonAppDataPath, @"..\..\..\");
            // CommonAppDataPath lies three levels below the common data root, so going up three
            // levels and normalizing gives the root: '<root>\A\B\C' becomes '<root>'.
            strPath = Path.GetDirectoryName(Path.GetFullPath(strPath));

            // read Connectstring from configuration defaultvalue
            String strConnect = Path.Combine(strPath, Application.ProductName, "ncid.sdf");

            System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            System.Configuration.ConnectionStringsSection strConnectionSection = cfg.ConnectionStrings;

            // A connection string named ncidConnectionString in the executable's configuration
            // replaces the default path.
            for (Int32 i = 0; i < strConnectionSection.ConnectionStrings.Count; i++)
            {
                System.Configuration.ConnectionStringSettings setting = strConnectionSection.ConnectionStrings[i];
                if (setting.Name == "ncidConnectionString")
                {
                    // ToString of the setting gives its connection string.
                    strConnect = setting.ToString();
                    break;
                }
            }
            // The text after 'Data Source=' is taken as the file path, with '|DataDirectory|'
            // replaced by the root. When nothing matches, the default path under the root and the
            // product name is used.
            Regex RegEx = new Regex(@"^Data Source=(?'database'.*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (RegEx.IsMatch(strConnect))
            {
                Match match = RegEx.Match(strConnect);
                String databaseName = match.Groups["database"].ToString();
                dbFilename = databaseName.Replace("|DataDirectory|", strPath);
            }
            else
            {
                dbFilename = Path.Combine(strPath, Application.ProductName, "ncid.sdf");
            }

            // create, if not exist:
            if (!File.Exists(dbFilename))
            {
                // The folder and the file are created only when the file is missing.
                // NewDatabaseFile then skips UpdateDB.
                String PathToDir = Path.GetDirectoryName(dbFilename);
                if (!Directory.Exists(PathToDir))
                {
                    Directory.CreateDirectory(PathToDir);
                }
                CreateDB();
                NewDatabaseFile = true;
            }
            // NcidDatabase and the info window get the same connection string.
            database = new NcidDatabase(BuildConnectionString());
            FormInfo.ConnectString = BuildConnectionString();

            // trace to file
            DefaultTraceListener myListener = new DefaultTraceListener();
            myListener.Name = "NcidLog";
            // Trace output goes to the TraceFile setting in the database folder, and all other
            // listeners are removed.
            myListener.LogFileName = Path.Combine(Path.GetDirectoryName(dbFilename), Settings.Default.TraceFile);
            Trace.Listeners.Clear();
            Trace.Listeners.Add(myListener);
            // The header is written only when a switch is above Off.
            if (((NcidMessagesSwitch.Level > TraceLevel.Off) || (SqlMessagesSwitch.Level > TraceLevel.Off)))
            {
                Trace.WriteLine("---------------------------------------------------------------------");
                DateTime now = System.DateTime.Now;
                DateTime runDate = now.ToLocalTime();
                Trace.WriteLine(runDate.ToLongDateString() + " " + runDate.ToLongTimeString());
                Trace.WriteLine("---------------------------------------------------------------------");
            }

            // update, if not new
            if (!NewDatabaseFile && !UpdateDB())
            {
                // Reached when an update rolled back. The file is replaced by a new one and rows
                // are imported from the '.bak' copy made before the update; import errors are
                // ignored.
                MessageBox.Show(ncid_Net.UpdateDBError, "ncid.Net", MessageBoxButtons.OK);
                File.Delete(dbFilename);
                CreateDB();
                try
                {
                    // restore from last backup
                    if (File.Exists(dbFilename + ".bak"))
                    {
                        ImportDatabase(dbFilename + ".bak");
                    }
                }
                catch { }
            }

            // read local areacode
            PhoneNumber.InitFromRegistry();

            // read reverselookup from file
            ImportReverseCsv(reverseFile);

            // read reverselookup from database
            LoadReverse();
            // The autostart entry is applied again on each start from the setting.
            SetStartup("ncid.Net", Settings.Default.StartWithWindows);
            CheckForUpdates(false);

            // show used prefixes
            String strMessage = ncid_Net.UsedPrefixText + PhoneNumber.IntlPrefix + " " + PhoneNumber.CountryCode + " ( " + PhoneNumber.AreaCode + " )";
            AppendText(strMessage);
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Program start.");
            // The first connect runs before the network and power handlers are attached.
            OpenNcidConnection();
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkAvailabilityChanged);
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkAddressChanged);

            // hibernation
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
            // HibernateFilter sees the power messages posted to this application's message loop.
            Application.AddMessageFilter(new HibernateFilter());
        }

        /// <summary>
        /// Closing from the window only hides it to the tray; closes for any other reason, such as
        /// Application.Exit, go through.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            SavePositionAndLocation(this);
            // A minimized window closes for any reason, because this return comes before the
            // cancel.
            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            switch (e.CloseReason)
            {
                case CloseReason.UserClosing:
                    e.Cancel = true;
                    Hide();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each repaint checks the reader thread. If none is alive, the state becomes
        /// ncidDisconnected, even when the last open ended in ipDisconnected or unknownServer.
        /// </summary>
        private void FormMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if ((ncidReaderThread == null) || !ncidReaderThread.IsAlive)
            {
                SetConnectState(enumConnectState.ncidDisconnected);
            }
            // Shows the update label once CheckForUpdates has found a newer version.
            if (newVersion != null)
            {
                sbUpdates.ToolTipText = String.Format(ncid_Net.GetVersionTip, newVersion.ToString());
                sbUpdates.Visible = true;
            }
            // The form icon follows connectState; shutdown leaves it as it is.
            switch (connectState)
            {
                case enumConnectState.ncidConnected:
                case enumConnectState.lastcall:
                    Icon = ncid_Net.PhoneOn;
                    break;

                case enumConnectState.shutdown:
                    break;

                default:
                    Icon = ncid_Net.PhoneOff;
                    break;
            }
        }

        /// <summary>
        /// Minimized or still in construction: the taskbar button is dropped.
        /// </summary>
        private void Main_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized || formMain == null)
            {
                ShowInTaskbar = false;
                return;
            }

            // Otherwise tbox fills the space between the menu and the status bar. With a client
            // height of 400, a status bar of 22 and a menu of 24, tbox is 354 high and starts at
            // 24.
            tbox.Top = menuStripMain.Height;
            tbox.Left = 0;
            tbox.Width = ClientSize.Width;
            tbox.Height = ClientSize.Height - statusBar.Height - menuStripMain.Height;

            tbox.ScrollToCaret();
            ShowInTaskbar = true;

            // redraw
            Invalidate();
        }
        #endregion

        #region main menu events

        private void ncidConnectMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            // TryEnter returns at once when another thread holds ncidConnectMonitor, so a click
            // during a background connect or close does nothing. On this thread the lock is
            // reentrant, and Close and Open take it again.
            if (Monitor.TryEnter(ncidConnectMonitor))
            {
                try
                {
                    using (WaitCursor.Show())
                    {
                        Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Menu Connect.");
                        CloseNcidConnection();
                        OpenNcidConnection();
                    }
                }
                finally
                {
                    Monitor.Exit(ncidConnectMonitor);
                }
            }
        }

        /// <summary>
        /// Writes the text box as it is shown, newest line first, to the chosen file and remembers
        /// its folder.
        /// </summary>
        private void ncidSaveMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.Filter = ncid_Net.SaveFileFilter;
            saveFileDialog.InitialDirectory = Settings.Default.LogDirectory;
            saveFileDialog.Title = ncid_Net.SaveFileTitle;
            saveFileDialog.ValidateNames = true;
            saveFileDialog.FileName = "ncid";

            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                String FileName = saveFileDialog.FileName;
                Settings.Default.LogDirectory = Path.GetDirectoryName(FileName);
                Settings.Default.Save();

                StreamWriter stout = new StreamWriter(saveFileDialog.OpenFile());
                stout.Write(tbox.Text);
                stout.Close();
            }
        }

        /// <summary>
        /// Closes the link only if the socket reports Connected, disposes the tray icon so it
        /// leaves the notification area, and then ends the message loops. Main_FormClosing lets
        /// this close through.
        /// </summary>
        private void ncidExitMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Menu Exit.");
            if (ncidClient != null && ncidClient.Connected)
            {
                CloseNcidConnection();
            }
            notifyIcon.Dispose();
            Application.Exit();
        }

        /// <summary>
        /// Copies the selection, or all the text when nothing is selected.
        /// </summary>
        private void editCopyMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            if (tbox.SelectedText.Length > 0)
            {
                Clipboard.SetDataObject(tbox.SelectedText);
            }
            else
            {
                Clipboard.SetDataObject(tbox.Text);
            }
        }

        /// <summary>
        /// Selects the whole text; Copy then copies it all.
        /// </summary>
        private void editSelectAllMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            Int32 length = tbox.Text.Length;
            tbox.Select(0, length);
            tbox.Invalidate();
        }

        private void editClearAllMenuItem_Click(object sender, EventArgs e)
        {
            tbox.Clear();
            tbox.Invalidate();
        }

        private void displayHideMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            Hide();
        }

        private void displayShowMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            // Mono counts a window that Main_Resize recreated while minimized (ShowInTaskbar) as
            // shown and normal, so Show would leave it unmapped; hiding it first lets Show map it.
            // No Resize follows that restore, so the taskbar entry comes back here.
            if (Type.GetType("Mono.Runtime") != null)
            {
                Hide();
            }
            Show();
            ShowInTaskbar = true;
            WindowState = FormWindowState.Normal;
            SetTopLevel(true);
            Invalidate();
        }

        /// <summary>
        /// After confirmation, deletes the database file and creates an empty one under
        /// databaseMonitor; CreateDB and LoadReverse take the same monitor again on this thread.
        /// The in-memory phonebook ends up empty.
        /// </summary>
        private void databaseNewMenuItem_Click(object sender, System.EventArgs e)
        {
            if (DialogResult.OK == MessageBox.Show(ncid_Net.MSG_NewDB, ncid_Net.MSG_Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
            {
                using (WaitCursor.Show())
                {
                    try
                    {
                        Monitor.Enter(databaseMonitor);
                        if (File.Exists(dbFilename))
                        {
                            File.Delete(dbFilename);
                        }
                        // The store is rebuilt before CreateDB, from the same connection string.
                        database = new NcidDatabase(BuildConnectionString());
                        CreateDB();
                        LoadReverse();
                    }
                    finally
                    {
                        Monitor.Exit(databaseMonitor);
                    }
                }
            }
        }

        /// <summary>
        /// The data window is modal and runs with databaseMonitor held; the phonebook is reloaded
        /// afterwards to pick up edits made in it.
        /// </summary>
        private void databaseViewMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                Monitor.Enter(databaseMonitor);
                FormData FormData = new FormData();
                FormData.ConnectString = BuildConnectionString();
                FormData.ShowDialog(this);
                LoadReverse();
            }
            finally
            {
                Monitor.Exit(databaseMonitor);
            }
        }

        /// <summary>
        /// Exports by the chosen filter: 1 is CSV with the culture's list separator, 2 is
        /// tab-separated text, 3 is one XML file with the calls and the phonebook, and 4 writes
        /// only the phonebook pictures as PNG files.
        /// </summary>
        private void databaseExportMenuItem_Click(object sender, System.EventArgs e)
        {
            // For example ';' under a culture whose list separator is ';'.
            String delimiter = culture.TextInfo.ListSeparator;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = ncid_Net.ExportFileFilter;
            saveFileDialog.InitialDirectory = Settings.Default.LogDirectory;
            saveFileDialog.Title = ncid_Net.ExportFileTitle;
            saveFileDialog.ValidateNames = false;
            saveFileDialog.FileName = "ncid";
            saveFileDialog.SupportMultiDottedExtensions = true;
            saveFileDialog.AutoUpgradeEnabled = false;
            saveFileDialog.CheckFileExists = false;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.CreatePrompt = false;
            // OpenFile creates the file, so an existing file of that name is replaced without
            // asking.
            saveFileDialog.OverwritePrompt = false;
            // The XML filter is preselected.
            saveFileDialog.FilterIndex = 3;
            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
            {
                using (WaitCursor.Show())
                {
                    String FileName = saveFileDialog.FileName;
                    Settings.Default.LogDirectory = Path.GetDirectoryName(FileName);
                    Settings.Default.Save();

                    StreamWriter stout = null;
                    XmlTextWriter stxml = null;

                    // The XML structure is ncid > cidlog > call elements, followed by ncid >
                    // phonebook > entry elements.
                    if (saveFileDialog.FilterIndex == 3)
                    {
                        // The extension is forced from the filter before the file is opened, so
                        // 'calls.dat' is written as 'calls.xml'.
                        saveFileDialog.FileName = Path.ChangeExtension(saveFileDialog.FileName, "xml");

                        stxml = new XmlTextWriter(saveFileDialog.OpenFile(), System.Text.Encoding.UTF8);
                        stxml.Formatting = Formatting.Indented;
                        stxml.WriteStartDocument();
                        stxml.WriteStartElement("ncid");
                    }

                    if (saveFileDialog.FilterIndex < 3)
                    {
                        if (saveFileDialog.FilterIndex == 1)
                        {
                            saveFileDialog.FileName = Path.ChangeExtension(saveFileDialog.FileName, "csv");
                        }

                        if (saveFileDialog.FilterIndex == 2)
                        {
                            saveFileDialog.FileName = Path.ChangeExtension(saveFileDialog.FileName, "txt");
                            delimiter = "\t"; // TAB
                        }

                        // Text formats are written as UTF-16 and start with a header line of
                        // column names.
                        stout = new StreamWriter(saveFileDialog.OpenFile(), System.Text.Encoding.Unicode);

                        stout.Write("DateTime");
                        stout.Write(delimiter);
                        stout.Write("CallerId");
                        stout.Write(delimiter);
                        stout.Write("Line");
                        stout.Write(delimiter);
                        stout.Write("InOut");
                        stout.Write(delimiter);
                        stout.Write("Message");
                        stout.Write(delimiter);
                        stout.WriteLine("CallerName");
                    }

                    SqlCeConnection dbConnection = new SqlCeConnection(BuildConnectionString());
                    // The lock is taken after the output file is open; the finally closes the
                    // connection and releases it.
                    Monitor.Enter(databaseMonitor);
                    try
                    {
                        try
                        {
                            dbConnection.Open();
                            String GetAllCalls = @"select CALLTIME, NUMBER, LINE, INOUT, MESSAGE, NAME from CALL order by CALLTIME";
                            using (SqlCeCommand select = new SqlCeCommand(GetAllCalls, dbConnection))
                            {
                                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + GetAllCalls);
                                SqlCeDataReader reader = select.ExecuteReader(CommandBehavior.SequentialAccess);

                                if (saveFileDialog.FilterIndex == 3)
                                {
                                    stxml.WriteStartElement("cidlog");
                                }
                                // Filter 4 skips the call rows.
                                if (saveFileDialog.FilterIndex != 4)
                                {
                                    while (reader.Read())
                                    {
                                        DateTime dt = reader.GetDateTime(0);
                                        String number = reader.GetString(1);
                                        String line = reader.GetString(2);
                                        // INOUT is one character, 'I' or 'O' as ParseNcidLine
                                        // stores it.
                                        char type = reader.GetString(3)[0];
                                        String message = reader.GetString(4);
                                        String name = reader.GetString(5);

                                        if (saveFileDialog.FilterIndex == 3)
                                        {
                                            stxml.WriteStartElement("call");
                                            stxml.WriteAttributeString("datetime", dt.ToString("s"));
                                            if (line.Length > 0)
                                            {
                                                stxml.WriteAttributeString("line", line);
                                            }
                                            stxml.WriteAttributeString("number", number);
                                            // Attributes are written only when they carry
                                            // information: an inbound 'I', an empty line, message
                                            // or name is left out.
                                            if (type != 'I') // only if not INBOUND
                                            {
                                                stxml.WriteAttributeString("inout", type.ToString());
                                            }
                                            if (message.Length > 0)
                                            {
                                                stxml.WriteAttributeString("message", message);
                                            }
                                            if (name.Length > 0)
                                            {
                                                stxml.WriteAttributeString("name", name);
                                            }
                                            stxml.WriteEndElement();
                                        }
                                        else
                                        {
                                            // 2008-12-16 23:00
                                            stout.Write(dt.ToString("yyyy-MM-dd HH:mm", cultinv));
                                            stout.Write(delimiter);
                                            stout.Write(number);
                                            stout.Write(delimiter);
                                            stout.Write(line);
                                            stout.Write(delimiter);
                                            stout.Write(type);
                                            stout.Write(delimiter);
                                            stout.Write(message);
                                            stout.Write(delimiter);
                                            stout.WriteLine(name);
                                        }
                                    }
                                }

                                if (saveFileDialog.FilterIndex == 3)
                                {
                                    stxml.WriteEndElement();
                                }
                            }
                        }
                        catch (SqlCeException E)
                        {
                            Helper.LogException(E);
                        }

                        // Phonebook part: XML entries for filter 3 and PNG files for filter 4.
                        if (saveFileDialog.FilterIndex == 3 || saveFileDialog.FilterIndex == 4)
                        {
                            try
                            {
                                if (saveFileDialog.FilterIndex == 3)
                                {
                                    stxml.WriteStartElement("phonebook");
                                }

                                // Counts only the pictures that are written, so file numbers have
                                // no gaps for entries without a picture.
                                int ImageCounter = 0;

                                String GetAllPhoneBook = @"select  NUMBER, NAME, PICTURE from REVERSE order by NUMBER";
                                using (SqlCeCommand select = new SqlCeCommand(GetAllPhoneBook, dbConnection))
                                {
                                    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + GetAllPhoneBook);
                                    SqlCeDataReader reader = select.ExecuteReader(CommandBehavior.SequentialAccess);
                                    while (reader.Read())
                                    {
                                        String number = reader.GetString(0);
                                        String name = reader.GetString(1).Trim();
                                        Byte[] Image = null;
                                        if (!reader.IsDBNull(2))
                                        {
                                            System.Data.SqlTypes.SqlBinary blob = reader.GetSqlBinary(2);
                                            Image = blob.Value;
                                        }

                                        if (saveFileDialog.FilterIndex == 3)
                                        {
                                            // Entries without a number or a name are left out of
                                            // the XML.
                                            if (number.Length == 0 || name.Length == 0)
                                            {
                                                continue;
                                            }

                                            stxml.WriteStartElement("entry");
                                            stxml.WriteAttributeString("number", number);
                                            stxml.WriteAttributeString("name", name);
                                            if (Image != null)
                                            {
                                                stxml.WriteStartAttribute("picture");
                                                stxml.WriteBase64(Image, 0, Image.Length);
                                                stxml.WriteEndAttribute();
                                            }
                                            stxml.WriteEndElement();
                                        }

                                        if (saveFileDialog.FilterIndex == 4 && Image != null)
                                        {
                                            // Picture files are numbered in read order and
                                            // followed by the letters and digits of the name: the
                                            // first picture of name 'A. B' becomes '0001AB.png' in
                                            // the export folder.
                                            ImageCounter++;
                                            // Write Picture
                                            String filename = Path.GetDirectoryName(FileName);
                                            String imagename = ImageCounter.ToString("0000");
                                            foreach (Char c in name)
                                            {
                                                if (Char.IsLetterOrDigit(c))
                                                {
                                                    imagename += c;
                                                }
                                            }
                                            imagename = Path.Combine(filename, imagename);
                                            imagename += ".png";
                                            try
                                            {
                                                // Each picture is decoded and saved again as PNG; an
                                                // image that cannot be decoded is skipped silently.
                                                MemoryStream MemoryStream = new MemoryStream(Image);
                                                using (System.Drawing.Image returnValue = System.Drawing.Image.FromStream(MemoryStream))
                                                {
                                                    returnValue.Save(imagename, System.Drawing.Imaging.ImageFormat.Png);
                                                }
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                // For XML, WriteFullEndElement closes phonebook before the writer
                                // is closed.
                                if (saveFileDialog.FilterIndex != 4)
                                {
                                    stxml.WriteFullEndElement();
                                    stxml.Close();
                                }
                            }
                            catch (SqlCeException E)
                            {
                                Helper.LogException(E);
                            }
                            catch (Exception E)
                            {
                                Helper.LogException(E);
                            }
                        }
                        else
                        {
                            if (saveFileDialog.FilterIndex == 3)
                            {
                                stout.Write(tbox.Text);
                            }
                            // The CSV and text formats close their writer here.
                            stout.Close();
                        }
                    }
                    finally
                    {
                        if ((dbConnection.State | ConnectionState.Open) == ConnectionState.Open)
                        {
                            dbConnection.Close();
                        }
                        Monitor.Exit(databaseMonitor);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the names in CALL from the reverse phonebook. For every call whose Lookup name
        /// is not empty and differs from the stored one, all rows whose NUMBER matches the number
        /// with LIKE get the new name.
        /// </summary>
        private void databaseLookupMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            LoadReverse();

            SqlCeConnection dbConnection = new SqlCeConnection(BuildConnectionString());
            Monitor.Enter(databaseMonitor);

            try
            {
                dbConnection.Open();
                String GetAllCalls = @"select CALLTIME, NUMBER, LINE, INOUT, MESSAGE, NAME from CALL order by CALLTIME";
                // One command serves all updates; its parameters are rebuilt for each row.
                String UpdateNumberName = @"update CALL set NAME = @name WHERE NUMBER LIKE @number";
                SqlCeCommand update = new SqlCeCommand(UpdateNumberName, dbConnection);
                SqlCeCommand select = new SqlCeCommand(GetAllCalls, dbConnection);
                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + GetAllCalls);
                SqlCeDataReader reader = select.ExecuteReader(CommandBehavior.SequentialAccess);
                using (WaitCursor.Show())
                {
                    while (reader.Read())
                    {
                        // The time column is read and discarded, because SequentialAccess requires
                        // the columns to be read in order.
                        reader.GetDateTime(0);
                        String number = reader.GetString(1);
                        String line = reader.GetString(2);
                        String currname = reader.GetString(5);
                        // Lookup matches the stored number against the phonebook patterns; an
                        // empty name means no match.
                        String newname = Lookup(number).Name;

                        if ((newname.Length > 0) && (newname != currname))
                        {
                            try
                            {
                                // A '*' in a stored number becomes '%' for LIKE.
                                number = number2like(number);
                                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + UpdateNumberName);
                                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@number = " + number);
                                if (currname.Length > 0)
                                {
                                    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@name   = " + newname);
                                }
                                update.Parameters.Clear();
                                update.Parameters.AddWithValue("name", newname);
                                update.Parameters.AddWithValue("number", number);
                                update.ExecuteNonQuery();
                            }
                            catch (Exception E2)
                            {
                                Helper.LogException(E2);
                            }
                        }
                    }
                }
            }
            catch (Exception E1)
            {
                Helper.LogException(E1);
            }

            dbConnection.Close();
            Monitor.Exit(databaseMonitor);
        }

        /// <summary>
        /// Runs ReverseGen.exe from the program's folder with the path of phonebook.xml in the temp
        /// folder, imports that XML and deletes it. The five prefix settings go as one comma-joined
        /// argument.
        /// </summary>
        private void databaseImportOutlookMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            String TempPath = Path.GetTempPath();
            String program = Application.StartupPath + "\\ReverseGen.exe";
            String tempxml = Path.Combine(TempPath, "phonebook.xml");
            try
            {
                String args = Settings.Default.InternationalPrefix + "," +
                              Settings.Default.CountryCode + "," +
                              Settings.Default.LongDistancePrefix + "," +
                              Settings.Default.AreaCode + "," +
                              Settings.Default.LocalPrefix;
                // When all five prefixes are empty, the joined text is ',,,,' and no argument is
                // passed.
                if (args == ",,,,")
                {
                    args = String.Empty;
                }
                // A missing helper returns silently.
                if (!File.Exists(program))
                {
                    return;
                }
                using (WaitCursor.Show())
                {
                    System.Diagnostics.Process process = System.Diagnostics.Process.Start(program, '"' + tempxml + "\" " + args);
                    // Blocks the UI thread until the helper exits.
                    process.WaitForExit();
                    ImportXML(new String[] { tempxml });
                    File.Delete(tempxml);
                }
            }
            catch (Exception ex)
            {
                tbox.AppendText(ex.Message);
            }
            // The temp file is removed on every path, including after an error that was appended
            // to the text box.
            if (File.Exists(tempxml))
            {
                File.Delete(tempxml);
            }
        }

        /// <summary>
        /// Works like the Outlook import, but runs ReverseBird.exe on a chosen .mab file. The
        /// arguments are the quoted input path, the quoted temp XML path and the prefixes.
        /// </summary>
        private void databaseImportThunderbirdMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            String TempPath = Path.GetTempPath();
            String program = Application.StartupPath + "\\ReverseBird.exe";
            String tempxml = Path.Combine(TempPath, "phonebook.xml");
            try
            {
                String args = Settings.Default.InternationalPrefix + "," +
                              Settings.Default.CountryCode + "," +
                              Settings.Default.LongDistancePrefix + "," +
                              Settings.Default.AreaCode + "," +
                              Settings.Default.LocalPrefix;
                if (args == ",,,,")
                {
                    args = String.Empty;
                }

                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.AddExtension = true;
                openFileDialog.CheckFileExists = true;
                openFileDialog.DefaultExt = "xml";
                openFileDialog.InitialDirectory = Settings.Default.LogDirectory;
                openFileDialog.Title = ncid_Net.ImportFileTitle;
                openFileDialog.SupportMultiDottedExtensions = true;
                openFileDialog.Filter = "MAB (*.mab)|*.mab";
                openFileDialog.Multiselect = false;
                // Cancelling the dialog returns without running anything.
                if (DialogResult.OK != openFileDialog.ShowDialog(this))
                {
                    return;
                }

                String infile = openFileDialog.FileName;

                String options = '"' + infile + '"' + " \"" + tempxml + "\" " + args;

                if (!File.Exists(program))
                {
                    return;
                }
                if (!File.Exists(openFileDialog.FileName))
                {
                    return;
                }
                using (WaitCursor.Show())
                {
                    System.Diagnostics.Process process = System.Diagnostics.Process.Start(program, options);
                    process.WaitForExit();
                    ImportXML(new String[] { tempxml });
                    File.Delete(tempxml);
                }
            }
            catch (Exception ex)
            {
                tbox.AppendText(ex.Message);
            }
            if (File.Exists(tempxml))
            {
                File.Delete(tempxml);
            }
        }

        /// <summary>
        /// Imports the chosen files with the importer that matches the selected filter: 1 is XML, 2
        /// is vCard and 3 is CSV.
        /// </summary>
        private void databaseImportFileMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.DefaultExt = "xml";
            openFileDialog.InitialDirectory = Settings.Default.LogDirectory;
            openFileDialog.Title = ncid_Net.ImportFileTitle;
            openFileDialog.SupportMultiDottedExtensions = true;
            openFileDialog.Filter = "XML (*.xml)|*.xml|vCard (*.vcf)|*.vcf|CSV (*.csv)|*.csv";
            openFileDialog.Multiselect = true;
            if (DialogResult.OK == openFileDialog.ShowDialog(this))
            {
                switch (openFileDialog.FilterIndex)
                {
                    case 1:
                        ImportXML(openFileDialog.FileNames);
                        break;

                    case 2:
                        ImportVcf(openFileDialog.FileNames);
                        break;

                    case 3:
                        ImportCSV(openFileDialog.FileNames);
                        break;
                }
                // The phonebook is reloaded and the folder of the first file is remembered.
                LoadReverse();
                Settings.Default.LogDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Passes the chosen .sdf file or '.bak' copy to ImportDatabase, then reloads the
        /// phonebook.
        /// </summary>
        private void databaseImportDatabaseMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.DefaultExt = "sdf";
            openFileDialog.InitialDirectory = Path.GetDirectoryName(dbFilename);
            openFileDialog.Title = ncid_Net.ImportDBTitle;
            openFileDialog.SupportMultiDottedExtensions = true;
            openFileDialog.Filter = "Database (*.sdf)|*.sdf|Backup (*.bak)|*.bak";
            if (DialogResult.OK == openFileDialog.ShowDialog(this))
            {
                ImportDatabase(openFileDialog.FileName);
                LoadReverse();
            }
        }
        #endregion

        /// <summary>
        /// Compacts the database under databaseMonitor.
        /// </summary>
        private void databaseToolsCompressMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Monitor.Enter(databaseMonitor);
                SqlCeEngine engine = new SqlCeEngine(BuildConnectionString());
                using (WaitCursor.Show())
                {
                    // Compact gets the same connection string as its destination, so the database
                    // is rewritten in place.
                    engine.Compact(BuildConnectionString());
                }
                engine.Dispose();
            }
            catch (SqlCeException SqlException)
            {
                Helper.LogException(SqlException);
            }
            finally
            {
                Monitor.Exit(databaseMonitor);
            }
            // DB_READY is shown in every case, including after a failure that was only logged.
            MessageBox.Show(ncid_Net.DB_READY, ncid_Net.CAPTION_DB_TOOL, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Repairs the file in place under databaseMonitor, recovering the rows flagged by
        /// RecoverCorruptedRows.
        /// </summary>
        private void databaseToolsRepairMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Monitor.Enter(databaseMonitor);
                String connString = BuildConnectionString();
                SqlCeEngine engine = new SqlCeEngine(connString);
                using (WaitCursor.Show())
                {
                    engine.Repair(connString, RepairOption.RecoverCorruptedRows);
                }
                engine.Dispose();
            }
            catch (SqlCeException SqlException)
            {
                Helper.LogException(SqlException);
            }
            finally
            {
                Monitor.Exit(databaseMonitor);
            }
            MessageBox.Show(ncid_Net.DB_READY, ncid_Net.CAPTION_DB_TOOL, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Shrinks the file in place under databaseMonitor; like the other tools it logs a failure
        /// and still shows DB_READY.
        /// </summary>
        private void databaseToolsShrinkMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Monitor.Enter(databaseMonitor);
                SqlCeEngine engine = new SqlCeEngine(BuildConnectionString());
                using (WaitCursor.Show())
                {
                    engine.Shrink();
                }
                engine.Dispose();
            }
            catch (SqlCeException SqlException)
            {
                Helper.LogException(SqlException);
            }
            finally
            {
                Monitor.Exit(databaseMonitor);
            }
            MessageBox.Show(ncid_Net.DB_READY, ncid_Net.CAPTION_DB_TOOL, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Runs an enhanced verification of the file under databaseMonitor; only exceptions reach
        /// the log.
        /// </summary>
        private void databaseToolsVerifyMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Monitor.Enter(databaseMonitor);
                SqlCeEngine engine = new SqlCeEngine(BuildConnectionString());
                using (WaitCursor.Show())
                {
                    engine.Verify(VerifyOption.Enhanced);
                }
                engine.Dispose();
            }
            catch (SqlCeException SqlException)
            {
                Helper.LogException(SqlException);
            }
            finally
            {
                Monitor.Exit(databaseMonitor);
            }
            MessageBox.Show(ncid_Net.DB_READY, ncid_Net.CAPTION_DB_TOOL, MessageBoxButtons.OK);
        }

        #region human interface
        private void infoAboutMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog(this);
        }

        private void infoDonateMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            Helper.OpenUrl("https://donate.example/ncid");
        }

        /// <summary>
        /// A forced check always goes online and reports its result either way.
        /// </summary>
        private void optionsUpdateMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            CheckForUpdates(true);
        }

        /// <summary>
        /// The label that FormMain_Paint shows for a newer version opens the project page.
        /// </summary>
        private void sbUpdates_Click(System.Object sender, System.EventArgs e)
        {
            Helper.OpenUrl(ncid_Net.UrlProject);
        }

        /// <summary>
        /// Restores the window from the tray.
        /// </summary>
        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // Under Mono as in displayShowMenuItem_Click.
            if (Type.GetType("Mono.Runtime") != null)
            {
                Hide();
            }
            // Here the state is set to Normal before Show, the reverse of the order in
            // displayShowMenuItem_Click.
            WindowState = FormWindowState.Normal;
            Show();
            ShowInTaskbar = true;
            SetTopLevel(true);
            Invalidate();
        }

        /// <summary>
        /// Each item is enabled by visibility at paint time: Hide only while the window is shown.
        /// </summary>
        private void displayHideMenuItem_Paint(object sender, PaintEventArgs e)
        {
            displayHideMenuItem.Enabled = Visible;
        }

        /// <summary>
        /// Show only while the window is hidden.
        /// </summary>
        private void displayShowMenuItem_Paint(object sender, PaintEventArgs e)
        {
            displayShowMenuItem.Enabled = !Visible;
        }

        /// <summary>
        /// Fires after FindNcidServer found no server and armed the timer; it takes the same path
        /// as the Exit menu.
        /// </summary>
        private void ExitTimer_Tick(object sender, EventArgs e)
        {
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Application Exit Timer after " + Settings.Default.ExitTimeOut + " minutes reached.");
            ncidExitMenuItem_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// Scrolls to the caret on every text change, including each AppendText.
        /// </summary>
        private void tbox_TextChanged(object sender, EventArgs e)
        {
            tbox.ScrollToCaret();
        }

        /// <summary>
        /// The mail dialog edits the SMTP settings.
        /// </summary>
        private void optionsEMail_Click(object sender, EventArgs e)
        {
            FormMail dialog = new FormMail();
            dialog.ShowDialog(this);
            // The tray mail item is then shown and checked again to match SmtpSendCall, so turning
            // mail on also switches sending back on.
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
        }

        /// <summary>
        /// Opens the settings dialog; server and port changes take effect at the next connect.
        /// </summary>
        private void optionsSettings_Click(object sender, EventArgs e)
        {
            // Pending settings are saved before the dialog opens.
            Settings.Default.Save();
            FormSettings dialog = new FormSettings();
            // The dialog gets the lines known to the database.
            dialog.Lines = database.GetAllLines();
            if (DialogResult.OK != dialog.ShowDialog())
            {
                return;
            }
            // On OK the autostart entry is updated from the new setting.
            SetStartup("ncid.Net", Settings.Default.StartWithWindows);
        }
        private void menuStripMain_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }
    }
}
