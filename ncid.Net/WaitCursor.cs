using System;
using System.Windows.Forms;

namespace ncid.Net
{
    /// <summary>
    /// Shows the wait cursor until it is disposed: using (WaitCursor.Show()) { ... }. Only a
    /// thread that runs a message loop changes the cursor, so the network threads leave it alone.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly bool changed;
        private readonly Cursor previous;

        private WaitCursor()
        {
            this.changed = Application.MessageLoop;
            if (this.changed)
            {
                this.previous = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        public static WaitCursor Show()
        {
            return new WaitCursor();
        }

        public void Dispose()
        {
            if (this.changed)
                Cursor.Current = this.previous;
        }
    }
}
