using System;
using System.Drawing;
using System.Windows.Forms;

namespace ncid.Net
{
    /// <summary>
    /// A modal prompt for one line of text.
    /// </summary>
    public static class InputDialog
    {
        /// <summary>
        /// Returns the text typed, or null when the prompt is cancelled.
        /// </summary>
        public static string InputBox(IWin32Window owner, string title, string prompt, int maxLength)
        {
            using (Form form = new Form())
            {
                Label label = new Label();
                label.Text = prompt;
                label.SetBounds(12, 12, 372, 16);

                TextBox textBox = new TextBox();
                textBox.Name = "textBox";
                textBox.MaxLength = maxLength;
                textBox.SetBounds(12, 32, 372, 20);

                Button buttonOk = new Button();
                buttonOk.Text = "OK";
                buttonOk.DialogResult = DialogResult.OK;
                buttonOk.SetBounds(228, 64, 75, 23);

                Button buttonCancel = new Button();
                buttonCancel.Text = "Cancel";
                buttonCancel.DialogResult = DialogResult.Cancel;
                buttonCancel.SetBounds(309, 64, 75, 23);

                form.Text = title;
                form.ClientSize = new Size(396, 99);
                form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.AcceptButton = buttonOk;
                form.CancelButton = buttonCancel;

                if (DialogResult.OK != form.ShowDialog(owner))
                    return null;
                return textBox.Text.Trim();
            }
        }
    }
}
