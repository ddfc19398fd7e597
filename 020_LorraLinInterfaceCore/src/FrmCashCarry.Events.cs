using ProtocolFeaturesEnum = EFMsgs.Version.Features;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.App;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
  internal partial class FrmCashCarry : FrmStrategyBase, IOrderForm
  {
    #region InitExecutionOptions

    void InitExecutionOptions()
    {
      // Items are added in a fixed order: market, limit, keep-top-price. If all three are
      // disabled, the combo stays empty.
      if (!Config.Application.DisabledExecutionOptions.Contains(ExecutionOption.OnMarket))
        cmbExecutionOption.Items.Add(new DataItem<ExecutionOption>(ExecutionOption.OnMarket, Resources.ExecutionOptionOnMarket));
      if (!Config.Application.DisabledExecutionOptions.Contains(ExecutionOption.OnLimit))
        cmbExecutionOption.Items.Add(new DataItem<ExecutionOption>(ExecutionOption.OnLimit, Resources.ExecutionOptionOnLimit));
      if (!Config.Application.DisabledExecutionOptions.Contains(ExecutionOption.OnLimitKeepTopPrice))
        cmbExecutionOption.Items.Add(new DataItem<ExecutionOption>(ExecutionOption.OnLimitKeepTopPrice, Resources.ExecutionOptionOnLimitKeepTopPrice));
    }

    #endregion

    #region Events

    private void btnCalendar_Click(object sender, EventArgs e)
    {
      _utils.ShowCalendar(cmbSymbol.Text, chkAutoWorkDays, nudWorkDays);
    }

    private void nudDifference_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The text box is checked rather than Value, because a NumericUpDown keeps its last Value
      // when its text is cleared.
      if (IsVisibleAndEnabled(nudDifference) && Utils.GetNumericUpDownTextBox(nudDifference).Text.Trim().Length == 0)
      {
        // Only the wording of the message changes for the portfolio strategy.
        bool isPortfolioCarteira = Strategy == UiStrategy.PortfolioUpdateCashCarry;
        string msg = "";
        if (!isPortfolioCarteira)
        {
          msg = string.Format(Resources.ValueOfControlMustBeFilled, Resources.Difference);
        }
        else
        {
          msg = string.Format(Resources.ValueOfControlMustBeFilled, Resources.HelpFinancialLimTitle);
        }

        _errorValidator.ValidateError(nudDifference, msg);
      }
      else
        _errorValidator.ValidateSuccess(nudDifference);
    }

    #endregion

    #region OnEditModeUpdated

    private void OnEditModeUpdated()
    {
      UpdateStrategyValues();
      // When editing ends, the composition reverts to the robot's copy before the site checks run.
      if (!_frmIndexStocks.Edit)
      {
        _indexComp = _robotIndexComp;
        CheckIndexComp();
        CheckIndexFromSite(false, null);
        UpdateIndexFromSiteControls();
      }
    }

    #endregion

    #region OnStockSymbolsUpdated

    private void OnStockSymbolsUpdated()
    {
      UpdateStrategyValues();

      CheckIndexComp();
    }

    #endregion

    #region OnCalculatedIndexPriceUpdated

    private void OnCalculatedIndexPriceUpdated()
    {
      UpdateFormula();
    }

    #endregion

    #region nudWorkDays_ValueChanged

    private void nudWorkDays_ValueChanged(object sender, EventArgs e)
    {

      UpdateFormula();
    }

    #endregion

    private void dtpSuspendTime_ValueChanged(object sender, EventArgs e)
    {
      // So mostra a opcao se o E_SuspendSpread for diferente de zero
      bool visible = ProtocolFeatures >= ProtocolFeaturesEnum.SidSpread_IgnoreOpenClose &&
                     dtpSuspendTime.Value.TimeOfDay.Ticks != 0;
      chkSuspendSpreadClose.Visible = visible;
    }

    private void OnStocksExtraDialogsVisibleChanged(object sender)
    {
      lblDetachIndexStocks.Enabled = !_frmIndexStocks.PasteOptionsVisible && !_frmIndexStocks.RemoveStockVisible;
      // Paste options take precedence when both dialogs are visible. Hiding them does not reset
      // the height here.
      if (_frmIndexStocks.PasteOptionsVisible || _frmIndexStocks.RemoveStockVisible)
      {
        // With options visible, the window must be enlarged
        // so that the new panels can be displayed.
        if (_frmIndexStocks.PasteOptionsVisible)
          Height = HEIGHT_WITH_PASTE_OPTIONS;
        else
          Height = HEIGHT_WITH_REMOVE_STOCK_OPTIONS;
        ParentFrmOrder.ScheduleUpdateSize();
      }
    }

    #region cmbExecutionOption_SelectedIndexChanged

    private void cmbExecutionOption_SelectedIndexChanged(object sender, EventArgs e)
    {
      ValidateJumpCorrectQty();
    }

    #endregion

    #region chkJumpCorrectQty_CheckedChanged

    private void chkJumpCorrectQty_CheckedChanged(object sender, EventArgs e)
    {
      ValidateJumpCorrectQty();
    }

    #endregion

    #region ValidateJumpCorrectQty

    private void ValidateJumpCorrectQty()
    {
      // Assumes an item is selected; a null SelectedItem makes the cast null and .Value throws.
      var selectedOption = ((DataItem<ExecutionOption>)cmbExecutionOption.SelectedItem).Value;
      switch (selectedOption)
      {
        // Both limit-type options reject the quantity jump. Both the combo and the checkbox call
        // this, so the error follows whichever changes last.
        case ExecutionOption.OnLimit:
        case ExecutionOption.OnLimitKeepTopPrice:
          if (chkJumpCorrectQty.Checked)
            _errorValidator.ValidateError(chkJumpCorrectQty, Resources.CantUseJumpCorrectQtyWithExecutionOptionOnLimit, chkJumpCorrectQty.Text, cmbExecutionOption.Text);
          else
            _errorValidator.ValidateSuccess(chkJumpCorrectQty);
          break;
        default:
          _errorValidator.ValidateSuccess(chkJumpCorrectQty);
          break;
      }
    }

    #endregion

    #region CompareIndexDifInv

    private int CompareIndexDifInv(KeyValuePair<tuple<double, double>, string> a, KeyValuePair<tuple<double, double>, string> b)
    {
      var key1 = a.Key;
      var key2 = b.Key;
      double x = Math.Abs(key1.First - key1.Second);
      double y = Math.Abs(key2.First - key2.Second);
      // Sorts in descending order of the absolute difference between the two key values. For
      // example, (10,7) gives 3 and (5,9) gives 4, so b sorts first.
      return -x.CompareTo(y);
    }

    #endregion

    #region OnGridLayoutAreaUpdated

    private void OnGridLayoutAreaUpdated(object sender, Rectangle area)
    {
      // The 4 pixels leave a margin below the grid area. Width is copied from the current client
      // size, so only the height test can trigger a resize: the form always grows, but shrinks
      // only when more than 6 pixels too tall. With a height of 300, a bottom of 290 gives 294,
      // which is not below 294, so nothing is resized.
      Size newClientSize = new Size(ClientSize.Width, area.Bottom + 4);

      // Only updates size if same is very different, to prevent a recursive loop 
      // by updating size -> Step size? -> compute new positions -> update area -> update size...
      if (newClientSize.Width > ClientSize.Width ||
          newClientSize.Width < ClientSize.Width - 6 ||
          newClientSize.Height > ClientSize.Height ||
          newClientSize.Height < ClientSize.Height - 6)
      {
        var isCashCarryTwap = Strategy == UiStrategy.CashCarryTwap;
        if (isCashCarryTwap)
        {
          // Temporarily change anchor so!!! EACH TIME THE FORM IS RESIZED WE WILL HAVE TO SET THIS WACKY CONFIG BACK OR THINGS WILL GO NUTS!!!
          AnchorStyles tlpAnchor = tlpIndexCompDate.Anchor;
          // The original anchor must be restored after the resize, or the panel keeps Top|Left for
          // later resizes.
          tlpIndexCompDate.Anchor = AnchorStyles.Top | AnchorStyles.Left;
          ClientSize = newClientSize;
          // Restore anchor
          tlpIndexCompDate.Anchor = tlpAnchor;
        }
        else
        {
          ClientSize = newClientSize;
        }

        // Only updates parent form size, in case it's the Cash Carry Form, which indicates that the
        // Cash Carry Form was the one that caused the size update. Parent Size will only be
        // automatically updated if this callback is called as a result of a form Load or form 
        // Show, where the size was also changed as a result.
        if (ParentFrmOrder != null)
        {
          // The parent form is resized after this form, so it measures the new client size.
          ParentFrmOrder.ScheduleUpdateSize();
          Refresh();
          ParentFrmOrder.Refresh();
        }
      }
    }
    #endregion

  }
}
