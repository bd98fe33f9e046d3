/*
 * Stores received calls in a SQL Server Compact database and keeps a REVERSE table that maps phone
 * numbers to names and optional pictures. Each public method opens its own connection from the
 * connection string, runs parameterized SQL, and closes the connection in a finally block, so no
 * connection stays open between calls. SqlCeException errors are caught and shown in a message
 * box, traced, logged or ignored, and are not rethrown. StoreDB compares each call against a
 * cached last-call time, which is loaded once from application settings and refreshed from the
 * CALL table when the setting is stale. SQL text and parameter values are traced only when the SQL
 * trace switch is at verbose level.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using ncid.Net.PhoneNumbers;

namespace ncid.Net
{
    class NcidDatabase
    {
        /// <summary>
        /// Used only to format the call time in trace output, so seconds never appear in the trace
        /// even though the stored value keeps them.
        /// </summary>
        private const string ftime = "yyyy-MM-dd HH:mm";

        private string connectString;
        public string ConnectString {
            get { return connectString; }
            set { connectString = value; }
	    }
		
	    /// <summary>
	    /// DateTime.MinValue means "not loaded yet"; the LastCallTime getter loads the real value
	    /// on first read.
	    /// </summary>
	    private DateTime lastCallTime = DateTime.MinValue; 
        /// <summary>
        /// The first read takes the saved setting, and if that is more than an hour old it asks the
        /// database for MAX(CALLTIME) through the setter, which also writes the value back to the
        /// settings. If the CALL table is empty the query returns MinValue, so the next read runs
        /// the lookup again.
        /// </summary>
        private DateTime LastCallTime {
            get {
                if (lastCallTime == DateTime.MinValue) {
	                lastCallTime = Settings.Default.LastCall;
	                // Example: a saved value two hours before now gives TotalHours of 2, which is
	                // greater than 1, so the database is queried.
	                if ((DateTime.Now - lastCallTime).TotalHours > 1) {
		                LastCallTime = GetLastCallTime();
		           	}
                 }	
                 return lastCallTime;
            }
            set { 
                lastCallTime = value;
                Settings.Default.LastCall = lastCallTime;
            }
        }

        CultureInfo culture = CultureInfo.CurrentCulture;
        /// <summary>
        /// The invariant culture keeps the traced date text the same whatever the user's locale is.
        /// </summary>
        CultureInfo cultinv = CultureInfo.InvariantCulture;

        TraceSwitch NcidMessagesSwitch = new TraceSwitch("NcidMessagesSwitch", "Trace ncid messages", "0");
        /// <summary>
        /// A default level of "0" turns tracing off unless the application configuration sets a
        /// higher level.
        /// </summary>
        TraceSwitch SqlMessagesSwitch = new TraceSwitch("SqlMessagesSwitch", "Trace SQL messages", "0");
        TraceSwitch TraceDumpSwitch  = new TraceSwitch("EnableTraceDump", "Enable Trace Dump", "0");
		
	    public NcidDatabase(string ConnectString) {
		    connectString = ConnectString;
	    }

        /// <summary>
        /// Collects the distinct LINE values, trimmed and joined with ';', then splits them into an
        /// array. If there are no rows, or an error occurs, the joined string stays empty and Split
        /// returns a one-element array holding an empty string.
        /// </summary>
        public string[] GetAllLines()
        {
            SqlCeConnection conn = null;
            String sql = "select distinct LINE from call order by LINE";
            string lines = String.Empty;
	        try
	        {
		        conn = new SqlCeConnection(connectString);
		        conn.Open();
		        using (SqlCeCommand command = new SqlCeCommand(sql, conn))
		        {		
			        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + sql);
			        // Sequential access is enough here because only column 0 is read, once per
			        // row.
			        SqlCeDataReader rdr = command.ExecuteReader(CommandBehavior.SequentialAccess);
			        while (rdr.Read())
			        {
                        string s = rdr.GetString(0);
                        if (lines.Length > 0)
                            lines += ";";
                        lines += s.Trim();
                    }
		        }	
	        }
	        catch (SqlCeException sce) 
	        {
                MessageBox.Show(sce.Message, ncid_Net.MSG_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ncid_Net.MSG_DB_ERROR + " " + sce.Message);
                Helper.LogException(sce);
            }
	        catch (Exception e)
	        {
		        Helper.LogException(e);
	        }
	        finally
	        {
		        if (conn != null) conn.Close();
	        }
            // Example: rows "1 " and "2" become "1;2", which returns {"1", "2"}.
            return lines.Split(';');
        }

        /// <summary>
        /// Removes the REVERSE row whose number matches exactly. An empty number returns before any
        /// database work.
        /// </summary>
        public void DeleteReverse(string number)
        {
            if (number.Length == 0)
                return;
            SqlCeConnection conn = new SqlCeConnection(connectString);
	        string sql;
	        sql = "delete REVERSE where NUMBER = @number";		
	        try
	        {
		        conn.Open();
		        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + sql);
		        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@number = " + number);
		        using (SqlCeCommand command = new SqlCeCommand(sql, conn))
		        {
			        command.Parameters.Add(new SqlCeParameter("number", number));
			        command.ExecuteNonQuery();
		        }
	        }
	        catch (SqlCeException sce)
	        {
                MessageBox.Show(sce.Message, ncid_Net.MSG_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ncid_Net.MSG_DB_ERROR + " " + sce.Message);
            }
	        finally
	        {
		        conn.Close();
	        }
        }

        /// <summary>
        /// Returns the latest CALLTIME, or MinValue when the table is empty (the scalar is DBNull)
        /// or when the query raises a SqlCeException.
        /// </summary>
        DateTime GetLastCallTime()
        {
            DateTime dt = DateTime.MinValue;
            SqlCeConnection conn = new SqlCeConnection(connectString);
	
	        String sql = "select MAX(CALLTIME) FROM CALL";
	        try
	        {
		        conn.Open();
		        using (SqlCeCommand command = new SqlCeCommand(sql, conn))
		        {
			        Object result = command.ExecuteScalar();
			        if (result != System.DBNull.Value) {
				        dt = (DateTime)result;
			        }
		        }
	        }
	        catch (SqlCeException ) {}
	        finally
	        {
		        conn.Close();
	        }
            return dt;
        }

	
	    /// <summary>
	    /// Works as an upsert: it first updates the name of an existing row and inserts a new row
	    /// only when no row matched. It returns true when either statement changed a row. It
	    /// returns false without touching the database when the number or the name is empty, and
	    /// also returns false on a database error.
	    /// </summary>
	    public bool StoreReverse(string number, string name) {
		    if (number.Length == 0) return false;
		    if (name.Length == 0) return false;
		    bool status = false;
		    SqlCeConnection conn = new SqlCeConnection(connectString);
	        try {
                int rows = -1;
		        conn.Open();
		        var sql = "update REVERSE set NAME = @name where NUMBER = @number";		
		        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + sql);
		        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@number = " + number);
		        if (name.Length > 0) 
			        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@name   = " + name);
                using (SqlCeCommand command = new SqlCeCommand(sql, conn))
		        {
			        command.Parameters.Add(new SqlCeParameter("number", number));
			        command.Parameters.Add(new SqlCeParameter("name", name));
			        rows = command.ExecuteNonQuery();
                }
		        // ExecuteNonQuery reports the number of rows the update matched, so 0 means the
		        // number is not in REVERSE yet.
		        if (rows != 0) { // update 
			        status = true;
		        } else {
			        sql = "insert REVERSE (NUMBER, NAME) VALUES(@number,@name)";
			        Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + sql);
			        using (SqlCeCommand command = new SqlCeCommand(sql, conn))
			        {
				        command.Parameters.Add(new SqlCeParameter("number", number));
				        command.Parameters.Add(new SqlCeParameter("name", name));
				        rows = command.ExecuteNonQuery();
                        status = rows > 0;
                    }
		        }
	        }
	        catch (SqlCeException sce) {
                MessageBox.Show(sce.Message, ncid_Net.MSG_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ncid_Net.MSG_DB_ERROR + " " + sce.Message);
            }
	        finally
	        {
		        conn.Close();
	        }
            return status;
        }


        /// <summary>
        /// Encodes the image as PNG bytes and passes them to the byte-array overload. A null image
        /// leaves any stored picture as it is, while a null byte array clears it.
        /// </summary>
        public void StoreReversePicture(string number, Image picture) {
            if (number.Length == 0) return;
            MemoryStream ms = new MemoryStream();
            if (picture != null) {
                picture.Save(ms, ImageFormat.Png);
                StoreReversePicture(number, ms.ToArray());
            }
        }

        /// <summary>
        /// The picture is written only after the name was stored successfully, because the picture
        /// overload can update a row but cannot create one.
        /// </summary>
        public void StoreReverse(PhoneBookEntry entry) {
            if (StoreReverse(entry.Number, entry.Name) && entry.HasPicture) {
                StoreReversePicture(entry.Number, entry.PictureBytes);
            }
		}
		
        /// <summary>
        /// Only updates an existing REVERSE row, so a number with no row gets no picture. A null
        /// array sets PICTURE to NULL.
        /// </summary>
        public void StoreReversePicture(string number, byte[] picture)
        {
            if (number.Length == 0)
                return;
            SqlCeConnection conn = new SqlCeConnection(connectString);
            string sql;
            if (picture == null)
                sql = "update REVERSE set PICTURE = NULL where NUMBER = @number";
            else
                sql = "update REVERSE set PICTURE = @picture where NUMBER = @number";
            try
            {
                conn.Open();
                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + sql);
                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@number = " + number);
                using (SqlCeCommand command = new SqlCeCommand(sql, conn))
                {
                    command.Parameters.Add(new SqlCeParameter("number", number));
                    if (picture != null)
                        command.Parameters.Add("picture", SqlDbType.Image, picture.Length).Value = picture;
                    command.ExecuteNonQuery();
                }
            }
            catch (SqlCeException sce)
            {
                MessageBox.Show(sce.Message, ncid_Net.MSG_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ncid_Net.MSG_DB_ERROR + " " + sce.Message);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Sets the name on every CALL row whose number matches a pattern. Each '*' becomes the SQL
        /// LIKE wildcard '%', so "555*" becomes "555%" and matches every number that starts with
        /// 555.
        /// </summary>
        public void UpdateCalls(string number, string name)
        {
            if (number.Length == 0)
                return;
            // This local switch hides the field of the same name and is created without the "0"
            // default level.
            TraceSwitch SqlMessagesSwitch = new TraceSwitch("SqlMessagesSwitch", "Trace SQL messages");
            SqlCeConnection conn = new SqlCeConnection(connectString);
            number = number.Replace('*', '%');
            string sql;
            sql = "update CALL set NAME = @name where NUMBER LIKE @number";
            try
            {
                conn.Open();
                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL: " + sql);
                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@number = " + number);
                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@name   = " + name);
                using (SqlCeCommand command = new SqlCeCommand(sql, conn))
                {
                    command.Parameters.Add(new SqlCeParameter("number", number));
                    command.Parameters.Add(new SqlCeParameter("name", name));
                    command.ExecuteNonQuery();
                }
            }
            catch (SqlCeException sce)
            {
                MessageBox.Show(sce.Message, ncid_Net.MSG_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ncid_Net.MSG_DB_ERROR + " " + sce.Message);
            }
            finally
            {
                conn.Close();
            }
        }

        public void StoreDB(DateTime dt, string number, string line, char inout, string message, string name, bool imported = false)
        {
            // Calls from the server at or before the cached last-call time are dropped before any
            // database work, so old calls replayed on reconnect are not inserted again. Imported
            // calls are all stored; duplicate-key errors from the insert below are ignored.
            if (!imported && dt <= LastCallTime) return;
            // Caps the length, for example a 40-character number keeps only its first 32
            // characters. The line is capped at 32 characters, and the message and name at 64.
            if (number.Length > 32) number = number.Substring(0, 32);
            if (line.Length > 32) line = line.Substring(0, 32);
            // Only 'O' or 'o' is kept as outgoing and stored as 'O'. Any other character, such as
            // 'x', becomes 'I'.
            if (inout.ToString().ToUpper() != "O")
                inout = 'I';
            else
                inout = 'O';
            if (message.Length > 64) message = message.Substring(0, 64);
            if (name.Length > 64) name = name.Substring(0, 64);
            SqlCeConnection conn = null;
            try {
                conn = new SqlCeConnection(connectString);
                conn.Open();
                var sql = "INSERT CALL (CALLTIME, LINE, NUMBER, INOUT, MESSAGE, NAME) VALUES(@date,@line,@number,@inout,@msg,@name)";
                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "SQL     = " + sql);
                Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@date   = " + dt.ToString(ftime, cultinv));
			    if (line.Length > 0) {
				    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@line   = " + line);
			    } else {
				    // An empty line is stored as "0". This runs whether or not tracing is on,
				    // because only the trace call depends on the switch.
				    line = "0";
			    }
			    if (number.Length > 0) 
				    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@number = " + number);
			    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@inout  = " + inout);
			    if (message.Length > 0) 
				    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@msg    = " + message);
			    if (name.Length > 0) 
				    Trace.WriteLineIf(SqlMessagesSwitch.TraceVerbose, "@name   = " + name);

                using (SqlCeCommand command = new SqlCeCommand(sql, conn)) {
                    command.Parameters.Add(new SqlCeParameter("date", dt));
                    command.Parameters.Add(new SqlCeParameter("line", line));
                    command.Parameters.Add(new SqlCeParameter("number", number));
                    command.Parameters.Add(new SqlCeParameter("inout", inout));
                    command.Parameters.Add(new SqlCeParameter("msg", message));
                    command.Parameters.Add(new SqlCeParameter("name", name));
                    // Runs the insert; the returned scalar is not used.
                    command.ExecuteScalar();
                }
            }
            catch (SqlCeException sce) {
                // ignore duplicate inserts 
                if (sce.NativeError == 25016) {  //The key of an attempted inserted row with a duplicate index already matches an existing row.
				    return;
			    }
                // Any SqlCeException other than the duplicate-key error is logged and the call is
                // lost without notice to the caller.
                Helper.LogException(sce);
            }
            catch (Exception e) {
                Helper.LogException(e);
            }
            finally {
                if (conn != null) conn.Close();
            }
	    }
	
    }
}
