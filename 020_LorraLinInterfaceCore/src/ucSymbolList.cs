/*
 * Lays out one order leg per table row in a TableLayoutPanel. Row 0 holds the column titles, and
 * each later row holds one LegControls set: symbol, side, quantity, price, work days, rates and
 * further per-leg numbers. The first leg reuses the controls built by InitializeComponent. NumLegs
 * creates, styles, wires and configures every further row, and shrinks the table by disposing
 * controls. Init must supply the OrderFormUtils and online help before use, because configuration,
 * validation and most handlers go through them. With AutomaticExtraLeg on, a blank trailing row
 * becomes a real leg once it holds data, and the _selfUpdate lock keeps the control's own edits
 * from re-entering that bookkeeping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Logging;
using IxnoZa.Structures;
using IxnoZa.Util;
using EFMsgs;
using LorraLin.ClientServer;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Common;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
	public partial class UcSymbolList : UserControl
	{
		/// <summary>
		/// Placeholder text for a blanked trailing row's symbol. Every comparison with it ignores
		/// case, and HasData and IsLastLineNull treat it like an empty symbol, so a row showing it
		/// never counts as filled because of its symbol.
		/// </summary>
		public static readonly string SYMBOL_NULL = "< " + Properties.Resources.Ignore + " >";
		/// <summary>
		/// Empty text that marks a quantity box as unset. IsLastLineNull compares nudQty.Text with
		/// it exactly, so a box showing "0" is not unset.
		/// </summary>
		private static readonly string QTY_NULL = "";
		/// <summary>
		/// Width added beyond the table's width when AutoScroll is on; UpdateSizeInternal adds 4
		/// instead when it is off.
		/// </summary>
		const int SYMBOL_LINE_DISTANCE = 22;
		/// <summary>
		/// Upper bound InitLeg gives the quantity, price and other amount boxes. Its negation is
		/// the quantity's lower bound when AllowNegativeQty is set.
		/// </summary>
		private static readonly decimal MAX_DECIMAL = 20000000000;
		private int _bookDepthDefault = 0;
		/// <summary>
		/// Starting value of each row's jump quantity box when NumLegs adds it. A copy from an
		/// earlier filled row can override it later in the same pass.
		/// </summary>
		private int _jumpQtyDefault = 0;
		/// <summary>
		/// Row index of the leg last removed with its remove button. It is exposed through
		/// RemovedRowIndex, next to the BtnRemovedPressed flag.
		/// </summary>
		private int _removedRowIndex;
		/// <summary>
		/// Highest book depth, passed to ConfigureBookDepthCtrl for every row when InitLeg runs.
		/// </summary>
		private int _maxBookDepth = Int32.MaxValue;
		/// <summary>
		/// Height beyond which UpdateSizeInternal stops growing the control and switches AutoScroll
		/// on.
		/// </summary>
		private int _maxHeight = Int32.MaxValue;
		/// <summary>
		/// Cap on rows. UpdateNumLegs adds no trailing row once Count reaches it, and
		/// ShowPasteDialog trims pasted rows to it after a warning.
		/// </summary>
		private int _maxLegs = 1000;
		/// <summary>
		/// Fewest effective legs allowed. The remove button refuses when the count is already at or
		/// below it, and symbol validation reports an error when the count is below it.
		/// </summary>
		private int _minNumLegs = 2;
		/// <summary>
		/// One entry per table row after the title row, in row order. Entry 0 wraps the controls
		/// made by InitializeComponent. GetLeg finds an entry again through the Row value in a
		/// control's SymbolData tag.
		/// </summary>
		List<LegControls> _legControls = new List<LegControls>();
		/// <summary>
		/// Held while the control edits its own rows. The change handlers return at once while it
		/// is locked, so that programmatic writes don't add legs, restyle rows or revalidate all
		/// over again.
		/// </summary>
		BoolLock _selfUpdate = new BoolLock();
		/// <summary>
		/// Set only by Init and null before it. Most handlers and validators dereference it, so
		/// they must not run before Init.
		/// </summary>
		private OrderFormUtils _utils = null;
		private bool _resizing = false;
		/// <summary>
		/// When set, a blank quantity with no cash quantity passes validation instead of getting
		/// the not-empty error.
		/// </summary>
		private bool _qtyEmptyOrZeroAllowed = false;
		private bool _hasBookDepth0 = true;
		/// <summary>
		/// When set, the last row is a blank extra row. It does not count in NumEffectiveLegs while
		/// it is empty, shows no remove button, and turns into a real leg once it holds data, which
		/// appends a new blank row.
		/// </summary>
		private bool _automaticExtraLeg = true;
		/// <summary>
		/// Master switch for remove buttons. Rows also hide theirs while they are placeholders, or
		/// while they are the automatic trailing row.
		/// </summary>
		private bool _removeLegVisible = true;
		private bool _fillSymbols = true;
		/// <summary>
		/// When the table outgrows MaxHeight, UpdateSizeInternal first scrolls to the bottom if
		/// this is set.
		/// </summary>
		private bool _scrollDownOnNewLine = true;
		/// <summary>
		/// Flags passed to ConfigureQtyCtrl for each row's quantity when InitLeg runs.
		/// QtyRoundLotAlert flips only the RoundLot bit, and a row already configured keeps the
		/// flags it was given.
		/// </summary>
		private OrderFormUtils.ValidationOptions _qtyValidationOptions =
			OrderFormUtils.ValidationOptions.RoundLot |
			OrderFormUtils.ValidationOptions.AllCate |
			OrderFormUtils.ValidationOptions.QtyConfig;
		/// <summary>
		/// Indexes of the hidden columns. GetColumnVisible returns the negation of membership, so
		/// any column not listed here counts as visible.
		/// </summary>
		private DictionarySet<int> _invisibleColumns = new DictionarySet<int>();
		private bool _allowNegativeQty = false;
		private bool _allowNegativeMaxParticipation = false;
		private bool _btnRemoveRowPressed = false;
		/// <summary>
		/// Comparison with zero that nudPrice_Validating applies to a filled price. The default
		/// requires a price above zero.
		/// </summary>
		private Validator.Compare _priceValidatorCompareToZero = Validator.Compare.IsGreater;
		private UcOnlineHelp _onlineHelp = null;
		/// <summary>
		/// Help texts that override the built-in ones, keyed by column. NumLegs copies only the
		/// Price entry to rows it adds later.
		/// </summary>
		private Dictionary<Column, UcOnlineHelp.HelpText> _customHelps = 
			new Dictionary<Column, UcOnlineHelp.HelpText>();
		/// <summary>
		/// Titles set through SetCustomColumnTitle. InitControlNames skips every column listed
		/// here, so Init does not overwrite them with defaults.
		/// </summary>
		private Dictionary<Column, string> _customTitles =
			new Dictionary<Column, string>();
		private AutoKeyboardNavigator _navigator = null;
		private bool _allowEmptyPrice = false;
		/// <summary>
		/// Colored side icons plus the gray copies made in the constructor. A checked radio button
		/// shows the colored icon and an unchecked one the gray icon, and new rows start with the
		/// gray pair.
		/// </summary>
		private Image _buyIcon;
		private Image _sellIcon;
		private Bitmap _grayBuyIcon;
		private Bitmap _graySellIcon;
		/// <summary>
		/// Signal whose callback is UpdateSizeInternal. UpdateSize and tlp_Resize raise it instead
		/// of resizing directly.
		/// </summary>
		private UiSignal _updateSize;

		/// <summary>
		/// Each value equals a table column index. AddTo places controls in the same order (Id at 0
		/// through RemoveLeg at 19), and SetColumnVisible uses the cast value as the
		/// TableLayoutPanel column, so the two must change together.
		/// </summary>
		internal enum Column
		{
			Id, Symbol, BuySell,
			Qty, QtyMult, FinancialLim, Price, WorkDays, WorkDays2, Rates,
			JumpQtys, MissLegQtys, MissLegPartial,
			MinParticipation, MaxParticipation, 
			BookDepth, PartialQty, BuyCoef, SellCoef,
			RemoveLeg
		}

		/// <summary>
		/// Holds references to one row's controls, plus its index, its owning list and an optional
		/// underlying leg. UcSymbolList creates, wires and disposes the controls.
		/// </summary>
		public class LegControls
		{
			/// <summary>
			/// NumLegs first writes the one-based row number here, and InitLeg then overwrites it
			/// with the zero-based position. For the third row, 3 is written and then replaced by
			/// 2; without _utils, InitLeg does not run and 3 stays.
			/// </summary>
			internal int Index;
			internal bool ManualWorkDays;
			internal Label lblId;
			internal CmbSymbolWithType cmbSymbol;
			/// <summary>
			/// Symbol box outside the grid that partial quantities are measured against.
			/// ConfigurePartialQty points every current row at the same box.
			/// </summary>
			internal CmbSymbolWithType extSymbol;

			internal FlowLayoutPanel flpBuySell;
			internal RadioButton rbtBuy;
			internal RadioButton rbtSell;

			internal NumericUpDown nudQty;
			internal NumericUpDown nudPrice;
			internal NumericUpDown nudWorkDays;
			internal NumericUpDown nudWorkDays2;
			internal NumericUpDown nudFinancialLim;
			internal NumericUpDown nudMinParticipation;
			internal NumericUpDown nudMissLegPartial;
			internal TextBox txtRate;
			internal TextBox txtQtyMult;

			internal NumericUpDown nudJumpQty;
			internal NumericUpDown nudMissLegQty;

			internal NumericUpDown nudMaxParticipation;
			internal NumericUpDown nudPartialQty;
			internal NumericUpDown nudBuyCoef;
			internal NumericUpDown nudSellCoef;
			internal ComboBox cmbBookDepth;

			internal Button btnRemoveLeg;
			internal UcSymbolList Parent;

			internal FlowLayoutPanel flpRates;

			internal UiMultiSignal.UiSignalTarget ValidateQty;

			/// <summary>
			/// Leg holding this leg's underlying. GetOptionCalc reads it, RefreshLegId lists the
			/// legs pointing here in this leg's Id label, and RemoveLeg and ClearInvalidUnderlyings
			/// reset it when its target goes.
			/// </summary>
			internal UcSymbolList.LegControls UnderlyingLeg = null;

			/// <summary>
			/// Reads and writes the selected depth through the OrderFormUtils helpers for the book
			/// depth box.
			/// </summary>
			public int BookDepth 
			{
				get { return OrderFormUtils.GetBookDepth(cmbBookDepth); }
				set { OrderFormUtils.SetBookDepth(cmbBookDepth, value, true); }
			}
			public string Symbol { 
				get { return cmbSymbol.Text; }
				set { cmbSymbol.Text = value; }
			}
			public System.Windows.Forms.Control ExternalSymbol { 
				get { return extSymbol; }
				set { extSymbol = (CmbSymbolWithType)value; }
			}
			/// <summary>
			/// While the box has focus, the typed text is parsed instead of Value, since a
			/// NumericUpDown commits typed text to Value only later. decimal.Parse throws on text
			/// that is not a number, including an empty box.
			/// </summary>
			public decimal Qty 
			{ 
				get 
				{ 
					return nudQty.Focused ? 
						decimal.Parse(Utils.GetNumericUpDownTextBox(nudQty).Text) : 
						nudQty.Value;
				}
			}
			/// <summary>
			/// Returns Unknown when neither button is checked. The setter handles only Buy and
			/// Sell, so it can never clear a side that is already chosen.
			/// </summary>
			public OrderSide Side 
			{
				get
				{
					if(rbtBuy.Checked) return OrderSide.Buy;
					else if(rbtSell.Checked) return OrderSide.Sell;
					return OrderSide.Unknown;
				}
				set
				{
					switch (value)
					{
					case OrderSide.Buy:
						rbtBuy.Checked = true;
						break;
					case OrderSide.Sell:
						rbtSell.Checked = true;
						break;
					}
				}
			}
			/// <summary>
			/// Control that carries every side error for the row. Both setting and clearing the
			/// error target the sell button.
			/// </summary>
			public Control SideErrorControl { get { return rbtSell; } }

			/// <summary>
			/// Places the row in table row row + 1, because row 0 holds the titles. For example,
			/// leg list index 2 lands in table row 3, with each control in the column given by its
			/// Column value.
			/// </summary>
			internal void AddTo(TableLayoutPanel tlp, int row)
			{
				row++;
				tlp.Controls.Add(lblId, 0, row);
				tlp.Controls.Add(cmbSymbol, 1, row);
				tlp.Controls.Add(flpBuySell, 2, row);
				tlp.Controls.Add(nudQty, 3, row);
				tlp.Controls.Add(txtQtyMult, 4, row);
				tlp.Controls.Add(nudFinancialLim, 5, row);
				tlp.Controls.Add(nudPrice, 6, row);
				tlp.Controls.Add(nudWorkDays, 7, row);
				tlp.Controls.Add(nudWorkDays2, 8, row);
				tlp.Controls.Add(flpRates, 9, row);
				tlp.Controls.Add(nudJumpQty, 10, row);
				tlp.Controls.Add(nudMissLegQty, 11, row);
				tlp.Controls.Add(nudMissLegPartial, 12, row);
				tlp.Controls.Add(nudMinParticipation, 13, row);
				tlp.Controls.Add(nudMaxParticipation, 14, row);
				tlp.Controls.Add(cmbBookDepth, 15, row);
				tlp.Controls.Add(nudPartialQty, 16, row);
				tlp.Controls.Add(nudBuyCoef, 17, row);
				tlp.Controls.Add(nudSellCoef, 18, row);
				tlp.Controls.Add(btnRemoveLeg, 19, row);
			}

			/// <summary>
			/// Configures a row whose controls already exist: error icon placement, validator
			/// registration, per-kind setup through OrderFormUtils, numeric bounds, shared tags and
			/// help texts. The tag step relies on ConfigureQtyCtrl having left a QtyData in
			/// nudQty.Tag, and every later lookup of a row from a sender depends on these tags.
			/// </summary>
			internal void InitLeg(int index, OrderFormUtils utils, 
				UcOnlineHelp onlineHelp, UcSymbolList ucSymbolList,
				bool updateSymbols,
				bool hasBookDepth0, int maxBookDepth,
				OrderFormUtils.ValidationOptions qtyValidationOptions
				)
			{
				Index = index;
				ErrorProvider ep = utils.ErrorProvider;
				ep.SetIconAlignment(cmbSymbol, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(rbtBuy, ErrorIconAlignment.MiddleRight);
				ep.SetIconAlignment(rbtSell, ErrorIconAlignment.MiddleRight);
				ep.SetIconAlignment(nudQty, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(txtQtyMult, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudFinancialLim, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudWorkDays, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudWorkDays2, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(txtRate, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudJumpQty, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudMissLegQty, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudPrice, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(cmbBookDepth, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudPartialQty, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudBuyCoef, ErrorIconAlignment.MiddleLeft);
				ep.SetIconAlignment(nudSellCoef, ErrorIconAlignment.MiddleLeft);

				// Warning icons are placed only for book depth and quantity, the controls that can
				// get warnings here.
				if (utils.WarningProvider != null)
				{
					utils.WarningProvider.SetIconAlignment(cmbBookDepth, ErrorIconAlignment.MiddleLeft);
					utils.WarningProvider.SetIconAlignment(nudQty, ErrorIconAlignment.MiddleLeft);
				}
				else if (utils.WarningValidator != null)
				{
					// A warning validator without a warning provider is only logged, with the
					// owning form's title; initialisation goes on.
					Log.Error("WarningValidator is set but WarningProvider is not in '{0}'.",
						ControlUtils.GetTopLevelForm(Parent).Text);
				}

				utils.AddValidatedControls(
					cmbSymbol, rbtBuy, rbtSell, nudQty, txtQtyMult,
					nudWorkDays, nudBuyCoef, nudPartialQty, nudSellCoef, nudWorkDays2,
					txtRate, nudJumpQty, nudMissLegQty,
					nudPrice, cmbBookDepth, nudMaxParticipation, nudFinancialLim);

				utils.ConfigureSymbolCtrl(cmbSymbol, false, index);
				// The cast of nudQty.Tag to QtyData further down depends on this call having set
				// that tag.
				utils.ConfigureQtyCtrl(nudQty, cmbSymbol, qtyValidationOptions);
				utils.ConfigureCashQtyCtrl(nudFinancialLim, cmbSymbol);

				utils.ConfigurePriceCtrl(nudPrice, cmbSymbol, false);
				utils.ConfigureRateCtrl(txtRate, cmbSymbol, null, false);
				utils.ConfigureWorkDaysCtrl(nudWorkDays, cmbSymbol, false);
				utils.ConfigureWorkDaysCtrl(nudWorkDays2, cmbSymbol, false);
				utils.ConfigureProportionalQtyCtrl(nudMissLegQty, cmbSymbol,
					OrderFormUtils.ValidationOptions.RoundLot |
					OrderFormUtils.ValidationOptions.QtyConfig);
				utils.ConfigureProportionalQtyCtrl(nudJumpQty, cmbSymbol,
					OrderFormUtils.ValidationOptions.RoundLot |
					OrderFormUtils.ValidationOptions.QtyConfig);
				// Partial quantity is tied to the external symbol only when a symbol box is set
				// and the column shows; ConfigurePartialQty can do this for all rows later.
				if (ExternalSymbol != null && nudPartialQty.Visible)
				{
					utils.ConfigureProportionalQtyCtrl(nudPartialQty, (ComboBox)this.ExternalSymbol,
						OrderFormUtils.ValidationOptions.DoNotAllowExternalMultiple |
						OrderFormUtils.ValidationOptions.RoundLot |
						OrderFormUtils.ValidationOptions.QtyConfig | 
						OrderFormUtils.ValidationOptions.Limited);
				}
				
				// Builds the depth list, then selects the entry whose value is 0.
				utils.ConfigureBookDepthCtrl(cmbBookDepth, cmbSymbol, hasBookDepth0, -1, maxBookDepth, false);
				DataItem<int>.SetSelectedItem(cmbBookDepth, 0);
				
				// Raises the upper bound of the amount boxes, overriding bounds set by
				// InitializeComponent or copied from row 0. Participation and work days boxes keep
				// their own bounds.
				nudQty.Maximum = MAX_DECIMAL;
				nudPrice.Maximum = MAX_DECIMAL;
				nudJumpQty.Maximum = MAX_DECIMAL;
				nudMissLegPartial.Maximum = MAX_DECIMAL;
				nudMissLegQty.Maximum = MAX_DECIMAL;
				nudFinancialLim.Maximum = MAX_DECIMAL;
				nudPartialQty.Maximum = MAX_DECIMAL;
				nudBuyCoef.Maximum = MAX_DECIMAL;
				nudSellCoef.Maximum = MAX_DECIMAL;

				// The negative lower bounds come from the parent when the row is initialised.
				// Changing AllowNegativeQty or AllowNegativeMaxParticipation later does not alter
				// rows that are already set up.
				if (ucSymbolList.AllowNegativeQty)
				{
					nudQty.Minimum = -MAX_DECIMAL;
				}
				if (ucSymbolList.AllowNegativeMaxParticipation)
				{
					nudMaxParticipation.Minimum = -100;
				}

				// The jump and missing-leg quantity boxes share the quantity's QtyData, and the
				// other row controls share its SymbolData. GetLegIndex accepts either kind, which
				// is how handlers find the row that fired.
				var qd = (OrderFormUtils.QtyData)nudQty.Tag;
				nudMissLegQty.Tag = qd;
				nudJumpQty.Tag = qd;
				var sd = qd.SymbolData;
				lblId.Tag = sd;
				rbtBuy.Tag = sd;
				rbtSell.Tag = sd;
				btnRemoveLeg.Tag = sd;
				nudPrice.Tag = sd;
				nudWorkDays.Tag = sd;
				nudWorkDays2.Tag = sd;
				nudFinancialLim.Tag = sd;
				txtRate.Tag = sd;
				txtQtyMult.Tag = sd;

				// Only these controls get help here. A custom Price help set later reaches new
				// rows through NumLegs, and every existing row through SetCustomColumnHelp.
				var oh = onlineHelp;
				UcOnlineHelp.HelpText helpText = ucSymbolList.GetColumnHelp(Column.BuySell);
				oh.SetHelpText(rbtBuy, helpText);
				oh.SetHelpText(rbtSell, helpText);
				oh.SetHelpText(lblId, ucSymbolList.GetColumnHelp(Column.Id));
				oh.SetHelpText(cmbSymbol, ucSymbolList.GetColumnHelp(Column.Symbol));
				oh.SetHelpText(nudQty, ucSymbolList.GetColumnHelp(Column.Qty));
				oh.SetHelpText(txtQtyMult, ucSymbolList.GetColumnHelp(Column.QtyMult));
				oh.SetHelpText(nudPrice, ucSymbolList.GetColumnHelp(Column.Price));
				oh.SetHelpText(nudMaxParticipation, ucSymbolList.GetColumnHelp(Column.MaxParticipation));
				oh.SetHelpText(nudJumpQty, ucSymbolList.GetColumnHelp(Column.JumpQtys));
				oh.SetHelpText(nudMissLegQty, ucSymbolList.GetColumnHelp(Column.MissLegQtys));
				oh.SetHelpText(cmbBookDepth, ucSymbolList.GetColumnHelp(Column.BookDepth));
				oh.SetHelpText(btnRemoveLeg, ucSymbolList.GetColumnHelp(Column.RemoveLeg));
			}


			/// <summary>
			/// A row counts as filled when a side is checked, when quantity, price, cash quantity
			/// or maximum participation is nonzero, or when its trimmed symbol is known to
			/// DataManager. Text that is empty, unknown or equal to the placeholder adds nothing,
			/// so symbol 'ABC' unknown with every value at zero gives false.
			/// </summary>
			internal bool HasData()
			{
				bool rtn = rbtBuy.Checked || rbtSell.Checked ||
					nudQty.Value != 0 || nudPrice.Value != 0 ||
					nudFinancialLim.Value != 0 || nudMaxParticipation.Value != 0;
				if (!string.IsNullOrEmpty(cmbSymbol.Text))
				{
					if (string.Compare(cmbSymbol.Text, UcSymbolList.SYMBOL_NULL, true) != 0)
					{
						StockInfo info = DataManager.GetInfo(cmbSymbol.Text.Trim());
						if (info != null)
						{
							rtn = true;
						}
					}
				}
				return rtn;
			}

			/// <summary>
			/// Puts the side caption only on the chosen button (Buy when neither is chosen) and
			/// tints symbol and quantity by side: the buy tint, a gray tint for a side-less row
			/// with data, or white for an empty row. The unchosen button gets 33 pixels and the
			/// chosen one gets the rest of max(79, title width). With a 100-pixel title and Sell
			/// checked, Sell gets 67; with a 60-pixel title it gets 46.
			/// </summary>
			internal void UpdateBuySellState()
			{
				if (rbtBuy.Checked || (!rbtBuy.Checked && !rbtSell.Checked))
				{
					rbtBuy.Text = Properties.Resources.Buy1;
					rbtSell.Text = "";
					rbtSell.Left = rbtBuy.Right;
					if (rbtBuy.Checked)
					{
						cmbSymbol.BackColor = Color.FromArgb(208, 255, 208);
						nudQty.BackColor = Color.FromArgb(208, 255, 208);
					}
					else if (HasData())
					{
						cmbSymbol.BackColor = Color.FromArgb(221, 221, 221);
						nudQty.BackColor = Color.FromArgb(221, 221, 221);
					}
					else
					{
						cmbSymbol.BackColor = Color.White;
						nudQty.BackColor = Color.White;
					}
				}
				else
				{
					rbtBuy.Text = "";
					rbtSell.Text = Properties.Resources.Sell1;
					rbtSell.Left = rbtBuy.Right;
					cmbSymbol.BackColor = Color.FromArgb(255, 215, 186);
					nudQty.BackColor = Color.FromArgb(255, 215, 186);
				}

				if (!rbtSell.Checked)
				{
					rbtSell.Width = 33;
					rbtBuy.Width = Math.Max(79, Parent.lblOrderSide.Width) - rbtSell.Width;
				}
				else
				{
					rbtBuy.Width = 33;
					rbtSell.Width = Math.Max(79, Parent.lblOrderSide.Width) - rbtBuy.Width;
				}
			}

			/// <summary>
			/// Fixes the symbol box at 120 pixels and sizes its drop-down to match the box.
			/// </summary>
			internal void UpdateSymbolSize()
			{
				cmbSymbol.Width = 120;
				cmbSymbol.DropDownSizeMode = CustomComboBox.SizeMode.UseComboSize;
			}

			/// <summary>
			/// Clears symbol, side, quantity, cash quantity, price, work days, jump and missing-leg
			/// quantities, rate and multiplier, and clears their validator marks. The book depth
			/// selection stays but loses its mark, and work days 2, participation, partial quantity
			/// and coefficient boxes keep their values.
			/// </summary>
			internal void Reset(Validator validator)
			{
				cmbSymbol.Text = "";
				rbtBuy.Checked = false;
				rbtSell.Checked = false;
				nudQty.Text = "";
				nudQty.Value = 0;
				nudFinancialLim.Text = "";
				nudFinancialLim.Value = 0;
				nudPrice.Text = "";
				nudPrice.Value = 0;
				nudWorkDays.Text = "";
				nudWorkDays.Value = 0;
				nudJumpQty.Text = "";
				nudJumpQty.Value = 0;
				nudMissLegQty.Text = "";
				nudMissLegQty.Value = 0;
				txtRate.Text = "";
				txtQtyMult.Text = "";
				validator.ValidateSuccess(cmbSymbol);
				validator.ValidateSuccess(rbtBuy);
				validator.ValidateSuccess(rbtSell);
				validator.ValidateSuccess(nudQty);
				validator.ValidateSuccess(nudFinancialLim);
				validator.ValidateSuccess(nudPrice);
				validator.ValidateSuccess(txtRate);
				validator.ValidateSuccess(nudWorkDays);
				validator.ValidateSuccess(cmbBookDepth);
				validator.ValidateSuccess(nudJumpQty);
				validator.ValidateSuccess(txtQtyMult);
				validator.ValidateSuccess(nudMissLegQty);
			}

			/// <summary>
			/// Short text for trace logs: index as stored, quoted symbol, side, quantity, cash
			/// quantity and book depth text.
			/// </summary>
			public override string ToString()
			{
				var rtn = new StringBuilder(16);
				rtn.Append("#" + Index.ToString());
				rtn.Append(" '" + cmbSymbol.Text + "' ");
				rtn.Append(rbtBuy.Checked ? "buy" : rbtSell.Checked ? "sell" : "no side");
				rtn.Append(" qty: " + nudQty.Value.ToString());
				rtn.Append(" cash qty: " + nudFinancialLim.Value.ToString());
				rtn.Append(" bookd: " + cmbBookDepth.Text);
				return rtn.ToString();
			}

			/// <summary>
			/// Maps only the columns whose per-row help SetCustomColumnHelp can change. Any other
			/// column logs an error and yields null.
			/// </summary>
			internal Control GetValueControl(Column column)
			{
				switch (column)
				{
				case Column.Qty: return nudQty;
				case Column.Price: return nudPrice;
				case Column.MaxParticipation: return nudMaxParticipation;
				case Column.MinParticipation: return nudMinParticipation;
				case Column.PartialQty: return nudPartialQty;
				case Column.BuyCoef: return nudBuyCoef;
				case Column.SellCoef: return nudSellCoef;
				default:
					Log.Error("Can't retrieve Value Control for Column '{0}'", column);
					return null;
				}
			}
		}

		/// <summary>
		/// Wraps the first row's controls in a LegControls, swaps in gray side icons, hooks the
		/// size signal to UpdateSizeInternal and marks six optional columns hidden. Events for this
		/// row are attached by Init, not here.
		/// </summary>
		public UcSymbolList()
		{
			InitializeComponent();

			if (cmbSymbol == null)
			{
				// Necessário porque no VS2010 na primeira vez que abrimos
				// o formulário que usa esse control, existe um erro no designer
				cmbSymbol = new CmbSymbolWithType();
			}

			// This first leg is the template: NumLegs copies the appearance of every new row from
			// _legControls[0].
			LegControls lc = new LegControls();
			lc.lblId = this.lblId;
			lc.cmbSymbol = this.cmbSymbol;
			lc.nudQty = this.nudQty;
			lc.nudFinancialLim = this.nudFinancialLim;
			lc.nudPrice = this.nudPrice;
			lc.nudWorkDays = this.nudWorkDays;
			lc.nudWorkDays2 = this.nudWorkDays2;
			lc.nudJumpQty = this.nudJumpQty;
			lc.nudMissLegPartial = this.nudMissLegPartial;
			lc.nudMaxParticipation = this.nudMaxParticipation;
			lc.nudMinParticipation = this.nudMinParticipation;
			lc.nudPartialQty = this.nudPartialQty;
			lc.nudBuyCoef = this.nudBuyCoef;
			lc.nudSellCoef = this.nudSellCoef;
			lc.nudMissLegQty = this.nudMissLegQty;
			lc.cmbBookDepth = this.cmbBookDepth;
			lc.btnRemoveLeg = this.btnRemoveLeg;
			lc.flpBuySell = this.flpBuySell;
			lc.rbtBuy = this.rbtBuy;
			lc.rbtSell = this.rbtSell;
			lc.flpRates = this.flpRates;
			lc.txtRate = this.txtRates;
			lc.txtQtyMult = this.txtQtyMult;
			lc.Parent = this;
			_legControls.Add(lc);

			// Guarda os ícones com cores, cria os ícones cinza e os atribui
			// para os RadioButtons.
			if (rbtBuy.Image != null)
			{
				_buyIcon = rbtBuy.Image;
				_grayBuyIcon = ConvertToGrayscale(rbtBuy.Image);
				rbtBuy.Image = _grayBuyIcon;
			}
			if (rbtSell.Image != null)
			{
				_sellIcon = rbtSell.Image;
				_graySellIcon = ConvertToGrayscale(rbtSell.Image);
				rbtSell.Image = _graySellIcon;
			}

			_updateSize = new UiSignal(this, "UcSymbolList.UpdateSizeSignal");
			_updateSize.Callback += UpdateSizeInternal;

			// Only the hidden-column set changes here, so the matching *Visible properties report
			// false until someone sets them.
			_invisibleColumns.Set((int)Column.PartialQty);
			_invisibleColumns.Set((int)Column.BuyCoef);
			_invisibleColumns.Set((int)Column.SellCoef);
			_invisibleColumns.Set((int)Column.MissLegPartial);
			_invisibleColumns.Set((int)Column.MinParticipation);
			_invisibleColumns.Set((int)Column.MaxParticipation);

			// Blanks the price's inner text box so the first row starts with an empty price
			// instead of a zero.
			Utils.GetNumericUpDownTextBox(nudPrice).Text = "";
		}

		#region Eventos

		/// <summary>
		/// Disparado quando qualquer controle da barra de seleção do ativo(selectbox, symboltypecombo) perder foco. Você pode interceptar esse evento para checar se todos os dados da linha estão ok.
		/// </summary>
		public event EventHandler<EventArgs> SymbolControlLeave;

		/// <summary>
		/// Disparado quando o controle da seleção do ativo é validado. Você pode interceptar esse evento para checar se todos os dados da linha estão ok.
		/// </summary>
		public event EventHandler<CancelEventArgs> SymbolControlValidating;

		/// <summary>
		/// Disparado quando o texto do controle da seleção do ativo muda.
		/// </summary>
		public event EventHandler<EventArgs> SymbolControlTextChanged;

		/// <summary>
		/// Disparado quando o valor do controle da seleção do ativo muda.
		/// </summary>
		public event EventHandler<EventArgs> SymbolControlIndexChanged;

		/// <summary>
		/// Disparado quando o valor da quantidade do ativo muda.
		/// </summary>
		public event Action<LegControls> QtyControlValueChanged;

		/// <summary>
		/// Disparado quando o controle da quantidade perde foco.
		/// </summary>
		public event EventHandler<EventArgs> QtyControlLeave;

		/// <summary>
		/// Disparado quando o texto do controle da quantidade muda. Use esse evento quando quiser desabilitar
		/// algum controle no caso do usuário remover qualquer valor do controle.
		/// </summary>
		public event Action QtyControlTextChanged;

		/// <summary>
		/// Disparado quando o texto do multiplicador de quantidade muda. Use esse evento quando quiser desabilitar
		/// algum controle no caso do usuário remover qualquer valor do controle.
		/// </summary>
		public event Action<LegControls> QtyMultControlTextChanged;

		/// <summary>
		/// Disparado quando a quantidade é validada.
		/// </summary>
		public event RetDeleg<bool, Control, LegControls> QtyValidate;

		/// <summary>
		/// Disparado quando a quantidade é validada.
		/// </summary>
		public event RetDeleg<bool, EventArgs> PartialQtyValidate;

		/// <summary>
		/// Disparado quando o lado(compra ou venda) é alterado.
		/// </summary>
		public event System.EventHandler<EventArgs> SideChanged;

		/// <summary>
		/// Disparado quando o lado(compra ou venda) é validado.
		/// </summary>
		public event RetDeleg<bool, Control, LegControls> SideValidate;

		/// <summary>
		/// Disparado quanto o controle da profundidade de book é alterado.
		/// </summary>
		public event EventHandler<EventArgs> BookDepthIndexChanged;

		/// <summary>
		/// Disparado quanto um dos dias de trabalho são alterados
		/// </summary>
		public event EventHandler<EventArgs> WorkDaysChanged;

		/// <summary>
		/// Disparado quanto um dos rates são alterados
		/// </summary>
		public event EventHandler<EventArgs> RatesChanged;

		/// <summary>
		/// Disparado quanto o número de pernas é alterado.
		/// </summary>
		public event Deleg<object> NumLegsChanged;

		/// <summary>
		/// Disparado quanto a cota proporcional da perna faltante é alterada
		/// </summary>
		public event System.EventHandler<System.EventArgs> MissLegQtyChanged;

		/// <summary>
		/// Disparado quanto o preço da perna é alterado
		/// </summary>
		public event EventHandler<EventArgs> PriceValueChanged;

		/// <summary>
		/// Disparado quanto a % máxima de participação é alterada
		/// </summary>
		public event EventHandler<EventArgs> MaxParticipationChanged;

		/// <summary>
		/// Disparado quanto a % mínima de participação é alterada
		/// </summary>
		public event EventHandler<EventArgs> MinParticipationChanged;

		/// <summary>
		/// Disparado quanto a cota parcial da perna é alterada
		/// </summary>
		public event EventHandler<EventArgs> PartialQtyChanged;

		/// <summary>
		/// Disparado quanto o controle deCompra Negociado é alterado
		/// </summary>
		public event EventHandler<EventArgs> BuyCoefChanged;

		/// <summary>
		/// Disparado quanto o controle deVenda Negociado é alterado
		/// </summary>
		public event EventHandler<EventArgs> SellCoefChanged;

		#endregion

		#region Propriedades

		[DefaultValue(true)]
		[Category("Columns")]
		public bool SymbolsEnabled
		{
			// Row 0 stands for all rows when reading. The setter also shows each remove button
			// only when symbols are enabled and RemoveLegVisible is set; UpdateNumLegs later
			// applies its own rule for the last row.
			get { return _legControls.Count == 0 ? true : _legControls[0].cmbSymbol.Enabled; }
			set 
			{ 
				foreach (LegControls leg in _legControls)
				{
					leg.cmbSymbol.Enabled = value;
					leg.rbtBuy.Enabled = value;
					leg.rbtSell.Enabled = value;
					leg.btnRemoveLeg.Visible = value && this.RemoveLegVisible;
				}
			}
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool SymbolsVisible
		{
			get { return GetColumnVisible((int)Column.Symbol); }
			set
			{
				// SetColumnVisible runs only on a real change, because it resets the column style
				// and walks every table control.
				if (SymbolsVisible != value)
				{
					SetColumnVisible((int)Column.Symbol, value);
				}
			}
		}
		
		[DefaultValue(true)]
		[Category("Columns")]
		public bool OrderSideVisible
		{
			get { return GetColumnVisible((int)Column.BuySell); }
			set
			{
				if (OrderSideVisible != value)
				{
					SetColumnVisible((int)Column.BuySell, value);
				}
			}
		}

		[Category("Columns")]
		public string OrderSideTitle
		{
			get { return lblOrderSide.Text; }
			set
			{
				// Each row sizes its side buttons from this title's width, so every row is
				// restyled after the text changes.
				lblOrderSide.Text = value;
				foreach (LegControls leg in Legs)
				{
					leg.UpdateBuySellState();
				}
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool QtyMultVisible
		{
			get { return GetColumnVisible((int)Column.QtyMult); }
			set
			{
				SetColumnVisible((int)Column.QtyMult, value);
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool QtyEmptyOrZeroAllowed
		{
			get { return _qtyEmptyOrZeroAllowed; }
			set
			{
				_qtyEmptyOrZeroAllowed = value;
			}
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool QtyRoundLotAlert
		{
			get { return (_qtyValidationOptions & OrderFormUtils.ValidationOptions.RoundLot) != 0; }
			set 
			{
				// Only rows that InitLeg configures after this change use the new flag.
				if(value) _qtyValidationOptions |= OrderFormUtils.ValidationOptions.RoundLot;
				else _qtyValidationOptions &= ~OrderFormUtils.ValidationOptions.RoundLot;
			}
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool PriceVisible
		{
			get { return GetColumnVisible((int)Column.Price); }
			set
			{
				SetColumnVisible((int)Column.Price, value);
			}
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool PriceEnabled
		{
			// Row 0 stands for all rows; the setter writes every row.
			get { return _legControls.Count == 0 ? true : _legControls[0].nudPrice.Enabled; }
			set
			{
				foreach (LegControls leg in _legControls)
				{
					leg.nudPrice.Enabled = value;
				}
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool PriceEmptyAllowed
		{
			get { return _allowEmptyPrice; }
			set
			{
				_allowEmptyPrice = value;
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool WorkDaysVisible
		{
			get { return GetColumnVisible((int)Column.WorkDays); }
			set
			{
				if (WorkDaysVisible == value) return;
				SetColumnVisible((int)Column.WorkDays, value);
				// Showing the column recomputes automatic work days for both columns, skipping any
				// column in manual mode. Hiding it recomputes nothing.
				if(value) UpdateAllWorkDaysControls();
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool WorkDays2Visible
		{
			get { return GetColumnVisible((int)Column.WorkDays2); }
			set
			{
				if (WorkDays2Visible == value) return;
				SetColumnVisible((int)Column.WorkDays2, value);
			}
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool ManualWorkDays
		{
			// Backed by the header check box, so setting it fires chkWorkDays_CheckedChanged,
			// which recomputes automatic values when manual mode is turned off.
			get { return chkWorkDays.Checked; }
			set { chkWorkDays.Checked = value; }
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool ManualWorkDays2
		{
			get { return chkWorkDays2.Checked; }
			set { chkWorkDays2.Checked = value; }
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool RatesVisible
		{
			get { return GetColumnVisible((int)Column.Rates); }
			set
			{
				SetColumnVisible((int)Column.Rates, value);
			}
		}

		[Category("Columns")]
		public bool JumpQtyVisible
		{
			get { return GetColumnVisible((int)Column.JumpQtys); }
			set
			{
				SetColumnVisible((int)Column.JumpQtys, value);
			}
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool MissLegQtysVisible
		{
			get { return GetColumnVisible((int)Column.MissLegQtys); }
			set
			{
				SetColumnVisible((int)Column.MissLegQtys, value);
			}
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool QtyVisible
		{
			get { return GetColumnVisible((int)Column.Qty); }
			set
			{
				if (QtyVisible == value) return;
				SetColumnVisible((int)Column.Qty, value);
			}
		}

		[DefaultValue(true)]
		[Category("Columns")]
		public bool FinancialLimVisible
		{
			get { return GetColumnVisible((int)Column.FinancialLim); }
			set
			{
				SetColumnVisible((int)Column.FinancialLim, value);
			}
		}

		[Category("Columns")]
		public bool BookDepthVisible
		{
			get { return GetColumnVisible((int)Column.BookDepth); }
			set
			{
				if (BookDepthVisible == value) return;
				SetColumnVisible((int)Column.BookDepth, value);
			}
		}

		[Category("Columns")]
		public bool BookDepthEnabled
		{
			get { return _legControls[0].cmbBookDepth.Enabled; }
			set
			{
				for (int i = 0; i < _legControls.Count; ++i)
				{
					_legControls[i].cmbBookDepth.Enabled = value;
				}
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool PartialQtyVisible
		{
			get { return GetColumnVisible((int)Column.PartialQty); }
			set
			{
				if (PartialQtyVisible == value) return;
				SetColumnVisible((int)Column.PartialQty, value);
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool BuyCoefVisible
		{
			get { return GetColumnVisible((int)Column.BuyCoef); }
			set
			{
				if (BuyCoefVisible == value) return;
				SetColumnVisible((int)Column.BuyCoef, value);
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool SellCoefVisible
		{
			get { return GetColumnVisible((int)Column.SellCoef); }
			set
			{
				if (SellCoefVisible == value) return;
				SetColumnVisible((int)Column.SellCoef, value);
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool MissLegPartialVisible
		{
			get { return GetColumnVisible((int)Column.MissLegPartial); }
			set
			{
				if (MissLegPartialVisible == value) return;
				SetColumnVisible((int)Column.MissLegPartial, value);
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool MinParticipationVisible
		{
			get { return GetColumnVisible((int)Column.MinParticipation); }
			set
			{
				if (MinParticipationVisible == value) return;
				SetColumnVisible((int)Column.MinParticipation, value);
			}
		}

		[DefaultValue(false)]
		[Category("Columns")]
		public bool MaxParticipationVisible
		{
			get { return GetColumnVisible((int)Column.MaxParticipation); }
			set
			{
				if (MaxParticipationVisible != value)
				{
					SetColumnVisible((int)Column.MaxParticipation, value);
				}
			}
		}

		[Category("Columns")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int BookDepthDefault
		{
			get { return _bookDepthDefault; }
			set { _bookDepthDefault = value; }
		}

		[Category("Columns")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int JumpQtyDefault
		{
			get { return _jumpQtyDefault; }
			set { _jumpQtyDefault = value; }
		}

		public bool BtnRemovedPressed
		{
			get { return _btnRemoveRowPressed; }
			set { _btnRemoveRowPressed = value; }
		}

		public int RemovedRowIndex { get { return _removedRowIndex; } }

		/// <summary>
		/// Only stored here. Buttons follow the new value the next time UpdateNumLegs,
		/// UpdateLastLeg or SetLineNull runs for their row.
		/// </summary>
		public bool RemoveLegVisible
		{
			get { return _removeLegVisible; }
			set { _removeLegVisible = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ICollection<string> Symbols
		{
			// Collects the trimmed, non-empty symbol texts of the effective legs. A blank row in
			// the middle is skipped, so the result can be shorter than NumEffectiveLegs and its
			// indexes need not match leg indexes.
			get 
			{
				int numLegs = NumEffectiveLegs;
				var rtn = new List<string>(numLegs);
				for(int i = 0; i < numLegs; ++i)
				{
					string symbol = Legs[i].cmbSymbol.Text.Trim();
					if (!string.IsNullOrEmpty(symbol))
					{
						rtn.Add(symbol);
					}
				}
				return rtn;
			}
			// Grows the table first so that every value has a row, then writes the symbols in
			// order. Rows beyond the list keep their symbols, and the table never shrinks here.
			set 
			{
				if (value == null) return;
				if(NumLegs < value.Count) NumLegs = value.Count;
				SymbolsEnumerable = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IEnumerable<string> SymbolsEnumerable
		{
			get
			{
				int numLegs = NumEffectiveLegs;
				var rtn = new List<string>(numLegs);
				for (int i = 0; i < numLegs; ++i)
				{
					string symbol = Legs[i].cmbSymbol.Text.Trim();
					if (!string.IsNullOrEmpty(symbol))
					{
						rtn.Add(symbol);
					}
				}
				return rtn;
			}
			set
			{
				if (value == null) return;
				int i = 0;
				// The sequence length isn't known in advance, so rows are added one at a time.
				// Writing a symbol fires cmbSymbol_TextChanged, which may itself append a trailing
				// row; the size check then finds the row already there.
				foreach(var val in value)
				{
					if (NumLegs <= i) NumLegs = i + 1;
					Legs[i].cmbSymbol.Text = val;
					i++;
				}
			}
		}

		/// <summary>
		/// Unlike Symbols, this keeps one entry per effective leg, blank rows included, so index i
		/// matches leg i.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<SymbolType> SymbolTypes
		{
			get
			{
				int numLegs = NumEffectiveLegs;
				var rtn = new List<SymbolType>(numLegs);
				for (int i = 0; i < numLegs; ++i)
				{
					rtn.Add(Legs[i].cmbSymbol.SymbolType);
				}
				return rtn;
			}
			set 
			{
				if (value == null) return;
				if (NumLegs < value.Count) NumLegs = value.Count;
				for (int i = 0; i < value.Count; ++i)
				{
					Legs[i].cmbSymbol.SymbolType = value[i];
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxHeight
		{
			get { return _maxHeight; }
			set { _maxHeight = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int MaxLegs
		{
			get { return _maxLegs; }
			set { _maxLegs = value; }
		}

		public bool HasBookDepth0
		{
			get { return _hasBookDepth0; }
			set { _hasBookDepth0 = value; }
		}

		[DefaultValue(false)]
		public bool AllowNegativeQty
		{
			get { return _allowNegativeQty; }
			set { _allowNegativeQty = value; }
		}

		[DefaultValue(false)]
		public bool AllowNegativeMaxParticipation
		{
			get { return _allowNegativeMaxParticipation; }
			set { _allowNegativeMaxParticipation = value; }
		}

		public int MaxBookDepth
		{
			get { return _maxBookDepth; }
			set { _maxBookDepth = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AutoKeyboardNavigator Navigator
		{
			// Registers the first row's controls only. NumLegs registers each row it adds while a
			// navigator is set; rows added before the assignment are not registered by this
			// setter.
			get { return _navigator; }
			set
			{
				_navigator = value;
				_navigator.AddControl(cmbSymbol);
				_navigator.AddControl(flpBuySell);
				_navigator.AddControl(rbtBuy);
				_navigator.AddControl(rbtSell);
				_navigator.AddControl(nudQty);
				_navigator.AddControl(nudFinancialLim);
				_navigator.AddControl(nudJumpQty);
				_navigator.AddControl(nudMissLegPartial);
				_navigator.AddControl(nudMaxParticipation);
				_navigator.AddControl(nudMinParticipation);
				_navigator.AddControl(nudMissLegQty);
				_navigator.AddControl(nudPrice);
				_navigator.AddControl(nudWorkDays);
				_navigator.AddControl(nudPartialQty);
				_navigator.AddControl(nudBuyCoef);
				_navigator.AddControl(nudSellCoef);
				_navigator.AddControl(btnRemoveLeg);
				_navigator.AddControl(cmbBookDepth);
			}
		}

		/// <summary>
		/// The live list, not a copy: it is in row order and changes while NumLegs runs.
		/// </summary>
		public IList<LegControls> Legs { get { return _legControls; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IEnumerable<LegControls> EffectiveLegs
		{
			// NumEffectiveLegs is evaluated when the property is read, while the legs themselves
			// are taken from the live list during enumeration.
			get { return _legControls.Take(NumEffectiveLegs); }
		}

		public bool AutomaticExtraLeg
		{
			get { return _automaticExtraLeg; }
			// Turning it off drops the trailing row at once if it is blank and more than one row
			// exists. Turning it on adds a blank row if the last row already holds data. In both
			// cases UpdateLastLeg then refreshes the last row's placeholder state and remove
			// button.
			set
			{
				_automaticExtraLeg = value;
				if (!value)
				{
					// Pode excluí-la agora mesmo
					if (_legControls.Count > 0)
					{
						var leg = _legControls[_legControls.Count - 1];
						if (!leg.HasData() && NumLegs > 1)
						{
							Log.Trace("UcSymbolList decreasing NumLegs, last leg has no data: {0}", leg);
							--NumLegs;
						}
					}
				}
				else
				{
					// Deve tentar criar uma linha, se a última tiver dados
					var leaving = _legControls[_legControls.Count - 1];
					if (leaving.HasData())
					{
						Log.Trace("UcSymbolList increasing NumLegs, last leg has data: {0}", leaving);
						++NumLegs;                        
					}
				}  
				UpdateLastLeg();
			}
		}

		public bool ScrollDownOnNewLine
		{
			get { return _scrollDownOnNewLine; }
			set { _scrollDownOnNewLine = value; }
		}

		/// <summary>
		/// Informa se cria o comportamento de procurar o ativo na base
		/// quando o usuário perde o foco. Isso precisa ser ativo, caso contrario
		/// nada será mostrado no controle do ativo.
		/// </summary>
		public bool FillSymbols
		{
			get { return _fillSymbols; }
			set { _fillSymbols = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int NumLegs
		{
			// Counts every row, including the blank trailing row; NumEffectiveLegs leaves that row
			// out.
			get { return _legControls.Count; }
			set
			{
				// Layout of the control and the table is suspended while rows change and resumed
				// afterwards. NumLegsChanged is raised after every set, even one that leaves the
				// count as it was.
				SuspendLayout();
				tlp.SuspendLayout();
				using (_selfUpdate.CreateLock())
				{
					// Shrinking works on table rows, not on leg objects. Row 0 holds the column
					// titles, so a control in table row r belongs to leg r - 1. Example: value 3
					// removes every control in rows 4 and up and leaves RowCount at 4. The dropped
					// legs' errors leave the ticket's validator first, and their controls are disposed
					// (Mono keeps blinking a merely removed control's error icon, and aborts the
					// program when the icon's form is gone).
					if (value < _legControls.Count) // Tirar Linhas
					{
						int newLegCount = value;
						for (int i = value; i < _legControls.Count; ++i) _legControls[i].Reset(_utils.ErrorValidator);
						// Controls are collected first and disposed afterwards, because disposing
						// a control removes it from tlp.Controls and would disturb the loop over
						// that collection.
						var removeCtrls = new List<Control>();
						foreach (Control ctrl in this.tlp.Controls)
						{
							var cellPos = this.tlp.GetCellPosition(ctrl);
							if (cellPos.Row - 1 >= newLegCount) removeCtrls.Add(ctrl);
						}
						foreach (Control removed in removeCtrls)
						{
							removed.Dispose();
						}
						this.tlp.RowCount = value + 1;
						while (_legControls.Count > value) _legControls.RemoveAt(_legControls.Count - 1);
					}
					// Adds one row per pass, setting RowCount to the new leg count plus the title
					// row. Growing from 2 legs, the first pass sets RowCount to 4 and builds leg
					// index 2 in table row 3.
					while (value > _legControls.Count)
					{
						// Acrescentar Linhas
						this.tlp.RowCount = _legControls.Count + 2;
						var rowStyle = new RowStyle(SizeType.AutoSize);
						// Shrinking lowers RowCount but leaves RowStyles in place, so a style may
						// already exist for this row; it is then replaced rather than appended.
						if (this.tlp.RowStyles.Count < this.tlp.RowCount)
						{
							this.tlp.RowStyles.Add(rowStyle);
						}
						else
						{
							this.tlp.RowStyles[this.tlp.RowCount - 1] = rowStyle;
						}

						// Every row after the first gets new controls; only their appearance comes
						// from row 0, through the CopyLegControl calls below.
						LegControls leg = new LegControls();
						leg.lblId = new Label();
						leg.cmbSymbol = new CmbSymbolWithType();
						leg.ExternalSymbol = new CmbSymbolWithType();
						leg.flpBuySell = new FlowLayoutPanel();
						leg.rbtBuy = new RadioButton();
						leg.rbtSell = new RadioButton();
						leg.nudQty = new NumericUpDown();
						leg.nudFinancialLim = new NumericUpDown();
						leg.cmbBookDepth = new ComboBox();
						leg.nudPrice = new NumericUpDown();
						leg.nudWorkDays = new NumericUpDown();
						leg.nudWorkDays2 = new NumericUpDown();
						leg.nudMaxParticipation = new NumericUpDown();
						leg.nudMissLegQty = new NumericUpDown();
						leg.nudJumpQty = new NumericUpDown();
						leg.nudMinParticipation = new NumericUpDown();
						leg.nudMissLegPartial = new NumericUpDown();
						leg.nudPartialQty = new NumericUpDown();
						leg.nudBuyCoef = new NumericUpDown();
						leg.nudSellCoef = new NumericUpDown();
						leg.txtQtyMult = new TextBox();
						leg.flpRates = new FlowLayoutPanel();
						leg.txtRate = new TextBox();
						leg.btnRemoveLeg = new Button();
						leg.Parent = this;
						leg.nudQty.Text = QTY_NULL;
						leg.flpBuySell.Controls.Add(leg.rbtBuy);
						leg.flpBuySell.Controls.Add(leg.rbtSell);
						leg.flpRates.Controls.Add(leg.txtRate);
						// Faz com que todas as linhas seguintes também sejam atualizadas
						// para que as colunas continuem alinhadas
						leg.AddTo(this.tlp, _legControls.Count);
						// iLeg is the one-based number used for the Id label and appended to
						// control names. InitLeg later overwrites Index with the zero-based
						// position.
						int iLeg = _legControls.Count + 1;
						leg.Index = iLeg;
						// Visibility comes from the column flags, not from row 0's controls, so
						// new rows keep hidden columns hidden.
						UpdateLegVisibility(leg);
						// Handlers are attached before any value is copied in, so the copies below
						// fire them; the self-update lock held here makes most of them return at
						// once.
						AssignEvents(leg);

						// Copia os valores da linha do Id 1
						var leg1 = _legControls[0];
						CopyLegControl(leg1.lblId, leg.lblId, iLeg);
						CopyLegControl(leg1.cmbSymbol, leg.cmbSymbol, iLeg);
						CopyLegControl(leg1.flpBuySell, leg.flpBuySell, iLeg);
						CopyLegControl(leg1.nudQty, leg.nudQty, iLeg);
						CopyLegControl(leg1.nudFinancialLim, leg.nudFinancialLim, iLeg);
						CopyLegControl(leg1.nudPrice, leg.nudPrice, iLeg);
						CopyLegControl(leg1.nudWorkDays, leg.nudWorkDays, iLeg);
						// The second work days box takes its bounds and look from row 0's first
						// work days box.
						CopyLegControl(leg1.nudWorkDays, leg.nudWorkDays2, iLeg);
						CopyLegControl(leg1.nudJumpQty, leg.nudJumpQty, iLeg);
						CopyLegControl(leg1.nudMissLegPartial, leg.nudMissLegPartial, iLeg);
						CopyLegControl(leg1.nudMinParticipation, leg.nudMinParticipation, iLeg);
						CopyLegControl(leg1.nudMaxParticipation, leg.nudMaxParticipation, iLeg);
						CopyLegControl(leg1.nudMissLegQty, leg.nudMissLegQty, iLeg);
						CopyLegControl(leg1.cmbBookDepth, leg.cmbBookDepth, iLeg);
						CopyLegControl(leg1.nudPartialQty, leg.nudPartialQty, iLeg);
						CopyLegControl(leg1.nudBuyCoef, leg.nudBuyCoef, iLeg);
						CopyLegControl(leg1.nudSellCoef, leg.nudSellCoef, iLeg);
						CopyLegControl(leg1.btnRemoveLeg, leg.btnRemoveLeg, iLeg);
						// The new row's external symbol box shares row 0's Tag object and text,
						// though it remains a separate control.
						if (leg1.ExternalSymbol != null)
							CopyLegControlWithTag(leg1.ExternalSymbol, leg.ExternalSymbol, iLeg);
						CopyLegControl(leg1.flpBuySell, leg.flpBuySell, iLeg);
						CopyLegControl(leg1.rbtBuy, leg.rbtBuy, iLeg);
						CopyLegControl(leg1.rbtSell, leg.rbtSell, iLeg);
						CopyLegControl(leg1.flpRates, leg.flpRates, iLeg);
						CopyLegControl(leg1.txtRate, leg.txtRate, iLeg);
						CopyLegControl(leg1.txtQtyMult, leg.txtQtyMult, iLeg);
						// The label gets the plain one-based number; RefreshLegId may later
						// replace it with a list of legs that use this one as their underlying.
						leg.lblId.Text = iLeg.ToString();
						// UpdateLegVisibility does not handle book depth, so its visibility is set
						// here.
						leg.cmbBookDepth.Visible = this.BookDepthVisible;
						leg.nudJumpQty.Value = this.JumpQtyDefault;

						// Before Init there is no _utils and the row stays unconfigured; Init
						// later configures every row present at that time.
						if (_utils != null)
						{
							leg.InitLeg(_legControls.Count, _utils, _onlineHelp, this,
								_fillSymbols, _hasBookDepth0, _maxBookDepth, _qtyValidationOptions);
						}

						// The new row's controls are registered. When the third row is being
						// added, the second row's controls are registered as well.
						if(_navigator != null) // caso exista o navigator
						{
							if (_legControls.Count == 2) // adiciona o controle da primeira linha
							{
								var leg0 = _legControls[1];
								_navigator.AddControl(leg0.cmbSymbol);
								_navigator.AddControl(leg0.flpBuySell);
								_navigator.AddControl(leg0.rbtBuy);
								_navigator.AddControl(leg0.rbtSell);
								_navigator.AddControl(leg0.nudQty);
								_navigator.AddControl(leg0.nudFinancialLim);
								_navigator.AddControl(leg0.nudPrice);
								_navigator.AddControl(leg0.nudWorkDays);
								_navigator.AddControl(leg0.nudWorkDays2);
								_navigator.AddControl(leg0.nudJumpQty);
								_navigator.AddControl(leg0.nudMissLegQty);
								_navigator.AddControl(leg0.nudMissLegPartial);
								_navigator.AddControl(leg0.nudMinParticipation);
								_navigator.AddControl(leg0.nudMaxParticipation);
								_navigator.AddControl(leg0.cmbBookDepth);
								_navigator.AddControl(leg0.nudPartialQty);
								_navigator.AddControl(leg0.nudBuyCoef);
								_navigator.AddControl(leg0.nudSellCoef);
								_navigator.AddControl(leg0.btnRemoveLeg);
								_navigator.AddControl(leg0.txtRate);
								_navigator.AddControl(leg0.txtQtyMult);
							}
							_navigator.AddControl(leg.cmbSymbol);
							_navigator.AddControl(leg.flpBuySell);
							_navigator.AddControl(leg.rbtBuy);
							_navigator.AddControl(leg.rbtSell);
							_navigator.AddControl(leg.nudQty);
							_navigator.AddControl(leg.nudFinancialLim);
							_navigator.AddControl(leg.nudPrice);
							_navigator.AddControl(leg.nudWorkDays);
							_navigator.AddControl(leg.nudWorkDays2);
							_navigator.AddControl(leg.nudJumpQty);
							_navigator.AddControl(leg.nudMissLegQty);
							_navigator.AddControl(leg.nudMissLegPartial);
							_navigator.AddControl(leg.nudMinParticipation);
							_navigator.AddControl(leg.nudMaxParticipation);
							_navigator.AddControl(leg.cmbBookDepth);
							_navigator.AddControl(leg.nudPartialQty);
							_navigator.AddControl(leg.nudBuyCoef);
							_navigator.AddControl(leg.nudSellCoef);
							_navigator.AddControl(leg.btnRemoveLeg);
							_navigator.AddControl(leg.txtRate);
							_navigator.AddControl(leg.txtQtyMult);
						}
						// Ajusta as imagens do novo controle para serem cinzas
						leg.rbtBuy.Image = _grayBuyIcon;
						leg.rbtSell.Image = _graySellIcon;
						// Runs after the icons are set, so the new row shows the Buy caption and
						// the tint of an empty row.
						leg.UpdateBuySellState();
						// Of the stored custom helps, only Price is applied to new rows.
						if (_onlineHelp != null)
						{
							foreach (var kv in _customHelps)
							{
								Column column = kv.Key;
								switch (column)
								{
								case Column.Price:
									_onlineHelp.SetHelpText(leg.nudPrice, kv.Value);
									break;
								}
							}
						}

						// When AutomaticExtraLeg is off, the new row takes the symbol type of the
						// row before it. That row always exists here, so the configured default is
						// overwritten.
						SymbolType nextCtrlSymbolType; // determinar o symbol type automatico 
						if(!AutomaticExtraLeg || value < _legControls.Count - 1)
						{
							// se duplicar uma das linhas 
							// nao for a ultima
							nextCtrlSymbolType = Config.User.DefaultSymbolType;

							// pega o tipo de symbol da que foi copiada
							if(_legControls.Count > 0)
							{
								nextCtrlSymbolType = _legControls[_legControls.Count - 1].cmbSymbol.SymbolType;
							}
						}
						else
						{
							// The new row is the automatic trailing row. It takes its settings
							// from the nearest earlier row that has a symbol type or symbol text,
							// and falls back to the user's default type when none has.
							nextCtrlSymbolType = SymbolType.Unknown;
							// The backward walk stops at index 1, so row 0 is never consulted. The
							// row found gives its type, book depth, jump and missing-leg
							// quantities, and its symbol text only when DataManager does not know
							// that text.
							for (int i = _legControls.Count - 1; i > 0; --i)
							{
								var ctrl = _legControls[i];
								var ctrlSymbType = ctrl.cmbSymbol.SymbolType;
								if (ctrlSymbType != SymbolType.Unknown || ctrl.cmbSymbol.Text.Trim().Length != 0)
								{
									nextCtrlSymbolType = ctrlSymbType;

									var info = DataManager.GetInfo(ctrl.Symbol.Trim());
									if(info == null)
										leg.cmbSymbol.Text = ctrl.Symbol;

									if(ctrl.cmbBookDepth.SelectedIndex != -1)
										leg.BookDepth = ctrl.BookDepth;
                                                        
									leg.nudJumpQty.Value = ctrl.nudJumpQty.Value;
									leg.nudMissLegQty.Value = ctrl.nudMissLegQty.Value;
									break;
								}
							}
							if (nextCtrlSymbolType == SymbolType.Unknown)
							{
								nextCtrlSymbolType = Config.User.DefaultSymbolType;
							}
						}
						// The type is set before the row joins the list, so handlers that look up
						// rows through the list don't yet see it.
						leg.cmbSymbol.SymbolType = nextCtrlSymbolType;
						_legControls.Add(leg);
						// The row before the new one is no longer the trailing row, so it is set
						// back to normal and any placeholder it held is cleared.
						SetLineNull(false, _legControls.Count - 2);
					}

					if(!_selfUpdate.Locked) UpdateLastLeg();
				}
				
				this.tlp.ResumeLayout();
				this.ResumeLayout();
				tlp.Refresh();
				// Copied to a local so that a subscriber removed between the check and the call
				// cannot cause a null call.
				var deleg = NumLegsChanged;
				if(deleg != null) deleg(this);
			}
		}

		[DefaultValue(2)]
		public int MinNumLegs
		{
			get { return _minNumLegs; }
			set { _minNumLegs = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int NumEffectiveLegs
		{
			// With AutomaticExtraLeg on, the last row counts only when it has data. For example, 4
			// rows with a blank last row give 3; checking a side in that row gives 4.
			get 
			{
				if (!AutomaticExtraLeg) return NumLegs;
				if(_legControls.Count == 0) return 0;
				return _legControls[_legControls.Count - 1].HasData() ? NumLegs : NumLegs - 1;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal BoolLock SelfUpdate
		{
			get { return _selfUpdate; }
			set { _selfUpdate = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Validator.Compare PriceValidatorCompare
		{
			get { return _priceValidatorCompareToZero; }
			set { _priceValidatorCompareToZero = value; }
		}

		internal ICollection<KeyValuePair<Column, UcOnlineHelp.HelpText>> CustomHelps
		{
			get { return _customHelps; }
		}

		#endregion

		#region Métodos

		/// <summary>
		/// Requires Init, since it uses _utils. Every current row is pointed at the same outside
		/// box; rows added later get their own new box carrying row 0's tag and text.
		/// </summary>
		public void ConfigurePartialQty(ComboBox symbol)
		{
			foreach (var leg in Legs)
			{
				leg.ExternalSymbol = symbol;
				_utils.ConfigureProportionalQtyCtrl(leg.nudPartialQty, (ComboBox)leg.ExternalSymbol,
					OrderFormUtils.ValidationOptions.DoNotAllowExternalMultiple |
					OrderFormUtils.ValidationOptions.RoundLot |
					OrderFormUtils.ValidationOptions.QtyConfig | 
					OrderFormUtils.ValidationOptions.Limited);
			}
		}

		/// <summary>
		/// Null removes the stored override and is passed on to the label unchanged. A stored title
		/// survives Init because InitControlNames skips that column.
		/// </summary>
		internal void SetCustomColumnTitle(Column column, string title)
		{
			if(title == null) _customTitles.Remove(column);
			else _customTitles[column] = title;
			var lblTitle = GetTitleLabel(column);
			if (lblTitle != null)
				lblTitle.Text = title;
		}

		/// <summary>
		/// Does nothing before Init, because _onlineHelp is null until then, and in that case the
		/// override is not stored either. A stored override is what GetColumnHelp returns first.
		/// </summary>
		internal void SetCustomColumnHelp(Column column, UcOnlineHelp.HelpText help)
		{
			if (_onlineHelp == null) return;
			
			// Mantem em memória para que novas linhas recebam o texto correto
			if (help == null) _customHelps.Remove(column);
			else _customHelps[column] = help;

			var lblTitle = GetTitleLabel(column);
			if (lblTitle != null)
				_onlineHelp.SetHelpText(lblTitle, help);

			// Applied to every row's value control. For a column GetValueControl does not map,
			// each row logs an error and SetHelpText receives null.
			for (int i = 0; i < _legControls.Count; ++i)
			{
				LegControls leg = _legControls[i];
				var valCtrl = leg.GetValueControl(column);
				_onlineHelp.SetHelpText(valCtrl, help);
			}

		}
		
		/// <summary>
		/// A stored override wins. Otherwise the listed columns get built-in help titled from the
		/// current header text, and any other column (FinancialLim, Rates, WorkDays and the rest)
		/// gets null.
		/// </summary>
		internal UcOnlineHelp.HelpText GetColumnHelp(Column column)
		{
			UcOnlineHelp.HelpText help;
			if (_customHelps.TryGetValue(column, out help)) return help;
			switch (column)
			{
			case Column.Id:
				return new UcOnlineHelp.HelpText("Número da perna", "Núnero desta perna.");
			case Column.Symbol:
				return new UcOnlineHelp.HelpText(lblSymbol.Text, "O código do ativo que será comprado ou vendido nesta perna.",
					OnlineHelpTexts.Mandatory);
			case Column.BuySell:
				return new UcOnlineHelp.HelpText(lblOrderSide.Text, "Indica se esta é uma perna de compra ou venda.",
					OnlineHelpTexts.Mandatory);
			case Column.Qty:
				return new UcOnlineHelp.HelpText(lblQty.Text, Properties.Resources.QuantityHelp, OnlineHelpTexts.Mandatory);
			case Column.QtyMult:
				return new UcOnlineHelp.HelpText(lblQtyMult.Text, Properties.Resources.QtyMultLegHelp, OnlineHelpTexts.Mandatory);
			case Column.Price:
				return new UcOnlineHelp.HelpText(lblPrice.Text, Properties.Resources.PriceLimitHelp, OnlineHelpTexts.Optional);
			case Column.MaxParticipation:
				return new UcOnlineHelp.HelpText(lblMaxPart.Text, Properties.Resources.MaxVolumeParticipationHelp, OnlineHelpTexts.Optional);
			case Column.JumpQtys:
				return new UcOnlineHelp.HelpText(lblJumpQty.Text, Properties.Resources.JumpQtyHelp, OnlineHelpTexts.Optional);
			case Column.MissLegQtys:
				UcOnlineHelp.HelpText missLegHelp = new UcOnlineHelp.HelpText(OnlineHelpTexts.MissLegQty);
				missLegHelp.Title = lblMissLegQty.Text;
				return missLegHelp;
			case Column.RemoveLeg:
				return new UcOnlineHelp.HelpText("Remover perna", "Remove esta perna da listagem");
			case Column.BookDepth:
				return new UcOnlineHelp.HelpText(lblBookDepth.Text,
					"Define a profundidade de book a ser usada na perna de compra "
					+ "quando a apregoação está habilitada. "
					+ "Uma profundidade igual a zero coloca ordens sem apregoar, sempre "
					+ "com o objetivo de tomar uma ordem existente no book."
					+ "-1 define que esta perna será executada após a execução das demais pernas,"
					+ "1 define que o robô apregoará nesta perna.",
					OnlineHelpTexts.Mandatory);
			}
			return null;
		}

		internal string GetColumnTitle(Column column)
		{
			var lblTitle = GetTitleLabel(column);
			if (lblTitle != null) return lblTitle.Text;
			return null;
		}

		/// <summary>
		/// Every column has a label except RemoveLeg, which logs and returns null. Id maps to the
		/// first row's Id label rather than to a header.
		/// </summary>
		private Label GetTitleLabel(Column column)
		{
			switch (column)
			{
			case Column.Id:
				return lblId;
			case Column.Symbol:
				return lblSymbol;
			case Column.BookDepth:
				return lblBookDepth;
			case Column.BuySell:
				return lblOrderSide;
			case Column.FinancialLim:
				return lblFinancialLim;
			case Column.JumpQtys:
				return lblJumpQty;
			case Column.MissLegQtys:
				return lblMissLegQty;
			case Column.Qty:
				return lblQty;
			case Column.QtyMult:
				return lblQtyMult;
			case Column.Rates:
				return lblRates;
			case Column.WorkDays:
				return lblWorkDays;
			case Column.WorkDays2:
				return lblWorkDays2;
			case Column.MissLegPartial:
				return lblMissLegPartial;
			case Column.MinParticipation:
				return lblMinPart;
			case Column.MaxParticipation:
				return lblMaxPart;
			case Column.PartialQty:
				return lblPartialQty;
			case Column.BuyCoef:
				return lblBuyCoef;
			case Column.SellCoef:
				return lblSellCoef;
			case Column.Price:
				return lblPrice;
			default:
				Log.Error("Can't retrieve Title Label for Column '{0}'", column);
				return null;
			}
		}

		/// <summary>
		/// Must run before the control is used, since most handlers dereference _utils. It attaches
		/// the first row's handlers (NumLegs attaches each row's it adds), so a second call makes
		/// the first row's run twice. Like NumLegs, it sets the rows up under the self-update lock:
		/// their handlers run before InitLeg gives the price box its SymbolData tag.
		/// </summary>
		internal void Init(OrderFormUtils utils, UcOnlineHelp onlineHelp)
		{
			_utils = utils;
			_onlineHelp = onlineHelp;
			// Header texts are set before help is built, because GetColumnHelp titles its entries
			// from those texts.
			InitControlNames();
			InitOnlineHelp();
			UpdateWorkDaysAppearance();
			UpdateWorkDays2Appearance();
			onlineHelp.SetRelatedControl(lblSymbol, cmbSymbol);
			onlineHelp.SetRelatedControl(lblQty, nudQty);
			AssignEvents(_legControls[0]);

			using (_selfUpdate.CreateLock())
				for (int i = 0; i < _legControls.Count; ++i)
				{
					_legControls[i].InitLeg(i, utils, onlineHelp, this,
						_fillSymbols, _hasBookDepth0, _maxBookDepth, _qtyValidationOptions);
				}
		}

		public void UpdateSize()
		{
			_updateSize.Signal();
		}

		/// <summary>
		/// Validates every NumUpDown control. NumUpDown does validation
		/// on every keypress, not on lost focus.
		/// </summary>
		public void ValidateControls()
		{
			var fakeArgs = new CancelEventArgs(); // Validations don't use it.
			int numLegs = NumEffectiveLegs;
			for (int i = 0; i < numLegs; ++i)
			{
				var leg = _legControls[i];
				nudQty_Validating(leg.nudQty, fakeArgs);
				nudFinancialLim_Validating(leg.nudFinancialLim, fakeArgs);
				// Only price checks its column's visibility here. The quantity and cash handlers
				// return on their own when their box is hidden or disabled.
				if (PriceVisible) nudPrice_Validating(leg.nudPrice, fakeArgs);
			}
		}

		/// <summary>
		/// Requires Init; it queues a symbol list refresh for every row, the trailing row included.
		/// </summary>
		public void ScheduleUpdateSymbols()
		{
			for (int i = 0; i < _legControls.Count; ++i)
			{
				_utils.ScheduleUpdateSymbols(_legControls[i].cmbSymbol);
			}
		}

		/// <summary>
		/// Opens the import dialog for directional rows with symbol and quantity columns plus the
		/// visible side, price and maximum participation columns, then writes the accepted rows
		/// into legs. With autoPaste the clipboard is parsed first, and finding no text or failing
		/// to paste returns true without showing the dialog. False means only that the dialog was
		/// not accepted.
		/// </summary>
		public bool ShowPasteDialog(bool autoPaste)
		{
			FrmImport fImport = new FrmImport(_utils.Context);
			fImport.Execute = false;
			fImport.LoadPreferences = false;
			fImport.SetEnabledOrderTypes(new FrmImport.OrderType[] { FrmImport.OrderType.Directional });
			fImport.RenameOrderType(FrmImport.OrderType.Directional, "Preenchimento de Multileg");
			fImport.CurrentOrderType = FrmImport.OrderType.Directional;

			// Diz quais colunas são visíveis
			List<FrmImport.ColumnAndIndex> cols = new List<FrmImport.ColumnAndIndex>();
			cols.Add(new FrmImport.ColumnAndIndex(FrmImport.Columns.Symbol, 0));
			if (OrderSideVisible)
				cols.Add(new FrmImport.ColumnAndIndex(FrmImport.Columns.Side, 0));
			cols.Add(new FrmImport.ColumnAndIndex(FrmImport.Columns.OrderQty, 0));
			var priceColIndex = new FrmImport.ColumnAndIndex(FrmImport.Columns.PriceLimit, 0);
			bool priceVisible = PriceVisible;
			if (priceVisible)
			{
				cols.Add(priceColIndex);
			}
			fImport.SetColumnText(new FrmImport.ColumnAndIndex(
				FrmImport.Columns.OrderQty, 0), this.lblQty.Text);
			if (MaxParticipationVisible)
			{
				FrmImport.ColumnAndIndex maxColIndex = new FrmImport.ColumnAndIndex(FrmImport.Columns.MaxVolumeParticipation, 0);
				fImport.SetColumnText(maxColIndex, this.lblMaxPart.Text);
				cols.Add(maxColIndex);
			}
			fImport.SetEnabledAndVisibleColumns(cols);

			// caso seja janela da colagem
			// é verificado se existem campos que 
			// estão diferentes das opções existentes
			// se tiver diferentes ele joga para a primeira validação de colagem
			if (autoPaste)
			{
				string text = fImport.GetClipboardText(true);
				if (text == null)
					return true;
				int cols_, rows_;
				List<string[]> values = fImport.SplitClipboardData(text, out cols_, out rows_);

				// With price shown, a three-column clipboard is taken to have no price, so the
				// price column is left unchecked.
				if(priceVisible && cols_ == 3)
				{
					cols.Remove(priceColIndex);
				}

				fImport.SetCheckedColumns(cols);
				if (!fImport.PasteDataIntoGrid(text))
					return true;
				
			}
			else
				fImport.SetCheckedColumns(cols);

			DialogResult dr = fImport.ShowDialog(this);
			if (dr != DialogResult.OK) return false;

			DataTable newValues = fImport.ImportedValues;
			// Rows beyond the pasted count are cleared first; NumLegs below then drops every row
			// past numLegs + 1.
			for (int i = newValues.Rows.Count; i < this.NumLegs; ++i)
			{
				var leg = _legControls[i];
				leg.Reset(_utils.ErrorValidator);
			}
			int numLegs = newValues.Rows.Count;
			// More rows than MaxLegs are cut to MaxLegs after a warning; the rows beyond it are
			// ignored.
			if (newValues.Rows.Count > _maxLegs)
			{
				Form form = ControlUtils.GetTopLevelForm(this);
				MessageBox.Show(form, string.Format(Properties.Resources.TheMaxNumOfLegsForThisOperationIsX0, _maxLegs),
					FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				numLegs = _maxLegs;
			}
			using (_selfUpdate.CreateLock())
			{
				// The table is hidden behind the updating label while rows are rebuilt and filled,
				// and shown again at the end.
				tlp.Hide();
				lblUpdating.Text = Properties.Resources.Updating + "...";
				lblUpdating.Show();
				lblUpdating.Refresh();
				SuspendLayout();
				// Set under the self-update lock, so handlers fired by the writes below don't add
				// rows of their own. Pasting 5 rows gives 6 legs, the last one blank.
				NumLegs = numLegs + 1; // adiciona uma a mais
				Log.Trace("UcSymbolList increasing NumLegs, data was pasted.");
				for (int i = 0; i < numLegs; ++i)
				{
					DataRow newRow = newValues.Rows[i];
					LegControls leg = _legControls[i];
					leg.cmbSymbol.Text = (string)newRow["Symbol0"];
					var side = newRow["Side0"];
					if (side != DBNull.Value)
					{
						// Side values other than Buy and Sell leave the row without a side.
						switch ((LorraLin.Fix.Side)newRow["Side0"])
						{
						case LorraLin.Fix.Side.Buy:
							leg.rbtBuy.Checked = true;
							break;
						case LorraLin.Fix.Side.Sell:
							leg.rbtSell.Checked = true;
							break;
						}
					}
					var qty = newRow["OrderQty0"];
					if (qty != DBNull.Value)
					{
						// Pasted numbers arrive as double. A value outside the control's Minimum
						// and Maximum is held to the nearer bound, as the control does with a typed
						// one, because the Value setter throws ArgumentOutOfRangeException for it.
						leg.nudQty.Value = Math.Max(leg.nudQty.Minimum, Math.Min(leg.nudQty.Maximum, (decimal)((double)qty)));
					}
					var px = newRow["PriceLimit0"];
					if (px != DBNull.Value)
					{
						leg.nudPrice.Value = Math.Max(leg.nudPrice.Minimum, Math.Min(leg.nudPrice.Maximum, (decimal)((double)px)));
					}

					var maxPart = newRow["MaxVolumeParticipation0"];
					if (maxPart != DBNull.Value)
					{
						leg.nudMaxParticipation.Value = Math.Max(leg.nudMaxParticipation.Minimum, Math.Min(leg.nudMaxParticipation.Maximum, (decimal)((double)maxPart)));
					}
					
					// The text is rewritten from Value, so no pasted row keeps a blank quantity
					// text, which SetLineNull and IsLastLineNull would read as unset.
					leg.nudQty.Text = leg.nudQty.Value.ToString();
					SetLineNull(false, i);
					leg.UpdateBuySellState();
				}
				// Symbol and side checks run in a second pass, after every row is filled, because
				// cmbSymbol_Validating reads NumEffectiveLegs and side validation reads HasData.
				for (int i = 0; i < numLegs; ++i)
				{
					LegControls leg = _legControls[i];
					CancelEventArgs cea = new CancelEventArgs();
					cmbSymbol_Validating(leg.cmbSymbol, cea);
					rbtBuy_Validating(leg.rbtBuy, cea);
				}
				ResumeLayout();
			}
			UpdateLastLeg();
			tlp.Show();
			lblUpdating.Hide();
			return true;
		}

		/// <summary>
		/// Finds the row from the sender's Tag: either a SymbolData, or the SymbolData inside a
		/// QtyData. Any other tag throws, so only controls that InitLeg tagged can be passed in.
		/// </summary>
		public int GetLegIndex(object sender)
		{
			var ctrl = (Control)sender;
			var symbolData = ctrl.Tag as OrderFormUtils.SymbolData;
			if(symbolData == null)
			{
				var qtyData = ctrl.Tag as OrderFormUtils.QtyData;
				if(qtyData == null || qtyData.SymbolData == null)
				{
					throw new ApplicationException(
						string.Format("Can't extract SymbolData from control '{0}' of type '{1}'", 
						ctrl.Name, ctrl.GetType().FullName));
				}
				symbolData = qtyData.SymbolData;
			}
			return symbolData.Row;
		}

		/// <summary>
		/// Null when the tag names a row that is gone, for example Row 5 after the table has shrunk
		/// to 4 legs.
		/// </summary>
		public LegControls GetLeg(object sender)
		{
			int index = GetLegIndex(sender);
			if (_legControls.Count <= index) return null;
			return _legControls[index];
		}

		internal void ClearInvalidUnderlyings()
		{
			foreach(var leg in EffectiveLegs)
			{
				if (!Legs.Any(l => l == leg.UnderlyingLeg))
					leg.UnderlyingLeg = null;
			}
		}

		public void RefreshLegId(int i)
		{
			var leg = _legControls[i];
			RefreshLegId(leg, i);
		}
		
		public void RefreshLegId(LegControls leg)
		{
			int i = _legControls.IndexOf(leg);
			RefreshLegId(leg, i);
		}

		/// <summary>
		/// Shows the one-based position, unless other legs name this one as their underlying. In
		/// that case it shows an abbreviation followed by those legs' current Id texts, joined by
		/// PrintEnumerable with ",", for example legs labelled 2 and 3 pointing here.
		/// </summary>
		public void RefreshLegId(LegControls leg, int index)
		{
			List<string> underlyingLegs = new List<string>();
			foreach(var l in Legs)
			{
				if (l.UnderlyingLeg == leg)
					underlyingLegs.Add(l.lblId.Text);
			}
			if (underlyingLegs.Count == 0)
				leg.lblId.Text = (index + 1).ToString();
			else leg.lblId.Text = string.Format("{0}: {1}", Properties.Resources.UnderlyingSecurityAbrev4, 
				LorraLin.Common.Print.PrintEnumerable(underlyingLegs, "," ) );
		}

		/// <summary>
		/// Focuses the first enabled control of the first row, trying symbol, then quantity, then
		/// price, and logs when all three are disabled.
		/// </summary>
		public void FocusFirstControl()
		{
			if (Legs.Count == 0) return;

			var leg1 = Legs[0];
			if (leg1.cmbSymbol.Enabled) leg1.cmbSymbol.Focus();
			else if (leg1.nudQty.Enabled) leg1.nudQty.Focus();
			else if (leg1.nudPrice.Enabled) leg1.nudPrice.Focus();
			else Log.Error("Can't focus on UcSymbolList's 1st control, all are disabled.");
		}

		/// <summary>
		/// Fills an options calculator for the leg at legIndex from its underlying leg: both
		/// symbols, this leg's work days, the current time, side-dependent prices from the strategy
		/// value service, and this leg's rate (0 when it doesn't parse). Returns null with error
		/// set when the leg has no underlying or either symbol has no market prices.
		/// </summary>
		public OptionsCalculator GetOptionCalc(int legIndex, ref string error)
		{
			var leg = Legs[legIndex];
			if(leg.UnderlyingLeg == null)
			{
				error = string.Format("Security '{0}' has no configured underlying.", leg.Symbol);
				return null;
			}
			var strategyCalc = _utils.Context.Get<IStrategyValueRequest>();
			var optionInfo = DataManager.GetInfo(leg.Symbol);
			var rtn = new OptionsCalculator();
			rtn.OptionSymbol = leg.Symbol;
			var underlyingLeg = leg.UnderlyingLeg;
			rtn.UnderlyingSymbol = underlyingLeg.Symbol;
			rtn.WorkDaysToMaturity = (int)leg.nudWorkDays.Value;
			rtn.CurrentDateTime = _utils.Context.Get<ITimeSource>().GetCurrentDateTime();
			var stratVal = strategyCalc.GetStrategyValue(rtn.OptionSymbol);
			if (stratVal == null)
			{
				error = string.Format("Security '{0}' has no market prices.", leg.Symbol);
				return null;
			}
			rtn.OptionPrice = Utils.GetPrice(stratVal, leg.Side);
			rtn.DiscreetRate = _utils.ParseFloatOrDefault(leg.txtRate.Text, 0f);
			var stratUnderlyingVal = strategyCalc.GetStrategyValue(rtn.UnderlyingSymbol);
			if (stratUnderlyingVal == null)
			{
				error = string.Format("Underlying '{0}' has no market prices.", rtn.UnderlyingSymbol);
				return null;
			}
			var underlyingInfo = DataManager.GetInfoOrDefault(rtn.UnderlyingSymbol);
			float underlyingPrice = Utils.GetPrice(stratUnderlyingVal, underlyingLeg.Side);
			// For a continuous-cash underlying, its price is turned into a present price using the
			// underlying row's own work days and its rate converted to a continuous rate.
			if (underlyingInfo.MarketSegment == MarketSegmentEF.ContinuousCash)
			{
				float discreetRate = _utils.ParseFloatOrDefault(underlyingLeg.txtRate.Text, 0f);
				float normalizedWorkDays = OptionsCalculator.NormalizeWorkDays((int)underlyingLeg.nudWorkDays.Value);
				float contRate = OptionsCalculator.ToContinuousRate(discreetRate);
				underlyingPrice = (float)WorkDays.ConvertToPresentPrice(underlyingPrice, normalizedWorkDays, contRate);
			}
			rtn.StockPrice = underlyingPrice;
			return rtn;
		}

		/// <summary>
		/// Recomputes automatic work days for every row, the trailing row included, in each column
		/// not in manual mode. Before Init it does nothing.
		/// </summary>
		public void UpdateAllWorkDaysControls()
		{
			if (_utils == null) return;
			if (!ManualWorkDays)
			{
				foreach(var leg in _legControls)
				{
					_utils.UpdateAutoWorkDays(leg.cmbSymbol, leg.nudWorkDays);
				}
			}
			if (!ManualWorkDays2)
			{
				foreach (var leg in _legControls)
				{
					_utils.UpdateAutoWorkDays(leg.cmbSymbol, leg.nudWorkDays2);
				}
			}
		}

		#endregion

		#region Eventos dos controles

		/// <summary>
		/// Checks the side of the row that owns the sender, putting any error on that row's sell
		/// button. It skips everything when the side column is hidden; e is never read, so callers
		/// pass null.
		/// </summary>
		private void rbtBuy_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!OrderSideVisible) return;
			OrderFormUtils.SymbolData symData = (OrderFormUtils.SymbolData)((Control)sender).Tag;
			int row = symData.Row;
			var leg = _legControls[row];
			if (row == this.NumLegs - 1 && IsLastLineNull)
			{
				// Última linha pode ser null
				_utils.ErrorValidator.ValidateSuccess(leg.SideErrorControl);
				return;
			}
			var validate = SideValidate;
			if(validate != null && validate(leg.rbtBuy, leg)) return;
			
			// A missing side is an error only for a row with data, inside an enabled list, with at
			// least one side button enabled. The blank trailing row and any row a SideValidate
			// handler accepts (returns true) have already passed above.
			if (leg.rbtBuy.Checked || leg.rbtSell.Checked || !this.Enabled
				|| (!leg.rbtBuy.Enabled && !leg.rbtSell.Enabled)
				|| !leg.HasData())
			{
				_utils.ErrorValidator.ValidateSuccess(leg.SideErrorControl);
			}
			else
			{
				_utils.ErrorValidator.ValidateError(leg.SideErrorControl,
					"Selecione compra ou venda");
			}
		}
		
		/// <summary>
		/// Forwards to PartialQtyValidate. With no subscriber nothing is checked, and the
		/// subscriber's result is ignored.
		/// </summary>
		private void nudPartialQty_Validating(object sender, CancelEventArgs e)
		{
			PartialQty_Validating(e);
		}
		
		private void PartialQty_Validating(EventArgs e)
		{
			var validate = PartialQtyValidate;
			if (validate != null) 
				validate(e);
		}

		/// <summary>
		/// Quantity and cash quantity exclude each other: a row needs exactly one of them unless
		/// empty quantity is allowed. A QtyValidate handler returning true skips all of this. A
		/// cash quantity of zero is none (its box shows the zero once Mono formats it; a cash quantity
		/// must be above zero).
		/// </summary>
		private void QtyFinancialLim_Validating(Control control, LegControls leg, CancelEventArgs e)
		{
			var validate = QtyValidate;
			if (validate != null && validate(control, leg)) return;

			// With a nonzero cash quantity, the quantity must be blank; otherwise validation is
			// cancelled and the quantity box gets the error.
			if (FinancialLimVisible && leg.nudFinancialLim.Value != 0)
			{
				if (leg.nudQty.Text.IsNullOrWhiteSpace())
				{
					_utils.ErrorValidator.ValidateSuccess(leg.nudQty);
				}
				else
				{
					e.Cancel = true;
					_utils.ErrorValidator.ValidateError(leg.nudQty,
						Properties.Resources.ValueOfControlX1MustNotBeFilledIfX2IsFilled,
						lblQty.Text, lblFinancialLim.Text);
				}
			}
			else if (leg.nudQty.Text.IsNullOrWhiteSpace())
			{
				if (!_qtyEmptyOrZeroAllowed)
					_utils.ErrorValidator.ValidateNotEmptyWithName(leg.nudQty, leg.nudQty.Text, lblQty.Text);
				else
					_utils.ErrorValidator.ValidateSuccess(leg.nudQty);

			}
			else
			{
				// Validações adicionais que não tem a ver com NumericUpDown
				if (leg.nudQty.Value >= 0)
					_utils.ErrorValidator.ValidateInt(leg.nudQty, leg.nudQty.Text);
				// ValidateInt is not given e, so within this branch only a failed fat-finger check
				// cancels.
				if (!e.Cancel && !_utils.ValidateQtyFatFinger(leg.nudQty, e))
					e.Cancel = true;
			}
			// With a quantity present, any nonzero cash quantity is an error on the cash box, and
			// the method ends here whatever the outcome.
			if (!leg.nudQty.Text.IsNullOrWhiteSpace())
			{
				if (leg.nudFinancialLim.Value != 0)
				{
					e.Cancel = true;
					_utils.ErrorValidator.ValidateError(leg.nudFinancialLim,
						string.Format(Properties.Resources.ValueOfControlX1MustNotBeFilledIfX2IsFilled,
						lblFinancialLim.Text, lblQty.Text));
				}
				else
				{
					_utils.ErrorValidator.ValidateSuccess(leg.nudFinancialLim);
				}
				return;
			}
			// Reached only with a blank quantity. A blank cash box gets the not-empty error, but
			// e.Cancel is forced false so focus can still leave; a filled one must be a number
			// above zero and pass the cash fat-finger check.
			if (!_utils.ErrorValidator.ValidateNotEmptyWithName(leg.nudFinancialLim, leg.nudFinancialLim.Text, lblFinancialLim.Text))
			{
				e.Cancel = false;
				return;
			}
			bool valid = _utils.ErrorValidator.ValidateDouble(leg.nudFinancialLim, leg.nudFinancialLim.Text, Validator.Compare.IsGreater, 0);
			if (!valid || !_utils.ValidateCashQtyFatFinger(leg.nudFinancialLim, e))
				e.Cancel = true;
		}

		/// <summary>
		/// Hidden or disabled boxes return with their error untouched, and the blank trailing row
		/// passes. The quantity and cash rules in QtyFinancialLim_Validating run last.
		/// </summary>
		private void nudQty_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var perm = _utils.Context.Get<PermissionSet>();
			NumericUpDown ctrl = (NumericUpDown)sender;
			if (!ctrl.Enabled || !ctrl.Visible) 
				return;
			var leg = GetLeg(sender);
			// Última linha pode ser null
			if (leg.Index == _legControls.Count - 1 && !leg.HasData())
			{
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}
			// With negative quantities allowed, a negative value needs the named permission.
			// Without it, the text is reported through ValidateEmpty with a message naming the
			// value, the field and the missing permission.
			if (AllowNegativeQty && !perm.Has("Robot.Strategy.PortfolioTurnover.NegativeCurQty") &&
				leg.nudQty.Value < 0)
			{
				string errMsg1 = string.Format(Properties.Resources.ValueOfX0FieldX1NotAllowed,
					leg.nudQty.Text, lblQty.Text);
				string errMsg2 = string.Format(Properties.Resources.UserX0NoPermissionX1,
					Config.User.TraderId, "Robot.Strategy.PortfolioTurnover.NegativeCurQty");
				string errMsg = errMsg1 + ", " + errMsg2;
				_utils.ErrorValidator.ValidateEmpty(leg.nudQty, leg.nudQty.Text, errMsg);
			}
			QtyFinancialLim_Validating(leg.nudQty, leg, e);
		}

		/// <summary>
		/// Unlike quantity, a hidden or disabled price has its error cleared. The blank trailing
		/// row passes, as does a symbol whose feed data allows negative prices.
		/// </summary>
		private void nudPrice_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NumericUpDown ctrl = (NumericUpDown)sender;
			if (!ctrl.Enabled || !ctrl.Visible)
			{
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}

			var leg = GetLeg(sender);
			if (leg.Index == _legControls.Count - 1 && !leg.HasData())
			{
				// Última linha pode ser null
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}

			var sec = FeedDataMngr.GetSecurityBySymbol(leg.Symbol.Trim());
			if (sec != null && sec.AllowNegativePx)
			{
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}

			// Emptiness is read from the inner text box, because an empty NumericUpDown still
			// holds a numeric Value. A blank price passes only with PriceEmptyAllowed; a filled
			// one is compared with zero using PriceValidatorCompare.
			TextBox txt = Utils.GetNumericUpDownTextBox(ctrl);
			if (txt.Text.Trim().Length == 0)
			{
				if (PriceEmptyAllowed)
				{
					_utils.ErrorValidator.ValidateSuccess(ctrl);
				}
				else
				{
					_utils.ErrorValidator.ValidateNotEmptyWithName(ctrl,
						Utils.FromControlText(Properties.Resources.Price));
				}
			}
			else
			{
				_utils.ErrorValidator.ValidateDecimal(ctrl, _priceValidatorCompareToZero, 0);
			}
		}

		/// <summary>
		/// Same early exits as the quantity box, then the shared quantity and cash rules with the
		/// cash box as the control being validated.
		/// </summary>
		private void nudFinancialLim_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NumericUpDown ctrl = (NumericUpDown)sender;
			if (!ctrl.Enabled || !ctrl.Visible) return;
			var leg = GetLeg(sender);
			if (leg.Index == _legControls.Count - 1 && !leg.HasData())
			{
				// Última linha pode ser null
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}
			QtyFinancialLim_Validating(leg.nudFinancialLim, leg, e);
		}

		private void nudSellCoef_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NumericUpDown ctrl = (NumericUpDown)sender;
			if (!ctrl.Enabled || !ctrl.Visible)
				return;
			BuyAndSellCoef_Validating();
		}

		private void nudBuyCoef_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NumericUpDown ctrl = (NumericUpDown)sender;
			if (!ctrl.Enabled || !ctrl.Visible)
				return;
			BuyAndSellCoef_Validating();
		}

		/// <summary>
		/// The largest buy coefficient over all rows must be below the smallest sell coefficient.
		/// For example, buys 1.02 and 1.05 against sells 1.10 and 1.08 pass, while a buy of 1.08
		/// fails because equal is not below. The result always goes on row 0's buy box, whichever
		/// row changed.
		/// </summary>
		private void BuyAndSellCoef_Validating()
		{
			double rtnSellCoef = double.MaxValue;
			double rtnBuyCoef = double.MinValue;
			for (int i = 0; i < NumLegs; ++i)
			{
				if (rtnSellCoef > (double)Legs[i].nudSellCoef.Value)
					rtnSellCoef = (double)Legs[i].nudSellCoef.Value;
				if (rtnBuyCoef < (double)Legs[i].nudBuyCoef.Value)
					rtnBuyCoef = (double)Legs[i].nudBuyCoef.Value;
			}

			// All NumLegs rows are scanned, including the trailing row.
			if(rtnBuyCoef < rtnSellCoef)
			{
				_utils.ErrorValidator.ValidateSuccess(Legs[0].nudBuyCoef);
			}
			else
			{
				_utils.ErrorValidator.ValidateError(Legs[0].nudBuyCoef, 
					string.Format(Properties.Resources.ValueX0MustBeGreaterThanTheSmallerValueAtX1,
					lblSellCoef.Text, lblBuyCoef.Text), 
					lblBuyCoef.Text, lblSellCoef.Text);
			}
		}

		/// <summary>
		/// Runs side validation and then Validate(false) on each row's quantity box, in order. The
		/// first row whose call returns false cancels and stops the loop, so later rows are not
		/// checked.
		/// </summary>
		private void UcSymbolList_Validating(object sender, CancelEventArgs e)
		{
			for (int i = 0; i < NumLegs; ++i)
			{
				rbtBuy_Validating(_legControls[i].rbtBuy, null);
				if (_legControls[i].nudQty.Validate(false) == false)
				{
					e.Cancel = true;
					return;
				}
			}
		}

		/// <summary>
		/// The blank trailing row, a disabled box or a hidden column passes. Otherwise the rate
		/// must parse as a number that is at least zero.
		/// </summary>
		private void txtRates_Validating(object sender, CancelEventArgs e)
		{
			TextBox txt = (TextBox)sender;
			OrderFormUtils.SymbolData symData = (OrderFormUtils.SymbolData)txt.Tag;
			int row = symData.Row;
			if ((row == this.NumLegs - 1 && IsLastLineNull) ||
				!txt.Enabled || !RatesVisible)
			{
				_utils.ErrorValidator.ValidateSuccess(txt);
				return;
			}
			_utils.ErrorValidator.ValidateDoubleWithName(txt, txt.Text, Validator.Compare.IsGreaterOrEqual,
				0, Properties.Resources.Rates);
		}

		private void txtRates_ValueChanged(object sender, EventArgs e)
		{
			if (RatesChanged != null) RatesChanged(sender, e);
		}

		/// <summary>
		/// Finds the row through the QtyData that InitLeg copies from the quantity box. The value
		/// must be at least zero unless the row is the blank trailing row.
		/// </summary>
		private void nudJumpQty_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NumericUpDown ctrl = (NumericUpDown)sender;
			OrderFormUtils.QtyData qtyData = (OrderFormUtils.QtyData)ctrl.Tag;
			OrderFormUtils.SymbolData symData = qtyData.SymbolData;
			int row = symData.Row;
			if (row == this.NumLegs - 1 && IsLastLineNull)
			{
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}
			_utils.ErrorValidator.ValidateDecimal(ctrl, Validator.Compare.IsGreaterOrEqual, 0);
		}

		private void nudJumpQty_ValueChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Same rule as the jump quantity: at least zero, and the blank trailing row passes.
		/// </summary>
		private void nudMissLegQty_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NumericUpDown ctrl = (NumericUpDown)sender;
			OrderFormUtils.QtyData qtyData = (OrderFormUtils.QtyData)ctrl.Tag;
			OrderFormUtils.SymbolData symData = qtyData.SymbolData;
			int row = symData.Row;
			if (row == this.NumLegs - 1 && IsLastLineNull)
			{
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}
			_utils.ErrorValidator.ValidateDecimal(ctrl, Validator.Compare.IsGreaterOrEqual, 0);
		}

		private void nudMissLegQty_ValueChanged(object sender, EventArgs e)
		{
			var deleg = MissLegQtyChanged;
			if (deleg != null) deleg(sender, e);
		}

		/// <summary>
		/// Ignored while the list edits itself, in design mode, or with symbols hidden. Otherwise
		/// it may grow the table, restyles the sender's row and aligns quantity steps with the
		/// symbol.
		/// </summary>
		private void cmbSymbol_TextChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked || DesignMode || !SymbolsVisible)
				return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
			}

			// Read after UpdateNumLegs, so a newly added last row is the one whose empty list gets
			// filled.
			var lastCmb = _legControls[_legControls.Count - 1];
			if (lastCmb.cmbSymbol.Items.Count == 0)
				_utils.ScheduleUpdateSymbols(lastCmb.cmbSymbol);

			var lc = GetLeg(sender);
			if (lc != null) lc.UpdateBuySellState();
                
			// Every related and proportional quantity box steps by the symbol's round lot, or by
			// 100 when the symbol is unknown. A known symbol with a round lot of 1000 makes the
			// arrows move by 1000.
			int roundLot = 100;
			ComboBox symbolCmb = (ComboBox)sender;
			StockInfo info = DataManager.GetInfo(symbolCmb.Text.Trim());
			if (info != null) roundLot = info.RoundLot;
			OrderFormUtils.SymbolData symData = (OrderFormUtils.SymbolData)symbolCmb.Tag;
			foreach (NumericUpDown relQtyUpDown in symData.RelatedQtyUpDowns)
			{
				if (relQtyUpDown.Increment != roundLot)
					relQtyUpDown.Increment = roundLot;
			}
			foreach (NumericUpDown mlpQtyUpDown in symData.ProportionalQtyUpDowns)
			{
				if (mlpQtyUpDown.Increment != roundLot)
					mlpQtyUpDown.Increment = roundLot;
			}
			if(SymbolControlTextChanged != null)
				SymbolControlTextChanged(sender, e);
		}

		/// <summary>
		/// Checking one radio button unchecks its sibling in the same panel, so this handler and
		/// rbtSell_CheckedChanged both run for one change. The icon swap runs even under the lock,
		/// so programmatic checks still show the right icon.
		/// </summary>
		private void rbtBuy_CheckedChanged(object sender, EventArgs e)
		{
			// Altera o icone dos radio buttons: ativo recebe a cor, inativo fica cinza
			// op.: os ícones devem ser criados com fundo transparente
			var radioButton = (RadioButton)sender;
			if (radioButton.Checked)
				radioButton.Image = _buyIcon;
			else
				radioButton.Image = _grayBuyIcon;

			// The rest runs only for changes made outside the lock: growth, trailing-row state,
			// restyling, side validation, then SideChanged.
			if (_selfUpdate.Locked) return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
				UpdateLastLeg();
			}
			var lc = GetLeg(sender);
			lc.UpdateBuySellState();

			rbtBuy_Validating(lc.rbtBuy, null);

			if (SideChanged != null)
				SideChanged(sender, e);
		}

		/// <summary>
		/// Mirror of rbtBuy_CheckedChanged with the sell icons. Side validation still goes through
		/// rbtBuy_Validating, which looks at both buttons.
		/// </summary>
		private void rbtSell_CheckedChanged(object sender, EventArgs e)
		{
			// Altera o icone dos radio buttons: ativo recebe a cor, inativo fica cinza
			// op.: os ícones devem ser criados com fundo transparente
			
			var radioButton = (RadioButton)sender;
			if(radioButton.Checked)
				radioButton.Image = _sellIcon;
			else
				radioButton.Image = _graySellIcon;
			
			if (_selfUpdate.Locked) return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
				UpdateLastLeg();
			}
			var lc = GetLeg(sender);
			lc.UpdateBuySellState();

			rbtBuy_Validating(lc.rbtBuy, null);

			if (SideChanged != null)
				SideChanged(sender, e);
		}

        /// <summary>
        /// Outside the lock it grows the table when needed, restyles the row and raises
        /// QtyControlValueChanged.
        /// </summary>
        private void nudQty_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked) return;
            using (_selfUpdate.CreateLock())
            {
                UpdateNumLegs();
            }

            var lc = GetLeg(sender);
            lc.UpdateBuySellState();

            // Arms the timer; its tick switches it off and raises QtyControlTextChanged once, so
            // edits made before the tick lead to a single event.
            this.tmQtyChanged.Enabled = true;
            if (QtyControlValueChanged != null) QtyControlValueChanged(lc);
        }

        /// <summary>
        /// Clearing the text leaves Value unchanged, so ValueChanged doesn't fire; a blank box
        /// raises QtyControlValueChanged from here instead.
        /// </summary>
        private void nudQty_TextChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked) return;
            NumericUpDown nud = (NumericUpDown)sender;
            if (nud.Text.Trim().Length == 0)
            {
                var lc = GetLeg(sender);

                if (QtyControlValueChanged != null) QtyControlValueChanged(lc);
            }
        }

        /// <summary>
        /// Entering the trailing row's quantity takes that row out of placeholder state, so the
        /// user types into a normal row.
        /// </summary>
        private void nudQty_Enter(object sender, System.EventArgs e)
        {
            OrderFormUtils.QtyData qtyData = (OrderFormUtils.QtyData)((Control)sender).Tag;
            OrderFormUtils.SymbolData symData = qtyData.SymbolData;
            if (symData.Row == _legControls.Count - 1)
            {
                SetLastLineNull(false);
            }
        }

        /// <summary>
        /// Leaving the trailing row's quantity checks again whether that row is blank;
        /// QtyControlLeave is raised for every row.
        /// </summary>
        private void nudQty_Leave(object sender, EventArgs e)
        {
            OrderFormUtils.QtyData qtyData = (OrderFormUtils.QtyData)((Control)sender).Tag;
            OrderFormUtils.SymbolData symData = qtyData.SymbolData;
            if (symData.Row == _legControls.Count - 1)
            {
                UpdateLastLeg();
            }
            if(QtyControlLeave != null)
                QtyControlLeave(sender, e);
        }

		/// <summary>
		/// Finds the owning row by reference and raises QtyMultControlTextChanged for it; a box
		/// that no row owns raises nothing.
		/// </summary>
		private void txtQtyMult_TextChanged(object sender, EventArgs e)
		{
			var deleg = QtyMultControlTextChanged;
			if (deleg == null) return;
			foreach (var leg in Legs)
			{
				if (leg.txtQtyMult == sender)
				{
					deleg(leg);
					return;
				}
			}
		}

		/// <summary>
		/// Same pattern as quantity: grow the table outside the lock if the last row now has data,
		/// then forward the change.
		/// </summary>
		private void nudPrice_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked) return;
            using (_selfUpdate.CreateLock())
            {
                UpdateNumLegs();
            }

            if (PriceValueChanged != null)
                PriceValueChanged(sender, e);
        }

        /// <summary>
        /// Also restyles the row's side display, since a price change can change whether a
        /// side-less row counts as having data.
        /// </summary>
        private void nudPrice_TextChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;
            using (_selfUpdate.CreateLock())
                UpdateNumLegs();
            GetLeg(sender).UpdateBuySellState();
        }

        private void nudPrice_Enter(object sender, System.EventArgs e)
        {
            OrderFormUtils.SymbolData symData = (OrderFormUtils.SymbolData)((Control)sender).Tag;
            if (symData.Row == _legControls.Count - 1)
            {
                SetLastLineNull(false);
            }
        }

        /// <summary>
        /// Raises QtyControlLeave, the same event the quantity box raises, so subscribers get both.
        /// </summary>
        private void nudPrice_Leave(object sender, EventArgs e)
        {
            OrderFormUtils.SymbolData symData = (OrderFormUtils.SymbolData)((Control)sender).Tag;
            if (symData.Row == _legControls.Count - 1)
            {
                UpdateLastLeg();
            }
            if(QtyControlLeave != null)
                QtyControlLeave(sender, e);
        }

		private void nudMaxParticipation_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
			}

			if (MaxParticipationChanged != null)
				MaxParticipationChanged(sender, e);
		}

		/// <summary>
		/// Matches the trailing row by reference instead of through a tag.
		/// </summary>
		private void nudMaxParticipation_Enter(object sender, System.EventArgs e)
		{
			if (((NumericUpDown)sender) == _legControls[_legControls.Count - 1].nudMaxParticipation)
			{
				SetLastLineNull(false);
			}
		}

		private void nudMinParticipation_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
			}

			if (MinParticipationChanged != null)
				MinParticipationChanged(sender, e);
		}

		private void nudMinParticipation_Enter(object sender, System.EventArgs e)
		{
			if (((NumericUpDown)sender) == _legControls[_legControls.Count - 1].nudMinParticipation)
			{
				SetLastLineNull(false);
			}
		}

		/// <summary>
		/// Grow the table outside the lock if needed, then forward the change; partial quantity and
		/// the coefficients don't count toward HasData on their own.
		/// </summary>
		private void nudPartialQty_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
			}

			if (PartialQtyChanged != null)
				PartialQtyChanged(sender, e);
		}

		private void nudBuyCoef_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
			}

			if (BuyCoefChanged != null)
				BuyCoefChanged(sender, e);
		}

		private void nudSellCoef_ValueChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
			}

			if (SellCoefChanged != null)
				SellCoefChanged(sender, e);
		}

		/// <summary>
		/// Refuses when effective legs are already at or below MinNumLegs, showing the current
		/// count. Otherwise the row is removed and its index and the pressed flag are recorded.
		/// </summary>
		private void btnRemoveLeg_Click(object sender, EventArgs e)
		{
			int numLegs = this.NumEffectiveLegs;
			if (numLegs <= _minNumLegs)
			{
				Form form = ControlUtils.GetTopLevelForm(this);
				MessageBox.Show(form, String.Format(Properties.Resources.MinimumNumLegsIsX, numLegs),
					FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			var btnRemove = (Button)sender;
			var symData = (OrderFormUtils.SymbolData)btnRemove.Tag;
			// Only quantity boxes of the removed row lose their warnings; other rows sharing the
			// list are skipped by the Row check.
			foreach (NumericUpDown qtyCtrl in symData.RelatedQtyUpDowns)
			{
				var qtyData = (OrderFormUtils.QtyData)qtyCtrl.Tag;
				var symData2 = qtyData.SymbolData;
				if (symData2.Row == symData.Row)
				{
					_utils.RemoveUcWarning(qtyCtrl.Name, symData2);
				}
			}
			// Removal runs under the lock, so the value shifts inside RemoveLeg don't trigger
			// growth or validation through the handlers.
			using (_selfUpdate.CreateLock())
			{
				RemoveLeg(symData.Row);
				_removedRowIndex = symData.Row;
				_btnRemoveRowPressed = true;
			}
		}

		/// <summary>
		/// Same trailing-row handling as the quantity box, with the row matched by reference.
		/// </summary>
		private void cmbSymbol_Enter(object sender, System.EventArgs e)
		{
			if (((CmbSymbol2)sender) == _legControls[_legControls.Count - 1].cmbSymbol)
			{
				SetLastLineNull(false);
			}
		}

		private void cmbSymbol_Leave(object sender, System.EventArgs e)
		{
			if (((CmbSymbol2)sender) == _legControls[_legControls.Count - 1].cmbSymbol)
			{
				UpdateLastLeg();
			}
			if(SymbolControlLeave != null)
				SymbolControlLeave(sender, e);
		}

		/// <summary>
		/// Runs when the box settles on a security. If either visible work day column is automatic,
		/// each work day box listed in the row's SymbolData is recomputed; the trailing row's state
		/// is then updated and SymbolControlIndexChanged raised.
		/// </summary>
		private void cmbSymbol_ValidSecuritySet(object sender, ISecurity sec, ISecurity prevSec)
		{
			var ctrl = (Control)sender;
			OrderFormUtils.SymbolData symData = (OrderFormUtils.SymbolData)ctrl.Tag;
			if ((WorkDaysVisible && !ManualWorkDays) ||
				(WorkDays2Visible && !chkWorkDays2.Checked))
			{
				foreach (NumericUpDown nudWkDay in symData.WorkDays)
				{
					_utils.UpdateAutoWorkDays(symData.CmbSymbol, nudWkDay);
				}
			}
			if (((CmbSymbol2)sender) == _legControls[_legControls.Count - 1].cmbSymbol)
			{
				UpdateLastLeg();
			}
			if (SymbolControlIndexChanged != null)
			{
				SymbolControlIndexChanged(sender, new EventArgs());
			}
		}

		/// <summary>
		/// Returns at once if an earlier handler cancelled, or before Init.
		/// </summary>
		private void cmbSymbol_Validating(object sender, CancelEventArgs e)
		{
			if (e.Cancel || _utils == null) return;
			int numLegs = NumEffectiveLegs;
			// Below MinNumLegs the error goes on row 0's symbol box whichever row is being
			// validated, and checking continues.
			if (numLegs < _minNumLegs)
			{
				_utils.ErrorValidator.ValidateError(cmbSymbol, 
					Properties.Resources.MinimumNumLegsIsX, _minNumLegs);
			}
			ComboBox cmbCtrl = (ComboBox)sender;
			if (cmbCtrl.Enabled == false || this.Enabled == false)
			{
				_utils.ErrorValidator.ValidateSuccess(cmbCtrl);
				return;
			}

			var leg = GetLeg(sender);
			if (leg.Index == _legControls.Count - 1 && !leg.HasData())
			{
				// Última linha pode ser null
				_utils.ErrorValidator.ValidateSuccess(cmbCtrl);
				return;
			}

			// A failed exchange permission check ends validation. Otherwise the symbol must not be
			// empty, and SymbolControlValidating may add its own checks.
			if (!_utils.ValidateSymbolExchangePermissions(cmbCtrl)) return;
			_utils.ErrorValidator.ValidateNotEmpty(cmbCtrl);
			if (e.Cancel == false)
			{
				if (SymbolControlValidating != null)
				{
					SymbolControlValidating(sender, e);
				}
			}
		}

		/// <summary>
		/// Same pattern as the other value handlers: grow outside the lock, then forward.
		/// </summary>
		private void cmbBookDepth_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_selfUpdate.Locked) return;
			using (_selfUpdate.CreateLock())
			{
				UpdateNumLegs();
			}

			if (BookDepthIndexChanged != null)
				BookDepthIndexChanged(sender, e);
		}

		/// <summary>
		/// Switching to automatic recomputes values; switching to manual keeps the current ones.
		/// The colors are updated either way.
		/// </summary>
		private void chkWorkDays_CheckedChanged(object sender, EventArgs e)
		{
			if(!chkWorkDays.Checked)
				UpdateAllWorkDaysControls();
			UpdateWorkDaysAppearance();
		}

		private void chkWorkDays2_CheckedChanged(object sender, EventArgs e)
		{
			if (!chkWorkDays2.Checked)
				UpdateAllWorkDaysControls();
			UpdateWorkDays2Appearance();
		}

		/// <summary>
		/// Manual mode shows normal text color and automatic mode shows gray, on the header and
		/// every row's box. It also writes the mode into each row's ManualWorkDays.
		/// </summary>
		private void UpdateWorkDaysAppearance()
		{
			Color color;
			if (chkWorkDays.Checked)
				color = SystemColors.WindowText;
			else
				color = Color.Gray;
			this.lblWorkDays.ForeColor = color;
			foreach (var leg in _legControls)
			{
				leg.ManualWorkDays = chkWorkDays.Checked;
				leg.nudWorkDays.ForeColor = color;
			}
		}

		/// <summary>
		/// Same for the second column, and it writes the same per-row ManualWorkDays field as
		/// UpdateWorkDaysAppearance.
		/// </summary>
		private void UpdateWorkDays2Appearance()
		{
			Color color;
			if (chkWorkDays2.Checked)
				color = SystemColors.WindowText;
			else
				color = Color.Gray;
			this.lblWorkDays2.ForeColor = color;
			foreach (var leg in _legControls)
			{
				leg.ManualWorkDays = chkWorkDays2.Checked;
				leg.nudWorkDays2.ForeColor = color;
			}
		}

		/// <summary>
		/// Shared by both work day boxes. The blank trailing row, a disabled box, or either work
		/// day column hidden passes. Otherwise the value must be at least zero, and the message
		/// names the one-based row, for example "#3" for row index 2.
		/// </summary>
		private void nudWorkDays_Validating(object sender, CancelEventArgs e)
		{
			NumericUpDown ctrl = ((NumericUpDown)sender);
			OrderFormUtils.SymbolData symData = (OrderFormUtils.SymbolData)ctrl.Tag;
			int row = symData.Row;
			var leg = GetLeg(sender);
			if (leg.Index == _legControls.Count - 1 && !leg.HasData())
			{
				// Última linha pode ser null
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}
			if ((row == this.NumLegs - 1 && IsLastLineNull) ||
				!ctrl.Enabled || !WorkDaysVisible || !WorkDays2Visible)
			{
				_utils.ErrorValidator.ValidateSuccess(ctrl);
				return;
			}
			_utils.ErrorValidator.ValidateDecimal(ctrl, Validator.Compare.IsGreaterOrEqual,
				0, Properties.Resources.WorkDaysAbrev8 + " #" + (row + 1).ToString());
		}

		/// <summary>
		/// Disabling a box clears any error it carries.
		/// </summary>
		private void nudWorkDays_EnabledChanged(object sender, EventArgs e)
		{
			NumericUpDown nud = ((NumericUpDown)sender);
			if (!nud.Enabled)
			{
				_utils.ErrorValidator.ValidateSuccess(nud);
			}
		}

		/// <summary>
		/// Raises WorkDaysChanged, then compares the sender's value with the automatic value for
		/// its symbol at the current time. A difference switches the column to manual; writing the
		/// computed value keeps it automatic.
		/// </summary>
		private void nudWorkDays_ValueChanged(object sender, EventArgs e)
		{
			if (this.WorkDaysChanged != null) this.WorkDaysChanged(sender, e);
			var now = _utils.Context.Get<ITimeSource>().GetCurrentDateTime();
			for (int i = 0; i < _legControls.Count; ++i)
			{
				var leg = _legControls[i];
				if(leg.nudWorkDays == sender)
				{
					int autoWd = _utils.CalcAutoWorkDays(leg.cmbSymbol.Text, now);
					// A result of -1 skips the comparison. With an automatic value of 21, typing
					// 20 sets the manual check box.
					if(autoWd != -1 && autoWd != leg.nudWorkDays.Value)
					{
						this.chkWorkDays.Checked = true;
					}
					break;
				}
			}
		}

		private void nudWorkDays2_ValueChanged(object sender, EventArgs e)
		{
			if (this.WorkDaysChanged != null) this.WorkDaysChanged(sender, e);
			var now = _utils.Context.Get<ITimeSource>().GetCurrentDateTime();
			for (int i = 0; i < _legControls.Count; ++i)
			{
				var leg = _legControls[i];
				if (leg.nudWorkDays2 == sender)
				{
					int autoWd = _utils.CalcAutoWorkDays(leg.cmbSymbol.Text, now);
					if (autoWd != -1 && autoWd != leg.nudWorkDays2.Value)
					{
						this.chkWorkDays2.Checked = true;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Clicking the header label toggles the check box next to it.
		/// </summary>
		private void lblWorkDays_Click(object sender, EventArgs e)
		{
			chkWorkDays.Checked = !chkWorkDays.Checked;
		}

		private void lblWorkDays2_Click(object sender, EventArgs e)
		{
			chkWorkDays2.Checked = !chkWorkDays2.Checked;
		}
		#endregion

		#region Eventos do UserControl

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
		#endregion

		#region Métodos privados

		/// <summary>
		/// Default header texts from resources, skipping any column that has a custom title. The
		/// symbol, Id, multiplier, rates and book depth headers keep the texts InitializeComponent
		/// gave them.
		/// </summary>
		private void InitControlNames()
		{
			if (!_customTitles.ContainsKey(Column.BuySell))
				lblOrderSide.Text = Properties.Resources.Buy1 + "/" + Properties.Resources.Sell1;
			if (!_customTitles.ContainsKey(Column.FinancialLim))
				lblFinancialLim.Text = Properties.Resources.CashQty;
			if (!_customTitles.ContainsKey(Column.JumpQtys))
				lblJumpQty.Text = Properties.Resources.JumpQtyTitle12;
			if (!_customTitles.ContainsKey(Column.MissLegQtys))
				lblMissLegQty.Text = Properties.Resources.MissLegQty8;
			if (!_customTitles.ContainsKey(Column.WorkDays))
				lblWorkDays.Text = Properties.Resources.WorkDayAcronym;
			if (!_customTitles.ContainsKey(Column.WorkDays2))
				lblWorkDays2.Text = Properties.Resources.WorkDayAcronym;
			if (!_customTitles.ContainsKey(Column.Price))
				lblPrice.Text = Properties.Resources.Price;
			if (!_customTitles.ContainsKey(Column.MissLegPartial))
				lblMissLegPartial.Text = Properties.Resources.MissLegPartial;
			if (!_customTitles.ContainsKey(Column.MinParticipation))
				lblMinPart.Text = Properties.Resources.MinPercentage;
			if (!_customTitles.ContainsKey(Column.PartialQty))
				lblPartialQty.Text = Properties.Resources.PartialQtyLabel;
			if (!_customTitles.ContainsKey(Column.BuyCoef))
				lblBuyCoef.Text = Properties.Resources.BuyCoefLabel;
			if (!_customTitles.ContainsKey(Column.SellCoef))
				lblSellCoef.Text = Properties.Resources.SellCoefLabel;
			if (!_customTitles.ContainsKey(Column.MaxParticipation))
				lblMaxPart.Text = Properties.Resources.MaxPercentage6;
			if (!_customTitles.ContainsKey(Column.Qty))
				lblQty.Text = Properties.Resources.Quantity;

		}



		/// <summary>
		/// Help goes on the header labels and the first row's buy button, and the sell button is
		/// linked to the buy button's help. Columns without built-in help pass null.
		/// </summary>
		private void InitOnlineHelp()
		{
			_onlineHelp.SetHelpText(rbtBuy, GetColumnHelp(Column.BuySell));
			_onlineHelp.SetRelatedControl(rbtBuy, rbtSell);

			_onlineHelp.SetHelpText(lblId, GetColumnHelp(Column.Id));
			_onlineHelp.SetHelpText(lblSymbol, GetColumnHelp(Column.Symbol));
			_onlineHelp.SetHelpText(lblOrderSide, GetColumnHelp(Column.BuySell));
			_onlineHelp.SetHelpText(lblBookDepth, GetColumnHelp(Column.BookDepth));
			_onlineHelp.SetHelpText(lblFinancialLim, GetColumnHelp(Column.FinancialLim));
			_onlineHelp.SetHelpText(lblJumpQty, GetColumnHelp(Column.JumpQtys));
			_onlineHelp.SetHelpText(lblMaxPart, GetColumnHelp(Column.MaxParticipation));
			_onlineHelp.SetHelpText(lblMissLegQty, GetColumnHelp(Column.MissLegQtys));
			_onlineHelp.SetHelpText(lblPrice, GetColumnHelp(Column.Price));
			_onlineHelp.SetHelpText(lblQty, GetColumnHelp(Column.Qty));
			_onlineHelp.SetHelpText(lblQtyMult, GetColumnHelp(Column.QtyMult));
			_onlineHelp.SetHelpText(lblRates, GetColumnHelp(Column.Rates));
			_onlineHelp.SetHelpText(lblWorkDays, GetColumnHelp(Column.WorkDays));
		}

		/// <summary>
		/// Applies the column flags to one row. Book depth is not covered here.
		/// </summary>
		private void UpdateLegVisibility(LegControls legControl)
		{
			legControl.flpBuySell.Visible = this.OrderSideVisible;
			legControl.nudFinancialLim.Visible = this.FinancialLimVisible;
			legControl.nudWorkDays.Visible = this.WorkDaysVisible;
			legControl.nudWorkDays2.Visible = this.WorkDays2Visible;
			legControl.nudPrice.Visible = this.PriceVisible;
			legControl.nudJumpQty.Visible = this.JumpQtyVisible;
			legControl.nudMissLegQty.Visible = this.MissLegQtysVisible;
			legControl.flpRates.Visible = this.RatesVisible;
			legControl.txtQtyMult.Visible = this.QtyMultVisible;
			legControl.nudMissLegPartial.Visible = this.MissLegPartialVisible;
			legControl.nudMinParticipation.Visible = this.MinParticipationVisible;
			legControl.nudMaxParticipation.Visible = this.MaxParticipationVisible;
			legControl.nudPartialQty.Visible = this.PartialQtyVisible;
			legControl.nudBuyCoef.Visible = this.BuyCoefVisible;
			legControl.nudSellCoef.Visible = this.SellCoefVisible;
			legControl.nudQty.Visible = this.QtyVisible;
			legControl.cmbSymbol.Visible = this.SymbolsVisible;
			legControl.btnRemoveLeg.Visible = this.RemoveLegVisible;
		}

		/// <summary> Convert the image into its grayscale equivalent.
		/// This is done by normalizing the color intensity based on the relative luminosity of the original color </summary>
		private Bitmap ConvertToGrayscale(Image source)
		{
			// Create the new grayscale attributes
			var newColors = new ImageAttributes();
			// Each output color channel becomes half the sum of the input's red, green and blue,
			// clamped to the channel range; alpha passes through unchanged. A pixel (200, 100, 0)
			// becomes (150, 150, 150).
			ColorMatrix gray = new ColorMatrix(
							new float[][]
							{
								new float[] {.5f, .5f, .5f, 0, 0},
								new float[] {.5f, .5f, .5f, 0, 0},
								new float[] {.5f, .5f, .5f, 0, 0},
								new float[] {0, 0, 0, 1, 0, 0},
								new float[] {0, 0, 0, 0, 1, 0},
								new float[] {0, 0, 0, 0, 0, 1}
							});
			newColors.SetColorMatrix(gray);

			// The caller owns the new bitmap; the constructor keeps the gray icons for the
			// control's lifetime.
			var result = new Bitmap(source.Width, source.Height);
			Graphics g = Graphics.FromImage(result);
			Rectangle r = new Rectangle(0, 0, source.Width, source.Height);
			g.DrawImage(source, r, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, newColors);
			g.Dispose();
			return result;
		}

		/// <summary>
		/// Attaches this control's handlers to one row. Calling it twice for the same row makes
		/// every handler run twice, and only the buy button gets a side Validating handler.
		/// </summary>
		private void AssignEvents(LegControls leg)
		{
            leg.cmbSymbol.TextChanged += cmbSymbol_TextChanged;
			leg.cmbSymbol.Enter += cmbSymbol_Enter;
			leg.cmbSymbol.Leave += cmbSymbol_Leave;
			leg.cmbSymbol.Validating += cmbSymbol_Validating;
			leg.cmbSymbol.ValidSecuritySet += cmbSymbol_ValidSecuritySet;

			leg.rbtBuy.CheckedChanged += this.rbtBuy_CheckedChanged;
			leg.rbtBuy.Validating += new System.ComponentModel.CancelEventHandler(this.rbtBuy_Validating);
			leg.rbtSell.CheckedChanged += new System.EventHandler(this.rbtSell_CheckedChanged);

			leg.nudQty.ValueChanged += this.nudQty_ValueChanged;
			leg.nudQty.TextChanged += this.nudQty_TextChanged;
			leg.nudQty.Enter += new System.EventHandler(this.nudQty_Enter);
			leg.nudQty.Leave += new System.EventHandler(this.nudQty_Leave);
			leg.nudQty.Validating += this.nudQty_Validating;

			leg.txtQtyMult.TextChanged += new System.EventHandler(this.txtQtyMult_TextChanged);

			leg.nudFinancialLim.Validating += this.nudFinancialLim_Validating;

			leg.nudPrice.ValueChanged += this.nudPrice_ValueChanged;
			leg.nudPrice.TextChanged += this.nudPrice_TextChanged;
			leg.nudPrice.Enter += new System.EventHandler(this.nudPrice_Enter);
			leg.nudPrice.Leave += new System.EventHandler(this.nudPrice_Leave);
			leg.nudPrice.Validating += this.nudPrice_Validating;

			leg.nudWorkDays.ValueChanged += this.nudWorkDays_ValueChanged;
			leg.nudWorkDays.Validating += this.nudWorkDays_Validating;
			leg.nudWorkDays.EnabledChanged += this.nudWorkDays_EnabledChanged;

			leg.nudWorkDays2.Validating += this.nudWorkDays_Validating;
			leg.nudWorkDays2.EnabledChanged += this.nudWorkDays_EnabledChanged;
			leg.nudWorkDays2.ValueChanged += this.nudWorkDays2_ValueChanged;

			leg.txtRate.TextChanged += this.txtRates_ValueChanged;
			leg.txtRate.Validating += this.txtRates_Validating;

			leg.nudJumpQty.ValueChanged += new System.EventHandler(this.nudJumpQty_ValueChanged);
			leg.nudJumpQty.Validating += this.nudJumpQty_Validating;
			
			leg.nudMissLegQty.ValueChanged += this.nudMissLegQty_ValueChanged;
			leg.nudMissLegQty.Validating += this.nudMissLegQty_Validating;

			leg.nudMaxParticipation.ValueChanged += this.nudMaxParticipation_ValueChanged;
			leg.nudMaxParticipation.Enter += new System.EventHandler(this.nudMaxParticipation_Enter);

			leg.nudMinParticipation.ValueChanged += this.nudMinParticipation_ValueChanged;
			leg.nudMinParticipation.Enter += new System.EventHandler(this.nudMinParticipation_Enter);

			leg.nudPartialQty.ValueChanged += this.nudPartialQty_ValueChanged;
			leg.nudPartialQty.Validating += this.nudPartialQty_Validating;

			leg.nudBuyCoef.ValueChanged += this.nudBuyCoef_ValueChanged;
			leg.nudBuyCoef.Validating += this.nudBuyCoef_Validating;
			
			leg.nudSellCoef.ValueChanged += this.nudSellCoef_ValueChanged;
			leg.nudSellCoef.Validating += this.nudSellCoef_Validating;

			leg.cmbBookDepth.SelectedIndexChanged += this.cmbBookDepth_SelectedIndexChanged;

			leg.btnRemoveLeg.Click += this.btnRemoveLeg_Click;
		}

		/// <summary>
		/// Removes a row by shifting each later row's values up one place and blanking the last
		/// row. The table then loses one row when it has more than two rows and the removed row was
		/// not the last. With 5 rows and index 1 removed, rows 2-4 move to 1-3, row 4 is blanked
		/// and NumLegs drops to 4.
		/// </summary>
		private void RemoveLeg(int rowIndex)
		{
			for (int i = rowIndex; i < _legControls.Count; ++i)
			{
				ShiftLegUp(i);
				var leg = _legControls[i];
				leg.UpdateBuySellState();
				this.RefreshLegId(i);
			}
			if(rowIndex != _legControls.Count - 1)
			{
				var lastLeg = _legControls[_legControls.Count - 1];
				lastLeg.UpdateBuySellState();
			}
			// Removing the last row only blanks it; the table keeps its size.
			if (_legControls.Count > 2 && rowIndex != _legControls.Count - 1) 
			{
				Log.Trace("UcSymbolList decreasing NumLegs, leg was removed.");
				--NumLegs; // remove uma linha
			}

			var last = _legControls[_legControls.Count - 1];
			// The row that is now last gets quantity 0, and underlying references pointing at it
			// are cleared below.
			last.nudQty.Value = 0; // zera o valor no ultimo controle da lista

			// remove o underlying security caso ele esteja apontando
			// para uma perna removida
			for (int i = 0; i < _legControls.Count - 1; ++i)
			{
				LegControls el = _legControls[i];
				if (el.UnderlyingLeg == last)
					el.UnderlyingLeg = null;
			}

			this.RefreshLegId(_legControls.Count - 1);
			if (rowIndex == _legControls.Count - 1)
				UpdateLastLeg();
			UpdateNumLegs();

            var deleg = NumLegsChanged;
            if (deleg != null) 
                deleg(this);
        }

		/// <summary>
		/// Copies every value of the next row into this one, book depth and underlying included.
		/// For the last row it writes placeholders instead: SYMBOL_NULL, no side, blank texts and
		/// book depth 1.
		/// </summary>
		private void ShiftLegUp(int rowIndex)
		{
			if(rowIndex < _legControls.Count - 1)
			{
				var prevLeg = _legControls[rowIndex];
				var nextLeg = _legControls[rowIndex + 1];
				prevLeg.cmbSymbol.Text = nextLeg.cmbSymbol.Text;
				prevLeg.rbtBuy.Checked = nextLeg.rbtBuy.Checked;
				prevLeg.rbtSell.Checked = nextLeg.rbtSell.Checked;
				// Value is written before Text in each pair, because setting Value rewrites the
				// text; a blank source text then stays blank.
				prevLeg.nudQty.Value = nextLeg.nudQty.Value;
				prevLeg.nudQty.Text = nextLeg.nudQty.Text;
				prevLeg.txtQtyMult.Text = nextLeg.txtQtyMult.Text;
				prevLeg.txtRate.Text = nextLeg.txtRate.Text;
				prevLeg.nudPrice.Value = nextLeg.nudPrice.Value;
				prevLeg.nudPrice.TextAlign = nextLeg.nudPrice.TextAlign;
				prevLeg.nudFinancialLim.Value = nextLeg.nudFinancialLim.Value;
				prevLeg.nudFinancialLim.Text = nextLeg.nudFinancialLim.Text;
				prevLeg.nudMissLegPartial.Value = nextLeg.nudMissLegPartial.Value;
				prevLeg.nudMinParticipation.Value = nextLeg.nudMinParticipation.Value;
				prevLeg.nudMinParticipation.Text = nextLeg.nudMinParticipation.Text;
				prevLeg.nudMaxParticipation.Value = nextLeg.nudMaxParticipation.Value;
				prevLeg.nudMaxParticipation.Text = nextLeg.nudMaxParticipation.Text;
				prevLeg.nudPartialQty.Value = nextLeg.nudPartialQty.Value;
				prevLeg.nudPartialQty.Text = nextLeg.nudPartialQty.Text;
				prevLeg.nudBuyCoef.Value = nextLeg.nudBuyCoef.Value;
				prevLeg.nudBuyCoef.Text = nextLeg.nudBuyCoef.Text;
				prevLeg.nudSellCoef.Value = nextLeg.nudSellCoef.Value;
				prevLeg.nudSellCoef.Text = nextLeg.nudSellCoef.Text;
				prevLeg.nudMissLegQty.Value = nextLeg.nudMissLegQty.Value;
				prevLeg.nudMissLegQty.Text = nextLeg.nudMissLegQty.Text;
				prevLeg.nudWorkDays.Value = nextLeg.nudWorkDays.Value;
				prevLeg.nudWorkDays.Text = nextLeg.nudWorkDays.Text;
				prevLeg.nudWorkDays2.Value = nextLeg.nudWorkDays2.Value;
				prevLeg.nudWorkDays2.Text = nextLeg.nudWorkDays2.Text;
				prevLeg.nudJumpQty.Value = nextLeg.nudJumpQty.Value;
				prevLeg.nudJumpQty.Text = nextLeg.nudJumpQty.Text;
				var item = nextLeg.cmbBookDepth.SelectedItem;
				if(item != null) DataItem<int>.SetSelectedItem(prevLeg.cmbBookDepth, ((DataItem<int>)item).Value);
				prevLeg.UnderlyingLeg = nextLeg.UnderlyingLeg;
			}
			else // Última
			{
				// The last row has no next row to copy from, so it is blanked with placeholders.
				var lastLeg = _legControls[rowIndex];
				lastLeg.cmbSymbol.Text = SYMBOL_NULL;
				lastLeg.rbtBuy.Checked = false;
				lastLeg.rbtSell.Checked = false;
				lastLeg.nudQty.Text = QTY_NULL;
				lastLeg.nudFinancialLim.Text = QTY_NULL;
                lastLeg.txtQtyMult.Text = QTY_NULL;
                lastLeg.txtQtyMult.Text = "";
                lastLeg.nudPrice.Text = "";
                lastLeg.nudFinancialLim.Text = "";
                lastLeg.nudMissLegPartial.Text = "";
                lastLeg.nudMaxParticipation.Text = "";
                lastLeg.nudMinParticipation.Text = "";
                lastLeg.nudMissLegQty.Text = "";
                lastLeg.nudWorkDays.Text = "";
                lastLeg.nudWorkDays2.Text = "";
                lastLeg.nudPartialQty.Text = "";
                lastLeg.nudBuyCoef.Text = "";
                lastLeg.nudSellCoef.Text = "";
                lastLeg.nudJumpQty.Text = "";
                DataItem<int>.SetSelectedItem(lastLeg.cmbBookDepth, 1);
			}
		}

		/// <summary>
		/// Each overload copies the appearance properties of one control kind and then the shared
		/// Control ones. The static types at the call site choose the overload.
		/// </summary>
		private void CopyLegControl(RadioButton from, RadioButton to, int legIndex)
		{
			to.Appearance = from.Appearance;
			to.FlatStyle = from.FlatStyle;
			to.Image = from.Image;
			to.UseVisualStyleBackColor = from.UseVisualStyleBackColor;
			to.TextImageRelation = from.TextImageRelation;
			to.Text = from.Text;
			to.TextAlign = from.TextAlign;
			to.ImageAlign = from.ImageAlign;
			to.TabStop = from.TabStop;
			CopyLegControl((Control)from, to, legIndex);
		}

		private void CopyLegControl(Button from, Button to, int legIndex)
		{
			to.FlatAppearance.BorderSize = from.FlatAppearance.BorderSize;
			to.FlatStyle = from.FlatStyle;
			to.Image = from.Image;
			to.ImageAlign = from.ImageAlign;
			CopyLegControl((Control)from, to, legIndex);
		}

		private void CopyLegControl(ComboBox from, ComboBox to, int legIndex)
		{
			to.FlatStyle = from.FlatStyle;
			to.DropDownWidth = from.DropDownWidth;
			to.DropDownStyle = from.DropDownStyle;
			to.FormattingEnabled = from.FormattingEnabled;
			to.AutoCompleteSource = from.AutoCompleteSource;
			to.AutoCompleteMode = from.AutoCompleteMode;
			CopyLegControl((Control)from, to, legIndex);
		}

		private void CopyLegControl(CmbSymbol2 from, CmbSymbol2 to, int legIndex)
		{
			to.AllowResizeDropDown = from.AllowResizeDropDown;
			to.DropDownSizeMode = from.DropDownSizeMode;
			to.DropDownStyle = from.DropDownStyle;
			to.FlatStyle = from.FlatStyle;
			to.DropSize = from.DropSize;
			CopyLegControl((Control)from, to, legIndex);
		}

		/// <summary>
		/// Names get "#" and the one-based leg number appended, so a copy of nudQty in leg 3 is
		/// named "nudQty#3".
		/// </summary>
		private void CopyLegControl(Control from, Control to, int legIndex)
		{
			to.Name = from.Name + "#" + legIndex.ToString();
			to.Enabled = from.Enabled;
			to.Top = from.Top;
			to.Left = from.Left;
			to.Width = from.Width;
			to.Height = from.Height;
			to.Font = from.Font;
			to.Margin = from.Margin;
			to.ForeColor = from.ForeColor;
			to.Font = from.Font;
		}
		
		/// <summary>
		/// Also shares the Tag object and copies the text; NumLegs uses it only for the external
		/// symbol box.
		/// </summary>
		private void CopyLegControlWithTag(
			Control from, Control to, int legIndex)
		{
			to.Tag = from.Tag;
			to.Text = from.Text;
			CopyLegControl(from, to, legIndex);
		}

		private void CopyLegControl(FlowLayoutPanel from, FlowLayoutPanel to, int legIndex)
		{
			to.WrapContents = from.WrapContents;
			CopyLegControl((Panel)from, (Panel)to, legIndex);
		}

		private void CopyLegControl(Panel from, Panel to, int legIndex)
		{
			to.BorderStyle = from.BorderStyle;
			to.AutoSize = from.AutoSize;
			CopyLegControl((Control)from, (Control)to, legIndex);
		}

		/// <summary>
		/// Copia as propriedades que controlam a aparência dos NumericUpDowns. Nenhum evento funciona.
		///    Para anexar os eventos necessários será necessário modificar o método AssignEvents
		/// </summary>
		private void CopyLegControl(NumericUpDown from, NumericUpDown to, int legIndex)
		{
			to.Maximum = from.Maximum;
			to.Minimum = from.Minimum;
			to.Increment = from.Increment;
			to.DecimalPlaces = from.DecimalPlaces;
			to.ThousandsSeparator = from.ThousandsSeparator;
			TextBox fromTextBox = Utils.GetNumericUpDownTextBox(from);
			// A blank source text stays blank in the copy; otherwise the copy shows its own Value.
			if (fromTextBox.Text.Trim().Length == 0)
			{
				TextBox toTextBox = Utils.GetNumericUpDownTextBox(to);
				toTextBox.Text = "";
			}
			CopyLegControl((Control)from, (Control)to, legIndex);
		}

		private void CopyLegControl(TextBox from, TextBox to, int legIndex)
		{
			to.Text = from.Text;
			CopyLegControl((Control)from, (Control)to, legIndex);
		}


		private void CopyLegControl(Label from, Label to, int legIndex)
		{
			to.AutoSize = from.AutoSize;
			CopyLegControl((Control)from, (Control)to, legIndex);
		}

		/// <summary>
		/// Adds a trailing row when the last row has data, the MaxLegs cap isn't reached and
		/// AutomaticExtraLeg is on. It then sets remove buttons: every row but the last follows
		/// RemoveLegVisible, and the last row shows one only without an automatic extra row.
		/// </summary>
		public void UpdateNumLegs()
		{
			int legIndex = _legControls.Count - 1;
			var lastLeg = _legControls[legIndex];
			if (lastLeg.HasData() && _legControls.Count < _maxLegs && _automaticExtraLeg)
			{
				SetLastLineNull(false);
				Log.Trace("UcSymbolList increasing NumLegs, last leg has data: {0}", lastLeg);
				++NumLegs; // adiciona uma linha
			}
			for (int i = 0; i < _legControls.Count - 1; ++i)
			{
				_legControls[i].btnRemoveLeg.Visible = _removeLegVisible;
			}
			// Ao contrário de todas as outras linhas antes da ultima que tem botão de remover,
			// o botão na última linha depende da propriedade AutomaticExtraLeg
			_legControls[_legControls.Count - 1].btnRemoveLeg.Visible = 
				!_automaticExtraLeg && _removeLegVisible;
		}

		/// <summary>
		/// Sizes the control to the table: the height grows up to MaxHeight, and AutoScroll turns
		/// on once the table reaches it. The width is the table's plus 4, or plus
		/// SYMBOL_LINE_DISTANCE while scrolling. With a table bottom of 300 and MaxHeight 250, the
		/// result is height 250, AutoScroll on and width tlp.Width + 22.
		/// </summary>
		public void UpdateSizeInternal()
		{
			if (this.DesignMode) return;
			// https://stackoverflow.com/questions/2612487/how-to-fix-the-flickering-in-user-controls
			int height = tlp.Bottom;
			Size newSize = this.Size;
			bool hasChanged = false;
			// Returns early when the height already fits and the width matches either of the two
			// possible widths.
			int maxHeight = Math.Min(_maxHeight, height);
			if(maxHeight == newSize.Height)
			{
				if (newSize.Width == tlp.Width + 4 || newSize.Width == tlp.Width + SYMBOL_LINE_DISTANCE)
				{
					// Nada a fazer
					return;
				}
			}
			if(height >= _maxHeight)
			{
				// tem que posicionar para ir pra posição final antes de dar o resize. 
				// Enquanto o AutoScroll estiver falso não tem problema.
				if (_scrollDownOnNewLine && height > this.Height)
					this.VerticalScroll.Value = this.VerticalScroll.Maximum;
				hasChanged |= !this.AutoScroll;
				height = _maxHeight;
				this.AutoScroll = true;
			}
			else
			{
				hasChanged |= this.AutoScroll;
				this.AutoScroll = false;
			}
			newSize.Height = Math.Min(_maxHeight, height);
			if (!this.AutoScroll)
			{
				newSize.Width = tlp.Width + 4;
			}
			else
			{
				newSize.Width = tlp.Width + SYMBOL_LINE_DISTANCE;
			}
			if (this.Size != newSize)
			{
				hasChanged = true;
				this.Size = newSize;
			}
			if(hasChanged) Log.Trace("UcSymbolList.UpdateSize() - Size={0} lblLastColumn.Right={3} AutoScroll={1} maxHeight={2}",
				newSize, this.AutoScroll, _maxHeight, lblLastColumn.Right);
		}

		/// <summary>
		/// Keeps the trailing row in step with its contents. With data it leaves placeholder state
		/// and may show its remove button; when blank, it hides that button and, if more than two
		/// rows exist and neither its symbol nor its quantity box has focus, it becomes a
		/// placeholder row. It also schedules symbol loading for the row if its list is empty.
		/// </summary>
		private void UpdateLastLeg()
		{
			if (_legControls.Count == 0)
				return;
			var lc = _legControls[_legControls.Count - 1];
			if (lc.HasData())
			{ // está preenchida
				lc.btnRemoveLeg.Visible = _removeLegVisible;
				if (IsLastLineNull)
				{
					SetLastLineNull(false);
				}
			}
			else
			{
				// The row isn't turned into a placeholder while the user is typing in its symbol
				// or quantity box.
				if(!lc.cmbSymbol.Focused && !lc.nudQty.Focused)
				{
					if(_legControls.Count > 2)
						SetLastLineNull(true);
				}
				lc.btnRemoveLeg.Visible = false;
			}

			if (SymbolsEnabled && _utils != null && lc.cmbSymbol.Items.Count == 0)
			{
				_utils.ScheduleUpdateSymbols(lc.cmbSymbol);
			}
		}

		/// <summary>
		/// Informa se a última linha está vazia. "Vazia" significa que contém
		/// o "símbolo nulo" (ignorar) e a quantidade nula (ignorar).
		/// </summary>
		private bool IsLastLineNull
		{
			get
			{
				LegControls leg = _legControls[_legControls.Count - 1];
				// A symbol of "  " with a blank quantity gives true. A quantity showing 0 gives
				// false, because only text that is exactly empty counts as unset.
				return (
					leg.cmbSymbol.Text.IsNullOrWhiteSpace() ||
					string.Compare(leg.cmbSymbol.Text, SYMBOL_NULL, true) == 0
					) &&
					leg.nudQty.Text == QTY_NULL;
			}
		}

		/// <summary>
		/// Caso value == true, grayOut =! false e erros foram invalidados.
		/// caso value == false, grayOut = false e o símbolo null é limpo caso tenha sido colocado.
		/// </summary>
		private void SetLineNull(bool value, int i)
		{
			using (_selfUpdate.CreateLock())
			{
				LegControls legC = _legControls[i];
				if (value)
				{ // seta a linha para null
					// The symbol becomes the placeholder only when DataManager knows the current
					// text; unknown text stays as it was typed.
					StockInfo info = DataManager.GetInfo(legC.cmbSymbol.Text.Trim());
					if (info != null)
					{
						legC.cmbSymbol.Text = SYMBOL_NULL;
					}
					// Value is set first and Text second, so the box ends blank instead of showing
					// the zero.
					legC.nudQty.Value = 0;
					legC.nudQty.Text = QTY_NULL;
					legC.rbtBuy.Checked = false;
					legC.rbtSell.Checked = false;
					_utils.ErrorValidator.ValidateSuccess(legC.rbtBuy);
					_utils.ErrorValidator.ValidateSuccess(legC.rbtSell);
				}
				else
				{ // seta a linha para "normal"
					if (string.Compare(legC.cmbSymbol.Text, SYMBOL_NULL, true) == 0)
					{
						legC.cmbSymbol.Text = "";
					}
					if (legC.nudQty.Text == QTY_NULL)
					{
						legC.nudQty.Text = "";
					}
				}
				{
					// Placeholder rows turn gray and normal rows get normal text color. The work
					// days box stays gray whenever its column is in automatic mode.
					var color = value ? Color.Gray : SystemColors.WindowText;
					legC.nudQty.ForeColor = color;
					legC.nudPrice.ForeColor = color;
					legC.cmbSymbol.ForeColor = color;
					legC.nudJumpQty.ForeColor = color;
					legC.nudMissLegQty.ForeColor = color;
					legC.txtRate.ForeColor = color;
					legC.txtQtyMult.ForeColor = color;
					// A normal row shows its remove button unless it is the automatic trailing row
					// or remove buttons are off.
					if (value)
						legC.btnRemoveLeg.Visible = false;
					else
						legC.btnRemoveLeg.Visible =
							_removeLegVisible && (i < _legControls.Count - 1 || !_automaticExtraLeg);
					if (this.chkWorkDays.Checked)
						legC.nudWorkDays.ForeColor = color;
					else
						legC.nudWorkDays.ForeColor = Color.Gray;
				}
			}
		}

		private void SetLastLineNull(bool value)
		{
			SetLineNull(value, _legControls.Count - 1);
		}

		private void btnRemoveLeg_LocationChanged(object sender, EventArgs e)
		{
		}

		private bool GetColumnVisible(int colIndex)
		{
			return !_invisibleColumns.Contains(colIndex);
		}

		/// <summary>
		/// Updates the hidden set, resets the column style to AutoSize and sets Visible on every
		/// table control in the column, header and rows alike. An AutoSize column is sized by its
		/// visible controls, so a hidden column takes no width.
		/// </summary>
		private void SetColumnVisible(int colIndex, bool value)
		{
			if(value) 
				_invisibleColumns.Remove(colIndex);
			else 
				_invisibleColumns.Set(colIndex);

			var columnStyle = new ColumnStyle(SizeType.AutoSize);
			while (tlp.ColumnStyles.Count <= colIndex) tlp.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); // Mono loads no column styles from resources
			// The style is replaced on every call, so a size type set elsewhere for this column is
			// lost.
			tlp.ColumnStyles[colIndex] = columnStyle;

			foreach (Control ctrl in tlp.Controls)
			{
				if (tlp.GetCellPosition(ctrl).Column == colIndex)
					ctrl.Visible = value;
			}
		}

		/// <summary>
		/// Signals a resize only while the parent form is visible, and never while _resizing is
		/// set.
		/// </summary>
		private void tlp_Resize(object sender, EventArgs e)
		{
			if (_resizing) return;
			var form = this.ParentForm;
			if(_updateSize != null && form != null && form.Visible)
				_updateSize.Signal();
		}
		#endregion

		#region Events

		/// <summary>
		/// The timer is switched off before QtyControlTextChanged is raised, so each arming
		/// produces at most one event.
		/// </summary>
		private void tmQtyChanged_Tick(object sender, EventArgs e)
		{
			this.tmQtyChanged.Enabled = false;
			if (QtyControlTextChanged != null)
				QtyControlTextChanged();
		}

		/// <summary>
		/// Keeps the table's background the same as the control's.
		/// </summary>
		private void UcSymbolList_BackColorChanged(object sender, EventArgs e)
		{
			tlp.BackColor = this.BackColor;
		}

		#endregion

	}
}
