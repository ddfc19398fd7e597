/*
 * Turns a trigger's alert into up to three independent actions when executed. It can play a sound
 * through the event manager, or show a message box with the enclosing IfThen on the main form's
 * thread. It can also write an info line to the log. The sound and the log text get the trigger
 * label as a prefix; the box shows the bare message. ToString renders the message plus whichever
 * options are on, and Clone copies all five fields into a new, unlinked Alert.
 */
using System;
using System.Linq;
using System.Text;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Feeding.Stratker;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    public class Alert : BaseStatament, IStatement
    {
        public bool PlaySound;
        public bool ShowMiniLog;
        public bool ShowMessageBox;
        public string SoundName;
        public string Message;

        #region Object overrides
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.Append("Alert( ");
            str.AppendFormat("'{0}'", Message);
            if (ShowMiniLog) str.Append(", Minilog");
            if (ShowMessageBox) str.Append(", MessageBox");
            // The sound is listed only when it is both enabled and named; PlaySound with a null
            // SoundName prints nothing.
            if (PlaySound && SoundName != null) str.AppendFormat(", Sound='{0}'", SoundName);
            str.Append(" )");
            return str.ToString();
        }
        #endregion

        public override System.Windows.Forms.Control BuildControl()
        {
            AlertWidget widget = new AlertWidget();
            widget.Statement = this;
            return widget;
        }

        #region IStatement Members

        public override void Execute()
        {
            if (PlaySound) EventManager.PlaySound(SoundName, Resources.Trigger + ": " + Message);
            if (ShowMessageBox)
            {
                // BeginInvoke only queues the box, so off the UI thread the log line below can be
                // written before the box appears.
                if (FrmMain.Instance.InvokeRequired)
                    FrmMain.Instance.BeginInvoke(new Action(ShowMessageBox_UI));
                else
                    ShowMessageBox_UI();
            }
            if (ShowMiniLog) Log.Info(Resources.Trigger + ": " + Message);
        }

        public override object Clone()
        {
            Alert alert = new Alert();
            alert.PlaySound = this.PlaySound;
            alert.ShowMiniLog = this.ShowMiniLog;
            alert.ShowMessageBox = this.ShowMessageBox;
            alert.SoundName = this.SoundName;
            alert.Message = this.Message;
            return alert;
        }

        #endregion

        private void ShowMessageBox_UI()
        {
            IfThen ifThen = ConditionUtils.FindParentOfType<IfThen>(this);
            FrmAlertBox.Instance.ShowAlert(ifThen, Message);
        }
    }
}
