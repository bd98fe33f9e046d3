/*
 * Checks a live incoming call end to end: the stored phone-book entry names the call, the info
 * window pops up with text and picture, the ring sound plays looped at the set volume and stops
 * with the window, and a call mail reaches a local SMTP listener. ReceiveMail runs on its own
 * task, accepts one connection and answers each command with a fixed reply, so the test can read
 * the whole exchange once the program has sent its message.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using IrrKlang;
using Xunit;

namespace ncid.Net.Tests
{
    public class LiveCallTests
    {
        /// <summary>
        /// A mail server on this machine's port 25 for one message; returns what it received.
        /// </summary>
        static string ReceiveMail(TcpListener listener)
        {
            // Only one connection is accepted, so the method serves exactly one mail session.
            using (TcpClient client = listener.AcceptTcpClient())
            {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream());
                writer.NewLine = "\r\n";
                writer.AutoFlush = true;
                // The greeting is sent first; the client waits for it before sending any command.
                writer.WriteLine("220 localhost");
                StringBuilder received = new StringBuilder();
                bool data = false;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    received.AppendLine(line);
                    // Inside DATA, every line is part of the message, and only a lone dot ends it
                    // with 250.
                    if (data)
                    {
                        if (line == ".")
                        {
                            data = false;
                            writer.WriteLine("250 OK");
                        }
                    }
                    else if (line.StartsWith("DATA"))
                    {
                        data = true;
                        writer.WriteLine("354 go on");
                    }
                    else if (line.StartsWith("QUIT"))
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                    {
                        writer.WriteLine("250 OK");
                    }
                }
                // The transcript holds the commands and message lines the client sent, not the
                // replies.
                return received.ToString();
            }
        }

        [Fact]
        public void LiveIncomingCallPopsUpRingsAndMails()
        {
            using (Client client = new Client())
            {
                // Port 25 is the standard SMTP port, and only the server's host is set below.
                TcpListener smtp = Client.Listen(25);
                // The listener runs on another task so that handling the call can go ahead while
                // it waits.
                Task<string> mail = Task.Run(() => ReceiveMail(smtp));
                Settings.Default.RingPhoneSound = true;
                Settings.Default.RingLoop = true;
                Settings.Default.RingPhoneVolume = 40;
                Settings.Default.SmtpSendCall = true;
                Settings.Default.SmtpServer = "127.0.0.1";
                Settings.Default.SmtpMailFrom = "ncid@example.org";
                Settings.Default.SmtpMailTo = "ann@example.org";
                // The tray mail item is checked as well as the SmtpSendCall setting.
                Ui.Run(() => Ui.Field<ToolStripMenuItem>(client.Form, "notifyIconMailMenuItem").Checked = true);
                client.Db.StoreReverse(new ncid.Net.PhoneNumbers.PhoneBookEntry("Ann Lee", "5550100", new Bitmap(8, 8)));
                Ui.Call(client.Form, "LoadReverse");

                // A CID line, unlike the CIDLOG lines in the other tests, is the one expected to
                // open the info window.
                client.Receive("CID: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*NO NAME*");

                FormInfo info = Ui.Run(() => Application.OpenForms.OfType<FormInfo>().Single());
                Assert.True(Ui.Run(() => info.Visible));
                Assert.Contains("5550100 Ann Lee", Ui.Run(() => Ui.Field<Label>(info, "labelText").Text));
                Assert.NotNull(Ui.Run(() => Ui.Field<PictureBox>(info, "pictureBox").Image));
                ISound ring = Ui.Field<ISound>(info, "ringSound");
                Assert.True(ring.Looped);
                // A volume setting of 40 is expected as 0.4, compared to 3 decimal places.
                Assert.Equal(0.4f, ring.Volume, 3);
                Ui.Run(() => info.Close());
                // Closing the window must stop the looped sound.
                Assert.True(ring.Finished);

                // The mail is waited for for up to 20 seconds before the listener is stopped.
                Assert.True(mail.Wait(20000));
                smtp.Stop();
                Assert.Contains("RCPT TO:<ann@example.org>", mail.Result);
                Assert.Contains("Subject: Call from 5550100 Ann Lee", mail.Result);
            }
        }
    }
}
