/*
 * Shows child orders from DirOrdDataManager.ChildOrderOrVoDataSync in the order-type grid that the
 * base class provides. Before the base class builds the grid and filters, it adds a parent-ID
 * column and a hidden memo column and sets up parent and app filtering. When the form becomes
 * visible, it sorts by order ID if nothing is sorted yet. A compare callback on the binding list
 * keeps VirtualOrderItem rows apart from other rows when sorting by OrderID. A double-click opens
 * the parent form's replace flow, and status requests ask for child orders only.
 */
using System;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;
using LorraLin.Common.Config;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using LorraLin.Logging;
using LorraLin.Common;
using LorraLin.Interface.Core.Properties;
using LorraLin.ClientServer.EFFix;
using LorraLin.Broker;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core.Orders
{
  internal class FrmOrderTypeList_Child : FrmOrderTypeList
  {
    public FrmOrderTypeList_Child(IRegistry context)
      : base(context, DirOrdDataManager.ChildOrderOrVoDataSync)
    {
    }

    protected override FrmOrderList.Grids GridType { get { return FrmOrderList.Grids.Orders; } }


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
      // Suspending layout lets the container lay out once after all eighteen button states are
      // set.
      container.SuspendLayout();
      ButtonState doReplace = ButtonState.Invisible,
                  doDetails = ButtonState.Invisible,
                  doAcceptNew = ButtonState.Invisible,
                  doAcceptReplace = ButtonState.Invisible,
                  doAcceptCancel = ButtonState.Invisible,
                  doCancel = ButtonState.Invisible,
                  doAlgorithm = ButtonState.Invisible,
                  doBuy = ButtonState.Enabled,
                  doSell = ButtonState.Enabled,
                  doHide = ButtonState.Enabled;
      ButtonState doAssign = ButtonState.Invisible;
      ButtonState doDoneForTheDay = ButtonState.Invisible,
                  doTradeBust = ButtonState.Invisible,
                  doBiManualOrder = ButtonState.Invisible;

      // Any selection enables replace and cancel, whatever the selected orders' state; with no
      // selection they keep their Invisible value.
      if (DataGrid.SelectedRows.Count != 0)
      {
        doReplace |= ButtonState.Enabled;
        doCancel |= ButtonState.Enabled;
      }

      AssignState(cntReplace, doReplace);
      AssignState(cntDetails, doDetails);
      AssignState(cntAcceptNew, doAcceptNew);
      // Each reject button takes its accept button's state, so the pair always shows or hides
      // together.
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

    protected override void InitFilter()
    {
      // Parent and app filtering is set up before the base filter setup runs.
      InitParentAndAppFilter();
      base.InitFilter();
    }

    protected override void InitDataGrid(IRegistry context)
    {
      dtg.Name = "dtg_SimpleOrders";

      DataGridViewTextBoxColumn colParentOrderID = new DataGridViewTextBoxColumn()
      {
        HeaderText = "# Pai",
        ToolTipText = "# Pai - ID da Ordem Pai",
        DataPropertyName = "ParentOrderID",
      };
      colParentOrderID.Name = "col" + colParentOrderID.DataPropertyName;
      // Index 1 puts the parent ID right after the grid's first column.
      DataGrid.Columns.Insert(1, colParentOrderID);

      var colMemo = new DataGridViewTextBoxColumn()
      {
        HeaderText = "Interno - Memo",
        ToolTipText = "Interno - Memo",
        DataPropertyName = "Memo",
        Visible = false,
      };
      colMemo.Name = "col" + colMemo.DataPropertyName;
      DataGrid.Columns.Add(colMemo);

      // The base grid must already have a "colText" column; the name indexer returns null when it
      // is missing, and this line would then throw.
      DataGrid.Columns["colText"].Visible = false;
      AddProgressColumn();
      // The extra columns are added before the base setup runs, so base.InitDataGrid sees them.
      base.InitDataGrid(context);
    }

    protected override bool CheckInitList()
    {
      base.CheckInitList();
      // The callback is set only after the base has prepared _bindingList.
      _bindingList.CompareCallback = (RetDeleg<int, object, SortableBindingList<IUiOrder>.CompareArgs>)CompareItems;
      // Returns true whatever the base call returned.
      return true;
    }

    protected override void FrmOrderTypeList_VisibleChanged(object sender, EventArgs e)
    {
      base.FrmOrderTypeList_VisibleChanged(sender, e);
      if (base.Visible)
      {
        try
        {
          // Sort on opening only.
          // On changing visibility the grid gets confused and messes up the sorting glyhps
          if (dtg.SortedColumn == null)
          {
            // If the grid has no "colOrderId" column, the list stays unsorted.
            DataGridViewColumn col = dtg.Columns["colOrderId"];
            if (col != null)
            {
              dtg.Sort(col, ListSortDirection.Ascending);
            }
          }
        }
        catch (Exception ex)
        {
          // A sort failure is logged and swallowed, so showing the form goes on.
          Log.Exception("Error sorting Child Order list by OrderID column", ex);
        }
      }
    }

    protected override XmlElement DefaultUserOptionsElement { get { return ((XmlConfig)Config.User.ConfigSource).GetOrCreateXmlElement("//Configuration/Orders/Child"); } }

    protected override void BuildAndSendOrderRequest()
    {
      // Select Child Order and Child Orders Only
      BuildAndSendOrderRequest(EmsMassStatusReqType.ChildOrderAndChildOrdersOnly);
    }

    protected override void OnCellDoubleClick(DataGridView sender, IUiOrder order)
    {
      // A double-click always opens replace for the clicked order and never shows details.
      FrmParent.ReplaceOrder(order);
    }

    protected override void LoadCathegoryFcDefault()
    {
    }

    protected override void AddMandatoryCategoryFcItems(HashSet<string> set)
    {
      // These four labels are always in the category filter set, and HashSet ignores any that are
      // already there.
      set.Add(OrderUtils.Convert(UiOrderCategory.Algorithmic));
      set.Add(OrderUtils.Convert(UiOrderCategory.Manual));
      set.Add(Resources.RobotSentOrderAbrev8);
      set.Add(Resources.RobotSentManualOrderAbrev8);
    }

    /// <summary>
    /// Applies only to OrderID sorts; other properties return 0 and leave UseDefaultSorting
    /// unchanged. m is 1 for ascending and -1 for descending. When exactly one item is a
    /// VirtualOrderItem, default sorting is turned off and that item is ordered first. Example:
    /// ascending, with A virtual and B not, returns -1, so A comes before B; descending returns 1,
    /// so virtual items go last. If both items are virtual, or neither is, it returns 0.
    /// </summary>
    private int CompareItems(object sender, SortableBindingList<IUiOrder>.CompareArgs args)
    {
      PropertyDescriptor prop = args.SortProperty;
      if (prop != null && prop.Name == "OrderID")
      {
        int m;
        if (args.SortDirection == ListSortDirection.Ascending)
        {
          m = 1;
        }
        else
        {
          m = -1;
        }
        var order1 = args.ItemA as VirtualOrderItem;
        var order2 = args.ItemB as VirtualOrderItem;
        if (order1 != null && order2 == null)
        {
          args.UseDefaultSorting = false;
          return -m;
        }
        else if (order1 == null && order2 != null)
        {
          args.UseDefaultSorting = false;
          return m;
        }
      }
      return 0;
    }
  }
}
