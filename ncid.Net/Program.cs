using System;
using System.Threading;
using System.Windows.Forms;

namespace ncid.Net
{
    static class Program
    {
        /// <summary>
        /// The start-up entry that SetStartup writes passes "wait", so that after a logon the
        /// network has time to come up before the first connect.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            if (args.Length > 0 && args[0] == "wait")
                Thread.Sleep(10000);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Helper.LogException(e);
        }
    }
}
