/*
 * Keeps the order-routing options form and Config.User in step, both ways. OnLoad copies the
 * stored flags into the controls under a _selfUpdate lock, and each change handler writes its
 * control's state back only while that lock is not held. The robot checkbox and robot preference
 * button are disabled after loading, so the user can't change those two from here.
 */
using LorraLin.Common.Utils;
using System;
using System.Windows.Forms;


namespace LorraLin.Interface.Core
{
	public partial class FrmConfigOrders : Form
	{
        private IRegistry _context;
        private BoolLock _selfUpdate = new BoolLock();

		public FrmConfigOrders(IRegistry context)
		{
			InitializeComponent();
            _context = context;
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            using (_selfUpdate.CreateLock())
            {
                // Config.User is read here with no null check, so it must be set before the form
                // loads.
                chkSendExcOrderToOms.Checked = Config.User.SendExcOrderToOms;
                chkSendExcOrderToRobot.Checked = Config.User.SendExcOrderToRobot;
                // Both preference radio buttons sit directly on the form, so checking the robot
                // one here unchecks the OMS one. If both stored flags are true, only the robot
                // preference shows.
                rbtPreferExcOrderToOms.Checked = Config.User.PreferExcOrderToOms;
                rbtPreferExcOrderToRobot.Checked = Config.User.PreferExcOrderToRobot;
                chkIntradayPositionReversionUseCounterPx.Checked = Config.User.IntradayPositionReversionUseCounterPx;

                chkSendExcOrderToRobot.Enabled = false; // 暂时屏蔽自动下单到 robot
                rbtPreferExcOrderToRobot.Enabled = false; // 暂时屏蔽自动下单到 robot
            }
        }


        private void chkSendExcOrderToOms_CheckedChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate.Locked)
                Config.User.SendExcOrderToOms = chkSendExcOrderToOms.Checked;
        }

        private void chkSendExcOrderToRobot_CheckedChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate.Locked)
                Config.User.SendExcOrderToRobot = chkSendExcOrderToRobot.Checked;
        }

        private void rbtPreferExcOrderToOms_CheckedChanged(object sender, EventArgs e)
        {
            SavePreferExcOrder();
        }

        private void rbtPreferExcOrderToRobot_CheckedChanged(object sender, EventArgs e)
        {
            SavePreferExcOrder();
        }

        /// <summary>
        /// Writes both preference flags from the current radio states on every call, so the stored
        /// pair matches the two buttons. When the selection moves, both buttons raise this, and the
        /// second call stores the same result.
        /// </summary>
        private void SavePreferExcOrder()
        {
            if (_selfUpdate.Locked)
                return;

            Config.User.PreferExcOrderToOms = rbtPreferExcOrderToOms.Checked;
            Config.User.PreferExcOrderToRobot = rbtPreferExcOrderToRobot.Checked;
        }

        private void chkIntradayPositionReversionUseCounterPx_CheckedChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate.Locked)
                Config.User.IntradayPositionReversionUseCounterPx = chkIntradayPositionReversionUseCounterPx.Checked;
        }
    }
}
