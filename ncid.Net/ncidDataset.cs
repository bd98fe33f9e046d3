using System;
using System.Data;
using System.Data.SqlServerCe;

namespace ncid.Net
{
    /// <summary>
    /// The calls and the phone book that Database > View shows, laid out as CreateDB makes the
    /// tables CALL and REVERSE.
    /// </summary>
    public class ncidDataset : DataSet
    {
        public ncidDataset()
        {
            this.CALL = new DataTable("CALL");
            this.CALL.Columns.Add("CALLTIME", typeof(DateTime));
            this.CALL.Columns.Add("LINE", typeof(string));
            this.CALL.Columns.Add("NUMBER", typeof(string));
            this.CALL.Columns.Add("INOUT", typeof(string));
            this.CALL.Columns.Add("MESSAGE", typeof(string));
            this.CALL.Columns.Add("NAME", typeof(string));
            this.CALL.PrimaryKey = new DataColumn[] { this.CALL.Columns["CALLTIME"], this.CALL.Columns["LINE"], this.CALL.Columns["NUMBER"] };
            this.Tables.Add(this.CALL);

            this.REVERSE = new DataTable("REVERSE");
            this.REVERSE.Columns.Add("NUMBER", typeof(string));
            this.REVERSE.Columns.Add("NAME", typeof(string));
            this.REVERSE.Columns.Add("PICTURE", typeof(byte[]));
            this.Tables.Add(this.REVERSE);
        }

        public DataTable CALL { get; private set; }

        public DataTable REVERSE { get; private set; }
    }
}

namespace ncid.Net.ncidDatasetTableAdapters
{
    /// <summary>
    /// Fills one table of ncidDataset from the database and writes its changes back.
    /// </summary>
    public abstract class TableAdapter
    {
        private readonly string tableName;
        private readonly string[] keyColumns;

        protected TableAdapter(string tableName, params string[] keyColumns)
        {
            this.tableName = tableName;
            this.keyColumns = keyColumns;
        }

        public SqlCeConnection Connection { get; set; }

        /// <summary>
        /// False lets several fills add up in one table.
        /// </summary>
        public bool ClearBeforeFill { get; set; }

        /// <summary>
        /// Loads the rows that the condition selects; where the table has a key, a row that is
        /// already in it with the same key is replaced.
        /// </summary>
        protected void FillWhere(DataTable dataTable, string condition, params SqlCeParameter[] parameters)
        {
            if (this.ClearBeforeFill)
                dataTable.Clear();

            string columns = string.Empty;
            foreach (DataColumn column in dataTable.Columns)
                columns += (columns.Length > 0 ? ", " : string.Empty) + column.ColumnName;

            this.Connection.Open();
            try
            {
                using (SqlCeCommand command = new SqlCeCommand("select " + columns + " from " + this.tableName + condition, this.Connection))
                {
                    foreach (SqlCeParameter parameter in parameters)
                        command.Parameters.Add(parameter);
                    SqlCeDataReader reader = command.ExecuteReader(CommandBehavior.Default);
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        for (int i = 0; i < values.Length; i++)
                            values[i] = reader.GetValue(i);
                        dataTable.LoadDataRow(values, LoadOption.OverwriteChanges);
                    }
                    reader.Close();
                }
            }
            finally
            {
                this.Connection.Close();
            }
        }

        /// <summary>
        /// Inserts the added rows, updates the changed and deletes the deleted ones, each found by
        /// its original key, then accepts the changes. Returns the number of rows written.
        /// </summary>
        protected int UpdateTable(DataTable dataTable)
        {
            string keys = string.Empty;
            foreach (string key in this.keyColumns)
                keys += (keys.Length > 0 ? " and " : string.Empty) + key + " = @key" + key;
            string names = string.Empty;
            string values = string.Empty;
            string assignments = string.Empty;
            foreach (DataColumn column in dataTable.Columns)
            {
                string separator = names.Length > 0 ? ", " : string.Empty;
                names += separator + column.ColumnName;
                values += separator + "@" + column.ColumnName;
                assignments += separator + column.ColumnName + " = @" + column.ColumnName;
            }

            int rows = 0;
            this.Connection.Open();
            try
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    string sql;
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                            // The grid's empty new row has no key yet and is no entry.
                            if (Array.Exists(this.keyColumns, key => row.IsNull(key)))
                                continue;
                            sql = "insert into " + this.tableName + " (" + names + ") values (" + values + ")";
                            break;
                        case DataRowState.Modified:
                            sql = "update " + this.tableName + " set " + assignments + " where " + keys;
                            break;
                        case DataRowState.Deleted:
                            sql = "delete from " + this.tableName + " where " + keys;
                            break;
                        default:
                            continue;
                    }
                    using (SqlCeCommand command = new SqlCeCommand(sql, this.Connection))
                    {
                        if (row.RowState != DataRowState.Deleted)
                            foreach (DataColumn column in dataTable.Columns)
                                command.Parameters.AddWithValue(column.ColumnName, row[column]);
                        if (row.RowState != DataRowState.Added)
                            foreach (string key in this.keyColumns)
                                command.Parameters.AddWithValue("key" + key, row[key, DataRowVersion.Original]);
                        rows += command.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                this.Connection.Close();
            }
            dataTable.AcceptChanges();
            return rows;
        }
    }

    /// <summary>
    /// The call list, newest first. io is "I", "O" or "IO": a fill keeps the calls whose INOUT
    /// is one of its letters.
    /// </summary>
    public class CALLTableAdapter : TableAdapter
    {
        private const string newestFirst = " order by CALLTIME desc";

        public CALLTableAdapter()
            : base("CALL", "CALLTIME", "LINE", "NUMBER")
        {
        }

        public void Fill(DataTable dataTable)
        {
            this.FillWhere(dataTable, newestFirst);
        }

        public void FillByIO(DataTable dataTable, string io)
        {
            this.FillWhere(dataTable, " where INOUT in (@in, @out)" + newestFirst, In(io), Out(io));
        }

        public void FillByNumber(DataTable dataTable, string number, string io)
        {
            this.FillWhere(dataTable, " where NUMBER = @number and INOUT in (@in, @out)" + newestFirst, new SqlCeParameter("number", number), In(io), Out(io));
        }

        public void FillByLine(DataTable dataTable, string line, string io)
        {
            this.FillWhere(dataTable, " where LINE = @line and INOUT in (@in, @out)" + newestFirst, new SqlCeParameter("line", line), In(io), Out(io));
        }

        public int Update(ncidDataset dataSet)
        {
            return this.UpdateTable(dataSet.CALL);
        }

        private static SqlCeParameter In(string io)
        {
            return new SqlCeParameter("in", io.Contains("I") ? "I" : string.Empty);
        }

        private static SqlCeParameter Out(string io)
        {
            return new SqlCeParameter("out", io.Contains("O") ? "O" : string.Empty);
        }
    }

    /// <summary>
    /// The phone book, by number.
    /// </summary>
    public class REVERSETableAdapter : TableAdapter
    {
        public REVERSETableAdapter()
            : base("REVERSE", "NUMBER")
        {
        }

        public void Fill(DataTable dataTable)
        {
            this.FillWhere(dataTable, " order by NUMBER");
        }

        public int Update(ncidDataset dataSet)
        {
            return this.UpdateTable(dataSet.REVERSE);
        }
    }
}
