using System;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ncid.Net.Tests
{
    /// <summary>
    /// One thread with a message loop for every form of the tests, as the program has.
    /// </summary>
    static class Ui
    {
        static readonly Control host = Start();

        /// <summary>
        /// The thread writes only locals: it must not wait for this class's initializer, which
        /// waits for it.
        /// </summary>
        static Control Start()
        {
            Control control = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                control = new Control();
                IntPtr handle = control.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public static T Run<T>(Func<T> function)
        {
            return (T)host.Invoke(function);
        }

        public static void Run(Action action)
        {
            host.Invoke(action);
        }
    }
}
