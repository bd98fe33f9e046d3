/*
 * Checks how lines from the caller-ID server become stored calls and log text. It covers the date
 * layout setting, placeholder fields, repeated and out-of-order calls, wildcard phone book
 * entries, and the line filter and line name format. Each test pushes raw lines through
 * Client.Receive and then compares the form's log text and Client.Calls, which gives one row per
 * call shaped as date time line|number|type|message|name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ncid.Net.Tests
{
    /// <summary>
    /// The rules by which the server's lines become calls.
    /// </summary>
    public class ParseTests
    {
        [Fact]
        public void DateLayoutFollowsCidFormat()
        {
            using (Client client = new Client())
            {
                client.Receive("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*NO NAME*");
                // A setting changed between lines applies to the next line received.
                Settings.Default.CIDFormat = "DMY";
                client.Receive("CIDLOG: *DATE*15122026*TIME*0930*LINE*1*NMBR*5550101*MESG*NONE*NAME*NO NAME*");
                // month 15 in the day-month-year layout read as month-day-year
                Settings.Default.CIDFormat = "MDY";
                // Under MDY the leading 16 cannot be a month, so this line is not stored, and an
                // error quoting the whole line goes to the log.
                client.Receive("CIDLOG: *DATE*16122026*TIME*0930*LINE*1*NMBR*5550102*MESG*NONE*NAME*NO NAME*");

                Assert.Equal("2026-12-14 09:30 1|5550100|I||\n2026-12-15 09:30 1|5550101|I||", client.Calls());
                Assert.Contains("DATE format error CIDLOG: *DATE*16122026*TIME*0930*LINE*1*NMBR*5550102*MESG*NONE*NAME*NO NAME*\r\n", client.Log);
            }
        }

        /// <summary>
        /// Handled lines add a line to the log; a CIDINFO line, handled on the consumer thread,
        /// shows its line label in a balloon that belongs to the form's thread.
        /// </summary>
        [Fact]
        public void EndAndCidInfoLinesAreHandled()
        {
            using (Client client = new Client())
            {
                // An END line stores no call, and the line it adds to the log is empty.
                client.Receive("END: *HTYPE*BYE*DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*");
                Assert.Equal("\r\n", client.Log);

                client.ReceiveOnConsumerThread("CIDINFO: *LINE*POTS*RING*2*TIME*09:30:00*");
                Form balloon = null;
                // The balloon can appear after the call returns, so open forms are polled on the
                // UI thread. SingleOrDefault also fails the test if two balloons are open.
                Ui.Until(() => (balloon = Ui.Run(() => Application.OpenForms.Cast<Form>().SingleOrDefault(f => f.GetType().Name == "BalloonWindow"))) != null);
                Assert.Equal("Line POTS", Ui.Field<string>(balloon, "text"));
                // Asked from the UI thread, a false InvokeRequired shows that the balloon was
                // created on that thread.
                Assert.False(Ui.Run(() => balloon.InvokeRequired));
                Assert.Equal("\r\n\r\n", client.Log);
                // Hiding the tray icon takes its balloon away; Mono's finalizer would otherwise do
                // it once the message loop has gone.
                Ui.Run(() => Ui.Field<NotifyIcon>(client.Form, "notifyIcon").Visible = false);
            }
        }

        [Fact]
        public void ServerPlaceholdersAreStoredEmptyAndRealTextKept()
        {
            using (Client client = new Client())
            {
                // NONE as the message and NO NAME as the name are stored empty. The outgoing line
                // keeps its message and name as sent, and its type is O.
                client.Receive("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*NO NAME*");
                client.Receive("OUTLOG: *DATE*12142026*TIME*0931*LINE*1*NMBR*5550101*MESG*Call back*NAME*Bob*");

                Assert.Equal("2026-12-14 09:30 1|5550100|I||\n2026-12-14 09:31 1|5550101|O|Call back|Bob", client.Calls());
            }
        }

        [Fact]
        public void DuplicateAndOlderCallsAreNotStoredAgain()
        {
            using (Client client = new Client())
            {
                client.Receive("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*NO NAME*");
                client.Receive("CIDLOG: *DATE*12142026*TIME*0931*LINE*1*NMBR*5550101*MESG*NONE*NAME*NO NAME*");
                // The third line repeats the second exactly, and the fourth is earlier than the
                // last stored call, though on another line; neither of them is stored.
                client.Receive("CIDLOG: *DATE*12142026*TIME*0931*LINE*1*NMBR*5550101*MESG*NONE*NAME*NO NAME*");
                client.Receive("CIDLOG: *DATE*12142026*TIME*0929*LINE*2*NMBR*5550102*MESG*NONE*NAME*NO NAME*");

                Assert.Equal("2026-12-14 09:30 1|5550100|I||\n2026-12-14 09:31 1|5550101|I||", client.Calls());
            }
        }

        [Fact]
        public void WildcardPhoneBookNumberNamesMatchingCallers()
        {
            using (Client client = new Client())
            {
                // A number ending in * matches callers whose number starts with 555, as the
                // expected rows show. LoadReverse must follow the store so that the form sees the
                // entry.
                client.Db.StoreReverse("555*", "Office");
                Ui.Call(client.Form, "LoadReverse");

                client.Receive("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*NO NAME*");
                client.Receive("CIDLOG: *DATE*12142026*TIME*0931*LINE*1*NMBR*6660100*MESG*NONE*NAME*NO NAME*");

                Assert.Equal("2026-12-14 09:30 1|5550100|I||Office\n2026-12-14 09:31 1|6660100|I||", client.Calls());
            }
        }

        [Fact]
        public void LineFilterDropsOtherLinesAndLineFormatNamesTheLine()
        {
            using (Client client = new Client())
            {
                client.Db.StoreReverse("1", "Home");
                Ui.Call(client.Form, "LoadReverse");
                Settings.Default.LineNumberFilter = "1";
                Settings.Default.LineNumberFormat = 1;
                client.Receive("CIDLOG: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*NO NAME*");
                client.Receive("CIDLOG: *DATE*12142026*TIME*0931*LINE*2*NMBR*5550101*MESG*NONE*NAME*NO NAME*");
                Settings.Default.LineNumberFormat = 2;
                client.Receive("CIDLOG: *DATE*12142026*TIME*0932*LINE*1*NMBR*5550102*MESG*NONE*NAME*NO NAME*");

                Assert.Equal("2026-12-14 09:30 1|5550100|I||\n2026-12-14 09:32 1|5550102|I||", client.Calls());
                Assert.Contains("I [Home] 5550100", client.Log);
                Assert.Contains("I [1 Home] 5550102", client.Log);
                Assert.DoesNotContain("5550101", client.Log);
            }
        }
    }
}
