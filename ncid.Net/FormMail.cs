/*
 * Builds the mail settings dialog in code: a check box for sending a mail on each incoming call,
 * five labelled text boxes for SMTP server, user, password, sender and recipient, and OK and
 * Cancel buttons. When the form loads, the boxes are filled from Settings.Default. OK writes the
 * trimmed values back and saves them. Cancel closes the dialog without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ncid.Net
{
    /// <summary>
    /// Options > E-Mail: the mail notice of an incoming call. OK saves the settings that
    /// FormMain.SendMail reads.
    /// </summary>
    public class FormMail : Form
    {
        private CheckBox chbSendCall;
        private TextBox txtServer;
        private TextBox txtUser;
        private TextBox txtPassword;
        private TextBox txtMailFrom;
        private TextBox txtMailTo;
        private Button btnOK;
        private Button btnCancel;

        public FormMail()
        {
            this.chbSendCall = new CheckBox();
            this.chbSendCall.Name = "chbSendCall";
            this.chbSendCall.Text = ncid_Net.MAIL_Send;
            this.chbSendCall.SetBounds(12, 12, 260, 20);
            this.Controls.Add(this.chbSendCall);

            this.txtServer = this.AddField("txtServer", "SMTP server", 1);
            this.txtUser = this.AddField("txtUser", "User", 2);
            this.txtPassword = this.AddField("txtPassword", "Password", 3);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtMailFrom = this.AddField("txtMailFrom", "From", 4);
            this.txtMailTo = this.AddField("txtMailTo", "To", 5);

            this.btnOK = new Button();
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.SetBounds(216, 192, 75, 23);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel = new Button();
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.SetBounds(297, 192, 75, 23);

            this.Text = "E-Mail";
            this.ClientSize = new Size(384, 227);
            this.Controls.AddRange(new Control[] { this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Load += new EventHandler(this.FormMail_Load);
        }

        /// <summary>
        /// Adds a label and a text box on one row and returns the box. Rows sit 30 pixels apart
        /// below the check box, with the label 3 pixels lower than its box. For example, row 3 puts
        /// the label at y 105 and the box at y 102. Row 5, the last, ends at y 182, above the
        /// buttons at 192.
        /// </summary>
        private TextBox AddField(string name, string text, int row)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(12, 15 + row * 30, 100, 20);

            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.SetBounds(120, 12 + row * 30, 252, 20);

            this.Controls.Add(label);
            this.Controls.Add(textBox);
            return textBox;
        }

        /// <summary>
        /// Values come from Settings.Default when the form loads, so the dialog shows what was last
        /// saved.
        /// </summary>
        private void FormMail_Load(object sender, EventArgs e)
        {
            this.chbSendCall.Checked = Settings.Default.SmtpSendCall;
            this.txtServer.Text = Settings.Default.SmtpServer;
            this.txtUser.Text = Settings.Default.SmtpUser;
            this.txtMailFrom.Text = Settings.Default.SmtpMailFrom;
            this.txtMailTo.Text = Settings.Default.SmtpMailTo;
            // The stored password is never shown; the box stays empty until a new one is typed.
            this.txtPassword.Text = string.Empty;
        }

        /// <summary>
        /// Runs on the OK click, before the form closes with the OK result set on the button. Each
        /// text is trimmed of surrounding spaces, and the single Save at the end writes every
        /// change at once.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Settings.Default.SmtpSendCall = this.chbSendCall.Checked;
            Settings.Default.SmtpServer = this.txtServer.Text.Trim();
            Settings.Default.SmtpUser = this.txtUser.Text.Trim();
            Settings.Default.SmtpMailFrom = this.txtMailFrom.Text.Trim();
            Settings.Default.SmtpMailTo = this.txtMailTo.Text.Trim();
            // An empty box keeps the stored password. A new one is kept only in its protected
            // form, which SendMail reads back with Helper.Decrypt.
            if (this.txtPassword.Text.Length > 0)
                Settings.Default.SmtpSecretPassword = Helper.Encrypt(this.txtPassword.Text);
            Settings.Default.Save();
        }
    }
}
