// Stand-in for SQL Server Compact (System.Data.SqlServerCe), whose engine runs on Windows only.
// It hands the work on to SQLite through Mono.Data.Sqlite and keeps only the members that
// ncid.Net calls. The SQL is taken as SQL Server Compact takes it, and values and errors come
// back as that engine gives them.
namespace System.Data.SqlServerCe
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.SqlTypes;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using Mono.Data.Sqlite;

    public enum RepairOption
    {
        DeleteCorruptedRows,
        RecoverCorruptedRows,
        RecoverAllPossibleRows,
        RecoverAllOrFail
    }

    public enum VerifyOption
    {
        Default,
        Enhanced
    }

    public class SqlCeException : DbException
    {
        /// <summary>
        /// SQL Server Compact's code for a row whose key is already stored.
        /// </summary>
        public const int DuplicateKey = 25016;

        public SqlCeException(String message, Int32 nativeError, Exception inner = null)
            : base(message, inner)
        {
            NativeError = nativeError;
        }

        public Int32 NativeError { get; private set; }

        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                // Every SQLite constraint error, whether a duplicate key or not, comes out here as
                // 25016, and other SQLite errors keep SQLite's own code; SQL Server Compact gives
                // its own number for each kind of error.
                throw new SqlCeException(e.Message, e.ErrorCode == SQLiteErrorCode.Constraint ? DuplicateKey : (Int32)e.ErrorCode, e);
            }
        }

        internal static void Run(Action action)
        {
            Run<Object>(() => { action(); return null; });
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;
        internal readonly String FileName;
        readonly List<SqlCeDataReader> readers = new List<SqlCeDataReader>();

        public SqlCeConnection(String connectionString)
        {
            FileName = DataSource(connectionString);
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = FileName;
            // SQL Server Compact opens only an existing file; CreateDatabase makes it.
            builder.FailIfMissing = true;
            Sqlite = new SqliteConnection(builder.ToString());
        }

        /// <summary>
        /// The file of a connection string such as Data Source="C:\data\ncid.sdf".
        /// </summary>
        internal static String DataSource(String connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            return (String)builder["Data Source"];
        }

        public ConnectionState State
        {
            get { return Sqlite.State; }
        }

        public void Open()
        {
            SqlCeException.Run(() => Sqlite.Open());
        }

        /// <summary>
        /// Readers left open are closed first, as SQLite keeps a file open while a statement is.
        /// </summary>
        public void Close()
        {
            foreach (SqlCeDataReader reader in readers)
            {
                reader.Close();
            }
            readers.Clear();
            Sqlite.Close();
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(SqlCeException.Run(() => Sqlite.BeginTransaction()));
        }

        internal SqlCeDataReader Track(SqlCeDataReader reader)
        {
            readers.Add(reader);
            return reader;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class SqlCeTransaction
    {
        internal readonly SqliteTransaction transaction;

        internal SqlCeTransaction(SqliteTransaction transaction)
        {
            this.transaction = transaction;
        }

        public void Commit()
        {
            SqlCeException.Run(() => transaction.Commit());
        }

        public void Rollback()
        {
            SqlCeException.Run(() => transaction.Rollback());
        }
    }

    public class SqlCeParameter
    {
        public SqlCeParameter(String parameterName, Object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public String ParameterName { get; set; }

        public Object Value { get; set; }
    }

    public class SqlCeParameterCollection : IEnumerable<SqlCeParameter>
    {
        readonly List<SqlCeParameter> parameters = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            parameters.Add(parameter);
            return parameter;
        }

        public SqlCeParameter Add(String parameterName, SqlDbType type, Int32 size)
        {
            // The type and size are dropped in this stub, and the parameter's value starts as
            // null; SQL Server Compact keeps both on the parameter it creates.
            return Add(new SqlCeParameter(parameterName, null));
        }

        public SqlCeParameter AddWithValue(String parameterName, Object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }

        public void Clear()
        {
            parameters.Clear();
        }

        public IEnumerator<SqlCeParameter> GetEnumerator()
        {
            return parameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        static readonly Regex insertWithoutInto = new Regex(@"^\s*insert\s+(?!into\b)", RegexOptions.IgnoreCase);
        static readonly Regex deleteWithoutFrom = new Regex(@"^\s*delete\s+(?!from\b)", RegexOptions.IgnoreCase);
        static readonly Regex top = new Regex(@"\btop\s*\(\s*(?'rows'\d+)\s*\)", RegexOptions.IgnoreCase);

        readonly String commandText;
        readonly SqlCeConnection connection;
        readonly SqlCeTransaction transaction;

        public SqlCeCommand(String commandText, SqlCeConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
            Parameters = new SqlCeParameterCollection();
        }

        public SqlCeCommand(String commandText, SqlCeConnection connection, SqlCeTransaction transaction)
            : this(commandText, connection)
        {
            this.transaction = transaction;
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        /// <summary>
        /// SQL Server Compact's dialect in SQLite's: "INSERT CALL" gains INTO, "delete REVERSE"
        /// gains FROM, and TOP(n) becomes LIMIT n.
        /// </summary>
        internal static String Translate(String sql)
        {
            sql = insertWithoutInto.Replace(sql, "INSERT INTO ");
            sql = deleteWithoutFrom.Replace(sql, "DELETE FROM ");
            Match match = top.Match(sql);
            if (match.Success)
            {
                sql = top.Replace(sql, String.Empty) + " LIMIT " + match.Groups["rows"].Value;
            }
            return sql;
        }

        SqliteCommand Create()
        {
            SqliteCommand command = new SqliteCommand(Translate(commandText), connection.Sqlite, transaction == null ? null : transaction.transaction);
            foreach (SqlCeParameter parameter in Parameters)
            {
                String name = parameter.ParameterName.StartsWith("@") ? parameter.ParameterName : "@" + parameter.ParameterName;
                Object value = parameter.Value ?? DBNull.Value;
                // nchar(1) columns take a char as text.
                if (value is Char)
                {
                    value = value.ToString();
                }
                command.Parameters.Add(new SqliteParameter(name, value));
            }
            return command;
        }

        public Int32 ExecuteNonQuery()
        {
            return SqlCeException.Run(() => Create().ExecuteNonQuery());
        }

        /// <summary>
        /// SQLite counts in Int64 and gives datetime aggregates such as MAX(CALLTIME) as text;
        /// SQL Server Compact gives Int32 and DateTime.
        /// </summary>
        public Object ExecuteScalar()
        {
            Object value = SqlCeException.Run(() => Create().ExecuteScalar());
            DateTime time;
            if (value is Int64 && (Int64)value >= Int32.MinValue && (Int64)value <= Int32.MaxValue)
            {
                return (Int32)(Int64)value;
            }
            if (value is String && DateTime.TryParseExact((String)value, SqlCeDataReader.DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return time;
            }
            return value ?? DBNull.Value;
        }

        public SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            return connection.Track(new SqlCeDataReader(SqlCeException.Run(() => Create().ExecuteReader(behavior))));
        }

        /// <summary>
        /// Nothing is released here; the SqliteCommand that each Execute call builds is not
        /// disposed by this method, whereas SQL Server Compact's Dispose frees the command's
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SqlCeDataReader
    {
        /// <summary>
        /// The forms in which SQLite stores a DateTime parameter.
        /// </summary>
        internal static readonly String[] DateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy-MM-dd" };

        readonly SqliteDataReader reader;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public Int32 FieldCount
        {
            get { return reader.FieldCount; }
        }

        public Boolean Read()
        {
            return SqlCeException.Run(() => reader.Read());
        }

        public String GetName(Int32 ordinal)
        {
            return reader.GetName(ordinal);
        }

        public Type GetFieldType(Int32 ordinal)
        {
            return reader.GetFieldType(ordinal);
        }

        public String GetString(Int32 ordinal)
        {
            return reader.GetString(ordinal);
        }

        public DateTime GetDateTime(Int32 ordinal)
        {
            return reader.GetDateTime(ordinal);
        }

        public Int32 GetInt32(Int32 ordinal)
        {
            return reader.GetInt32(ordinal);
        }

        public SqlBinary GetSqlBinary(Int32 ordinal)
        {
            return new SqlBinary((Byte[])reader.GetValue(ordinal));
        }

        public Object GetValue(Int32 ordinal)
        {
            return reader.GetValue(ordinal);
        }

        public Boolean IsDBNull(Int32 ordinal)
        {
            return reader.IsDBNull(ordinal);
        }

        public void Close()
        {
            reader.Close();
        }
    }

    public class SqlCeEngine : IDisposable
    {
        readonly String fileName;

        public SqlCeEngine(String connectionString)
        {
            fileName = SqlCeConnection.DataSource(connectionString);
        }

        public void CreateDatabase()
        {
            if (File.Exists(fileName))
            {
                throw new SqlCeException("The database file already exists: " + fileName, 25114);
            }
            SqlCeException.Run(() => Execute(fileName, "VACUUM"));
        }

        /// <summary>
        /// Rewrites the file without its free pages, in place or into the destination's file.
        /// </summary>
        public void Compact(String destinationConnectionString)
        {
            String destination = String.IsNullOrEmpty(destinationConnectionString) ? fileName : SqlCeConnection.DataSource(destinationConnectionString);
            if (Path.GetFullPath(destination) == Path.GetFullPath(fileName))
            {
                Shrink();
            }
            else
            {
                SqlCeException.Run(() => Execute(fileName, "VACUUM INTO @destination", destination));
            }
        }

        public void Shrink()
        {
            SqlCeException.Run(() => Execute(fileName, "VACUUM"));
        }

        /// <summary>
        /// Rebuilds the file from the rows that SQLite can read and puts the new file in place
        /// of the old one, or at the destination when another file is named.
        /// </summary>
        public void Repair(String destinationConnectionString, RepairOption option)
        {
            // The option is ignored in this stub, and every repair is one VACUUM INTO; SQL Server
            // Compact decides by the option whether corrupted rows are deleted or recovered, or
            // whether the repair fails.
            String destination = String.IsNullOrEmpty(destinationConnectionString) ? fileName : SqlCeConnection.DataSource(destinationConnectionString);
            String rebuilt = fileName + ".repair";
            File.Delete(rebuilt);
            SqlCeException.Run(() => Execute(fileName, "VACUUM INTO @destination", rebuilt));
            File.Copy(rebuilt, destination, true);
            File.Delete(rebuilt);
        }

        public Boolean Verify(VerifyOption option)
        {
            String check = option == VerifyOption.Enhanced ? "PRAGMA integrity_check" : "PRAGMA quick_check";
            return "ok" == (String)SqlCeException.Run(() => Execute(fileName, check));
        }

        /// <summary>
        /// SQLite has one file format, so a file never needs an upgrade.
        /// </summary>
        public void Upgrade()
        {
        }

        static Object Execute(String fileName, String sql, String destination = null)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = fileName;
            using (SqliteConnection connection = new SqliteConnection(builder.ToString()))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                if (destination != null)
                {
                    command.Parameters.Add(new SqliteParameter("@destination", destination));
                }
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Empty in this stub, as no connection is held between calls; each engine method opens and
        /// closes its own SQLite connection through Execute.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
