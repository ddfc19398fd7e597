using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Members of the import window that its other files use: the column check boxes, the columns
	/// pasted text fills, the importer of the chosen order type, and the order type and price
	/// type lists.
	/// </summary>
	public partial class FrmImport
	{
		/// <summary>
		/// The check box that shows a column: named "chk" + column, with a "0" for the per-leg
		/// columns, whose one box stands for every leg. Null when the column has none.
		/// </summary>
		internal CheckBox GetColumnCheckBox(Columns column, int index)
		{
			string name = "chk" + column;
			return _allCheckboxes.FirstOrDefault(chk => chk.Name == name || chk.Name == name + "0");
		}

		internal CheckBox GetColumnCheckBox(ColumnAndIndex col)
		{
			return GetColumnCheckBox(col.Column, col.Index);
		}

		/// <summary>The visible grid columns, in the order shown: the cells of each pasted line, in this order.</summary>
		private List<ColumnAndIndex> GetExpectedOnPasteColumns()
		{
			List<DataGridViewColumn> cols = dtg.Columns.Cast<DataGridViewColumn>().Where(col => col.Visible && col.Tag is ColumnAndIndex).ToList();
			cols.Sort(Utils.CompareColumnDisplayIndex);
			return cols.Select(col => (ColumnAndIndex)col.Tag).ToList();
		}

		/// <summary>The robot order importer of the chosen order type.</summary>
		private VirtualOrderImporter BuildImporter()
		{
			if (CurrentOrderType == OrderType.PortfolioUpdate || CurrentOrderType == OrderType.PortfolioUpdateCashAndCarry)
				return new PortfolioUpdateVoImporter(_context, this);
			return new VirtualOrderImporter(_context, this);
		}

		/// <summary>
		/// The active sent order importer goes on sending its orders as a pending one, and a new
		/// importer takes its place for the next import.
		/// </summary>
		private void AllocateOrderImporter()
		{
			if (_activeImporter != null)
				_pendingImporters.Add(_activeImporter);
			_activeImporter = new SimpleOrderImporter(_context);
		}

		/// <summary>Name of an order type in the order type list and in the saved column sets.</summary>
		private string GetOrderTypeBaseName(OrderType type)
		{
			switch (type)
			{
				case OrderType.None: return string.Empty;
				case OrderType.ChildOrder: return Properties.Resources.Order;
				case OrderType.Directional: return Properties.Resources.Robot;
				case OrderType.Spread: return Properties.Resources.Spread;
				case OrderType.StopLoss: return Utils.GetStrategyName(UiStrategy.StopLossStartGain);
				case OrderType.PortfolioUpdate: return Utils.GetStrategyName(UiStrategy.PortfolioUpdate);
				case OrderType.SwingTrade: return Utils.GetStrategyName(UiStrategy.SwingTrade);
				case OrderType.MarketMakerFuture: return Utils.GetStrategyName(UiStrategy.MarketMakerFuture);
				case OrderType.PortfolioUpdateCashAndCarry: return Utils.GetStrategyName(UiStrategy.PortfolioUpdateCashCarry);
				default: return type.ToString();
			}
		}

		/// <summary>Chooses the order type named (as GetOrderTypeBaseName names it), when the list offers it.</summary>
		private void SetOrderType(string name)
		{
			foreach (DataItem<OrderType> item in cmbOrderType.Items)
			{
				if (string.Equals(GetOrderTypeBaseName(item.Value), name, StringComparison.OrdinalIgnoreCase))
				{
					CurrentOrderType = item.Value;
					return;
				}
			}
		}

		/// <summary>Fills the order type list with the types the configuration enables.</summary>
		private void UpdateCmbOrderType()
		{
			cmbOrderType.Items.Clear();
			foreach (OrderType type in Enum.GetValues(typeof(OrderType)))
			{
				if (type != OrderType.None && Config.Application.IsImportOrderTypeEnabled(type))
					cmbOrderType.Items.Add(new DataItem<OrderType>(type, GetOrderTypeBaseName(type)));
			}
		}

		/// <summary>Fills the price rule list of the sent orders; the orders' own prices come first.</summary>
		private void UpdateCmbPriceType()
		{
			cmbPriceType.Items.Clear();
			cmbPriceType.Items.Add(new DataItem<PriceType>(PriceType.Manual, "Repetir preço"));
			cmbPriceType.Items.Add(new DataItem<PriceType>(PriceType.Market, "A mercado"));
			cmbPriceType.Items.Add(new DataItem<PriceType>(PriceType.PercentagemFromLastTrade, "(%) sobre último negócio"));
			cmbPriceType.Items.Add(new DataItem<PriceType>(PriceType.BestCounterOffer, "Melhor contra oferta"));
			CurrentPriceType = PriceType.Manual;
		}

		/// <summary>Set when the opener chose the order type; otherwise the window opens in the last one used.</summary>
		private bool _orderTypeChosen;

		/// <summary>Opens the window in this order type (the basket import menu's choice).</summary>
		public void SetCurrentOrderType(OrderType type)
		{
			CurrentOrderType = type;
			_orderTypeChosen = true;
		}

		/// <summary>Name of an order type as the order type list shows it (a renamed type shows its new name).</summary>
		public string GetOrderTypeName(OrderType type)
		{
			foreach (DataItem<OrderType> item in cmbOrderType.Items)
			{
				if (item.Value == type)
					return item.Description;
			}
			return GetOrderTypeBaseName(type);
		}

		/// <summary>The last order type used is chosen again, when the list offers it; else the first one.</summary>
		private void FrmImport_Load(object sender, EventArgs e)
		{
			if (_orderTypeChosen)
				return;
			if (!DataItem<OrderType>.SetSelectedItem(cmbOrderType, Config.User.ImportOrderType) && cmbOrderType.Items.Count != 0)
				cmbOrderType.SelectedIndex = 0;
		}

		/// <summary>
		/// The grid takes the columns of the chosen order type; sent orders (ChildOrder) get their
		/// importer, which prices the rows as they change.
		/// </summary>
		private void cmbOrderType_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (CurrentOrderType)
			{
				case OrderType.ChildOrder:
					if (!(_activeImporter is SimpleOrderImporter))
						_activeImporter = new SimpleOrderImporter(_context);
					break;
				case OrderType.Directional:
				case OrderType.Cross:
					EnterDirectionalMode();
					break;
				case OrderType.Spread: EnterSpreadMode(); break;
				case OrderType.Multileg: EnterMultilegMode(); break;
				case OrderType.StopLoss: EnterStopLossMode(); break;
				case OrderType.SwingTrade: EnterSwingTradeMode(); break;
				case OrderType.PortfolioUpdate: EnterPortfolioUpdateMode(); break;
				case OrderType.PortfolioUpdateCashAndCarry: EnterPortfolioUpdatedCashAndCarryMode(); break;
				case OrderType.MarketMakerFuture: EnterMarketMakerMode(); break;
			}
			UpdateFormTitle();
			UpdateBtnExecute();
			UpdateHintText();
			UpdatePriceVisibility();
			UpdateClientAccountColumn();
			if (!_selfUpdate.Locked && _loadPreferences)
				Config.User.ImportOrderType = CurrentOrderType;
		}

		private void OnRowChanged(object sender, System.Data.DataRowChangeEventArgs e)
		{
			UpdateBtnExecute();
			if (!_selfUpdate.Locked)
				_simulateImportSignal.Signal();
		}

		/// <summary>Prices the sent orders of the rows as they would go (their rows take the prices).</summary>
		private void SimulateImport()
		{
			if (CurrentOrderType != OrderType.ChildOrder || !(_activeImporter is SimpleOrderImporter))
				return;
			using (_selfUpdate.CreateLock())
			{
				_activeImporter.Simulate(this, null);
			}
		}

		/// <summary>Rounding of the pasted quantities, saved as the user's choice; fractional quantities need UseFraction.</summary>
		private void UpdateCmbQtyRoundingType()
		{
			cmbQtyRoundingType.Items.Clear();
			cmbQtyRoundingType.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.RoundToNearest, "Arredondar (mais próximo)"));
			cmbQtyRoundingType.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.RoundUp, "Arredondar para cima"));
			cmbQtyRoundingType.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.RoundDown, "Arredondar para baixo"));
			cmbQtyRoundingType.Items.Add(new DataItem<RoundingOptions>(RoundingOptions.UseFraction, "Usar fracionário"));
			if (!DataItem<RoundingOptions>.SetSelectedItem(cmbQtyRoundingType, Config.User.ImportQtyRoundingOption))
				cmbQtyRoundingType.SelectedIndex = 0;
		}

		private void cmbQtyRoundingType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_selfUpdate.Locked && _loadPreferences && cmbQtyRoundingType.SelectedIndex != -1)
				Config.User.ImportQtyRoundingOption = DataItem<RoundingOptions>.GetSelectedItem(cmbQtyRoundingType);
		}

		/// <summary>The rounding choice shows while quantities are pasted.</summary>
		private void UpdateQtyRoundingVisibility()
		{
			QtyRoundingVisible = chkOrderQty0.Checked;
		}

		/// <summary>The price rule shows for sent orders whose prices are not pasted (a pasted price limit is the price).</summary>
		private void UpdatePriceVisibility()
		{
			PriceControlsVisible = CurrentOrderType == OrderType.ChildOrder && !chkPriceLimit0.Checked;
			txtPrice.Enabled = CurrentPriceType == PriceType.PercentagemFromLastTrade;
		}

		private void cmbPriceType_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdatePriceVisibility();
			_simulateImportSignal?.Signal(); // none yet while the constructor fills the lists
		}

		private void txtPrice_TextChanged(object sender, EventArgs e)
		{
			_simulateImportSignal.Signal();
		}

		/// <summary>Where the portfolio update takes its positions from: the robot's or the site's.</summary>
		private void UpdateCmbPortfolioSource()
		{
			cmbPortfolioSource.Items.Clear();
			cmbPortfolioSource.Items.Add(new DataItem<PortfolioSource>(PortfolioSource.Robot, Properties.Resources.Robot));
			cmbPortfolioSource.Items.Add(new DataItem<PortfolioSource>(PortfolioSource.Site, "Site"));
			CurrentPortfolioSource = Config.User.ImportPortfolioSource;
		}

		private void cmbPortfolioSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_selfUpdate.Locked && _loadPreferences)
				Config.User.ImportPortfolioSource = CurrentPortfolioSource;
		}

		/// <summary>Number format of the pasted text: Portuguese (1.234,56) or English (1,234.56).</summary>
		private void UpdateCmbLanguage()
		{
			cmbLanguage.Items.Clear();
			cmbLanguage.Items.Add(new DataItem<string>("pt-BR", "Português"));
			cmbLanguage.Items.Add(new DataItem<string>("en-US", "English"));
			if (!DataItem<string>.SetSelectedItem(cmbLanguage, Config.User.ImportCultureInfo))
				cmbLanguage.SelectedIndex = 0;
		}

		private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_selfUpdate.Locked && cmbLanguage.SelectedIndex != -1)
				Config.User.ImportCultureInfo = DataItem<string>.GetSelectedItem(cmbLanguage);
		}

		/// <summary>Loads the orders of a text file (tab-separated lines, as pasted) into the grid.</summary>
		private void btnOpen_Click(object sender, EventArgs e)
		{
			using (var dlg = new OpenFileDialog())
			{
				dlg.Filter = "Texto (*.txt;*.csv;*.tsv)|*.txt;*.csv;*.tsv|Todos (*.*)|*.*";
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				Log.Info("FrmImport - Loading orders from file '{0}'", dlg.FileName);
				PasteDataIntoGrid(System.IO.File.ReadAllText(dlg.FileName), true);
			}
		}

		/// <summary>Values of the columns not shown are not imported: they are cleared before the import.</summary>
		private void EraseInvisibleColumns()
		{
			foreach (DataGridViewColumn col in dtg.Columns)
			{
				if (col.Visible || string.IsNullOrEmpty(col.DataPropertyName) || !_table.Columns.Contains(col.DataPropertyName))
					continue;
				foreach (System.Data.DataRow row in _table.Rows)
				{
					if (row.RowState != System.Data.DataRowState.Deleted && row.RowState != System.Data.DataRowState.Detached)
						row[col.DataPropertyName] = DBNull.Value;
				}
			}
		}

		private void chkInvertSellPerc_CheckedChanged(object sender, EventArgs e)
		{
			if (!_selfUpdate.Locked && _loadPreferences)
				Config.User.ImportInvertSellPercentage = chkInvertSellPerc.Checked;
		}

		/// <summary>The user text list offers the texts used before on robot orders.</summary>
		private void UpdateUserText()
		{
			cmbUserText.Items.Clear();
			IList<string> recent = Config.User.RecentVirtualOrderUserTexts;
			if (recent == null)
				return;
			foreach (string text in recent)
				cmbUserText.Items.Add(text);
		}

		/// <summary>The client account list is filled again from the clients the server sent.</summary>
		private void UpdateClients()
		{
			cmbClientAccount.ScheduleListRefresh();
		}

		/// <summary>A warning raised by a paste made before the window showed is shown now.</summary>
		private void FrmImport_Shown(object sender, EventArgs e)
		{
			if (_pendingWarningOnShow == null)
				return;
			string warning = _pendingWarningOnShow;
			_pendingWarningOnShow = null;
			ShowWarning(warning);
		}

		/// <summary>Menu of the pinned column sets and the recent ones; choosing one shows its order type and columns.</summary>
		private void lblRecentColumns_Click(object sender, EventArgs e)
		{
			var menu = new ContextMenuStrip();
			foreach (ImportedColumns cols in Config.User.ImportedColumnPatternConfig)
				menu.Items.Add(cols.Name, Properties.Resources.pin, (s, a) => ApplyImportedColumns(cols));
			UniqueQueue<ImportedColumns> recent = Config.User.RecentImportedColumnsConfig;
			if (recent != null)
			{
				if (menu.Items.Count != 0)
					menu.Items.Add(new ToolStripSeparator());
				foreach (ImportedColumns cols in recent.Reverse())
					menu.Items.Add(cols.Name, null, (s, a) => ApplyImportedColumns(cols));
			}
			Utils.ShowContextMenu(lblRecentColumns, menu);
		}

		/// <summary>Shows the order type and the columns of a saved column set (through their check boxes).</summary>
		private void ApplyImportedColumns(ImportedColumns cols)
		{
			if (cols.CurrentOrderType != OrderType.None)
				CurrentOrderType = cols.CurrentOrderType;
			var checkedBoxes = new HashSet<CheckBox>();
			var boxes = new HashSet<CheckBox>();
			foreach (DataGridViewColumn col in dtg.Columns)
			{
				if (!(col.Tag is ColumnAndIndex))
					continue;
				CheckBox chk = GetColumnCheckBox((ColumnAndIndex)col.Tag);
				if (chk == null || !chk.Enabled)
					continue;
				boxes.Add(chk);
				if (cols.Columns.Contains(col.DataPropertyName))
					checkedBoxes.Add(chk);
			}
			foreach (CheckBox chk in boxes)
				chk.Checked = checkedBoxes.Contains(chk);
		}

		/// <summary>Pins the columns shown as a column set of the menu.</summary>
		private void btnPinPattern_Click(object sender, EventArgs e)
		{
			ImportedColumns cols = BuildCurrentImportedColumns();
			List<ImportedColumns> patterns = Config.User.ImportedColumnPatternConfig;
			if (patterns.Contains(cols))
				return;
			patterns.Add(cols);
			Config.User.ImportedColumnPatternConfig = patterns;
		}

		/// <summary>Unpins the column set of the columns shown.</summary>
		private void btnRemovePattern_Click(object sender, EventArgs e)
		{
			Config.User.RemoveColumnPattern(BuildCurrentImportedColumns());
		}

		/// <summary>The order type before the user changes it in the list.</summary>
		private void cmbOrderType_DropDown(object sender, EventArgs e)
		{
			_prevOrderType = CurrentOrderType;
		}

		/// <summary>A column shown or hidden changes the columns a pasted line must have.</summary>
		private void dtg_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
		{
			if (e.StateChanged == DataGridViewElementStates.Visible)
				UpdateHintText();
		}

		private void chkStartTime_CheckedChanged(object sender, EventArgs e)
		{
			OnColumnCheckBoxChanged(chkStartTime, colStartTime, value => Config.User.ImportStartTime = value);
		}

		private void chkEndTime_CheckedChanged(object sender, EventArgs e)
		{
			OnColumnCheckBoxChanged(chkEndTime, colEndTime, value => Config.User.ImportEndTime = value);
		}

		private void chkEndDate_CheckedChanged(object sender, EventArgs e)
		{
			OnColumnCheckBoxChanged(chkEndDate, colEndDate, value => Config.User.ImportEndDate = value);
		}

		private void chkMaxTimeSpan_CheckedChanged(object sender, EventArgs e)
		{
			OnColumnCheckBoxChanged(chkMaxTimeSpan, colMaxTimeSpan, value => Config.User.ImportMaxTimeSpan = value);
		}

		private void chkOnBehalfOfTrader_CheckedChanged(object sender, EventArgs e)
		{
			OnColumnCheckBoxChanged(chkOnBehalfOfTrader, colOnBehalfOfTrader, value => Config.User.ImportOnBehalfOfTrader = value);
		}

		private void chkRevertTol_Click(object sender, EventArgs e)
		{
			OnColumnCheckBoxChanged(chkRevertTol, colRevertTol, value => Config.User.ImportRevertTol = value);
		}

		/// <summary>
		/// A column's check box shows or hides the column and the paste hint follows; a change the
		/// user made (not the form itself) is saved as a preference.
		/// </summary>
		private void OnColumnCheckBoxChanged(CheckBox chk, DataGridViewColumn column, Action<bool> savePreference)
		{
			column.Visible = chk.Checked;
			UpdateHintText();
			if (_selfUpdate.Locked)
				return;
			if (_loadPreferences)
				savePreference(chk.Checked);
			if (chk.Checked)
				Log.Trace("FrmImport - User checked {0} checkbox", chk.Text);
		}
	}
}
