/*
 * Defines the column schema of the report's DataTable, including how each column combines into
 * total rows, and handles the report form's filter controls: date and time pickers, the algo-order
 * combo, the executed-only and net checkboxes, the group-by combo and the column-copy menu items.
 * The IsValid*, IsFiltered* and IsValidVo predicates read the current picker values, chkOnlyExec
 * and the shared _filteredVoIds set to decide whether an order, execution or virtual order belongs
 * in the report. Most control handlers end by calling TriggerUpdateReport. FrmReport_Load raises
 * _selfUpdate while it initializes, and the group-by and checkbox handlers return early while it
 * is set. Changing the date range also checks which history days are not held locally and offers a
 * button to request them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Broker;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using IxnoZa.Structures;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core {
	public partial class FrmReport : FrmBase, IForm {

		/// <summary>
		/// Columns created without a type argument default to string. Some columns are then tagged
		/// with an Aggregates value under the "Aggregate" extended property, which says how values
		/// combine into total and subtotal rows. Columns that are not tagged have no such property
		/// at all.
		/// </summary>
		private DataTable BuildDataTable() {
			DataTable dt = new DataTable();

			dt.Columns.Add(new DataColumn("Type"));
			dt.Columns.Add(new DataColumn("IsTotal"));
			dt.Columns.Add(new DataColumn("IsSubTotal"));
			dt.Columns.Add(new DataColumn("Exchange"));

			// Several values appear twice: VirtualOrderId and OrderSide are text columns, while
			// VirtualOrderIdValue and OrderSideValue hold the same data as typed values.
			dt.Columns.Add(new DataColumn("OrderId"));
			dt.Columns.Add(new DataColumn("VirtualOrderId"));
			dt.Columns.Add(new DataColumn("VirtualOrderIdValue", typeof(long)));
			dt.Columns.Add(new DataColumn("RealOrderId"));
			dt.Columns.Add(new DataColumn("Symbol"));
			dt.Columns.Add(new DataColumn("OrderSide"));
			dt.Columns.Add(new DataColumn("OrderSideValue", typeof(OrderSide)));
			dt.Columns.Add(new DataColumn("OrderQty", typeof(long)));
			dt.Columns.Add(new DataColumn("ConfAccumQty", typeof(long)));
			dt.Columns.Add(new DataColumn("ExecBuyQty", typeof(long)));
			dt.Columns.Add(new DataColumn("ExecSellQty", typeof(long)));
			dt.Columns.Add(new DataColumn("OpenQty", typeof(long)));
			dt.Columns.Add(new DataColumn("RemainingQty", typeof(long)));
			dt.Columns.Add(new DataColumn("MarketAccumQty", typeof(long)));
			dt.Columns.Add(new DataColumn("MarketParticipation", typeof(float)));
			dt.Columns.Add(new DataColumn("Strategy"));
			dt.Columns.Add(new DataColumn("StrategyExtendedString"));
			dt.Columns.Add(new DataColumn("HandlInst"));
			dt.Columns.Add(new DataColumn("StratCoefficientExec"));
			dt.Columns.Add(new DataColumn("StratCoefficientSelected"));
			dt.Columns.Add(new DataColumn("ClientAccount"));
			dt.Columns.Add(new DataColumn("ClientName"));
			dt.Columns.Add(new DataColumn("TraderId"));
			dt.Columns.Add(new DataColumn("TraderRole"));
			dt.Columns.Add(new DataColumn("LastRealSendTime"));
			dt.Columns.Add(new DataColumn("LastRealExecTime"));
			dt.Columns.Add(new DataColumn("VwapDay", typeof(float)));
			dt.Columns.Add(new DataColumn("VwapPeriod", typeof(float)));
			dt.Columns.Add(new DataColumn("ConfAveragePrice", typeof(decimal)));
			dt.Columns.Add(new DataColumn("Status"));
			dt.Columns.Add(new DataColumn("NetResultDay", typeof(float)));
			dt.Columns.Add(new DataColumn("NetResultLastMarket", typeof(float)));
			dt.Columns.Add(new DataColumn("DiffPeriod", typeof(float)));
			dt.Columns.Add(new DataColumn("DiffDay", typeof(float)));
			dt.Columns.Add(new DataColumn("ExecDelta", typeof(float)));
			dt.Columns.Add(new DataColumn("MarketDelta", typeof(float)));
			dt.Columns.Add(new DataColumn("NrSent", typeof(long)));
			dt.Columns.Add(new DataColumn("NrExecuted", typeof(long)));
			dt.Columns.Add(new DataColumn("NrCanceled", typeof(long)));
			dt.Columns.Add(new DataColumn("NrRejected", typeof(long)));
			dt.Columns.Add(new DataColumn("NrReplaced", typeof(long)));
			dt.Columns.Add(new DataColumn("Gain", typeof(double)));
			dt.Columns.Add(new DataColumn("PercGain", typeof(double)));
			dt.Columns.Add(new DataColumn("UserText", typeof(string)));
			dt.Columns.Add(new DataColumn("NumRobotOrders", typeof(long)));
			dt.Columns.Add(new DataColumn("NumRobotSentOrders", typeof(long)));
			dt.Columns.Add(new DataColumn("NumExecRobotOrders", typeof(long)));
			dt.Columns.Add(new DataColumn("NumLegs", typeof(long)));
			dt.Columns.Add(new DataColumn("OrderReason"));
			// The date columns are built through BuildDateTimeColumn so that they all share the
			// same UTC DateTimeMode.
			dt.Columns.Add(BuildDateTimeColumn("ExpireDate"));
			dt.Columns.Add(BuildDateTimeColumn("StartTime"));
			dt.Columns.Add(BuildDateTimeColumn("EndTime"));
			dt.Columns.Add(BuildDateTimeColumn("Date"));
			dt.Columns.Add(BuildDateTimeColumn("DateWeek"));
			dt.Columns.Add(new DataColumn("AccValue", typeof(double)));
			dt.Columns.Add(new DataColumn("ClosedCashQty", typeof(double)));

			// Each name here must match a column added above. The string indexer returns null for
			// an unknown name, so a typo surfaces as a NullReferenceException.
			dt.Columns["Symbol"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["StratCoefficientSelected"].ExtendedProperties["Aggregate"] = Aggregates.None;
			dt.Columns["StratCoefficientExec"].ExtendedProperties["Aggregate"] = Aggregates.None;
			dt.Columns["VwapDay"].ExtendedProperties["Aggregate"] = Aggregates.None;
			dt.Columns["VwapPeriod"].ExtendedProperties["Aggregate"] = Aggregates.None;
			dt.Columns["ConfAveragePrice"].ExtendedProperties["Aggregate"] = Aggregates.WeightedByQtyAvg;
			dt.Columns["DiffPeriod"].ExtendedProperties["Aggregate"] = Aggregates.None;
			dt.Columns["DiffDay"].ExtendedProperties["Aggregate"] = Aggregates.None;
			dt.Columns["ExecDelta"].ExtendedProperties["Aggregate"] = Aggregates.None;
			dt.Columns["MarketDelta"].ExtendedProperties["Aggregate"] = Aggregates.None;
			dt.Columns["OrderQty"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["ConfAccumQty"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["ExecBuyQty"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["ExecSellQty"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["OpenQty"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["RemainingQty"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["MarketAccumQty"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["AccValue"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NrSent"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NrExecuted"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NrCanceled"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NrRejected"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NrReplaced"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NumRobotOrders"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NumRobotSentOrders"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NumExecRobotOrders"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["NumLegs"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["ClientName"].ExtendedProperties["Aggregate"] = Aggregates.Count;
			dt.Columns["ClientAccount"].ExtendedProperties["Aggregate"] = Aggregates.Count;
			dt.Columns["Gain"].ExtendedProperties["Aggregate"] = Aggregates.Add;
			dt.Columns["PercGain"].ExtendedProperties["Aggregate"] = Aggregates.WeightedByAbsVolumeAvg;
			dt.Columns["StartTime"].ExtendedProperties["Aggregate"] = Aggregates.Min;
			dt.Columns["EndTime"].ExtendedProperties["Aggregate"] = Aggregates.Max;

			return dt;
		}

		/// <summary>
		/// DateTimeMode is set while the column is still empty, which is the only point at which it
		/// can be changed freely.
		/// </summary>
		private DataColumn BuildDateTimeColumn(string name) {
			DataColumn dc = new DataColumn(name, typeof(DateTime));
			dc.DateTimeMode = DataSetDateTime.Utc;
			return dc;
		}

		/// <summary>
		/// ADO.NET marks a missing cell with DBNull.Value, so null maps to it and any other value
		/// is returned unchanged.
		/// </summary>
		private object ToDataSet(string value) {
			if(value == null) {
				return DBNull.Value;
			}
			else {
				return value;
			}
		}

		/// <summary>
		/// A non-null int? boxes as a plain int, so the cell receives an int rather than a Nullable
		/// wrapper; the same holds for the float? and double? overloads.
		/// </summary>
		private object ToDataSet(int? value) {
			if(value == null) {
				return DBNull.Value;
			}
			else {
				return value;
			}
		}

		private object ToDataSet(float? value) {
			if(value == null) {
				return DBNull.Value;
			}
			else {
				return value;
			}
		}

		private object ToDataSet(double? value) {
			if(value == null) {
				return DBNull.Value;
			}
			else {
				return value;
			}
		}

		#region Inicialização

		#region Form

		/// <summary>
		/// _selfUpdate stays true until the end so that handlers which check it ignore control
		/// changes made during initialization. _maxDecimalPlaces is cleared before the user-config
		/// entries are copied in, so they replace earlier contents instead of accumulating. The
		/// copy menu is then wired to tsiCopy, with column lists loaded and saved through the two
		/// callbacks.
		/// </summary>
		private void FrmReport_Load(object sender, EventArgs e) {
			_selfUpdate = true;
			InitControlNames();
			TriggerUpdateReport();
			InitTsiMaxDecimalPlaces();
			var maxDecimalPlaces = Config.User.ReportMaxDecimalPlaces;
			_maxDecimalPlaces.Clear();
			foreach(var entry in maxDecimalPlaces)
				_maxDecimalPlaces.Add(entry.Key, entry.Value);

			CopyColumnMenu tsiCopyColumnManager = new CopyColumnMenu(dtg, _context);
			tsiCopyColumnManager.AssignBaseItem(tsiCopy);
			tsiCopyColumnManager.CopyCurrentColumnItem = true;
			tsiCopyColumnManager.LoadColumns = OnLoadCopyColumns;
			tsiCopyColumnManager.SaveColumns = OnSaveCopyColumns;
			_selfUpdate = false;
		}


		protected override void OnShown(EventArgs e) {
			Log.Trace("FrmReport.OnShown()");
			base.OnShown(e);
		}

		#endregion


		#region AlgoOrder selection

		/// <summary>
		/// Items are deduplicated by VirtualOrderIdValue, and the first item seen for an id wins.
		/// Items with a null id are skipped. The lock is held only while the data is read.
		/// </summary>
		object[] OnFillAlgoOrders(object sender) {
			var voDict = new Dictionary<long, IVirtualOrderItem>();
			using(Safe.Lock(DataManager.VirtualOrders.SyncRoot)) {
				foreach(var item in DataManager.GetAllBaseVirtualOrderItems()) {
					if(item.VirtualOrderIdValue != null && !voDict.ContainsKey((long)item.VirtualOrderIdValue))
						voDict.Add((long)item.VirtualOrderIdValue, item);
				}
			}

			List<DataItem<VirtualOrder>> voItems = new List<DataItem<VirtualOrder>>();
			foreach(var voItem in voDict.Values)
				voItems.Add(new DataItem<VirtualOrder>(voItem.VirtualOrder, voItem.OrderDesc));

			// The "<Todas>" entry, whose value is null, is inserted after sorting so that it
			// always stays first. Selecting it clears the virtual-order filter.
			voItems.Sort();
			voItems.Insert(0, new DataItem<VirtualOrder>(null, "<Todas>"));

			return voItems.ToArray();
		}

		/// <summary>
		/// Builds _filteredVoIds in three ways. Selecting the null-valued entry sets the filter to
		/// null, which means no filter. Selecting a real entry filters on that order alone. Typed
		/// text is parsed as a list of order references. If nothing is selected and the text is
		/// blank, or nothing matches, the result is an empty set, and IsValidVo then rejects every
		/// order.
		/// </summary>
		private void cmbVirtualOrder_TextChanged(object sender, EventArgs e) {
			List<VirtualOrder> voList = new List<VirtualOrder>();

			if(cmbVirtualOrder.SelectedItem != null) {
				var dvi = (DataItem<VirtualOrder>)cmbVirtualOrder.SelectedItem;
				var vo = dvi.Value;

				if(vo != null) 
					voList.Add(vo);
				else {
					_filteredVoIds = null;
					return;
				}
			}
			else if(cmbVirtualOrder.Text.Trim().Length > 0) {
				// Entries are separated by semicolons, and each is either "robot-origId" or just
				// "origId". For example, "R1-42;17" matches orig id 42 only for robot R1, plus
				// orig id 17 for any robot.
				string[] robotRanges = cmbVirtualOrder.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach(string robotRangeStr in robotRanges) {
					// Only the first dash splits an entry. The remainder is compared as exact text
					// against OrigVirtualOrderID.ToString().
					int dashIndex = robotRangeStr.IndexOf('-');
					string robotId;
					string origOrderIdStr;
					if(dashIndex != -1) {
						robotId = robotRangeStr.Substring(0, dashIndex).Trim();
						origOrderIdStr = robotRangeStr.Substring(dashIndex + 1).Trim();
					}
					else {
						robotId = null;
						origOrderIdStr = robotRangeStr.Trim();
					}

					using(Safe.Lock(DataManager.BaseVirtualOrders.SyncRoot))
						foreach(var item in DataManager.BaseVirtualOrders.Data) {
							if(item.VirtualOrder == null)
								continue;

							if(item.VirtualOrder.OrigVirtualOrderID.ToString() != origOrderIdStr)
								continue;

							// The robot id comparison ignores case; a null robotId accepts any
							// robot.
							if(robotId != null && string.Compare(item.RobotId, robotId, true) != 0)
								continue;

							voList.Add(item.VirtualOrder);
						}
				}
			}

			// Moves the start date back to cover each chosen order, using ChangeDateTime first and
			// falling back to StartTime, and keeping only the date part. For example, with a start
			// of the 10th and a change time of the 7th at 14:30, the start becomes the 7th.
			// Assigning dtpStartDate.Value raises dtpStartDate_ValueChanged, which updates the
			// report and rechecks history days.
			foreach(var vo in voList) {
				if(vo.ChangeDateTime != DateTime.MinValue && dtpStartDate.Value > vo.ChangeDateTime)
					dtpStartDate.Value = vo.ChangeDateTime.Date;
				else if(vo.StartTime.Date != DateTime.MinValue.Date && dtpStartDate.Value > vo.StartTime.Date)
					dtpStartDate.Value = vo.StartTime.Date;
			}

			_filteredVoIds = new HashSet<long>();
			foreach(var vo in voList)
				_filteredVoIds.Add(vo.VirtualOrderID);
		}

		#endregion

		#region User buttons - SELECCIONAR COLUNAS, ORDENAR POR

		/// <summary>
		/// Resetting _defaultSort to null before UpdateDefaultSort lets the sort be recomputed for
		/// the new grouping after the columns are rebuilt.
		/// </summary>
		private void cmbGroupBy_SelectedIndexChanged(object sender, EventArgs e) {
			if(_selfUpdate)
				return;
			UpdateColumns(true);
			_defaultSort = null;
			UpdateDefaultSort();
			TriggerUpdateReport();
		}

		private void tsiMakeColumnsDefault_Click(object sender, EventArgs e) {
			_dtgColumnManager.SaveState(GetColumnConfigNode(true));
		}

		/// <summary>
		/// Only visible columns are copied, ordered by on-screen DisplayIndex rather than by their
		/// position in the collection.
		/// </summary>
		private void tsiCopyAllColumns_Click(object sender, EventArgs e) {
			List<DataGridViewColumn> colList = new List<DataGridViewColumn>();
			foreach(DataGridViewColumn c in dtg.Columns)
				if(c.Visible)
					colList.Add(c);
			colList.Sort((a, b) => a.DisplayIndex - b.DisplayIndex);
			IFormatProvider fmt = _context.Get<IFormatProvider>();
			Utils.CopyColumnsToClipboard(dtg, fmt, true, colList.ToArray());
		}

		/// <summary>
		/// These three handlers copy fixed column sets; they differ only in the leading column:
		/// none, colType or colTime.
		/// </summary>
		private void tsiCopySideSymbolQtyPriceColumns_Click(object sender, EventArgs e) {
			IFormatProvider fmt = _context.Get<IFormatProvider>();
			Utils.CopyColumnsToClipboard(dtg, fmt, true, colOrderSide, colSymbol, colConfQty, colConfAveragePrice);
		}

		private void tsiCopyTypeSideSymbolQtyPriceColumns_Click(object sender, EventArgs e) {
			IFormatProvider fmt = _context.Get<IFormatProvider>();
			Utils.CopyColumnsToClipboard(dtg, fmt, true, colType, colOrderSide, colSymbol, colConfQty, colConfAveragePrice);
		}

		private void tsiCopyTimeSideSymbolQtyPriceColumns_Click(object sender, EventArgs e) {
			IFormatProvider fmt = _context.Get<IFormatProvider>();
			Utils.CopyColumnsToClipboard(dtg, fmt, true, colTime, colOrderSide, colSymbol, colConfQty, colConfAveragePrice);
		}

		#endregion

		#region Date range

		/// <summary>
		/// Keeps start &lt;= end. Moving the end picker raises its own handler, which also calls
		/// StartEndDateChanged, so a single user change can run it twice.
		/// </summary>
		private void dtpStartDate_ValueChanged(object sender, EventArgs e) {
			if(dtpStartDate.Value > dtpEndDate.Value)
				dtpEndDate.Value = dtpStartDate.Value;
			StartEndDateChanged();
		}

		private void dtpEndDate_ValueChanged(object sender, EventArgs e) {
			if(dtpEndDate.Value < dtpStartDate.Value)
				dtpStartDate.Value = dtpEndDate.Value;
			StartEndDateChanged();
		}

		/// <summary>
		/// Uses only the date parts. When days are missing locally, their collection is stored in
		/// btnRequestHistory.Tag and a count is shown. Otherwise any error message is shown, or the
		/// label is hidden.
		/// </summary>
		private void StartEndDateChanged() {
			TriggerUpdateReport();

			var dateFrom = dtpStartDate.Value.Date;
			var dateTo = dtpEndDate.Value.Date;

			ICollection<DateTime> missingLocalDates, localDates;
			string errorMsg;
			var daysToRequest = HistoryManager.CheckRequestDateRange(dateFrom, dateTo, Log.Level.Info, true, out missingLocalDates, out localDates, out errorMsg);

			Log.Info("Report date changed, days to manually request: {0}. Loaded local days: {1}", daysToRequest.Count, localDates.Count);

			if(daysToRequest.Count > 0) {
				btnRequestHistory.Tag = daysToRequest;
				lblRequestHistory.Text = String.Format("({0}) " + Resources.DaysToRequest8, daysToRequest.Count);
				btnRequestHistory.Visible = true;
				lblRequestHistory.Visible = true;
			}
			else if(!String.IsNullOrEmpty(errorMsg)) {
				lblRequestHistory.Text = errorMsg;
				lblRequestHistory.Visible = true;
			}
			else
				lblRequestHistory.Visible = false;
		}

		/// <summary>
		/// Requests the whole span from the earliest to the latest missing day, so local days in
		/// between are included. For example, missing days on the 3rd and 9th request the 3rd
		/// through the 9th. The button is only made visible when the Tag collection is non-empty,
		/// so Min and Max have values.
		/// </summary>
		private void btnRequestHistory_Click(object sender, EventArgs e) {
			var daysToRequest = (ICollection<DateTime>)btnRequestHistory.Tag;

			HistoryManager.RequestDateRange(daysToRequest.Min(), daysToRequest.Max(), Log.Level.Verbose);

			btnRequestHistory.Visible = false;
			lblRequestHistory.Visible = false;
		}

		#endregion

		#region Time range

		/// <summary>
		/// Time pickers only keep start &lt;= end here; unlike the date pickers, they do not
		/// trigger a report update.
		/// </summary>
		private void dtpStartTime_ValueChanged(object sender, EventArgs e) {
			if(dtpStartTime.Value > dtpEndTime.Value)
				dtpEndTime.Value = dtpStartTime.Value;
		}

		private void dtpEndTime_ValueChanged(object sender, EventArgs e) {
			if(dtpEndTime.Value < dtpStartTime.Value)
				dtpStartTime.Value = dtpEndTime.Value;
		}

		#endregion

		#region Non-grid checkbox

		/// <summary>
		/// Both checkbox handlers ignore changes made while _selfUpdate is set.
		/// </summary>
		private void chkOnlyExec_CheckedChanged(object sender, EventArgs e) {
			if(_selfUpdate)
				return;
			Log.Trace("FrmReport.chkOnlyExec_CheckedChanged()");
			TriggerUpdateReport();
		}

		private void chkNet_CheckedChanged(object sender, EventArgs e) {
			if(_selfUpdate)
				return;
			Log.Trace("FrmReport.chkNet_CheckedChanged()");
			TriggerUpdateReport();
		}

		#endregion

		#endregion

		#region Update Grid

		/// <summary>
		/// The window is half-open, from the start date at 00:00 up to but excluding midnight after
		/// the end date. An end date of the 5th therefore admits 23:59 on the 5th. A match on
		/// either TransactTime or SendTime is enough.
		/// </summary>
		bool IsValidDate(IRealOrderItem item) {
			var startTime = dtpStartDate.Value.Date;
			var endTime = dtpEndDate.Value.Date.AddDays(1);

			if(item.TransactTime != null) {
				if(item.TransactTime >= startTime && item.TransactTime < endTime)
					return true;
			}

			if(item.SendTime != null) {
				if(item.SendTime >= startTime && item.SendTime < endTime)
					return true;
			}

			return false;
		}

		/// <summary>
		/// A DateValue of DateTime.MinValue means no date, and such an item always passes. Both
		/// bounds are otherwise inclusive at midnight.
		/// </summary>
		bool IsValidDate(IVirtualOrderItem item) {
			if(item.DateValue == DateTime.MinValue)
				return true;

			return item.DateValue >= dtpStartDate.Value.Date && item.DateValue <= dtpEndDate.Value.Date;
		}

		/// <summary>
		/// The time is stripped before comparing, so whole days at both ends are included.
		/// </summary>
		bool IsFilteredDate(DateTime date) {
			date = date.Date;

			return date >= dtpStartDate.Value.Date && date <= dtpEndDate.Value.Date;
		}

		/// <summary>
		/// Both pickers at 00:00 disable the time filter. A zero end time alone means no upper
		/// bound, so 09:00 to 00:00 admits anything from 09:00 on. Only TransactTime is checked,
		/// and a null value fails.
		/// </summary>
		bool IsValidTime(IRealOrderItem item) {
			var startTime = dtpStartTime.Value.TimeOfDay;
			var endTime = dtpEndTime.Value.TimeOfDay;

			if(startTime == TimeSpan.Zero && endTime == TimeSpan.Zero)
				return true;
			else if(endTime == TimeSpan.Zero)
				endTime = TimeSpan.MaxValue;

			if(item.TransactTime != null) {
				TimeSpan brokerTransactTime = item.TransactTime.Value.TimeOfDay;
				if(brokerTransactTime >= startTime && brokerTransactTime <= endTime)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Re-posts itself to the UI thread when called from another thread. minDate is lowered to
		/// the current start value so that the existing selection stays inside the allowed range.
		/// Any exception while setting the bounds is logged as a warning instead of propagating.
		/// </summary>
		void OnAvailableHistoryDaysUpdated() {
			if(InvokeRequired) {
				BeginInvoke(new DelegVoid(OnAvailableHistoryDaysUpdated));
				return;
			}

			var tsrc = _context.Get<ITimeSource>();

			var oldestDateTime = tsrc.GetOldestDateTime();
			DateTime minDate, maxDate;

			HistoryManager.HistoryBounds(oldestDateTime, out maxDate, out minDate);

			if(dtpStartDate.Value < minDate)
				minDate = dtpStartDate.Value;

			try {
				dtpStartDate.MinDate = minDate;
				dtpEndDate.MinDate = minDate;
				dtpStartDate.MaxDate = maxDate;
				dtpEndDate.MaxDate = maxDate;
			}
			catch(Exception ex) {
				Log.Exception(Log.Level.Warning, "Error initializing Date controls", ex);
			}
		}

		/// <summary>
		/// Both pickers at 00:00 disable the filter; otherwise both bounds are inclusive.
		/// </summary>
		bool IsFilteredTime(TimeSpan time) {
			var startTime = dtpStartTime.Value.TimeOfDay;
			var endTime = dtpEndTime.Value.TimeOfDay;

			if(startTime == TimeSpan.Zero && endTime == TimeSpan.Zero)
				return true;

			return time >= startTime && time <= endTime;
		}

		bool IsFilteredOrder(IUiOrder order) {
			return IsFilteredOrder(order.BrokerOrder);
		}

		/// <summary>
		/// With "only executed" checked, an order whose CumQty is null or below 1e-05 counts as
		/// unexecuted and is excluded.
		/// </summary>
		bool IsFilteredOrder(LorraLin.Broker.IOrder brkOrder) {
			if(chkOnlyExec.Checked) {
				if(brkOrder.CumQty == null || brkOrder.CumQty.Value < 1e-05)
					return false;
			}

			return IsFilteredOrderOrExecution(brkOrder);
		}

		bool IsFilteredExecution(IUiOrder appOrder, IUiOrder brkOrder) {
			return IsFilteredExecution(brkOrder.BrokerOrder);
		}

		/// <summary>
		/// Only broker orders that are also LorraLin.InterfaceServer.Core.IOrder count as
		/// executions. With "only executed" checked, their LastQty must be at least 1e-05.
		/// </summary>
		bool IsFilteredExecution(LorraLin.Broker.IOrder brkOrder) {
			LorraLin.InterfaceServer.Core.IOrder execOrder = brkOrder as LorraLin.InterfaceServer.Core.IOrder;
			if(execOrder == null)
				return false;

			if(chkOnlyExec.Checked) {
				if(execOrder.LastQty == null || execOrder.LastQty.Value < 1e-05)
					return false;
			}

			return IsFilteredOrderOrExecution(brkOrder);
		}

		/// <summary>
		/// The transaction time is taken from whichever of the two types matches; if both casts
		/// succeed, the RobotBrokerOrder value wins. If neither matches, it stays DateTime.MinValue
		/// and is tested like any other time.
		/// </summary>
		bool IsFilteredOrderOrExecution(LorraLin.Broker.IOrder brkOrder) {
			DateTime transactTime = DateTime.MinValue;

			LorraLin.InterfaceServer.Core.IOrder ordOrder = brkOrder as LorraLin.InterfaceServer.Core.IOrder;
			if(ordOrder != null)
				transactTime = ordOrder.TransactTime;

			RobotBrokerOrder robotOrder = brkOrder as RobotBrokerOrder;
			if(robotOrder != null)
				transactTime = robotOrder.TransactTime;

			if(!IsFilteredDate(transactTime.ToLocalTime()))
				return false;

			// The date check above and this time-of-day check both convert the stored
			// transaction time to local time first.
			if(!IsFilteredTime(transactTime.ToLocalTime().TimeOfDay))
				return false;

			return true;
		}

		/// <summary>
		/// A null set means no virtual-order filter, while an empty set rejects every id.
		/// </summary>
		bool IsValidVo(long voId) {
			if(_filteredVoIds == null)
				return true;

			return _filteredVoIds.Contains(voId);
		}

		private void btnNoFullExecutedRealExecReportHistorySent_Click(object sender, EventArgs e) {
			this.pnlNoFullExecutedRealExecReportHistorySent.Visible = false;
		}

        #endregion

        #region Grid events
        /// <summary>
        /// Any change to a filter's item list rebuilds the report.
        /// </summary>
        void OnFilterItemsChanged(object sender, System.Collections.IEnumerable items) {
            TriggerUpdateReport();
        }

		#endregion

		/// <summary>
		/// Collects the distinct symbols of all base virtual order items under the lock, drops the
		/// "_RESULT" entry, and returns sorted (symbol, symbol) pairs. The foreach casts each item,
		/// so every item must be a VirtualOrderItem.
		/// </summary>
		IEnumerable<tuple<string, string>> EnumerateSymbols() {
			DictionarySet<string> symbols = new DictionarySet<string>();
			using(Safe.Lock(DataManager.VirtualOrders.SyncRoot)) {
                foreach(VirtualOrderItem item in DataManager.GetAllBaseVirtualOrderItems())
					symbols.Set(item.Symbol);
			}
			symbols.Remove("_RESULT");

			List<tuple<string, string>> symbolsList = new List<tuple<string, string>>();
			foreach(string sym in symbols)
				symbolsList.Add(tuple.Make(sym, sym));
			symbolsList.Sort();

			return symbolsList;
		}
	}
}
