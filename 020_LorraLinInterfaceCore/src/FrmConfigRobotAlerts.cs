/*
 * Shows the user's ticket alert and fat-finger settings from Config.User and writes each edit
 * straight back to it, with no separate save step. On Load, LoadData copies every stored value
 * into its control while _selfUpdate is held. Every change handler first checks that lock, so
 * these programmatic assignments are not echoed back into the config. The cash-quantity and
 * percent-coefficient levels are stored as lists and go through helpers that replace one element
 * and reassign the whole list. The two percentage text boxes are formatted and parsed with the
 * IFormatProvider taken from the registry.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using LorraLin.Common.Utils;
using LorraLin.Fix.Text;

namespace LorraLin.Interface.Core
{
	public partial class FrmConfigRobotAlerts : Form
	{
		/// <summary>
		/// Supplied by the caller and used here only to fetch the IFormatProvider for the two
		/// percentage text boxes.
		/// </summary>
		private readonly IWriteableRegistry _context;

		/// <summary>
		/// Held while LoadData runs. While Locked is true every handler returns at once, so setting
		/// Checked, Value or Text during loading does not write back to Config.User.
		/// </summary>
		private readonly BoolLock _selfUpdate = new BoolLock();

		public FrmConfigRobotAlerts(IWriteableRegistry context)
		{
			InitializeComponent();
			_context = context;
		}

		private void LoadData()
		{
			// Fetched once so both percentages are shown with the same provider the TextChanged
			// handlers later use for parsing.
			var iFormatProvider = _context.Get<IFormatProvider>();
			using (_selfUpdate.CreateLock())
			{
				chkFatFingerEnabled.Checked = Config.User.TicketFatFingerEnabled;
				chkFatFingerBlockOnError.Checked = Config.User.TicketFatFingerBlockOnError;
				chkBmfCashQtyFatFinger.Checked = Config.User.TicketBmfCashQtyFatFingerEnabled;
				chkKeepEqualQtySpread.Checked = Config.User.TicketSpreadAndMultilegKeepEqualQtyEnabled;

				// Assigning a value outside a NumericUpDown's Minimum..Maximum range throws
				// ArgumentOutOfRangeException, so stored thresholds must fit the ranges set by the
				// designer and resources.
				nudBvspQtyFatFingerWarn.Value = Config.User.TicketBvspQtyFatFingerWarn;
				nudBvspQtyFatFingerError.Value = Config.User.TicketBvspQtyFatFingerError;

				nudBvspCashQtyFatFingerWarn.Value = Config.User.TicketBvspCashQtyFatFingerWarn;
				nudBvspCashQtyFatFingerError.Value = Config.User.TicketBvspCashQtyFatFingerError;

				nudFeeFatFingerError.Value = Config.User.TicketFeeFatFingerError;

				nudBmfQtyFatFingerWarn.Value = Config.User.TicketBmfQtyFatFingerWarn;
				nudBmfQtyFatFingerError.Value = Config.User.TicketBmfQtyFatFingerError;

				nudBmfCashQtyFatFingerWarn.Value = Config.User.TicketBmfCashQtyFatFingerWarn;
				nudBmfCashQtyFatFingerError.Value = Config.User.TicketBmfCashQtyFatFingerError;

				nudBmfIndQtyFatFingerWarn.Value = Config.User.TicketBmfIndQtyFatFingerWarn;
				nudBmfIndQtyFatFingerError.Value = Config.User.TicketBmfIndQtyFatFingerError;

				txtTicketOutOfCoefficientWarningPercentage.Text = Config.User.TicketOutOfCoefficientWarningPercentage.ToString(iFormatProvider);
				txtTicketIntoCoefficientWarningPercentage.Text = Config.User.TicketIntoCoefficientWarningPercentage.ToString(iFormatProvider);

				chkTicketCrossValidateFatFingerCashQtyFromQty.Checked = Config.User.TicketCrossValidateFatFingerCashQtyFromQty;

				// When this application setting is false, the whole fat-finger panel, including
				// its table and checkboxes, is disabled: values still show but cannot be edited.
				pnlFatFingers.Enabled = Config.Application.EnableFatFingerEdit;

				// The stored list may hold fewer entries than there are boxes, so each index is
				// read only if present. With Count 2, boxes 0 and 1 get stored values and boxes 2
				// and 3 keep their designer values.
				var cashQtyWarningLevels = Config.User.CashQtyWarningLevels;
				if (cashQtyWarningLevels.Count > 0) { nudCashQtyAlertValue0.Value = (decimal)cashQtyWarningLevels[0]; }
				if (cashQtyWarningLevels.Count > 1) { nudCashQtyAlertValue1.Value = (decimal)cashQtyWarningLevels[1]; }
				if (cashQtyWarningLevels.Count > 2) { nudCashQtyAlertValue2.Value = (decimal)cashQtyWarningLevels[2]; }
				if (cashQtyWarningLevels.Count > 3) { nudCashQtyAlertValue3.Value = (decimal)cashQtyWarningLevels[3]; }

				// Controls are numbered 1 to 3 but map to list indices 0 to 2.
				var percentCoefWarningLevels = Config.User.PercentCoefWarningLevels;
				if (percentCoefWarningLevels.Count > 0) { nudPercentCoefAlert1.Value = (decimal)percentCoefWarningLevels[0]; }
				if (percentCoefWarningLevels.Count > 1) { nudPercentCoefAlert2.Value = (decimal)percentCoefWarningLevels[1]; }
				if (percentCoefWarningLevels.Count > 2) { nudPercentCoefAlert3.Value = (decimal)percentCoefWarningLevels[2]; }
			}
		}

		private void FrmConfigRobotAlerts_Load(object sender, EventArgs e)
		{
			LoadData();
		}

		private void txtTicketIntoCoefficientWarningPercentage_TextChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			// A failed parse, such as an empty box or a lone minus sign while typing, leaves the
			// stored percentage unchanged. With a provider whose decimal separator is '.',
			// "1,250.5" parses to 1250.5 because thousands separators are allowed.
			if (double.TryParse(txtTicketIntoCoefficientWarningPercentage.Text, NumberStyles.Float | NumberStyles.AllowThousands, _context.Get<IFormatProvider>(), out var percent))
			{
				Config.User.TicketIntoCoefficientWarningPercentage = percent;
			}
		}

		private void txtTicketOutOfCoefficientWarningPercentage_TextChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			// Same parsing rule as the into-coefficient box; only the target setting differs.
			if (double.TryParse(txtTicketOutOfCoefficientWarningPercentage.Text, NumberStyles.Float | NumberStyles.AllowThousands, _context.Get<IFormatProvider>(), out var percent))
			{
				Config.User.TicketOutOfCoefficientWarningPercentage = percent;
			}
		}

		/// <summary>
		/// Each of the four cash-quantity boxes passes its own fixed list index, 0 to 3, to the
		/// shared helper.
		/// </summary>
		private void nudCashQtyAlertValue0_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			SetCashQtyWarningLevel(nudCashQtyAlertValue0.Value, 0);
		}

		private void nudCashQtyAlertValue1_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			SetCashQtyWarningLevel(nudCashQtyAlertValue1.Value, 1);
		}

		private void nudCashQtyAlertValue2_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			SetCashQtyWarningLevel(nudCashQtyAlertValue2.Value, 2);
		}

		private void nudCashQtyAlertValue3_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			SetCashQtyWarningLevel(nudCashQtyAlertValue3.Value, 3);
		}

		/// <summary>
		/// Converts the decimal to double and replaces the element at levelIndex through SetElem.
		/// It then assigns the list back to Config.User.CashQtyWarningLevels so that property's
		/// setter runs with the updated list. The lock check repeats the callers' guard, so a
		/// direct call during LoadData writes nothing either.
		/// </summary>
		private void SetCashQtyWarningLevel(decimal valueDecimal, int levelIndex)
		{
			if (_selfUpdate.Locked) { return; }

			var value = (double)valueDecimal;
			var levels = Config.User.CashQtyWarningLevels;
			levels.SetElem(levelIndex, value, value);
			Config.User.CashQtyWarningLevels = levels;
		}

		private void nudPercentCoefAlert1_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			SetPercentCoefWarningLevel(nudPercentCoefAlert1.Value, 0);
		}

		private void nudPercentCoefAlert2_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			SetPercentCoefWarningLevel(nudPercentCoefAlert2.Value, 1);
		}

		private void nudPercentCoefAlert3_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			SetPercentCoefWarningLevel(nudPercentCoefAlert3.Value, 2);
		}

		/// <summary>
		/// Same steps as SetCashQtyWarningLevel, applied to PercentCoefWarningLevels.
		/// </summary>
		private void SetPercentCoefWarningLevel(decimal valueDecimal, int levelIndex)
		{
			if (_selfUpdate.Locked) { return; }

			var value = (double)valueDecimal;
			var levels = Config.User.PercentCoefWarningLevels;
			levels.SetElem(levelIndex, value, value);
			Config.User.PercentCoefWarningLevels = levels;
		}

		/// <summary>
		/// Fat-finger thresholds are assigned the control's decimal Value directly, with no
		/// conversion to double as done for the warning levels.
		/// </summary>
		private void nudBvspQtyFatFingerWarn_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBvspQtyFatFingerWarn = nudBvspQtyFatFingerWarn.Value;
		}

		private void nudBvspQtyFatFingerError_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBvspQtyFatFingerError = nudBvspQtyFatFingerError.Value;
		}

		private void nudBmfQtyFatFingerWarn_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBmfQtyFatFingerWarn = nudBmfQtyFatFingerWarn.Value;
		}

		private void nudBmfQtyFatFingerError_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBmfQtyFatFingerError = nudBmfQtyFatFingerError.Value;
		}

		private void nudBmfIndQtyFatFingerWarn_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBmfIndQtyFatFingerWarn = nudBmfIndQtyFatFingerWarn.Value;
		}

		private void nudBmfIndQtyFatFingerError_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBmfIndQtyFatFingerError = nudBmfIndQtyFatFingerError.Value;
		}

		/// <summary>
		/// The fee row has only an error threshold; no warn control exists for it.
		/// </summary>
		private void nudFeeFatFingerError_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketFeeFatFingerError = nudFeeFatFingerError.Value;
		}

		private void nudBvspCashQtyFatFingerWarn_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBvspCashQtyFatFingerWarn = nudBvspCashQtyFatFingerWarn.Value;
		}

		private void nudBvspCashQtyFatFingerError_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBvspCashQtyFatFingerError = nudBvspCashQtyFatFingerError.Value;
		}

		private void nudBmfCashQtyFatFingerWarn_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBmfCashQtyFatFingerWarn = nudBmfCashQtyFatFingerWarn.Value;
		}

		private void nudBmfCashQtyFatFingerError_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBmfCashQtyFatFingerError = nudBmfCashQtyFatFingerError.Value;
		}

		/// <summary>
		/// Checkbox handlers copy Checked straight to their setting. chkFatFingerEnabled does not
		/// enable or disable the other fat-finger controls on this form.
		/// </summary>
		private void chkTicketCrossValidateFatFingerCashQtyFromQty_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketCrossValidateFatFingerCashQtyFromQty = chkTicketCrossValidateFatFingerCashQtyFromQty.Checked;
		}

		private void chkFatFingerEnabled_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketFatFingerEnabled = chkFatFingerEnabled.Checked;
		}

		private void chkFatFingerBlockOnError_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketFatFingerBlockOnError = chkFatFingerBlockOnError.Checked;
		}

		private void chkBmfCashQtyFatFinger_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketBmfCashQtyFatFingerEnabled = chkBmfCashQtyFatFinger.Checked;
		}

		/// <summary>
		/// This checkbox sits outside pnlFatFingers, so it stays editable when fat-finger editing
		/// is disabled.
		/// </summary>
		private void chkKeepEqualQtySpread_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) { return; }

			Config.User.TicketSpreadAndMultilegKeepEqualQtyEnabled = chkKeepEqualQtySpread.Checked;
		}
	}
}
