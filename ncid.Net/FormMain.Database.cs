/*
 * Creates, upgrades and reads the SQL Server Compact file with the CALL table of calls and the
 * REVERSE table of number patterns, names and pictures. CreateDB builds an empty file, grants file
 * access and creates both tables. Main_Load runs UpdateDB on an existing file: it detects older
 * layouts and alters them inside one transaction after making a .bak copy. LoadReverse refills the
 * in-memory reverseLookup from REVERSE. Each method opens its own connection from
 * BuildConnectionString, and CreateDB and LoadReverse hold databaseMonitor, the lock the database
 * menu handlers also take.
 */
namespace ncid.Net
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlServerCe;
    using System.Diagnostics;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading;
    using System.Windows.Forms;
    using ncid.Net.PhoneNumbers;

    partial class FormMain
    {
        /// <summary>
        /// Wraps dbFilename in quotes so a path with spaces stays one value. The result reflects
        /// dbFilename at the time of the call, so Main_Load sets the full path before the first
        /// use.
        /// </summary>
        public String BuildConnectionString()
        {
            return "Data Source=\"" + dbFilename + "\"";
        }

        /// <summary>
        /// Adds one Allow rule for account to the file's access list. Every failure, including a
        /// missing file, is logged or swallowed, so callers always go on.
        /// </summary>
        public static void AddFileSecurity(String fileName, IdentityReference account, FileSystemRights rights)
        {
            try
            {
                FileSecurity fSecurity = File.GetAccessControl(fileName, AccessControlSections.Access);
                fSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, AccessControlType.Allow));
                File.SetAccessControl(fileName, fSecurity);
            }
            catch (ArgumentException e) { Helper.LogException(e); }
            catch (IOException e) { Helper.LogException(e); }
            catch (System.Runtime.InteropServices.SEHException e) { Helper.LogException(e); }
            catch (UnauthorizedAccessException e) { Helper.LogException(e); }
            catch (SystemException e) { Helper.LogException(e); }
            catch { }
        }

        /// <summary>
        /// Creates the database file, widens its access rights and creates the two tables, all
        /// under databaseMonitor and the wait cursor.
        /// </summary>
        private void CreateDB()
        {
            using (WaitCursor.Show())
            {
                try
                {
                    Monitor.Enter(databaseMonitor);

                    SqlCeEngine dbEngine = null;
                    // CreateDatabase fails when the file already exists. That SqlCeException is
                    // logged, and the access rules and table creation below still run against the
                    // existing file.
                    try
                    {
                        dbEngine = new SqlCeEngine(BuildConnectionString());
                        dbEngine.CreateDatabase();
                        dbEngine.Dispose();

                        // Waits 1 s after creating the file before the access rules are set and
                        // the file is opened.
                        Thread.Sleep(1000);
                    }
                    catch (SqlCeException E)
                    {
                        Helper.LogException(E);
                    }

                    // WorldSid is the Everyone group. Every user gets read, write and append on
                    // the data and its attributes, plus reading permissions, but not delete or
                    // permission changes.
                    SecurityIdentifier identity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                    AddFileSecurity(dbFilename, identity, FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData |
                        FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ReadAttributes |
                        FileSystemRights.WriteAttributes | FileSystemRights.ReadPermissions);
                    // The account's SID is known on Windows only (Mono throws NotImplementedException
                    // for it); like a failed rule, a missing one never stops creation of the database.
                    try
                    {
                        AddFileSecurity(dbFilename, WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl);
                    }
                    catch (NotImplementedException E)
                    {
                        Helper.LogException(E);
                    }

                    // CALL is keyed by (CALLTIME, LINE, NUMBER), so one number can be stored only
                    // once per line and minute, since ParseNcidLine sets seconds to 0. REVERSE is
                    // keyed by NUMBER alone.
                    SqlCeConnection dbConnection = new SqlCeConnection(BuildConnectionString());
                    try
                    {
                        dbConnection.Open();
                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: CREATE TABLE CALL(CALLTIME datetime NOT NULL,LINE nvarchar(32) NOT NULL, NUMBER nvarchar(32) NOT NULL, INOUT nchar(1) NOT NULL DEFAULT 'I', MESSAGE nvarchar(64) NULL, NAME nvarchar(64) NULL, CONSTRAINT pkCall PRIMARY KEY (CALLTIME, LINE, NUMBER))");
                        SqlCeCommand sqlCreate = new SqlCeCommand(@"CREATE TABLE CALL(CALLTIME datetime NOT NULL,LINE nvarchar(32) NOT NULL, NUMBER nvarchar(32) NOT NULL, INOUT nchar(1) NOT NULL DEFAULT 'I', MESSAGE nvarchar(64) NULL, NAME nvarchar(64) NULL, CONSTRAINT pkCall PRIMARY KEY (CALLTIME, LINE, NUMBER))", dbConnection);
                        try
                        {
                            // A failure here is logged by the catch below, and the REVERSE
                            // statement is then not run.
                            sqlCreate.ExecuteNonQuery();
                        }
                        finally
                        {
                            if (sqlCreate != null)
                            {
                                sqlCreate.Dispose();
                            }
                        }

                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: CREATE TABLE REVERSE(NUMBER nvarchar(32) NOT NULL, NAME nvarchar(64) NOT NULL, PICTURE image NULL,CONSTRAINT pkReverse PRIMARY KEY(NUMBER))");
                        SqlCeCommand sqlCreate1 = new SqlCeCommand(@"CREATE TABLE REVERSE(NUMBER nvarchar(32) NOT NULL, NAME nvarchar(64) NOT NULL, PICTURE image NULL,CONSTRAINT pkReverse PRIMARY KEY(NUMBER))", dbConnection);
                        try
                        {
                            // Creates REVERSE with an optional PICTURE blob, which LoadReverse
                            // copies into PictureBytes.
                            sqlCreate1.ExecuteNonQuery();
                        }
                        finally
                        {
                            if (sqlCreate1 != null)
                            {
                                sqlCreate1.Dispose();
                            }
                        }
                    }
                    catch (SqlCeException E)
                    {
                        Helper.LogException(E);
                    }
                    finally
                    {
                        // The connection is closed on every path before the monitor is released.
                        dbConnection.Close();
                    }
                }
                finally
                {
                    Monitor.Exit(databaseMonitor);
                }
            }
        }

        /// <summary>
        /// Detects old schemas and updates them in place after a .bak copy. It returns false only
        /// when an ALTER fails and the transaction was rolled back. Refusing the update prompt
        /// calls Application.Exit and returns true with the file left as it is, as does a file that
        /// cannot be opened.
        /// </summary>
        private Boolean UpdateDB()
        {
            // bUpdatePhoneBook means CALL needs the LINE and INOUT changes, and bUpdateReverse
            // means REVERSE needs PICTURE. bVersionBackup is set once the engine-upgrade path has
            // asked the user and made its own backup, so the later prompt is skipped.
            Boolean bUpdatePhoneBook = false;
            Boolean bUpdateReverse = false;
            Boolean bVersionBackup = false;
            SqlCeConnection dbConnection = null;
            SqlCeEngine engine = null;
            using (WaitCursor.Show())
            try
            {
                // check for old database version and his content (to update if wrong)
                // find old database version without line and inout column at call and no or more column the reverse
                String strSQL = @"select TOP(1) * FROM CALL";
                // TOP(1) is enough, because only the column count and types of the result are
                // read, never a row.
                try
                {
                    dbConnection = new SqlCeConnection(BuildConnectionString());
                    try
                    {
                        dbConnection.Open();
                    }
                    catch (SqlCeException E)
                    {
                        // For native error 25138 the file is copied to '.v35.bak', upgraded in
                        // place with SqlCeEngine.Upgrade and opened again. Any other open error is
                        // rethrown to the outer catch, which shows it and exits.
                        if (E.NativeError == 25138)
                        {// table need update
                            if (DialogResult.No == MessageBox.Show(ncid_Net.UpdateDBInfo, "ncid.Net", MessageBoxButtons.YesNo))
                            {
                                Application.Exit();
                                return true;
                            }
                            bVersionBackup = true;
                            String bakFile;
                            bakFile = dbFilename + ".v35.bak";
                            File.Copy(dbFilename, bakFile, true);
                            engine = new SqlCeEngine(BuildConnectionString());
                            engine.Upgrade();
                            engine.Dispose();
                            Thread.Sleep(1000);
                            engine = null;
                            dbConnection.Open();
                        }
                        else
                        {
                            throw;
                        }
                    }

                    SqlCeCommand sqlSelect = new SqlCeCommand(strSQL, dbConnection);
                    try
                    {
                        SqlCeDataReader reader = sqlSelect.ExecuteReader(CommandBehavior.SequentialAccess);
                        try
                        {
                            // Six columns is the current CALL layout. Fewer means a missing LINE
                            // or INOUT column, and an Int32 column at ordinal 2 also marks the old
                            // layout.
                            if (reader.FieldCount < 6)
                            { // no INOUT and/or no LINE column at CALL Table
                                bUpdatePhoneBook = true;
                            }

                            if (typeof(int) == reader.GetFieldType(2))
                            {
                                bUpdatePhoneBook = true;
                            }
                        }
                        catch (SqlCeException exInside)
                        {
                            Trace.WriteLineIf(SqlMessagesSwitch.TraceError, "SQL Error : " + exInside.Message);
                        }
                        reader.Close();
                    }
                    finally
                    {
                        if (sqlSelect != null)
                        {
                            sqlSelect.Dispose();
                        }
                    }
                }
                catch (SqlCeException ex)
                {
                    Helper.LogException(ex);
                    MessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.Exit();
                    return true;
                }
                catch (Exception ex)
                {
                    // This branch shows the error and calls Application.Exit but does not return,
                    // so the REVERSE check below still runs.
                    Helper.LogException(ex);
                    MessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.Exit();
                }

                strSQL = @"select TOP(1) * FROM REVERSE";
                try
                {
                    SqlCeCommand sqlSelect = new SqlCeCommand(strSQL, dbConnection);
                    try
                    {
                        SqlCeDataReader reader = sqlSelect.ExecuteReader(CommandBehavior.SequentialAccess);
                        try
                        {
                            // A REVERSE result with two columns lacks PICTURE.
                            if (reader.FieldCount == 2)
                            { // no picture column at reverse Table
                                bUpdateReverse = true;
                            }
                        }
                        catch (SqlCeException exInside)
                        {
                            Trace.WriteLineIf(SqlMessagesSwitch.TraceError, "SQL Error : " + exInside.Message);
                        }
                        reader.Close();
                    }
                    finally
                    {
                        if (sqlSelect != null)
                        {
                            sqlSelect.Dispose();
                        }
                    }
                }
                catch (SqlCeException E)
                {
                    // A REVERSE check that fails is only logged; the CALL update can still go
                    // ahead.
                    Helper.LogException(E);
                }
                if (bUpdatePhoneBook || bUpdateReverse)
                {
                    // The prompt is skipped when the 25138 path already asked. Answering No exits
                    // the application and leaves the file unchanged.
                    if (!bVersionBackup && DialogResult.No == MessageBox.Show(ncid_Net.UpdateDBInfo, "ncid.Net", MessageBoxButtons.YesNo))
                    {
                        Application.Exit();
                        return true;
                    }

                    // make backup
                    {
                        String bakFile;
                        // '.bak' is overwritten on each update. Main_Load imports from it when the
                        // update below fails.
                        bakFile = dbFilename + ".bak";
                        File.Copy(dbFilename, bakFile, true);
                    }

                    // Modify Tables
                    SqlCeTransaction sqlTransaction = dbConnection.BeginTransaction();
                    {
                        // LINE as text instead of integer, INOUT for the call direction.
                        String[] ModifyCmd = new String[2] {@"ALTER TABLE CALL ALTER COLUMN LINE nvarchar(32) NOT NULL", // IMPORTANT - before pkCall change
                                                 @"ALTER TABLE CALL ADD COLUMN INOUT nchar(1) NOT NULL DEFAULT 'I'"};
                        // Every statement runs inside sqlTransaction, and a failing step rolls
                        // back everything done so far and returns false. Main_Load answers false
                        // by deleting the file, creating a new one and importing '.bak'.
                        if (bUpdatePhoneBook)
                        {
                            // do NOT change order!
                            // drop pkCall 
                            using (SqlCeCommand sqlModify = new SqlCeCommand(@"ALTER TABLE CALL DROP CONSTRAINT pkCall", dbConnection, sqlTransaction))
                            {
                                try
                                {
                                    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL     = " + @"ALTER TABLE CALL DROP CONSTRAINT pkCall");
                                    sqlModify.ExecuteNonQuery();
                                }
                                catch (SqlCeException E)
                                {
                                    Trace.WriteLineIf(SqlMessagesSwitch.TraceError, "SQL Error : " + E.Message);
                                    sqlTransaction.Rollback();
                                    return false;
                                }
                            }
                            // change and add fields
                            foreach (String sql in ModifyCmd)
                            {
                                using (SqlCeCommand sqlModify = new SqlCeCommand(sql, dbConnection, sqlTransaction))
                                {
                                    try
                                    {
                                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL     = " + sql);
                                        sqlModify.ExecuteNonQuery();
                                    }
                                    catch (SqlCeException E)
                                    {
                                        Trace.WriteLineIf(SqlMessagesSwitch.TraceError, "SQL Error : " + E.Message);
                                        sqlTransaction.Rollback();
                                        return false;
                                    }
                                }
                            }
                            // add pkCall with 3 field as primary key
                            using (SqlCeCommand sqlModify = new SqlCeCommand(@"ALTER TABLE CALL ADD CONSTRAINT pkCall PRIMARY KEY (CALLTIME, NUMBER, LINE)", dbConnection, sqlTransaction))
                            {
                                try
                                {
                                    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL     = " + @"ALTER TABLE CALL ADD CONSTRAINT pkCall PRIMARY KEY (CALLTIME, NUMBER, LINE)");
                                    sqlModify.ExecuteNonQuery();
                                }
                                catch (SqlCeException E)
                                {
                                    Trace.WriteLineIf(SqlMessagesSwitch.TraceError, "SQL Error : " + E.Message);
                                    sqlTransaction.Rollback();
                                    return false;
                                }
                            }
                        }

                        // The REVERSE change shares the transaction, so with both flags set a
                        // failure here also undoes the CALL changes.
                        if (bUpdateReverse)
                        {
                            // change and add fields
                            using (SqlCeCommand sqlModify = new SqlCeCommand(@"ALTER TABLE REVERSE ADD COLUMN PICTURE image NULL", dbConnection, sqlTransaction))
                            {
                                try
                                {
                                    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL     = " + @"ALTER TABLE REVERSE ADD COLUMN PICTURE image NULL");
                                    sqlModify.ExecuteNonQuery();
                                }
                                catch (SqlCeException E)
                                {
                                    Trace.WriteLineIf(SqlMessagesSwitch.TraceError, "SQL Error : " + E.Message);
                                    sqlTransaction.Rollback();
                                    return false;
                                }
                            }
                        }
                        // Committed only after every statement succeeded.
                        sqlTransaction.Commit();
                    }
                }
            }
            finally
            {
                // The connection is closed on all paths, including the early returns and the
                // rollbacks.
                if (dbConnection != null)
                    dbConnection.Close();
            }
            return true;
        }

        /// <summary>
        /// Replaces reverseLookup with the REVERSE rows under databaseMonitor. Keys are the NUMBER
        /// values, which Lookup treats as patterns with '*'. PICTURE is copied into PictureBytes
        /// when it is not NULL.
        /// </summary>
        private void LoadReverse()
        {
            SqlCeConnection dbConnection = null;
            // Cleared before the lock is taken and the rows are read, so when the read fails the
            // phonebook stays empty.
            reverseLookup.Clear();
            try
            {
                Monitor.Enter(databaseMonitor);
                String GetAllReverse = @"select  NUMBER, NAME, PICTURE from REVERSE";
                try
                {
                    dbConnection = new SqlCeConnection(BuildConnectionString());
                    dbConnection.Open();
                    using (SqlCeCommand select = new SqlCeCommand(GetAllReverse, dbConnection))
                    {
                        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + GetAllReverse);
                        SqlCeDataReader reader = select.ExecuteReader(CommandBehavior.SequentialAccess);
                        using (WaitCursor.Show())
                        {
                            while (reader.Read())
                            {
                                String number = reader.GetString(0);
                                String name = reader.GetString(1);
                                PhoneBookEntry phonebook = new PhoneBookEntry(name, number);
                                if (!reader.IsDBNull(2))
                                {
                                    System.Data.SqlTypes.SqlBinary blob = reader.GetSqlBinary(2);
                                    phonebook.PictureBytes = blob.Value;
                                }
                                // A key that comes twice keeps the entry of the later row.
                                if (!reverseLookup.ContainsKey(number))
                                {
                                    reverseLookup.Add(number, phonebook);
                                }
                                else
                                {
                                    reverseLookup[number] = phonebook;
                                }
                            }
                        }
                    }
                }
                catch (SqlCeException E)
                {
                    // Error 25016 returns without logging; the finally still closes the connection
                    // and releases the monitor.
                    if (E.NativeError == 25016)
                    {// Missing REVERSE Table
                        return;
                    }
                    Helper.LogException(E);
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
            finally
            {
                if (dbConnection != null)
                {
                    dbConnection.Close();
                }
                Monitor.Exit(databaseMonitor);
            }
        }
    }
}
