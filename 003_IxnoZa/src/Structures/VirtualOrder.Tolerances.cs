/*
 * Holds a virtual order's tolerances, trigger prices, identifiers and execution flags as
 * properties over backing fields. Many setters keep the order's parameters list in step: they
 * remove the entry of their StrategyParameterType, then add a new one, written with invariant
 * culture, when the value counts as set. The "Inversible" properties convert between the stored
 * value and the form shown on an interface. When invertOnInterface is true, division tolerances
 * become reciprocals, sigma tolerances change sign, and the revert difference tolerance changes
 * sign and is scaled by InterfaceMultiplier. Some setters clear a competing setting, text setters
 * clean and shorten their input, and several properties read and write fixed slots of a list,
 * growing or shrinking it as needed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxnoZa.Structures
{
	public partial class VirtualOrder
		: Order		
	{
		/// <summary>
		/// Shows RevertDifferenceTol in interface units: the stored value times
		/// InterfaceMultiplier, with the sign flipped when invertOnInterface is set. NaN passes
		/// through unchanged in both directions. Example: multiplier 2, inverted, stored 0.5 reads
		/// as -1.0, and writing -1.0 stores -(-1.0)/2 = 0.5, so the getter and setter undo each
		/// other.
		/// </summary>
		public double InversibleRevertDifferenceTol {
			get {
				if(double.IsNaN(this.RevertDifferenceTol)) {
					return this.RevertDifferenceTol;
				}
				if(this.invertOnInterface) {
					return -this.RevertDifferenceTol * this.InterfaceMultiplier;
				}
				return this.RevertDifferenceTol * this.InterfaceMultiplier;
			}
			set {
				if(double.IsNaN(value)) {
					this.RevertDifferenceTol = Double.NaN;
				} else if( value != double.MinValue ) {
					if(this.invertOnInterface) {
						this.RevertDifferenceTol = -value / this.InterfaceMultiplier;
					} else {
						this.RevertDifferenceTol = value / this.InterfaceMultiplier;
					}
				} else {
					this.RevertDifferenceTol = double.MinValue;
				}
			}
		}	

		/// <summary>
		/// Stores the value, then rebuilds its parameters entry. The old StopDivisionTol entry is
		/// removed, and a new one is added only when the value is finite and nonzero. Invariant
		/// culture keeps '.' as the decimal separator. Setting 0 or NaN therefore drops the
		/// parameter but still updates the field.
		/// </summary>
		public Double StopDivisionTol {
			get { return this.stopDivisionTol; }
			set { 
				this.stopDivisionTol = value;
				this.RemoveParameter(StrategyParameterType.StopDivisionTol);
                if (!double.IsNaN(value) && !double.IsInfinity(value) && value != 0.0)
                {
                    // StrategyParameter is a value-type local here, so both of its fields must be
                    // assigned before it is added.
                    StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.StopDivisionTol;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				}
			}
		}
        
		/// <summary>
		/// Reciprocal view used when invertOnInterface is set and the stored value is positive.
		/// Example: stored 4 reads as 0.25, and writing 0.25 stores 4. Stored values of zero or
		/// below are shown unchanged.
		/// </summary>
		public Double InversibleStopDivisionTol {
			get {
				if(this.invertOnInterface && this.StopDivisionTol > 0.0) {
					return 1.0 / this.StopDivisionTol;
				}
				return this.StopDivisionTol;
			}
			set {
				// Any input of zero or below stores 0, which StopDivisionTol treats as unset and
				// drops its parameter. NaN fails this test and goes on to the later branches,
				// where it is stored as NaN (1/NaN is NaN), also with no parameter.
				if(value <= 0.0) {
					this.StopDivisionTol = 0.0;
				} else if(this.invertOnInterface) {
					this.StopDivisionTol = 1.0 / value;
				} else {
					this.StopDivisionTol = value;
				}
			}
		}
		
		/// <summary>
		/// NaN marks an unset gain tolerance and is returned as it is. Input that is NaN, zero or
		/// negative is stored as NaN, not as the 0 the stop and loss views use.
		/// </summary>
		public Double InversibleGainDivisionTol {
			get {
				if(double.IsNaN(this.GainDivisionTol)) {
					return this.GainDivisionTol;
				}
				if(this.invertOnInterface && this.GainDivisionTol > 0.0) {
					return 1.0 / this.GainDivisionTol;
				}
				return this.GainDivisionTol;				
			}
			set {
				if(double.IsNaN(value) || value <= 0.0) {
					this.GainDivisionTol = Double.NaN;
				} else if(this.invertOnInterface) {
					this.GainDivisionTol = 1.0 / value;
				} else {
					this.GainDivisionTol = value;
				}
			}
		}

		/// <summary>
		/// Same reciprocal pattern for RevertDivisionTolOnStop. Its plain setter does no checking,
		/// so this setter is where input of zero or below becomes NaN.
		/// </summary>
		public Double InversibleRevertDivisionTolOnStop {
			get {
				if(double.IsNaN(this.RevertDivisionTolOnStop)) {
					return this.RevertDivisionTolOnStop;
				}
				if(this.invertOnInterface && this.RevertDivisionTolOnStop > 0.0) {
					return 1.0 / this.RevertDivisionTolOnStop;
				}
				return this.RevertDivisionTolOnStop;
			}
			set {
				if(double.IsNaN(value) || value <= 0.0) {
					this.RevertDivisionTolOnStop = Double.NaN;
				} else if(this.invertOnInterface) {
					this.RevertDivisionTolOnStop = 1.0 / value;
				} else {
					this.RevertDivisionTolOnStop = value;
				}
			}
		}

		/// <summary>
		/// Keeps no parameters entry. Any value that is not positive becomes NaN, so the field
		/// holds only a positive number or NaN.
		/// </summary>
		public Double GainDivisionTol {
			get { return this.gainDivisionTol; }
			set {
				if(double.IsNaN(value) || value <= 0.0) {
					this.gainDivisionTol = Double.NaN;
				} else {
					this.gainDivisionTol = value;
				}
			}
		}

		/// <summary>
		/// Follows the same parameter rule as StopDivisionTol: an entry exists only for a finite,
		/// nonzero value.
		/// </summary>
		public Double LossDivisionTol {
			get { return this.lossDivisionTol; }
			set { 
				this.lossDivisionTol = value;
				this.RemoveParameter(StrategyParameterType.LossDivisionTol);
                if (!double.IsNaN(value) && !double.IsInfinity(value) && value != 0.0)
                {
                    StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.LossDivisionTol;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				}
			}
		}

		/// <summary>
		/// Mirrors InversibleStopDivisionTol. Input of zero or below stores 0, which removes the
		/// LossDivisionTol parameter.
		/// </summary>
		public Double InversibleLossDivisionTol {
			get {
				if(this.invertOnInterface && this.LossDivisionTol > 0.0) {
					return 1.0 / this.LossDivisionTol;
				}
				return this.LossDivisionTol;
			}
			set {
				if(value <= 0.0) {
					this.LossDivisionTol = 0.0;
				} else if(this.invertOnInterface) {
					this.LossDivisionTol = 1.0 / value;
				} else {
					this.LossDivisionTol = value;
				}
			}
		}

		/// <summary>
		/// Same NaN-normalising reciprocal view as the OnStop variant, applied to
		/// RevertDivisionTolOnLoss.
		/// </summary>
		public Double InversibleRevertDivisionTolOnLoss {
			get {
				if(double.IsNaN(this.RevertDivisionTolOnLoss)) {
					return this.RevertDivisionTolOnLoss;
				}
				if(this.invertOnInterface && this.RevertDivisionTolOnLoss > 0.0) {
					return 1.0 / this.RevertDivisionTolOnLoss;
				}
				return this.RevertDivisionTolOnLoss;
			}
			set {
				if(double.IsNaN(value) || value <= 0.0) {
					this.RevertDivisionTolOnLoss = Double.NaN;
				} else if(this.invertOnInterface) {
					this.RevertDivisionTolOnLoss = 1.0 / value;
				} else {
					this.RevertDivisionTolOnLoss = value;
				}
			}
		}

		/// <summary>
		/// The getter returns the stored list object itself, so callers that change it change the
		/// order's state directly. The setter accepts any list, including null.
		/// </summary>
		public List<Double> LdivisionTols {
			get { return this.ldivisionTols;}
			set { this.ldivisionTols = value;}
		}


		/// <summary>
		/// An entry is added only for a finite value that differs from DIVISION_TOL_DEFAULT.
		/// Setting the default therefore leaves no DivisionTol parameter.
		/// </summary>
		public Double DivisionTol {
			get { return this.divisionTol; }
			set { 
				this.divisionTol = value;
				this.RemoveParameter(StrategyParameterType.DivisionTol);
                if (!double.IsNaN(value) && !double.IsInfinity(value) && value != DIVISION_TOL_DEFAULT)
                {
                    StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.DivisionTol;
					parameter.parameterValue = this.divisionTol.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				}
			}
		}        

		/// <summary>
		/// Unlike the stop and loss views, this setter ignores input of zero or below. DivisionTol
		/// and its parameter keep their previous values. A NaN input passes the test, is stored as
		/// NaN, and makes DivisionTol drop its entry.
		/// </summary>
		public Double InversibleDivisionTol {
			get {
				if(this.invertOnInterface && this.DivisionTol > 0.0) {
					return 1.0 / this.DivisionTol;
				}
				return this.DivisionTol;
			}
			set {
				if(value <= 0.0) {
				} else if(this.invertOnInterface) {
					this.DivisionTol = 1.0 / value;
				} else {
					this.DivisionTol = value;
				}
			}
		}

		/// <summary>
		/// Same reciprocal view over RevertDivisionTol. Input that is NaN or not positive is stored
		/// as NaN, which HasRevertTol reads as unset.
		/// </summary>
		public Double InversibleRevertDivisionTol {
			get {
				if(double.IsNaN(this.RevertDivisionTol)) {
					return this.RevertDivisionTol;
				}
				if(this.invertOnInterface && this.RevertDivisionTol > 0.0) {
					return 1.0 / this.RevertDivisionTol;
				}
				return this.RevertDivisionTol;
			}
			set {
				if(double.IsNaN(value) || value <= 0.0) {
					this.RevertDivisionTol = Double.NaN;
				} else if(this.invertOnInterface) {
					this.RevertDivisionTol = 1.0 / value;
				} else {
					this.RevertDivisionTol = value;
				}
			}
		}

		/// <summary>
		/// The parameters entry is re-added on every set, whatever the value. NaN, infinity and
		/// zero are all recorded as their invariant strings.
		/// </summary>
		public Double DivisionTol2 {
			get { return this.divisionTol2; }
			set { 
				this.divisionTol2 = value;
				this.RemoveParameter(StrategyParameterType.DivisionTol2);
					StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.DivisionTol2;
					parameter.parameterValue = this.divisionTol2.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				
			}
		}

		/// <summary>
		/// Keeps no parameters entry. SigmaTol2HasValue treats any positive value as set.
		/// </summary>
		public float SigmaTol2{
			get{
				return this.sigmaTol2;
			}
			set{
				this.sigmaTol2 = value;
			}
		}

		/// <summary>
		/// Like DivisionTol2, this always records an entry. Whether the value counts as set is
		/// decided separately by SigmaTolHasValue, which compares it with SIGMA_TOL_DEFAULT.
		/// </summary>
		public float SigmaTol {
			get {return this.sigmaTol;}
			set { 
				this.sigmaTol = value;
				this.RemoveParameter(StrategyParameterType.SigmaTol);
					StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.SigmaTol;
					parameter.parameterValue = this.sigmaTol.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
			}
		}

		public bool SigmaTolHasValue {
			get {
				return this.sigmaTol != SIGMA_TOL_DEFAULT;
			}
		}

		public bool SigmaTol2HasValue {
			get {
				return this.sigmaTol2 > 0;
			}
		}
		
		/// <summary>
		/// Sign change only, so writing back the value that was read restores the stored value.
		/// Writes go through SigmaTol, so its parameters entry is refreshed too.
		/// </summary>
		public float InversibleSigmaTol {
			get {
				if (this.invertOnInterface) {
					return -this.SigmaTol;
				}
				else {
					return this.SigmaTol;
				}
			}
			set {
				if (this.invertOnInterface) {
					this.SigmaTol = -value;
				}
				else {
					this.SigmaTol = value;
				}
			}
		}

		/// <summary>
		/// Sign-change view over SigmaTol2. Unlike InversibleSigmaTol, writes here add no
		/// parameters entry.
		/// </summary>
		public float InversibleSigmaTol2 {
			get {
				if (this.invertOnInterface) {
					return -this.SigmaTol2;
				}
				else {
					return this.SigmaTol2;
				}
			}
			set {
				if (this.invertOnInterface) {
					this.SigmaTol2 = -value;
				}
				else {
					this.SigmaTol2 = value;
				}
			}
		}

		/// <summary>
		/// True when either general revert tolerance is not NaN. The OnStop and OnLoss variants are
		/// not consulted.
		/// </summary>
		public bool HasRevertTol {
			get {
				return !double.IsNaN(this.revertDifferenceTol) || !double.IsNaN(this.revertDivisionTol);
			}
		}

		/// <summary>
		/// These revert tolerance properties store values without checks. NaN is how the Inversible
		/// views and HasRevertTol recognise "unset".
		/// </summary>
		public double RevertDifferenceTol {
			get { return this.revertDifferenceTol; }
			set { this.revertDifferenceTol = value;}
		}
		
		public double RevertDivisionTol {
			get { return this.revertDivisionTol; }
			set { this.revertDivisionTol = value;}
		}

		public double RevertDifferenceTolOnStop {
			get { return this.revertDifferenceTolOnStop; }
			set { this.revertDifferenceTolOnStop = value;}
		}
		
		public double RevertDivisionTolOnStop {
			get { return this.revertDivisionTolOnStop; }
			set { this.revertDivisionTolOnStop = value;}
		}

		public double RevertDifferenceTolOnLoss {
			get { return this.revertDifferenceTolOnLoss; }
			set { this.revertDifferenceTolOnLoss = value;}
		}
		
		public double RevertDivisionTolOnLoss {
			get { return this.revertDivisionTolOnLoss; }
			set { this.revertDivisionTolOnLoss = value;}
		}		

		/// <summary>
		/// NaN means unset: the entry is removed and not re-added. A float NaN widens to a double
		/// NaN, so double.IsNaN detects it.
		/// </summary>
		public float PriceStopLoss {
			get { return this.priceStopLoss; }
			set {
				this.priceStopLoss = value; 
				this.RemoveParameter(StrategyParameterType.PriceStopLoss);
                if (!double.IsNaN(priceStopLoss))
                {
                    StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.PriceStopLoss;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				}
			}
		}

		public float PriceSendOrderLoss {
			get { return this.priceSendOrderLoss; }
			set { 
				this.priceSendOrderLoss = value;
				this.RemoveParameter(StrategyParameterType.PriceSendOrderLoss);
                if (!double.IsNaN(priceSendOrderLoss))
                {
                    StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.PriceSendOrderLoss;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				}
			}
		}

		/// <summary>
		/// PriceSendOrderReduction and PriceStartReduction are plain fields with no parameters
		/// entry.
		/// </summary>
		public float PriceSendOrderReduction {
			get { return this.priceSendOrderReduction; }
			set { 
				this.priceSendOrderReduction = value;
			}
		}

		public float PriceStartReduction {
			get { return this.priceStartReduction; }
			set { 
				this.priceStartReduction = value;
			}
		}

		/// <summary>
		/// A non-NaN start-gain price rules out the loss-increment settings. It sets
		/// PriceInitOrderLossInc to NaN and both OrderLossInc amounts to 0, and removes their
		/// entries. The fields are written directly, so those properties' own setters do not run.
		/// Setting NaN here only removes this entry and restores nothing.
		/// </summary>
		public float PriceStartGain {
			get { return this.priceStartGain; }
			set { 
				this.priceStartGain = value;
				this.RemoveParameter(StrategyParameterType.PriceStartGain);
                if (!double.IsNaN(priceStartGain))
                {
                    this.RemoveParameter(StrategyParameterType.PriceInitOrderLossInc);
					this.priceInitOrderLossInc = float.NaN;
					this.RemoveParameter(StrategyParameterType.OrderLossIncPerc);
					this.orderLossIncPerc = 0;
					this.RemoveParameter(StrategyParameterType.OrderLossIncMoney);
					this.orderLossIncMoney = 0;
					StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.PriceStartGain;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				}
			}
		}

		/// <summary>
		/// This setter clears nothing else. PriceInitOrderLossInc, however, resets this price to
		/// NaN.
		/// </summary>
		public float PriceSendOrderGain {
			get { return this.priceSendOrderGain; }
			set {
				this.priceSendOrderGain = value;
				this.RemoveParameter(StrategyParameterType.PriceSendOrderGain);
                if (!double.IsNaN(priceSendOrderGain))
                {
                    StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.PriceSendOrderGain;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				}
			}
		}

		/// <summary>
		/// The reverse exclusion: a non-NaN value clears PriceStartGain and PriceSendOrderGain,
		/// both fields and entries. OrderLossIncPerc and OrderLossIncMoney are left as they are.
		/// </summary>
		public float PriceInitOrderLossInc {
			get { return this.priceInitOrderLossInc; }
			set {
				this.priceInitOrderLossInc = value;
				this.RemoveParameter(StrategyParameterType.PriceInitOrderLossInc);
                if (!double.IsNaN(priceInitOrderLossInc))
                {
                    this.RemoveParameter(StrategyParameterType.PriceStartGain);
					this.priceStartGain = float.NaN;
					this.RemoveParameter(StrategyParameterType.PriceSendOrderGain);
					this.priceSendOrderGain = float.NaN;
					StrategyParameter parameter;
					parameter.parameterType = StrategyParameterType.PriceInitOrderLossInc;
					parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
					this.parameters.Add(parameter);
				}
			}
		}

		/// <summary>
		/// Money and percent increments exclude each other. A positive amount zeroes the percent
		/// field and removes its entry. Zero or a negative amount is stored but only removes its
		/// own entry, so an existing percent setting stays.
		/// </summary>
		public float OrderLossIncMoney {
			get { return this.orderLossIncMoney; }
			set {
				this.orderLossIncMoney = value;
				this.RemoveParameter(StrategyParameterType.OrderLossIncMoney);
					if(this.orderLossIncMoney > 0) {
						this.RemoveParameter(StrategyParameterType.OrderLossIncPerc);
						this.orderLossIncPerc = 0;
						StrategyParameter parameter;
						parameter.parameterType = StrategyParameterType.OrderLossIncMoney;
						parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
						this.parameters.Add(parameter);
					}
			}
		}

		/// <summary>
		/// Mirror of OrderLossIncMoney: a positive percent clears the money amount and its entry.
		/// </summary>
		public float OrderLossIncPerc {
			get { return this.orderLossIncPerc; }
			set {
				this.orderLossIncPerc = value;
				this.RemoveParameter(StrategyParameterType.OrderLossIncPerc);
					if(this.orderLossIncPerc > 0) {
						this.RemoveParameter(StrategyParameterType.OrderLossIncMoney);
						this.orderLossIncMoney = 0;
						StrategyParameter parameter;
						parameter.parameterType = StrategyParameterType.OrderLossIncPerc;
						parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
						this.parameters.Add(parameter);
					}
			}
		}

		public bool HasTestSymbol {
			get { return hasTestSymbol; }
			set { hasTestSymbol = value; }
		}
		
		public bool OnPriceBreak {
			get { return this.onPriceBreak; }
			set { this.onPriceBreak = value; }
		}

		public bool ForceByPassXP {
			get {return this.forceByPassXP;}
			set {this.forceByPassXP = value;}
		}

		public bool ByPassXP {
			get { return this.byPassXP; }
			set { this.byPassXP = value; }
		}

		public bool AutoSetPriceLimit {
			get { return this.autoSetPriceLimit; }
			set { this.autoSetPriceLimit = value; }
		}
		
		/// <summary>
		/// Null or blank input stores null. Otherwise the exact Environment.NewLine sequence
		/// becomes " - ", '=' becomes "::", and U+0001 becomes '_'. The result is then trimmed and
		/// cut to its first 50 characters. Example: " a=b " becomes "a::b". Because '=' grows to
		/// two characters, the cap applies to the length after replacement.
		/// </summary>
		public string PushID {
			get { return this.pushID; }
			set {
				if(value == null || value.Trim().Length == 0) {
					this.pushID = null;
				} else {
					this.pushID = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_').Trim();
                    if (this.pushID.Length > 50)
                    {
                        this.pushID = this.pushID.Substring(0, 50);
                    }
				}
			}
		}

		/// <summary>
		/// Same cleaning and 50-character cap as PushID.
		/// </summary>
		public string IPClient {
			get { return this.iPClient; }
			set {
				if(value == null || value.Trim().Length == 0) {
					this.iPClient = null;
				} else {
					this.iPClient = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_').Trim();
                    if (this.iPClient.Length > 50)
                    {
                        this.iPClient = this.iPClient.Substring(0, 50);
                    }
				}
			}
		}
        
		/// <summary>
		/// The properties from here to UserMemo store their values with no checks or side effects.
		/// </summary>
		public float RandomPercent {
			get { return this.randomPercent; }
			set { this.randomPercent = value; }
		}

		public float FirstTradeAsLimPrice {
			get { return this.firstTradeAsLimPrice; }
			set { this.firstTradeAsLimPrice = value; }
		}

        public bool KeepFirstlim_price
        {
            get { return this.keepFirstlim_price; }
            set { this.keepFirstlim_price = value; }
        }
        
        public bool OnlyLastTradeForAuctionPrice {
			get { return this.onlyLastTradeForAuctionPrice; }
			set { this.onlyLastTradeForAuctionPrice = value; }
		}

		public bool OnlyGoodForCloseAuction {
			get { return this.onlyGoodForCloseAuction; }
			set { this.onlyGoodForCloseAuction = value; }
		}

		public Int16 TickSizeDenominator {
			get { return this.tickSizeDenominator; }
			set { this.tickSizeDenominator = value; }                
        }
		
		public bool IgnoreTunnel {
			get {return this.ignoreTunnel;}
			set { this.ignoreTunnel = value;}
		}

		public bool SuspendSpreadClose {
			get { return this.suspendSpreadClose; }
			set { this.suspendSpreadClose= value; }
		}

		public bool OnlyGoodForAuction {
			get { return this.onlyGoodForAuction; }
			set { this.onlyGoodForAuction = value; }
		}

		public bool SpreadTwapEffect {
			get { return this.spreadTwapEffect; }
			set { this.spreadTwapEffect = value; }
		}

		public bool OnlyTopOffer {
			get { return this.onlyTopOffer; }
			set { this.onlyTopOffer = value; }
		}

		public bool UseFraction {
			get { return this.useFraction; }
			set { this.useFraction = value; }
		}
        
		public float PriceStartSniper {
			get { return this.priceStartSniper; }
			set {this.priceStartSniper = value;}
		}
        
		public float PartQtdStartBOffer {
			get { return this.partQtdStartBOffer; }
			set {this.partQtdStartBOffer = value;}
		}

		public float QtdStartSniper {
			get { return this.qtdStartSniper; }
			set { this.qtdStartSniper = value; }
		}

		public float MaxLostPoints {
			get { return this.maxLostPoints; }
			set {this.maxLostPoints = value;}
		}

		public bool UsePriority {
			get { return this.usePriority; }
			set { this.usePriority = value; }
		}

		public bool IgnoreCumQuantity {
			get {return this.ignoreCumQuantity;}
			set {this.ignoreCumQuantity = value;}
		}

		public bool UsegainZeroF {
			get {
				return usegainZeroF;
			}
			set {
				usegainZeroF = value;
			}
		}

        /// <summary>
        /// Same cleaning as PushID, with a 30-character cap instead of 50.
        /// </summary>
        public string UserMemo
        {
            get { return userMemo; }
            set
            {
                if (value == null || value.Trim().Length == 0)
                {
                    this.userMemo = null;
                }
                else
                {
                    this.userMemo = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_')
                        .Trim();
                    if (this.userMemo.Length > 30)
                    {
                        this.userMemo = this.userMemo.Substring(0, 30);
                    }
                }
            }
        }

        public bool ParticipateOwnVolume
        {
            get { return this.participateOwnVolume; }
            set { this.participateOwnVolume = value; }
        }

        /// <summary>
        /// Negative, infinite and NaN inputs become 0. Values of 100 or more are multiplied by 0.01
        /// until they drop below 100. Example: 250 becomes about 2.5, and 15000 becomes 150, then
        /// about 1.5. The stored value always lies in [0, 100).
        /// </summary>
        public float AskBidMaxPercentVar
        {
            get { return this.askBidMaxPercentVar; }
            set {
                if (value < 0 || float.IsInfinity(value) || float.IsNaN(value))
                {
                    value = 0;
                }
                while (value >= 100)
                {
                    value *= 0.01f;
                }
                this.askBidMaxPercentVar = value;
            }
        }

        /// <summary>
        /// Only infinity and NaN are replaced, and they become NaN rather than 0. Negative and
        /// large values are kept, unlike in the two percent setters.
        /// </summary>
        public float LastPriceMaxIncVar
        {
            get { return this.lastPriceMaxIncVar; }
            set {
                if (float.IsInfinity(value) || float.IsNaN(value))
                {
                    lastPriceMaxIncVar = float.NaN;
                }
                else
                {
                    this.lastPriceMaxIncVar = value;
                }
            }
        }

        /// <summary>
        /// Same clamping and scaling as AskBidMaxPercentVar. For example, 100 becomes about 1.
        /// </summary>
        public float LastPriceMaxPercentVar
        {
            get { return this.lastPriceMaxPercentVar; }
            set {
                if (value < 0 || float.IsInfinity(value) || float.IsNaN(value))
                {
                    value = 0;
                }
                while (value >= 100)
                {
                    value *= 0.01f;
                }
                this.lastPriceMaxPercentVar = value;
            }
        }
        
        public bool NotCancelProclaimOffer
        {
            get { return this.notCancelProclaimOffer; }
            set { this.notCancelProclaimOffer = value; }
        }

        public bool AddSameBuySellPs
        {
            get { return this.addSameBuySellPs; }
            set { this.addSameBuySellPs = value; }
        }

        public bool ProclaimOnlyBestOffer
        {
            get { return this.proclaimOnlyBestOffer; }
            set { this.proclaimOnlyBestOffer = value; }
        }

        public bool MaintainPrice
        {
            get { return this.maintainPrice; }
            set { this.maintainPrice = value; }
        }

        public virtual bool AggressiveProclaim
        {
            get { return this.aggressiveProclaim; }
            set { this.aggressiveProclaim = value; }
        }

        /// <summary>
        /// Slot 0 mirrors JumpLimQtyTrades and slot 1 backs JumpLimQtyTrades2. Replacing the list
        /// here does not update the jumpLimQtyTrades field, so that getter may then disagree with
        /// slot 0.
        /// </summary>
        public List<long> LJumpLimQtyTrades
        { 
			get{ return this.lJumpLimQtyTrades;}
			set{ this.lJumpLimQtyTrades = value;}
		}

		/// <summary>
		/// Negative input is stored as 0. The value goes into both the field and list slot 0, and
		/// the list is created if it is null.
		/// </summary>
		public long JumpLimQtyTrades {
			get { return jumpLimQtyTrades; }
			set {
                if (value < 0)
                {
                    value = 0;
                }
				jumpLimQtyTrades = value;
				if( this.lJumpLimQtyTrades == null) {
					this.lJumpLimQtyTrades = new List<long>();
				}
				if( this.lJumpLimQtyTrades.Count < 1 ) {
					this.lJumpLimQtyTrades.Add(value);
				} else {
					this.lJumpLimQtyTrades[0] = value;
				}
			}
		}

		/// <summary>
		/// Reads 0 when the list is null, has fewer than two entries, or holds a negative second
		/// entry. The setter pads the list with zeros to two entries and stores the value as given.
		/// A negative write therefore reads back as 0.
		/// </summary>
		public long JumpLimQtyTrades2 {
			get {
				if(this.lJumpLimQtyTrades == null) {
					return 0;
				}
				if(this.lJumpLimQtyTrades.Count < 2) {
					return 0;
				}
				if(this.lJumpLimQtyTrades[1] < 0) {
					return 0;
				}
				return this.lJumpLimQtyTrades[1];
			}
			set {
				if( this.lJumpLimQtyTrades == null ) {
					this.lJumpLimQtyTrades = new List<long>();
				}
				while( this.lJumpLimQtyTrades.Count < 2 ) {
					this.lJumpLimQtyTrades.Add(0);
				}
				this.lJumpLimQtyTrades[1] = value;
			}
		}
		
		public bool JumpLimPrices {
			get{ return this.jumpLimPrices;}
			set{ this.jumpLimPrices = value;}
		}

		public bool FollowProclaim {
			get { return this.followProclaim; }
			set { this.followProclaim = value; }
		}
				
        public int MaxOrderFrequency
        {
            get { return this.maxOrderFrequency; }
            set { this.maxOrderFrequency = value; }
        }

        public List<string> OrderIDs {
            get { return this.orderIDs;}
            set { this.orderIDs = value;}
        }

		/// <summary>
		/// Returns true when the given ID list differs from the stored one. Both null or empty
		/// gives false, exactly one empty gives true, and different counts give true. Otherwise
		/// entries are compared pair by pair, skipping positions where both are blank. Example:
		/// ["A"," "] against ["A",""] gives false, and ["A"] against ["a"] gives true.
		/// </summary>
		public bool differentOrderIDs( List<string> _orderIDs ) {
			if(_orderIDs == null || _orderIDs.Count <=0)
			{
				if(this.orderIDs == null || this.orderIDs.Count <= 0)
				{
					return false;
				}
				return true;
			}

			if(this.orderIDs == null || this.orderIDs.Count <= 0 || this.orderIDs.Count != _orderIDs.Count )
			{
				return true;
			}

            for( Int32 indexOrderID = 0; 
                        indexOrderID < this.orderIDs.Count
                        && indexOrderID < _orderIDs.Count; 
                        ++indexOrderID 
			){
				// Trim is used only to detect blank entries. Equals compares the raw,
				// case-sensitive strings, so "A " and "A" count as different.
				if(_orderIDs[indexOrderID].Trim().Length > 0 || this.orderIDs[indexOrderID].Trim().Length > 0)
				{
					if( !this.orderIDs[indexOrderID].Equals( _orderIDs[indexOrderID] ) )
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// OrderID is list slot 0. Setting null clears the whole list, so any later IDs are lost as
		/// well. A non-null value is trimmed, then appended or written over slot 0.
		/// </summary>
		public string OrderID {
			get {
				if( this.orderIDs == null || this.orderIDs.Count <= 0 ) {
					return null;
				}
				return this.orderIDs[0];
			}
			set {
				if( value == null) {
					if(this.orderIDs == null) {
						return;
					}
					this.orderIDs.Clear();
					return;
				}

				value = value.Trim();
				if( this.orderIDs == null ) {
					this.orderIDs = new List<string>();
				}

				if( this.orderIDs.Count <= 0 ) {
					this.orderIDs.Add(value );
					return;
				}

				this.orderIDs[0] = value;
			}
		}
		/// <summary>
		/// Slot 1, falling back to slot 0 when only one ID exists. Setting null keeps just the
		/// first ID. A value fills any missing slots with itself, so an empty list becomes [v, v]
		/// and OrderID also reads v.
		/// </summary>
		public string OrderID2 {
			get {
				if(this.orderIDs == null || this.orderIDs.Count <= 0 ) {
					return null;
				}
				if(this.orderIDs.Count < 2) {
					return this.orderIDs[0];
				}
				return this.orderIDs[1];
			}
			set {
				if(value == null ) {
					if(this.orderIDs != null && this.orderIDs.Count > 1 ) {
						this.orderIDs.RemoveRange(1, this.orderIDs.Count - 1);
					}
					return;
				}
				value = value.Trim();
				if(this.orderIDs == null ) {
					this.orderIDs = new List<string>();
				}
				while( this.orderIDs.Count < 2 ) {
					this.orderIDs.Add(value);
				}
				this.orderIDs[1] = value; 
			} // set {
		}

		/// <summary>
		/// Slot 2, falling back to the last earlier slot. Setting null keeps the first two IDs.
		/// Padding uses the new value: ["A"] with "C" becomes ["A","C","C"].
		/// </summary>
		public string OrderID3 {
			get {
				if(this.orderIDs == null || this.orderIDs.Count <= 0 ) {
					return null;
				}
				if(this.orderIDs.Count < 2) {
					return this.orderIDs[0];
				}
				if(this.orderIDs.Count < 3) {
					return this.orderIDs[1];
				}
				return this.orderIDs[2];
			}
			set {
				if(value == null ) {
					if(this.orderIDs != null && this.orderIDs.Count > 2 ) {
						this.orderIDs.RemoveRange(2, this.orderIDs.Count - 2);
					}
					return;
				}
				value = value.Trim();
				if(this.orderIDs == null ) {
					this.orderIDs = new List<string>();
				}
				while( this.orderIDs.Count < 3 ) {
					this.orderIDs.Add( value );
				}
				this.orderIDs[2] = value; 
			} // set {
		}
		/// <summary>
		/// Read-only. Returns slot 3, or the last element when there are fewer. Example: with two
		/// IDs it returns orderIDs[1].
		/// </summary>
		public string OrderID4 {
			get {
				if(this.orderIDs == null || this.orderIDs.Count <= 0 ) {
					return null;
				}
				switch( this.orderIDs.Count ) {
					case 1: return this.orderIDs[0];
					case 2: return this.orderIDs[1];
					case 3: return this.orderIDs[2];
				}
				return this.orderIDs[3];
			}
		}

		/// <summary>
		/// A static value shared by every VirtualOrder instance. It decides whether the desk ID
		/// setters cap their values at 50 characters.
		/// </summary>
		public static bool TrimDeskId {
            get { return s_trimDeskId; }
            set { s_trimDeskId = value; }
        }		
		
		/// <summary>
		/// Same cleaning as PushID. The 50-character cap applies only if TrimDeskId is true at the
		/// moment of setting, and values stored earlier are not revisited.
		/// </summary>
		public string DeskIDBVSP {
			get { return this.deskIDBVSP; }
			set { 
                if (value == null || value.Trim().Length == 0) {
					this.deskIDBVSP = null;
				} else {
					this.deskIDBVSP = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_').Trim();
                    if (VirtualOrder.TrimDeskId && this.deskIDBVSP.Length > 50) {
                        this.deskIDBVSP = this.deskIDBVSP.Substring(0, 50);
                    }
				}
				
			}
		}

		public string DeskIDBVSP2 {
			get { return this.deskIDBVSP2; }
			set {
				if(value == null || value.Trim().Length == 0) {
					this.deskIDBVSP2 = null;
				} else {
					this.deskIDBVSP2 = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_').Trim();
                    if (VirtualOrder.TrimDeskId && this.deskIDBVSP2.Length > 50) {
                        this.deskIDBVSP2 = this.deskIDBVSP2.Substring(0, 50);
                    }
				}
				
			}
		}

		public string DeskIDBMF {
			get { return this.deskIDBMF; }
			set { 
                if (value == null || value.Trim().Length == 0) {
					this.deskIDBMF = null;
				} else {
					this.deskIDBMF = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_').Trim();
                    if (VirtualOrder.TrimDeskId && this.deskIDBMF.Length > 50) {
                        this.deskIDBMF = this.deskIDBMF.Substring(0, 50);
                    }
				}
				
			}
		}

		public string DeskIDBMF2 {
			get { return this.deskIDBMF2; }
			set {
                // IsNullOrEmpty adds nothing here, because the Trim test also catches empty
                // strings. The behaviour matches the other desk ID setters.
                if (string.IsNullOrEmpty(value) || value.Trim().Length == 0) {
					this.deskIDBMF2 = null;
				} else {
					this.deskIDBMF2 = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_').Trim();
                    if (VirtualOrder.TrimDeskId && this.deskIDBMF2.Length > 50) {
                        this.deskIDBMF2 = this.deskIDBMF2.Substring(0, 50);
                    }
				}
				
			}
		}

		/// <summary>
		/// ClOrdID and OrigClOrdID are stored exactly as given, with no cleaning or length cap.
		/// </summary>
		public string ClOrdID {
			get { return this.clOrdID; }
			set { this.clOrdID = value; }
		}
        
		public string OrigClOrdID {
			get { return this.origClOrdID; }
			set { this.origClOrdID = value; }
		} 

		/// <summary>
		/// Same cleaning as PushID, capped at 20 characters.
		/// </summary>
		public string Language {
			get { return this.language; }
			set {
				if(value == null || value.Trim().Length == 0) {
					this.language = null;
				} else {
					this.language = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_').Trim();
                    if (this.language.Length > 20) {
                        this.language = this.language.Substring(0, 20);
                    }
				}
			}
		}		

		public ExecutionOption ExecutionOption {
			get { return this.executionOption; }
			set { this.executionOption = value; }
		}

		/// <summary>
		/// These list properties share the stored list object with callers rather than handing out
		/// a copy.
		/// </summary>
		public List<float> MinVolumeParticipations {
			get { return this.minVolumeParticipations; }
			set { this.minVolumeParticipations = value; }
		}

		public List<float> MaxVolumeParticipations{
			get { return this.maxVolumeParticipations; }
			set { this.maxVolumeParticipations = value; }
		}

		public bool UseLotPrimes {
			get { return this.useLotPrimes; }
			set { this.useLotPrimes = value; }
		}

		public List<double> AMult {
			get { return this.aMult; }
			set { this.aMult = value; }
		}

		public List<double> BMult {
			get { return this.bMult; }
			set { this.bMult = value; }
		}		

		public List<double> Adders {
			get { return this.adders; }
			set { this.adders = value; }
		}

		/// <summary>
		/// Adder is list slot 0 and reads as 0 when the list is null or empty. Setting 0 zeroes
		/// slot 0, then removes trailing zeros. Example: [5] becomes [0] and then [], while [5,0,3]
		/// becomes [0,0,3] and stays that way.
		/// </summary>
		public double Adder {
			get {
				if(this.adders == null) {
					return 0;
				}
                if(this.adders.Count <= 0) {
					return 0;
				}
				return this.adders[0];
			}
			set {
				if( 0 == value ) {
					if( this.adders != null && this.adders.Count > 0 ) {
						this.adders[0] = 0;
					}
					// Trimming trailing zeros keeps the list from ending in zeros, so its length
					// shows the last nonzero slot.
					while( this.adders != null && this.adders.Count > 0 && this.adders[this.adders.Count -1] == 0 ) {
						this.adders.RemoveAt(this.adders.Count -1);
					}
					return;
				}
                if(this.adders == null) {
					this.adders = new List<double>();
				}
				if(this.adders.Count <= 0 ) {
					this.adders.Add(value);
				} else {
					this.adders[0] = value;
				}
			}
		}

		/// <summary>
		/// TrdAdder is slot 2 and reads as 0 unless there are at least three entries. A nonzero set
		/// fills slots 0 and 1 with zeros: null becomes [0,0,1.5]. Setting 0 trims trailing zeros
		/// from the whole list. Example: [0,0,1.5] becomes [] and [4,0,1.5] becomes [4]. With fewer
		/// than three entries, the trim still runs, so [4,0] becomes [4].
		/// </summary>
		public double TrdAdder {
			get {
				if(this.adders == null) {
					return 0;
				}
                if(this.adders.Count <= 2) {
					return 0;
				}
				return this.adders[2];
			}
			set {
				if( 0 == value ) {
					if( this.adders != null && this.adders.Count > 2) {
						this.adders[2] = 0;
					}
					while( this.adders != null && this.adders.Count > 0 && this.adders[this.adders.Count -1] == 0 ) {
						this.adders.RemoveAt(this.adders.Count -1);
					}
					return;
				}
				if(this.adders == null) {
					this.adders = new List<double>();
				}
				while(this.adders.Count <= 1) {
					this.adders.Add(0);
				}
				if(this.adders.Count <= 2 ) {
					this.adders.Add(value);
				} else {
					this.adders[2] = value;
				}
			}
		}
	}
}
