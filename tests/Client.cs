using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ncid.Net.PhoneNumbers;

namespace ncid.Net.Tests
{
    /// <summary>
    /// The main window joined as Main_Load joins it, on a database of its own in a folder of its
    /// own, with the settings at their defaults.
    /// </summary>
    sealed class Client : IDisposable
    {
        public readonly FormMain Form;
        public readonly string Folder;
        public readonly string Database;

        public Client()
        {
            Form = Ui.Run(() =>
            {
                FormMain form = new FormMain();
                IntPtr handle = form.Handle;
                return form;
            });
            foreach (SettingsProperty property in Settings.Default.Properties)
                Settings.Default[property.Name] = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)property.DefaultValue);
            Settings.Default.LogDirectory = Folder = Path.Combine(Path.GetTempPath(), "ncid-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Dialling("", "0", "", "", "");

            Database = Path.Combine(Folder, "ncid.sdf");
            Ui.SetField(Form, "ncidNoName", Settings.Default.Ncid_NoName);
            Ui.SetField(Form, "ncidNoMsg", Settings.Default.Ncid_NoMsg);
            Ui.SetField(Form, "dbFilename", Database);
            Ui.Call(Form, "CreateDB");
            Ui.SetField(Form, "database", new NcidDatabase(Form.BuildConnectionString()));
            Ui.Run(() => FormInfo.ConnectString = Form.BuildConnectionString());
            Ui.Call(Form, "LoadReverse");
        }

        public NcidDatabase Db
        {
            get { return Ui.Field<NcidDatabase>(Form, "database"); }
        }

        public string Log
        {
            get { return Ui.Run(() => Ui.Field<TextBox>(Form, "tbox").Text); }
        }

        public static void Dialling(string intl, string country, string areaPrefix, string area, string local)
        {
            PhoneNumber.IntlPrefix = intl;
            PhoneNumber.CountryCode = country;
            PhoneNumber.AreaPrefix = areaPrefix;
            PhoneNumber.AreaCode = area;
            PhoneNumber.LocalPrefix = local;
        }

        /// <summary>
        /// A line as the server sends it, handled on the form's thread.
        /// </summary>
        public void Receive(string line)
        {
            Ui.Call(Form, "ParseNcidLine", line);
        }

        /// <summary>
        /// A line as the server sends it, handled on a thread of its own, as the consumer thread
        /// handles it.
        /// </summary>
        public void ReceiveOnConsumerThread(string line)
        {
            MethodInfo parse = typeof(FormMain).GetMethod("ParseNcidLine", BindingFlags.NonPublic | BindingFlags.Instance);
            Task.Run(() => parse.Invoke(Form, new object[] { line })).Wait();
        }

        public List<object[]> Rows(string sql)
        {
            return Query(Database, sql);
        }

        /// <summary>
        /// The rows that a query gives, read through the program's own database classes.
        /// </summary>
        public static List<object[]> Query(string file, string sql)
        {
            List<object[]> rows = new List<object[]>();
            SqlCeConnection connection = new SqlCeConnection("Data Source=\"" + file + "\"");
            connection.Open();
            SqlCeDataReader reader = new SqlCeCommand(sql, connection).ExecuteReader(CommandBehavior.Default);
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                    row[i] = reader.GetValue(i);
                rows.Add(row);
            }
            connection.Close();
            return rows;
        }

        public string Calls()
        {
            List<string> calls = new List<string>();
            foreach (object[] row in Rows("select CALLTIME, LINE, NUMBER, INOUT, MESSAGE, NAME from CALL order by CALLTIME"))
                calls.Add(((DateTime)row[0]).ToString("yyyy-MM-dd HH:mm") + " " + string.Join("|", row.Skip(1).Select(Convert.ToString)));
            return string.Join("\n", calls);
        }

        /// <summary>
        /// A listener on this machine for the program to connect to, as the server or a mail
        /// server.
        /// </summary>
        public static TcpListener Listen(int port = 0)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            return listener;
        }

        /// <summary>
        /// Closes the windows that the test opened. The main window is only disconnected: Mono
        /// may still paint a disposed one.
        /// </summary>
        public void Dispose()
        {
            Ui.Run(() =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
                    form.Close();
            });
            Ui.Call(Form, "CloseNcidConnection");
        }
    }
}
