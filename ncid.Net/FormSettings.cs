/*
 * A settings dialog that copies values from Settings.Default into its controls when it loads and
 * writes them back and saves only when OK is clicked. It also tests ring tones with an irrKlang
 * engine that the constructor creates and FormClosing disposes. The caller fills Lines to build
 * the line filter list. Stop events from the audio thread pass through SoundEndEventReceiver and
 * the static formSettings reference, and OnSoundStopped then marshals them onto the UI thread,
 * where the Test/Stop caption is reset.
 */
using System;
using System.IO;
using System.Windows.Forms;

using IrrKlang;
using ncid.Net.Properties;

namespace ncid.Net
    {

    public class FormSettings : Form
        {
        /// <summary>
        /// Set at the end of FormSettings_Load and cleared in FormClosing, so stop events reach
        /// only the form that loaded most recently.
        /// </summary>
        public static FormSettings formSettings;
        string[] allLines;
        /// <summary>
        /// The array is used as given, and each entry is trimmed only when it is added to the
        /// filter list.
        /// </summary>
        public string[] Lines { get => allLines;  set => allLines = value; }
        /// <summary>
        /// One engine per form, created in the constructor; every test sound and the built-in sound
        /// source belong to it.
        /// </summary>
        ISoundEngine irrKlangEngine;
        /// <summary>
        /// Path of the chosen ring tone file, where empty stands for the built-in sound. Selecting
        /// or resetting changes only this field, and it reaches the settings only in btnOK_Click.
        /// </summary>
        string ringPhoneSound = string.Empty;
        /// <summary>
        /// A single receiver instance is attached to every test sound this form starts.
        /// </summary>
        ISoundStopEventReceiver soundEndReceiver = new SoundEndEventReceiver();
        /// <summary>
        /// Null whenever no test sound is tracked; the volume handler and the button paint handler
        /// both read it.
        /// </summary>
        ISound currentlyPlayingSound;
        ISoundSource defaultSoundSource;


        /// <summary>
        /// These two captions are compared against the button text to decide whether a click plays
        /// or stops.
        /// </summary>
        string csStop = ncid_Net.SOUND_Stop;
        string csTest = ncid_Net.SOUND_Test;


        /// <summary>
        /// The engine exists from construction on, so FormSettings_Load can register the built-in
        /// sound with it.
        /// </summary>
        public FormSettings()
            {
            InitializeComponent();
            irrKlangEngine = new ISoundEngine();
            }

        private void FormSettings_Load(object sender, EventArgs e)
            {
            this.Text = ncid_Net.SettingsTitle;
            chbStartWithWindows.Text = ncid_Net.StartWithWindows;
            chbStartWithWindows.Checked = Settings.Default.StartWithWindows;

            chbRing.Text = ncid_Net.BOX_Ring;
            chbRing.Checked = Settings.Default.RingPhoneSound;

            chbFullScreen.Text = ncid_Net.HideOnFullScreen;
            chbFullScreen.Checked = Settings.Default.HideOnFullScreen;

            chbUpdate.Text = ncid_Net.BOX_CheckUpdates;
            chbUpdate.Checked = Settings.Default.UpdateCheckEnabled;

            lblTimeout.Text = ncid_Net.EXIT_TIMEOUT;
            // The designer limits numTimeout to 5..1500, so a stored value outside that range
            // makes this assignment throw.
            numTimeout.Value = Settings.Default.ExitTimeOut;

            lblLineNumberFormat.Text = ncid_Net.LINENUMBERFORMAT;
            // The three captions are added in index order, so index 0, 1 and 2 match the byte
            // stored in LineNumberFormat.
            cbLineNumberFormat.Items.AddRange(new object[] {
                    ncid_Net.LINEFORMAT0,
                    ncid_Net.LINEFORMAT1,
                    ncid_Net.LINEFORMAT2});

            labelOption.Text = ncid_Net.FormOption;

            labelRingTone.Text = ncid_Net.RingTone;
            btnSelectRingSound.Text = ncid_Net.SelectRingTone;
            chbLoop.Checked = Settings.Default.RingLoop;
            chbLoop.Text = ncid_Net.RingLoop;


            byte lineNumberFormat = Settings.Default.LineNumberFormat;
            // The byte cannot go below zero, so only values above 2 are reset. The combo box has
            // three entries, and any larger index would throw when assigned to SelectedIndex.
            if (lineNumberFormat < 0 || lineNumberFormat > 2)
                lineNumberFormat = 0;
            cbLineNumberFormat.SelectedIndex = lineNumberFormat;
            // When the stored value is 100, which is already the designer value, ValueChanged does
            // not fire and labelVolume keeps its designer text.
            trackVolume.Value = Settings.Default.RingPhoneVolume;


            // fill list of number filters 
            //
            lblFilter.Text = ncid_Net.LINE_FILTER;
            // Clearing first keeps entries from piling up if the form is loaded more than once.
            chkNumberFilter.Items.Clear();
            string s = Settings.Default.LineNumberFilter;
            if (s == null)
                s = string.Empty;

            // Each stored entry is compared whole against the trimmed line text, so a line is
            // checked only when its exact text appears between semicolons.
            string[] filters = s.Split(';');

            // Lines must be set before the form loads, because a null array makes this loop throw.
            foreach (string line in allLines)
                {
                string text = line.Trim();
                // The list is sorted, so Add returns the sorted position and not the loop count;
                // that returned index is the one to check.
                int indexItem = chkNumberFilter.Items.Add(text);
                // An empty stored filter means every line is shown, so all items start checked;
                // btnOK_Click writes an empty string back when every item is checked.
                if (s.Length == 0)
                    {
                    // previous option empty :
                    // default for all lines enabled
                    //
                    chkNumberFilter.SetItemChecked(indexItem, true);
                    }
                else
                    {
                    // search for line text in the filter list 
                    foreach (string f in filters)
                        {
                        // A filter entry that appears twice only checks the same item again, so
                        // the loop does not need to stop at the first match.
                        if (text == f)
                            {
                            // line number found :
                            // enable the filter item
                            //
                            chkNumberFilter.SetItemChecked(indexItem, true);
                            }
                        }
                    }
                }

            // and the sound 
            //
            ringPhoneSound = Settings.Default.RingPhoneSoundFile;
            // The built-in ring sound is registered as a source once per load, and Play2D falls
            // back to it when no file is set or the chosen file no longer exists.
            defaultSoundSource = irrKlangEngine.AddSoundSourceFromIOStream(ncid_Net.Ring, "ring.wav");
            btnTestSound.Text = csTest;

            // The static reference lets SoundEndEventReceiver reach this form;
            // FormSettings_FormClosing clears it so stop events coming in after closing are
            // ignored.
            formSettings = this;
            // Forces a repaint so the list shows the check states set above.
            chkNumberFilter.Invalidate();
            }

        private void FormSettings_FormClosing(object sender, FormClosingEventArgs e)
            {
            // The static reference is cleared before the sounds are stopped, so that no stop
            // callback calls into a form that is closing.
            formSettings = null;
            // Sounds are stopped before the engine is disposed, so nothing is still playing on an
            // engine that is gone.
            irrKlangEngine.StopAllSounds();
            irrKlangEngine.Dispose();
            }


        private void btnOK_Click(object sender, EventArgs e)
            {
            Settings.Default.StartWithWindows = chbStartWithWindows.Checked;
            Settings.Default.RingPhoneSound = chbRing.Checked;
            Settings.Default.HideOnFullScreen = chbFullScreen.Checked;
            Settings.Default.UpdateCheckEnabled = chbUpdate.Checked;

            // SelectedIndex is -1 only when nothing is selected. The unchecked cast turns that
            // into 255, which the next load resets to 0.
            Settings.Default.LineNumberFormat = (byte)cbLineNumberFormat.SelectedIndex;

            Settings.Default.ExitTimeOut = (int)numTimeout.Value;

            // save the ring sound settings
            //
            Settings.Default.RingPhoneSoundFile = ringPhoneSound;
            Settings.Default.RingLoop = chbLoop.Checked;

            // save the filter settings, an empty filter means all lines

            string strLineNumberFilter = string.Empty;
            // When all items are checked the filter stays empty, which reads back as "all lines"
            // on the next load. When none are checked it is also empty, so unchecking everything
            // ends up showing every line.
            if (chkNumberFilter.CheckedItems.Count != chkNumberFilter.Items.Count)
                {
                // CheckedItems follow the sorted list order, so with A, B and C where A and C are
                // checked, the stored filter is "A;C".
                foreach (object x in chkNumberFilter.CheckedItems)
                    {
                    if (strLineNumberFilter.Length > 0)
                        strLineNumberFilter += ";";
                    strLineNumberFilter += chkNumberFilter.GetItemText(x).Trim();
                    }
                }
            // ring vol
            Settings.Default.RingPhoneVolume = trackVolume.Value;

            Settings.Default.LineNumberFilter = strLineNumberFilter;
            
            // Nothing reaches the stored settings until this call, so closing the dialog any other
            // way drops the changes.
            Settings.Default.Save();
            }

        private void btnSelectRingSound_Click(object sender, EventArgs e)
            {
            // Playback is stopped before the file dialog opens so the test sound does not keep
            // playing during the modal dialog.
            irrKlangEngine.StopAllSounds();
            currentlyPlayingSound = null;

            // CheckFileExists rejects a name that does not exist, so a path accepted here exists
            // at least when it is chosen.
            OpenFileDialog m = new OpenFileDialog();
            m.CheckFileExists = true;
            m.Title = "Select Sound File";
            m.AutoUpgradeEnabled = true;
            m.Filter = "All playable files (*.mp3;*.flac;*.ogg;*.wav;*.mod;*.it;*.xm;*.it;*.s3d)|*.mp3;*.flac;*.ogg;*.wav;*.mod;*.it;*.xm;*.it;*.s3d";
            m.FilterIndex = 0;
            string testPath = Path.Combine(Application.StartupPath, "Sounds");

            // A Sounds folder next to the executable is preferred, and the user's Music folder is
            // the fallback.
            m.InitialDirectory =  Directory.Exists(testPath) ? testPath : Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);

            // Cancelling leaves the previous path unchanged.
            if (DialogResult.OK == m.ShowDialog())
                {
                ringPhoneSound = m.FileName;
                }
            m.Dispose();
            }

        private void btnSoundReset_Click(object sender, EventArgs e)
            {
            irrKlangEngine.StopAllSounds();
            currentlyPlayingSound = null;
            // Reset returns to the built-in sound at full volume; the empty path makes
            // btnTestSound_Click use defaultSoundSource.
            trackVolume.Value = 100;
            ringPhoneSound = string.Empty;
            Invalidate();
            }

        private void trackVolume_ValueChanged(object sender, EventArgs e)
            {
            // The track bar runs from 0 to 100, so 75 maps to a volume of 0.75 and shows as "75 %"
            // through the P0 format.
            float v = (float)trackVolume.Value / 100.0f;
            // With the track bar at 40 the label reads the Volume caption followed by "40 %".
            labelVolume.Text = ncid_Net.Volume + " " + v.ToString("P0");
            if (currentlyPlayingSound != null)
                currentlyPlayingSound.Volume = v;
            }

        private void btnTestSound_Click(object sender, EventArgs e)
            {
            // The button text carries the play state: showing the stop caption means a sound is
            // playing, so this click only stops it.
            if (btnTestSound.Text == csStop)
                {
                if (currentlyPlayingSound != null)
                    currentlyPlayingSound.Stop();

                btnTestSound.Text = csTest;
                Invalidate();
                return;
                }

            // Only one test sound plays at a time; anything already playing is stopped before a
            // new one starts.
            irrKlangEngine.StopAllSounds();
            currentlyPlayingSound = null;

            if (ringPhoneSound.Length > 0)
                {
                if (File.Exists(ringPhoneSound))
                    {
                    // The loop flag is taken from chbLoop at click time, so toggling Loop during
                    // playback has no effect until the next test.
                    currentlyPlayingSound = irrKlangEngine.Play2D(ringPhoneSound, chbLoop.Checked, false, StreamMode.AutoDetect, true);
                    }
                else
                    {
                    // A path whose file has since been deleted falls back to the built-in sound
                    // and gives no message.
                    currentlyPlayingSound = irrKlangEngine.Play2D(defaultSoundSource, chbLoop.Checked, false, true);
                    }
                }
            else
                {
                currentlyPlayingSound = irrKlangEngine.Play2D(defaultSoundSource, chbLoop.Checked, false, true);
                }

            // Play2D can return null, and in that case the volume, the caption and the stop
            // receiver are all skipped.
            if (currentlyPlayingSound != null)
                {
                // The volume is applied right after the sound starts, using the same divide-by-100
                // mapping as trackVolume_ValueChanged.
                currentlyPlayingSound.Volume = (float)trackVolume.Value / 100.0f;
                btnTestSound.Text = csStop;
                // The receiver calls OnSoundStopped when playback ends, which puts the button
                // caption back.
                currentlyPlayingSound.setSoundStopEventReceiver(soundEndReceiver);
                }

            Invalidate();
            }


        // delegate method
        public void OnSoundStopped()
            {
            // OnSoundStopped is called in different thread, switch control to original UI thread
            if (this.InvokeRequired)
                {
                // This is a worker thread so delegate the task.
                this.Invoke(new OnSoundStoppedDelegate(OnSoundStopped));
                }
            else
                {
                // This is the UI thread so perform the task.
                currentlyPlayingSound = null;
                // This runs on the UI thread after the sound ends by itself, so the caption
                // returns to Test without the user clicking anything.
                btnTestSound.Text = csTest;
                // Invalidating the button runs btnTestSound_Paint, which derives the caption from
                // the playback state again.
                btnTestSound.Invalidate();
                }
            }

        /// <summary>
        /// Finished also catches a sound that ended without its stop event reaching the form, for
        /// example after formSettings was cleared.
        /// </summary>
        private void btnTestSound_Paint(object sender, PaintEventArgs e)
            {
            // On each repaint the caption is taken again from the real playback state, so it fixes
            // itself if a stop event was missed.
            if (currentlyPlayingSound == null || currentlyPlayingSound.Finished)
                {
                btnTestSound.Text = csTest;
                }
            else
                {
                btnTestSound.Text = csStop;
                }
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                irrKlangEngine.Dispose();
                components.Dispose();
                }
            base.Dispose(disposing);
            }


        /// <summary>
        /// OnSoundStopped wraps itself in this delegate type to re-run on the UI thread through
        /// Invoke.
        /// </summary>
        private delegate void OnSoundStoppedDelegate();



        #region Windows Form Designer generated code

        /// <summary>
        /// Besides the layout, this wires the Load, FormClosing, click, paint and ValueChanged
        /// handlers. Because btnOK carries DialogResult.OK, a modal dialog closes after btnOK_Click
        /// has saved. The designer sets numTimeout to 5..1500 and trackVolume to 0..100, and keeps
        /// the filter list sorted.
        /// </summary>
        private void InitializeComponent()
            {
            this.chbStartWithWindows = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.chbRing = new System.Windows.Forms.CheckBox();
            this.chbUpdate = new System.Windows.Forms.CheckBox();
            this.cbLineNumberFormat = new System.Windows.Forms.ComboBox();
            this.lblLineNumberFormat = new System.Windows.Forms.Label();
            this.lblFilter = new System.Windows.Forms.Label();
            this.chkNumberFilter = new System.Windows.Forms.CheckedListBox();
            this.chbFullScreen = new CheckBox();
            this.labelRingTone = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.numTimeout = new System.Windows.Forms.NumericUpDown();
            this.labelOption = new System.Windows.Forms.Label();
            this.btnSoundReset = new System.Windows.Forms.Button();
            this.btnSelectRingSound = new System.Windows.Forms.Button();
            this.btnTestSound = new System.Windows.Forms.Button();
            this.trackVolume = new System.Windows.Forms.TrackBar();
            this.labelVolume = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chbLoop = new CheckBox();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackVolume)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbStartWithWindows
            // 
            this.chbStartWithWindows.AutoSize = true;
            this.chbStartWithWindows.Location = new System.Drawing.Point(13, 15);
            this.chbStartWithWindows.Name = "chbStartWithWindows";
            this.chbStartWithWindows.Size = new System.Drawing.Size(114, 17);
            this.chbStartWithWindows.TabIndex = 0;
            this.chbStartWithWindows.Text = "StartWithWindows";
            this.chbStartWithWindows.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(448, 214);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chbRing
            // 
            this.chbRing.AutoSize = true;
            this.chbRing.Location = new System.Drawing.Point(13, 39);
            this.chbRing.Name = "chbRing";
            this.chbRing.Size = new System.Drawing.Size(48, 17);
            this.chbRing.TabIndex = 1;
            this.chbRing.Text = "Ring";
            this.chbRing.UseVisualStyleBackColor = true;
            // 
            // chbUpdate
            // 
            this.chbUpdate.AutoSize = true;
            this.chbUpdate.Location = new System.Drawing.Point(13, 85);
            this.chbUpdate.Name = "chbUpdate";
            this.chbUpdate.Size = new System.Drawing.Size(66, 17);
            this.chbUpdate.TabIndex = 3;
            this.chbUpdate.Text = "Updates";
            this.chbUpdate.UseVisualStyleBackColor = true;
            // 
            // cbLineNumberFormat
            // 
            this.cbLineNumberFormat.FormattingEnabled = true;
            this.cbLineNumberFormat.ItemHeight = 13;
            this.cbLineNumberFormat.Location = new System.Drawing.Point(13, 163);
            this.cbLineNumberFormat.Name = "cbLineNumberFormat";
            this.cbLineNumberFormat.Size = new System.Drawing.Size(160, 21);
            this.cbLineNumberFormat.TabIndex = 6;
            // 
            // lblLineNumberFormat
            // 
            this.lblLineNumberFormat.AutoSize = true;
            this.lblLineNumberFormat.Location = new System.Drawing.Point(10, 147);
            this.lblLineNumberFormat.Name = "lblLineNumberFormat";
            this.lblLineNumberFormat.Size = new System.Drawing.Size(96, 13);
            this.lblLineNumberFormat.TabIndex = 5;
            this.lblLineNumberFormat.Text = "LineNumberFormat";
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(367, 17);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(29, 13);
            this.lblFilter.TabIndex = 3;
            this.lblFilter.Text = "Filter";
            // 
            // chkNumberFilter
            // 
            this.chkNumberFilter.CheckOnClick = true;
            this.chkNumberFilter.FormattingEnabled = true;
            this.chkNumberFilter.Location = new System.Drawing.Point(370, 37);
            this.chkNumberFilter.Name = "chkNumberFilter";
            this.chkNumberFilter.Size = new System.Drawing.Size(153, 154);
            this.chkNumberFilter.Sorted = true;
            this.chkNumberFilter.TabIndex = 4;
            // 
            // chbFullScreen
            // 
            this.chbFullScreen.AutoSize = true;
            this.chbFullScreen.Location = new System.Drawing.Point(13, 62);
            this.chbFullScreen.Name = "chbFullScreen";
            this.chbFullScreen.Size = new System.Drawing.Size(110, 17);
            this.chbFullScreen.TabIndex = 2;
            this.chbFullScreen.Text = "Info on full screen";
            this.chbFullScreen.UseVisualStyleBackColor = true;
            // 
            // labelRingtone
            // 
            this.labelRingTone.AutoSize = true;
            this.labelRingTone.Location = new System.Drawing.Point(218, 14);
            this.labelRingTone.Name = "labelRingTone";
            this.labelRingTone.Size = new System.Drawing.Size(57, 13);
            this.labelRingTone.TabIndex = 2;
            this.labelRingTone.Text = "Ring Tone";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.lblTimeout);
            this.panel2.Controls.Add(this.numTimeout);
            this.panel2.Controls.Add(this.chbStartWithWindows);
            this.panel2.Controls.Add(this.chbRing);
            this.panel2.Controls.Add(this.chbFullScreen);
            this.panel2.Controls.Add(this.chbUpdate);
            this.panel2.Controls.Add(this.lblLineNumberFormat);
            this.panel2.Controls.Add(this.cbLineNumberFormat);
            this.panel2.Location = new System.Drawing.Point(13, 37);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(192, 200);
            this.panel2.TabIndex = 15;
            // 
            // lblTimeout
            // 
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(10, 107);
            this.lblTimeout.MaximumSize = new System.Drawing.Size(110, 35);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(98, 26);
            this.lblTimeout.TabIndex = 4;
            this.lblTimeout.Text = "max. Wartezeit der Verbindung";
            // 
            // numTimeout
            // 
            this.numTimeout.Location = new System.Drawing.Point(122, 117);
            this.numTimeout.Maximum = new decimal(new int[] {1500,
                                                            0,
                                                            0,
                                                            0});
            this.numTimeout.Minimum = new decimal(new int[] {5,
                                                            0,
                                                            0,
                                                            0});
            this.numTimeout.Name = "numTimeout";
            this.numTimeout.Size = new System.Drawing.Size(51, 20);
            this.numTimeout.TabIndex = 5;
            this.numTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numTimeout.Value = new decimal(new int[] {15,
                                                            0,
                                                            0,
                                                            0});
            // 
            // labelOption
            // 
            this.labelOption.AutoSize = true;
            this.labelOption.Location = new System.Drawing.Point(10, 17);
            this.labelOption.Name = "labelOption";
            this.labelOption.Size = new System.Drawing.Size(43, 13);
            this.labelOption.TabIndex = 1;
            this.labelOption.Text = "Options";
            // 
            // btnSoundReset
            // 
            this.btnSoundReset.Location = new System.Drawing.Point(22, 163);
            this.btnSoundReset.Name = "btnSoundReset";
            this.btnSoundReset.Size = new System.Drawing.Size(99, 21);
            this.btnSoundReset.TabIndex = 3;
            this.btnSoundReset.Text = "&Reset";
            this.btnSoundReset.UseVisualStyleBackColor = true;
            this.btnSoundReset.Click += new System.EventHandler(this.btnSoundReset_Click);
            // 
            // btnSelectRingSound
            // 
            this.btnSelectRingSound.Location = new System.Drawing.Point(22, 17);
            this.btnSelectRingSound.Name = "btnSelectRingSound";
            this.btnSelectRingSound.Size = new System.Drawing.Size(99, 23);
            this.btnSelectRingSound.TabIndex = 0;
            this.btnSelectRingSound.Text = "SoundFile";
            this.btnSelectRingSound.UseVisualStyleBackColor = true;
            this.btnSelectRingSound.Click += new System.EventHandler(this.btnSelectRingSound_Click);
            // 
            // btnTestSound
            // 
            this.btnTestSound.Location = new System.Drawing.Point(22, 68);
            this.btnTestSound.Name = "btnTestSound";
            this.btnTestSound.Size = new System.Drawing.Size(99, 23);
            this.btnTestSound.TabIndex = 1;
            this.btnTestSound.Text = "Test";
            this.btnTestSound.UseVisualStyleBackColor = true;
            this.btnTestSound.Click += new System.EventHandler(this.btnTestSound_Click);
            this.btnTestSound.Paint += new System.Windows.Forms.PaintEventHandler(this.btnTestSound_Paint);
            // 
            // trackVolume
            // 
            this.trackVolume.Location = new System.Drawing.Point(16, 92);
            this.trackVolume.Maximum = 100;
            this.trackVolume.Name = "trackVolume";
            this.trackVolume.Size = new System.Drawing.Size(111, 45);
            this.trackVolume.SmallChange = 5;
            this.trackVolume.TabIndex = 2;
            this.trackVolume.TickFrequency = 10;
            this.trackVolume.Value = 100;
            this.trackVolume.ValueChanged += new System.EventHandler(this.trackVolume_ValueChanged);
            // 
            // labelVolume
            // 
            this.labelVolume.AutoSize = true;
            this.labelVolume.Location = new System.Drawing.Point(19, 124);
            this.labelVolume.Name = "labelVolume";
            this.labelVolume.Size = new System.Drawing.Size(71, 13);
            this.labelVolume.TabIndex = 14;
            this.labelVolume.Text = "Volume 100%";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.chbLoop);
            this.panel1.Controls.Add(this.labelVolume);
            this.panel1.Controls.Add(this.trackVolume);
            this.panel1.Controls.Add(this.btnTestSound);
            this.panel1.Controls.Add(this.btnSelectRingSound);
            this.panel1.Controls.Add(this.btnSoundReset);
            this.panel1.Location = new System.Drawing.Point(221, 37);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(134, 200);
            this.panel1.TabIndex = 13;
            // 
            // chbLoop
            // 
            this.chbLoop.AutoSize = true;
            this.chbLoop.Location = new System.Drawing.Point(24, 45);
            this.chbLoop.Name = "chbLoop";
            this.chbLoop.Size = new System.Drawing.Size(50, 17);
            this.chbLoop.TabIndex = 15;
            this.chbLoop.Text = "Loop";
            this.chbLoop.UseVisualStyleBackColor = true;
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 249);
            this.Controls.Add(this.labelOption);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.labelRingTone);
            this.Controls.Add(this.chkNumberFilter);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.Text = "Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSettings_FormClosing);
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackVolume)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chbStartWithWindows;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chbRing;
        private System.Windows.Forms.CheckBox chbUpdate;
        private System.Windows.Forms.ComboBox cbLineNumberFormat;
        private System.Windows.Forms.Label lblLineNumberFormat;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.CheckedListBox chkNumberFilter;
        private CheckBox chbFullScreen;
        private System.Windows.Forms.Label labelRingTone;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labelOption;
        private System.Windows.Forms.Button btnSoundReset;
        private System.Windows.Forms.Button btnSelectRingSound;
        private System.Windows.Forms.Button btnTestSound;
        private System.Windows.Forms.TrackBar trackVolume;
        private System.Windows.Forms.Label labelVolume;
        private System.Windows.Forms.Panel panel1;
        private CheckBox chbLoop;
        private Label lblTimeout;
        private NumericUpDown numTimeout;
        }

    /// <summary>
    /// Forwards irrKlang stop callbacks to the form currently registered in
    /// FormSettings.formSettings; each form holds one instance in soundEndReceiver.
    /// </summary>
    public class SoundEndEventReceiver : ISoundStopEventReceiver
        {
        /// <summary>
        /// irrKlang calls this on its own thread; FormSettings.OnSoundStopped moves the work onto
        /// the UI thread.
        /// </summary>
        public virtual void OnSoundStopped(ISound sound, StopEventCause reason, object userData)
            {
            // The static field is read once into a local, so a null written by FormClosing between
            // the check and the call does not matter. Invoke inside OnSoundStopped makes this
            // audio thread wait until the UI thread has handled the event.
            FormSettings form = FormSettings.formSettings;
            if (form != null)
                form.OnSoundStopped();
            // sound has stopped playing. 
            }
        }

    }
