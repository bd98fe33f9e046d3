/*
 * Shows a small fixed-size dialog, centred on its owner, with the application's product name and
 * version, and closes with an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ncid.Net
{
    /// <summary>
    /// Info > About: the product's name and version.
    /// </summary>
    public class AboutBox : Form
    {
        private Label labelProduct;
        private Button okButton;

        public AboutBox()
        {
            this.labelProduct = new Label();
            this.labelProduct.Name = "labelProduct";
            // Name and version come from the assembly attributes that Application reads, so the
            // text follows the build.
            this.labelProduct.Text = Application.ProductName + " " + Application.ProductVersion;
            this.labelProduct.SetBounds(12, 12, 260, 20);

            this.okButton = new Button();
            this.okButton.Text = "OK";
            // With DialogResult set, a click closes the dialog shown modally and returns OK; the
            // AcceptButton setting below lets Enter do the same.
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.SetBounds(197, 44, 75, 23);

            this.Text = Application.ProductName;
            this.ClientSize = new Size(284, 79);
            this.Controls.AddRange(new Control[] { this.labelProduct, this.okButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.AcceptButton = this.okButton;
            this.Icon = ncid_Net.PhoneOn;
        }
    }
}
