/*
 * UserControl that edits a Condition.Alert. The Statement setter copies the alert's fields into
 * the controls, and SaveAlert writes them back. Edits to the message text or selection, the
 * mini-log and message-box checkboxes and the sound path raise Updated. The play-sound checkbox
 * only enables or disables the sound controls. Two buttons preview the alert box and the chosen
 * sound.
 */
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    public partial class AlertWidget : UserControl, IUpdateable
    {
        private IStatement _statement;

        public AlertWidget()
        {
            InitializeComponent();
            // Calling the handler directly aligns the sound controls' Enabled state with the
            // checkbox's initial Checked value. It also fills the sound combo before any alert is
            // loaded.
            chkPlaySound_CheckedChanged(null, null);
        }

        #region IUpdateable Members
        public event Action<Object> Updated;
        #endregion

        /// <summary>
        /// The statement must be a Condition.Alert; any other type fails the cast.
        /// </summary>
        internal IStatement Statement
        {
            get
            {
                return _statement;
            }
            set
            {
                _statement = value;
                Condition.Alert alert = (Condition.Alert)value;
                // Assigning the controls fires their change handlers, so Updated is already raised
                // while an alert is being loaded.
                cmbMsg.Text = alert.Message;
                chkShowMiniLog.Checked = alert.ShowMiniLog;
                chkShowMessageBox.Checked = alert.ShowMessageBox;
                // When the alert has sound off and no sound name, the sound controls are left
                // untouched and keep the defaults loaded by the constructor.
                if (alert.PlaySound || !string.IsNullOrEmpty(alert.SoundName))
                {
                    chkPlaySound.Checked = alert.PlaySound;
                    Utils.FillCmbWithDefaultSoundFiles(cmbSoundPath);
                    Utils.SelectSoundPath(cmbSoundPath, alert.SoundName);
                }
            }
        }
        /// <summary>
        /// Reverse of the Statement setter. The sound name saved is whatever text the sound combo
        /// currently displays.
        /// </summary>
        public void SaveAlert(Condition.Alert alert)
        {
            alert.Message = cmbMsg.Text;
            alert.ShowMiniLog = chkShowMiniLog.Checked;
            alert.ShowMessageBox = chkShowMessageBox.Checked;
            alert.PlaySound = chkPlaySound.Checked;
            alert.SoundName = cmbSoundPath.Text;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void chkPlaySound_CheckedChanged(object sender, EventArgs e)
        {
            var active = chkPlaySound.Checked;
            cmbSoundPath.Enabled = active;
            btnSoundTest.Enabled = active;
            btnSoundBrowse.Enabled = active;
            if (cmbSoundPath.Items.Count == 0)
            {
                Utils.FillCmbWithDefaultSoundFiles(cmbSoundPath);
            }
        }

        private void cmbMsg_TextChanged(object sender, EventArgs e)
        {
            InvokeUpdated();
        }

        private void chkShowMiniLog_CheckedChanged(object sender, EventArgs e)
        {
            InvokeUpdated();
        }

        private void chkShowMessageBox_CheckedChanged(object sender, EventArgs e)
        {
            InvokeUpdated();
        }

        private void cmbSoundPath_TextChanged(object sender, EventArgs e)
        {
            InvokeUpdated();
        }

        private void cmbMsg_SelectedIndexChanged(object sender, EventArgs e)
        {
            InvokeUpdated();
        }

        /// <summary>
        /// Copying the event to a local first means a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        private void InvokeUpdated()
        {
            var updated = Updated;
            if (updated != null)
                updated(this);
        }

        private void btnTestAlertBox_Click(object sender, EventArgs e)
        {
            // Uses the shared alert form and the IfThen enclosing the statement. Statement must
            // have been set first, because _statement is dereferenced.
            FrmAlertBox form = FrmAlertBox.Instance;
            var ifThen = _statement.FindParentOfType<IfThen>();
            if (cmbMsg.Text.Trim().Length > 0)
                form.ShowAlert(ifThen, cmbMsg.Text);
            else
                form.ShowAlert(ifThen, cmbMsg.Text);
        }

        private void btnSoundTest_Click(object sender, EventArgs e)
        {
            // The combo's display text is mapped back to a playable sound path by Utils before it
            // is played.
            string name = Utils.RetrieveOriginalSoundPath(cmbSoundPath);
            EventManager.PlaySound(name, "Sound test");
        }

        private void btnSoundBrowse_Click(object sender, EventArgs e)
        {
            var path = Utils.ShowSoundConfigSelectDialog(this);
            // A null path means no file was chosen, so the current selection stays.
            if (path == null)
                return;
            Utils.SelectSoundPath(cmbSoundPath, path);
        }
    }

}
