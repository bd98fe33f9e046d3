/*
 * Keeps the form's TCP link to the NCID server and turns each line the server sends into a text
 * box entry, a CALL row, a tray balloon, an info window or an e-mail. OpenNcidConnection and
 * CloseNcidConnection always run on the UI thread under ncidConnectMonitor. Power and network
 * handlers reach them through the static formMain. An open connection feeds two threads.
 * ReadNcidDataStream reads one byte at a time, builds lines and adds them to ncidQueue, and
 * ncidConsumer takes them off in order and passes each to ParseNcidLine. CloseNcidConnection stops
 * the reader through readClose and readCompleted, then completes the queue, which ends the
 * consumer once it is drained.
 */
namespace ncid.Net
{
    using System;
    using System.Collections.Concurrent;
    using System.Data.SqlServerCe;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Security.Permissions;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using ncid.Net.PhoneNumbers;

    partial class FormMain
    {
        /// <summary>
        /// Message filter that Main_Load installs with Application.AddMessageFilter. It sees each
        /// message of the application's message loop before dispatch and acts only on the power
        /// broadcast message, reaching the form through the static formMain.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public class HibernateFilter : IMessageFilter
        {
            /// <summary>
            /// Returning true removes the message from dispatch, so suspend and resume events
            /// handled here go no further. Every other message, and power events with other codes
            /// such as a power status change, return false and are dispatched as usual.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_POWERBROADCAST)
                {
                    // WParam carries the power event code; it is widened to Int64 to compare with
                    // the long constants of FormMain.
                    switch (m.WParam.ToInt64())
                    {
                        case PBT_APMSUSPEND:
                        case PBT_APMBATTERYLOW:
                            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Power: Battery Low or Suspending.");
                            // Suspend and low battery both close the link; OpenNcidConnection on
                            // the matching resume event builds a new one.
                            formMain.CloseNcidConnection();
                            return true;

                        case PBT_APMRESUMECRITICAL:
                        case PBT_APMRESUMESUSPEND:
                        case PBT_APMRESUMEAUTOMATIC:
                            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Power: Power resuming.");
                            // Blocks the UI thread for 3 seconds before reconnecting.
                            // OpenNcidConnection itself first closes whatever connection is left.
                            Thread.Sleep(3000);
                            formMain.OpenNcidConnection();
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Handles the same suspend and resume through SystemEvents, so one resume can reach
        /// OpenNcidConnection twice, here and in HibernateFilter. Each call closes the previous
        /// link first, so the second call replaces the first connection instead of adding another.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Power Mode changed to {0}.", e.Mode.ToString());
            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "PowerMode changed to Resume.");
                    Thread.Sleep(3000);
                    formMain.OpenNcidConnection();
                    break;

                case Microsoft.Win32.PowerModes.Suspend:
                    Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "PowerMode changed to Suspend.");
                    formMain.CloseNcidConnection();
                    // Only this suspend path saves the settings; the message filter path does not.
                    Settings.Default.Save();
                    break;
            }
        }

        /// <summary>
        /// Lets OpenNcidConnection show ipDisconnected without trying a connect when the system
        /// reports no network connection.
        /// </summary>
        private static Boolean IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Attached to NetworkChange in Main_Load. OpenNcidConnection and CloseNcidConnection check
        /// InvokeRequired themselves, so they may be called from here on whatever thread raises the
        /// event.
        /// </summary>
        private static void NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Network changed to {0}.", e.ToString());
            if (e.IsAvailable)
            {
                Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Network is available.");
                // Waits 3 seconds on the event's thread before reconnecting.
                Thread.Sleep(3000);
                formMain.OpenNcidConnection();
                return;
            }
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Network is down.");
            formMain.CloseNcidConnection();
        }

        /// <summary>
        /// Any address change, even one that leaves the network up, closes and reopens the link
        /// with a 3 second pause in between.
        /// </summary>
        private static void NetworkAddressChanged(object sender, EventArgs e)
        {
            formMain.CloseNcidConnection();
            Thread.Sleep(3000);
            formMain.OpenNcidConnection();
        }

        /// <summary>
        /// Used when the Server setting is empty. Tries a TCP connect on ncidPort to the default
        /// gateway of every adapter, in adapter order, and returns the first gateway that accepts,
        /// as a string. When none accepts it arms ExitTimer and returns an empty string, which
        /// OpenNcidConnection turns into unknownServer.
        /// </summary>
        private String FindNcidServer()
        {
            using (WaitCursor.Show())
            {
                IPAddress GatewayIPAddress = new IPAddress(0);

                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    foreach (GatewayIPAddressInformation gateway in adapter.GetIPProperties().GatewayAddresses)
                    {
                        // One client per gateway; the finally closes it on every path, including
                        // the continue and the successful return.
                        TcpClient tcpClient = new TcpClient();
                        try
                        {
                            if (gateway.Address.Equals(GatewayIPAddress))
                            {
                                continue;
                            }

                            // Connect blocks until the gateway accepts or refuses, so each gateway
                            // without a listener adds its own wait while the wait cursor is shown.
                            tcpClient.Connect(gateway.Address, ncidPort);
                            if (tcpClient.Connected)
                            {
                                return gateway.Address.ToString();
                            }
                        }
                        catch (SocketException e)
                        {
                            // Socket error code 10049 is left out of the log; every other failure
                            // is logged and the loop goes on to the next gateway.
                            if (e.ErrorCode != 10049)
                                Helper.LogException(e);
                        }
                        catch (Exception e)
                        {
                            Helper.LogException(e);
                        }
                        finally
                        {
                            tcpClient.Close();
                        }
                    }
                }
            }
            // Arms the exit timer when no server was found; its Tick runs the Exit menu path.
            // ExitTimeOut is in minutes: a value of 5 gives 5 * 1 * 60 * 1000 = 300000 ms.
            ExitTimer.Interval = Settings.Default.ExitTimeOut * 1 * 60 * 1000; // minutes
            ExitTimer.Start();
            return String.Empty;
        }

        delegate void OpenNcidDelegate();
        /// <summary>
        /// Connects on the UI thread; a call from another thread re-runs the method there through
        /// Invoke, which waits for it to finish. The state goes to ipDisconnected, or to
        /// ncidConnecting and then unknownServer, ncidConnected or ncidDisconnected. Only a socket
        /// that reports Connected starts the reader and consumer threads.
        /// </summary>
        private void OpenNcidConnection()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new OpenNcidDelegate(OpenNcidConnection));
            }
            else
            {
                bool lockTaken = false;
                try
                {
                    // Closing first makes every open start from a clean state, so repeated calls
                    // from power and network events replace the link and never run two readers on
                    // one stream.
                    CloseNcidConnection();
                    // The finally releases this monitor on the return paths below, and only when it
                    // was taken: CloseNcidConnection may throw before.
                    Monitor.Enter(ncidConnectMonitor, ref lockTaken);
                    using (WaitCursor.Show())
                    {
                        Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Enter OpenNcidConnection.");
                        if (!IsNetworkAvailable())
                        {
                            SetConnectState(enumConnectState.ipDisconnected);
                            return;
                        }
                        SetConnectState(enumConnectState.ncidConnecting);
                        // Server and port are read from the settings on each open, so changed
                        // settings take effect at the next connect.
                        ncidServer = Settings.Default.Server;
                        ncidPort = Settings.Default.Port;
                        Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Read Settings - Server = " + ncidServer);
                        // An empty Server setting means auto-detection through the gateways.
                        if (ncidServer.Length == 0)
                        {
                            ncidServer = FindNcidServer();
                            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "After FindNcidServer - Server = " + ncidServer);
                        }
                        // Still empty: neither the setting nor a gateway gave a server.
                        if (ncidServer.Length == 0)
                        {
                            SetConnectState(enumConnectState.unknownServer);
                            return;
                        }

                        // Connect to server
                        ncidClient = new TcpClient();
                        try
                        {
                            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Try connect (Server = " + ncidServer + ", Port = " + ncidPort.ToString() + " ).");

                            // Connect takes a host name or an address string and blocks until it
                            // succeeds or fails. A failure lands in the catch below and leaves the
                            // state at ncidDisconnected.
                            ncidClient.Connect(ncidServer, ncidPort);
                            ncidStream = ncidClient.GetStream();

                            if (ncidClient != null && ncidClient.Connected)
                            {
                                // queue for data from the ncid server
                                ncidQueue = new BlockingCollection<String>();
                                // Each connection gets a fresh queue. The empty first entry goes
                                // through the consumer and is dropped by ParseNcidLine's
                                // empty-line check.
                                ncidQueue.Add(String.Empty);

                                // Reader thread, at above-normal priority: it fills ncidQueue from
                                // ncidStream. The consumer thread that drains the queue is started
                                // 100 ms later.
                                ncidReaderThread = new Thread(new ThreadStart(ReadNcidDataStream));
                                ncidReaderThread.Priority = ThreadPriority.AboveNormal;
                                ncidReaderThread.Start();

                                Thread.Sleep(100);

                                // consumer for data from the ncid server
                                ncidConsumerThread = new Thread(new ThreadStart(ncidConsumer));
                                ncidConsumerThread.Start();
                            }
                            // Reached whenever Connect and GetStream did not throw.
                            SetConnectState(enumConnectState.ncidConnected);
                        }
                        catch (Exception ex)
                        {
                            // Any failure from Connect or GetStream closes and clears the client,
                            // so CloseNcidConnection and ncidExitMenuItem_Click find no client to
                            // close.
                            Helper.LogException(ex);
                            ncidClient.Close();
                            ncidClient = null;
                            SetConnectState(enumConnectState.ncidDisconnected);
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(ncidConnectMonitor);
                    Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Leave OpenNcidConnection. State = " + connectState.ToString());
                }
            }
        }

        delegate void CloseNcidDelegate();
        /// <summary>
        /// Tears the link down on the UI thread, marshalling other callers through Invoke. It wakes
        /// and stops the reader, closes the stream and the client, shows ncidDisconnected, and then
        /// completes the queue so the consumer ends after the lines still queued. With nothing open
        /// it only clears ncidServer and sets the state.
        /// </summary>
        private void CloseNcidConnection()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new CloseNcidDelegate(CloseNcidConnection));
            }
            else
            {
                try
                {
                    // Monitor is reentrant, so OpenNcidConnection and ncidConnectMenuItem_Click,
                    // which call this while holding the same lock on the same thread, do not block
                    // here.
                    Monitor.Enter(ncidConnectMonitor);
                    Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Enter CloseNcidConnection.");

                    using (WaitCursor.Show())
                    {
                        // Cleared here; OpenNcidConnection sets it again from the settings or from
                        // FindNcidServer.
                        ncidServer = String.Empty;

                        // wait for reader thread exit
                        if (ncidReaderThread != null && ncidReaderThread.IsAlive)
                        {
                            // readClose plus a Set lets the reader leave its loop at its next
                            // wait. Join waits at most 100 ms, and the field is cleared whether or
                            // not the thread has ended.
                            readClose = true;
                            readCompleted.Set();
                            ncidReaderThread.Join(100);
                            ncidReaderThread = null;
                        }

                        if (ncidStream != null)
                        {
                            // Closing the stream ends any pending BeginRead. readCallBack swallows
                            // the resulting IOException or ObjectDisposedException and still sets
                            // readCompleted.
                            ncidStream.Close();
                            ncidStream.Dispose();
                            ncidStream = null;
                        }

                        if (ncidClient != null)
                        {
                            ncidClient.Close();
                            ncidClient = null;
                        }

                        // Set before the queue is completed, so the status shows the disconnect
                        // while the consumer may still be parsing the remaining lines.
                        SetConnectState(enumConnectState.ncidDisconnected);

                        if (ncidQueue != null)
                        {
                            // After CompleteAdding, Take still hands out the lines already queued
                            // and then throws InvalidOperationException, which ncidConsumer treats
                            // as its end. A reader that tries to add afterwards gets the same
                            // exception, which its general catch logs.
                            ncidQueue.CompleteAdding();
                        }
                    }
                }
                finally
                {
                    Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "Leave CloseNcidConnection.");
                    Monitor.Exit(ncidConnectMonitor);
                }
            }
            // Runs on every call, including on a thread that only forwarded the work through
            // Invoke.
            Thread.Sleep(1);
        }

        /// <summary>
        /// Ends the pending read and always sets readCompleted, even on error, so the reader thread
        /// never waits forever. A read of zero bytes, the end of the stream, sets readClose. Errors
        /// of a read on a closed stream are swallowed.
        /// </summary>
        private void readCallBack(IAsyncResult result)
        {
            try
            {
                if (ncidStream != null && ncidStream.EndRead(result) == 0)
                {
                    readClose = true;
                }
            }
            catch (System.IO.IOException)
            {
                // Previous Read Error
            }
            catch (System.ObjectDisposedException)
            { // Previous Read Error
            }
            readCompleted.Set();
        }

        /// <summary>
        /// Reader thread body. It reads ncidStream one byte per BeginRead, waits on readCompleted
        /// after each read, and splits the bytes into lines at LF. Each byte becomes the character
        /// with the same code point, so byte 0xE9 gives U+00E9; multi-byte UTF-8 sequences are not
        /// decoded.
        /// </summary>
        private void ReadNcidDataStream()
        {
            String strData = String.Empty;
            // Only bytes[0] is used; each read asks for one byte.
            Byte[] bytes = new Byte[2];

            // Reset drops a Set left over from an earlier close. readClose is cleared so that an
            // earlier close request does not end this run at once.
            readCompleted.Reset();
            readClose = false;
            try
            {
                IAsyncResult result = ncidStream.BeginRead(bytes, 0, 1, new AsyncCallback(readCallBack), ncidStream);
                readCompleted.WaitOne();
                // A read that returns zero bytes at end of stream sets readClose, which ends the
                // loop.
                while (result.IsCompleted)
                {
                    Byte chr = bytes[0];

                    String ch = Char.ConvertFromUtf32(chr);
                    // Printable characters extend the current line. Control characters are
                    // dropped, except LF, which ends a non-empty line. Example: '200 X' followed
                    // by CR LF queues '200 X' with the CR dropped, while a bare LF on an empty
                    // buffer queues nothing.
                    if (!Char.IsControl(ch[0]))
                    {
                        strData += ch;
                    }
                    else
                    {
                        if (chr == 0xA && strData.Length > 0)
                        {
                            // queue
                            if (ncidQueue != null)
                            {
                                ncidQueue.Add(strData);
                            }
                            strData = String.Empty;
                        }
                    }

                    // Next one-byte read. A zero-byte read at the end of the stream sets readClose
                    // in the callback, and so does CloseNcidConnection.
                    result = ncidStream.BeginRead(bytes, 0, 1, new AsyncCallback(readCallBack), ncidStream);
                    readCompleted.WaitOne();

                    if (readClose)
                    {
                        break;
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // ObjectDisposedException means the stream was closed under the reader, which is
                // the usual end after CloseNcidConnection. It is traced only with the dump switch
                // and skips the exit trace below.
                if (TraceDumpSwitch.TraceInfo)
                {
                    Trace.WriteLine("Network connection closed.");
                }
                return;
            }
            catch (System.IO.IOException E)
            {
                Helper.LogException(E);
            }
            catch (Exception E)
            {
                Helper.LogException(E);
            }
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "NCID Reader exites.");
        }

        /// <summary>
        /// Returns true when calls on this line may be handled. An empty LineNumberFilter passes
        /// every line; otherwise the line must equal one ';'-separated entry exactly. Entries are
        /// not trimmed: with '1;2' the line '2' passes and '3' fails, and with '1; 2' the line '2'
        /// fails because the entry is ' 2'.
        /// </summary>
        private Boolean IsFilterdLine(String number)
        {
            String NumberList = Settings.Default.LineNumberFilter.Trim();
            if (NumberList.Length == 0)
            { // no filter set
                return true;
            }

            String[] NumberFilters = NumberList.Split(';');
            foreach (String NumberFilter in NumberFilters)
            {
                if (number == NumberFilter)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Consumer thread body. It takes lines from ncidQueue in arrival order and parses each on
        /// this thread; the UI work inside ParseNcidLine goes through formsContext, SetConnectState
        /// or AppendText. Take blocks while the queue is empty.
        /// </summary>
        private void ncidConsumer()
        {
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "NCID Consumer started.");
            while (ncidQueue != null && !ncidQueue.IsCompleted)
            {
                try
                {
                    if (ncidQueue != null)
                    {
                        String response = ncidQueue.Take();
                        ParseNcidLine(response);
                    }
                }
                catch (InvalidOperationException)
                {
                    // InvalidOperationException from Take means the queue was completed and is
                    // empty; the thread waits 1 s and ends.
                    Thread.Sleep (1000);
                    break;
                }
            }
            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "NCID Consumer exites.");
        }

        /// <summary>
        /// Classifies one server line by the first regex that matches, in this order: announce, end
        /// of log, MSG, LOG comment, call record, CIDINFO, END. Anything else is traced and
        /// dropped. Every other branch that does not return early appends strMessage plus CR LF to
        /// the text box, so an END line adds an empty line.
        /// </summary>
        private void ParseNcidLine(String line)
        {
            String strMessage = String.Empty;
            line = line.Trim();
            if (line.Length == 0)
            {
                return;
            }

            Trace.WriteLineIf(NcidMessagesSwitch.TraceInfo, "ncid message: " + line);

            // ncid answer OK
            if (announceRegex.IsMatch(line))
            {
                // Announce line: the whole line becomes the tray text and call status through the
                // lastcall state, and its message part is appended to the text box.
                Match match = announceRegex.Match(line);
                String message = match.Groups["message"].ToString();
                strMessage = message;
                if (message.Length > 60)
                {
                    message = message.Substring(0, 60) + "...";
                }
                String version = match.Groups["version"].ToString();
                SetConnectState(enumConnectState.lastcall, line);
                Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose, "Announce processed.");
            }
            else if (endlogRegex.IsMatch(line))
            {
                // '300' line: its text is appended as it is.
                Match match = endlogRegex.Match(line);
                String message = match.Groups["message"].ToString();
                strMessage = message;
                if (message.Length > 60)
                {
                    message = message.Substring(0, 60) + "...";
                }
                Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose, "End of call processed.");
            }
            else if (messageRegex.IsMatch(line))
            {
                Match match = messageRegex.Match(line);
                String message = match.Groups["message"].ToString();
                // MSG and MSGLOG text is shown with a '!!! ' prefix, and LOG comments with '### '.
                strMessage = "!!! " + message.Trim();
                Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose, "MSG processed.");
            }
            else if (commentRegex.IsMatch(line))
            {
                Match match = commentRegex.Match(line);
                String message = match.Groups["message"].ToString();
                strMessage = "### " + message.Trim();
                Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose, "LOG processed.");
            }
            // message from ascii cid receiver
            else if (cidLogRegexMDY.IsMatch(line))
            {
                // Call records: CID, OUT, HUP or BLK, each optionally with LOG. The MDY regex only
                // gates the branch; the match that is used is picked by the CIDFormat setting. For
                // DATE*0102YYYY*, MDY reads month 1 and day 2, and DMY reads day 1 and month 2.
                Match match;
                if (Settings.Default.CIDFormat == "DMY")
                {
                    match = cidLogRegexDMY.Match(line);
                }
                else
                {
                    match = cidLogRegexMDY.Match(line);
                }
                // logging is true for the LOG forms such as CIDLOG. Those lines are stored and
                // shown but open no info window and send no mail.
                Boolean logging = match.Groups["log"].Success;
                String type = match.Groups["type"].ToString().ToUpper();
                String ncidLine = match.Groups["line"].ToString().Trim();
                Int32 y = Int32.Parse(match.Groups["year"].ToString());
                Int32 m = Int32.Parse(match.Groups["month"].ToString());
                Int32 d = Int32.Parse(match.Groups["day"].ToString());
                Int32 H = Int32.Parse(match.Groups["hour"].ToString());
                Int32 M = Int32.Parse(match.Groups["minute"].ToString());

                DateTime dt;
                // Values are checked before DateTime is built, because the constructor throws on
                // values such as month 13 or hour 24. Such a line is shown as a DATE format error
                // and is not stored.
                if (Helper.IsValidDate(y, m, d) && Helper.IsValidTime(H, M))
                {
                    dt = new DateTime(y, m, d, H, M, 0);
                }
                else
                {
                    AppendText("DATE format error " + line + "\r\n");
                    return;
                }
                String number = match.Groups["number"].ToString().Trim();
                String message = match.Groups["message"].ToString().Trim();
                // A message or name equal to the Ncid_NoMsg or Ncid_NoName setting, loaded in
                // Main_Load, becomes empty.
                if (message == ncidNoMsg)
                {
                    message = String.Empty;
                }
                String name = match.Groups["name"].ToString().Trim();
                if (name == ncidNoName)
                {
                    name = String.Empty;
                }

                ncidLine = ncidLine.Trim();
                // Calls on lines rejected by LineNumberFilter are neither stored nor shown.
                if (!IsFilterdLine(ncidLine))
                {
                    return;
                }

                // The number is rewritten through PhoneNumber before the lookup and the store, so
                // the row, the display and the mail all use the same form.
                PhoneNumber NewPhoneNumber = new PhoneNumber(number);
                number = NewPhoneNumber.ToString();

                // A phonebook name is filled in only when the server sent none.
                PhoneBookEntry reverse = Lookup(number);
                if ((name.Length == 0) && reverse.IsValid)
                {
                    name = reverse.Name;
                }

                // Only OUT is stored as outbound 'O'; CID, HUP and BLK all become 'I'.
                Char ch = (type == "OUT") ? 'O' : 'I'; /* outbound? */

                // STORE to database
                database.StoreDB(dt, number, ncidLine, ch, message, name);

                // LineNumberFormat 1 replaces the line with its phonebook name and 2 appends the
                // name after it. Any other value, or a line with no phonebook entry, leaves the
                // line as it is. This runs after the store, so the database keeps the raw line.
                Byte Ln = Settings.Default.LineNumberFormat;
                switch (Ln)
                {
                    case 1:
                    case 2:
                        PhoneBookEntry LineEntry = Lookup(ncidLine);
                        if (LineEntry != PhoneBookEntry.Empty)
                        {
                            if (Ln == 1)
                            {
                                ncidLine = LineEntry.Name;
                            }
                            else
                            {
                                ncidLine += " " + LineEntry.Name;
                            }
                        }
                        break;
                }

                // A line of '' or '0' is left out of the display; any other line is shown in
                // brackets.
                if (ncidLine.Length == 0 || ncidLine == "0")
                {
                    strMessage = dt.ToString("g") + " " + ch + " " + number + " " + name;
                }
                else
                {
                    strMessage = dt.ToString("g") + " " + ch + " " + "[" + ncidLine + "] " + number + " " + name;
                }

                // 60 characters plus '...' make at most 63 characters for the tray text and the
                // call status.
                String strSystemTitle = dt.ToString("g") + " " + ch + " " + number + " " + name;
                if (strSystemTitle.Length > 60)
                    strSystemTitle = strSystemTitle.Substring(0, 60) + "...";
                SetConnectState(enumConnectState.lastcall, strSystemTitle);

                // Only live inbound CID lines open the info window and send mail; OUT, HUP, BLK
                // and all LOG forms do not.
                if ((type == "CID") && !logging) // only inbound at the call-monitor
                {
                    // Alarm, if one, call info - should occur only once per call.,
                    if (ncidLine.Length == 0 || ncidLine == "0")
                    {
                        FormInfo.SetStatus(ncid_Net.CALLFROM + Environment.NewLine + number + " " + name, number, reverse.PictureBytes);
                    }
                    else
                    {
                        FormInfo.SetStatus(ncid_Net.CALLFROM + Environment.NewLine + number + " " + name + Environment.NewLine + ncid_Net.LINE + " " + ncidLine, number, reverse.PictureBytes);
                    }

                    // Call Notification (email)
                    String strSubject = ncid_Net.CALLFROM + " " + number + " " + name;
                    String strBodyMessage = dt.ToLongDateString() + " " + dt.ToShortTimeString() + Environment.NewLine +
                    ncid_Net.CALLFROM + " " + number + " " + name + Environment.NewLine + ncid_Net.LINE + " " + ncidLine;

                    // SendMail itself checks the SMTP setting and the tray menu check.
                    SendMail(strSubject, strBodyMessage);
                }
                Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose, "CID processed.");
            }
            else if (cidInfoRegex.IsMatch(line))
            {
                // CIDINFO: a ring with a number shows the incoming-call balloon and an empty
                // number shows the hang-up balloon; both name the line.
                Match match = cidInfoRegex.Match(line);
                try
                {
                    String ncidLine = match.Groups["line"].ToString();
                    String number = match.Groups["number"].ToString();

                    // The balloon is a window: it runs on the form's thread, since Mono's is never
                    // painted on the consumer thread, which has no message loop.
                    formsContext.Post(delegate
                    {
                        if (number.Length > 0)
                        {
                            notifyIcon.ShowBalloonTip(balloonTime, ncid_Net.IncomingCall, ncid_Net.LINE + " " + ncidLine, ToolTipIcon.None);
                        }
                        else
                        {
                            notifyIcon.ShowBalloonTip(balloonTime, ncid_Net.HANGUP, ncid_Net.LINE + " " + ncidLine, ToolTipIcon.None);
                        }
                    }, null);
                }
                catch (Exception e)
                {
                    Trace.WriteLineIf(NcidMessagesSwitch.TraceError, "CIDINFO error: " + e.Message);
                    Helper.LogException(e);
                    return;
                }
                Trace.WriteLineIf(NcidMessagesSwitch.TraceVerbose, "CIDINFO processed.");
            }
            else if (endofcallRegex.IsMatch(line))
            {
                // END lines are only traced, then fall through to append an empty line.
                Trace.WriteLineIf(NcidMessagesSwitch.TraceWarning, "END message: " + line);
            }
            else
            {
                // Unknown lines are traced, and nothing is appended.
                Trace.WriteLineIf(NcidMessagesSwitch.TraceWarning, "NCID unknown message: " + line);
                return;
            }
            // Every branch that gets here shows its text through AppendText, which marshals to the
            // UI thread.
            strMessage += "\r\n"; // add cr
            AppendText(strMessage);
        }
    }
}
