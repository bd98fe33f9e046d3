/*
 * Imports call records and phone-book entries into the program's database from delimited text,
 * another SQL Server Compact database, vCard and XML files. Every path ends in calls on the shared
 * database object (StoreReverse, StoreReversePicture, StoreDB), and the XML path also fills the
 * in-memory reverseLookup cache. ImportDatabase and ImportXML hold databaseMonitor while they keep
 * a connection to the program's own database, built by BuildConnectionString, open. Each import
 * shows a wait cursor, and ImportDatabase also swaps the status bar's call-state panel for a
 * progress bar until it ends.
 */
namespace ncid.Net
{
    using System;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Diagnostics;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using ncid.Net.PhoneNumbers;

    partial class FormMain
    {
        /// <summary>
        /// Imports each named file in turn as a number-to-name list under one wait cursor.
        /// </summary>
        public void ImportCSV(String[] fileNames)
        {
            using (WaitCursor.Show())
            {
                foreach (String filename in fileNames)
                {
                    ImportReverseCsv(filename);
                }
            }
        }

        /// <summary>
        /// Reads one text file line by line and stores each number and name pair as a phone-book
        /// entry. Each line holds a number and a name separated by the list separator of culture.
        /// </summary>
        void ImportReverseCsv(String ReverseFile)
        {
            // A missing file is skipped without any message, and the caller goes on with the next
            // one.
            if (!File.Exists(ReverseFile))
            {
                return;
            }

            String ListDelimiter = culture.TextInfo.ListSeparator;

            // The lazy number group stops at the first separator and the name group takes the
            // rest. With ';' as separator, the line "0123;Smith; Ann" gives the number "0123" and
            // the name "Smith; Ann". A line with no separator does not match and is skipped.
            Regex parser = new Regex("(?'number'.*?)" + ListDelimiter + "(?'name'.*)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            try
            {
                // A FileNotFoundException from a file that vanishes between the File.Exists test
                // and opening it ends this file's import without an error.
                using (StreamReader stream = new StreamReader(ReverseFile))
                using (WaitCursor.Show())
                {
                    String fileline;
                    while ((fileline = stream.ReadLine()) != null)
                    {
                        // Empty lines and lines starting with '#' are passed over.
                        if (fileline.Length > 0 && fileline[0] != '#')
                        {
                            if (parser.IsMatch(fileline))
                            {
                                Match match = parser.Match(fileline);
                                String number = match.Groups["number"].ToString().Trim();
                                String name = match.Groups["name"].ToString().Trim();
                                // Both parts are trimmed first, so lines such as " ;Name" or
                                // "0123; " store nothing.
                                if ((number.Length > 0) && (name.Length > 0))
                                {
                                    database.StoreReverse(number, name);
                                }
                            }
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
            }
        }

        /// <summary>
        /// Copies every CALL row and then every REVERSE row of another SQL Server Compact file into
        /// the program's database, showing progress across both tables. Columns are found by name,
        /// so files that lack some columns still import, with defaults for what is missing.
        /// </summary>
        void ImportDatabase(String filename)
        {
            // The file path is put in quotes inside the connection string.
            String connString = "Data Source=\"" + filename + "\"";
            Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import " + connString);

            SqlCeConnection dbConnection = null;
            using (WaitCursor.Show())
            {
                Int32 RowCount = 0;

                // The progress bar takes the place and width of the call-state panel while the
                // import runs. The outer finally puts the panel back even if an exception escapes
                // or the method returns early.
                progressBar.Width = sbCallState.Width;
                sbCallState.Visible = false;
                progressBar.Visible = true;
                statusBar.Invalidate();
                try
                {
                    try
                    {
                        // import CALL
                        dbConnection = new SqlCeConnection(connString);
                        dbConnection.Open();
                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import CALL");
                        SqlCeCommand SqlSelect = new SqlCeCommand(@"SELECT Count(*) from CALL", dbConnection);
                        // The bar's maximum is the sum of both tables' row counts, and RowCount
                        // runs on across both phases, so the bar fills once for the whole import.
                        // For example, 40 calls and 10 entries give a maximum of 50, and when
                        // every row succeeds, the last REVERSE row sets Value to 50.
                        Int32 calls = (Int32)SqlSelect.ExecuteScalar();
                        SqlSelect.Dispose();
                        SqlSelect = new SqlCeCommand(@"SELECT Count(*) from REVERSE", dbConnection);
                        Int32 reverse = (Int32)SqlSelect.ExecuteScalar();
                        SqlSelect.Dispose();
                        progressBar.Maximum = calls + reverse;

                        // very old databases without INOUT-Column and primary key on call time
                        String GetAllCalls = @"select * from CALL order by CALLTIME, NUMBER, LINE";
                        using (SqlCeCommand select = new SqlCeCommand(GetAllCalls, dbConnection))
                        {
                            Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL import : " + GetAllCalls);
                            // The loop below reads each row's columns in ascending ordinal order,
                            // which is the order SequentialAccess expects.
                            SqlCeDataReader reader = select.ExecuteReader(CommandBehavior.SequentialAccess);
                            using (WaitCursor.Show())
                            {
                                // Cols holds the reader ordinal of each known column, in the slot
                                // order CALLTIME, NUMBER, LINE, INOUT, MESSAGE, NAME, or -1 where
                                // the column is absent. ColType maps each reader ordinal back to a
                                // field code. For LINE (code 1, slot 2) and NUMBER (code 2, slot
                                // 1) the codes differ from the slots, so the switch cases and the
                                // slots must be changed together.
                                Int32[] Cols = new Int32[] { -1, -1, -1, -1, -1, -1 };
                                int FieldCount = reader.FieldCount;
                                Int32[] ColType = new Int32[FieldCount];

                                // Every ordinal starts as -1, the code for a column to skip,
                                // before the header names are checked.
                                for (Int32 n = 0; n < FieldCount; n++)
                                {
                                    ColType[n] = -1;
                                }

                                for (int i = 0; i < FieldCount; i++)
                                {
                                    // Names are upper-cased, so matching ignores the case of the
                                    // stored column names. Columns with any other name keep the
                                    // code -1 and are never read.
                                    String FieldName = reader.GetName(i).ToUpper();
                                    switch (FieldName)
                                    {
                                        case "CALLTIME":
                                            Cols[0] = i;
                                            ColType[i] = 0;
                                            Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import CALLTIME=" + i);
                                            break;
                                        case "LINE":
                                            Cols[2] = i;
                                            ColType[i] = 1;
                                            Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import LINE=" + i);
                                            break;
                                        case "NUMBER":
                                            Cols[1] = i;
                                            ColType[i] = 2;
                                            Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import NUMBER=" + i);
                                            break;
                                        case "INOUT":
                                            Cols[3] = i;
                                            ColType[i] = 3;
                                            Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import INOUT=" + i);
                                            break;
                                        case "MESSAGE":
                                            Cols[4] = i;
                                            ColType[i] = 4;
                                            Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import MESSAGE=" + i);
                                            break;
                                        case "NAME":
                                            Cols[5] = i;
                                            ColType[i] = 5;
                                            Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import NAME=" + i);
                                            break;
                                    }
                                }

                                // Each row starts from defaults: time DateTime.MinValue, empty
                                // number, line, message and name, and inbound direction. Only
                                // columns found in the header overwrite them.
                                while (reader.Read())
                                {
                                    try
                                    {
                                        DateTime CallTime = DateTime.MinValue;
                                        String Number = String.Empty;
                                        String Line = String.Empty;
                                        String InOut = "I"; /* default to inbound */
                                        String Message = String.Empty;
                                        String Name = String.Empty;

                                        // Walking the ordinals from 0 upward, with ColType
                                        // choosing the field, reads each mapped column exactly
                                        // once. The Cols slot named in each case always equals the
                                        // current ordinal i.
                                        for (int i = 0; i < FieldCount; i++)
                                        {
                                            switch (ColType[i])
                                            {
                                                case -1:
                                                    break;

                                                case 0: // CALLTIME
                                                    // CALLTIME and NUMBER are read without a NULL test,
                                                    // unlike INOUT, MESSAGE and NAME below.
                                                    CallTime = reader.GetDateTime(Cols[0]);
                                                    break;

                                                case 1: // LINE
                                                    // LINE may be stored as an integer. It is then
                                                    // turned into its decimal text, so StoreDB always
                                                    // gets a string; for example, 2 becomes "2".
                                                    if (reader.GetFieldType(Cols[2]) == typeof(Int32))
                                                    {
                                                        Line = reader.GetInt32(Cols[2]).ToString();
                                                    }
                                                    else
                                                    {
                                                        Line = reader.GetString(Cols[2]);
                                                    }
                                                    break;

                                                case 2: // NUMBER
                                                    Number = reader.GetString(Cols[1]);
                                                    break;

                                                case 3: // INOUT
                                                    // A NULL here keeps the default value instead of
                                                    // reaching GetString.
                                                    if ((Cols[3] >= 0) && !reader.IsDBNull(Cols[3]))
                                                    {
                                                        InOut = reader.GetString(Cols[3]);
                                                    }
                                                    break;

                                                case 4: // MESSAGE
                                                    if ((Cols[4] >= 0) && !reader.IsDBNull(Cols[4]))
                                                    {
                                                        Message = reader.GetString(Cols[4]);
                                                    }
                                                    break;

                                                case 5: //NAME
                                                    if ((Cols[5] >= 0) && !reader.IsDBNull(Cols[5]))
                                                    {
                                                        Name = reader.GetString(Cols[5]);
                                                    }
                                                    break;
                                            }
                                        }
                                        // Only the first character of the direction is passed, so
                                        // a stored "Out" arrives as 'O'.
                                        database.StoreDB(CallTime, Number, Line, InOut[0], Message, Name, true);
                                        RowCount++;
                                        // The bar advances once per row stored, not per row read.
                                        progressBar.Value = RowCount;
                                        progressBar.Invalidate();
                                    }
                                    catch (SqlCeException SqlE)
                                    {
                                        Helper.LogException(SqlE);
                                    }
                                }
                                reader.Close();
                            }
                        }
                    }
                    catch (SqlCeException SqlE)
                    {
                        Helper.LogException(SqlE);
                    }
                    finally
                    {
                        if (dbConnection != null)
                        {
                            dbConnection.Close();
                        }
                        dbConnection = null;
                    }

                    // import REVERSE
                    SqlCeConnection dbConnectionOut = new SqlCeConnection(BuildConnectionString());
                    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import REVERSE");

                    // The monitor is taken before the try, so the finally's Monitor.Exit only runs
                    // after a successful Enter. The lock is held for the whole REVERSE copy,
                    // including opening the connections.
                    Monitor.Enter(databaseMonitor);
                    try
                    {
                        dbConnection = new SqlCeConnection(connString);
                        dbConnection.Open();
                        dbConnectionOut.Open();
                        String GetAllReverse = @"select * from REVERSE order by NUMBER";
                        String InsertReverse = @"INSERT REVERSE (NUMBER,NAME,PICTURE) VALUES(@number,@name,@picture)";
                        SqlCeCommand SqlInsert = new SqlCeCommand(InsertReverse, dbConnectionOut);
                        SqlCeCommand select = new SqlCeCommand(GetAllReverse, dbConnection);
                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL import : " + GetAllReverse);
                        SqlCeDataReader reader = select.ExecuteReader(CommandBehavior.SequentialAccess);
                        using (WaitCursor.Show())
                        {
                            // Same scheme as the CALL phase: slots 0 to 2 are NUMBER, NAME and
                            // PICTURE, and here the field codes equal the slots.
                            Int32[] Cols = new Int32[] { -1, -1, -1 };
                            int FieldCount = reader.FieldCount;
                            Int32[] ColType = new Int32[FieldCount];

                            for (Int32 n = 0; n < FieldCount; n++)
                            {
                                ColType[n] = -1;
                            }

                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                String FieldName = reader.GetName(i).ToUpper();
                                switch (FieldName)
                                {
                                    case "NUMBER":
                                        Cols[0] = i;
                                        ColType[i] = 0;
                                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import NUMBER=" + i);
                                        break;

                                    case "NAME":
                                        Cols[1] = i;
                                        ColType[i] = 1;
                                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import NAME=" + i);
                                        break;

                                    case "PICTURE":
                                        Cols[2] = i;
                                        ColType[i] = 2;
                                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import PICTURE=" + i);
                                        break;
                                }
                            }

                            while (reader.Read())
                            {
                                // NUMBER and NAME are read without a NULL test. PICTURE may be
                                // NULL or absent, and then stays null.
                                String Number = String.Empty;
                                String Name = String.Empty;
                                byte[] Image = null;

                                for (int i = 0; i < FieldCount; i++)
                                {
                                    switch (ColType[i])
                                    {
                                        case -1:
                                            break;
                                        case 0: // NUMBER
                                            Number = reader.GetString(Cols[0]);
                                            break;
                                        case 1: // NAME
                                            Name = reader.GetString(Cols[1]);
                                            break;
                                        case 2: // PICTURE
                                            if ((Cols[2] >= 0) && !reader.IsDBNull(Cols[2]))
                                            {
                                                // The blob's Value holds the raw picture bytes as
                                                // stored in the source file.
                                                System.Data.SqlTypes.SqlBinary blob = reader.GetSqlBinary(Cols[2]);
                                                Image = blob.Value;
                                            }
                                            break;
                                    }
                                }
                                // The entry is stored first. Its picture follows through
                                // StoreReversePicture only when one was read, keyed by the same
                                // number.
                                database.StoreReverse(Number, Name);
                                if (Image != null)
                                {
                                    database.StoreReversePicture(Number, Image);
                                }

                                // Progress goes on from where the CALL phase stopped.
                                RowCount++;
                                progressBar.Value = RowCount;
                                progressBar.Invalidate();
                            }
                            reader.Close();
                            select.Dispose();
                            SqlInsert.Dispose();
                        }
                    }
                    catch (SqlCeException SqlE)
                    {
                        // On this error the method returns at once without logging. The finally
                        // blocks below still release the monitor, close both connections and
                        // restore the status bar.
                        if (SqlE.NativeError == 25016)
                        { // Missing REVERSE Table
                            return;
                        }
                        Helper.LogException(SqlE);
                    }
                    finally
                    {
                        Monitor.Exit(databaseMonitor);
                        if (dbConnection != null)
                        {
                            dbConnection.Close();
                        }
                        if (dbConnectionOut != null)
                        {
                            dbConnectionOut.Close();
                        }
                        dbConnection = null;
                        dbConnectionOut = null;
                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "DB Import exit.");
                    }
                }
                finally
                {
                    // Runs on every way out of the import, including the early return in the
                    // REVERSE phase.
                    sbCallState.Visible = true;
                    progressBar.Visible = false;
                    statusBar.Invalidate();
                }
            }
        }

        /// <summary>
        /// Imports vCard files, turning each card into one phone-book entry. The entry's name comes
        /// from the vCard_FullName format setting, with {0} the title, {1} the given name and {2}
        /// the family name.
        /// </summary>
        void ImportVcf(String[] filenames)
        {
            using (WaitCursor.Show())
            {
                foreach (String filename in filenames)
                {
                    Thought.vCards.vCard card = new Thought.vCards.vCard(filename);
                    PhoneBookEntry phonebook = new PhoneBookEntry();
                    phonebook.Name = String.Format(Settings.Default.vCard_FullName, card.Title, card.GivenName, card.FamilyName);
                    // Only the first photo is used. A card without photos gives an entry without a
                    // picture.
                    if (card.Photos.Count > 0)
                    {
                        phonebook.PictureBytes = (card.Photos[0]).GetBytes();
                    }
                    // The same entry object is reused for every phone number on the card, so each
                    // number is stored with the same name and picture. Only Number changes between
                    // the StoreReverse calls.
                    foreach (Thought.vCards.vCardPhone p in card.Phones)
                    {
                        // set standard-area-code if anyone is available
                        PhoneNumber number = new PhoneNumber(p.FullNumber);
                        String FullNumber = number.ToString();
                        if (!number.HasAreaCode)
                        {
                            // For example, a number "555123" without area code is stored as
                            // AreaPrefix + AreaCode + "555123", using the configured values.
                            FullNumber = PhoneNumber.AreaPrefix + PhoneNumber.AreaCode + number.ToString();
                        }

                        phonebook.Number = FullNumber;
                        database.StoreReverse(phonebook);
                    }
                }
            }
        }

        /// <summary>
        /// Imports phone-book entries and calls from XML files. Each "entry" element's attributes
        /// become a phone-book entry, each "call" element's attributes become a call record, and
        /// all other elements are passed over. Element and attribute names match in any letter
        /// case.
        /// </summary>
        void ImportXML(String[] filenames)
        {
            String strXML;
            String strElement;
            String strNumber;
            String strName;
            String strLine;
            String strMessage;
            Char cInOut;
            DateTime dtTime;
            PhoneBookEntry reverseCache;
            using (WaitCursor.Show())
            {
                foreach (String filename in filenames)
                {
                    // Names of files that do not exist are skipped without a message.
                    if (File.Exists(filename))
                    {
                        // DTDs are refused, and comments, whitespace and processing instructions
                        // are dropped, so the loop sees only the nodes it acts on.
                        XmlReaderSettings ReaderSettings = new XmlReaderSettings();
                        ReaderSettings.CloseInput = true;
                        ReaderSettings.IgnoreComments = true;
                        ReaderSettings.IgnoreWhitespace = true;
                        ReaderSettings.IgnoreProcessingInstructions = true;
                        ReaderSettings.DtdProcessing = DtdProcessing.Prohibit;

                        // A connection to the program's own database is made and closed for each
                        // file.
                        SqlCeConnection dbConnection = new SqlCeConnection(BuildConnectionString());

                        // When ncid.xsd lies beside the executable, every file is validated
                        // against it; without it, files are read unchecked.
                        String schema = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ncid.xsd");

                        if (File.Exists(schema))
                        {
                            ReaderSettings.Schemas.Add(null, schema);
                            ReaderSettings.ValidationType = ValidationType.Schema;
                        }

                        try
                        {
                            // The lock and the open connection are held for the whole file. The
                            // finally further down closes the connection and then releases the
                            // lock, even when the validation return or an exception leaves early.
                            Monitor.Enter(databaseMonitor);
                            dbConnection.Open();
                            XmlReader xmlreader = XmlReader.Create(filename, ReaderSettings);
                            try
                            {
                                // Moves to the root element before the read loop starts.
                                xmlreader.MoveToContent();
                                using (WaitCursor.Show())
                                {
                                    Boolean Read = true;
                                    while (Read)
                                    {
                                        try
                                        {
                                            // Validation errors surface from Read. The first one
                                            // is shown with its file, line and position, and the
                                            // return ends the whole import, so files after the
                                            // failing one are not read.
                                            Read = xmlreader.Read();
                                        }
                                        catch (System.Xml.Schema.XmlSchemaValidationException e1)
                                        {
                                            strXML = String.Format("Xml Schema Validation Error in {0} at line {1} position {2}: {3}", filename, e1.LineNumber, e1.LinePosition, e1.Message);
                                            Trace.TraceError(strXML);
                                            MessageBox.Show(strXML, "XML Scheme Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            return;
                                        }
                                        switch (xmlreader.NodeType)
                                        {
                                            case XmlNodeType.Element:
                                                {
                                                    strElement = xmlreader.Name.ToLower();
                                                    switch (strElement)
                                                    {
                                                        case "entry":
                                                            {
                                                                PhoneBookEntry entry = new PhoneBookEntry();
                                                                // Each attribute is visited once, and unknown
                                                                // attribute names are ignored.
                                                                if (xmlreader.HasAttributes)
                                                                {
                                                                    while (xmlreader.MoveToNextAttribute())
                                                                    {
                                                                        strXML = xmlreader.Name.ToLower();
                                                                        switch (strXML)
                                                                        {
                                                                            case "number":
                                                                                entry.Number = xmlreader.Value.Trim();
                                                                                break;
                                                                            case "name":
                                                                                entry.Name = xmlreader.Value.Trim();
                                                                                break;
                                                                            case "picture":
                                                                                // A base64 value never decodes to more bytes than it
                                                                                // has characters, so a buffer as long as the text is
                                                                                // always large enough. Array.Resize then trims it to
                                                                                // the count actually decoded; for example, 8
                                                                                // characters decode to at most 6 bytes.
                                                                                Byte[] bytes = new Byte[xmlreader.Value.Length];
                                                                                Array.Resize(ref bytes, xmlreader.ReadContentAsBase64(bytes, 0, bytes.Length));
                                                                                entry.PictureBytes = bytes;
                                                                                break;
                                                                        }
                                                                    }
                                                                }
                                                                // Only entries that pass IsValid are kept. The cache
                                                                // keeps the first entry seen for a number, and later
                                                                // ones do not replace it, while each valid entry is
                                                                // still passed to StoreReverse.
                                                                if (entry.IsValid)
                                                                {
                                                                    if (!reverseLookup.ContainsKey(entry.Number))
                                                                    {
                                                                        reverseLookup.Add(entry.Number, entry);
                                                                    }
                                                                    database.StoreReverse(entry);
                                                                }
                                                                break;
                                                            }
                                                        case "call":
                                                            {
                                                                // Defaults are reset for each call element: inbound
                                                                // direction, and the default DateTime when no
                                                                // datetime attribute is given.
                                                                strNumber = String.Empty;
                                                                strName = String.Empty;
                                                                strLine = String.Empty;
                                                                strMessage = String.Empty;
                                                                cInOut = 'I';
                                                                dtTime = new DateTime();

                                                                if (xmlreader.HasAttributes)
                                                                {
                                                                    while (xmlreader.MoveToNextAttribute())
                                                                    {
                                                                        strXML = xmlreader.Name.ToLower();
                                                                        switch (strXML)
                                                                        {
                                                                            case "datetime":
                                                                                // DateTime.Parse reads the value by the current
                                                                                // culture's rules.
                                                                                dtTime = DateTime.Parse(xmlreader.Value);
                                                                                break;
                                                                            case "number":
                                                                                strNumber = xmlreader.Value.Trim();
                                                                                break;
                                                                            case "line":
                                                                                strLine = xmlreader.Value.Trim();
                                                                                break;
                                                                            case "inout":
                                                                                // Only the upper-cased first character is kept, so
                                                                                // "out" gives 'O'.
                                                                                cInOut = xmlreader.Value.Trim().ToUpper()[0];
                                                                                break;
                                                                            case "name":
                                                                                strName = xmlreader.Value.Trim();
                                                                                break;
                                                                            case "message":
                                                                                strMessage = xmlreader.Value.Trim();
                                                                                break;
                                                                        }
                                                                    }
                                                                }

                                                                // Calls without a number are not stored. A call
                                                                // without a name takes the name Lookup finds for its
                                                                // number.
                                                                if (strNumber.Length > 0)
                                                                {
                                                                    if (strName.Length == 0)
                                                                    {
                                                                        reverseCache = Lookup(strNumber);
                                                                        strName = reverseCache.Name;
                                                                        if (strName.Length > 0)
                                                                        {
                                                                            strName = reverseCache.Name;
                                                                        }
                                                                    }
                                                                    // The call is stored with whatever name was given or
                                                                    // found, which may be empty.
                                                                    database.StoreDB(dtTime, strNumber, strLine, cInOut, strMessage, strName, true);
                                                                }
                                                                break;
                                                            }
                                                    }
                                                    break;
                                                }
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if (xmlreader != null)
                                {
                                    xmlreader.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            dbConnection.Close();
                            Monitor.Exit(databaseMonitor);
                        }
                    }
                }
            }
        }
    }
}
