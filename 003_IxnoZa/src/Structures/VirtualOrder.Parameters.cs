/*
 * Holds the merging and extended-parameter handling for VirtualOrder. Intersect builds a new order
 * from two others: it keeps a value only where both inputs agree, ANDs some flags, ORs others, and
 * for a few fields takes the first non-empty side. The parameters list is a typed list of
 * key/value strings. RemoveParameter, GetParameter and HasParameter scan it from the end.
 * ConvertParametersListToFields parses its entries into the typed fields, through the SetItem
 * helper for indexed lists. The remaining static helpers format dates and booleans and test
 * floating values against a small zero threshold.
 */
using System;
using System.Text;

using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace IxnoZa.Structures
{
		/// <summary>
		/// Class to map the data ins Virtual Order tag
		/// </summary>
		public partial class VirtualOrder: Order
		{

				/// <summary>
				/// Combines orders from forced and the from account.
				/// </summary>
				/// <param name="a">Account</param>
				/// <param name="b">Forced order</param>
				/// <returns>Merged order</returns>
				public static VirtualOrder Intersect(VirtualOrder a, VirtualOrder b)
				{
						// Starts from a fresh order, so any field the rules below leave unset
						// keeps whatever value a new VirtualOrder has, not a value from either
						// input.
						var result = new VirtualOrder();

						// If orders are the same, use the preset side.
						if (a.ignoreCumQuantity == b.ignoreCumQuantity)
								result.ignoreCumQuantity = a.ignoreCumQuantity;

						// Same agree-or-leave-default rule as above; this rule is repeated for
						// most scalar fields below.
						if (a.UsegainZeroF == b.UsegainZeroF)
							result.UsegainZeroF = a.UsegainZeroF;

						// These flags survive only when both sides set them, e.g. true and false
						// gives false.
						result.IgnoreTunnel = a.IgnoreTunnel && b.IgnoreTunnel;
						result.OnlyGoodForAuction = a.OnlyGoodForAuction && b.OnlyGoodForAuction;
                        result.SuspendSpreadClose = a.SuspendSpreadClose && b.SuspendSpreadClose;
                        result.OnlyGoodForCloseAuction = a.OnlyGoodForCloseAuction && b.OnlyGoodForCloseAuction;
						result.OnlyLastTradeForAuctionPrice = a.OnlyLastTradeForAuctionPrice && b.OnlyLastTradeForAuctionPrice;
						result.KeepFirstlim_price = a.KeepFirstlim_price && b.KeepFirstlim_price;

						// If the algorithm is forced, prevails regardless of side.
						if (a.ForceByPassXP || b.ForceByPassXP)
								result.ForceByPassXP = true;

						// Unlike the AND group above, these flags are set when either side has
						// them: false and true gives true.
						if (a.ByPassXP || b.ByPassXP)
								result.ByPassXP = true;

						if (a.AutoSetPriceLimit || b.AutoSetPriceLimit)
								result.AutoSetPriceLimit = true;

						// If the algorithm is set, prevails regardless of side.
						if (a.OnPriceBreak || b.OnPriceBreak)
								result.OnPriceBreak = true;

						// From here on, identity fields (trader, accounts, side, strategy) are
						// copied only when both orders carry the same value.
						if (a.TraderID == b.TraderID)
								result.TraderID = a.TraderID;

						if (a.BVSPAccount == b.BVSPAccount)
								result.BVSPAccount = a.BVSPAccount;

						if (a.BMFAccount == b.BMFAccount)
								result.BMFAccount = a.BMFAccount;

						if (a.ClientAccount == b.ClientAccount)
								result.ClientAccount = a.ClientAccount;

						if (a.OrderSide == b.OrderSide)
								result.OrderSide = a.OrderSide;

						// When the comparison holds, a's entries are appended to the result's list
						// rather than assigned, so the result owns its own list contents.
						if (a.Symbols == b.Symbols)
								result.Symbols.AddRange(a.Symbols);

						if (a.TargetStrategy == b.TargetStrategy)
								result.TargetStrategy = a.TargetStrategy;

						// Default values are used regardless of whether the side used is the account or forced, so check which is not the default value
						if (a.SpreadMethod != default(SpreadMethod))
							result.SpreadMethod = a.SpreadMethod;
						else if (b.SpreadMethod != default(SpreadMethod))
							result.SpreadMethod = b.SpreadMethod;

						// Timing and quantity fields follow the same rule: a mismatch such as
						// startTime 10:00 against 10:05 leaves the result's startTime unset.
						if (a.OrderQty == b.OrderQty)
							result.OrderQty = a.OrderQty;

						if (a.startTime == b.startTime)
								result.startTime = a.startTime;

						if (a.MaxTimeSpan == b.MaxTimeSpan)
							result.MaxTimeSpan = a.MaxTimeSpan;

						if (a.endTime == b.endTime)
								result.endTime = a.endTime;

						// Copies the suspend time only when the two orders' values compare equal.
						if (a.SuspendTime == b.suspendTime)
								result.SuspendTime = a.suspendTime;

						if (a.EndDayTime == b.EndDayTime)
							result.EndDayTime = a.EndDayTime;

						// a's jump quantities take priority when a has any, otherwise b's are
						// used; the two lists are never merged, so a=[5] and b=[7] gives [5].
						if ((a.JumpQtys != null) && a.JumpQtys.Count > 0)
							result.JumpQtys.AddRange(a.JumpQtys);
						else if ((b.JumpQtys != null) && b.JumpQtys.Count > 0)
							result.JumpQtys.AddRange(b.JumpQtys);

						// Tolerance, offset and sniper settings below are kept only on exact
						// equality; these may be floating values, so 0.1 against a value computed
						// as 0.1000001 counts as a mismatch.
						if (a.SpreadCloseIncrement == b.SpreadCloseIncrement)
							result.SpreadCloseIncrement = a.SpreadCloseIncrement;

						if (a.BuyPriceTol == b.BuyPriceTol)
							result.BuyPriceTol = a.BuyPriceTol;

						if (a.SellPriceTol == b.SellPriceTol)
							result.SellPriceTol = a.SellPriceTol;

						if (a.OrderBuyDif == b.OrderBuyDif)
							result.OrderBuyDif = a.OrderBuyDif;

						if (a.OrderSellDif == b.OrderSellDif)
							result.OrderSellDif = a.OrderSellDif;

						if (a.OrderBuyPerc == b.OrderBuyPerc)
							result.OrderBuyPerc = a.OrderBuyPerc;

						if (a.OrderSellPerc == b.OrderSellPerc)
							result.OrderSellPerc = a.OrderSellPerc;

						if (a.QtdStartSniper == b.QtdStartSniper)
							result.QtdStartSniper = a.QtdStartSniper;

						if (a.PriceStartSniper == b.PriceStartSniper)
							result.PriceStartSniper = a.PriceStartSniper;

						if (a.ResetQtdStartSniper == b.ResetQtdStartSniper)
							result.ResetQtdStartSniper = a.ResetQtdStartSniper;

						// Subtrai todos os controles invisíveis que não forem em comum.
						if (a.InterfaceInvisibleControls != null)
						{
								// A null list on one side means that side adds no restriction, so
								// the other side's string is taken whole.
								if (b.InterfaceInvisibleControls != null)
								{
										// Identical strings are reused directly and skip the token
										// work.
										if (a.InterfaceInvisibleControls != b.InterfaceInvisibleControls)
										{
												// a's space-separated names go into a set so each of
												// b's tokens is checked for membership in one
												// lookup.
												var paramA = new HashSet<string>(a.InterfaceInvisibleControls.Split(' '));
												// Builds the result as the names present in both, in
												// b's order: a="x y z" and b="z w x" gives "z x". A
												// repeated name in b is kept each time it matches.
												var sb = new StringBuilder();

												// Splitting on single spaces means doubled spaces
												// produce empty tokens, which match only if a also
												// has one.
												foreach (var param in b.InterfaceInvisibleControls.Split(' '))
														if (paramA.Contains(param))
														{
																// Adds a separator before every token except the
																// first, so the result has no leading or trailing
																// space.
																if (sb.Length != 0)
																		sb.Append(" ");

																sb.Append(param);
														}

												// With no names in common this is the empty string,
												// not null.
												result.InterfaceInvisibleControls = sb.ToString();
										}
										else
												result.InterfaceInvisibleControls = a.InterfaceInvisibleControls;
								}
								else
										result.InterfaceInvisibleControls = a.InterfaceInvisibleControls;
						}
						else if (b.InterfaceInvisibleControls != null)
								result.InterfaceInvisibleControls = b.InterfaceInvisibleControls;

						// Neither input is modified; the result is a new object.
						return result;
				}

				/// <summary>
				/// Removes the parameter from the list of extended parameters.
				/// </summary>
				/// <param name="parameterType">type of the parameter to be removed.</param>
				public void RemoveParameter(StrategyParameterType parameterType)
				{
						// Walks backwards so RemoveAt does not shift entries that are still to be
						// visited; every entry of the given type is removed, not just the first.
						for (int i = parameters.Count - 1; i >= 0; i--)
								if (parameters[i].parameterType == parameterType)
										parameters.RemoveAt(i);
				}

				/// <summary>
				/// Gets the parameter from the list of extended parameters.
				/// </summary>
				/// <param name="parameterType">type of the parameter to be obtained.</param>
				public string GetParameter(StrategyParameterType parameterType)
				{
						// Scanning from the end returns the most recently added entry of this
						// type. This matches ConvertParametersListToFields, where the last
						// duplicate also wins.
						for (int i = parameters.Count - 1; i >= 0; i--)
								if (parameters[i].parameterType == parameterType)
										return parameters[i].parameterValue;

						// null means the type is absent, which callers can tell apart from a
						// present but empty value.
						return null;
				}

				/// <summary>
				/// Searches the extended parameters list to check if the desired parameter exists.
				/// </summary>
				/// <param name="parameterType">type of the parameter to seek.</param>
				/// <returns>true if the parameter exists in the list, otherwise false.</returns>
				public bool HasParameter(StrategyParameterType parameterType)
				{
						// Same backward scan as GetParameter, stopping at the first match found.
						for (int i = parameters.Count - 1; i >= 0; i--)
								if (parameters[i].parameterType == parameterType)
										return true;

						return false;
				}

				/// <summary>
				/// Converts extended parameters to fields.
				/// </summary>
				private void ConvertParametersListToFields()
				{
						// Entries are applied in list order. A type that occurs twice ends with
						// the last value. Types with no case here are silently ignored. A copy is
						// walked: property setters below (DifferenceTol, ...) rewrite the list.
						foreach (var strategyParameter in parameters.ToArray())
						{
								// The try covers one entry at a time, so the exception below names
								// the exact type and value that failed to parse.
								try
								{
										// Each case overwrites its field, so only the last entry
										// of a given type has any effect on the field.
										switch (strategyParameter.parameterType)
										{
												// One account value sets both the client account and
												// slot 0 of the BVSP account list.
												case StrategyParameterType.BVSPAccount:
														this.clientAccount = strategyParameter.parameterValue;
														// SetItem fills slot 0, appending it when the list
														// is empty, so other slots of the list are left as
														// they are.
														this.SetItem<string>(this.bVSPAccounts, 0, this.clientAccount, null);
														break;

												case StrategyParameterType.BMFAccount:
														this.SetItem<string>(this.bMFAccounts, 0, strategyParameter.parameterValue, null);
														break;

												// int.Parse is called without a culture here and in
												// the other integer cases, unlike the floating-point
												// cases that pass InvariantCulture.
												case StrategyParameterType.MaxReplacement:
														maxReplacement = int.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.OrderBuyPositioning:
														orderBuyPositioning = int.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.OrderSellPositioning:
														orderSellPositioning = int.Parse(strategyParameter.parameterValue);
														break;

												// Boolean.Parse accepts "True" or "false" in any
												// letter case with surrounding spaces; "1", "0" or
												// "yes" throw and end up in the catch.
												case StrategyParameterType.JumpCorrectQty:
														jumpCorrectQty = Boolean.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.ExcludeSymbols:
														excludeSymbols = Boolean.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.UseBVSPfee:
														UseBVSPfee = Boolean.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.RevertExec:
														RevertExec = Boolean.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.UseLargerLotMargin:
														UseLargerLotMargin = Boolean.Parse(strategyParameter.parameterValue);
                                                        break;

                                                case StrategyParameterType.UseBVSPBrokerage:
                                                    UseBVSPBrokerage = Boolean.Parse(strategyParameter.parameterValue);
                                                    break;

                                        case StrategyParameterType.ResetVolume:

                                            resetVolume = Boolean.Parse(strategyParameter.parameterValue);
                                            break;

                                            case StrategyParameterType.RespectBookDepth:
                                                RespectBookDepth = Boolean.Parse(strategyParameter.parameterValue);
                                                break;

                                            // The invariant culture makes "0.5" parse as one half
                                            // whatever the machine's regional settings.
                                            case StrategyParameterType.MaxJumpPercent:
														maxJumpPercent = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
                                                        break;

                                                case StrategyParameterType.OrderBuyDif:
														orderBuyDif = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.OrderBuyPerc:
														orderBuyPerc = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.OrderSellDif:
														orderSellDif = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.OrderSellPerc:
														orderSellPerc = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.MaxVolumeParticipation:
														maxVolumeParticipation = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.MinVolumeParticipation:
														minVolumeParticipation = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.PriceLimit:
														// Only the first price limit is set here: it is
														// appended to an empty list or overwrites entry 0,
														// and any later entries stay as they were.
														if (this.priceLimits.Count <= 0)
																this.priceLimits.Add(Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture));
														else
																this.priceLimits[0] = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.ChangeInterval:
														changeInterval = int.Parse(strategyParameter.parameterValue);
														break;

												// The text must be a whole number that fits in 16
												// bits; it is cast to StrategyPeriod without
												// checking that a matching member exists.
												case StrategyParameterType.Period:
														period = (StrategyPeriod)Int16.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.ForceCompletion:
														forceCompletion = Boolean.Parse(strategyParameter.parameterValue);
														break;

                                                case StrategyParameterType.EvenDistribution:
                                                        evenDistribution = Boolean.Parse(strategyParameter.parameterValue);
                                                        break;

                                                case StrategyParameterType.BestPriceTolerance:
														bestPriceTolerance = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.StartTime:
														startTime = DateTime.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.EndTime:
														endTime = DateTime.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												// Parsed as a byte, so the text must be 0 to 255,
												// then cast to SpreadMethod without a range check.
												case StrategyParameterType.SpreadMethod:
														spreadMethod = (SpreadMethod)byte.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.BookDepth1:
														bookDepth1 = int.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.BookDepth2:
														bookDepth2 = int.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.CompensateSigma:
														compensateSigma = Boolean.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.ExecLegOnlyOnPrice:
														execOnlyOnPrice = Boolean.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.SellPriceTol:
														sellPriceTol = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.BuyPriceTol:
														buyPriceTol = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												// The list is created on first use; as with
												// PriceLimit, only entry 0 is written.
												case StrategyParameterType.PartialQty:
														if (this.partialQtys == null)
																this.partialQtys = new List<Int32>();

														int value = int.Parse(strategyParameter.parameterValue);

														if (this.partialQtys.Count < 1)
																this.partialQtys.Add(value);
														else
																this.partialQtys[0] = value;
														break;

												case StrategyParameterType.BVSPfee:
														BVSPfee = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.BVSPBrokerageDeduction:
														BVSPBrokerageDeduction = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												// This value and the tolerances below are assigned
												// through properties rather than fields.
												case StrategyParameterType.DifferenceTol:
														DifferenceTol = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.LossDivisionTol:
														LossDivisionTol = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.StopDivisionTol:
														StopDivisionTol = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

                                                case StrategyParameterType.LossDifferenceTol:
                                                    LossDifferenceTol = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
                                                    break;

                                                case StrategyParameterType.StopDifferenceTol:
														StopDifferenceTol = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.DivisionTol:
														DivisionTol = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.DivisionTol2:
														DivisionTol2 = Double.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.SigmaTol:
														SigmaTol = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.Proclaim:
														proclaim = Boolean.Parse(strategyParameter.parameterValue);
														break;
												// Parsed as a 64-bit integer, so values beyond the
												// 32-bit range are accepted here.
												case StrategyParameterType.SecondOrderQty:
														SecondOrderQty = Int64.Parse(strategyParameter.parameterValue);
														break;

												case StrategyParameterType.Payout:
														payout = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.Rate:
														{
																// The value is parsed at single precision and then
																// widened to double when stored.
																var v = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
																// Rate goes to slot 0 and Rate2 to slot 1. If Rate2
																// arrives first on an empty list, slot 0 is padded
																// with 0, giving [0, v].
																this.SetItem<Double>(this.rates, 0, v, 0);
																break;
														}
												case StrategyParameterType.Rate2:
														{
                                                                var v = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
                                                                this.SetItem<Double>(this.rates, 1, v, 0);
																break;
														}
												case StrategyParameterType.PriceStartGain:
														PriceStartGain = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.PriceStopLoss:
														PriceStopLoss = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.PriceSendOrderGain:
														PriceSendOrderGain = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.PriceSendOrderLoss:
														PriceSendOrderLoss = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.PriceInitOrderLossInc:
														PriceInitOrderLossInc = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.OrderLossIncMoney:
														OrderLossIncMoney = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

												case StrategyParameterType.OrderLossIncPerc:
														OrderLossIncPerc = Single.Parse(strategyParameter.parameterValue, CultureInfo.InvariantCulture);
														break;

                                                case StrategyParameterType.InvertOnInterface:
                                                    InvertOnInterface = Boolean.Parse(strategyParameter.parameterValue);
                                                    break;

                                                case StrategyParameterType.AddDirects:
                                                    AddDirects = Boolean.Parse(strategyParameter.parameterValue);
                                                    break;
                                        }
								}
								catch (Exception e)
								{
										// Any failure, such as a format or overflow error or a
										// null value, is rethrown with type and value, and the
										// original is kept as the inner exception. Entries after
										// the failing one are not processed.
										throw new ApplicationException("Error processing VO parameter: [" + strategyParameter.parameterType + ": " + strategyParameter.parameterValue + "]", e);
								}
						}
				}

				/// <summary>
				/// Writes value at index i, first padding with defaultValue while the list is
				/// shorter than i. For example, Count 0 and i=2 adds two defaults and then appends,
				/// giving [d, d, value]. Existing entries at other indexes are not touched.
				/// </summary>
				private void SetItem<T>(IList<T> list, int i, T value, T defaultValue)
				{
						// After this loop Count is at least i, so the next test either appends at
						// the end or overwrites in place.
						while (list.Count<i)
								list.Add(defaultValue);

						if (list.Count==i)
								list.Add(value);
						else
								list[i] = value;
				}

				/// <summary>
				/// Element-wise comparison using each element's Equals, in order. Lists of
				/// different length are unequal; two empty lists are equal.
				/// </summary>
				private bool IsEqual<T>(IList<T> a, IList<T> b)
				{
						if (a.Count != b.Count)
								return false;

						for (int i = 0; i < a.Count; i++)
								if (!a[i].Equals(b[i]))
										return false;

						return true;
				}

				/// <summary>
				/// Comparison delegate shape for sorting parameters by their type's numeric value.
				/// A negative result means a sorts before b and zero means the same type.
				/// </summary>
				private static int CompareParamTypes(StrategyParameter a, StrategyParameter b)
				{
						return a.parameterType - b.parameterType;
				}

				/// <summary>
				/// Static, so the value is shared by every VirtualOrder instance.
				/// </summary>
				static bool s_trimDeskId = true;

				/// <summary>
				/// Formats with the current culture's default DateTime pattern and appends a marker
				/// for the kind: " u" for UTC, " l" for local, nothing for unspecified.
				/// </summary>
				static string PrintDateTime(DateTime dt)
				{
						switch (dt.Kind)
						{
								case DateTimeKind.Utc:
										return dt.ToString() + " u";
								case DateTimeKind.Local:
										return dt.ToString() + " l";
								default:
										return dt.ToString();
						}
				}

				/// <summary>
				/// NaN counts as zero. Otherwise anything with magnitude up to 1e-5 counts as zero,
				/// so 0.000001f gives false and -0.001f gives true.
				/// </summary>
				static bool NotZero(float a)
				{
						if (float.IsNaN(a))
								return false;

						return Math.Abs(a) > 1e-5f;
				}

				/// <summary>
				/// Same rule for doubles. The float literal is widened to double, so the threshold
				/// is that float value, very slightly different from the double 1e-5.
				/// </summary>
				static bool NotZero(double a)
				{
						if (double.IsNaN(a))
								return false;

						return Math.Abs(a) > 1e-5f;

				  }

					/// <summary>
					/// Single-letter form of a boolean: true gives "Y", false gives "N".
					/// </summary>
					string PrintBool(bool value)
					{
							return value ? "Y" : "N";
					}
		}
}
