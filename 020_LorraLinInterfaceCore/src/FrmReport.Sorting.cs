/*
 * Builds the sort and layout of the order report grid: it turns the chosen grouping and subtotal
 * into a DataView sort string, fills the group-by, subtotal and number-format combo boxes, and
 * appends one grand total row to the report table. Cell formatting then uses that total row, the
 * IsSubTotal flag and per-column decimal places to bold and reformat values. Filter controls and
 * strategy-value updates all funnel into TriggerUpdateReport. The strategy-values panel is shown
 * and fed symbols only while the last-market net result column is visible.
 */
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	public partial class FrmReport : FrmBase, IForm
	{
		/// <summary>
		/// Picks the default sort string from GroupBy. GroupBy must be non-null, because the prefix
		/// check calls StartsWith on it. The two strategy-with-exchange values are tested before
		/// that prefix test, so they keep their own sort instead of the generic strategy one. Each
		/// string starts with IsTotal and marks VirtualOrderId in brackets as a hidden column,
		/// which PrepareSort later drops or unwraps.
		/// </summary>
		private void UpdateDefaultSort()
		{
			string g = GroupBy;
			if (g == GROUPBY_PRICE.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_PRICE_ORDERREASON.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice, OrderReason";
			else if (g == GROUPBY_SYMBOL_ORDERREASON.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], Date, ExpireDate, Symbol, OrderSide, OrderReason";
			else if (g == GROUPBY_PRICE_ORDER.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], OrderId, Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice, UserText";
			else if (g == GROUPBY_PRICE_USERTEXT.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_PRICE_ORDER_USERTEXT.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], OrderId, Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice, UserText";
			else if (g == GROUPBY_STRATEGY_EXCHANGE.Value)
				_defaultSort = "IsTotal, Strategy, [VirtualOrderId], Date, Exchange, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_STRATEGY_TRADERID_EXCHANGE.Value)
				_defaultSort = "IsTotal, TraderId, [VirtualOrderId], Date, Exchange, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g.StartsWith(GROUPBY_STRATEGY.Value))
				_defaultSort = "IsTotal, Strategy, [VirtualOrderId], Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_DATEWEEK_EXCHANGE.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], DateWeek, Date, Exchange, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_DATEWEEK_STRATEGY.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], DateWeek, Strategy, Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_DATEWEEK_STRATEGY_TRADERID.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], DateWeek, Strategy, TraderId, Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_DATEWEEK_STRATEGY_TRADERID_EXCHANGE.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], DateWeek, Strategy, TraderId, Date, Exchange, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_DATEWEEK_TRADERID.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], DateWeek, TraderId, Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else if (g == GROUPBY_DATEWEEK_TRADERID_EXCHANGE.Value)
				_defaultSort = "IsTotal, [VirtualOrderId], DateWeek, TraderId, Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
			else
				_defaultSort = "IsTotal, [VirtualOrderId], Date, ExpireDate, Symbol, OrderSide, ConfAveragePrice";
		}

		/// <summary>
		/// Adapts a sort string to the chosen subtotal. Example: sort "IsTotal, [VirtualOrderId],
		/// Date, Symbol" with SubTotal "VirtualOrderId" and Symbol as a group part. The brackets
		/// are removed, nothing is inserted because the field is already present, largest becomes
		/// 1, and the result is "IsTotal, VirtualOrderId, IsSubTotal, Date, Symbol".
		/// </summary>
		private string PrepareSort(string sort)
		{
			// With no subtotal chosen, the string is returned untouched, so bracketed names stay
			// in it.
			if (SubTotal == null)
			{
				return sort;
			}

			List<string> sortFields = new List<string>(sort.Split(',').Select(s => s.Trim()));
			// SubTotal can hold several fields separated by ';'. The fields are not trimmed before
			// they are compared with or inserted into the sort list.
			string[] subTotalFields = SubTotal?.Split(';') ?? new string[] { };

			//drop hidden columns
			for (int i = sortFields.Count - 1; i >= 0; i--)
			{
				// The loop walks backwards so that RemoveAt does not shift entries still to be
				// visited. A bracketed field is kept without its brackets only when it is a
				// subtotal field, and is removed otherwise.
				if (sortFields[i].Length > 0 && sortFields[i][0] == '[')
				{
					string field = sortFields[i].TrimStart('[').TrimEnd(']');
					if (subTotalFields.Contains(field))
					{
						//update name if necessary (remove brackets)
						sortFields[i] = field;
						continue;
					}
					sortFields.RemoveAt(i);
				}
			}

			//add groupings columns before first grouped column in sort columns
			//significa que temos subtotals, logo precisamos garantir que as colunas de agrupamento estejam presentes na ordenação
			if (subTotalFields.Length > 0)
			{
				HashSet<string> subTotalSet = new HashSet<string>(subTotalFields.Select(s => s.Trim()));
				string[] groupByProps = GroupByParts;

				//find index before first grouped column
				int index = 0;
				// If no sort field belongs to GroupByParts, index ends at the list length and the
				// subtotal fields are appended at the end.
				for (; index < sortFields.Count; index++)
				{
					if (groupByProps.Contains(sortFields[index]))
						break;
				}

				//add columns on left
				for (int i = 0; i < subTotalFields.Length; i++)
				{
					// index is incremented after each insert, so missing subtotal fields stay in
					// their SubTotal order ahead of the first grouped column.
					if (!sortFields.Contains(subTotalFields[i]))
						sortFields.Insert(index++, subTotalFields[i]);
				}

				//find largest column index
				var largest = 0;
				for (int i = 0; i < subTotalFields.Length; i++)
				{
					// IndexOf gives -1 for an absent field and largest starts at 0, so IsSubTotal
					// always goes at position 1 or later. It then sits right after the rightmost
					// subtotal field, so subtotal rows sort next to their group.
					int p = sortFields.IndexOf(subTotalFields[i]);
					if (p > largest)
						largest = p;
				}

				//add IsSubTotal after largest column index
				if (largest < sortFields.Count - 1)
					sortFields.Insert(largest + 1, "IsSubTotal");
				else
					sortFields.Add("IsSubTotal");
			}

			// The list is joined back into one sort string through Print.PrintEnumerable with ", "
			// between the fields.
			return Print.PrintEnumerable(sortFields, ", ");
		}

		/// <summary>
		/// GroupBy is read before the items are cleared, so the earlier choice can be selected
		/// again afterwards. If that fails, the order grouping is selected, and as a last resort
		/// the first item.
		/// </summary>
		private void UpdateGroupByComboBox()
		{
			string groupBy = GroupBy;

			InitGroupNames();

			cmbGroupBy.Items.Clear();
			cmbGroupBy.Items.Add(GROUPBY_SYMBOL);
			cmbGroupBy.Items.Add(GROUPBY_SYMBOL_VirtOrdID);
			cmbGroupBy.Items.Add(GROUPBY_SYMBOL_USERTEXT);
			cmbGroupBy.Items.Add(GROUPBY_SYMBOL_ORDERREASON);
			cmbGroupBy.Items.Add(GROUPBY_VirtOrdID);
			cmbGroupBy.Items.Add(GROUPBY_SIDE_SYMBOL);
			cmbGroupBy.Items.Add(GROUPBY_SIDE_SYMBOL_USERTEXT);
			cmbGroupBy.Items.Add(GROUPBY_PRICE);
			cmbGroupBy.Items.Add(GROUPBY_PRICE_ORDERREASON);
			cmbGroupBy.Items.Add(GROUPBY_PRICE_USERTEXT);
			cmbGroupBy.Items.Add(GROUPBY_PRICE_ORDER);
			cmbGroupBy.Items.Add(GROUPBY_PRICE_ORDER_USERTEXT);
			cmbGroupBy.Items.Add(GROUPBY_ORDER);
			cmbGroupBy.Items.Add(GROUPBY_TRADERID);
			cmbGroupBy.Items.Add(GROUPBY_TRADERID_CLIENT);
			cmbGroupBy.Items.Add(GROUPBY_DATE);
			cmbGroupBy.Items.Add(GROUPBY_DATE_STRATEGY);
			cmbGroupBy.Items.Add(GROUPBY_DATE_TRADERID);
			cmbGroupBy.Items.Add(GROUPBY_DATE_EXCHANGE);
			cmbGroupBy.Items.Add(GROUPBY_DATEWEEK_STRATEGY);
			cmbGroupBy.Items.Add(GROUPBY_DATEWEEK_TRADERID);
			cmbGroupBy.Items.Add(GROUPBY_DATEWEEK_EXCHANGE);
			cmbGroupBy.Items.Add(GROUPBY_DATEWEEK_TRADERID_EXCHANGE);
			cmbGroupBy.Items.Add(GROUPBY_DATEWEEK_STRATEGY_TRADERID);
			cmbGroupBy.Items.Add(GROUPBY_DATEWEEK_STRATEGY_TRADERID_EXCHANGE);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_SYMBOL);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_SYMBOL_BS);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_CLIENT_SYMBOL);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_CLIENT_SYMBOL_BS);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_TRADERID);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_TRADERID_EXCHANGE);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_EXCHANGE);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_ROLE);
			cmbGroupBy.Items.Add(GROUPBY_STRATEGY_HANDLINST);
			cmbGroupBy.Items.Add(GROUPBY_CLIENT);
			cmbGroupBy.Items.Add(GROUPBY_CLIENT_SYMBOL);
			cmbGroupBy.Items.Add(GROUPBY_CLIENT_SYMBOL_BS);
			cmbGroupBy.Items.Add(GROUPBY_EXCHANGE);

			if (groupBy != null && DataItem<string>.SetSelectedItem(cmbGroupBy, groupBy))
				return;

			if (!DataItem<string>.SetSelectedItem(cmbGroupBy, GROUPBY_ORDER.Value))
				cmbGroupBy.SelectedIndex = 0;
		}

		/// <summary>
		/// Same pattern as the group-by box, with the no-subtotal entry as the fallback before
		/// index 0.
		/// </summary>
		private void UpdateSubTotalComboBox()
		{
			string subTotal = SubTotal;

			cmbSubTotal.Items.Clear();
			cmbSubTotal.Items.Add(GROUPBY_NONE);
			cmbSubTotal.Items.Add(GROUPBY_SYMBOL);
			cmbSubTotal.Items.Add(GROUPBY_SYMBOL_BS);
			cmbSubTotal.Items.Add(GROUPBY_VirtOrdID);

			if (subTotal != null && DataItem<string>.SetSelectedItem(cmbSubTotal, subTotal))
				return;

			if (!DataItem<string>.SetSelectedItem(cmbSubTotal, GROUPBY_NONE.Value))
				cmbSubTotal.SelectedIndex = 0;
		}

		/// <summary>
		/// Builds one grand total row from every row not flagged as a subtotal, using
		/// CopyOrCombineRow, and appends it to the table. The label column must be of type string.
		/// Otherwise, or on any exception such as a missing column, the problem is only logged and
		/// the row is still added.
		/// </summary>
		private void UpdateTotals(DataTable dt)
		{
			DataRow rowTotal = dt.NewRow();

			foreach (DataRow row in dt.Rows)
			{
				// The value is read with "as string", so a DBNull flag yields null and that row is
				// counted in the total.
				string isSubTotal = row["IsSubTotal"] as string;
				if (isSubTotal == "1")
					continue;
				CopyOrCombineRow(dt, rowTotal, row);
			}

			try
			{
				var column = dt.Columns[_totalColumnPropName];
				if (column.DataType == typeof(string))
					rowTotal[_totalColumnPropName] = Resources.Total;
				else
					LorraLin.Logging.Log.Error("Total column '{0}' has type '{1}', string was expected.", _totalColumnPropName, column.DataType.Name);
			}
			catch (Exception ex)
			{
				LorraLin.Logging.Log.Exception("Could not assign value '{0}' to column '{1}'", ex, Resources.Total, _totalColumnPropName);
			}

			// IsTotal leads every default sort string, so this marker sets where the total row
			// sorts. The MinValue times make the time cells of this row format as empty.
			rowTotal["IsTotal"] = "1";
			rowTotal["StartTime"] = DateTime.MinValue;
			rowTotal["EndTime"] = DateTime.MinValue;

			dt.Rows.Add(rowTotal);

			// The row reference is kept so that dtg_CellFormatting can recognise the total row by
			// identity.
			_totalRow = rowTotal;
		}

		/// <summary>
		/// Offers two cultures, each labelled with 1000 formatted in that culture as a sample. If
		/// the saved ReportCultureInfo matches neither, the result of SetSelectedItem is ignored.
		/// </summary>
		private void UpdateCmbFormat()
		{
			cmbFormat.Items.Clear();

			var ci = CultureInfo.GetCultureInfo("pt-BR");
			cmbFormat.Items.Add(new DataItem<string>("pt-BR", (1000.0).ToString("N2", ci) + " BR"));

			ci = CultureInfo.GetCultureInfo("en-US");
			cmbFormat.Items.Add(new DataItem<string>("en-US", (1000.0).ToString("N2", ci) + " US"));

			DataItem<string>.SetSelectedItem(cmbFormat, Config.User.ReportCultureInfo);
		}

		/// <summary>
		/// Applies the chosen culture in three places: the shared _context as IFormatProvider, the
		/// saved user setting, and the grid's default cell style. The refresh then redraws the
		/// cells with it.
		/// </summary>
		private void cmbFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			string ci = ((DataItem<string>)cmbFormat.SelectedItem).Value;
			var a = CultureInfo.GetCultureInfo(ci);
			_context.Set<IFormatProvider>(a);

			Config.User.ReportCultureInfo = ci;

			dtg.DefaultCellStyle.FormatProvider = a;
			dtg.Refresh();
		}

		/// <summary>
		/// Runs for every cell drawn. A new bold font is created only when the current one is not
		/// already bold.
		/// </summary>
		private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			DataGridViewColumn c = dtg.Columns[e.ColumnIndex];
			DataGridViewRow r = dtg.Rows[e.RowIndex];
			DataRowView d = (DataRowView)r.DataBoundItem;
			bool isTotal = false;
			bool isSubTotal = false;
			if (d.Row == _totalRow)
			{
				isTotal = true;
				Font f = e.CellStyle.Font;
				if (!f.Bold)
					e.CellStyle.Font = new Font(f.FontFamily, f.Size, FontStyle.Bold);
			}

			if (d["IsSubTotal"] != DBNull.Value && (string)d["IsSubTotal"] == "1")
			{
				isSubTotal = true;
				Font f = e.CellStyle.Font;
				if (!f.Bold)
					e.CellStyle.Font = new Font(f.FontFamily, f.Size, FontStyle.Bold);
			}

			int maxDecimalPlaces;
			// Columns listed in _maxDecimalPlaces get a fixed "N" format. For example, 3 places
			// and 1234.5 give "N3", which shows as 1,234.500 under en-US. The format string is
			// built without a provider.
			if (_maxDecimalPlaces.TryGetValue(c.DataPropertyName, out maxDecimalPlaces))
			{
				object v = e.Value;
				if (v.GetType() == typeof(double?))
				{
					var w = (double?)v;
					if (w != null)
					{
						e.Value = w.Value.ToString("N" + maxDecimalPlaces.ToString());
						e.FormattingApplied = true;
					}
				}
				else if (v.GetType() == typeof(double))
				{
					var w = (double)v;
					e.Value = w.ToString("N" + maxDecimalPlaces.ToString());
					e.FormattingApplied = true;
				}
				else if (v.GetType() == typeof(decimal))
				{
					var w = (decimal)v;
					e.Value = w.ToString("N" + maxDecimalPlaces.ToString());
					e.FormattingApplied = true;
				}
				else if (v.GetType() == typeof(float))
				{
					var w = (float)v;
					e.Value = w.ToString("N" + maxDecimalPlaces.ToString());
					e.FormattingApplied = true;
				}
			}

			switch (c.DataPropertyName)
			{
				// An empty client name falls back to the account. When the account column is
				// hidden and the alias differs, both are shown, for example "Alias (12345)".
				case "ClientName":
					if (e.Value == null || e.Value == DBNull.Value || (e.Value as string) == "")
						e.Value = d["ClientAccount"];
					else
					{
						if (!colClientAccount.Visible)
						{
							if (!object.Equals(e.Value, d["ClientAccount"]))    //client alias != account name
								e.Value = string.Format("{0} ({1})", e.Value, d["ClientAccount"]);
						}
					}
					break;

				// EndTime shows the span from StartTime to EndTime, converting non-local values to
				// local time. MinValue is not converted, so it stays the "no time" marker. For
				// example, "09:30:00 - 09:45:10", or a single time when the two are equal or only
				// one is set.
				case "EndTime":
					var vst = d["StartTime"];
					var vet = d["EndTime"];
					DateTime dvst = DateTime.MinValue;
					if (vst != DBNull.Value)
					{
						dvst = (DateTime)d["StartTime"];
						if (dvst != DateTime.MinValue && dvst.Kind != DateTimeKind.Local)
							dvst = dvst.ToLocalTime();
					}
					DateTime dvet = DateTime.MinValue;
					if (vet != DBNull.Value)
					{
						dvet = (DateTime)d["EndTime"];
						if (dvet != DateTime.MinValue && dvet.Kind != DateTimeKind.Local)
							dvet = dvet.ToLocalTime();
					}

					if (dvst != DateTime.MinValue)
					{
						if (dvet != DateTime.MinValue && dvst != dvet)
							e.Value = dvst.ToString("HH:mm:ss") + " - " + dvet.ToString("HH:mm:ss");
						else
							e.Value = dvst.ToString("HH:mm:ss");
					}
					else if (dvet != DateTime.MinValue)
					{
						e.Value = dvet.ToString("HH:mm:ss");
					}
					else
						e.Value = "";
					e.FormattingApplied = true;
					break;

				// Null, DBNull and MinValue show as empty. Other values are converted to local
				// time and shown as HH:mm:ss.
				case "StartTime":
					if (e.Value == null || e.Value == DBNull.Value)
					{
						e.Value = "";
						e.FormattingApplied = true;
						break;
					}

					DateTime dt = (DateTime)e.Value;
					if (dt == DateTime.MinValue)
					{
						e.Value = "";
						e.FormattingApplied = true;
						break;
					}

					if (dt.Kind != DateTimeKind.Local)
						dt = dt.ToLocalTime();

					e.Value = dt.ToString("HH:mm:ss");
					break;

				case "ConfAccumQty":
				case "ConfAveragePrice":
					// On total and subtotal rows with no Symbol, quantity and average price are
					// shown blank.
					if (isTotal || isSubTotal)
					{
						if (d["Symbol"] == DBNull.Value || string.Compare("", d["Symbol"] as string) == 0)
						{
							e.Value = "";
							e.FormattingApplied = true;
						}
					}
					break;
			}
		}

		private void cmbClient_SelectedIndexChanged(object sender, EventArgs e)
		{
			// _selfUpdate suppresses a rebuild while the form changes its own controls. The filter
			// handlers below follow the same rule.
			if (_selfUpdate) return;
			Log.Trace("FrmReport.cmbClient_SelectedIndexChanged()");
			TriggerUpdateReport();
		}

		/// <summary>
		/// Typing in the client box also rebuilds the report, not only picking an item.
		/// </summary>
		private void cmbClient_TextChanged(object sender, EventArgs e)
		{
			if (_selfUpdate) return;
			Log.Trace("FrmReport.cmbClient_TextChanged()");
			TriggerUpdateReport();
		}

		private void cmbExchange_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_selfUpdate) return;
			Log.Trace("FrmReport.cmbExchange_SelectedIndexChanged()");
			TriggerUpdateReport();
		}

		private void cmbTrader_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_selfUpdate) return;
			Log.Trace("FrmReport.cmbTrader_SelectedIndexChanged()");
			TriggerUpdateReport();
		}

		private void chkGroupTraders_CheckedChanged(object sender, EventArgs e)
		{
			if (_selfUpdate) return;
			Log.Trace("FrmReport.chkGroupTraders_CheckedChanged()");
			TriggerUpdateReport();
		}

		/// <summary>
		/// Only a visibility change of the last-market net result column matters here.
		/// UpdateStrategyValuesRegistration reads the current visibility, so both showing and
		/// hiding are handled.
		/// </summary>
		private void dtg_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
		{
			DataGridViewColumn column = e.Column;
			string cName = column.Name;
			if (cName == "colNetResultLastMarket")
			{
				var state = e.StateChanged;
				if (state == DataGridViewElementStates.Visible)
				{
					UpdateStrategyValuesRegistration();
				}
			}
		}

		/// <summary>
		/// While the net result column is visible, the svr panel is shown, the grid is shortened by
		/// the panel's height, and every symbol except "_RESULT" (case-insensitive) is passed to
		/// it. Values are requested only when SetSymbols reports a non-empty list. Otherwise the
		/// symbols are cleared, the panel is hidden and the grid regains that height.
		/// </summary>
		private void UpdateStrategyValuesRegistration()
		{
			bool register = false;
			DataGridViewColumn column = dtg.Columns["colNetResultLastMarket"];
			if (column != null && column.Visible)
				register = true;
			if (register)
			{
				var v = new List<string>();

				//get all distinct symbols
				var l = DataManager.GetAllBaseVirtualOrderItems();
				foreach (var item in l)
				{
					var s = item.Symbol;
					if (String.Compare(s, "_RESULT", true) == 0)
						continue;
					v.Add(s);
				}

				svr.Visible = true;
				dtg.Height = this.ClientSize.Height - dtg.Top - 11 - 4 - svr.Height;

				bool symbolsNotEmpty = svr.SetSymbols(v);
				if (symbolsNotEmpty)
				{
					//register and refresh
					svr.RequestStrategyValues();
				}
			}
			else
			{
				svr.ClearSymbols();
				svr.Visible = false;
				dtg.Height = this.ClientSize.Height - dtg.Top - 11;
			}
		}

		private void FrmReport_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Closing stops the progress control, unregisters the symbols and cancels pending work
			// through _cts; the history handler goes with the window.
			HistoryManager.AvailableHistoryDaysUpdated -= OnAvailableHistoryDaysUpdated;
			ucProgress.Canceled = true;
			svr.ClearSymbols();
			_cts.Cancel();
		}

		/// <summary>
		/// Incoming strategy values rebuild the report through the same path as the filter
		/// controls.
		/// </summary>
		private void OnStrategyValuesUpdated()
		{
			TriggerUpdateReport();
		}

		/// <summary>
		/// Registration is re-evaluated whenever rows are added, so the svr symbol list follows the
		/// loaded data.
		/// </summary>
		private void dtg_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			UpdateStrategyValuesRegistration();
		}

		/// <summary>
		/// The refresh is triggered first. The warning about data still arriving comes afterwards
		/// and is also written to the error log.
		/// </summary>
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			TriggerUpdateReport();

			if (!DataManager.UpToDateWithSentOrders)
			{
				string msg = Resources.InitialDataStillBeingReceivedWaitToRefreshReport;
				MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Log.Error("Alert shown to user: " + msg);
			}
		}
	}
}
