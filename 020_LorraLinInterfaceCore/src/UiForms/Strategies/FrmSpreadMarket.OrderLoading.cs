/*
 * Fills and manages a two-leg spread order form: index 0 of each per-leg list in a VirtualOrder
 * feeds the sell controls and index 1 feeds the buy controls. The same mapping is used by
 * SetQuantity. An imported order flows through ImportVirtualOrder into the controls, and
 * SetVirtualOrderLoaded then locks the identity fields. Outside code turns individual fields on
 * and off by name through EnableControl. The _selfUpdate lock is the shared guard: while it is
 * held, RequestStrategyValues and the Strategy setter do nothing. ParentFrmOrder must be set
 * before RequestStrategyValues runs, and InitGridLayout must run before
 * LoadInterfaceInvisibleControls, which uses _gridLayout.
 */
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Fix.Utils;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiForms.Strategies
{
  partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
  {
    #region IOrderForm

    /// <summary>
    /// Copies every field of the order into the controls. Missing or zero values usually clear a
    /// box or reset it to 0. Symbol and quantity boxes whose current text starts with "&lt;" are
    /// left untouched when the order has no value for them.
    /// </summary>
    void IOrderForm.ImportVirtualOrder( VirtualOrder vo, ImportOptions options )
    {
      var format = im.Get<IFormatProvider>();
      // The first symbol goes to the sell leg. Proportional quantities are reset after the change,
      // and the time update runs only for a non-blank symbol. The base text-changed handling is
      // then called explicitly for the programmatic assignment.
      if (vo.Symbols.Count > 0)
      {
        cmbSellSymbol.Text = vo.Symbols[0];
        _utils.ResetProportionalQtys(cmbSellSymbol);
        if (cmbSellSymbol.Text.Trim().Length > 0)
          _utils.UpdateTimeUpdate();

        cmbSellSymbol.CallBaseTextChanged();
      }
      else if (!cmbSellSymbol.Text.StartsWith("<"))
      {
        cmbSellSymbol.Text = "";
      }

      if (vo.Symbols.Count > 1)
      {
        cmbBuySymbol.Text = vo.Symbols[1];
        // The buy leg also calls UpdateProportionalQtys before the reset, which the sell leg does
        // not do.
        _utils.UpdateProportionalQtys(cmbBuySymbol);
        _utils.ResetProportionalQtys(cmbBuySymbol);
        if (cmbBuySymbol.Text.Trim().Length > 0)
          _utils.UpdateTimeUpdate();

        cmbBuySymbol.CallBaseTextChanged();
      }
      else if (!cmbBuySymbol.Text.StartsWith("<"))
      {
        cmbBuySymbol.Text = "";
      }

      // Holding the lock makes RequestStrategyValues and the Strategy setter return early if they
      // are reached while the quantity boxes are rewritten.
      using (_selfUpdate.CreateLock())
      {
        if (vo.OrderQty != 0)
        {
          // "N0" prints a whole number with group separators, for example 1500 becomes "1,500" in
          // a culture that groups with commas.
          txtSellQty.Text = vo.OrderQty.ToString("N0", format);
        }
        else if (!txtSellQty.Text.StartsWith("<"))
        {
          txtSellQty.Text = "";
        }

        if (vo.SecondOrderQty != 0)
        {
          var qtyString = vo.SecondOrderQty.ToString("N0", format);
          txtBuyQty.Text = qtyString;
        }
        else if (!txtBuyQty.Text.StartsWith("<"))
        {
          txtBuyQty.Text = "";
        }
      }

      // For MarketMakerFuture the sell jump quantity is forced to 0 whatever the order holds.
      // Other strategies take JumpQtys[0], or 0 when the list is empty.
      if (Strategy == UiStrategy.MarketMakerFuture)
      {
        nudSellJumpQty.Value = 0;
      }
      else if (vo.JumpQtys.Count > 0)
      {
        nudSellJumpQty.Value = (decimal) vo.JumpQtys[0];
      }
      else
      {
        nudSellJumpQty.Value = 0;
      }

      if (vo.JumpQtys.Count > 1)
      {
        nudBuyJumpQty.Value = (decimal) vo.JumpQtys[1];
      }
      else
      {
        nudBuyJumpQty.Value = 0;
      }

      // Either list may be null. Unlike the jump quantities, a missing entry here leaves the
      // current control value as it is instead of resetting it to zero.
      if (vo.MissLegQtys != null)
      {
        if (vo.MissLegQtys.Count > 0)
          nudSellMissLegQty.Value = (decimal) vo.MissLegQtys[0];

        if (vo.MissLegQtys.Count > 1)
          nudBuyMissLegQty.Value = (decimal) vo.MissLegQtys[1];
      }

      if (vo.MissLegPartials != null)
      {
        if (vo.MissLegPartials.Count > 0)
          nudSellPartialMissLegQty.Value = (decimal) vo.MissLegPartials[0];

        if (vo.MissLegPartials.Count > 1)
          nudBuyPartialMissLegQty.Value = (decimal) vo.MissLegPartials[1];
      }

      _timeUpdate.ImportStartTime( vo );
      _timeUpdate.ImportEndTime( vo );

      // DateTime.MinValue means the order carries no suspend time, so the picker keeps its value.
      // Otherwise the stored time goes through Utils.CreateTodayDateTime before it is shown.
      if (vo.SuspendTime != DateTime.MinValue)
      {
        dtpSuspendTime.Value = Utils.CreateTodayDateTime( vo.SuspendTime );
      }

      using (Utils.Stopwatch.StartGuardian("FrmSpreadMaker.ImportVirtualOrder() -> set work days"))
      {
        // -1 is passed to SetWorkDays when the list has no entry for a leg or the entry is
        // negative. For example, WorkDays = [2] gives sell 2 and buy -1.
        int buyWorkDay = -1;
        int sellWorkDay = -1;

        if(vo.WorkDays.Count >= 1 && vo.WorkDays[0] >= 0)
        {
          sellWorkDay = vo.WorkDays[0];
        }

        if (vo.WorkDays.Count >= 2 && vo.WorkDays[1] >= 0)
        {
          buyWorkDay = vo.WorkDays[1];
        }

        using (Utils.Stopwatch.StartGuardian("_utils.SetWorkDays( nudSellWorkDays )"))
        {
          _utils.SetWorkDays(nudSellWorkDays, chkSellAutoWorkDays, GetOptionsCalculator( OrderSide.Sell ), sellWorkDay);
        }

        using (Utils.Stopwatch.StartGuardian("_utils.SetWorkDays( nudBuyWorkDays )"))
        {
          _utils.SetWorkDays(nudBuyWorkDays, chkBuyAutoWorkDays, GetOptionsCalculator( OrderSide.Buy ), buyWorkDay);
        }
      }

      // A zero rate clears the box. Otherwise six decimals are shown, so 0.5 becomes "0.500000".
      if (vo.Rate != 0)
      {
        txtSellRate.Text = vo.Rate.ToString( "N6", format );
      }
      else
      {
        txtSellRate.Text = "";
      }

      if (vo.Rate2 != 0)
      {
        txtBuyRate.Text = vo.Rate2.ToString("N6", format);
      }
      else
      {
        txtBuyRate.Text = "";
      }

      // A failure while assigning the account is logged and swallowed, so the remaining fields are
      // still imported.
      try
      {
        if (vo.BVSPAccount != null || vo.BMFAccount != null)
          _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);
        else
          cmbClient.Text = "";
      }
      catch (Exception err)
      {
        Log.Exception( "Error setting client account on FrmSpreadMarket", err );
      }

      // The tolerance is multiplied by 100 before formatting, so 0.015 is passed as 1.5. A value
      // of zero or less leaves the box unchanged.
      if (vo.DivisionTol > 0)
      {
        var divSell = vo.DivisionTol * 100;
        txtSellDivisionTol.Text = Utils.PrintPercent(cmbSellSymbol.Text, 100, divSell, format);
      }

      if (vo.DivisionTol2 > 0)
      {
        var divBuy = vo.DivisionTol2 * 100;
        txtBuyDivisionTol.Text = Utils.PrintPercent(cmbSellSymbol.Text, 100, divBuy, format);
      }

      // Both price tolerances are always written, including zero.
      nudBuyTol.Value = (decimal) vo.BuyPriceTol;
      nudSellTol.Value = (decimal) vo.SellPriceTol;

      // A zero interval keeps the existing text, whereas a zero MaxReplacement clears its box.
      if (vo.SpreadCloseInterval != 0)
        txtSpreadCloseInterval.Text = vo.SpreadCloseInterval.ToString("N0", format);

      if (vo.MaxReplacement != 0)
      {
        txtMaxReplacement.Text = vo.MaxReplacement.ToString("N0", format);
      }
      else
      {
        txtMaxReplacement.Text = "";
      }

      if (vo.MaxExposure != 0)
        txtMaxExposure.Text = vo.MaxExposure.ToString(format);

      // Both locks are held so that writing leg texts does not set off self-update handling in the
      // form or in the symbol list.
      using (_selfUpdate.CreateLock())
      using (ucSymbolList.SelfUpdate.CreateLock())
      {
        // The loop runs MaxExposure times. The value at index i of LdivisionTols goes to the leg's
        // nudSellCoef and the value at i + c goes to its nudBuyCoef. For example, with c = 3 and
        // six entries, leg 1 uses entries 1 and 4. Legs with i at or above Count / 2 keep their
        // coefficient text, and an out-of-range second index gives 0.
        for (int i = 0, c = vo.MaxExposure; i < c; ++i)
        {
          var ctrlLeg = ucSymbolList.Legs[i];
          var divListCount = vo.LdivisionTols.Count / 2;
          if (divListCount > i)
          {
            double divBuy = vo.LdivisionTols[i] * 100;
            double divSell = 0;

            if ((i + c) < vo.LdivisionTols.Count)
              divSell = vo.LdivisionTols[i + c] * 100;

            ucSymbolList.Legs[i].nudSellCoef.Text = Utils.PrintPercent(cmbSellSymbol.Text, 100, divBuy, format);
            ucSymbolList.Legs[i].nudBuyCoef.Text = Utils.PrintPercent(cmbSellSymbol.Text, 100, divSell, format);
          }

          // The partial quantity is blank when the list is too short or holds zero for this leg.
          if (vo.PartialQtys.Count > i && vo.PartialQtys[i] != 0)
          {
            ucSymbolList.Legs[i].nudPartialQty.Text = Utils.PrintQuantity( cmbSellSymbol.Text, vo.PartialQtys[i] );
          }
          else
          {
            ucSymbolList.Legs[i].nudPartialQty.Text = string.Empty;
          }
        }
      }

      chkIgnoreTunnel.Checked = vo.IgnoreTunnel;
      chkExecOnlyOnPrice.Checked = vo.ExecOnlyOnPrice;
    }

    void IOrderForm.UpdateForm()
    {
    }

    /// <summary>
    /// Applies base loading, then disables the client, symbol and rate controls so a loaded order
    /// cannot change them. It stores the order, requests market values, and refreshes work days and
    /// strategy. The work-day controls are disabled last, after the Update calls, so whatever state
    /// those calls set is overridden.
    /// </summary>
    public override void SetVirtualOrderLoaded( VirtualOrder vo )
    {
      Log.Trace("FrmSpreadMarket.IOrderForm.SetVirtualOrderLoaded( VoID={0} )", vo.VirtualOrderID);

      base.SetVirtualOrderLoaded( vo );

      var virtualOrderExecuted = vo.VirtualOrderID == 0 || DataManager.GetRealOrdersExecuted(vo);

      lblClient.Enabled = false;
      cmbClient.Enabled = false;

      lblBuySymbol.Enabled = false;
      cmbBuySymbol.Enabled = false;
      lblSellSymbol.Enabled = false;
      cmbSellSymbol.Enabled = false;
      txtBuyRate.Enabled = false;
      lblBuyRate.Enabled = false;
      txtSellRate.Enabled = false;
      lblSellRate.Enabled = false;

      _loadedVirtualOrder = vo;
      FocusFirstControlOnActivate(cmbBuySymbol);

      // Market values are requested only when both symbols have at least three characters.
      CheckRequestStrategyValues();

      UpdateBuyWorkDaysControls();
      UpdateSellWorkDaysControls();
      UpdateStrategyFromUi();

      nudBuyWorkDays.Enabled = false;
      lblBuyWorkDays.Enabled = false;
      nudSellWorkDays.Enabled = false;
      lblSellWorkDays.Enabled = false;
      pnlSellWorkDays.Enabled = false;
    }

    /// <summary>
    /// Builds four vertical columns (buy, sell, coefficients, times) and joins them in one
    /// horizontal string. ucSymbolList sits in both the third and the fourth column and is
    /// registered as a long control spanning them.
    /// </summary>
    private void InitGridLayout()
    {
      _gridLayout = new GridLayout(this);
      _gridLayout.ParentControl = this;

      // Every layout change is routed to OnGridLayoutAreaUpdated, which resizes the form.
      _gridLayout.AreaUpdated += OnGridLayoutAreaUpdated;
      _gridLayout.RowSizeErrorMargin = 30;

      _cs0 = _gridLayout.CreateString(GridLayout.Direction.Vertical,
        tlpBuySymbol,
        tlpBuyQty,
        pnlBuyDivisionTol,
        pnlBuyRate,
        pnlBuyWorkDays,
        pnlBuyJumpQty,
        pnlBuyTol,
        pnlBuyMissLegQty, pnlBuyPartialMissLegQty);
      _cs1 = _gridLayout.CreateString(GridLayout.Direction.Vertical,
        tlpSellSymbol,
        tlpSellQty,
        pnlSellDivisionTol,
        pnlSellRate,
        pnlSellWorkDays,
        pnlSellJumpQty,
        pnlSellTol,
        pnlSellMissLegQty, pnlSellPartialMissLegQty);
      _cs2 = _gridLayout.CreateString(GridLayout.Direction.Vertical,
        pnlClient,
        flpSpreadCloseInterval,
        flpMaxReplacement,
        flpMaxExposure,
        ucSymbolList);
      _cs3 = _gridLayout.CreateString(GridLayout.Direction.Vertical,
        pnlStartTime,
        flpSuspendTime,
        pnlEndTime,
        flpCheckBoxes,
        ucSymbolList);

      _gridLayout.SetLongControl(ucSymbolList);

      _cs0.Name = "Buy Column";
      _cs1.Name = "Sell Column";
      _cs2.Name = "Coef Column";
      _cs3.Name = "TimeColumn";
      _gridLayout.CreateString(GridLayout.Direction.Horizontal, _cs0, _cs1, _cs2, _cs3);

      _gridLayout.Start = 12;
    }

    /// <summary>
    /// The new height is the bottom of the laid-out area plus 4, and the width is copied from
    /// ClientSize, so only the height tests can trigger. With client height 300, an area bottom of
    /// 290 gives 294, which is within 6, so nothing changes. A bottom of 280 gives 284, which is
    /// below 294, so the form shrinks.
    /// </summary>
    private void OnGridLayoutAreaUpdated(object sender, Rectangle area)
    {
      var newSize = new Size(
        ClientSize.Width,
        area.Bottom + 4
      );

      if (newSize.Width > ClientSize.Width
          || newSize.Width < ClientSize.Width - 6
          || newSize.Height > ClientSize.Height
          || newSize.Height < ClientSize.Height - 6)
      {
        ClientSize = newSize;

        // The parent is asked to schedule its own size update, and both forms are repainted.
        if (ParentFrmOrder != null)
        {
          ParentFrmOrder.ScheduleUpdateSize();
          Refresh();
          ParentFrmOrder.Refresh();
        }
      }
    }

    /// <summary>
    /// The base call runs inside a suspended layout of flpCheckBoxes, so the panel lays out once
    /// afterward. The panel is then sized, and only then is the grid layout enabled and moved to
    /// its final positions.
    /// </summary>
    public override void LoadInterfaceInvisibleControls()
    {
      flpCheckBoxes.SuspendLayout();
      base.LoadInterfaceInvisibleControls();
      flpCheckBoxes.ResumeLayout();
      flpCheckBoxes.PerformLayout();

      var p = new PanelAutoSize(flpCheckBoxes);
      p.UpdateSize();
      _gridLayout.Enabled = true;
      _gridLayout.MoveToFinalPositions();
    }

    /// <summary>
    /// Always reports no error, because field checks are done by the Validating handlers in this
    /// class.
    /// </summary>
    string IOrderForm.ValidateFields()
    {
      return string.Empty;
    }

    /// <summary>
    /// Maps a field name to its controls and returns true when the name is handled, false for any
    /// other name. A null text leaves the current text. The coefficient and partial-quantity cases
    /// ignore both enabled and text: they set three legs, disable them and blank them. JumpQty
    /// always blanks both boxes. SpreadCloseInterval and MaxReplacement ignore text.
    /// </summary>
    bool IOrderForm.EnableControl( string controlName, string text, bool enabled )
    {
      switch (controlName)
      {
        case "BuySymbol":
          cmbBuySymbol.Enabled = enabled;
          lblBuySymbol.Enabled = enabled;
          if (text != null)
            cmbBuySymbol.Text = text;

          return true;

        case "SellSymbol":
          cmbSellSymbol.Enabled = enabled;
          lblSellSymbol.Enabled = enabled;
          if (text != null)
            cmbSellSymbol.Text = text;

          return true;

        case "BuyQty":
          txtBuyQty.Enabled = enabled;
          lblBuyQty.Enabled = enabled;
          if (text != null)
            txtBuyQty.Text = text;
          return true;

        case "SellQty":
          txtSellQty.Enabled = enabled;
          lblSellQty.Enabled = enabled;
          if (text != null)
          {
            txtSellQty.Text = text;
          }
          return true;

        case "ClientAccount":
          lblClient.Enabled = enabled;
          cmbClient.Enabled = enabled;
          if (text != null)
          {
            // The account is assigned through the helper, and the raw text is then written over
            // the combo text.
            _utils.AssignClientAccount(cmbClient, text);
            cmbClient.Text = text;
          }
          return true;

        case "MarketMakerCoefBuy0":
          // NumLegs is set to 3 before the first three legs are indexed.
          ucSymbolList.NumLegs = 3;
          for (int i = 0; i < 3; ++i)
          {
            ucSymbolList.Legs[i].nudBuyCoef.Enabled = false;
            Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[i].nudBuyCoef).Text = "";
          }
          return true;
        case "MarketMakerCoefSell0":
          ucSymbolList.NumLegs = 3;
          for (int i = 0; i < 3; ++i)
          {
            ucSymbolList.Legs[i].nudSellCoef.Enabled = false;
            Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[i].nudSellCoef).Text = "";
          }
          return true;

        case "PartialQtys0":
          ucSymbolList.NumLegs = 3;
          for (int i = 0; i < 3; ++i)
          {
            ucSymbolList.Legs[i].nudPartialQty.Enabled = false;
            Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[i].nudPartialQty).Text = "";
          }
          return true;

        case "DivisionTol0":
          lblSellDivisionTol.Enabled = enabled;
          txtSellDivisionTol.Enabled = enabled;
          if (text != null)
            txtSellDivisionTol.Text = text;
          return true;

        case "DivisionTol1":
          lblBuyDivisionTol.Enabled = enabled;
          txtBuyDivisionTol.Enabled = enabled;
          if (text != null)
            txtBuyDivisionTol.Text = text;
          return true;

        case "MissLegQty0":
          lblSellMissLegQty.Enabled = enabled;
          nudSellMissLegQty.Enabled = enabled;
          if (text != null)
            Utils.GetNumericUpDownTextBox(nudSellMissLegQty).Text = text;
          return true;

        case "MissLegQty1":
          lblBuyMissLegQty.Enabled = enabled;
          nudBuyMissLegQty.Enabled = enabled;
          if (text != null)
            Utils.GetNumericUpDownTextBox(nudBuyMissLegQty).Text = text;
          return true;

        // Only the buy-side partial miss-leg controls are affected by this name.
        case "PartialMissLegQty":
          lblBuyPartialMissLegQty.Enabled = enabled;
          nudBuyPartialMissLegQty.Enabled = enabled;
          if (text != null)
            Utils.GetNumericUpDownTextBox(nudBuyPartialMissLegQty).Text = text;
          return true;

        case "SpreadCloseInterval":
          lblSpreadCloseInterval.Enabled = enabled;
          txtSpreadCloseInterval.Enabled = enabled;
          return true;

        case "MaxReplacement":
          lblMaxReplacement.Enabled = enabled;
          txtMaxReplacement.Enabled = enabled;
          return true;

        case "MaxExposure":
          lblMaxExposure.Enabled = enabled;
          txtMaxExposure.Enabled = enabled;
          if (text != null)
            txtMaxExposure.Text = text;
          return true;

        case "SellRate":
          lblSellRate.Enabled = enabled;
          txtSellRate.Enabled = enabled;
          if (text != null)
            txtSellRate.Text = text;
          return true;

        case "BuyRate":
          lblBuyRate.Enabled = enabled;
          txtBuyRate.Enabled = enabled;
          if (text != null)
            txtBuyRate.Text = text;
          return true;

        case "JumpQty":
          lblBuyJumpQty.Enabled = enabled;
          nudBuyJumpQty.Enabled = enabled;
          lblSellJumpQty.Enabled = enabled;
          nudSellJumpQty.Enabled = enabled;

          Utils.GetNumericUpDownTextBox(nudBuyJumpQty).Text = String.Empty;
          Utils.GetNumericUpDownTextBox(nudSellJumpQty).Text = String.Empty;

          return true;

        // Outside a basket import the picker is reset to today. In a basket import its format
        // becomes a single space, so the picker shows blank.
        case "StartTime":
          StartTimeEnabled = enabled;
          lblStartTime.Text = Resources.StartTimeTitle + " " + text;
          if (!ParentFrmOrder.IsBasketImport)
          {
            dtpStartTime.Value = DateTime.Today;
          }
          else
          {
            dtpStartTime.Format = DateTimePickerFormat.Custom;
            dtpStartTime.CustomFormat = " ";
          }
          return true;

        case "EndTime":
          EndTimeEnabled = enabled;
          chkEndTime.Text = Resources.EndTimeTitle + " " + text;
          // This only applies when the text equals VirtualOrderImporter.MULTIPLE. If the picker
          // holds exactly today's midnight, 10,000,000 ticks (one second) are added; in a basket
          // import the picker is blanked instead.
          if (text == VirtualOrderImporter.MULTIPLE)
          {
            if (!ParentFrmOrder.IsBasketImport)
            {
              DateTime initialDate = DateTime.Today;
              if (dtpEndTime.Value == initialDate)
              {
                dtpEndTime.Value = initialDate.AddTicks(10000000);
              }
            }
            else
            {
              this.dtpEndTime.Format = DateTimePickerFormat.Custom;
              this.dtpEndTime.CustomFormat = " ";
            }
          }
          return true;

        default:
          return false;
      }
    }

    /// <summary>
    /// Ignored while the self-update lock is held. Otherwise, under the lock, UpdateUiFromStrategy
    /// runs before and after UpdateInterface, then the labels are refreshed and the strategy
    /// control is marked valid.
    /// </summary>
    UiStrategy IOrderForm.Strategy
    {
      set
      {
        if (_selfUpdate.Locked)
        {
          return;
        }

        using (_selfUpdate.CreateLock())
        {
          UpdateUiFromStrategy();
          UpdateInterface();
          UpdateUiFromStrategy();
          UpdateBuyAndSellLabels();
          var method = Method;
          _errorValidator.ValidateSuccess( ParentFrmOrder.StrategyControl );
        }
      }
    }

    string IOrderForm.ClientAccount
    {
      set
      {
        _utils.AssignClientAccount( cmbClient, value );
      }
    }

    bool IOrderForm.Visible
    {
      get { return Visible; }
      set { Visible = value; }
    }

    bool IOrderForm.AllowResizing
    {
      get { return false; }
    }

    /// <summary>
    /// Always reads false, and any assigned value is discarded.
    /// </summary>
    bool IOrderForm.Proclaim
    {
      set { }
      get { return false; }
    }

    bool IOrderForm.Handles( UiStrategy strategy )
    {
      return Handles( strategy );
    }

    #endregion

    #region IFormValidation

    /// <summary>
    /// Assigned sides are discarded; this form does not take them.
    /// </summary>
    public override IList<OrderSide> Sides
    {
      set {}
    }

    #endregion

    #region IMultiEditSupport

    public override bool IsMultiEditSupported()
    {
      return false;
    }

    /// <summary>
    /// Default column names offered for multi-edit, even though IsMultiEditSupported returns false.
    /// </summary>
    public List<string> GetMultiEditColumnDefault()
    {
      return new List<string>
      {
        "Side",
        "Symbol",
        "OrderQty",

        "BuySymbol",
        "SellSymbol",
        "Coefficient"
      };
    }

    #endregion

    #region IFormControlUpdate

    public override void UpdateFormSize()
    {
      base.UpdateFormSize();
    }

    #endregion

    /// <summary>
    /// Lets outside callers hold the same lock that suppresses this form's self-updates. Disposing
    /// the result releases it.
    /// </summary>
    public IDisposable CreateSelfUpdateLock()
    {
      return _selfUpdate.CreateLock();
    }

    /// <summary>
    /// The base setter runs first because the calls below read ParentFrmOrder back. The symbol list
    /// initialization, validated-control registration and keyboard navigator all depend on the
    /// parent being set.
    /// </summary>
    public override FrmOrder ParentFrmOrder
    {
      set
      {
        base.ParentFrmOrder = value;
        _utils.ParentFrmOrder = value;
        ucSymbolList.Init(_utils, ParentFrmOrder.OnlineHelp);
        ucSymbolList.ConfigurePartialQty(cmbSellSymbol);
        _utils.AddValidatedControls(ParentFrmOrder.StrategyControl);
        CreateNavigator();
      }
    }

    /// <summary>
    /// MarketMakerFuture is the only strategy this form accepts.
    /// </summary>
    public static Boolean Handles( UiStrategy strategy )
    {
      return strategy == UiStrategy.MarketMakerFuture;
    }

    /// <summary>
    /// Leg 0 writes the sell quantity and leg 1 the buy quantity. Any other index is logged and
    /// ignored.
    /// </summary>
    public void SetQuantity( int legIndex, double qty )
    {
      var format = im.Get<IFormatProvider>();
      string qtyString = qty.ToString( "N0", format );

      switch (legIndex)
      {
        case 0:
          txtSellQty.Text = qtyString;
          break;

        case 1:
          txtBuyQty.Text = qtyString;
          break;

        default:
          Log.Error( "Invalid legIndex={0} in FrmSpreadMarket", legIndex );
          break;
      }
    }

    void IOrderForm.TicketClosed()
    {
    }



    private void InitControlNames()
    {
      lblMaxReplacement.Text = Resources.MaxReplacementTitle;
      chkExecOnlyOnPrice.Text = Resources.ExecOnlyOnPriceTitle;
      lblSuspendTime.Text = Resources.SuspendTimeTitle;
      lblSpreadCloseInterval.Text = Resources.SpreadCloseIntervalTitle16;
      lblClient.Text = Resources.Client;
      lblMaxExposure.Text = Resources.NumberOfSubdivisions;
      lblBuyQty.Text = Resources.BuyQtyTitle8;
      lblSellQty.Text = Resources.ExposureQtyLabel;
      chkIgnoreTunnel.Text = Resources.IgnoreTunnelTitle;
      lblBuyMissLegQty.Text = Resources.BuyMissLegQty;
      lblSellMissLegQty.Text = Resources.SellMissLegQty;
      lblBuyJumpQty.Text = Resources.BuyJumpQty;
      lblSellJumpQty.Text = Resources.SellJumpQty;
      lblBuyPartialMissLegQty.Text = Resources.BuyPartialMissLegQty;
      lblSellPartialMissLegQty.Text = Resources.SellPartialMissLegQty;

      lblBuyDivisionTol.Text = Resources.BuyDivisionTolLabel;
      lblSellDivisionTol.Text = Resources.SellDivisionTolLabel;

      lblBuyWorkDays.Text = Resources.BuyWorkDays;
      lblSellWorkDays.Text = Resources.SellWorkDays;
    }

    /// <summary>
    /// Pads the list with fillValue up to index, then appends or overwrites. For example, [5] with
    /// index 3, value 9 and fill 0 becomes [5, 0, 0, 9].
    /// </summary>
    private void SetItem( List<int> list, int index, int value, int fillValue )
    {
      while (list.Count < index)
        list.Add( fillValue );

      if (list.Count == index)
        list.Add( value );
      else
        list[index] = value;
    }
    
    /// <summary>
    /// The order of the controls passed here is the keyboard navigation order.
    /// </summary>
    private void CreateNavigator()
    {
      var navigator = new AutoKeyboardNavigator();
      navigator.ParentForm = ParentFrmOrder;
      navigator.AddControls(
        cmbBuySymbol,
        cmbSellSymbol,
        cmbClient,
        txtBuyQty,
        txtSellQty,
        txtSpreadCloseInterval,
        txtMaxReplacement,
        dtpStartTime,
        chkUseExecutionStartTime,
        dtpEndTime,
        txtBuyRate,
        txtSellRate,
        nudBuyTol,
        nudSellTol,
        nudBuyMissLegQty,
        nudSellMissLegQty,
        nudBuyWorkDays,
        nudBuyPartialMissLegQty,
        nudSellPartialMissLegQty,
        nudSellWorkDays,
        nudBuyJumpQty,
        nudSellJumpQty,
        chkExecOnlyOnPrice
      );
    }

    /// <summary>
    /// Uses untrimmed lengths, so a symbol padded with spaces can pass the three-character test.
    /// </summary>
    private void CheckRequestStrategyValues()
    {
      if (cmbBuySymbol.Text.Length >= 3 &&
          cmbSellSymbol.Text.Length >= 3)
      {
        RequestStrategyValues();
      }
    }

    /// <summary>
    /// Throws when no parent form is set, and returns early when the parent has disabled either
    /// symbol control or the self-update lock is held. The untrimmed symbols are remembered, but
    /// trimmed ones are sent, buy first. Values are requested only when SetSymbols returns true.
    /// </summary>
    private void RequestStrategyValues()
    {
      var strategyValueRequest = im.Get<IStrategyValueRequest>();
      var parentForm = ParentFrmOrder;
      if (parentForm == null)
      {
        throw new NullReferenceException("ParentFrmOrder not assigned to FrmSpreadMarket");
      }
      if (parentForm.DisabledControls.ContainsKey("BuySymbol") || parentForm.DisabledControls.ContainsKey("SellSymbol"))
      {
        // Whe we're viewing a trade disabled controls mean that we're actually displaying
        // data from trades, thus the control marked as disabled for activeTrade show
        // blank data with will be blanked if we force the application to request
        // strategy data.
        return;
      }
      if (_selfUpdate.Locked)
      {
        return;
      }

      _buySymbol = cmbBuySymbol.Text;
      _sellSymbol = cmbSellSymbol.Text;
      var symbols = new List<String>();
      symbols.Add( cmbBuySymbol.Text.Trim() );
      symbols.Add( cmbSellSymbol.Text.Trim() );
      var queryResult = strategyValueRequest.SetSymbols( symbols );
      if (queryResult)
      {
        strategyValueRequest.RequestStrategyValues();
      }
    }

    /// <summary>
    /// For MarketMakerFuture the buy combo is forced to a stock symbol type and the sell combo to
    /// the futures type, when they are not already of those kinds.
    /// </summary>
    private void UpdateUiFromStrategy()
    {
      var method = ParentFrmOrder.Strategy;

      if (method == UiStrategy.MarketMakerFuture)
      {
        if (!Utils.IsStock( cmbBuySymbol.SymbolType ))
        {
          cmbBuySymbol.SymbolType = _utils.GetCurDefaultStock();
        }
        if (!Utils.IsFuture( cmbSellSymbol.SymbolType ))
        {
          cmbSellSymbol.SymbolType = SymbolType.BmfFut;
        }
      }
    }

    /// <summary>
    /// Returns MarketMakerFuture only when a parent is set and the form's Strategy equals it; every
    /// other case gives None.
    /// </summary>
    private UiStrategy GetStrategyForCurrentUi()
    {
      if (ParentFrmOrder == null)
      {
        return UiStrategy.None;
      }

      var method = Strategy;

      if (method == UiStrategy.MarketMakerFuture)
      {
        return UiStrategy.MarketMakerFuture;
      }
      return UiStrategy.None;
    }

    /// <summary>
    /// When the form's strategy differs from the parent's and the user has picked one with
    /// PreventStrategyAutoChange on, an error is shown and the parent keeps its strategy. Otherwise
    /// the parent is switched and the error is cleared.
    /// </summary>
    private void UpdateStrategyFromUi()
    {
      var newStrategy = GetStrategyForCurrentUi();
      if (newStrategy != UiStrategy.None)
      {
        if (newStrategy != ParentFrmOrder.Strategy)
        {
          if (ParentFrmOrder.StrategyPicked && Config.User.PreventStrategyAutoChange)
          {
            _errorValidator.ValidateError( ParentFrmOrder.StrategyControl, Resources.InvalidStrategyForSymbolAndMethodCombination );
            return;
          }
          _lastSetUiStrategy = newStrategy;
          ParentFrmOrder.Strategy = newStrategy;
        }
        _errorValidator.ValidateSuccess( ParentFrmOrder.StrategyControl );
      }
    }

    /// <summary>
    /// Sets the number of legs shown in the symbol list. A parsed value of zero or less is replaced
    /// by 3 and the box is flagged as needing a value greater than 0.
    /// </summary>
    private void txtMaxExposure_TextChanged( object sender, EventArgs e )
    {
      var maxExposure = _utils.ParseIntOrDefault( txtMaxExposure.Text, 3 );
      if (maxExposure <= 0)
      {
        maxExposure = 3;
        _errorValidator.ValidateIntWithName( txtMaxExposure, txtMaxExposure.Text, Validator.Compare.IsGreater, 0, lblMaxExposure.Text );
      }

      ucSymbolList.NumLegs = maxExposure;
      ucSymbolList.ConfigurePartialQty(cmbSellSymbol);
    }

    /// <summary>
    /// Falls back from ask to last trade to bid, with zero meaning "no price". For example, ask 0
    /// and trade 10.5 give 10.5.
    /// </summary>
    private float GetBuyPrice( StrategyValue value )
    {
      if (value.askPrice != 0)
      {
        return value.askPrice;
      }

      if (value.tradePrice != 0)
      {
        return value.tradePrice;
      }

      return value.bidPrice;
    }

    /// <summary>
    /// Mirror of GetBuyPrice: bid first, then last trade, then ask.
    /// </summary>
    private float GetSellPrice( StrategyValue value )
    {
      if (value.bidPrice != 0)
      {
        return value.bidPrice;
      }

      if (value.tradePrice != 0)
      {
        return value.tradePrice;
      }

      return value.askPrice;
    }

    private void cmbBuySymbol_Validating( object sender, CancelEventArgs e )
    {
      ValidateSymbols( e );
    }

    private void cmbSellSymbol_Validating( object sender, CancelEventArgs e )
    {
      ValidateSymbols( e );
    }

    /// <summary>
    /// When raised by the UI (non-null sender), the other quantity box is validated first with a
    /// null sender, which stops the mutual call after one level. Disabled boxes are skipped.
    /// </summary>
    private void txtBuyQty_Validating( object sender, CancelEventArgs e )
    {
      if (!txtBuyQty.Enabled)
      {
        return;
      }
      if (sender != null)
      {
        txtSellQty_Validating( null, null );
      }
      ValidateQty( txtBuyQty, lblBuyQty.Text, txtSellQty, e );
    }

    private void txtSellQty_Validating( object sender, CancelEventArgs e )
    {
      if (!txtSellQty.Enabled)
      {
        return;
      }
      if (sender != null)
      {
        txtBuyQty_Validating( null, null );
      }
      ValidateQty( txtSellQty, lblSellQty.Text, txtBuyQty, e );
    }

    /// <summary>
    /// A quantity counts as proportional when the other box has text. From protocol version 68,
    /// without the Robot.Order.AutoQty permission, an empty box is an error even then. Outside
    /// MarketMaking the box must be filled. When proportional, checks stop if ValidateEmpty reports
    /// the box as empty. Otherwise the value must be an integer above 0 and pass the fat-finger
    /// check.
    /// </summary>
    private void ValidateQty( TextBox txtQty, String txtQtyTitle, TextBox txtOtherQty, EventArgs e )
    {
      var permissions = im.Get<PermissionSet>();

      var isProportional = txtOtherQty.Text.Length != 0;
      const int ProtocolVersionRemoveProportionalPermission = 68;
      if (isProportional && ProtocolVersion >= ProtocolVersionRemoveProportionalPermission && !permissions.Has("Robot.Order.AutoQty"))
      {
        if (txtQty.Text.Length == 0)
        {
          _errorValidator.ValidateError( txtQty, Resources.FieldCannotBeEmptyNoPermission, "Robot.Order.AutoQty" );
          return;
        }
      }

      var method = Method;
      if (method != SpreadMethod.MarketMaking)
      {
        isProportional = false;
      }

      if (!isProportional)
      {
        if (!_errorValidator.ValidateNotEmptyWithName(txtQty, txtQty.Text, txtQtyTitle, String.Format(Resources.FieldCannotBeEmptyOn, Strategy.ToString())))
        {
          return;
        }
      }

      if (isProportional)
      {
        if (_errorValidator.ValidateEmpty(txtQty, txtQty.Text))
        {
          return;
        }
      }

      _errorValidator.ValidateInt( txtQty, Validator.Compare.IsGreater, 0 );
      _utils.ValidateQtyFatFinger( txtQty, e );
    }
  }
}
