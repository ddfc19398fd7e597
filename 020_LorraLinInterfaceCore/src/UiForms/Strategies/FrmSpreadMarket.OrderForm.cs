/*
 * Turns the spread ticket's controls into a VirtualOrder, starting from a copy of the loaded order
 * when there is one and overwriting every field the ticket edits. Two-sided values always go sell
 * first at index 0 and buy second at index 1. Text boxes are read through the _utils parse
 * helpers, each given 0 as its fallback. The per-leg lists are cut to the exposure limit and then
 * flattened into LdivisionTols.
 */
using System;
using System.Collections.Generic;
using IxnoZa.Structures;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.UiForms.Strategies
{
  internal partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
  {
    /// <summary>
    /// Builds the robot order from the ticket, the inverse of ImportVirtualOrder: symbols and
    /// quantities sell first, division tolerances as percentages, and per exposure leg the two
    /// coefficients (all the first ones, then all the second ones) and the partial quantity. A
    /// loaded order is the starting point.
    /// </summary>
    VirtualOrder IOrderForm.BuildVirtualOrder( ExportOptions options )
    {
      // Building on the loaded order rather than a blank one lets fields this method never assigns
      // come from that order.
      VirtualOrder vo = _loadedVirtualOrder != null ? new VirtualOrder( _loadedVirtualOrder ) : new VirtualOrder();
      vo.TargetStrategy = Utils.FromUiStrategy( Strategy );
      vo.SpreadMethod = Method;

      // Cleared first so the symbols of a loaded order are not kept in front of the two added
      // here.
      vo.Symbols.Clear();
      vo.Symbols.Add( cmbSellSymbol.Text.Trim() );
      vo.Symbols.Add( cmbBuySymbol.Text.Trim() );

      _utils.GetClientAccount( cmbClient, ref vo );

      // OrderQty and SecondOrderQty are slots 0 and 1 of OrderQtys: cleared first, then set.
      vo.OrderQtys.Clear();
      vo.OrderQty = _utils.ParseLongOrDefault( txtSellQty.Text, 0 );
      vo.SecondOrderQty = _utils.ParseLongOrDefault( txtBuyQty.Text, 0 );

      vo.JumpQtys.Clear();
      vo.JumpQtys.Add( (int)nudSellJumpQty.Value );
      vo.JumpQtys.Add( (int)nudBuyJumpQty.Value );
      vo.MissLegQtys = new List<int> { (int)nudSellMissLegQty.Value, (int)nudBuyMissLegQty.Value };
      vo.MissLegPartials = new List<int> { (int)nudSellPartialMissLegQty.Value, (int)nudBuyPartialMissLegQty.Value };

      vo.StartTime = dtpStartTime.Value;
      vo.Endtime = dtpEndTime.Value;
      // A suspend time of exactly midnight counts as "not set", so SuspendTime keeps whatever the
      // starting order had. For example, 00:00 leaves it untouched and 00:01 sets it.
      if (dtpSuspendTime.Value.TimeOfDay.Ticks != 0)
        vo.SuspendTime = dtpSuspendTime.Value;
      // Runs after the start, end and suspend times are written to the order.
      _timeUpdate.Export( vo, options );

      // Cleared first so GetWorkDays fills slot 0 for the sell leg and slot 1 for the buy leg.
      vo.WorkDays.Clear();
      _utils.GetWorkDays( vo, 0, nudSellWorkDays, chkSellAutoWorkDays, options );
      _utils.GetWorkDays( vo, 1, nudBuyWorkDays, chkBuyAutoWorkDays, options );

      vo.Rate = _utils.ParseFloatOrDefault( txtSellRate.Text, 0 );
      vo.Rate2 = _utils.ParseFloatOrDefault( txtBuyRate.Text, 0 );

      // The ticket shows percentages and the order stores fractions, so typing 0.5 stores 0.005.
      vo.DivisionTol = _utils.ParseDouble( txtSellDivisionTol.Text, 0 ) / 100;
      vo.DivisionTol2 = _utils.ParseDouble( txtBuyDivisionTol.Text, 0 ) / 100;
      vo.BuyPriceTol = (float)nudBuyTol.Value;
      vo.SellPriceTol = (float)nudSellTol.Value;
      vo.SpreadCloseInterval = _utils.ParseIntOrDefault( txtSpreadCloseInterval.Text, 0 );
      vo.MaxReplacement = _utils.ParseIntOrDefault( txtMaxReplacement.Text, 0 );
      vo.MaxExposure = _utils.ParseIntOrDefault( txtMaxExposure.Text, 0 );

      // Legs are capped by MaxExposure. With MaxExposure 2 and three leg rows, only the first two
      // are exported. A MaxExposure of 0 or unparsable text exports no legs and leaves both
      // coefficient lists empty.
      int legs = Math.Min( vo.MaxExposure, ucSymbolList.Legs.Count );
      var firstCoefs = new List<double>( legs );
      var secondCoefs = new List<double>( legs );
      vo.PartialQtys.Clear();
      for (int i = 0; i < legs; i++)
      {
        var leg = ucSymbolList.Legs[i];
        firstCoefs.Add( _utils.ParseDouble( leg.nudSellCoef.Text, 0 ) / 100 );
        secondCoefs.Add( _utils.ParseDouble( leg.nudBuyCoef.Text, 0 ) / 100 );
        vo.PartialQtys.Add( _utils.ParseIntOrDefault( leg.nudPartialQty.Text, 0 ) );
      }
      // The layout is every leg's first coefficient, then every leg's second. Two legs typed
      // 150/110 and 120/105 give [1.5, 1.2, 1.1, 1.05].
      vo.LdivisionTols.Clear();
      vo.LdivisionTols.AddRange( firstCoefs );
      vo.LdivisionTols.AddRange( secondCoefs );

      vo.IgnoreTunnel = chkIgnoreTunnel.Checked;
      vo.ExecOnlyOnPrice = chkExecOnlyOnPrice.Checked;

      // The check keeps the string.Join from running when tracing is off.
      if (Log.HasTrace)
        Log.Trace( "FrmSpreadMarket.BuildVirtualOrder( options={0} ) Symbols={1} MaxExposure={2}", options, string.Join( ",", vo.Symbols ), vo.MaxExposure );
      return vo;
    }
  }
}
