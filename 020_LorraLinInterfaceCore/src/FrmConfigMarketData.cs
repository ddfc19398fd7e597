/*
 * Keeps a market-data settings form and the shared Config.User settings in step, both ways. OnLoad
 * copies each stored setting into its control inside a _selfUpdate lock. The event handlers then
 * write each control's new state back into Config.User as the user changes it. Two settings don't
 * map one control to one field: the double-check interval is folded together with its checkbox,
 * and four radio buttons map onto one display-mode enum. Every handler returns early when
 * Config.User is null, so nothing is stored until a user config exists.
 */
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System;
using System.Windows.Forms;


namespace LorraLin.Interface.Core
{
	public partial class FrmConfigMarketData : Form
	{
        private IRegistry _context;
        /// <summary>
        /// Held while OnLoad fills the controls; the interval and radio handlers test Locked so the
        /// values set there are not written back to Config.User.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

		public FrmConfigMarketData(IRegistry context)
		{
			InitializeComponent();
            _context = context;
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // 不优雅的方式
            if (Config.User == null)
            {
                Log.Error("Can't load MarketData config before finishing Login to server");
                return;
            }

            using (_selfUpdate.CreateLock())
            {
                // double.MinValue marks the check as turned off. For example, a stored 20 checks
                // the box and shows 20, while MinValue unchecks it and leaves the up-down at its
                // designer value of 20.
                var i = Config.User.DoubleCheckBooksInterval;
                if (i != double.MinValue)
                {
                    chkDoubleCheckBooks.Checked = true;
                    nudDoubleCheckBooksInterval.Value = (decimal)i;
                }

                else
                {
                    chkDoubleCheckBooks.Checked = false;
                }

                // A mode outside these four cases leaves every radio button unchecked.
                switch (Config.User.CodeDisplayMode)
                {
                    case UserConfigSet.CodeDisplayModes.CodeBeforeName:
                        rbtCodeName.Checked = true;
                        break;

                    case UserConfigSet.CodeDisplayModes.NameBeforeCode:
                        rbtNameCode.Checked = true;
                        break;

                    case UserConfigSet.CodeDisplayModes.CodeOnly:
                        rbtCodeOnly.Checked = true;
                        break;

                    case UserConfigSet.CodeDisplayModes.NameOnly:
                        rbtNameOnly.Checked = true;
                        break;
                }

                // Changing a checkbox here can raise its handler; those four handlers don't test
                // _selfUpdate, so they write the just-loaded value back unchanged.
                chkAutoUpdateNewFrmPositionPrices.Checked = Config.User.AutoUpdateNewFrmPositionPrices;
                chkSaveMdLog.Checked = Config.User.SaveMdLog;
                chkKeepHistoryBook.Checked = Config.User.KeepHistoryBook;
                chkRetrieveSvFromMdFeed.Checked = Config.User.RetrieveSvFromMdFeed;
                lblDtgRowBackColor.BackColor = Config.User.QuotesDtgRowBackColor;
                lblDtgAltRowBackColor.BackColor = Config.User.QuotesDtgAltRowBackColor;
            }
        }

        private void chkDoubleCheckBooks_CheckedChanged(object sender, EventArgs e)
        {
            SaveDoubleCheckBooks();
        }

        private void nudDoubleCheckBooksInterval_ValueChanged(object sender, EventArgs e)
        {
            SaveDoubleCheckBooks();
        }

        /// <summary>
        /// Called from both the checkbox and the up-down change events, it folds the two into one
        /// stored value. Unchecked stores double.MinValue whatever the up-down shows; checked
        /// stores the up-down value, e.g. 25 becomes 25.0.
        /// </summary>
        private void SaveDoubleCheckBooks()
        {
            if (_selfUpdate.Locked || Config.User == null)
                return;

            if (chkDoubleCheckBooks.Checked == false)
            {
                Config.User.DoubleCheckBooksInterval = double.MinValue;
                return;
            }

            Config.User.DoubleCheckBooksInterval = (double)nudDoubleCheckBooksInterval.Value;
        }

        private void chkAutoUpdateNewFrmPositionPrices_CheckedChanged(object sender, EventArgs e)
        {
            if (Config.User == null)
                return;
            Config.User.AutoUpdateNewFrmPositionPrices = chkAutoUpdateNewFrmPositionPrices.Checked;
        }

        private void chkSaveMdLog_CheckedChanged(object sender, EventArgs e)
        {
            if (Config.User == null)
                return;
            Config.User.SaveMdLog = chkSaveMdLog.Checked;
        }

        private void chkKeepHistoryBook_CheckedChanged(object sender, EventArgs e)
        {
            if (Config.User == null)
                return;
            Config.User.KeepHistoryBook = chkKeepHistoryBook.Checked;
        }

        private void chkRetrieveSvFromMdFeed_CheckedChanged(object sender, EventArgs e)
        {
            if (Config.User == null)
                return;
            Config.User.RetrieveSvFromMdFeed = chkRetrieveSvFromMdFeed.Checked;
        }

        private void lblDtgRowBackColor_Click(object sender, EventArgs e)
        {
            // The label's BackColor is copied to Config.User only when the helper returns true;
            // otherwise the stored color stays as it was.
            if (Config.User != null && Utils.ShowColorDialogAndAssignBackColor(lblDtgRowBackColor))
                Config.User.QuotesDtgRowBackColor = lblDtgRowBackColor.BackColor;
        }

        private void lblDtgAltRowBackColor_Click(object sender, EventArgs e)
        {
            if (Config.User != null && Utils.ShowColorDialogAndAssignBackColor(lblDtgAltRowBackColor))
                Config.User.QuotesDtgAltRowBackColor = lblDtgAltRowBackColor.BackColor;
        }

        private void rbtNameOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked || Config.User == null)
                return;

            // Checking one radio button in flpAccountDesc unchecks the one checked before, and
            // both raise CheckedChanged. This test makes only the newly checked button set
            // CodeDisplayMode. The other three handlers follow the same pattern.
            if (rbtNameOnly.Checked)
                Config.User.CodeDisplayMode = UserConfigSet.CodeDisplayModes.NameOnly;
        }

        private void rbtNameCode_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked || Config.User == null)
                return;

            if (rbtNameCode.Checked)
                Config.User.CodeDisplayMode = UserConfigSet.CodeDisplayModes.NameBeforeCode;
        }

        private void rbtCodeName_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked || Config.User == null)
                return;

            if (rbtCodeName.Checked)
                Config.User.CodeDisplayMode = UserConfigSet.CodeDisplayModes.CodeBeforeName;
        }

        private void rbtCodeOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked || Config.User == null)
                return;

            if (rbtCodeOnly.Checked)
                Config.User.CodeDisplayMode = UserConfigSet.CodeDisplayModes.CodeOnly;
        }
    }
}
