/*
 * Makes a click on a label toggle a paired checkbox, as long as that checkbox is enabled. The
 * constructor subscribes to the label's Click and the form's FormClosed events and keeps both
 * controls. When the form closes, the label's handler is detached.
 */
using System.Windows.Forms;
using LorraLin.Logging;
using LorraLin.Common;

#region Client Server using directives

using EFMsgs;
using LorraLin.ClientServer;

#endregion

namespace LorraLin.Interface.Core
{
    class CheckBoxLabel {

        Label _label;
        CheckBox _checkBox;

        public CheckBoxLabel( Label label, CheckBox checkBox, Form form ) {
            label.Click -= OnLabelClick;
            label.Click += OnLabelClick;
            form.FormClosed -= OnFormClosed;
            form.FormClosed += OnFormClosed;
            _label = label;
            _checkBox = checkBox;
        }

        private void OnLabelClick(object sender, System.EventArgs e) {
            // Disabled checkboxes are not toggled, matching a direct click.
            if (!_checkBox.Enabled) return;
            _checkBox.Checked = !_checkBox.Checked;
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e) {
            // Removes only the label subscription. After this, clicks on a reused label no longer
            // reach this instance's checkbox.
            _label.Click -= OnLabelClick;
        }
    }
}
