/*
 * Shows execution reports from DirOrdDataManager.ExecutionDataSync by reshaping the inherited
 * order grid. It adds columns for the exec ID, related and system exec IDs, exec type, last
 * quantity and last price, hides symbol and side, and removes the order-level columns. Rows are
 * keyed per execution by UiExec.GetExecKey. Every action button is hidden except trade bust, which
 * a bustable selected execution enables. A Status filter lists the exec types present in the data.
 * Cell formatting uses the parent order's symbol for prices, shows trade-bust quantities negated
 * and shades alternate rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using LorraLin.Logging;
using LorraLin.Common;
using LorraLin.Interface.Core.Properties;
using LorraLin.ClientServer.EFFix;
using LorraLin.Broker;
using Telerik.WinControls.UI;
using LorraLin.Common.Utils;
using LorraLin.Common.Config;
using LorraLin.Common.UI;
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Orders
{

  internal class FrmOrderTypeList_Exec : FrmOrderTypeList
  {
    private char[] ExecStatusSeparators = new char[] { ':' };

    public FrmOrderTypeList_Exec(IRegistry context)
        : base(context, DirOrdDataManager.ExecutionDataSync)
    {
      dtg.Name = "dtg_Exec";

      DataGridViewTextBoxColumn colExecID =
          new DataGridViewTextBoxColumn()
          {
            Name = "colExecID",
            HeaderText = "# Exec",
            ToolTipText = "# - ExecID",
            DataPropertyName = "ExecID",
          };
      // Because of the insert order, the columns end up as ExecID, SystemExecID, LastQty, LastPx,
      // SecondaryExecID, and then the inherited columns.
      DataGrid.Columns.Insert(0, colExecID);

      
      DataGridViewTextBoxColumn colSecondaryExecID =
          new DataGridViewTextBoxColumn()
          {
            Name = "colSecondaryExecID",
            HeaderText = "# Exec Relac",
            ToolTipText = "# Exec Relac - Exec ID de ordem relacionada.",
            DataPropertyName = "SecondaryExecID",
            Visible = false,
          };
      DataGrid.Columns.Insert(1, colSecondaryExecID);
      
      DataGridViewTextBoxColumn colSystemExecID =
          new DataGridViewTextBoxColumn()
          {
            Name = "colSystemExecID",
            HeaderText = "# Sell ExecID",
            DataPropertyName = "SystemExecID",
            Visible = false,
          };
      // Inserting at 1 pushes colSecondaryExecID to index 2.
      DataGrid.Columns.Insert(1, colSystemExecID);

      var colExecType =
       new DataGridViewTextBoxColumn()
       {
         Name = "colExecType",
         HeaderText = "Tipo Exec",
         ToolTipText = "Tipo Exec - Tipo de Execução",
         DataPropertyName = "ExecType",
       };
      DataGrid.Columns.Add(colExecType);

      // The cast needs the inherited "colOrderId" column to exist and to be a text box column.
      DataGridViewTextBoxColumn colOrderId =
          (DataGridViewTextBoxColumn)DataGrid.Columns["colOrderId"];
      colOrderId.HeaderText = "# Ordem";

      var colLastQty =
           new DataGridViewTextBoxColumn()
           {
             Name = "colLastQty",
             HeaderText = "Ult Qtd",
             ToolTipText = "Qtd - Quantidade da Execução",
             DataPropertyName = "LastQty",
           };
      DataGrid.Columns.Insert(2, colLastQty);

      var colLastPx =
         new DataGridViewTextBoxColumn()
         {
           Name = "colLastPx",
           HeaderText = "Preço",
           ToolTipText = "Preço - Preço da Execução",
           DataPropertyName = "LastPx",
         };
      DataGrid.Columns.Insert(3, colLastPx);

      // These columns are hidden rather than removed, so they stay available by name.
      DataGrid.Columns["colSymbol"].Visible = false;
      DataGrid.Columns["colSide"].Visible = false;

      // Removing a column by name throws ArgumentException if the column is missing, so the base
      // grid must hold every column named here.
      DataGrid.Columns.Remove("colCategory");
      DataGrid.Columns.Remove("colExecBroker");
      DataGrid.Columns.Remove("colClientName");
      DataGrid.Columns.Remove("colClientAccount");
      DataGrid.Columns.Remove("colPrice");
      DataGrid.Columns.Remove("colAvgPx");
      DataGrid.Columns.Remove("colOrderQty");
      DataGrid.Columns.Remove("colExecQty");
      DataGrid.Columns.Remove("colLeavesQty");
      DataGrid.Columns.Remove("colExchange");
      DataGrid.Columns.Remove("colOrdStatus");
      DataGrid.Columns.Remove("colClOrdId");

      FilterVisible = true;

      // The handler is attached after the column layout is final, and it reads columns by
      // DataPropertyName.
      DataGrid.CellFormatting += dtg_CellFormatting;
    }

    protected override XmlElement DefaultUserOptionsElement { get { return ((XmlConfig)Config.User.ConfigSource).GetOrCreateXmlElement("//Configuration/Orders/Exec"); } }

    protected override FrmOrderList.Grids GridType { get { return FrmOrderList.Grids.Executions; } }

    public override void UpdateButtons(Control container, object cntReplace,
                                       object cntDetails,
                                       object cntAcceptNew, object cntRejectNew,
                                       object cntAcceptReplace, object cntRejectReplace,
                                       object cntAcceptCancel, object cntRejectCancel,
                                       object cntCancel,
                                       object cntAlgorithm,
                                       object cntBuy, object cntSell, object cntHide, object cntAssign,
                                       object cntDoneForTheDay, object cntTradeBust,
                                       object cntBiManualOrder, object cntCheckPastDcTrade)
    {
      container.SuspendLayout();
      ButtonState doReplace = ButtonState.Invisible,
                  doDetails = ButtonState.Invisible,
                  doAcceptNew = ButtonState.Invisible,
                  doAcceptReplace = ButtonState.Invisible,
                  doAcceptCancel = ButtonState.Invisible,
                  doCancel = ButtonState.Invisible,
                  doAlgorithm = ButtonState.Invisible,
                  doBuy = ButtonState.Invisible,
                  doSell = ButtonState.Invisible,
                  doHide = ButtonState.Invisible,
                  doAssign = ButtonState.Invisible,
                  doDoneForTheDay = ButtonState.Invisible,
                  doTradeBust = ButtonState.Invisible,
                  doBiManualOrder = ButtonState.Invisible;

      // Rows not bound to a UiExec are skipped. One bustable execution in the selection is enough
      // to enable trade bust.
      foreach (DataGridViewRow row in DataGrid.SelectedRows)
      {
        var order = row.DataBoundItem as UiExec;
        if (order != null)
        {
          if (order.IsTradeBustable)
          {
            doTradeBust = ButtonState.Enabled;
          }
        }
      }

      AssignState(cntReplace, doReplace);
      AssignState(cntDetails, doDetails);
      AssignState(cntAcceptNew, doAcceptNew);
      AssignState(cntRejectNew, doAcceptNew);
      AssignState(cntAcceptReplace, doAcceptReplace);
      AssignState(cntRejectReplace, doAcceptReplace);
      AssignState(cntAcceptCancel, doAcceptCancel);
      AssignState(cntRejectCancel, doAcceptCancel);
      AssignState(cntAlgorithm, doAlgorithm);
      AssignState(cntCancel, doCancel);
      AssignState(cntBuy, doBuy);
      AssignState(cntSell, doSell);
      AssignState(cntHide, doHide);
      AssignState(cntAssign, doAssign);
      AssignState(cntDoneForTheDay, doDoneForTheDay);
      AssignState(cntTradeBust, doTradeBust);
      AssignState(cntBiManualOrder, doBiManualOrder);
      AssignState(cntCheckPastDcTrade, ButtonState.Invisible);
      container.ResumeLayout();

    }

    protected override ListDataSync2<long, IUiOrder> BuildListDataSync()
    {
      // Keying by exec key gives each execution its own row, even when several share an order.
      return new ListDataSync2<long, IUiOrder>(
        new KeyRetriever<long, IUiOrder>(UiExec.GetExecKey),
        BindingList,
        this,
        ControlTraceId
        );
    }

    protected override void BuildAndSendOrderRequest()
    {
      BuildAndSendOrderRequest(EmsMassStatusReqType.ExecutionReportsOnly);
    }

    protected override void InitFilter()
    {
      base.InitFilter();
      // After the base filter setup, the date filter accepts every date, so no execution is hidden
      // by date.
      _dateFilter.SetAcceptAll();

      // The combo's items come from EnumerateExecType, and the chosen values go to
      // _filter.ExecTypes.SetValues.
      var statusClass = new CallbackFilterClass<ExecType>(
          "Status", "Status",
          EnumerateExecType,
          _filter.ExecTypes.SetValues);
      statusClass.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;
      statusClass.ShowWhenAllItemsEnabled = true;
      UcFilter.AddFilterClass(statusClass);
      UcFilter.UpdateControls(statusClass, true);
    }

    /// <summary>
    /// Collects the distinct exec types across the whole execution data sync, not just the rows
    /// shown, and labels each one. Returns them sorted by label, with an empty array when there is
    /// no data.
    /// </summary>
    protected tuple<ExecType, string>[] EnumerateExecType()
    {
      var set = new HashSet<ExecType>();
      foreach (IUiOrder exec in DirOrdDataManager.ExecutionDataSync.Data)
      {
        set.Add(exec.ExecTypeValue);
      }
      int i = 0;
      var array = new tuple<ExecType, string>[set.Count];
      foreach (var execType in set)
      { 
            string label;
            // The UiExecTypeOld values, cast to ExecType, get composed BiTrade labels; every other
            // type uses UiExec.GetName.
            switch (execType)
            {
            case (ExecType)UiExecTypeOld.BiPostFill:
              label = Resources.BiTrade + " - " + Resources.BiPostFill;
              break;
            case (ExecType)UiExecTypeOld.DropCopy:
              label = Resources.BiTrade + " - " + Resources.Dropcopy;
              break;
            case (ExecType)UiExecTypeOld.Private:
              label = Resources.BiTrade;
              break;
            case (ExecType)UiExecTypeOld.ManualPrivate:
              label = Resources.BiTrade + " - " + Resources.Manual;
              break;
            case (ExecType)UiExecTypeOld.TradeBust:
              label = Resources.BiTrade + " - Trade Bust";
              break;
            default:
              label = UiExec.GetName(execType);
              break;
            }
            // i never goes past set.Count, since the array has one slot per distinct type.
            array[i++] = tuple.Make(execType, label);
      }
      Array.Sort(array, SortBySecondThenFirst);
      return array;
    }

    private int SortBySecondThenFirst(tuple<ExecType, string> a, tuple<ExecType, string> b)
    {
      // Uses culture-sensitive string.Compare.
      int resultOfStringComparison = string.Compare(a.Second, b.Second);
      if(resultOfStringComparison != 0)
      {
        return resultOfStringComparison;
      }
      // Ties on the label fall back to the enum's numeric value. Example: two types labelled "X"
      // with values 2 and 5 give 2 - 5 = -3, so 2 comes first.
      return a.First - b.First;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);
    }

    private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      // Header cells have row index -1 and are skipped.
      if (e.RowIndex < 0)
        return;
      DataGridViewRow dgr = DataGrid.Rows[e.RowIndex];
      // The direct cast throws if a row is bound to something other than a UiOrder; a null item
      // goes on to the warning below.
      var execution = (UiOrder)dgr.DataBoundItem;
      DataGridViewColumn col = DataGrid.Columns[e.ColumnIndex];

      if (execution == null)
      {
        LorraLin.Logging.Log.Warning("Execution is null. Row: {0}", dgr);
        return;
      }
      if (execution.OrderID == null)
      {
        LorraLin.Logging.Log.Warning("Execution ({0}) has no OrderID.", execution.ExecID);
        return;
      }

      // When no parent order is found, LastPx keeps its default formatting.
      IUiOrder ParentOrder = DirOrdDataManager.GetParentOrder(execution.OrderID);

      if (ParentOrder != null)
      {
        switch (col.DataPropertyName)
        {

        case "LastPx":
          {
            double? px = (double?)e.Value;
            if (px != null)
            {
              // The price is formatted for the parent order's symbol with the form's format
              // provider.
              e.Value = Utils.PrintPrice(ParentOrder.BrokerOrder.Symbol, px.Value, _formatProvider);
            }
          }
          break;
        }
      }

      if (col.DataPropertyName == "LastQty")
      {
        // The cast to ITradeReport must succeed for every execution. Trade-bust quantities show
        // negated, so 100 shows as -100 using the column's format string.
        if (((ITradeReport)execution.BrokerOrder).ExecType == ExecType.TradeBust)
        {
          if (execution.LastQty != null)
          {
            e.Value = (-execution.LastQty).Value.ToString(col.DefaultCellStyle.Format);
          }
        }
      }

      // Even rows are PaleGreen and odd rows LightGreen.
      if ((e.RowIndex % 2) == 0)
      {
        e.CellStyle.BackColor = Color.PaleGreen;
      }
      else
      {
        e.CellStyle.BackColor = Color.LightGreen;
      }
      // ColorUtils.Interp with Blue at 0.15 derives the selection color from each row's own back
      // color, so the two shadings stay apart when selected.
      e.CellStyle.SelectionBackColor = ColorUtils.Interp(0.15, e.CellStyle.BackColor, Color.Blue);
    }
  }
}
