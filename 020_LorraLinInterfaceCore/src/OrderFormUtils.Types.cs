using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core
{
	public partial class OrderFormUtils
	{
		/// <summary>
		/// How a symbol box is configured.
		/// </summary>
		[Flags]
		public enum SymbolOptions
		{
			None = 0,
			DefaultValidation = 1
		}

		/// <summary>
		/// Checks and behaviour of a ticket field (quantity, price, rate, ...), combined with |.
		/// </summary>
		[Flags]
		public enum ValidationOptions : long
		{
			None = 0,
			AcceptXKey = 1L << 0,
			AllCate = 1L << 1,
			AllowEmptyText = 1L << 2,
			CheckCompulsory = 1L << 3,
			CheckFatFinger = 1L << 4,
			CheckIfQtyIsBiggerThanZero = 1L << 5,
			CheckIfQtyIsBiggerThanZeroAfterApplyingProp = 1L << 6,
			CheckIfQtyIsMod100 = 1L << 7,
			DefaultAndEmpty = 1L << 8,
			DoNotAllowExternalMultiple = 1L << 9,
			DoNotAllowNegatives = 1L << 10,
			DoNotAllowZeros = 1L << 11,
			Enabled = 1L << 12,
			FatFinger = 1L << 13,
			HigherThanZero = 1L << 14,
			IncrementWithShortcut = 1L << 15,
			IndFatFinger = 1L << 16,
			Limited = 1L << 17,
			LotSize = 1L << 18,
			LowerThanOrderQty = 1L << 19,
			Mandatory = 1L << 20,
			MaxMinAllowed = 1L << 21,
			MaxValue = 1L << 22,
			MinMax = 1L << 23,
			NoOddValuesWhileInTheAuction = 1L << 24,
			NoOverOffer = 1L << 25,
			NotEmpty = 1L << 26,
			NotNegative = 1L << 27,
			NotNull = 1L << 28,
			OnlyRolloverMultiple = 1L << 29,
			OrderQtyIncrementConfig = 1L << 30,
			Positive = 1L << 31,
			PositiveNumber = 1L << 32,
			QtyConfig = 1L << 33,
			QtyFatFinger = 1L << 34,
			Quantity = 1L << 35,
			Rate = 1L << 36,
			RoundLot = 1L << 37,
			RoundLotProportional = 1L << 38,
			StartZero = 1L << 39,
			Tick = 1L << 40,
			UpdateQtyMultiple = 1L << 41,
			UpperLimit = 1L << 42,
			Validate_LessThanOpponent = 1L << 43,
			Validate_LotSize = 1L << 44,
			Validate_Max = 1L << 45,
			Validate_NegativeValues = 1L << 46,
			Validate_Required = 1L << 47,
			ValidNonZero = 1L << 48,
			ValidOrEmpty = 1L << 49,
			ValidOrZero = 1L << 50,
			ValueGreaterZero = 1L << 51,
		}

		/// <summary>
		/// Which symbol types a symbol type list offers; every exchange type by default, "All"
		/// only when asked.
		/// </summary>
		public class SymbolTypeListOptions
		{
			public SymbolTypeListOptions()
			{
				ListBvspStocks = true;
				ListBvspOptions = true;
				ListBvspIndices = true;
				ListBmfOptions = true;
				ListBmfFutures = true;
				ListBmfIndex = true;
				ListBmfOther = true;
			}

			public bool ListBvspStocks { get; set; }
			public bool ListBvspOptions { get; set; }
			public bool ListBvspIndices { get; set; }
			public bool ListBmfOptions { get; set; }
			public bool ListBmfFutures { get; set; }
			public bool ListBmfIndex { get; set; }
			public bool ListBmfOther { get; set; }
			public bool ListAll { get; set; }

			/// <summary>
			/// Whether the list offers symbols of this type.
			/// </summary>
			public bool IsSet(SymbolType type)
			{
				switch (type)
				{
					case SymbolType.BvspStock: return ListBvspStocks;
					case SymbolType.BvspOption: return ListBvspOptions;
					case SymbolType.BvspIndex: return ListBvspIndices;
					case SymbolType.BmfOption:
					case SymbolType.BmfFOption: return ListBmfOptions;
					case SymbolType.BmfFut: return ListBmfFutures;
					case SymbolType.BmfIndexFut: return ListBmfIndex;
					case SymbolType.BmfOther: return ListBmfOther;
					case SymbolType.All: return ListAll;
					default: return false;
				}
			}

			/// <summary>
			/// Offers only these types.
			/// </summary>
			public void SetOnly(params SymbolType[] types)
			{
				var set = new HashSet<SymbolType>(types);
				ListBvspStocks = set.Contains(SymbolType.BvspStock);
				ListBvspOptions = set.Contains(SymbolType.BvspOption);
				ListBvspIndices = set.Contains(SymbolType.BvspIndex);
				ListBmfOptions = set.Contains(SymbolType.BmfOption) || set.Contains(SymbolType.BmfFOption);
				ListBmfFutures = set.Contains(SymbolType.BmfFut);
				ListBmfIndex = set.Contains(SymbolType.BmfIndexFut);
				ListBmfOther = set.Contains(SymbolType.BmfOther);
				ListAll = set.Contains(SymbolType.All);
			}
		}

		/// <summary>
		/// What a ticket keeps about one symbol box (its Tag): the controls that follow the symbol
		/// (quantities, prices, rates, work days, book depth) and the symbol list state. Signal
		/// refills the symbol list on the UI thread.
		/// </summary>
		public class SymbolData
		{
			readonly UiSignal _updateSignal;
			SymbolOptions _options;

			public SymbolData(OrderFormUtils utils, ComboBox cmbSymbol, ComboBox cmbSymbolType)
			{
				CmbSymbol = cmbSymbol;
				CmbSymbolType = cmbSymbolType;
				SymbolType = SymbolType.All;
				FillSymbolsOnFocus = true;
				// The lot quantities are rescaled from when the symbol's own lot is known (as an empty symbol's on a new order).
				RoundLot = Config.User.DefaultRoundLot;
				RelatedQtyTextBoxes = new List<TextBox>();
				RelatedQtyUpDowns = new List<NumericUpDown>();
				ProportionalQtyTextBoxes = new List<TextBox>();
				ProportionalQtyUpDowns = new List<NumericUpDown>();
				RelatedPriceTxts = new List<TextBox>();
				RelatedPriceNuds = new List<NumericUpDown>();
				RelatedPriceDiffNuds = new List<NumericUpDown>();
				RelatedCashQtyTxts = new List<TextBox>();
				RelatedCashQtyNuds = new List<NumericUpDown>();
				WorkDays = new List<NumericUpDown>();
				_updateSignal = new UiSignal(cmbSymbol, "SymbolData.UpdateSymbols");
				_updateSignal.Callback += () =>
				{
					if (CmbSymbolType != null)
						utils.UpdateSymbols(CmbSymbol, CmbSymbolType);
					else
						utils.UpdateSymbols(CmbSymbol, SymbolType);
				};
			}

			public ComboBox CmbSymbol { get; private set; }
			public ComboBox CmbSymbolType { get; private set; }
			public SymbolType SymbolType { get; set; }

			/// <summary>
			/// Setting the options also sets CmbSymbolDefaultValidation.
			/// </summary>
			public SymbolOptions Options
			{
				get { return _options; }
				set
				{
					_options = value;
					CmbSymbolDefaultValidation = (value & SymbolOptions.DefaultValidation) != 0;
				}
			}

			public bool CmbSymbolDefaultValidation { get; set; }

			/// <summary>
			/// The symbol list is filled on the box's first focus (unless a signal filled it).
			/// </summary>
			public bool FillSymbolsOnFocus { get; set; }

			/// <summary>
			/// True once the symbol list was asked to refill (Signal).
			/// </summary>
			public bool IsSignaled { get; private set; }

			/// <summary>
			/// Index of the symbol's leg in a multi-leg list.
			/// </summary>
			public int Row { get; set; }

			public int RoundLot { get; set; }

			public List<TextBox> RelatedQtyTextBoxes { get; private set; }
			public List<NumericUpDown> RelatedQtyUpDowns { get; private set; }
			public List<TextBox> ProportionalQtyTextBoxes { get; private set; }
			public List<NumericUpDown> ProportionalQtyUpDowns { get; private set; }
			public List<TextBox> RelatedPriceTxts { get; private set; }
			public List<NumericUpDown> RelatedPriceNuds { get; private set; }
			public List<NumericUpDown> RelatedPriceDiffNuds { get; private set; }
			public List<TextBox> RelatedCashQtyTxts { get; private set; }
			public List<NumericUpDown> RelatedCashQtyNuds { get; private set; }

			public List<NumericUpDown> WorkDays { get; private set; }
			public Label LblWorkDays { get; set; }
			public CheckBox ChkAutoWorkDays { get; set; }
			public bool NudWorkDaysDefaultValidation { get; set; }

			public TextBox TxtRate { get; set; }
			public Label LblRateSource { get; set; }

			/// <summary>
			/// True when the rate was typed by the user (not filled from the rate source).
			/// </summary>
			public bool IsTypedRate { get; set; }

			public ComboBox CmbBookDepth { get; set; }
			public bool HasBookDepth0 { get; set; }
			public int MinBookDepth { get; set; }
			public int MaxBookDepth { get; set; }

			/// <summary>
			/// Refills the symbol list (again) on the UI thread.
			/// </summary>
			public void Signal()
			{
				IsSignaled = true;
				_updateSignal.Signal();
			}
		}

		/// <summary>
		/// What a ticket keeps about one quantity box (its Tag).
		/// </summary>
		public class QtyData
		{
			public SymbolData SymbolData { get; set; }
			public ValidationOptions Options { get; set; }
		}

		/// <summary>
		/// A client/account box of the ticket, with its label and index.
		/// </summary>
		public class ClientAccountData
		{
			public ClientAccountData(ComboBox cmb, Label lbl, int clientIndex)
			{
				Cmb = cmb;
				Lbl = lbl;
				ClientIndex = clientIndex;
			}

			public ComboBox Cmb { get; private set; }
			public Label Lbl { get; private set; }
			public int ClientIndex { get; private set; }
		}

		/// <summary>
		/// What a ticket keeps about one price box (its Tag): its symbol and the name shown in messages.
		/// </summary>
		public class PriceData
		{
			public SymbolData SymbolData { get; set; }
			public string Name { get; set; }
		}

		/// <summary>
		/// What a ticket keeps about its book depth box (its Tag): its symbol and the exchange its list
		/// was last filled for (NOTSET until then).
		/// </summary>
		public class BookDepthData
		{
			public SymbolData SymbolData { get; set; }
			public LorraLin.Fix.Exchange Exchange { get; set; }
		}

		/// <summary>
		/// What a ticket keeps about its max show box (its Tag): the check box that turns it on and its symbol.
		/// </summary>
		public class MaxShowData
		{
			public MaxShowData(CheckBox chkMaxShow, SymbolData symbolData)
			{
				ChkMaxShow = chkMaxShow;
				SymbolData = symbolData;
			}

			public CheckBox ChkMaxShow { get; private set; }
			public SymbolData SymbolData { get; private set; }
		}
	}
}
