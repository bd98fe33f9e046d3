using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using IrrKlang;

namespace ncid.Net
{
    /// <summary>
    /// The pop-up of a live incoming call: the caller's text and phone-book picture, and the ring
    /// set in Options > Settings. Closing the pop-up stops the ring.
    /// </summary>
    public class FormInfo : Form
    {
        /// <summary>
        /// FormMain first reaches this class on the thread of its forms, when Main_Load sets
        /// ConnectString; the pop-up is shown in that thread's context.
        /// </summary>
        private static readonly SynchronizationContext formsContext;
        private static FormInfo formInfo;
        private static string connectString = string.Empty;

        private Label labelText;
        private PictureBox pictureBox;
        private ISoundEngine irrKlangEngine;
        private ISoundSource defaultSoundSource;
        private ISound ringSound;

        static FormInfo()
        {
            formsContext = SynchronizationContext.Current;
        }

        public static string ConnectString
        {
            get { return connectString; }
            set { connectString = value; }
        }

        public FormInfo()
        {
            this.pictureBox = new PictureBox();
            this.pictureBox.SetBounds(8, 8, 72, 96);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;

            this.labelText = new Label();
            this.labelText.SetBounds(88, 8, 220, 96);
            this.labelText.Font = new Font(this.Font.FontFamily, 10F, FontStyle.Bold);

            this.ClientSize = new Size(316, 112);
            this.Controls.AddRange(new Control[] { this.pictureBox, this.labelText });
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Icon = ncid_Net.PhoneOn;
            this.FormClosing += new FormClosingEventHandler(this.FormInfo_FormClosing);

            this.irrKlangEngine = new ISoundEngine();
            this.defaultSoundSource = this.irrKlangEngine.AddSoundSourceFromIOStream(ncid_Net.Ring, "ring.wav");
        }

        /// <summary>
        /// Called from FormMain's consumer thread for a live incoming call.
        /// </summary>
        public static void SetStatus(string text, string number, byte[] picture)
        {
            if (formsContext != null)
                formsContext.Send(delegate { ShowInfo(text, number, picture); }, null);
            else
                ShowInfo(text, number, picture);
        }

        private static void ShowInfo(string text, string number, byte[] picture)
        {
            if (formInfo == null || formInfo.IsDisposed)
                formInfo = new FormInfo();
            formInfo.ShowStatus(text, number, picture);
        }

        private void ShowStatus(string text, string number, byte[] picture)
        {
            this.Text = number;
            this.labelText.Text = text;
            this.pictureBox.Image = (picture == null) ? null : Image.FromStream(new MemoryStream(picture));
            this.Ring();

            if (Settings.Default.HideOnFullScreen && Helper.AreApplicationsInFullScreen)
                return;

            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(area.Right - this.Width, area.Bottom - this.Height);
            this.Show();
        }

        /// <summary>
        /// Plays the chosen sound file, or the built-in ring where none is set or the file is
        /// gone, at the volume set (0 to 100 percent).
        /// </summary>
        private void Ring()
        {
            this.irrKlangEngine.StopAllSounds();
            this.ringSound = null;
            if (!Settings.Default.RingPhoneSound)
                return;

            string soundFile = Settings.Default.RingPhoneSoundFile;
            if (soundFile.Length > 0 && File.Exists(soundFile))
                this.ringSound = this.irrKlangEngine.Play2D(soundFile, Settings.Default.RingLoop, false, StreamMode.AutoDetect, true);
            else
                this.ringSound = this.irrKlangEngine.Play2D(this.defaultSoundSource, Settings.Default.RingLoop, false, true);

            if (this.ringSound != null)
                this.ringSound.Volume = (float)Settings.Default.RingPhoneVolume / 100.0f;
        }

        private void FormInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.irrKlangEngine.StopAllSounds();
            this.ringSound = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.irrKlangEngine.Dispose();
            base.Dispose(disposing);
        }
    }
}
