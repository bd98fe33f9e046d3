namespace ncid.Net
{
    using System;

    partial class FormMain
    {
        bool loaded = false;

        /// <summary>
        /// Mono raises Load again whenever it recreates the window's handle, as setting
        /// ShowInTaskbar in Main_Resize does; the program loads once, as it does on Windows.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            base.OnLoad(e);
        }
    }
}
