/*
 * Exposes the leg-level and strategy settings of a virtual order as properties on the partial
 * class. Most are plain field wrappers. Many scalar setters also keep the shared `parameters` list
 * in step: they first call RemoveParameter for their own type and then add a fresh
 * StrategyParameter only when the value differs from a neutral or default value. Because those
 * setters call `parameters.Add` directly, `parameters` must be non-null before any of them runs.
 * Indexed helpers such as SecAdder, WorkDay1 to WorkDay4, the account, MissLegQty and PriceLimit
 * properties read and write fixed slots of per-leg lists, padding earlier slots with zero, NaN or
 * null where needed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace IxnoZa.Structures {
	public partial class VirtualOrder : Order {

		/// <summary>
		/// Slot 1 of `adders`. The getter returns 0 when the list is null or holds at most one
		/// entry, so a missing slot and an explicit zero look the same to callers.
		/// </summary>
		public double SecAdder {
			get {
				return (this.adders == null || this.adders.Count <= 1) ? 0 : this.adders[1];
			}
			set {
				// Clearing to zero stores 0 in slot 1 if it exists and then trims trailing zeros.
				// For example, [2, 5] becomes [2, 0] and then [2], and [0, 5] shrinks all the way
				// to an empty list.
				if (value == 0) {
					if (this.adders != null && this.adders.Count > 1) {
						this.adders[1] = value;
					}
					// The trim removes every trailing zero, not only slot 1, so [1, 5, 0] set to 0
					// ends as [1]. An emptied list stays allocated rather than going back to null.
					while (this.adders != null && this.adders.Count > 0 && this.adders[this.adders.Count -1] == 0)
						this.adders.RemoveAt(this.adders.Count - 1);
				} else {
					if (this.adders == null) {
						this.adders = new List<double>();
					}
					// For a non-zero value, slot 0 is padded with 0 first so that the value lands
					// at index 1. Setting 3 on a null list yields [0, 3].
					if (this.adders.Count <= 0) {
						this.adders.Add(0);
					}
					if (this.adders.Count <= 1) {
						this.adders.Add(value);
					} else {
						this.adders[1] = value;
					}
				}
			}
		}

		public List<double> LotPrimes {
			get {
				return this.lotPrimes;
			}
			set {
				this.lotPrimes = value;
			}
		}

		public List<OrderSide> OrderSides {
			get {
				return this.orderSides;
			}
			set {
				this.orderSides = value;
			}
		}

		public List<long> MaxShows {
			get {
				return this.maxShows;
			}
			set {
				this.maxShows = value;
			}
		}

		public bool UseTQtys {
			get {
				return this.useTQtys;
			}
			set {
				this.useTQtys = value;
			}
		}

		public bool KeepAveragePrice {
			get {
				return this.keepAveragePrice;
			}
			set {
				this.keepAveragePrice = value;
			}
		}

		public bool KeepProclaim {
			get {
				return this.keepProclaim;
			}
			set {
				this.keepProclaim = value;
			}
		}

		public bool KeepExtraOrder {
			get {
				return this.keepExtraOrder;
			}
			set {
				this.keepExtraOrder = value;
			}
		}

		public bool ProclaimExtraOrder {
			get {
				return this.proclaimExtraOrder;
			}
			set {
				this.proclaimExtraOrder = value;
			}
		}

		public List<double> Weights {
			get {
				return this.weights;
			}
			set {
				this.weights = value;
			}
		}

		public List<double> TQtys {
			get {
				return this.tQtys;
			}
			set {
				this.tQtys = value;
			}
		}

		public bool UseOrderQtys {
			get {
				return this.useorderQtys;
			}
			set {
				this.useorderQtys = value;
			}
		}

		public List<long> OrderQtys {
			get {
				return this.orderQtys;
			}
			set {
				this.orderQtys = value;
			}
		}

		public List<int> UnderLyingIndices {
			get {
				return this.underLyingIndices;
			}
			set {
				this.underLyingIndices = value;
			}
		}

		public List<string> Symbols {
			get {
				return this.symbols;
			}
			set {
				// A null assignment is ignored and the previous list is kept, so callers cannot
				// clear `symbols` to null through this setter.
				if (value != null) {
					this.symbols = value;
				}
			}
		}

		/// <summary>
		/// Joins every symbol with ';', for example ["A", "B", "C"] gives "A;B;C". Reading
		/// symbols[0] on an empty list throws ArgumentOutOfRangeException, so at least one symbol
		/// must be present.
		/// </summary>
		public string SymbolList {
			get {
				StringBuilder sb = new StringBuilder();
				sb.Append(this.symbols[0]);
				for (int i = 1; i < this.symbols.Count; i++ )
					sb.Append(";" + this.symbols[i]);
				return sb.ToString();
			}
		}

		/// <summary>
		/// The buy leg is slot 1 and the sell leg is slot 0 of `symbols`. The getter returns null
		/// when that slot does not exist yet.
		/// </summary>
		public string BuySymbol {
			get {
				return this.symbols.Count >= 2 ? this.symbols[1] : null;
			}
			set {
				this.SetItem(this.symbols, 1, value, null);
			}
		}

		public string SellSymbol {
			get {
				// Slot 0 is the sell leg, read with the same bounds check as BuySymbol; writes go
				// through SetItem with null as the last argument.
				return this.symbols.Count >= 1 ? this.symbols[0] : null;
			}
			set {
				this.SetItem(this.symbols, 0, value, null);
			}
		}

		public List<string> MiniSymbols {
			get {
				return this.miniSymbols;
			}
			set {
				this.miniSymbols = value;
			}
		}

		/// <summary>
		/// As with Symbols, null assignments are ignored here and in the next few list setters, so
		/// each list keeps its previous reference.
		/// </summary>
		public List<string> HedgeSymbols {
			get {
				return this.hedgeSymbols;
			}
			set {
				if (value != null) {
					this.hedgeSymbols = value;
				}
			}
		}

		public List<string> FakeSymbols {
			get {
				return this.fakeSymbols;
			}
			set {
				if (value != null) {
					this.fakeSymbols = value;
				}
			}
		}

		public List<OrderSide> LegSides {
			get {
				return this.legSides;
			}
			set {
				if (value != null) {
					this.legSides = value;
				}
			}
		}

		public List<string> LegSymbols {
			get {
				return this.legSymbols;
			}
			set {
				if (value != null) {
					this.legSymbols = value;
				}
			}
		}

		public List<string> ExcSymbols {
			get {
				return this.excSymbols;
			}
			set {
				if (value != null) {
					this.excSymbols = value;
				}
			}
		}

		public List<int> BookDepths {
			get {
				return this.bookDepths;
			}
			set {
				this.bookDepths = value;
			}
		}

		public List<int> WorkDays {
			get {
				return this.workDays;
			}
			set {
				this.workDays = value;
			}
		}

		/// <summary>
		/// WorkDay1 to WorkDay4 map to slots 0 to 3 of `workDays`. Negative values are clamped to 0
		/// and a null list is created before the write. The getters report 0 for any slot the list
		/// does not reach.
		/// </summary>
		public int WorkDay1 {
			get {
				return this.workDays == null || this.workDays.Count < 1 ? 0 : this.workDays[0];
			}
			set {
				if (value < 0) {
					value = 0;
				}
				if (this.workDays == null) {
					this.workDays = new List<int>();
				}
				SetItem(this.workDays, 0, value, 0);
			}
		}
		public int WorkDay2 {
			get {
				return this.workDays == null || this.workDays.Count < 2 ? 0 : this.workDays[1];
			}
			set {
				if (value < 0) {
					value = 0;
				}
				if (this.workDays == null) {
					this.workDays = new List<int>();
				}
				SetItem(this.workDays, 1, value, 0);
			}
		}

		public int WorkDay3 {
			get {
				return this.workDays == null || this.workDays.Count < 3 ? 0 : this.workDays[2];
			}
			set {
				if (value < 0) {
					value = 0;
				}
				if (this.workDays == null) {
					this.workDays = new List<int>();
				}
				SetItem(this.workDays, 2, value, 0);
			}
		}

		public int WorkDay4 {
			get {
				return this.workDays == null || this.workDays.Count < 4 ? 0 : this.workDays[3];
			}
			set {
				if (value < 0) {
					value = 0;
				}
				if (this.workDays == null) {
					this.workDays = new List<int>();
				}
				SetItem(this.workDays, 3, value, 0);
			}
		}

		public List<int> JumpQtys {
			get {
				return this.jumpQtys;
			}
			set {
				this.jumpQtys = value;
			}
		}

		public StrategyAlgorithm TargetStrategy {
			get {
				return this.targetStrategy;
			}
			set {
				this.targetStrategy = value;
			}
		}

		/// <summary>
		/// Replacing the whole list runs ConvertParametersListToFields right after the assignment.
		/// Assigning the `parameters` field directly skips that step.
		/// </summary>
		public List<StrategyParameter> Parameters {
			get {
				return this.parameters;
			}
			set {
				this.parameters = value;
				this.ConvertParametersListToFields();
			}
		}

		/// <summary>
		/// Assignments of OnHoldLocked, OnHoldUnLock, OKUnLock, Faster or Slower are silently
		/// dropped, and the previous status stays in place. Every other value is stored.
		/// </summary>
		public VirtualOrderStatus Ostatus {
			get {
				return this.ostatus;
			}
			set {
				if (value == VirtualOrderStatus.OnHoldLocked || value == VirtualOrderStatus.OnHoldUnLock ||
					value == VirtualOrderStatus.OKUnLock || value == VirtualOrderStatus.Faster || value == VirtualOrderStatus.Slower) {
					return;
				}
				this.ostatus = value;
			}
		}

		public VirtualOrderStatus Status {
			get {
				return this.status;
			}
			set {
				this.status = value;
			}
		}

		public string ErrorDescription {
			get {
				return this.errorDescription;
			}
			set {
				// Blank or whitespace-only text becomes null. Otherwise each Environment.NewLine
				// becomes " - ", '=' becomes "::" and the \x01 character becomes '_'. On Windows,
				// "a=b\r\nc" is stored as "a::b - c".
				this.errorDescription = (value != null && value.Trim().Length > 0) ? value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace('\x01', '_') : null;
			}
		}

		public string ParentOrderID {
			get {
				return this.parentOrderID;
			}
			set {
				// Same sanitising rule as ErrorDescription: blank becomes null, and newlines, '='
				// and \x01 are replaced.
				this.parentOrderID = (value != null && value.Trim().Length > 0) ? value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace('\x01', '_') : null;
			}
		}

		public string AuthText {
			get {
				return this.authText;
			}
			set {
				// Same sanitising rule as ErrorDescription and ParentOrderID.
				this.authText = (value != null && value.Trim().Length > 0) ? value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace('\x01', '_') : null;
			}
		}

		public DateTime ErrorDescriptionTime {
			get {
				return this.errorDescriptionTime;
			}
			set {
				this.errorDescriptionTime = value;
			}
		}

		public DateTime PushExpireDateTime {
			get {
				return this._pushExpireDateTime;
			}
			set {
				this._pushExpireDateTime = value;
			}
		}

		public int OrderSellPositioning {
			get {
				return this.orderSellPositioning;
			}
			// Setter pattern shared by the mirrored properties: store the field, delete any
			// existing entry of this parameter type, then add a new entry only for positive
			// values. Setting 0 or a negative value therefore leaves no entry of this type in
			// `parameters`.
			set {
				this.orderSellPositioning = value;
				this.RemoveParameter(StrategyParameterType.OrderSellPositioning);
				if (this.orderSellPositioning > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.OrderSellPositioning;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public List<float> FinancialLims { 
			get { 
				return this.financialLims; 
			}
			set {
				this.financialLims = value;
			}
		}

		public float FinancialLim {
			get {
				// Neither accessor checks `financialLims` for null, so the list must exist before
				// FinancialLim or SecFinancialLim is used. Slot 0 is read as 0 when the list is
				// empty.
				return (this.financialLims.Count <= 0) ? (float)0.0 : this.financialLims[0];
			}
			set {
				// Negative limits are clamped to 0. An empty list gains its first entry; otherwise
				// slot 0 is overwritten.
				if (value < 0) value = 0;
				if (this.financialLims.Count <= 0) {
					this.financialLims.Add(value);
				} else {
					this.financialLims[0] = value;
				}
			}
		}

		public float SecFinancialLim {
			get {
				return (this.financialLims.Count <= 1) ? (float)0.0 : this.financialLims[1];
			}
			set {
				if (value < 0) value = 0;
				// Slot 0 is padded with 0 when the list is empty. The second `if` is separate, not
				// an else, so it sees the new count of 1 and appends the value at slot 1. Setting
				// 2.5 on an empty list gives [0, 2.5].
				if (this.financialLims.Count <= 0) {
					this.financialLims.Add(0);
				} if (this.financialLims.Count <= 1) {
					this.financialLims.Add(value);
				} else {
					this.financialLims[1] = value;
				}
			}
		}

		public float LastPricePercentLimit {
			get { 
				return lastPricePercentLimit; 
			}
			set { 
				this.lastPricePercentLimit = value; 
			}
		}

		public float MaxLeftPercent {
			get {
				return maxLeftPercent;
			}
			set {
				this.maxLeftPercent = value;
			}
		}

		public float MaxJumpPercent2 {
			get {
				return maxJumpPercent2;
			}
			set {
				this.maxJumpPercent2 = value;
			}
		}

		public float MaxJumpPercent {
			get {
				return maxJumpPercent;
			}
			set {
				this.maxJumpPercent = value;
				this.RemoveParameter(StrategyParameterType.MaxJumpPercent);
				if (this.maxJumpPercent > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.MaxJumpPercent;
					// Floats are written with InvariantCulture so the decimal separator is always
					// '.', for example 1.5 becomes "1.5" whatever the thread culture.
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public bool RevertExec {
			get {
				return revertExec;
			}
			set {
				this.revertExec = value;
				this.RemoveParameter(StrategyParameterType.RevertExec);
				// The condition is inverted here: an entry is written only when the flag is false,
				// with value "False", and true leaves no entry. The same inverted rule applies to
				// UseLargerLotMargin, JumpCorrectQty and AddDirects.
				if (!value) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.RevertExec;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public bool UseLargerLotMargin {
			get { return useLargerLotMargin; }
			set {
				this.useLargerLotMargin = value;
				this.RemoveParameter(StrategyParameterType.UseLargerLotMargin);
				if (!value) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.UseLargerLotMargin;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public bool UseBVSPfee {
			get { return useBVSPfee; }
			set {
				this.useBVSPfee = value;
				this.RemoveParameter(StrategyParameterType.UseBVSPfee);
				if (useBVSPfee) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.UseBVSPfee;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public double BVSPfee {
			get { return bVSPfee; }
			set {
				this.bVSPfee = value;
				this.RemoveParameter(StrategyParameterType.BVSPfee);
				// The entry is kept only when the fee differs from BVSPFEE_DEFAULT, so setting the
				// default removes it.
				if (value != BVSPFEE_DEFAULT) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.BVSPfee;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public bool UseBVSPBrokerage {
			get { return useBVSPBrokerage; }
			set {
				this.useBVSPBrokerage = value;
				this.RemoveParameter(StrategyParameterType.UseBVSPBrokerage);
				if (this.useBVSPBrokerage) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.UseBVSPBrokerage;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public double BVSPBrokerageDeduction {
			get { return bVSPBrokerageDeduction; }
			set {
				bVSPBrokerageDeduction = value;
				this.RemoveParameter(StrategyParameterType.BVSPBrokerageDeduction);
				// Any non-zero deduction, including a negative one, produces an entry; only
				// exactly 0 removes it.
				if (value != 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.BVSPBrokerageDeduction;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public float AskPQty {
			get { 
				return askPQty;
			}
			set {
				this.askPQty = value; 
			}
		}

		public float BidPQty {
			get { 
				return bidPQty;
			}
			set {
				this.bidPQty = value; 
			}
		}

		public bool DistributeWeight {
			get { 
				return distributeWeight; 
			}
			set {
				this.distributeWeight = value;
			}
		}

		public bool ExcludeSymbols {
			get {
				return excludeSymbols;
			}
			set {
				this.excludeSymbols = value;
				this.RemoveParameter(StrategyParameterType.ExcludeSymbols);
				if (this.excludeSymbols) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.ExcludeSymbols;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public bool RespectBookDepth {
			get { return respectBookDepth; }
			set {
				this.respectBookDepth = value;
				this.RemoveParameter(StrategyParameterType.RespectBookDepth);
				if (this.respectBookDepth) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.RespectBookDepth;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public bool ResetQtdStartSniper {
			get { return resetQtdStartSniper; }
			set {
				this.resetQtdStartSniper = value;
			}
		}

		public bool ResetVolume {
			get { return resetVolume; }
			set {
				this.resetVolume = value;
				this.RemoveParameter(StrategyParameterType.ResetVolume);
				if (this.resetVolume) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.ResetVolume;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public bool JumpCorrectQty {
			get { return jumpCorrectQty; }
			set {
				this.jumpCorrectQty = value;
				this.RemoveParameter(StrategyParameterType.JumpCorrectQty);
				if (!jumpCorrectQty) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.JumpCorrectQty;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}
		
		public List<string> BVSPAccounts {
			get {
				return this.bVSPAccounts;
			}
			set {
				this.bVSPAccounts = value;
				// A non-empty list pushes its first element through the BVSPAccount setter, which
				// also updates `clientAccount` and drops the BVSPAccount parameter. A null or
				// empty list leaves `clientAccount` unchanged.
				if (this.bVSPAccounts != null && this.bVSPAccounts.Count > 0) {
					this.BVSPAccount = bVSPAccounts[0];
				}
			}
		}

		public string BVSPAccount {
			get {
				// Falls back to `clientAccount` when the account list is null or empty, so this
				// getter can return a value even when no list has been assigned.
				return (this.bVSPAccounts == null || this.bVSPAccounts.Count < 1) ? this.clientAccount : this.bVSPAccounts[0];
			}
			set {
				// Writes slot 0 through SetItem, mirrors the same value into `clientAccount`, and
				// removes any BVSPAccount parameter without adding a replacement.
				this.SetItem(this.bVSPAccounts, 0, value, null);
				this.clientAccount = value;
				this.RemoveParameter(StrategyParameterType.BVSPAccount);
			}
		}

		public string BVSPAccount2 {
			get {
				return (this.bVSPAccounts == null || this.bVSPAccounts.Count < 2) ? null : this.bVSPAccounts[1];
			}
			set {
				this.SetItem(this.bVSPAccounts, 1, value, null);
			}
		}

		public string BVSPAccount3 {
			get {
				return (this.bVSPAccounts == null || this.bVSPAccounts.Count < 3) ? null : this.bVSPAccounts[2];
			}
			set {
				this.SetItem(this.bVSPAccounts, 2, value, null);
			}
		}

		public override string ClientAccount {
			get { return this.clientAccount; }
			// The setter routes through BVSPAccount, so slot 0 of `bVSPAccounts` and
			// `clientAccount` are updated together.
			set { this.BVSPAccount = value; }
        }

		public List<string> BMFAccounts {
			get {
				return this.bMFAccounts;
			}
			set {
				this.bMFAccounts = value;
				// Like BVSPAccounts, a non-empty list pushes its first element through the
				// BMFAccount setter, which removes the BMFAccount parameter.
				if (bMFAccounts != null && bMFAccounts.Count > 0) {
					BMFAccount = bMFAccounts[0];
				}
			}
		}

		public string BMFAccount {
			get {
				// Unlike BVSPAccount, there is no fallback: a null or empty list yields null.
				return (this.bMFAccounts == null || this.bMFAccounts.Count < 1) ? null : this.bMFAccounts[0];
			}
			set {
				SetItem(this.bMFAccounts, 0, value, null);
				this.RemoveParameter(StrategyParameterType.BMFAccount);
			}
		}

		public string BMFAccount2 {
			get {
				return (this.bMFAccounts == null || this.bMFAccounts.Count < 2) ? null : this.bMFAccounts[1];
			}
			set {
				SetItem(this.bMFAccounts, 1, value, null);
			}
		}

		public string BMFAccount3 {
			get {
				return (this.bMFAccounts == null || this.bMFAccounts.Count < 3) ? null : this.bMFAccounts[2];
			}
			set {
				SetItem(this.bMFAccounts, 2, value, null);
			}
		}

		public string TraderRole {
			get {
				return this.traderRole;
			}
			set {
				this.traderRole = value;
			}
		}

		public int MaxExposure {
			get { 		
				return maxExposure; 		
			}	
			set {			
				this.maxExposure = value; 	
			}
		}

		public int MaxReplacement {
			get {
				return maxReplacement;
			}
			set {
				this.maxReplacement = value;
				this.RemoveParameter(StrategyParameterType.MaxReplacement);
				// An entry is written only when the value differs from MAX_REPLACEMENT_DEFAULT, so
				// the parameter list carries only non-default replacement counts.
				if (this.maxReplacement != MAX_REPLACEMENT_DEFAULT) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.MaxReplacement;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public int OrderBuyPositioning {
			get {
				return orderBuyPositioning;
			}
			set {
				orderBuyPositioning = value;
				this.RemoveParameter(StrategyParameterType.OrderBuyPositioning);
				if (orderBuyPositioning > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.OrderBuyPositioning;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}
		
		public float OrderSellDif {
			get {
				return orderSellDif;
			}
			set {
				this.orderSellDif = value;
				this.RemoveParameter(StrategyParameterType.OrderSellDif);
				if (orderSellDif > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.OrderSellDif;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public float OrderBuyDif {
			get {
				return orderBuyDif;
			}
			set {
				this.orderBuyDif = value;
				this.RemoveParameter(StrategyParameterType.OrderBuyDif);
				if (orderBuyDif > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.OrderBuyDif;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public float OrderSellPerc {
			get {
				return orderSellPerc;
			}
			set {
				orderSellPerc = value;
				this.RemoveParameter(StrategyParameterType.OrderSellPerc);
				if (orderSellPerc > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.OrderSellPerc;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public float OrderBuyPerc {
			get {
				return orderBuyPerc;
			}
			set {
				orderBuyPerc = value;
				this.RemoveParameter(StrategyParameterType.OrderBuyPerc);
				if (orderBuyPerc > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.OrderBuyPerc;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public float MaxVolumeParticipation {
			get {
				return maxVolumeParticipation;
			}
			set {
				this.maxVolumeParticipation = value;
				this.RemoveParameter(StrategyParameterType.MaxVolumeParticipation);
				if (maxVolumeParticipation > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.MaxVolumeParticipation;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public float MinVolumeParticipation {
			get {
				return minVolumeParticipation;
			}
			set {
				this.minVolumeParticipation = value;
				this.RemoveParameter(StrategyParameterType.MinVolumeParticipation);
				if (minVolumeParticipation > 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.MinVolumeParticipation;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}

		public bool AddDirects {
			get {
				return addDirects;
			}
			set {
				this.addDirects = value;
				this.RemoveParameter(StrategyParameterType.AddDirects);
				if (!addDirects) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.AddDirects;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public List<int> MissLegQtys {
			get {
				// The getter creates an empty list on first read, so it never returns null, while
				// the indexed MissLegQty accessors still guard against null themselves.
				if (this.missLegQtys == null) {
					this.missLegQtys = new List<int>();
				}
				return this.missLegQtys;
			}
			set {
				this.missLegQtys = value;
			}
		}

		public int MissLegQty {
			get {
				// Slot 0, with any negative stored value reported as 0.
				return this.missLegQtys == null || this.missLegQtys.Count <= 0 || this.missLegQtys[0] < 0 ? 0 : this.missLegQtys[0];
			}
			set {
				// Zero or negative input writes 0 into slot 0 if that slot exists and never
				// shrinks the list or allocates a new one.
				if (value <= 0) {
					if (this.missLegQtys != null && this.missLegQtys.Count > 0) {
						this.missLegQtys[0] = 0;
					}
					return;
				}
				if (this.missLegQtys == null) {
					this.missLegQtys = new List<int>();
				}
				if (this.missLegQtys.Count <= 0) {
					this.missLegQtys.Add(value);
				} else {
					this.missLegQtys[0] = value;
				}
			}
		}

		public int MissLegQty2 {
			get {
				return this.missLegQtys == null || this.missLegQtys.Count <= 1 || this.missLegQtys[1] < 0 ? 0 : this.missLegQtys[1];
			}
			set {
				if (value <= 0) {
					if (this.missLegQtys != null && this.missLegQtys.Count > 1) {
						this.missLegQtys[1] = 0;
					}
					return;
				}
				if (this.missLegQtys == null) {
					this.missLegQtys = new List<int>();
				}
				// An empty list is padded with 0 at slot 0 before the value, so setting 4 on an
				// empty list gives [0, 4].
				if (this.missLegQtys.Count <= 0) {
					this.missLegQtys.Add(0);
					this.missLegQtys.Add(value);
				} else if (this.missLegQtys.Count <= 1) {
					this.missLegQtys.Add(value);
				} else {
					this.missLegQtys[1] = value;
				}
			}
		}

		public List<Double> PriceAvgLimits {
			get {
				if (this.priceAvgLimits == null) {
					this.priceAvgLimits = new List<double>();
				}
				return this.priceAvgLimits;
			}
			set {
				this.priceAvgLimits = value;
			}
		}

		public double PriceAvgLimit {
			get {
				// NaN stands for "no limit" here. The getter returns NaN when the list is null or
				// empty.
				return this.priceAvgLimits == null || this.priceAvgLimits.Count <= 0 ? double.NaN : this.priceAvgLimits[0];
			}
			set {
				if (double.IsNaN(value)) {
					if (this.priceAvgLimits != null) {
						// Clearing with NaN keeps later slots aligned: [10, 20] becomes [NaN, 20],
						// while a single-entry list such as [10] is emptied.
						if (this.priceAvgLimits.Count > 1) {
							this.priceAvgLimits[0] = value;
						} else {
							this.priceAvgLimits.Clear();
						}
					}
					return;
				}
				if (this.priceAvgLimits == null) {
					this.priceAvgLimits = new List<double>();
				}
				if (this.priceAvgLimits.Count <= 0) {
					this.priceAvgLimits.Add(value);
				} else {
					this.priceAvgLimits[0] = value;
				}
			}
		}

		public List<Double> PriceLimits {
			get {
				if (this.priceLimits == null) {
					this.priceLimits = new List<double>();
				}
				return this.priceLimits;
			}
			set {
				this.priceLimits = value;
			}
		}

		public double PriceLimit {
			get {
				// Same NaN convention as PriceAvgLimit, applied to slot 0 of `priceLimits`.
				return this.priceLimits == null || this.priceLimits.Count <= 0 ? double.NaN : this.priceLimits[0];
			}
			set {
				if (double.IsNaN(value)) {
					if (this.priceLimits != null) {
						// With more than one entry, NaN is written in place so slot 1 and beyond
						// keep their positions; otherwise the list is cleared.
						if (this.priceLimits.Count > 1) {
							this.priceLimits[0] = value;
						} else {
							this.priceLimits.Clear();
						}
					}
					return;
				}
				if (this.priceLimits == null) {
					this.priceLimits = new List<double>();
				}
				if (this.priceLimits.Count <= 0) {
					this.priceLimits.Add(value);
				} else {
					this.priceLimits[0] = value;
				}
			}
		}

		public double PriceLimit2 {
			get {
				return this.priceLimits == null || this.priceLimits.Count <= 1 ? double.NaN : this.priceLimits[1];
			}
			set {
				if (double.IsNaN(value)) {
					// Clearing slot 1 writes NaN only when that slot exists; the list is never
					// shortened.
					if (this.priceLimits != null && this.priceLimits.Count > 1) {
						this.priceLimits[1] = value;
					}
					return;
				}
				if (this.priceLimits == null) {
					this.priceLimits = new List<double>();
				}
				// Missing slot 0 is padded with NaN, so setting 7 on an empty list gives [NaN, 7].
				if (this.priceLimits.Count <= 0) {
					this.priceLimits.Add(double.NaN);
					this.priceLimits.Add(value);
				} else if (this.priceLimits.Count <= 1) {
					this.priceLimits.Add(value);
				} else {
					this.priceLimits[1] = value;
				}
			}
		}

		public double PriceLimit3 {
			get {
				return this.priceLimits == null || this.priceLimits.Count <= 2 ? double.NaN : this.priceLimits[2];
			}
			set {
				if (double.IsNaN(value)) {
					if (this.priceLimits != null && this.priceLimits.Count > 2) {
						this.priceLimits[2] = value;
					}
					return;
				}
				if (this.priceLimits == null) {
					this.priceLimits = new List<double>();
				}
				// The loop pads until the count exceeds 3, giving at least four entries before
				// slot 2 is written. An empty list set to 5 ends as [NaN, NaN, 5, NaN].
				while (this.priceLimits.Count <= 3) {
					this.priceLimits.Add(double.NaN);
				}
				this.priceLimits[2] = value;
			}
		}

		public double PriceLimit4 {
			get {
				return this.priceLimits == null || this.priceLimits.Count <= 3 ? double.NaN : this.priceLimits[3];
			}
			set {
				if (double.IsNaN(value)) {
					if (this.priceLimits != null && this.priceLimits.Count > 3) {
						this.priceLimits[3] = value;
					}
					return;
				}
				if (this.priceLimits == null) {
					this.priceLimits = new List<double>();
				}
				// The loop pads until the count exceeds 4, giving at least five entries. A list
				// [1] set to 9 ends as [1, NaN, NaN, 9, NaN].
				while (this.priceLimits.Count <= 4) {
					this.priceLimits.Add(double.NaN);
				}
				this.priceLimits[3] = value;
			}
		}

		public float SpreadCloseIncrement {
			get { 
				return spreadCloseIncrement;
			}
			set {
				this.spreadCloseIncrement = value; 
			}
		}

		public int SpreadStopInterval {
			get {
				return spreadStopInterval;
			}
			set {
				this.spreadStopInterval = value;
			}
		}

		public int SpreadCloseInterval {
			get {
				return spreadCloseInterval;
			}
			set {
				this.spreadCloseInterval = value;
			}
		}

		public int VwapInterval {
			get {
				return vwapInterval;
			}
			set {
				this.vwapInterval = value;
			}
		}

		public int IntervalAdder {
			get {
				return intervalAdder;
			}
			set {
				this.intervalAdder = value;
			}
		}

		public int ChangeInterval {
			get {
				return this.changeInterval;
			}
			set {
				this.changeInterval = value;
				this.RemoveParameter(StrategyParameterType.ChangeInterval);
				// Any non-zero interval, positive or negative, is recorded; only 0 removes the
				// entry.
				if (changeInterval != 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.ChangeInterval;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public StrategyPeriod Period {
			get {
				return this.period;
			}
			set {
				this.period = value;
				this.RemoveParameter(StrategyParameterType.Period);
				StrategyParameter parameter = new StrategyParameter();
				parameter.parameterType = StrategyParameterType.Period;
				// Unlike the other mirrored settings, Period always produces an entry, stored as
				// the enum's numeric value cast to short.
				parameter.parameterValue = ((short)value).ToString();
				parameters.Add(parameter);
			}
		}

		public bool ForceCompletion {
			get {
				return this.forceCompletion;
			}
			set {
				this.forceCompletion = value;
				this.RemoveParameter(StrategyParameterType.ForceCompletion);
				// Only a true flag produces an entry; setting false leaves the type absent from
				// `parameters`.
				if (forceCompletion) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.ForceCompletion;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public bool InvertOnInterface {
			get {
				return this.invertOnInterface;
			}
			set {
				this.invertOnInterface = value;
				this.RemoveParameter(StrategyParameterType.InvertOnInterface);
				if (invertOnInterface) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.InvertOnInterface;
					parameter.parameterValue = value.ToString();
					parameters.Add(parameter);
				}
			}
		}

		public float BestPriceTolerance {
			get { 
				return bestPriceTolerance; 
			}
			set { 
				bestPriceTolerance = value; 
				this.RemoveParameter(StrategyParameterType.BestPriceTolerance);
				// Any non-zero tolerance, including a negative one, is recorded with invariant
				// formatting; only 0 removes the entry.
				if (bestPriceTolerance != 0) {
					StrategyParameter parameter = new StrategyParameter();
					parameter.parameterType = StrategyParameterType.BestPriceTolerance;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					parameters.Add(parameter);
				}
			}
		}
	


	}
}
