/*
 * Keeps a grid of ticket legs, each row pairing a leg description from the active order form with
 * a Bi parent order ID, and writes that pairing back into the owning FrmOrder's ParentOrderIDs and
 * ParentOrderIDsSymbol. Descriptions arrive on load, on the active form's LegDescriptionUpdated
 * event and on refresh. Order IDs arrive through AssignOrderIds, usually fed by the static
 * FindOrderIdAlocation side matching, or through user picks in the combo column. After each such
 * change AssignOrderIdsToFrmOrder rebuilds both parent lists in _legs order. When
 * HasHedgeAndFractionary holds, a blank leg sits at position 1 and later legs shift by one, which
 * the index arithmetic in several methods accounts for.
 */
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders
{
	public class FrmBiLegAssignment : Form, ILinkedForm
	{
		/// <summary>
		/// One grid row; the designer columns bind to its properties by DataPropertyName.
		/// </summary>
		private class Leg
		{
			private int _index;

			/// <summary>
			/// Text from LegsDescription; stays empty for the inserted blank leg and for legs made
			/// by CreateAndAddLeg until a refresh reaches them.
			/// </summary>
			private string _description;

			private string _orderId;

			/// <summary>
			/// "Symbol Side" of the parent order, rebuilt by UpdateBiOrderDesc whenever the ID
			/// changes.
			/// </summary>
			private string _biOrderDesc;

			public int Index
			{
				get
				{
					return _index;
				}
				set
				{
					_index = value;
				}
			}

			public string Description
			{
				get
				{
					return _description;
				}
				set
				{
					_description = value;
				}
			}

			public string OrderId
			{
				get
				{
					return _orderId;
				}
				set
				{
					_orderId = value;
				}
			}

			public string BiOrderDesc
			{
				get
				{
					return _biOrderDesc;
				}
				set
				{
					_biOrderDesc = value;
				}
			}
		}

		private Core.FrmOrder _orderForm;

		private BindingList<Leg> _legs;

		/// <summary>
		/// Last list given to AssignOrderIds, "" gaps included; while the checkbox is checked it
		/// limits the combo items.
		/// </summary>
		private List<string> _assignedOrderIds = new List<string>();

		public IList<IUiOrder> _biOrders;

		/// <summary>
		/// Cleared by AssignOrderIds and set when UpdateLegDescriptions appends legs; only while it
		/// is false are empty-ID rows hidden in the hedge-and-fraction case.
		/// </summary>
		private bool _biOrderDesc;

		/// <summary>
		/// Once set, descriptions after the first map one position later; no code here clears it.
		/// </summary>
		private bool _blankLegInserted;

		/// <summary>
		/// Set only by the three-argument constructor; when null, HasFraction can only be true
		/// through the loaded virtual order.
		/// </summary>
		private IUiOrder _mainSymbol;

		private IContainer components;

		private DataGridView dtg;

		private Button btnRefresh;

		private DataGridViewTextBoxColumn colIndex;

		private DataGridViewTextBoxColumn colName;

		private DataGridViewComboBoxColumn colOrderId;

		private DataGridViewTextBoxColumn colBiOrderDesc;

		private CheckBox chkShowOnlySelectedOrderIDs;

		public FrmBiLegAssignment(Core.FrmOrder orderForm, IList<IUiOrder> biOrders)
		{
			InitializeComponent();
			_orderForm = orderForm;
			_legs = new BindingList<Leg>();
			_biOrders = biOrders;
		}

		public FrmBiLegAssignment(Core.FrmOrder orderForm, IList<IUiOrder> biOrders, IUiOrder mainSymbol)
		{
			InitializeComponent();
			_orderForm = orderForm;
			_legs = new BindingList<Leg>();
			_biOrders = biOrders;
			_mainSymbol = mainSymbol;
		}

		/// <summary>
		/// Closing is never refused.
		/// </summary>
		public bool CanClose(object sender)
		{
			return true;
		}

		public void Close(object sender)
		{
			Close();
		}

		/// <summary>
		/// A position in orderIds is a leg index. An empty entry advances the index without
		/// touching a leg. CreateAndAddLeg appends, so with no legs ["A","","B"] gives A at
		/// position 0 and B at position 1 with Index 2.
		/// </summary>
		internal void AssignOrderIds(IEnumerable<string> orderIds)
		{
			Log.Trace("FrmBiLegAssignment.AssignOrderIds( orderIds: {0} )", Print.PrintEnumerable(orderIds, "; "));
			// Replaced before the combo items are rebuilt, so the column already lists these IDs
			// when rows bind to them.
			_assignedOrderIds = new List<string>(orderIds);
			UpdateColOrderIdItems();
			int legIndex = 0;
			foreach (string orderId in orderIds)
			{
				if (string.IsNullOrEmpty(orderId))
				{
					legIndex++;
					continue;
				}
				if (_legs.Count > legIndex)
				{
					AssignOrderIdToLeg(orderId, legIndex);
				}
				else
				{
					CreateAndAddLeg(legIndex, orderId);
				}
				legIndex++;
			}
			_biOrderDesc = false;
			AssignOrderIdsToFrmOrder();
		}

		/// <summary>
		/// Assigns orderId when a Bi order has that ID and its symbol is in the description, or the
		/// description is empty. Otherwise assignAnyway holds only the last order's test. Example:
		/// description "X/Y", orders X:id1 then Z:id2, orderId id9: X gives false, Z (absent, id
		/// differs) gives true, so id9 is assigned. With no Bi orders the leg keeps its old ID.
		/// </summary>
		private void AssignOrderIdToLeg(string orderId, int index)
		{
			try
			{
				bool assignAnyway = false;
				VirtualOrder virtualOrder = _orderForm.LoadedVirtualOrder;
				if (virtualOrder != null)
				{
					virtualOrder = DataManager.GetVirtualOrder(virtualOrder.VirtualOrderID);
				}
				for (int i = 0; i < _biOrders.Count; i++)
				{
					if (string.IsNullOrEmpty(_legs[index].Description) || _legs[index].Description.Contains(_biOrders[i].Symbol))
					{
						if (_biOrders[i].OrderID == orderId)
						{
							_legs[index].OrderId = orderId;
							break;
						}
					}
					assignAnyway = !_legs[index].Description.Contains(_biOrders[i].Symbol) && _biOrders[i].OrderID != orderId;
				}
				if (assignAnyway)
				{
					_legs[index].OrderId = orderId;
				}
				UpdateBiOrderDesc(index);
			}
			catch (Exception e)
			{
				Log.Error(e.Message, "FrmBiLegAssignment.AssignOrderIdToLeg( orderId: {0} )", orderId);
			}
		}

		/// <summary>
		/// The new leg goes to the end of _legs whatever its Index.
		/// </summary>
		private void CreateAndAddLeg(int index, string orderId)
		{
			Leg leg = new Leg();
			leg.Index = index;
			leg.Description = "";
			leg.OrderId = orderId;
			UpdateBiOrderDesc(leg);
			_legs.Add(leg);
		}

		/// <summary>
		/// Returns null when there are no problems, or when the override setting offers Yes/No and
		/// the user picks Yes. Otherwise it returns the message that was shown. The answer is
		/// logged in every case.
		/// </summary>
		internal string ValidateAndShowMessage()
		{
			string text = ValidateLegs();
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			string message = text + Environment.NewLine + Environment.NewLine + Resources.CheckBiRobotOrderAssignment + Environment.NewLine + Environment.NewLine;
			MessageBoxButtons buttons;
			if (Config.User.BiAllowRobotTicketCheckOverride)
			{
				buttons = MessageBoxButtons.YesNo;
				message += Resources.ContinueAnyway;
			}
			else
			{
				buttons = MessageBoxButtons.OK;
				message += Resources.OverrideThisAlertToContinue;
			}
			DialogResult dialogResult = MessageBox.Show(this, message, FrmMain.Instance.Text, buttons, MessageBoxIcon.Exclamation);
			Log.Error("User answered '{0}' to question: {1}", dialogResult, message);
			if (dialogResult == DialogResult.Yes)
			{
				return null;
			}
			return message;
		}

		/// <summary>
		/// Walks the ticket sides in order. For each side it takes the first still-unmatched Bi
		/// order with that side and pads with "" so the ID sits at the side's index. Leftovers fill
		/// the first gaps, then append. Example: sides [default, Sell], orders [B1 buy, S1 sell]
		/// gives ["",S1], then B1 fills the gap: [B1,S1], with B1 reported unassigned.
		/// </summary>
		public static List<string> FindOrderIdAlocation(IOrderForm frm, IList<IUiOrder> biOrders, ref List<IUiOrder> unassignedBiOrders)
		{
			IList<OrderSide> sides = frm.Sides;
			List<IUiOrder> unmatchedOrders = new List<IUiOrder>(biOrders);
			List<string> orderIds = new List<string>();
			SeparatorStringBuilder separatorStringBuilder = new SeparatorStringBuilder();
			for (int sideIndex = 0; sideIndex < sides.Count; sideIndex++)
			{
				OrderSide side = sides[sideIndex];
				// A default side is treated as having no side, and its slot stays empty unless a
				// leftover fills it.
				if (side == default(OrderSide))
				{
					continue;
				}
				for (int orderIndex = 0; orderIndex < unmatchedOrders.Count; orderIndex++)
				{
					IUiOrder iUiOrder = unmatchedOrders[orderIndex];
					if (Utils.ToEfFixWithConversion(iUiOrder.SideValue) == side)
					{
						while (orderIds.Count < sideIndex)
						{
							orderIds.Add("");
						}
						orderIds.Add(iUiOrder.OrderID);
						unmatchedOrders.RemoveAt(orderIndex);
						break;
					}
				}
			}
			foreach (IUiOrder item in unmatchedOrders)
			{
				int gapIndex = orderIds.IndexOf("");
				if (gapIndex != -1)
				{
					orderIds[gapIndex] = item.OrderID;
				}
				else
				{
					orderIds.Add(item.OrderID);
				}
			}
			// Leftovers are reported even when they were placed in a gap; the caller's list must
			// already exist.
			foreach (IUiOrder order in unmatchedOrders)
			{
				unassignedBiOrders.Add(order);
			}
			Log.Trace("FrmBiLegAssignment.FindOrderIdAllocation() - orderIds: {0}", Print.PrintEnumerable(orderIds, "; "));
			return orderIds;
		}

		/// <summary>
		/// Shows how many Bi orders were placed by position rather than by side, and their IDs.
		/// </summary>
		public static void ShowBiAutoAssignWarning(Form frm, List<IUiOrder> unassignedBiOrders)
		{
			string text = string.Format(Resources.CheckBiAlgoOrderAutoAssignment, unassignedBiOrders.Count, Print.PrintEnumerable(unassignedBiOrders.Select((IUiOrder o) => o.OrderID), "; "));
			Log.Warning("Warning shown to user: ", text);
			MessageBox.Show(frm, text, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Binding is set before descriptions load so appended legs appear in the grid.
		/// AutoGenerateColumns is false, so only the designer columns show. The handler is removed
		/// in OnFormClosed.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			dtg.AutoGenerateColumns = false;
			dtg.DataSource = _legs;
			UpdateLegDescriptions();
			_orderForm.ActiveOrderForm.LegDescriptionUpdated += OnLegDescriptionUpdated;
			UpdateColOrderIdItems();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (_orderForm.ActiveOrderForm != null)
			{
				_orderForm.ActiveOrderForm.LegDescriptionUpdated -= OnLegDescriptionUpdated;
			}
			base.OnFormClosed(e);
		}

		/// <summary>
		/// The symbol count may differ from the leg count when the hedge-and-fraction blank leg
		/// exists. For each leg with an ID, the parent order is looked up under OrderSyncRoot, then
		/// checked against side, upper-cased symbol and client account at the leg's position.
		/// Returns null when nothing is found.
		/// </summary>
		private string ValidateLegs()
		{
			IOrderForm activeOrderForm = _orderForm.ActiveOrderForm;
			StringBuilder stringBuilder = new StringBuilder();
			IList<OrderSide> sides = activeOrderForm.Sides;
			List<string> list = new List<string>(activeOrderForm.Symbols);
			bool hedgeAndFraction = HasHedgeAndFractionary();
			if (list.Count != _legs.Count && !hedgeAndFraction)
			{
				stringBuilder.AppendFormat(Resources.TicketHasX0SymbolsButX1Legs, list.Count, _legs.Count);
			}
			for (int i = 0; i < _legs.Count; i++)
			{
				Leg leg = _legs[i];
				string orderId = leg.OrderId;
				if (string.IsNullOrEmpty(orderId))
				{
					continue;
				}
				IUiOrder iUiOrder = null;
				using (Safe.Lock(DirOrdDataManager.OrderSyncRoot))
				{
					long exsitingLongOrderId = DirOrdDataManager.GetExsitingLongOrderId(orderId);
					if (exsitingLongOrderId != long.MinValue)
					{
						iUiOrder = DirOrdDataManager.ParentOrderSync.Get(exsitingLongOrderId);
					}
				}
				List<string> problems = new List<string>();
				if (iUiOrder == null)
				{
					problems.Add(string.Format(Resources.BiOrderX0NotFound, orderId));
				}
				else
				{
					if (i < sides.Count && sides[i] != Utils.ToEfFixWithConversion(iUiOrder.SideValue))
					{
						problems.Add(string.Format(Resources.Side + ": " + Utils.GetSideName(sides[i]) + " ≠ " + Utils.GetSideName(iUiOrder.SideValue)));
					}
					if (i < list.Count && list[i].ToUpper() != iUiOrder.Symbol)
					{
						problems.Add(string.Format(Resources.Symbol + ": " + list[i] + " ≠ " + iUiOrder.Symbol));
					}
					StockInfo infoOrDefault = DataManager.GetInfoOrDefault(iUiOrder.Symbol);
					UiStrategy strategy = _orderForm.Strategy;
					// For the hedge strategies leg 0 uses the same-country account and others the
					// foreign one; other strategies always ask for the foreign one.
					string text = ((strategy == UiStrategy.Hedge || strategy == UiStrategy.HedgeRatio || strategy == UiStrategy.PairTradeHedge || strategy == UiStrategy.PairTradeHedgeRatio) ? ((i != 0) ? activeOrderForm.GetAccount(theSameCountry: false, infoOrDefault.Exchange) : activeOrderForm.GetAccount(theSameCountry: true, infoOrDefault.Exchange)) : activeOrderForm.GetAccount(theSameCountry: false, infoOrDefault.Exchange));
					if (text == null)
					{
						// An unknown account is shown as "<Unknown>" and then compared like any
						// other value.
						text = "<" + Resources.Unknown + ">";
					}
					if (text != null && text.Trim() != iUiOrder.ClientAccount.Trim())
					{
						problems.Add(string.Format(Resources.Client + ": " + text + " ≠ " + iUiOrder.ClientAccount));
					}
				}
				if (problems.Count == 0)
				{
					continue;
				}
				if (stringBuilder.Length != 0)
				{
					stringBuilder.AppendLine();
					stringBuilder.AppendLine();
				}
				stringBuilder.Append(Resources.Leg + " #" + (i + 1) + " - " + leg.BiOrderDesc);
				foreach (string item in problems)
				{
					stringBuilder.AppendLine();
					stringBuilder.Append(" - ");
					stringBuilder.Append(item);
				}
			}
			if (stringBuilder.Length != 0)
			{
				return stringBuilder.ToString();
			}
			return null;
		}

		/// <summary>
		/// Locks both order collections while reading. When the checkbox is checked and IDs were
		/// assigned, only those non-empty IDs are offered. Otherwise every Bi-category parent order
		/// is offered, which is also the case before the first AssignOrderIds.
		/// </summary>
		private void UpdateColOrderIdItems()
		{
			using (Safe.LockMulti(new object[] { DataManager.BaseVirtualOrders.SyncRoot, DirOrdDataManager.ParentOrderSync.SyncRoot }))
			{
				colOrderId.Items.Clear();
				if (chkShowOnlySelectedOrderIDs.Checked && _assignedOrderIds.Count != 0)
				{
					foreach (string assignedOrderId in _assignedOrderIds)
					{
						if (!string.IsNullOrEmpty(assignedOrderId))
						{
							colOrderId.Items.Add(assignedOrderId);
						}
					}
					return;
				}
				foreach (IUiOrder value in DirOrdDataManager.ParentOrderSync.Data)
				{
					if (value.Category == UiOrderCategory.Bi)
					{
						StringBuilder stringBuilder = new StringBuilder();
						stringBuilder.Append(value.OrderID);
						colOrderId.Items.Add(stringBuilder.ToString());
					}
				}
			}
		}

		private void OnLegDescriptionUpdated(object sender)
		{
			UpdateLegDescriptions();
		}

		/// <summary>
		/// True only when the strategy has a hedge, the orders look like a hedge and the quantity
		/// leaves a fraction.
		/// </summary>
		private bool HasHedgeAndFractionary()
		{
			bool directionalWithHedge = IsDirectionalAndHasHedge();
			bool hedgeOrder = IsHedgeOrder();
			bool hasFraction = HasFraction();
			return directionalWithHedge && hedgeOrder && hasFraction;
		}

		private bool IsDirectionalAndHasHedge()
		{
			int protocolVersion = ClientManager.RobotClient.ProtocolVersion;
			return FrmVWap.Handles(_orderForm.Strategy) && FrmVWap.HasHedge(_orderForm.Strategy, protocolVersion);
		}

		/// <summary>
		/// True when the reloaded virtual order has hedge symbols. Otherwise at least two Bi orders
		/// are needed, and the first two sides must be opposite display strings.
		/// </summary>
		private bool IsHedgeOrder()
		{
			VirtualOrder virtualOrder = _orderForm.LoadedVirtualOrder;
			if (virtualOrder != null)
			{
				virtualOrder = DataManager.GetVirtualOrder(virtualOrder.VirtualOrderID);
			}
			if (virtualOrder != null && virtualOrder.HedgeSymbols.Count > 0)
			{
				return true;
			}
			if (_biOrders.Count < 2)
			{
				return false;
			}
			bool buyThenSell = _biOrders[0].Side == Resources.Buy1 && _biOrders[1].Side == Resources.Sell1;
			bool sellThenBuy = _biOrders[0].Side == Resources.Sell1 && _biOrders[1].Side == Resources.Buy1;
			return buyThenSell || sellThenBuy;
		}

		/// <summary>
		/// A loaded virtual order with UseFraction is enough. Otherwise it needs at least two Bi
		/// orders and a main symbol with a non-zero quantity. Example: remaining min(250, 300) =
		/// 250 with RoundLot 100 leaves 50, so true. A RoundLot of 1 or less gives false.
		/// </summary>
		private bool HasFraction()
		{
			VirtualOrder virtualOrder = _orderForm.LoadedVirtualOrder;
			if (virtualOrder != null)
			{
				virtualOrder = DataManager.GetVirtualOrder(virtualOrder.VirtualOrderID);
			}
			if (virtualOrder != null && virtualOrder.UseFraction)
			{
				return true;
			}
			if (_biOrders.Count <= 1 || _mainSymbol == null)
			{
				return false;
			}
			double? orderQty = _mainSymbol.OrderQty;
			if (!orderQty.HasValue || orderQty == 0.0)
			{
				return false;
			}
			OrderQtys orderQtys = _mainSymbol.GetOrderQtys();
			long a = Math.Min(orderQtys.RemainingQtyUsingLocalTotalQtys, orderQtys.RemainingQtyUsingServerTotalQtys);
			StockInfo info = DataManager.GetInfo(_mainSymbol.Symbol);
			if (info == null)
			{
				return false;
			}
			if (info.RoundLot <= 1)
			{
				return false;
			}
			long a2 = Math.DivRem(a, info.RoundLot, out var result);
			return result > 0;
		}

		/// <summary>
		/// Existing rows get the new text plus ResetItem to repaint; missing rows are appended, and
		/// surplus legs are kept. Example with hedge and fraction, no legs, [D0,D1,D2]: D0 goes to
		/// position 0. At D1 a blank leg with Index 1 is added, then D1 with Index 2. D2 becomes
		/// Index 3. Later refreshes skip the blank leg through the shift.
		/// </summary>
		private void UpdateLegDescriptions()
		{
			if (_orderForm.ActiveOrderForm == null)
			{
				return;
			}
			int descIndex = 0;
			bool legsAdded = false;
			foreach (string legsDescription in _orderForm.ActiveOrderForm.LegsDescription)
			{
				bool isNewLeg = false;
				int shift = (descIndex > 0 && _blankLegInserted) ? 1 : 0;
				Leg leg;
				if (_legs.Count > descIndex + shift)
				{
					leg = _legs[descIndex + shift];
				}
				else
				{
					leg = new Leg();
					isNewLeg = true;
				}
				bool hedgeAndFraction = HasHedgeAndFractionary();
				if (descIndex == 1 && hedgeAndFraction && isNewLeg)
				{
					leg.Index = descIndex;
					leg.Description = "";
					_legs.Add(leg);
					leg = new Leg();
					leg.Index = descIndex + 1;
					_blankLegInserted = true;
				}
				else
				{
					leg.Index = descIndex + shift;
				}
				if (isNewLeg)
				{
					leg.Description = legsDescription;
					legsAdded = true;
					_legs.Add(leg);
				}
				else
				{
					leg.Description = legsDescription;
					_legs.ResetItem(descIndex + shift);
				}
				descIndex++;
			}
			// New rows must reach the order form, and setting the flag keeps empty rows visible.
			if (legsAdded)
			{
				_biOrderDesc = true;
				AssignOrderIdsToFrmOrder();
			}
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			UpdateLegDescriptions();
		}

		/// <summary>
		/// Runs after a combo pick. It pushes the IDs first, then rebuilds the row's description
		/// and repaints the row.
		/// </summary>
		private void dtg_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			AssignOrderIdsToFrmOrder();
			UpdateBiOrderDesc(e.RowIndex);
			_legs.ResetItem(e.RowIndex);
			ValidateLegs();
		}

		/// <summary>
		/// ParentOrderIDs gets one entry per leg, "" for empty ones, so positions match legs. The
		/// symbol map reads the ticket symbol one position earlier past the blank leg: with legs
		/// [A, blank, C], C maps to symbol 1.
		/// </summary>
		private void AssignOrderIdsToFrmOrder()
		{
			_orderForm.ParentOrderIDs.Clear();
			_orderForm.ParentOrderIDsSymbol.Clear();
			IOrderForm activeOrderForm = _orderForm.ActiveOrderForm;
			List<string> list = new List<string>(activeOrderForm.Symbols);
			for (int i = 0; i < _legs.Count; i++)
			{
				if (string.IsNullOrEmpty(_legs[i].OrderId))
				{
					if (!_biOrderDesc && HasHedgeAndFractionary())
					{
						// Finds the grid row bound to this exact leg, because hidden rows still
						// count in the row positions.
						int index = dtg.Rows.IndexOf(dtg.Rows.Cast<DataGridViewRow>().First((DataGridViewRow r) => (Leg)r.DataBoundItem == _legs[i]));
						dtg.Rows[index].Visible = false;
					}
					_orderForm.ParentOrderIDs.Add("");
					continue;
				}
				_orderForm.ParentOrderIDsSymbol.Add(_legs[i].OrderId, list[(_blankLegInserted && i > 1) ? i - 1 : i]);
				_orderForm.ParentOrderIDs.Add(_legs[i].OrderId);
			}
			Log.Trace("FrmBiLegAssignment.AssignOrderIdsToFrmOrder() - ParentOrderIDs: {0}", Print.PrintEnumerable(_orderForm.ParentOrderIDs, "; "));
			_orderForm.UpdateExtraInfo();
		}

		private void UpdateBiOrderDesc(int legIndex)
		{
			UpdateBiOrderDesc(_legs[legIndex]);
		}

		/// <summary>
		/// Empty when the leg has no ID or no parent order matches it.
		/// </summary>
		private void UpdateBiOrderDesc(Leg leg)
		{
			IUiOrder iUiOrder = null;
			if (leg.OrderId != null)
			{
				iUiOrder = DirOrdDataManager.GetParentOrder(leg.OrderId);
			}
			if (iUiOrder != null)
			{
				leg.BiOrderDesc = $"{iUiOrder.Symbol} {iUiOrder.Side}";
			}
			else
			{
				leg.BiOrderDesc = "";
			}
		}

		/// <summary>
		/// Commits a pending combo edit when focus leaves, so CellEndEdit still sends the pick to
		/// the order form.
		/// </summary>
		private void FrmBiLegAssignment_Deactivate(object sender, EventArgs e)
		{
			dtg.EndEdit();
		}

		private void chkShowOnlySelectedOrderIDs_CheckedChanged(object sender, EventArgs e)
		{
			UpdateColOrderIdItems();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The checkbox starts checked, so assigned IDs limit the combo once any exist.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmBiLegAssignment));
			dtg = new DataGridView();
			colIndex = new DataGridViewTextBoxColumn();
			colName = new DataGridViewTextBoxColumn();
			colOrderId = new DataGridViewComboBoxColumn();
			colBiOrderDesc = new DataGridViewTextBoxColumn();
			btnRefresh = new Button();
			chkShowOnlySelectedOrderIDs = new CheckBox();
			((ISupportInitialize)dtg).BeginInit();
			SuspendLayout();
			resources.ApplyResources(dtg, "dtg");
			// The legs are the ticket's: the grid has no new-row line, which Mono fills with an empty leg.
			dtg.AllowUserToAddRows = false;
			dtg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dtg.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dtg.Columns.AddRange(new DataGridViewColumn[] { colIndex, colName, colOrderId, colBiOrderDesc });
			dtg.Name = "dtg";
			dtg.RowHeadersVisible = false;
			dtg.CellEndEdit += dtg_CellEndEdit;
			colIndex.DataPropertyName = "Index";
			resources.ApplyResources(colIndex, "colIndex");
			colIndex.Name = "colIndex";
			colIndex.ReadOnly = true;
			colName.DataPropertyName = "Description";
			resources.ApplyResources(colName, "colName");
			colName.Name = "colName";
			colName.ReadOnly = true;
			colOrderId.DataPropertyName = "OrderId";
			colOrderId.DropDownWidth = 600;
			resources.ApplyResources(colOrderId, "colOrderId");
			colOrderId.Name = "colOrderId";
			colOrderId.Resizable = DataGridViewTriState.True;
			colOrderId.SortMode = DataGridViewColumnSortMode.Automatic;
			colBiOrderDesc.DataPropertyName = "BiOrderDesc";
			resources.ApplyResources(colBiOrderDesc, "colBiOrderDesc");
			colBiOrderDesc.Name = "colBiOrderDesc";
			resources.ApplyResources(btnRefresh, "btnRefresh");
			btnRefresh.Image = Resources.refresh;
			btnRefresh.Name = "btnRefresh";
			btnRefresh.UseVisualStyleBackColor = true;
			btnRefresh.Click += btnRefresh_Click;
			resources.ApplyResources(chkShowOnlySelectedOrderIDs, "chkShowOnlySelectedOrderIDs");
			chkShowOnlySelectedOrderIDs.Checked = true;
			chkShowOnlySelectedOrderIDs.CheckState = CheckState.Checked;
			chkShowOnlySelectedOrderIDs.Name = "chkShowOnlySelectedOrderIDs";
			chkShowOnlySelectedOrderIDs.UseVisualStyleBackColor = true;
			chkShowOnlySelectedOrderIDs.CheckedChanged += chkShowOnlySelectedOrderIDs_CheckedChanged;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(chkShowOnlySelectedOrderIDs);
			Controls.Add(btnRefresh);
			Controls.Add(dtg);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			MaximizeBox = false;
			Name = "FrmBiLegAssignment";
			Deactivate += FrmBiLegAssignment_Deactivate;
			((ISupportInitialize)dtg).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
