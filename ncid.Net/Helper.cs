using System;
using System.Diagnostics;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;

using System.Drawing.Drawing2D;

using Thought.vCards;

using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Globalization;

namespace ncid.Net
    {
    public static class Helper
        {


        public static void LogException(Exception ex)
            {
            // The switches are built on every call, so changes to the switch levels in the
            // configuration file take effect without caching.
            TraceSwitch swNcid = new TraceSwitch("NcidMessagesSwitch", "Trace ncid messages", "0");
            TraceSwitch swSql = new TraceSwitch("SqlMessagesSwitch", "Trace SQL messages", "0");
            TraceSwitch dump = new TraceSwitch("EnableTraceDump", "Enable Trace Dump", "0");
            StackTrace stackTrace = new StackTrace(ex);


            // Only an exact SqlCeException goes to the SQL switch; any other type, subclasses
            // included, goes to the ncid switch.
            if (ex.GetType() == typeof(SqlCeException))
                Trace.WriteLineIf(swSql.TraceError, "SQL Error : " + ex.Message);
            else
                Trace.WriteLineIf(swNcid.TraceError, "ncid.Net Error: " + ex.Message);

            // The full exception with its stack trace is written only when the dump switch is at
            // Error level or higher.
            if (dump.TraceError)
                {
                Trace.WriteLine("+++ trace dump ++++");
                Trace.WriteLine(ex.ToString());
                Trace.WriteLine("--- trace dump ---");
                }
            }



        /// <summary>
        /// Opens a URL in the browser. Mono 6.8's Process.Start cannot shell-open a URL (it fails
        /// before starting xdg-open), so under Unix xdg-open is started with it.
        /// </summary>
        public static void OpenUrl(string url)
            {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", url);
            else
                Process.Start(url);
            }



        public static void LogException(UnhandledExceptionEventArgs ex)
            {
            // The cast throws if ExceptionObject is not an Exception.
            LogException((Exception)ex.ExceptionObject);
            }



        /// <summary>
        /// Resize an image
        /// </summary>
        /// <param name="imgToResize"> the image to resize</param>
        /// <param name="size"> Size (width,height)</param>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image imgToResize, Size size)
            {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            // The smaller ratio keeps the aspect ratio inside the box: 800x600 into 200x200 gives
            // ratio 0.25 and a 200x150 result.
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            // The casts truncate, so a very small ratio can give a zero dimension, and the Bitmap
            // constructor rejects that.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Image b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            return b;
            }

        /// <summary>
        /// Validate a Date
        /// </summary>
        /// <param name="year"> Year</param>
        /// <param name="month"> Month</param>
        /// <param name="day"> Day</param>
        public static bool IsValidDate(int year, int month, int day)
            {
            if (year <= DateTime.MaxValue.Year && year >= DateTime.MinValue.Year)
                {
                if (month >= 1 && month <= 12)
                    if ((DateTime.DaysInMonth(year, month) >= day) && (day >= 1))
                        return true;
                }
            return false;
            }

        /// <summary>
        /// Validate a time
        /// </summary>
        /// <param name="hour"> Hour</param>
        /// <param name="minute"> Minute</param>
        public static bool IsValidTime(int hour, int minute)
            {
            if (hour < 0 || hour > 23)
                return false;
            if (minute < 0 || minute > 59)
                return false;
            return true;
            }

        public static bool AreApplicationsInFullScreen
            {
            get
                {
                bool fullScreenAppExists = false;

                // Get foreground window
                IntPtr foregroundWindow = NativeMethods.GetForegroundWindow();

                IntPtr desktopWindow = NativeMethods.GetDesktopWindow();
                IntPtr shellWindow = NativeMethods.GetShellWindow();

                if (!foregroundWindow.Equals(IntPtr.Zero) && !foregroundWindow.Equals(desktopWindow) && !foregroundWindow.Equals(shellWindow))
                    {
                    RECT appBounds;
                    NativeMethods.GetWindowRect(foregroundWindow, out appBounds);

                    // Determine if window is fullscreen
                    Rectangle screenBounds = Screen.FromHandle(foregroundWindow).Bounds;

                    if ((appBounds.Bottom - appBounds.Top == screenBounds.Height) && (appBounds.Right - appBounds.Left == screenBounds.Width))
                        fullScreenAppExists = true;
                    } // if (!foregroundWindow.Equals(IntPtr.Zero)

                return fullScreenAppExists;
                }
            }

        public static string Encrypt(string password)
            {
            // the secret is padded to a multiple of 16 bytes before it is protected,
            // the prefix holds ceil(len/16)

            // convert to array 
            byte[] secret = Encoding.UTF8.GetBytes(password);
            int len = secret.Length;
            int lenPad16 = len;

            // calculate pad len of 16
            while ((lenPad16 % 16) != 0)
                ++lenPad16;

            // new buffer and pad with zero
            byte[] encoded = new byte[lenPad16];
            for (int i = len; i < lenPad16; i++)
                encoded[i] = 0;

            // copy secret
            for (int i = 0; i < len; i++)
                encoded[i] = secret[i];

            // The user's key protects the buffer, so the stored string can be read back in any
            // later session of the same user.
            encoded = ProtectedData.Protect(encoded, null, DataProtectionScope.CurrentUser);

            // create return string
            string ret = (lenPad16 / 16).ToString("d") + "x";
            for (int n = 0; n < encoded.Length; n++)
                ret += encoded[n].ToString("x2");

            return ret;
            }

        public static string Decrypt(string secret)
            {
            // decrypt created an input string 
            // check for correct length

            if (secret.Length == 0)
                {
                return string.Empty;
                }
            try
                {
                // the block count before the delimiter is not needed: find the delimiter stop char x
                int offset = secret.IndexOf('x') + 1;

                // convert from hex to value, all the protected bytes after the delimiter
                byte[] encoded = new byte[(secret.Length - offset) / 2];
                for (int i = 0; i < encoded.Length; i++)
                    encoded[i] = Byte.Parse(secret.Substring(offset + (i * 2), 2), NumberStyles.AllowHexSpecifier);

                // decrypt
                encoded = ProtectedData.Unprotect(encoded, null, DataProtectionScope.CurrentUser);
                string ret = Encoding.UTF8.GetString(encoded);
                // The zero bytes added as padding go first; Trim then removes the spaces.
                return ret.TrimEnd('\0').Trim();
                }
            catch
                {
                return string.Empty;

                }
            }
        }
    }
