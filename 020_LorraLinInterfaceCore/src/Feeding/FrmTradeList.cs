/*
 * A trade-history window that lists the trades of one or more chosen securities in a grid.
 * SetSecurities subscribes each security for trades, asks for a past snapshot and replaces the
 * current subscription. RefreshData then registers a data sync with FeedDataMngr.UiTrades, which
 * fills a sortable binding list bound to the grid. Each trade passes through OnFilter, which keeps
 * only trades of the chosen securities that also pass the broker and minimum-quantity filters;
 * changing either filter triggers a full refresh. The symbols, auto-scroll choice and filter state
 * are saved as XML and restored in LoadState. The sync is detached while the form is hidden, and
 * the subscription is dropped on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Logging;
using LorraLin.InterfaceServer.Core;
using LorraLin.Broker;
using System.Xml;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Feeding {
	public class FrmTradeList : FrmBase {
		private IRegistry _context;
		private ListDataSync2<double, UiTrade> _dataSync;
		private SortableBindingList<UiTrade> _list;
		private DtgColumnManager _columnManager;
		private CallbackDataFilter<UiTrade> _filter;
		/// <summary>
		/// Securities whose trades OnFilter accepts. SetSecurities replaces the whole set, and
		/// SaveState stores it joined with ';'.
		/// </summary>
		private HashSet<ISecurity> _securities = new HashSet<ISecurity>();
		/// <summary>
		/// Either one subscription or a CompSubscription that wraps several. It is unsubscribed
		/// when replaced and when the form closes.
		/// </summary>
		private ISubscription _subscription;
		/// <summary>
		/// Once any shown time has non-zero milliseconds, every later time is printed with
		/// milliseconds. SetSecurities resets this flag.
		/// </summary>
		private bool _hasAnyMiliseconds;
		private CallbackFilterClass<int> _brokerFilter;
		private IntFilterClass _minQtyFilter;
		private ScrollToLastLine _dtgScrollToLastLine;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridView dtg;
		private UcSymbolInput ucSymbolInput;
		private System.Windows.Forms.ContextMenuStrip ctx;
		private UcFilter ucFilter;
		private System.Windows.Forms.TableLayoutPanel tlp;
		private System.Windows.Forms.ToolStripMenuItem tsiShowFilter;
		private System.Windows.Forms.ToolStripMenuItem tsiScrollToLastLine;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSortedId;
		private System.Windows.Forms.DataGridViewTextBoxColumn colId;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
		private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPrice;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTransactTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn colBuyBroker;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSellBroker;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOrigin;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMarketSegment;

		public FrmTradeList(IRegistry context) {
			InitializeComponent();

			_context = context;

			_list = new SortableBindingList<UiTrade>();
			dtg.AutoGenerateColumns = false;
			dtg.DataSource = _list;

			_topMostDefault = true;

			// UiTrade.GetKey supplies the double key that the sync uses to match incoming trades
			// with rows in _list.
			_dataSync = new ListDataSync2<double, UiTrade>(UiTrade.GetKey,
				_list, this, "TradeList");

			_dataSync.FindPositionCallback = _list.FindPosition;

			// Past 500 updates, the sync calls DisconnectDataSync, which unbinds the grid when
			// called with false and rebinds it when called with true.
			_dataSync.SetDisconnectListOnMoreThanNumUpdates(500, DisconnectDataSync);

			_columnManager = new DtgColumnManager(this, dtg);
			_columnManager.ExtraColumnsContextMenu = ctx;
			ExtraContextMenu = ctx;

			// The sync keeps only the trades for which OnFilter returns true.
			_filter = new CallbackDataFilter<UiTrade>(OnFilter);
			_dataSync.Filter = _filter;

			ucSymbolInput.MultipleSecuritiesSet += OnMultipleSecuritiesSet;
			ucSymbolInput.SecuritySet += OnSecuritySet;

			_dtgScrollToLastLine = new ScrollToLastLine(dtg);
			_dtgScrollToLastLine.Enable();
			tsiScrollToLastLine.Checked = true;

			// Creates _brokerFilter and _minQtyFilter. OnFilter dereferences both, so they must
			// exist before any data reaches the sync.
			InitFilter();
		}

		#region IPersistable Members

		public override void SaveState(XmlDocument doc, XmlElement elem) {
			base.SaveState(doc, elem);

			// The symbols are joined with ';', and LoadState uses that separator to choose between
			// its single and multiple symbol paths.
			LorraLin.Common.Utils.Xml.SetAttributeText(elem, "Symbol",
				LorraLin.Common.Print.PrintEnumerable<ISecurity>(_securities, ";", sec => sec.Symbol));
			LorraLin.Common.Utils.Xml.SetElementBool(elem, "ScrollToLastLine", tsiScrollToLastLine.Checked);

			ucFilter.SaveState(LorraLin.Common.Utils.Xml.GetOrCreateElement(elem, "Filter"));
		}

		public override void LoadState(XmlDocument doc, XmlElement elem) {
			string symbol = LorraLin.Common.Utils.Xml.GetAttributeText(elem, "Symbol");
			if (!string.IsNullOrEmpty(symbol)) {
				if (!symbol.Contains(';')) {
					// When a UiRefSecurity is returned, the form listens to RefSecurityChanged so
					// OnRefSecurityChanged can later set the replacement's security.
					IUiSecurity secOrRef = FeedDataMngr.GetUiSecurityOrCreateRef(symbol);
					if (secOrRef is UiRefSecurity) {
						((UiRefSecurity)secOrRef).RefSecurityChanged += OnRefSecurityChanged;
					}

					if (secOrRef.Security != null) {
						SetSecurity(secOrRef.Security);
					}
				} else {
					List<ISecurity> secs = new List<ISecurity>();
					string[] symbols = symbol.Split(';');
					foreach (string symb in symbols) {
						IUiSecurity secOrRef = FeedDataMngr.GetUiSecurityOrCreateRef(symb);
						if (secOrRef is UiRefSecurity) {
							((UiRefSecurity)secOrRef).RefSecurityChanged += OnRefSecurityChanged;
						}

						// Symbols with no Security yet are left out, so SetSecurities may receive
						// fewer entries than were saved, or none at all.
						if (secOrRef.Security != null) {
							secs.Add(secOrRef.Security);
						}
					}

					SetSecurities(secs);
				}

				// Hide the control for adding symbols if a symbol was saved on the xml.
				ucSymbolInput.Visible = false;
			}

			// The default is true, so a state saved without this element keeps auto-scroll
			// checked.
			if (LorraLin.Common.Utils.Xml.GetElementBool(elem, "ScrollToLastLine", true)) {
				tsiScrollToLastLine.Checked = true;
			} else {
				tsiScrollToLastLine.Checked = false;
			}

			ucFilter.LoadState(LorraLin.Common.Utils.Xml.GetElement(elem, "Filter"));

			// Show the ucFilter, if any filter option checked.
			if (!ucFilter.IsAcceptAll) {
				ucFilter.Visible = true;
			}

			base.LoadState(doc, elem);
		}

		#endregion
		public bool SymbolSelectorVisible {
			get { return ucSymbolInput.Visible; }
			set { ucSymbolInput.Visible = value; }
		}

		public void SetSecurity(ISecurity sec) {
			SetSecurities(SingleCollection.Build(sec));
		}

		/// <summary>
		/// Replaces the watched securities. For example, with two securities each gets a trade
		/// subscription and a snapshot request, and the two subscriptions end up in one
		/// CompSubscription; with one security its own subscription is stored directly. If a
		/// subscribe call returns null, it is logged and skipped, but that security still goes into
		/// _securities and still gets its snapshot request.
		/// </summary>
		public void SetSecurities(ICollection<ISecurity> secs) {
			_hasAnyMiliseconds = false;

			List<ISubscription> newSubs = new List<ISubscription>(secs.Count);
			ISubscription oldSub = _subscription;

			// Every subscribe and snapshot request happens while holding the subscription
			// manager's SyncRoot.
			using (Safe.Lock(FeedDataMngr.SubscriptionManager.SyncRoot)) {
				foreach (ISecurity sec in secs) {
					var sub = FeedDataMngr.SubscriptionManager.Subscribe(sec, "Trade List",
						SubscriptionSource.Unknown, MDEntryType.Trade);
					if (sub != null) {
						newSubs.Add(sub);
					} else {
						Log.Error("Could not subscribe TradeList for '{0}'", sec.ShortDesc);
					}

					// Subscribe requesting past snapshot.
					FeedDataMngr.SubscriptionManager.CheckRequestSnapshot(sec, MDEntryType.Trade, 0, "Past Trade List", SubscriptionSource.Unknown);
				}
			}

			// The set is a new copy of secs, so later changes to the caller's collection do not
			// affect the filter.
			HashSet<ISecurity> prevSecurities = new HashSet<ISecurity>(secs);
			_securities = prevSecurities;

			// The previous subscription is released only after the new ones have been taken.
			if (oldSub != null) {
				oldSub.Unsubscribe();
			}

			if (newSubs.Count == 1) {
				_subscription = newSubs.Single();
			} else {
				_subscription = new CompSubscription(newSubs);
			}

			// Re-sorts and repopulates the grid so that OnFilter runs against the new set.
			RefreshData();

			UpdateFormTitle();

			Log.Info("Security(es) set in Trade List screen '{0}'.", Text);
		}

		protected override void OnLoad(EventArgs e) {
			// Subscribes again to any securities already set, such as those restored by LoadState.
			if (_securities.Count != 0) {
				SetSecurities(_securities);
			}

			UpdateFormTitle();
			base.OnLoad(e);
		}

		protected override void OnClosing(CancelEventArgs e) {
			base.OnClosing(e);

			// We always unsubscribe when form closes.
			ISubscription sub = _subscription;
			if (sub != null) {
				sub.Unsubscribe();
				_subscription = null;
			}
		}

		private void UpdateFormTitle() {
			string txt = Properties.Resources.TradesHistory;
			if (_securities.Count != 0) {
				txt += " - " + LorraLin.Common.Print.PrintEnumerable<ISecurity>(
					_securities, ", ", sec => sec.Symbol);
			}

			Text = txt;
		}

		#region Data Change Events

		private void FrmTradeList_VisibleChanged(object sender, EventArgs e) {
			if (DesignMode) {
				return;
			}

			// When hidden we unsubscribe from updates for performance purposes.
			if (this.Visible) {
				// RemoveSync runs before AddSync so the sync is never registered twice.
				// FullRefresh then fills in the trades that arrived while the form was hidden.
				if (_securities.Count != 0) {
					FeedDataMngr.UiTrades.RemoveSync(_dataSync);
					FeedDataMngr.UiTrades.AddSync(_dataSync);

					FeedDataMngr.UiTrades.FullRefresh(_dataSync, true);
				}
			} else {
				FeedDataMngr.UiTrades.RemoveSync(_dataSync);
			}
		}

		#endregion

		private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
			if (DesignMode) {
				return;
			}

			if (e.ColumnIndex == colQty.Index) {
				IFormatProvider fmt = _context.Get<IFormatProvider>();
				// For example, a volume of 12345 prints as "12,345" under a culture that uses a
				// comma as the group separator.
				e.Value = ((int)e.Value).ToString("N0");
				e.FormattingApplied = true;
			} else if (e.ColumnIndex == colPrice.Index) {
				UiTrade trade = (UiTrade)dtg.Rows[e.RowIndex].DataBoundItem;

				// The price is formatted using the symbol of the trade bound to that row.
				e.Value = Utils.PrintPrice(trade.Symbol, (double)e.Value);
				e.FormattingApplied = true;
			} else if (e.ColumnIndex == colTransactTime.Index) {
				// Through FIX protocol we have TransactTime as UTC,
				// but we want to show it in local timezone.
				DateTime t = (DateTime)e.Value;
				DateTime tLocal = t.ToLocalTime();
				string text;
				// For example, 14:05:07.000 prints as "14:05:07" until some trade shows non-zero
				// milliseconds. From then on, times print as "14:05:07.000".
				if (!_hasAnyMiliseconds && tLocal.Millisecond == 0) {
					text = tLocal.ToString("HH:mm:ss");
				} else {
					text = tLocal.ToString("HH:mm:ss.fff");
					_hasAnyMiliseconds = true;
				}

				// Trades from another local day get their date appended, for example "09:30:00
				// 02/01/2024".
				if (tLocal.Date != DateTime.Today) {
					text += " " + tLocal.ToString("dd/MM/yyyy");
				}

				e.Value = text;
				e.FormattingApplied = true;
			}
		}

		private void dtg_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e) {
			if (e.RowIndex < 0) {
				return;
			}
			var col = dtg.Columns[e.ColumnIndex];
			var row = dtg.Rows[e.RowIndex];
			var trade = row.DataBoundItem as UiTrade;
		}

		private void tsiScrollToLastLine_Click(object sender, EventArgs e) {
			// The menu item uses CheckOnClick, so Checked already holds the new state when this
			// handler runs.
			if (tsiScrollToLastLine.Checked) {
				_dtgScrollToLastLine.Enable();
			}
			else {
				_dtgScrollToLastLine.Disable();
			}
		}

		private void FrmTradeList_Activated(object sender, EventArgs e) {
			// Focus SymbolInputBox when the right conditions are met.
			if (ucSymbolInput.Visible) {
				ucSymbolInput.Focus();
			}
		}

		private void OnSecuritySet(object sender, ISecurity security) {
			SetSecurity(security);
		}

		private void OnMultipleSecuritiesSet(object sender, ICollection<ISecurity> securities) {
			SetSecurities(securities);
		}

		/// <summary>
		/// Rejects trades with no Security or with a security outside _securities, comparing by Id.
		/// With brokers selected, a trade passes if either its buyer or its seller is selected.
		/// With minimum quantities enabled, a volume of 50 fails against an item of 100.
		/// </summary>
		private bool OnFilter(UiTrade trade) {
			// Find out if the trade belongs to any of our securities.
			if (trade.Security == null) {
				return false;
			}

			bool ok = false;
			foreach (var sec in _securities) {
				if (sec.Id == trade.Security.Id) {
					ok = true;
					break;
				}
			}
			
			if (!ok) {
				return false;
			}

			// Filter out brokers if one or more brokers were selected to filter.
			if (!_brokerFilter.IsAcceptAll) {
				if (!_brokerFilter.IsItemEnabled(trade.BuyingParty.ExchangeCodeInt) 
					&& !_brokerFilter.IsItemEnabled(trade.SellingParty.ExchangeCodeInt)) {
					return false;
				}
			}

			// Filter Minimum Qty trades.
			if (!_minQtyFilter.IsAcceptAll) {
				foreach (var item in _minQtyFilter.Items) {
					if (trade.Volume < item.First) {
						return false;
					}
				}
			}

			return true;
		}

		protected override void OnShowInTaskbarToggled(object sender, EventArgs e) {
			ShowInTaskbar = !ShowInTaskbar;
			UpdateContextMenu();
		}

		private void OnRefSecurityChanged(IUiSecurity sender, IUiSecurity oldSecurity, IUiSecurity newSecurity) {
			if (newSecurity.Security != null) {
				// BeginInvoke posts SetSecurity to the form's thread, which needs a created
				// handle; before that, the change is ignored.
				if (this.Created) {
					this.BeginInvoke((Deleg<ISecurity>)SetSecurity, newSecurity.Security);
				}
			} else {
				Log.Error("Replaced UiSecurity on UiRefSecurity has no assigned UiSecurity.Security");
			}
		}

		protected override void BuildFormContextMenu(ContextMenu contextMenu) {
			// Adds a separator, then the base items, then a checked toggle for showing the form in
			// the taskbar.
			contextMenu.MenuItems.Add("-");

			base.BuildFormContextMenu(contextMenu);

			var topMostMenu = new MenuItem(Properties.Resources.ShowInTaskbar, OnShowInTaskbarToggled);
			topMostMenu.Checked = ShowInTaskbar;
			contextMenu.MenuItems.Add(topMostMenu);
		}

		/// <summary>
		/// The broker choices come from FeedDataMngr.TradePartiesAsIntStringTuples. Any change to
		/// either filter calls RefreshData.
		/// </summary>
		private void InitFilter() {
			_brokerFilter = new CallbackFilterClass<int>("Brokerage", Properties.Resources.Brokerage,
				FeedDataMngr.TradePartiesAsIntStringTuples);
			_brokerFilter.EnabledItemsChanged += OnFilterChanged;
			_minQtyFilter = new IntFilterClass("MinQty", Properties.Resources.MinimumQuantityAbrev6);
			_minQtyFilter.AlwaysShowName = true;

			_minQtyFilter.EnabledItemsChanged += OnFilterChanged;

			// Overrides the designer value of 30 so the drop-down can list every broker.
			ucFilter.MaxItemsOnDropDown = Int32.MaxValue;
			ucFilter.AddFilterClass(_brokerFilter);
			ucFilter.AddFilterClass(_minQtyFilter);
		}

		private void OnFilterChanged(object sender, IEnumerable<int> brokers) {
			RefreshData();
		}

		private void tsiCheckOnClick_Click(object sender, EventArgs e) {
			bool show = tsiShowFilter.Checked;
			ucFilter.Visible = show;
		}

		/// <summary>
		/// Hides the id column and sorts ascending by SortedId before repopulating. It re-registers
		/// the sync and asks for a full refresh, then binds the grid again, which also rebinds it
		/// after DisconnectDataSync has cleared it.
		/// </summary>
		private void RefreshData() {
			// Make sure we are ordered by sort time.
			// We hide id column
			colId.Visible = false;
			// We then sort by SortedId
			this._list.ApplySortCore("SortedId", ListSortDirection.Ascending);

			FeedDataMngr.UiTrades.RemoveSync(_dataSync);
			FeedDataMngr.UiTrades.AddSync(_dataSync);
			FeedDataMngr.UiTrades.FullRefresh(_dataSync, true);

			// Set the source after FullRefresh populated the list, so that no many list
			// column changed events are raised.
			dtg.DataSource = _list;
		}

		private void dtg_Sorted(object sender, EventArgs e) {
		}

		/// <summary>
		/// Called by the data sync. Setting DataSource to null stops the grid from reacting to each
		/// change while a burst of updates arrives.
		/// </summary>
		private void DisconnectDataSync(object sender, bool connect) {
			if (connect) {
				dtg.DataSource = _list;
			} else {
				dtg.DataSource = null;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer layout: the filter bar sits in row 0 and the grid in row 1 of tlp, while the
		/// symbol input is placed on the form itself. Every column is read-only and bound by
		/// DataPropertyName to a UiTrade property.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTradeList));
			System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.dtg = new System.Windows.Forms.DataGridView();
			this.colSortedId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTransactTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colBuyBroker = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSellBroker = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colOrigin = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMarketSegment = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ucSymbolInput = new UcSymbolInput();
			this.ctx = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsiShowFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiScrollToLastLine = new System.Windows.Forms.ToolStripMenuItem();
			this.ucFilter = new UcFilter();
			this.tlp = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
			this.ctx.SuspendLayout();
			this.tlp.SuspendLayout();
			this.SuspendLayout();
			// 
			// dtg
			// 
			this.dtg.AllowUserToAddRows = false;
			this.dtg.AllowUserToDeleteRows = false;
			this.dtg.AllowUserToResizeRows = false;
			alternatingRowsStyle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.dtg.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
			resources.ApplyResources(this.dtg, "dtg");
			this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			columnHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
			columnHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			columnHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			columnHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dtg.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
			this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.colSortedId,
				this.colId,
				this.colSymbol,
				this.colQty,
				this.colPrice,
				this.colTransactTime,
				this.colBuyBroker,
				this.colSellBroker,
				this.colOrigin,
				this.colMarketSegment});
			defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
			defaultCellStyle.Font = new System.Drawing.Font("Trebuchet MS", 7.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dtg.DefaultCellStyle = defaultCellStyle;
			this.dtg.Name = "dtg";
			this.dtg.ReadOnly = true;
			this.dtg.RowHeadersVisible = false;
			this.dtg.RowTemplate.Height = 16;
			this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
			this.dtg.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dtg_CellToolTipTextNeeded);
			this.dtg.Sorted += new System.EventHandler(this.dtg_Sorted);
			// 
			// colSortedId
			// 
			this.colSortedId.DataPropertyName = "SortedId";
			resources.ApplyResources(this.colSortedId, "colSortedId");
			this.colSortedId.Name = "colSortedId";
			this.colSortedId.ReadOnly = true;
			// 
			// colId
			// 
			this.colId.DataPropertyName = "TradeID";
			resources.ApplyResources(this.colId, "colId");
			this.colId.Name = "colId";
			this.colId.ReadOnly = true;
			// 
			// colSymbol
			// 
			this.colSymbol.DataPropertyName = "Symbol";
			resources.ApplyResources(this.colSymbol, "colSymbol");
			this.colSymbol.Name = "colSymbol";
			this.colSymbol.ReadOnly = true;
			// 
			// colQty
			// 
			this.colQty.DataPropertyName = "Volume";
			resources.ApplyResources(this.colQty, "colQty");
			this.colQty.Name = "colQty";
			this.colQty.ReadOnly = true;
			// 
			// colPrice
			// 
			this.colPrice.DataPropertyName = "Price";
			resources.ApplyResources(this.colPrice, "colPrice");
			this.colPrice.Name = "colPrice";
			this.colPrice.ReadOnly = true;
			// 
			// colTransactTime
			// 
			this.colTransactTime.DataPropertyName = "TransactTime";
			resources.ApplyResources(this.colTransactTime, "colTransactTime");
			this.colTransactTime.Name = "colTransactTime";
			this.colTransactTime.ReadOnly = true;
			// 
			// colBuyBroker
			// 
			this.colBuyBroker.DataPropertyName = "BuyingPartyName";
			resources.ApplyResources(this.colBuyBroker, "colBuyBroker");
			this.colBuyBroker.Name = "colBuyBroker";
			this.colBuyBroker.ReadOnly = true;
			// 
			// colSellBroker
			// 
			this.colSellBroker.DataPropertyName = "SellingPartyName";
			resources.ApplyResources(this.colSellBroker, "colSellBroker");
			this.colSellBroker.Name = "colSellBroker";
			this.colSellBroker.ReadOnly = true;
			// 
			// colOrigin
			// 
			this.colOrigin.DataPropertyName = "OriginStr";
			resources.ApplyResources(this.colOrigin, "colOrigin");
			this.colOrigin.Name = "colOrigin";
			this.colOrigin.ReadOnly = true;
			// 
			// colMarketSegment
			// 
			this.colMarketSegment.DataPropertyName = "MarketSegment";
			resources.ApplyResources(this.colMarketSegment, "colMarketSegment");
			this.colMarketSegment.Name = "colMarketSegment";
			this.colMarketSegment.ReadOnly = true;
			// 
			// ucSymbolInput
			// 
			this.ucSymbolInput.AcceptMultipleSymbols = true;
			this.ucSymbolInput.Active = true;
			resources.ApplyResources(this.ucSymbolInput, "ucSymbolInput");
			this.ucSymbolInput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.ucSymbolInput.InvokeMultipleSecuritiesMethodForSingleSecurity = true;
			this.ucSymbolInput.Name = "ucSymbolInput";
			this.ucSymbolInput.OkButtonEnabled = true;
			this.ucSymbolInput.RemoveInvalidSymbols = false;
			this.ucSymbolInput.WarnOfInvalidSymbols = false;
			// 
			// ctx
			// 
			this.ctx.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.ctx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsiShowFilter,
				this.tsiScrollToLastLine});
			this.ctx.Name = "ctx";
			resources.ApplyResources(this.ctx, "ctx");
			// 
			// tsiShowFilter
			// 
			this.tsiShowFilter.CheckOnClick = true;
			this.tsiShowFilter.Name = "tsiShowFilter";
			resources.ApplyResources(this.tsiShowFilter, "tsiShowFilter");
			this.tsiShowFilter.Click += new System.EventHandler(this.tsiCheckOnClick_Click);
			// 
			// tsiScrollToLastLine
			// 
			this.tsiScrollToLastLine.CheckOnClick = true;
			this.tsiScrollToLastLine.Name = "tsiScrollToLastLine";
			resources.ApplyResources(this.tsiScrollToLastLine, "tsiScrollToLastLine");
			this.tsiScrollToLastLine.Click += new System.EventHandler(this.tsiScrollToLastLine_Click);
			// 
			// ucFilter
			// 
			this.ucFilter.ContentsMargin = new System.Windows.Forms.Padding(0, 2, 4, 2);
			resources.ApplyResources(this.ucFilter, "ucFilter");
			this.ucFilter.FillEmptySpaceWithFilters = false;
			this.ucFilter.LabelMaxSize = new System.Drawing.Size(2147483647, 2147483647);
			this.ucFilter.MaxItemsOnDropDown = 30;
			this.ucFilter.Name = "ucFilter";
			this.ucFilter.RefreshButtonEnabled = true;
			this.ucFilter.RefreshButtonVisible = false;
			this.ucFilter.Separator = ", ";
			// 
			// tlp
			// 
			this.tlp.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.tlp, "tlp");
			this.tlp.Controls.Add(this.ucFilter, 0, 0);
			this.tlp.Controls.Add(this.dtg, 0, 1);
			this.tlp.Name = "tlp";
			// 
			// FrmTradeList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ucSymbolInput);
			this.Controls.Add(this.tlp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FrmTradeList";
			this.Activated += new System.EventHandler(this.FrmTradeList_Activated);
			this.VisibleChanged += new System.EventHandler(this.FrmTradeList_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
			this.ctx.ResumeLayout(false);
			this.tlp.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
