using System;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders {
    #region class FrmBiAutoExec

    /// <summary>
    /// FrmBiAutoExec class
    /// This is a partial class of FrmBiAutoExec holding the status message handling.
    /// </summary>
    public partial class FrmBiAutoExec : Form {
        /// <summary>
        /// tmAnimation.Tick event
        /// Fades out the status message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmAnimation_Tick(object sender, EventArgs e)
        {
            // Progress reaches 1 after about 3.3 seconds (1 / 0.3). With the 200 ms timer interval
            // that is about 17 ticks; at 1.5 s progress is 0.45.
            double progress = _statusAnimationTime.Elapsed.TotalSeconds * 0.3;
            if (progress >= 1) {
                tlpStatusMessage.Visible = false;
                _statusAnimationTime.Stop();
                return;
            }
            // The label drifts right by 0 to 5 px, because the int cast truncates and progress
            // stays below 1 here.
            Utils.SetMarginLeft(lblStatusMessage, (int)(progress * 6));
            // The text colour blends from black toward the Info back colour, so the message fades
            // into its panel.
            lblStatusMessage.ForeColor = ColorUtils.Interp(progress, Color.Black, SystemColors.Info);
        }

        /// <summary>
        /// Hides the status message
        /// </summary>
        private void ClearStatusMsg()
        {
            tlpStatusMessage.Visible = false;
        }

        /// <summary>
        /// Shows a status message with the given icon
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="msg"></param>
        private void SetStatusMsg(StatusIcon icon, string msg)
        {
            // A null message is rejected; hiding the message goes through ClearStatusMsg.
            if (msg == null)
                throw new NullReferenceException("FrmBiAutoExec.SetStatusMsg() - msg can't be null, use ClearStatusMsg().");

            lblStatusIcon.ImageIndex = (int)icon;
            lblStatusMessage.Text = msg;
            lblStatusMessage.ForeColor = Color.Black;
            tlpStatusMessage.Visible = true;
            // Only Check messages fade out. Any other icon stops the fade, so the message stays
            // until cleared, and it is logged as an error.
            switch (icon) {
                case StatusIcon.Check:
                    _statusAnimationTime.Restart();
                    tmAnimation.Start();
                    break;
                default:
                    tmAnimation.Stop();
                    Log.Error("BI AutoExec - Error status text: " + msg);
                    break;
            }
        }

        /// <summary>
        /// Shows a formatted status message with the given icon
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="msg"></param>
        /// <param name="args"></param>
        private void SetStatusMsg(StatusIcon icon, string msg, params object[] args)
        {
            SetStatusMsg(icon, string.Format(msg, args));
        }
    }
    #endregion
}
