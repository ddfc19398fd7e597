/*
 * A validation-result form built entirely in code: bold title and message labels at the top, a
 * read-only, non-wrapping text box filling the middle with the machine details, and one button at
 * the bottom. The properties pass text straight through to these controls, and CloseButton only
 * swaps the button's caption between two resource strings.
 */
using System.Drawing;
using System.Windows.Forms;
using LorraLin.License.Properties;

namespace LorraLin.License
{
    /// <summary>
    /// The result of a licence validation: its title, the message and the machine's details to
    /// send to support (selectable, so they can be copied). An error shows a close button that
    /// dismisses it; a warning an OK button.
    /// </summary>
    public class FrmValidationResult : Form
    {
        private readonly Label lblTitle;
        private readonly Label lblDetails;
        private readonly TextBox txtMachineDetails;
        private readonly Button btnClose;

        public FrmValidationResult()
        {
            Text = "LorraLin.License";
            Size = new Size(560, 420);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = true;

            lblTitle = new Label { Dock = DockStyle.Top, Height = 28, Font = new Font(Font, FontStyle.Bold), Padding = new Padding(6, 6, 6, 0) };
            lblDetails = new Label { Dock = DockStyle.Top, Height = 60, Padding = new Padding(6) };
            txtMachineDetails = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            btnClose = new Button { Dock = DockStyle.Bottom, Height = 30, Text = Resources.ActionOk, DialogResult = DialogResult.OK };
            // Close() also dismisses the form when it is shown modeless; when it is shown as a
            // dialog, the button's DialogResult already ends it with OK.
            btnClose.Click += (s, e) => Close();

            // Docked controls are laid out from the last one added, so the Fill box goes in first
            // and gets only the space the labels and button leave.
            Controls.Add(txtMachineDetails);
            Controls.Add(btnClose);
            Controls.Add(lblDetails);
            Controls.Add(lblTitle);
            AcceptButton = btnClose;
        }

        public bool CloseButton
        {
            // There is no separate flag: the value is true only while the caption equals the
            // ActionClose text.
            get { return btnClose.Text == Resources.ActionClose; }
            set { btnClose.Text = value ? Resources.ActionClose : Resources.ActionOk; }
        }

        public string MessageTitle
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public string MessageDetails
        {
            get { return lblDetails.Text; }
            set { lblDetails.Text = value; }
        }

        public string MachineDetails
        {
            get { return txtMachineDetails.Text; }
            set { txtMachineDetails.Text = value; }
        }
    }
}
