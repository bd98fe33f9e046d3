/*
 * Drives the main form through its private handlers and fields by reflection, on the message-loop
 * thread that Ui runs, and checks what the status bar, the saved log file and the stored settings
 * show afterwards. Each test opens a Client in a using block, so what it sets up is disposed when
 * the test ends. Dialogs that a handler opens are answered by the callbacks passed to Ui.Click.
 * Ui.Click returns only after the handler has finished, so the checks that follow see its full
 * effect.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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

        /// <summary>
        /// Runs the Paint handler directly with the Graphics of a 1x1 bitmap and an empty
        /// rectangle, so its code runs without waiting for the window to be repainted.
        /// </summary>
        static void Paint(Client client)
        {
            Ui.Run(() => Ui.Call(client.Form, "FormMain_Paint", client.Form, new PaintEventArgs(Graphics.FromImage(new Bitmap(1, 1)), Rectangle.Empty)));
        }

        [Fact]
        public void ConnectMenuConnectsAndALostServerShowsDisconnected()
        {
            using (Client client = new Client())
            {
                TcpListener server = Client.Listen();
                // Pointing Port at the listener is what makes the connect handler reach it.
                Settings.Default.Port = ((IPEndPoint)server.LocalEndpoint).Port;

                Ui.Click(client.Form, "ncidConnectMenuItem_Click");
                // Accepting shows that the handler opened a socket to the configured port, and the
                // status text is already set because Ui.Click waited for the handler.
                TcpClient peer = server.AcceptTcpClient();
                Assert.Equal("Connected to 127.0.0.1", ConnectionState(client));
                peer.Close();
                // The server closing its side ends the reader; the paint handler's watchdog shows it.
                Ui.Until(() => !Ui.Field<Thread>(client.Form, "ncidReaderThread").IsAlive);
                Paint(client);
                Assert.Equal("Disconnected", ConnectionState(client));

                // A failed connect shows at once, with no paint, and leaves no client behind.
                server.Stop();
                // Nothing accepts on the port once the listener is stopped, so this connect fails.
                Ui.Click(client.Form, "ncidConnectMenuItem_Click");
                Assert.Equal("Disconnected", ConnectionState(client));
                Assert.Null(Ui.Field<TcpClient>(client.Form, "ncidClient"));
            }
        }

        [Fact]
        public void SaveWritesTheLogText()
        {
            using (Client client = new Client())
            {
                // One logged call gives the form's log text something to save.
                client.Receive("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*Ann*");
                string file = Path.Combine(client.Folder, "log.txt");

                // The answer types the full path into the save dialog and confirms it, and the
                // file is read only after the handler has returned.
                Ui.Click(client.Form, "ncidSaveMenuItem_Click", Ui.FileDialog(file));

                // The file must equal the log text exactly, and that text holds the parsed call as
                // the number followed by the name.
                Assert.Equal(client.Log, File.ReadAllText(file));
                Assert.Contains("5550100 Ann", File.ReadAllText(file));
            }
        }
    
        [Fact]
        public void SettingsDialogSavesItsSettingsAndTestsTheRing()
        {
            using (Client client = new Client())
            {
                client.Db.StoreDB(new DateTime(2026, 12, 14, 9, 30, 0), "5550100", "1", 'I', "", "");
                client.Db.StoreDB(new DateTime(2026, 12, 14, 9, 31, 0), "5550101", "2", 'I', "", "");
                // The captions are taken inside the callback because the dialog is closed by the
                // time Ui.Click returns.
                string[] ringTest = new string[3];

                Ui.Click(client.Form, "optionsSettings_Click", Ui.Form<FormSettings>(settings =>
                {
                    Ui.Field<CheckBox>(settings, "chbRing").Checked = true;
                    Ui.Field<CheckBox>(settings, "chbLoop").Checked = true;
                    Ui.Field<TrackBar>(settings, "trackVolume").Value = 55;
                    Ui.Field<ComboBox>(settings, "cbLineNumberFormat").SelectedIndex = 2;
                    Ui.Field<NumericUpDown>(settings, "numTimeout").Value = 30;
                    CheckedListBox lines = Ui.Field<CheckedListBox>(settings, "chkNumberFilter");
                    lines.SetItemChecked(lines.Items.IndexOf("2"), false);
                    Button test = Ui.Field<Button>(settings, "btnTestSound");
                    ringTest[0] = test.Text;
                    // The first click starts the ring and shows Stop, and the second stops it and
                    // shows Test again.
                    test.PerformClick();
                    ringTest[1] = test.Text;
                    test.PerformClick();
                    ringTest[2] = test.Text;
                    // OK closes the dialog and lets the handler return; if it were left open,
                    // Ui.Run would throw a TimeoutException after 30 seconds.
                    Ui.Field<Button>(settings, "btnOK").PerformClick();
                }));

                Assert.Equal(new[] { "Test", "Stop", "Test" }, ringTest);
                // Reload rereads the persisted settings, so the checks see what the dialog saved
                // and not only values held in memory.
                Settings.Default.Reload();
                Assert.True(Settings.Default.RingPhoneSound);
                Assert.True(Settings.Default.RingLoop);
                Assert.Equal(55, Settings.Default.RingPhoneVolume);
                Assert.Equal(2, Settings.Default.LineNumberFormat);
                Assert.Equal(30, Settings.Default.ExitTimeOut);
                Assert.Equal("1", Settings.Default.LineNumberFilter);
                Assert.Equal("127.0.0.1", Settings.Default.Server);
            }
        }

        [Fact]
        public void MailDialogSavesTheMailSettingsAndKeepsTheStoredPassword()
        {
            using (Client client = new Client())
            {
                Ui.Click(client.Form, "optionsEMail_Click", Ui.Form<FormMail>(mail =>
                {
                    Ui.Field<CheckBox>(mail, "chbSendCall").Checked = true;
                    Ui.Field<TextBox>(mail, "txtServer").Text = "127.0.0.1";
                    Ui.Field<TextBox>(mail, "txtUser").Text = "ann";
                    Ui.Field<TextBox>(mail, "txtMailFrom").Text = "ncid@example.org";
                    Ui.Field<TextBox>(mail, "txtMailTo").Text = "ann@example.org";
                    Ui.Field<Button>(mail, "btnOK").PerformClick();
                }));
                // Saving with the password box left empty stores an empty secret.
                Assert.Equal("", Settings.Default.SmtpSecretPassword);
                // A new password is stored protected by the user's key, not the session's, and
                // reads back; an empty box then keeps it.
                Ui.Click(client.Form, "optionsEMail_Click", Ui.Form<FormMail>(mail =>
                {
                    Ui.Field<TextBox>(mail, "txtPassword").Text = "secret";
                    Ui.Field<Button>(mail, "btnOK").PerformClick();
                }));
                Ui.Click(client.Form, "optionsEMail_Click", Ui.Form<FormMail>(mail => Ui.Field<Button>(mail, "btnOK").PerformClick()));

                Settings.Default.Reload();
                Assert.True(Settings.Default.SmtpSendCall);
                Assert.Equal("127.0.0.1", Settings.Default.SmtpServer);
                Assert.Equal("ann", Settings.Default.SmtpUser);
                Assert.Equal("ncid@example.org", Settings.Default.SmtpMailFrom);
                Assert.Equal("ann@example.org", Settings.Default.SmtpMailTo);
                // The stored password must read back through Helper.Decrypt as the typed text.
                Assert.Equal("secret", Helper.Decrypt(Settings.Default.SmtpSecretPassword));
                // The tray menu's mail item must show as checked, and its state is read on the UI
                // thread.
                Assert.True(Ui.Run(() => Ui.Field<ToolStripMenuItem>(client.Form, "notifyIconMailMenuItem").Checked));
            }
        }
    }
}
