/*
 * Fills and wires up the order-form controls for symbol type and work days, and counts the days
 * from the current time to a security's maturity date. Symbol-type combos are filled from the
 * exchanges DataManager reports, minus the user's hidden types. Each control finds the shared
 * SymbolData through its Tag, which is how the handlers reach the symbol combo, the work-days
 * up-downs, the auto checkbox and the rate box. Day counts come from CalcAutoWorkDays and
 * GetNumDays, where -1 means an unknown symbol or no maturity. CC_BoiGordo and "FRC" securities
 * count calendar days from the first working day of a later month. All others count working days,
 * with server holidays removed by FilterWorkDays when the server supplies them.
 */
using System;
using System.Collections.Generic;
using LorraLin.Common.Utils;
using LorraLin.Common.Containers;

using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;

using LorraLin.Common;
using LorraLin.Logging;

using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using System.Diagnostics;

namespace LorraLin.Interface.Core {
  public partial class OrderFormUtils {

    /// <summary>
    /// Updates the specified symbol types control to show the symbol types supported by this application.
    /// This method should be called during FrmOrder initialization.
    /// </summary>
    /// <param name="cmbSymbolType">The ComboBox to be updated.</param>
    public static void FillSymbolTypeCtrl( ComboBox cmbSymbolType, SymbolTypeListOptions options ) {
      var hasBvsp = DataManager.HasExchange( Exchange.BVSP );
      var hasBmf = DataManager.HasExchange( Exchange.BMF );
      // Without a user config an empty set is used, so every type allowed by the options is
      // listed.
      LorraLin.Common.Containers.ISet<SymbolType> hiddenSet = Config.User == null ? new DictionarySet<SymbolType>() : Config.User.HideSecurityTypesSet;

      // Cleared first so that calling this again refills the combo instead of appending
      // duplicates.
      cmbSymbolType.Items.Clear();
      if ( hasBvsp ) {
        if ( options.ListBvspStocks && !hiddenSet.Contains( SymbolType.BvspStock ) ) {
          cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.BvspStock,
            Utils.GetSymbolTypeName( SymbolType.BvspStock ) ) );
        }
        if ( options.ListBvspOptions && !hiddenSet.Contains( SymbolType.BvspOption ) ) {
          cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.BvspOption,
            Utils.GetSymbolTypeName( SymbolType.BvspOption ) ) );
        }
        if ( options.ListBvspIndices && !hiddenSet.Contains( SymbolType.BvspIndex ) ) {
          cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.BvspIndex,
            Utils.GetSymbolTypeName( SymbolType.BvspIndex ) ) );
        }
      }
      if ( hasBmf ) {
        // One option flag covers two types, BmfOption and BmfFOption, but each can still be hidden
        // on its own.
        if ( options.ListBmfOptions ) {
          if ( !hiddenSet.Contains( SymbolType.BmfOption ) ) {
            cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.BmfOption,
              Utils.GetSymbolTypeName( SymbolType.BmfOption ) ) );
          }
          if ( !hiddenSet.Contains( SymbolType.BmfFOption ) ) {
            cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.BmfFOption,
              Utils.GetSymbolTypeName( SymbolType.BmfFOption ) ) );
          }
        }
        if ( options.ListBmfFutures && !hiddenSet.Contains( SymbolType.BmfFut ) ) {
          cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.BmfFut,
            Utils.GetSymbolTypeName( SymbolType.BmfFut ) ) );
        }
        if ( options.ListBmfIndex && !hiddenSet.Contains( SymbolType.BmfIndexFut ) ) {
          cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.BmfIndexFut,
            Utils.GetSymbolTypeName( SymbolType.BmfIndexFut ) ) );
        }
        if ( options.ListBmfOther && !hiddenSet.Contains( SymbolType.BmfOther ) ) {
          cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.BmfOther,
            Utils.GetSymbolTypeName( SymbolType.BmfOther ) ) );
        }
        // The Unknown entry is only offered inside the BMF branch, and it is labelled with the
        // OtherSecurities resource rather than GetSymbolTypeName.
        if ( DataManager.HasUnknownSymbolType && !hiddenSet.Contains( SymbolType.Unknown ) ) {
          cmbSymbolType.Items.Add( new DataItem<SymbolType>( SymbolType.Unknown,
            Resources.OtherSecurities ) );
        }
      }

      // No exchanges?
      if ( !hasBvsp && !hasBmf ) {
        // With neither exchange the list is still empty here, so the placeholder is the only item
        // and Count - 1 selects it; the combo is then disabled so the user cannot change it.
        DataItem<SymbolType> item = new DataItem<SymbolType>( SymbolType.Unknown, Resources.NotConnectedToRobot );
        Log.Error( Resources.NotConnectedToRobot );
        cmbSymbolType.Enabled = false;
        cmbSymbolType.Items.Add( item );
        cmbSymbolType.SelectedIndex = cmbSymbolType.Items.Count - 1;
      }

      // All is appended after everything else, even after the not-connected placeholder, which
      // stays selected.
      if ( options.ListAll ) {
        cmbSymbolType.Items.Add( DataItem.Make<SymbolType>( SymbolType.All, Resources.All ) );
      }
    }

    /// <summary>
    /// Enables updating of accounts and the specified symbol type control.
    /// This method should be called during FrmOrder initialization.
    /// </summary>
    /// <param name="cmbSymbolType">The ComboBox to be configured (actually added to a internal list).</param>
    public void EnableSymbolTypeCtrl( ComboBox cmbSymbolType ) {
      // A combo already registered is ignored, so the account update is only signalled when the
      // list really changes.
      if ( !_cmbSymbolTypes.Contains( cmbSymbolType ) ) {
        _cmbSymbolTypes.Add( cmbSymbolType );
        _updateAccountsSignal.Signal();
      }
    }

    public void DisableSymbolTypeCtrl( ComboBox cmbSymbolType ) {
      // Remove returns false for a combo that was never registered, and in that case no update is
      // signalled.
      bool result = _cmbSymbolTypes.Remove( cmbSymbolType );
      if ( result && _updateAccountsSignal != null ) {
        _updateAccountsSignal.Signal();
      }
    }

    private void cmbSymbolType_SelectedIndexChanged( object sender, EventArgs e ) {
      ComboBox cmbSymbolType = (ComboBox)sender;
      // The Tag must hold the SymbolData shared with the symbol combo; any other Tag makes this
      // cast throw.
      SymbolData symbolData = (SymbolData)cmbSymbolType.Tag;

      ComboBox cmbSymbol = symbolData.CmbSymbol;
      // With no selection the type falls back to Unknown.
      SymbolType newType = DataItem<SymbolType>.GetSelectedItemOrDefault( cmbSymbolType, SymbolType.Unknown );

      if ( Log.HasTrace ) Log.Trace( string.Format( "Symbol type changed ({0}): {1}", cmbSymbolType.Name, cmbSymbolType.Text ) );

      // A pending symbol search is cancelled only while the symbol combo is enabled, and Unknown
      // cancels it even when the type did not change.
      if ( cmbSymbol.Enabled ) {
        // Cancel last search, because criteria was changed
        if ( newType != symbolData.SymbolType || newType == SymbolType.Unknown ) {
          symbolData.Signal();
        }
      }
      // Stored after the comparison above, so that the comparison sees the previous type.
      symbolData.SymbolType = newType;

      if ( _updateAccountsSignal != null ) {
        _updateAccountsSignal.Signal();
      }
      // The time display is refreshed here only when the parent form does not update its UI by
      // itself.
      if ( !_parentFrmOrder.UiSelfUpdates ) {
        UpdateTimeUpdate();
      }
    }


    /// <summary>
    /// Shows the expiration date selection calendar.
    /// </summary>
    /// <param name="symbol">The symbol which defines the month and year to be shown.</param>
    public void ShowCalendar( string symbol, CheckBox chkAuto, NumericUpDown nud ) {
      // The current time comes from the ITimeSource in _context, so the calendar and the day
      // counts share one clock.
      DateTime now = _context.Get<ITimeSource>().GetCurrentDateTime();

      FrmDateInput form = new FrmDateInput();
      form.Text = "Calendário de Dias Úteis";
      form.TotalDaysVisible = true;
      form.MultiSelect = true;
      try {
        // For a symbol without StockInfo, GetWorkDays returns null and the Count access throws;
        // the empty catch then shows the calendar without bolded dates or limits.
        StockInfo info = DataManager.GetInfo( symbol );
        IList<DateTime> workDays = GetWorkDays( symbol, now );
        // The bold dates and the today/min/max limits are set only when there is at least one day
        // to show.
        if ( workDays.Count > 0 ) {
          // BoldedDates takes an array, so the list is copied into one of the same length.
          var newBoldedDates = new DateTime[workDays.Count];
          workDays.CopyTo( newBoldedDates, 0 );
          form.Calendar.BoldedDates = newBoldedDates;
          form.Calendar.TodayDate = now;
          form.Calendar.MinDate = now;
          form.Calendar.MaxDate = info.MaturityDate;
        }
      } catch ( Exception ) {
      }

      DialogResult resp = form.ShowDialog( _parentFrmOrder );
      // Accepting the dialog unchecks auto, because the UpdateAutoWorkDays overloads only
      // overwrite the up-down while auto is checked; this keeps the picked count.
      if ( resp == DialogResult.OK ) {
        chkAuto.Checked = false;
        nud.Value = form.NumWorkDays;
      }
    }


    /// <summary>
    /// Registers the up-down in the SymbolData found through the symbol combo's Tag, stores the
    /// label, checkbox and validation flag there, and hooks the change, mouse and validation
    /// handlers.
    /// </summary>
    public void ConfigureWorkDaysCtrl( NumericUpDown nudWorkDays, Label lblWorkDays, ComboBox cmbSymbol, CheckBox chkAutoWorkDays, Boolean defaultValidation = true ) {
      SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
      symbolData.WorkDays.Add( nudWorkDays );
      symbolData.LblWorkDays = lblWorkDays;
      symbolData.ChkAutoWorkDays = chkAutoWorkDays;
      symbolData.NudWorkDaysDefaultValidation = defaultValidation;
      foreach ( NumericUpDown nud in symbolData.WorkDays ) {
        // A minimum of -1 lets the up-down hold the -1 marker that the day-count methods return
        // for "no value".
        nudWorkDays.Minimum = -1;
        nudWorkDays.Maximum = 1000000000;
        // The Tag gives the event handlers the SymbolData again without a lookup.
        nudWorkDays.Tag = symbolData;
        nudWorkDays.ValueChanged += new EventHandler( this.nudWorkDays_ValueChanged );
        nudWorkDays.MouseUp += new MouseEventHandler( nudWorkDays_MouseUp );
        if ( chkAutoWorkDays != null ) {
          chkAutoWorkDays.CheckedChanged += new EventHandler( chkAutoWorkDays_CheckedChanged );
        }

        // ValueChanged is routed into validation through the EventArgs adapter, so errors show
        // while the value changes and not only when focus is lost.
        if ( defaultValidation ) {
          nudWorkDays.ValueChanged += new EventHandler( nudWorkDays_Validating );
          nudWorkDays.Validating += new System.ComponentModel.CancelEventHandler( nudWorkDays_Validating );
        }
      }
    }

    /// <summary>
    /// Passes null for the label and the checkbox, so no checkbox handler is attached for controls
    /// set up this way.
    /// </summary>
    public void ConfigureWorkDaysCtrl( NumericUpDown nudWorkDays, ComboBox cmbSymbol, Boolean defaultValidation ) {
      ConfigureWorkDaysCtrl( nudWorkDays, null, cmbSymbol, null, defaultValidation );
    }


    public void UnconfigureWorkDaysCtrl( ComboBox cmbSymbol, UcSymbolList.LegControls leg ) {
      // Both up-downs of the leg are blanked and removed from the SymbolData list; the handlers
      // attached by ConfigureWorkDaysCtrl are not detached here.
      leg.nudWorkDays.Text = "";
      leg.nudWorkDays2.Text = "";
      SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
      symbolData.WorkDays.Remove( leg.nudWorkDays );
      symbolData.WorkDays.Remove( leg.nudWorkDays2 );
    }


    /// <summary>
    /// When auto is checked the up-down takes calc.WorkDaysToMaturity. If auto is checked but calc
    /// is null or work days are disabled, it is set to 0.
    /// </summary>
    public void UpdateAutoWorkDays( ComboBox cmbSymbol, CheckBox chkAuto, Label lblTitle, NumericUpDown nud, Boolean enableWorkDays, OptionsCalculator calc ) {
      // The checkbox is enabled from enableWorkDays first, so the check below sees the same state.
      chkAuto.Enabled = enableWorkDays;
      if ( chkAuto.Checked ) {
        Int32 workDays = 0;
        if ( enableWorkDays && chkAuto.Enabled ) {
          try {
            if ( calc != null ) {
              workDays = calc.WorkDaysToMaturity;
              // The tooltip on the title explains how the count was obtained.
              if ( _toolTip != null ) _toolTip.SetToolTip( lblTitle, calc.WorkDaysCalculationDescription );
            }
          } catch ( Exception ex ) {
            Log.Error( "Unexpected error when updating work days calculation: " + ex.Message );
          }
        }

        // A -1 result (no maturity) is shown as 0.
        if ( workDays < 0 ) workDays = 0;
        // Only a real change writes the value and pauses execution, so a repeated refresh with the
        // same count leaves the execute button alone.
        if ( nud.Value != workDays ) {
          nud.Value = workDays;
          _parentFrmOrder.DisableExecuteTemporarily();
        }
      }

      lblTitle.Enabled = enableWorkDays;
      // The up-down is editable only when automatic mode is off and work days are enabled.
      nud.Enabled = !chkAuto.Checked && enableWorkDays;
    }


    public void UpdateAutoWorkDays( ComboBox cmbSymbol, CheckBox chkAuto, Label lblTitle, NumericUpDown nud ) {
      // Nothing happens, not even the enabled state below, unless auto is enabled and checked.
      if ( !chkAuto.Enabled || !chkAuto.Checked ) return;

      try {
        // Starts non-null because the CalcAutoWorkDays overloads only write the description when
        // the ref argument is not null.
        string description = "";
        DateTime now = _context.Get<ITimeSource>().GetCurrentDateTime();
        // Resolves to the static overload with a ref description and no OrderFormUtils, so the
        // trace carries no form title.
        Int32 workDays = CalcAutoWorkDays( cmbSymbol.Text, now, ref description );
        
        if ( _toolTip != null ) _toolTip.SetToolTip( lblTitle, description );
        if ( workDays < 0 ) workDays = 0;

        if ( nud.Value != workDays ) {
          nud.Value = workDays;
          _parentFrmOrder.DisableExecuteTemporarily();
        }
      } catch ( Exception ex ) {
        Log.Error( "Unexpected error when updating work days calculation: " + ex.Message );
      }
      // Runs after a caught exception too. Since the early return guarantees auto is checked, this
      // leaves the up-down disabled.
      nud.Enabled = chkAuto.Enabled && !chkAuto.Checked;
    }


    public void UpdateAutoWorkDays( ComboBox cmbSymbol, NumericUpDown nud ) {
      DateTime now = _context.Get<ITimeSource>().GetCurrentDateTime();
      // Unlike the other overloads, -1 is not clamped. NumericUpDown rejects values below its
      // Minimum, which ConfigureWorkDaysCtrl sets to -1.
      int workDays = CalcAutoWorkDays( cmbSymbol.Text.Trim(), now );
      nud.Value = workDays;
    }


    /// <summary>
    /// A workDays of -1 means "use the automatic value". The checkbox ends up checked when the
    /// shown value equals the automatic one, or when the automatic value is -1 and the given value
    /// is 0, mirroring the clamp of -1 to 0. For example, with an automatic 12: passing -1 shows 12
    /// checked, and passing 10 shows 10 unchecked.
    /// </summary>
    public void SetWorkDays( NumericUpDown nud, CheckBox chkAuto, OptionsCalculator calc, Int32 workDays ) {
      using( Utils.Stopwatch.StartGuardian( "OrderFormUtils.SetWorkDays()" ) ) {
        int autoDaysValue = 0;
        // Without a calculator the automatic value is 0, so passing 0 or -1 shows 0 with auto
        // checked.
        if ( calc != null ) autoDaysValue = calc.WorkDaysToMaturity;
        if ( workDays == -1 ) workDays = autoDaysValue;
        nud.Value = workDays;
        chkAuto.Checked = ( autoDaysValue == workDays ) || ( autoDaysValue == -1 && workDays == 0 );
      }
    }


    /// <summary>
    /// Copies the leg's work days into the order. With SuppressAutoFields set and auto checked, -1
    /// is stored instead, which SetWorkDays later turns back into the automatic value.
    /// </summary>
    internal void GetWorkDays( VirtualOrder vo, int index, NumericUpDown nud, CheckBox chk, ExportOptions options ) {
      if ( ( options & ExportOptions.SuppressAutoFields ) == 0 || !chk.Checked ) {
        GetWorkDays( vo, index, (Int32)nud.Value );
      }
      else {
        GetWorkDays( vo, index, -1 );
      }
    }


    /// <summary>
    /// Writes value at position index and pads any gap with -1. For example, with Count 1 and index
    /// 3, two -1 entries are added and value is appended at index 3; with Count 5 and index 2, the
    /// existing entry is replaced.
    /// </summary>
    public static void GetWorkDays( VirtualOrder vo, int index, int value ) {
      while( vo.WorkDays.Count < index ) vo.WorkDays.Add( -1 );
      if ( vo.WorkDays.Count > index ) vo.WorkDays[index] = value;
      else vo.WorkDays.Add( value );
    }
    

    public static Int32 CalcAutoWorkDays( string symbol, DateTime now, OrderFormUtils utils, ref string calcDesc ) {
      // An unknown symbol yields -1 with a description naming it.
      StockInfo info = DataManager.GetInfo( symbol );
      if ( info == null ) {
        if ( calcDesc != null ) calcDesc = string.Format( "Ativo desconhecido: {0}", symbol );
        return -1;
      }
      return CalcAutoWorkDays( info, now, utils, ref calcDesc );
    }

    public static Int32 CalcAutoWorkDays( StockInfo info, DateTime now, OrderFormUtils utils, ref string calcDesc ) {
      // Both DateTime.MaxValue and any date in year 9999 count as "no maturity" and give -1.
      if ( info.MaturityDate == DateTime.MaxValue || info.MaturityDate.Year == 9999 ) {
        if ( calcDesc != null ) calcDesc = string.Format( "Ativo sem data de expiração: {0}", info.Symbol );
        return -1;
      }

      String formTitle = null;
      // The form title is used only in the trace output.
      if ( utils != null ) formTitle = utils.FrmTitle;

      // CC_BoiGordo counts calendar days, not working days, and starts from the first working day
      // of one or two months ahead, depending on a cutoff before the next month begins.
      if ( info.Commodity == Commodity.CC_BoiGordo ) {
        DateTime temp = new DateTime( now.Year, now.Month, 1 );
        temp = temp.AddMonths( 1 );
        DateTime projectedMonth = temp.Date;

        DateTime skipDate;
        // The cutoff lies SkipFrcMonthNumDays before the first of next month, counted in working
        // days or in calendar days; any other setting falls back to calendar days.
        switch ( Config.User.SkipFrcMonthDaysType ) {
          case UserConfigSet.DaysType.WorkDays:
            skipDate = projectedMonth;
            // The i-- > 0 form steps back exactly SkipFrcMonthNumDays working days; zero or a
            // negative count leaves the cutoff on the first of next month.
            for ( Int32 i = Config.User.SkipFrcMonthNumDays; i-- > 0; ) {
              skipDate = IxnoZa.Util.WorkDays.PrevWorkingDay( skipDate );
            }
            break;
          case UserConfigSet.DaysType.Continuous:
          default:
            skipDate = projectedMonth.AddDays( -Config.User.SkipFrcMonthNumDays );
            break;
        }
        // Before the cutoff the start is next month, on or after it the month after. For example,
        // with 3 calendar days configured, the last 3 days of a month move the start two months
        // ahead.
        if ( now.Date < skipDate ) {
          temp = now.Date;
          now = temp.AddMonths( 1 );
        } else {
          temp = now.Date;
          now = temp.AddMonths( 2 );
        }

        // The start is snapped to the first of that month and then moved to its first working day.
        now = new DateTime( now.Year, now.Month, 1 );
        now = IxnoZa.Util.WorkDays.fisrtWorkingDay( now );
        if ( calcDesc != null ) calcDesc = string.Format( "Dias corridos entre {0} e {1} (vencimento de {2})", now.ToString( "yyyy-MM-dd" ), info.MaturityDate.ToString( "yyyy-MM-dd" ), info.Symbol );

        // This count includes non-working days even though the variable is named workDays.
        Int32 workDays = IxnoZa.Util.WorkDays.computeAllDaysBetweenDates( now, info.MaturityDate );
        if ( Log.HasTrace ) Log.Trace( "OrderFormUtils.GetNumWorkDays( symbol={3} ): EFUtil.Util.WorkDays.computeAllDaysBetweenDates( {0}, {1} ) = {2} at '{4}'", now.ToString( "yyyy-MM-dd" ), info.MaturityDate.ToString( "yyyy-MM-dd" ), workDays, info.Symbol, formTitle );
        return workDays;
      }

      // The description is set before counting, so it stays set even when the date list is null
      // and -1 is returned.
      if ( calcDesc != null ) calcDesc = string.Format( "Dias úteis entre {0} e {1} (vencimento de {2})", now.ToString( "yyyy-MM-dd" ), info.MaturityDate.ToString( "yyyy-MM-dd" ), info.Symbol );

      IList<DateTime> list;
      // Without server holidays the library's own working-day count is returned; otherwise the
      // dates are listed and server holidays are filtered out before counting.
      if ( !DataManager.HasHolidaysFromServer ) {
        Int32 workDays = IxnoZa.Util.WorkDays.computeWorkingDaysBetweenDates( now.Date, info.MaturityDate );
        if ( Log.HasTrace ) Log.Trace( "OrderFormUtils.GetNumWorkDays( symbol={3} ): EFUtil.Util.WorkDays.computeWorkingDaysBetweenDates( {0}, {1} ) = {2} at '{4}'", now.Date.ToString( "yyyy-MM-dd" ), info.MaturityDate.ToString( "yyyy-MM-dd" ), workDays, info.Symbol, formTitle );
        return workDays;
      }

      list = IxnoZa.Util.WorkDays.computeWorkingDatesBetween( now.Date, info.MaturityDate );
      // A null date list gives -1, the same marker as no maturity.
      if ( list == null ) return -1;

      FilterWorkDays( list );

      Int32 result = list.Count;
      if ( Log.HasTrace ) Log.Trace( "OrderFormUtils.GetNumWorkDays( symbol={3} ): EFUtil.Util.WorkDays.computeWorkingDaysBetweenDates( {0}, {1} ) = {2} at '{4}'", now.Date.ToString( "yyyy-MM-dd" ), info.MaturityDate.ToString( "yyyy-MM-dd" ), result, info.Symbol, formTitle );
      return result;
    }

    /// <summary>
    /// Passes this so the trace includes FrmTitle. No description is built, because a null ref is
    /// passed.
    /// </summary>
    public Int32 CalcAutoWorkDays( String symbol, DateTime now ) {
      string desc = null;
      return CalcAutoWorkDays( symbol, now, this, ref desc );
    }

    public static Int32 CalcAutoWorkDays( String symbol, DateTime now, ref string calcDesc ) {
      return CalcAutoWorkDays( symbol, now, null, ref calcDesc );
    }

    /// <summary>
    /// Unlike the other overloads, a missing StockInfo is logged as an error and written into
    /// calcDesc even when the caller passed null.
    /// </summary>
    public static Int32 CalcAutoWorkDays( ISecurity sec, DateTime now, ref string calcDesc ) {
      StockInfo info = DataManager.GetInfo( sec.Symbol );
      if ( info == null ) {
        String msg = String.Format( "Could not find StockInfo for ISecurity '{0}' on OrderFormUtils.GetNumWorkDays()", sec.ShortDesc );
        calcDesc = msg;
        Log.Error( msg );
        return -1;
      }

      return CalcAutoWorkDays( info, now, null, ref calcDesc );
    }

    /// <summary>
    /// Counts working days between two dates only, with none of the commodity rules and no
    /// description; holiday filtering follows the same rule as the StockInfo overload.
    /// </summary>
    public static Int32 CalcAutoWorkDays( DateTime now, DateTime maturityDate ) {
      if ( maturityDate == DateTime.MaxValue || maturityDate.Year == 9999 ) return -1;
      if ( !DataManager.HasHolidaysFromServer ) {
        Int32 workDays = IxnoZa.Util.WorkDays.computeWorkingDaysBetweenDates( now.Date, maturityDate );
        if ( Log.HasTrace ) Log.Trace( "EFUtil.Util.WorkDays.computeWorkingDaysBetweenDates( {0}, {1} ) = {2}", now.Date.ToString( "yyyy-MM-dd" ), maturityDate.ToString( "yyyy-MM-dd" ), workDays );
        return workDays;
      }

      var list = IxnoZa.Util.WorkDays.computeWorkingDatesBetween( now.Date, maturityDate );
      if ( list == null ) return -1;
      FilterWorkDays( list );
      Int32 result = list.Count;
      if ( Log.HasTrace ) Log.Trace( "EFUtil.Util.WorkDays.computeWorkingDaysBetweenDates( {0}, {1} ) = {2}", now.Date.ToString( "yyyy-MM-dd" ), maturityDate.ToString( "yyyy-MM-dd" ), result );
      return result;
    }

    /// <summary>
    /// Mirrors the StockInfo overload but reads maturity and symbol from the ISecurity. The
    /// calendar-day case is chosen by Asset "FRC" instead of by commodity.
    /// </summary>
    public static Int32 GetNumDays( ISecurity sec, DateTime now, ref string calcDesc ) {
      if ( sec.MaturityDate == DateTime.MaxValue || sec.MaturityDate.Year == 9999 ) {
        if ( calcDesc != null ) calcDesc = string.Format( "Symbol has no expiration date: {0}", sec.Symbol );
        return -1;
      }

      if ( sec.Asset == "FRC" ) {
        DateTime temp = new DateTime( now.Year, now.Month, 1 );
        temp = temp.AddMonths( 1 );
        DateTime projectedMonth = temp.Date;

        DateTime skipDate;
        switch ( Config.User.SkipFrcMonthDaysType ) {
          case UserConfigSet.DaysType.WorkDays:
            skipDate = projectedMonth;
            for ( Int32 i = Config.User.SkipFrcMonthNumDays; i-- > 0; ) {
              skipDate = IxnoZa.Util.WorkDays.PrevWorkingDay( skipDate );
            }
            break;
          case UserConfigSet.DaysType.Continuous:
          default:
            skipDate = projectedMonth.AddDays( -Config.User.SkipFrcMonthNumDays );
            break;
        }
        if ( now.Date < skipDate ) {
          temp = now.Date;
          now = temp.AddMonths( 1 );
        } else {
          temp = now.Date;
          now = temp.AddMonths( 2 );
        }

        now = new DateTime( now.Year, now.Month, 1 );
        now = IxnoZa.Util.WorkDays.fisrtWorkingDay( now );
        if ( calcDesc != null ) calcDesc = string.Format( "Dias corridos entre {0} e {1} (vencimento de {2})", now.ToString( "yyyy-MM-dd" ), sec.MaturityDate.ToString( "yyyy-MM-dd" ), sec.Symbol );

        Int32 workDays = IxnoZa.Util.WorkDays.computeAllDaysBetweenDates( now, sec.MaturityDate );
        if ( Log.HasTrace ) Log.Trace( "OrderFormUtils.GetNumDays( symbol={3} ): EFUtil.Util.WorkDays.computeAllDaysBetweenDates( {0}, {1} ) = {2}", now.ToString( "yyyy-MM-dd" ), sec.MaturityDate.ToString( "yyyy-MM-dd" ), workDays, sec.Symbol );
        return workDays;
      }

      if ( calcDesc != null ) calcDesc = string.Format( "Dias úteis entre {0} e {1} (vencimento de {2})", now.ToString( "yyyy-MM-dd" ), sec.MaturityDate.ToString( "yyyy-MM-dd" ), sec.Symbol );

      IList<DateTime> list;
      if ( !DataManager.HasHolidaysFromServer ) {
        Int32 workDays = IxnoZa.Util.WorkDays.computeWorkingDaysBetweenDates( now.Date, sec.MaturityDate );
        if ( Log.HasTrace ) Log.Trace( "OrderFormUtils.GetNumDays( symbol={3} ): EFUtil.Util.WorkDays.computeWorkingDaysBetweenDates( {0}, {1} ) = {2}", now.Date.ToString( "yyyy-MM-dd" ), sec.MaturityDate.ToString( "yyyy-MM-dd" ), workDays, sec.Symbol );
        return workDays;
      }

      list = IxnoZa.Util.WorkDays.computeWorkingDatesBetween( now.Date, sec.MaturityDate );
      if ( list == null ) return -1;

      FilterWorkDays( list );

      Int32 result = list.Count;
      if ( Log.HasTrace ) Log.Trace( "OrderFormUtils.GetNumDays( symbol={3} ): EFUtil.Util.WorkDays.computeWorkingDaysBetweenDates( {0}, {1} ) = {2}", now.Date.ToString( "yyyy-MM-dd" ), sec.MaturityDate.ToString( "yyyy-MM-dd" ), result, sec.Symbol );
      return result;
    }

    /// <summary>
    /// Removes server holidays from daysList in place. This needs daysList sorted ascending, the
    /// holiday list sorted by date, and the yearly list sorted by month and day, because both
    /// cursors only move forward like a merge.
    /// </summary>
    private static void FilterWorkDays( IList<DateTime> daysList ) {
      DateTime lastYear = DateTime.MaxValue;
      IList<DateTime> holidaysList = DataManager.HolidaysFromServer;
      IList<DateTime> yearlyHolidaysList = DataManager.YearlyHolidaysFromServer;
      // Empty lists become null, so the indexing below never reads element 0 of an empty list.
      if ( holidaysList != null && holidaysList.Count == 0 ) holidaysList = null;
      if ( yearlyHolidaysList != null && yearlyHolidaysList.Count == 0 ) yearlyHolidaysList = null;

      Int32 skipCount = 0;
      Int32 idx1 = 0;
      Int32 idx2 = 0;
      for ( Int32 j = daysList.Count, i = 0; i < j; i++ ) {
        Boolean skipHoliday = false;
        DateTime workDayDate = daysList[i];
        if ( holidaysList != null ) {
          while ( idx1 < holidaysList.Count - 1 && holidaysList[idx1] < workDayDate ) idx1++;
          // DateTime equality compares ticks, so a holiday matches only when its time of day
          // equals that of the listed date.
          if ( workDayDate == holidaysList[idx1] ) skipHoliday = true;
        }

        if ( yearlyHolidaysList != null ) {
          // MaxValue marks "no previous day". When the year changes, the month/day cursor restarts
          // at 0, so yearly holidays are matched again in each year of the range.
          if ( lastYear != DateTime.MaxValue && lastYear.Year != workDayDate.Year ) idx2 = 0;
          lastYear = workDayDate;
          while ( idx2 < yearlyHolidaysList.Count - 1 && ( yearlyHolidaysList[idx2].Month < workDayDate.Month || ( yearlyHolidaysList[idx2].Month == workDayDate.Month && yearlyHolidaysList[idx2].Day < workDayDate.Day ) ) ) idx2++;
          if ( workDayDate.Month == yearlyHolidaysList[idx2].Month ) {
            if ( workDayDate.Day == yearlyHolidaysList[idx2].Day ) skipHoliday = true;
          }
        }

        // Kept dates are shifted left over the removed ones. For example, with the second of [a,
        // h, c, d] a holiday, c moves to slot 1 and d to slot 2, and the last slot is trimmed
        // below.
        if ( skipHoliday ) {
          skipCount++;
        } else if ( skipCount != 0 ) {
          daysList[i - skipCount] = daysList[i];
        }
      }

      // Removes the skipCount leftover entries from the end, working backwards.
      for ( int j = daysList.Count - skipCount, i = daysList.Count - 1; i >= j; --i ) daysList.RemoveAt( i );
    }

    /// <summary>
    /// Lists the dates ShowCalendar bolds. It returns null for an unknown symbol.
    /// </summary>
    public static IList<DateTime> GetWorkDays( string symbol, DateTime now ) {
      IList<DateTime> result = null;

      StockInfo info = DataManager.GetInfo( symbol );
      if ( info == null ) return result;

      // CC_BoiGordo uses a fixed cutoff on day 28 rather than the configured skip, starts on the
      // first of the month without moving to a working day, and lists every calendar date.
      if ( info.Commodity == Commodity.CC_BoiGordo ) {
        if ( now.Date.Day < 28 ) {
          now = now.Date.AddMonths( 1 );
        } else {
          now = now.Date.AddMonths( 2 );
        }

        now = new DateTime( now.Year, now.Month, 1 );
        result = IxnoZa.Util.WorkDays.computeAllDatesBetween( now, info.MaturityDate );
      } else {
        result = IxnoZa.Util.WorkDays.computeWorkingDatesBetween( now.Date, info.MaturityDate );
        // Working dates are filtered only when the server supplied holidays.
        if ( DataManager.HasHolidaysFromServer ) FilterWorkDays( result );
      }

      return result;
    }

    private void nudWorkDays_MouseUp( object sender, MouseEventArgs e ) {
      // _selfUpdate suppresses rate checks while the form itself is changing values.
      if ( _selfUpdate ) return;

      NumericUpDown numericUpDown = (NumericUpDown)sender;
      SymbolData symbolData = (SymbolData)numericUpDown.Tag;
      CheckRate( symbolData );
    }

    private void nudWorkDays_Validating( object sender, System.ComponentModel.CancelEventArgs e ) {
      NumericUpDown nudSender = (NumericUpDown)sender;
      // A hidden or disabled up-down always passes; otherwise the value must be at least 0, so the
      // -1 marker is flagged.
      if ( !nudSender.Visible || !nudSender.Enabled ) {
        _errorValidator.ValidateSuccess( nudSender );
      } else {
        _errorValidator.ValidateDecimal( nudSender, Validator.Compare.IsGreaterOrEqual, 0 );
      }
    }

    /// <summary>
    /// Adapter for ValueChanged. The CancelEventArgs passed on is null, and the validating overload
    /// does not read it.
    /// </summary>
    private void nudWorkDays_Validating( object sender, EventArgs e ) {
      this.nudWorkDays_Validating( sender, null );
    }

    private void nudWorkDays_ValueChanged( object sender, EventArgs e ) {
      if ( _selfUpdate ) return;

      NumericUpDown nud = (NumericUpDown)sender;
      SymbolData symbolData = (SymbolData)nud.Tag;
      // Trace output differs only in whether the auto checkbox state can be shown.
      if ( symbolData.ChkAutoWorkDays == null ) Log.Trace( "nudWorkDays: {0}.Value={1} chkAutoWorkDays=null at '{2}'", nud.Name, nud.Value, FrmTitle );
      else Log.Trace( "nudWorkDays: {0}.Value={1} chkAutoWorkDays.CheckState={2} at '{3}'", nud.Name, nud.Value, symbolData.ChkAutoWorkDays.CheckState, FrmTitle );
      CheckRate( symbolData );
    }

    /// <summary>
    /// Only traces the new state; the work days themselves are updated elsewhere.
    /// </summary>
    private void chkAutoWorkDays_CheckedChanged( object sender, EventArgs e ) {
      CheckBox chk = (CheckBox)sender;
      Log.Trace( "chkAutoWorkDays: {0}.CheckState={1} at '{2}'", chk.Name, chk.CheckState, FrmTitle );
    }

    private void ConfigureRateCtrl( TextBox txtRate, Boolean defaultValidation ) {
      // An input mask with the thousands-separator handler is applied to the rate box; validation
      // is attached only when requested.
      InputMask inputMask = new InputMask( new TextBoxTextControl( txtRate ), _thousandsSepInputMaskHandler );
      if ( defaultValidation ) {
        txtRate.Validating += new System.ComponentModel.CancelEventHandler( txtRate_Validating );
      }
    }

    /// <summary>
    /// Links the rate box and the SymbolData both ways, through SymbolData.TxtRate and txtRate.Tag,
    /// so txtRate_TextChanged can find the symbol data.
    /// </summary>
    public void ConfigureRateCtrl( TextBox txtRate, ComboBox cmbSymbol, Label lblRateSource, Boolean defaultValidation = true ) {
      ConfigureRateCtrl( txtRate, defaultValidation );

      SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
      symbolData.TxtRate = txtRate;
      symbolData.LblRateSource = lblRateSource;
      txtRate.Tag = symbolData;
      txtRate.TextChanged += new EventHandler( this.txtRate_TextChanged );
    }

  }
}
