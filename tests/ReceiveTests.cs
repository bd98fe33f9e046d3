/*
 * Checks how the form handles a live server connection and a line handled while the form has no
 * window handle. The first test opens the connection through the form's own method and writes
 * server lines over the accepted socket. It then compares the stored calls and the log text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace ncid.Net.Tests
{
    public class ReceiveTests
    {
        [Fact]
        public void ServerLinesBecomeCallsWithPhoneBookNamesAndLogText()
        {
            using (Client client = new Client())
            {
                TcpListener server = Client.Listen();
                // Country 1, area 203 and an empty local prefix reduce the logged and live
                // incoming numbers to local ones, so the first matches the phone book entry. The
                // outgoing number is stored as sent.
                Client.Dialling("011", "1", "1", "203", "");
                client.Db.StoreReverse("5550100", "Ann Lee");
                Ui.Call(client.Form, "LoadReverse");
                Settings.Default.Port = ((IPEndPoint)server.LocalEndpoint).Port;

                Ui.Call(client.Form, "OpenNcidConnection");
                using (TcpClient peer = server.AcceptTcpClient())
                {
                    StreamWriter writer = new StreamWriter(peer.GetStream(), Encoding.ASCII);
                    // Lines are sent in ASCII with CRLF endings.
                    writer.NewLine = "\r\n";
                    writer.WriteLine("200 NCID Server: ncidd 1.0");
                    writer.WriteLine("CIDLOG: *DATE*12132026*TIME*0930*LINE*1*NMBR*+1 (203) 555-0100*MESG*NONE*NAME*NO NAME*");
                    writer.WriteLine("300 End of call log");
                    writer.WriteLine("CID: *DATE*12142026*TIME*1005*LINE*2*NMBR*12035550123*MESG*NONE*NAME*BOB*");
                    writer.WriteLine("OUT: *DATE*12142026*TIME*1010*LINE*2*NMBR*2035550199*MESG*NONE*NAME*NO NAME*");
                    writer.WriteLine("MSG: Server restarted");
                    writer.Flush();
                    // The message is the last line written, so once it shows in the log, the lines
                    // before it have been read.
                    Ui.Until(() => client.Log.Contains("Server restarted"));
                }
                Ui.Call(client.Form, "CloseNcidConnection");
                server.Stop();

                Assert.Equal("2026-12-13 09:30 1|5550100|I||Ann Lee\n" +
                             "2026-12-14 10:05 2|5550123|I||BOB\n" +
                             "2026-12-14 10:10 2|2035550199|O||", client.Calls());
                Assert.Contains("I [1] 5550100 Ann Lee", client.Log);
                Assert.Contains("End of call log", client.Log);
                Assert.Contains("!!! Server restarted", client.Log);
            }
        }

        /// <summary>
        /// Main_Resize recreates the window's handle when ShowInTaskbar changes; a line that the
        /// consumer thread handles meanwhile is still stored and shown.
        /// </summary>
        [Fact]
        public void LineHandledWhileTheWindowHasNoHandleIsShown()
        {
            using (Client client = new Client())
            {
                // The form is left without a window handle before the line arrives.
                Ui.Call(client.Form, "DestroyHandle");

                client.ReceiveOnConsumerThread("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*Ann*");

                // These are checked right after the call, with no polling.
                Assert.Equal("2026-12-14 09:30 1|5550100|I||Ann", client.Calls());
                Assert.Contains("5550100 Ann", client.Log);
            }
        }
    }
}
