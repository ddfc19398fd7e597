/*
 * Exposes one leg of a virtual order to the interface by combining two sources: the order
 * definition in _vo and the latest execution report in _ve. The VirtualExecReport setter is the
 * entry point for new reports. It stores the report, updates the status, quantity history, robot
 * order and progress cache, and then derives the market, execution and used coefficients for the
 * order's strategy, applying leg inversion. The getters choose per property whether the order or
 * the report takes priority, using _lastWasVo for some of them and _symbolIndex to pick the leg.
 * They format the result for display, usually returning an empty string when data is missing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	internal partial class VirtualOrderItem : VirtualOrderOrCompositeItem, IVirtualOrderItem, IUiOrder, LorraLin.Common.UI.IVisibleInControl, LorraLin.Common.Interfaces.IActionListProvider
	{
		#region Properties

		public VirtualExecReport VirtualExecReport
		{
			get { return _ve; }
			set
			{
				// Computed before _ve is replaced so old and new quantities can be compared; the
				// first report, with _ve still null, always counts as a change. The incoming value
				// is dereferenced here, so callers must pass a non-null report.
				bool progressChanged = _ve == null || _ve.ConfAccumQty != value.ConfAccumQty || _ve.SentAccumQty != value.SentAccumQty || _ve.OrderQty != value.OrderQty;
				_ve = value;
				// Marks the report as the most recent source; OrigClOrdID and FinancialLimValue
				// read from _ve first while this flag is false.
				_lastWasVo = false;
				// An unknown status leaves the previously stored status in place instead of
				// overwriting it.
				if (value.Status != VirtualOrderStatus.VOSunknown)
					_lastStatus = CorrectStatus(value.Status);
				UpdateQtyHistory(value);
				_robotOrder.UpdateVe(SymbolIndex, value, OrderSideValue);
				// The cached progress is cleared only when confirmed, sent or ordered quantity
				// moved, so an unchanged report keeps the cached value.
				if (progressChanged)
					DirtyProgress();
				// Inversion starts from the order's own flag. Without an order the setter returns
				// before the coefficient switches, so the coefficients keep whatever values they
				// had.
				bool inverted = false;
                if (_vo != null)
                    inverted = _vo.InvertOnInterface;
				if (_vo == null)
					return;

                // Leg-dependent inversion: with HasRevertTol, legs in the upper half by integer
                // division are flipped. Example: NumLegs 4 flips indices 2 and 3; NumLegs 3 gives
                // 3/2 = 1, so indices 1 and 2 flip.
                switch (_vo.TargetStrategy)
				{
					case StrategyAlgorithm.VS_Investor:
                        if (_vo.HasRevertTol && (SymbolIndex >= NumLegs / 2))
                            inverted = !inverted;
                        break;
                    case StrategyAlgorithm.AP_CrossMarket:
						// For CrossMarketRCB an inverted non-result line is shown uninverted and
						// skips the HasRevertTol flip; the result line keeps its inversion.
						if (inverted && _vo.SpreadMethod == SpreadMethod.CrossMarketRCB && !IsResultLine)
							inverted = false; //inversion dropped for CrossMarketRCB spread, shown only in the result line
						else if (_vo.HasRevertTol && (SymbolIndex >= NumLegs / 2))
							inverted = !inverted;
						break;
					default:
						break;
				}

				// Chooses which report fields feed _coefMarket, _execCoef and _usedCoef and sets
				// the label stored alongside each one.
				switch (_vo.TargetStrategy)
				{
					// Uses differences only: negated when inverted, then scaled by
					// InterfaceMultiplier. Example: MarketDif 0.5, inverted, multiplier 100 gives
					// -50.
					case StrategyAlgorithm.StockVsIndex:
						if (_ve.MarketDif != null)
                        {
							_coefMarket = _ve.MarketDif.Value;
							if (inverted)
								_coefMarket = -_coefMarket.Value;
							if (_vo != null)
								_coefMarket = _coefMarket * _vo.InterfaceMultiplier;
							_coefMarketSource = Resources.CoefMercTooltipText;
						}
						if (_ve.ExecDif != null)
                        {
							_execCoef = _ve.ExecDif.Value;
							if (inverted)
								_execCoef = -_execCoef.Value;
							if (_vo != null)
								_execCoef = _execCoef * _vo.InterfaceMultiplier;
							_execCoefSource = Resources.CoefExecTooltipText;
						}
						break;
					case StrategyAlgorithm.VWAP:
					case StrategyAlgorithm.Pov:
						// A zero VWAP variable clears both the coefficient and its label, so
						// nothing is shown.
						if (_ve.VwapVariable != 0)
						{
							_coefMarket = _ve.VwapVariable;
							_coefMarketSource = "VWAP variable";
						}
						else
						{
							_coefMarket = null;
							_coefMarketSource = null;
						}
						break;
					// These strategies leave all three coefficients and labels untouched, so
					// values from earlier reports remain.
					case StrategyAlgorithm.TWAP:
					case StrategyAlgorithm.SpreadMaker:
					case StrategyAlgorithm.SpreadRatio:
					case StrategyAlgorithm.Box:
					case StrategyAlgorithm.Rollover:
					case StrategyAlgorithm.LongShort:
					case StrategyAlgorithm.Pairs:
					case StrategyAlgorithm.Basket:
					case StrategyAlgorithm.Iceberg:
					case StrategyAlgorithm.Hedge:
					case StrategyAlgorithm.Portfolio:
					case StrategyAlgorithm.Sniper:
					case StrategyAlgorithm.CrossMarket:
						break;
					default:
						// Market coefficient in priority order: strategy coefficient, ratio,
						// difference, sigma; the first non-null wins. Ratios invert by reciprocal,
						// differences and sigmas by negation, and only differences are scaled by
						// the multiplier. Example: MarketRatio 1.25 inverted gives 0.8.
						if (_ve.StrategyCoefficient != null)
						{
							_coefMarket = _ve.StrategyCoefficient.Value;
							_coefMarketSource = "Coef. da Estratégia do Mercado";
						}
						else if (_ve.MarketRatio != null)
						{
							_coefMarket = (double)_ve.MarketRatio.Value;
							if (inverted)
								if (_coefMarket != 0)
									_coefMarket = 1 / _coefMarket.Value;
							_coefMarketSource = "Razão do Mercado";
						}
						else if (_ve.MarketDif != null)
						{
							_coefMarket = _ve.MarketDif.Value;
							if (inverted)
								_coefMarket = -_coefMarket.Value;
							if (_vo != null)
								_coefMarket = _coefMarket * _vo.InterfaceMultiplier;
							_coefMarketSource = "Dif. do Mercado";
						}
						else if (_ve.MarketSigma != null)
                        {
							_coefMarket = (double)_ve.MarketSigma.Value;
							if (inverted)
								_coefMarket = -_coefMarket.Value;
							_coefMarketSource = "Sigma do Mercado";
						}

						// Same rules as the market coefficient but without a strategy coefficient:
						// ratio, then difference, then sigma.
						if (_ve.ExecRatio != null)
						{
							_execCoef = (double)_ve.ExecRatio.Value;
							if (inverted)
								_execCoef = 1 / _execCoef.Value;
							_execCoefSource = "Razão da Estratégia da Execução";
						}
						else if (_ve.ExecDif != null)
						{
							_execCoef = _ve.ExecDif.Value;
							if (inverted)
								_execCoef = -_execCoef.Value;
							if (_vo != null)
								_execCoef = _execCoef * _vo.InterfaceMultiplier;
							_execCoefSource = "Dif da Estratégia da Execução";
						}
						else if (_ve.ExecSigma != null)
		                {
							_execCoef = (double)_ve.ExecSigma.Value;
							if (inverted)
								_execCoef = -_execCoef.Value;
							_execCoefSource = "Sigma da Estratégia da Execução";
						}

						// A used value with magnitude below 0.0001 returns from the setter at
						// once, keeping the previous _usedCoef and also skipping the
						// FinPercentAdder override below. Example: UsedDif 0.00005 returns here.
						if (_ve.UsedRatio != null)
						{
							if (Math.Abs(_ve.UsedRatio.Value) < 0.0001)
								return;
							_usedCoef = _ve.UsedRatio;
							if (inverted)
								_usedCoef = 1 / _usedCoef.Value;
		                    _usedCoefSource = Resources.Ratio;
						}
						else if (_ve.UsedDif != null)
						{
							if (Math.Abs(_ve.UsedDif.Value) < 0.0001)
								return;
							_usedCoef = (double)_ve.UsedDif.Value;
							if (inverted)
								_usedCoef = -_usedCoef.Value;
							if (_vo != null)
								_usedCoef = _usedCoef * _vo.InterfaceMultiplier;
		                    _usedCoefSource = Resources.Difference;
						}
						else if (_ve.UsedSigma != null)
						{
							if (Math.Abs(_ve.UsedSigma.Value) < 0.0001)
								return;
							_usedCoef = (double)_ve.UsedSigma.Value;
							if (inverted)
								_usedCoef = -_usedCoef.Value;
							_usedCoefSource = "Sigma do Mercado";
						}
						// When FinPercentAdder is a number and InversibleDifferenceTol is zero, it
						// replaces whichever used coefficient was picked above, after passing
						// through FilterInvalidValues.
						if (!double.IsNaN(_vo.FinPercentAdder) && _vo.InversibleDifferenceTol == 0)
						{
							_usedCoef = FilterInvalidValues(_vo.FinPercentAdder);
							_usedCoefSource = "Giro de Carteira - Aporte 'Porcentagem'";
						}
						break;
				}
			}
		}
        #endregion Properties
        /// <summary>
        /// Holds a report that is only stored and returned here; nothing in this part reads it.
        /// </summary>
        public VirtualExecReport StatusChangedVe
		{
			get { return _statusChangedVe; }
			set { _statusChangedVe = value; }
		}

		public double PlaceOrderIndex
		{
			get
			{ return _placeOrderIndex; }
			set
			{ _placeOrderIndex = value; }
		}
		#region Private methods
		/// <summary>
		/// Clears the cached progress; the setter calls this only when quantities differ.
		/// </summary>
		void DirtyProgress()
		{
			_progress = null;
		}
		#endregion

		#region IVirtualOrderItem Members

		/// <summary>
		/// Resolves the display name of the order's robot by scanning DataManager.Robots. When
		/// EnteringFirmName is set, firm and robot id must both match, and an empty FullName falls
		/// back to id plus firm. When no robot matches, the raw id is returned. Without an order or
		/// robot id the result is an empty string.
		/// </summary>
		public string RobotId
		{
			get
			{
				bool hasROId = _vo?.RobotID != null;
				if (!hasROId)
					return "";
				var robots = DataManager.Robots;
				for (int i = 0; i < robots.Count; i++)
				{
					if (_vo.EnteringFirmName != null)
					{
						if ((robots[i].EnteringFirmName == _vo.EnteringFirmName) && (robots[i].RobotId == _vo.RobotID))
						{
							if (string.IsNullOrEmpty(robots[i].FullName))
								return _vo.RobotID + _vo.EnteringFirmName;

							return robots[i].FullName;
						}
					}
					else
					{
						if (robots[i].RobotId == _vo.RobotID)
						{
							if (string.IsNullOrEmpty(robots[i].FullName))
								return _vo.RobotID;

							return robots[i].FullName;
						}
					}
				}
				return _vo.RobotID;
			}
		}

		/// <summary>
		/// Returns the original id when it is nonzero, otherwise the current id.
		/// </summary>
		public string VirtualOrderId
		{
			get
			{
                if (_vo == null)
                    return "<null ID>";
				if (_vo.OrigVirtualOrderID == 0)
					return VirtualOrderIdValue.ToString();
				return _vo.OrigVirtualOrderID.ToString();
			}
		}

		public string ShortDesc
		{
			get
			{
				if (RobotId == null)
					return "#" + VirtualOrderId;
				return "#" + RobotId + " - " + VirtualOrderId;
			}
		}

		/// <summary>
		/// Prefers the order's id over the report's, and returns null when neither exists.
		/// </summary>
		public long? VirtualOrderIdValue
		{
			get
			{
				if (_vo != null)
					return _vo.VirtualOrderID;
				if (_ve != null)
					return _ve.VirtualOrderID;
				return null;
			}
		}

		/// <summary>
		/// Adds the robot prefix only when DataManager reports several robot ids and RobotId is
		/// non-empty. Example: "R1 - 123"; otherwise just "123".
		/// </summary>
		public string FullVirtualOrderId
		{
			get
			{
				string roVoId = OrigVirtualOrderIdValue?.ToString() ?? "";

				if (!DataManager.HasMultipleRobotIds || string.IsNullOrEmpty(RobotId))
					return roVoId;

				return string.Format("{0} - {1}", RobotId, roVoId);
			}
		}

		/// <summary>
		/// Always joins with a dash, so an empty RobotId yields "-123".
		/// </summary>
		public string RobotIdAndVirtualOrderId
		{
			get
			{
				string roVoId = OrigVirtualOrderIdValue?.ToString() ?? "";
				return string.Format("{0}-{1}", RobotId, roVoId);
			}

		}

		/// <summary>
		/// An OrigVirtualOrderID of zero is treated as unset and falls back to the current id.
		/// </summary>
		public long? OrigVirtualOrderIdValue
		{
			get
			{
				if (_vo != null && _vo.OrigVirtualOrderID != 0)
					return _vo.OrigVirtualOrderID;

				return VirtualOrderIdValue;
			}
		}

		/// <summary>
		/// Builds a one-line summary. It contains the id (or ClOrdID when there is no id), ".leg"
		/// for multi-leg orders and a side letter, then symbols with sides and the client. After
		/// that come the strategy name, the coefficient pair or the average price and VWAP period,
		/// and each leg's confirmed quantity over its ordered quantity.
		/// </summary>
		public string OrderDesc
		{
			get
			{
                UiStrategy theStrategy = UiStrategy;
				StringBuilder sb = new StringBuilder(32);
				if (VirtualOrderIdValue!=null)
                {
                    sb.Append("#");
                    sb.Append(FullVirtualOrderId);
                }
				else
                {
                    sb.Append("ClOrdID: ");
                    sb.Append(ClOrdID);
				}

				if (NumLegs > 1)
				{
					sb.Append(".");
					sb.Append(SymbolIndex);
				}

				sb.Append(" - ");
				// The C/V side letter is written only for a known strategy that is neither spread
				// nor multi-leg.
				if (theStrategy != UiStrategy.None && !Utils.IsSpreadOrMultileg(theStrategy))
				{
					if (OrderSideValue == IxnoZa.Structures.OrderSide.OSbuy)
						sb.Append("C ");
					else if (OrderSideValue == IxnoZa.Structures.OrderSide.OSsell)
						sb.Append("V ");
				}

				if (_vo != null)
                {
                    // VS_Arbitrage shows only the first symbol; other strategies join every symbol
                    // with '/' and add the side abbreviation when a side exists at that index.
                    switch (_vo.TargetStrategy)
                    {
						case StrategyAlgorithm.VS_Arbitrage:
							if (_vo.Symbols.Count > 0)
							{
                                sb.Append(_vo.Symbols[0]);
                            }
							break;
						default:
							for (int i = 0; i < _vo.Symbols.Count; ++i)
							{
								if (i != 0)
									sb.Append('/');
								sb.Append(_vo.Symbols[i]);
								if (_vo.OrderSides.Count > i)
									sb.Append(" " + Utils.GetSideAbreviation(_vo.OrderSides[i]));
							}
                            break;
                    }
                    // The client is looked up from the order's two accounts and its name is
                    // appended unconditionally.
                    TradingClient client = DataManager.GetClient(_vo.BVSPAccount, _vo.BMFAccount, false, true);
					sb.Append(" - " + client.NameWithAccounts);
				}

				sb.Append(" - ");
				if (_vo != null)
					sb.Append(Utils.GetStrategyName(theStrategy));
				else
					sb.Append(Utils.GetStrategyName(StrategyValue));

				//deal with ppc for some strategies
				if (theStrategy != UiStrategy.None)
				{
					if (Utils.IsSpreadOrMultileg(theStrategy))
					{
						// When no execution coefficient is available, "n exec" is shown if the
						// confirmed quantity is zero or null, and "?" otherwise.
						string ppcRatio = ExecCoef;
						if (string.IsNullOrEmpty(ppcRatio))
						{
							if ((ConfAccumQtyValue ?? 0) == 0)
								ppcRatio = "n exec";
							else
								ppcRatio = "?";
						}
						sb.Append(" - ");
						sb.Append(ppcRatio);
						sb.Append("/");
						sb.Append(SelCoef);
					}
					else
					{
						sb.Append(" - ");
						sb.Append(ConfAveragePrice);
						sb.Append("/");
						sb.Append(VwapPeriod);
					}
				}

				// For each leg, the item matching order id, symbol and side is fetched from
				// DataManager, and its confirmed quantity is printed over the leg's ordered
				// quantity, for example " 300/1,000" with N0 grouping. Legs with zero quantity or
				// with no item or report are skipped.
				if (_vo != null && _ve != null)
				{
					sb.Append(" -");
					for (int i = 0; i < _vo.OrderQtys.Count; ++i)
					{
						if (i < _vo.Symbols.Count && i < _vo.OrderSides.Count)
						{
							VirtualOrderItem voi = DataManager.GetBaseVirtualOrderItemFor(_vo.VirtualOrderID, _vo.Symbols[i], _vo.OrderSides[i]) as VirtualOrderItem;
							if (voi != null && _vo.OrderQtys.Count > i && _vo.OrderQtys[i] != 0 && voi.VirtualExecReport != null)
							{
								sb.Append(" " + voi.VirtualExecReport.ConfAccumQty.ToString("N0") + "/" + _vo.OrderQtys[i].ToString("N0"));
							}
						}
					}
				}
				return sb.ToString();
			}
		}

		string IUiOrder.OrderDescription
		{
			get { return OrderDesc; }
		}

		/// <summary>
		/// Returns "?" without an order or for a negative index. An index beyond the order's
		/// symbols falls back to the report's symbol and is "?" otherwise; all other indices read
		/// the leg's symbol.
		/// </summary>
		public string Symbol
		{
			get
			{
				if (_vo == null || _symbolIndex < 0)
					return "?";
				if (_symbolIndex >= _vo.Symbols.Count && _ve != null && _ve.Symbol != null)
				{
					return _ve.Symbol;
				}
				if (_symbolIndex >= _vo.Symbols.Count)
					return "?";
				return _vo.Symbols[_symbolIndex];
			}
		}

		/// <summary>
		/// Yields the symbol only for leg 0 and null for every other leg.
		/// </summary>
		public string Symbol0
		{
			get
			{
				if (_symbolIndex != 0)
					return null;
				return Symbol;
			}
		}

		/// <summary>
		/// Yields the symbol only for leg 1 and null for every other leg.
		/// </summary>
		public string Symbol1
		{
			get
			{
				if (_symbolIndex != 1)
					return null;
				return Symbol;
			}
		}

		public IEnumerable<string> Symbols
		{
			get
			{
				var vo = _vo;
				if (vo != null)
					return vo.Symbols;
				return new EmptyEnumerable<string>();
			}
		}

		public int SymbolsCount
		{
			get
			{
				VirtualOrder vo = _vo;
				if (vo != null)
					return vo.Symbols.Count;
				return 0;
			}
		}

		/// <summary>
		/// With more than one order id, returns the entry for this leg, or "" when the list is too
		/// short. Otherwise it uses the order's single id, then the report's; the result is never
		/// null.
		/// </summary>
		public string OrderID
		{
			get
			{
				string val = null;
				if (_vo != null && _vo.OrderIDs != null && _vo.OrderIDs.Count > 1)
				{
					int id = SymbolIndex;
					if (_vo.OrderIDs.Count > id)
						return _vo.OrderIDs[id];
					return "";
				}
				if (_vo != null && !String.IsNullOrEmpty(_vo.OrderID))
					val = _vo.OrderID;
				else if (_ve != null)
					val = _ve.OrderID;
				if (val != null)
					return val;
				return "";
			}
		}

		/// <summary>
		/// The order's ClOrdID wins over the report's; the result is never null.
		/// </summary>
		public string ClOrdID
		{
			get
			{
				if (_vo != null && _vo.ClOrdID != null)
					return _vo.ClOrdID;
				if (_ve != null && _ve.ClOrdID != null)
					return _ve.ClOrdID;
				return "";
			}
		}

		/// <summary>
		/// The source follows _lastWasVo: the order when it was updated last, otherwise the report.
		/// </summary>
		public string OrigClOrdID
		{
			get
			{
				string val = null;
				if (_lastWasVo && _vo != null)
					val = _vo.OrigClOrdID;
				else if (_ve != null)
					val = _ve.OrigClOrdID;
				if (val != null)
					return val;
				return "";
			}
		}


		public bool HasSymbol(string symbol)
		{
			return _vo != null && _vo.Symbols.Contains(symbol);
		}

		public string SecondaryErrorDescription
		{
			get { return _secondaryErrorDescription; }
			set { _secondaryErrorDescription = value; }
		}

		public string OrderSide
		{
			get { return Utils.GetSideAbreviation(OrderSideValue); }
		}

		/// <summary>
		/// A "_RESULT" symbol, compared case-insensitively, has no side. Otherwise a non-None
		/// report side wins, then the leg's side in the order, then the order's single side.
		/// </summary>
		public OrderSide OrderSideValue
		{
			get
			{
				if (string.Compare(Symbol, "_RESULT", true) == 0)
					return IxnoZa.Structures.OrderSide.OSNone;

				if (_ve != null && _ve.OrderSide != null && _ve.OrderSide != IxnoZa.Structures.OrderSide.OSNone)
					return _ve.OrderSide.Value;

				if (_vo != null)
				{
					if (_symbolIndex != -1 && _vo.OrderSides.Count > _symbolIndex)
						return _vo.OrderSides[_symbolIndex];

					return _vo.OrderSide;
				}

				return IxnoZa.Structures.OrderSide.OSNone;
			}
			// Writes the side to both the report and the order. The order's side list is padded
			// with OSNone up to this leg; for example, index 2 on an empty list adds three entries
			// before setting [2].
			set
			{
				if (_ve != null)
					_ve.OrderSide = value;
				if (_vo != null)
				{
					if (_symbolIndex != -1)
					{
						while (_vo.OrderSides.Count <= _symbolIndex)
							_vo.OrderSides.Add(IxnoZa.Structures.OrderSide.OSNone);

						_vo.OrderSides[_symbolIndex] = value;
					}
					else
						_vo.OrderSide = value;
				}
			}
		}

		/// <summary>
		/// Side of the first leg: the order's list, then the order's single side, then the robot
		/// order's report; it is None when there is no order.
		/// </summary>
		public OrderSide OrderSide0Value
		{
			get
			{
				VirtualOrder vo = _vo;
				if (vo != null)
				{
					if (vo.OrderSides.Count > 0)
						return vo.OrderSides[0];
					else if (vo.OrderSide != IxnoZa.Structures.OrderSide.OSNone)
						return vo.OrderSide;
					VirtualExecReport ve = _robotOrder.VirtualExecReport;
					if (ve != null)
						return ve.OrderSide.GetValueOrDefault(IxnoZa.Structures.OrderSide.OSNone);
					return IxnoZa.Structures.OrderSide.OSNone;
				}
				return IxnoZa.Structures.OrderSide.OSNone;
			}
		}

		/// <summary>
		/// The result line never reports a speed.
		/// </summary>
		public int? Speed
		{
			get
			{
				if (IsResultLine)
					return null;
				if (_ve == null)
					return null;
					return _ve.VirtualOrderSpeed;
			}
		}

		public bool ShowResultLine
        {
			get
            {
				return _showResultLine;
            }
			set
            {
				_showResultLine = value;
            }
        }

		/// <summary>
		/// Setting any value only stamps the current UTC time; the getter is true for less than one
		/// minute afterwards.
		/// </summary>
		public bool RecentOverrun
		{
			get
			{
				return DateTime.UtcNow.Subtract(_lastOverrun).TotalMinutes < 1;
			}
			set
			{
				_lastOverrun = DateTime.UtcNow;
			}
		}

		public bool ShortLeg
		{
			get { return _shortLeg; }
			set { _shortLeg = value; }
		}

		public bool OutofPxLimit
		{
			get { return _ve == null ? false : _ve.OutOfLimPrice; }
		}

		public bool OverReplaced
		{
			get { return _overReplaced; }
			set { _overReplaced = value; }
		}

		/// <summary>
		/// The Nr* text properties format their counters with N0 and return "" when there is no
		/// report.
		/// </summary>
		public string NrSent
		{
			get
			{
				var val = NrSentValue;
				if (val == null)
					return "";
				return val.Value.ToString("N0");
			}
		}

		public long? NrSentValue
		{
			get { return _ve?.NrSent; }
		}

		public string NrExecuted
		{
			get
			{
				var val = NrExecutedValue;
				if (val == null)
					return "";
				return val.Value.ToString("N0");
			}
		}

		public long? NrExecutedValue
		{
			get { return _ve == null ? (long?)null : _ve.NrExecuted; }
		}

		public string NrRejected
		{
			get
			{
				var val = NrRejectedValue;
				if (val == null)
					return "";
				return val.Value.ToString("N0");
			}
		}

		public long? NrRejectedValue
		{
			get { return _ve == null ? (long?)null : _ve.NrRejected; }
		}

		public string NrCanceled
		{
			get
			{
				var val = NrCanceledValue;
				if (val == null)
					return "";
				return val.Value.ToString("N0");
			}
		}

		public long? NrCanceledValue
		{
			get { return _ve == null ? (long?)null : _ve.NrCanceled; }
		}

		public string NrReplaced
		{
			get
			{
				var val = NrReplacedValue;
				if (val == null)
					return "";
				return val.Value.ToString("N0");
			}
		}

		public long? NrReplacedValue
		{
			get { return _ve == null ? (long?)null : _ve.NrReplaced; }
		}

		public string NrOverrun
		{
			get
			{
				var val = NrOverrunValue;
				if (val == null)
					return "";
				return val.Value.ToString("N0");
			}
		}
		public long? NrOverrunValue
		{
			get { return _ve == null ? (long?)null : _ve.NrOverrun; }
		}

		/// <summary>
		/// Counts legs as the larger of the symbol and side counts. When sides do not exceed
		/// symbols, a trailing result symbol is not counted: symbols [A,B,RESULT] with 2 sides
		/// gives 2. Requires a non-null order.
		/// </summary>
		public int NumEffectiveLegs
		{
			get
			{
				int r = _vo.Symbols.Count;
				if (_vo.OrderSides.Count > r)
					r = _vo.OrderSides.Count;
				else if (r > 0 && _vo.Symbols[r - 1] == RESULT_SYMBOL)
					--r;
				return r;
			}
		}

		/// <summary>
		/// Like NumEffectiveLegs but keeps the result symbol, so the same example gives 3; it
		/// returns -1 without an order. The setter's inversion uses this count.
		/// </summary>
		public int NumLegs
		{
			get
			{
				var vo = _vo;
				if (vo == null)
					return -1;
				int r = vo.Symbols.Count;
				if (vo.OrderSides.Count > r)
					r = vo.OrderSides.Count;
				return r;
			}
		}

		/// <summary>
		/// Values within 1e-10 of zero show as blank; the number of decimals comes from the user
		/// configuration.
		/// </summary>
		public string ConfAveragePrice
		{
			get
			{
				if (_ve == null || Math.Abs(_ve.ConfAveragePrice) < 1e-10)
					return "";
				int precision = Config.User.ConfAveragePricePrecision;
				return _ve.ConfAveragePrice.ToString("N" + precision);
			}
		}

		public double? ConfAveragePriceValue
		{
			get
			{
				if (_ve == null)
					return null;
				return _ve.ConfAveragePrice;
			}
		}

		/// <summary>
		/// A missing or zero offer shows as blank; otherwise it is formatted per symbol by
		/// Utils.PrintPrice.
		/// </summary>
		public string BestCounterOffer
		{
			get
			{
				double? val = BestCounterOfferValue;
				if (val != null && val != 0)
					return Utils.PrintPrice(Symbol, val.Value);
				return "";
			}
		}

		public double? BestCounterOfferValue
		{
			get
			{
				if (_ve == null)
					return null;
				return (double)_ve.BestOffer;
			}
		}

		public double CumQtyFromRos
		{
			get
			{
				return _cumQtyFromRos;
			}
			set
			{
				_cumQtyFromRos = value;
			}
		}

		/// <summary>
		/// Blank for the result line, for NaN and for float.MinValue; the cash prefix is prepended
		/// when set.
		/// </summary>
		public string FinancialLim
		{
			get
			{
				if (IsResultLine)
					return "";
				float value = FinancialLimValue;
				if (float.IsNaN(value) || value == float.MinValue) return "";
				if (_cashQtyPrefix == null)
					return value.ToString("N0");
				return _cashQtyPrefix + " " + value.ToString("N0");
			}

		}

		/// <summary>
		/// Uses the report's nonzero limit while the report is the most recent source, otherwise
		/// the order's per-leg limit, and 0 when neither applies.
		/// </summary>
		public float FinancialLimValue
		{
			get
			{
				if (!_lastWasVo && _ve != null && _ve.FinancialLim != 0)
					return _ve.FinancialLim;

				var vo = _vo;
				if (vo != null && _symbolIndex >= 0 && vo.FinancialLims.Count > _symbolIndex)
					return vo.FinancialLims[_symbolIndex];

				return 0;
			}
		}

		public string MarketAccumQty
		{
			get
			{
				var val = MarketAccumQtyValue;
				if (val == null)
					return "";
				return val.Value.ToString("N0");
			}
		}

		public int? MarketAccumQtyValue
		{
			get { return _ve == null ? (int?)null : _ve.MarketAccumQty; }
		}

		/// <summary>
		/// Unlike the other text properties, this one returns null rather than "" when there is no
		/// report.
		/// </summary>
		public string MarketIgnoredQty
		{
			get { return _ve?.MarketIgnoredQty.ToString("N0"); }
		}

		public string LMarketAccumQty
		{
			get
			{
				var val = LMarketAccumQtyValue;
				if (val == null)
					return "";
				return val.Value.ToString("N0");
			}
		}

		public int? LMarketAccumQtyValue
		{
			get { return _ve == null ? (int?)null : _ve.LMarketAccumQty; }
		}

		/// <summary>
		/// Participation is shown with one decimal and is blank when no value exists.
		/// </summary>
		public string MarketParticipation
		{
			get
			{
				float? val = MarketParticipationValue;
				if (val == null)
					return "";
				return val.Value.ToString("N1");
			}
		}

		#endregion

	}
}
