using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace ncid.Net.Tests
{
    public class MainWindowTests
    {
        static string ConnectionState(Client client)
        {
            return Ui.Run(() => Ui.Field<ToolStripStatusLabel>(client.Form, "sbConnectionState").Text);
        }

        [Fact]
        public void ConnectMenuConnectsAndALostServerShowsDisconnected()
        {
            using (Client client = new Client())
            {
                TcpListener server = Client.Listen();
                Settings.Default.Port = ((IPEndPoint)server.LocalEndpoint).Port;

                Ui.Click(client.Form, "ncidConnectMenuItem_Click");
                server.AcceptTcpClient().Close();
                Assert.Equal("Connected to 127.0.0.1", ConnectionState(client));

                server.Stop();
                Ui.Click(client.Form, "ncidConnectMenuItem_Click");
                Ui.Run(() => Ui.Call(client.Form, "FormMain_Paint", client.Form, new PaintEventArgs(Graphics.FromImage(new Bitmap(1, 1)), Rectangle.Empty)));
                Assert.Equal("Disconnected", ConnectionState(client));
            }
        }

        [Fact]
        public void SaveWritesTheLogText()
        {
            using (Client client = new Client())
            {
                client.Receive("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*Ann*");
                string file = Path.Combine(client.Folder, "log.txt");

                Ui.Click(client.Form, "ncidSaveMenuItem_Click", Ui.FileDialog(file));

                Assert.Equal(client.Log, File.ReadAllText(file));
                Assert.Contains("5550100 Ann", File.ReadAllText(file));
            }
        }
    }
}
