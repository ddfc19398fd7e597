/*
 * Holds the settings of a multi-leg strategy order and compares two such orders field by field.
 * Many setters store the value in a backing field and also mirror it into the parameters list as a
 * StrategyParameter whose value is a string, calling RemoveParameter for that type before
 * appending the new entry. Per-leg values live in lists, and scalar accessors read or write their
 * first or second slot, padding missing slots with 0. The Inversible properties convert between
 * what the interface shows and what is stored, using invertOnInterface and InterfaceMultiplier.
 * ParametersEquals checks scalar fields, the base Order state, the per-leg lists and finally the
 * parameters list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxnoZa.Structures
{

    public partial class VirtualOrder : Order
    {
        public System.DateTime StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                // The field is written first so the getter returns the new time at once. The
                // parameter copy is rebuilt on every assignment, so there is an entry even for
                // DateTime.MinValue.
                this.startTime = value;
                this.RemoveParameter(StrategyParameterType.StartTime);
                StrategyParameter item = new StrategyParameter();
                item.parameterType = StrategyParameterType.StartTime;
                // The fixed pattern and the invariant culture give the same text on every machine.
                // For example, 5 March 2024 at 14:07:09 becomes "03/05/2024 14:07:09", with month
                // before day and a 24-hour clock.
                item.parameterValue = value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                this.parameters.Add(item);
            }
        }

        public System.DateTime SuspendTime
        {
            get
            {
                return this.suspendTime;
            }
            set
            {
                // Unlike StartTime and Endtime, the suspend time is kept only in the field and
                // adds no parameter.
                this.suspendTime = value;
            }
        }

        public System.DateTime EndDayTime
        {
            get
            {
                return this.endDayTime;
            }
            set
            {
                this.endDayTime = value;
            }
        }

        public System.TimeSpan MaxTimeSpan
        {
            get
            {
                return this.maxTimeSpan;
            }
            set
            {
                this.maxTimeSpan = value;
            }
        }

        public System.DateTime Endtime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                // Mirrors StartTime: the field is set, then the EndTime parameter is rebuilt in
                // the same fixed, culture-independent date format.
                this.endTime = value;
                this.RemoveParameter(StrategyParameterType.EndTime);
                StrategyParameter item = new StrategyParameter();
                item.parameterType = StrategyParameterType.EndTime;
                item.parameterValue = value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                this.parameters.Add(item);
            }
        }

        public System.DateTime ChangeDateTime
        {
            get
            {
                return this.changeDateTime;
            }
            set
            {
                this.changeDateTime = value;
            }
        }

        public System.DateTime CreateDateTime
        {
            get
            {
                return this.createDateTime;
            }
            set
            {
                this.createDateTime = value;
            }
        }

        public HandlInst OrigHandlInst
        {
            get
            {
                return this.origHandlInst;
            }
            set
            {
                this.origHandlInst = value;
            }
        }

        public double FinPercentAdder
        {
            get
            {
                return this.finPercentAdder;
            }
            set
            {
                this.finPercentAdder = value;
            }
        }

        public double FinGain
        {
            get { return this.finGain; }
            set { this.finGain = value; }
        }

        public double FinIncGain
        {
            get { return this.finIncGain; }
            set { this.finIncGain = value; }
        }

        public CrossMethod CrossMethod
        {
            get
            {
                return this.crossMethod;
            }
            set
            {
                this.crossMethod = value;
            }
        }

        public SpreadMethod SpreadMethod
        {
            get
            {
                return this.spreadMethod;
            }
            set
            {
                // The enum is serialized as its numeric byte value rather than its name. A member
                // whose underlying value is 2 is stored as "2".
                this.spreadMethod = value;
                this.RemoveParameter(StrategyParameterType.SpreadMethod);
                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.SpreadMethod;
                parameter.parameterValue = ((byte)value).ToString();
                this.parameters.Add(parameter);
            }
        }

        #region Minquantities/Partial
        public List<int> MinQtys
        {
            get
            {
                return this.minQtys;
            }
            set
            {
                this.minQtys = value;
            }
        }

        public List<int> PartialQtys
        {
            get
            {
                return this.partialQtys;
            }
            set
            {
                this.partialQtys = value;
            }
        }

        public List<int> MissLegPartials
        {
            get { return this.missLegPartials; }
            set
            {
                // The negative entries are replaced in the list that was passed in, and that same
                // list object is then stored. The caller therefore sees its own list changed: {
                // -3, 5 } becomes { 0, 5 }.
                if (value != null)
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        if (value[i] < 0)
                            value[i] = 0;
                    }
                }
                this.missLegPartials = value;
            }


        }

        public int MissLegPartial
        {
            get
            {
                // A null or empty list reads as 0, so callers never need to check for null before
                // reading the first leg.
                if (this.missLegPartials == null || this.missLegPartials.Count == 0)
                    return 0;
                else
                    return this.missLegPartials[0];
            }
            set
            {

                if (value < 0)
                    value = 0;

                // Lazily creates the list, so assigning this property is enough to bring
                // missLegPartials into existence.
                if (this.missLegPartials == null)
                    this.missLegPartials = new List<int>();

                if (this.missLegPartials.Count < 1)
                    this.missLegPartials.Add(value);
                else
                    this.missLegPartials[0] = value;
            }
        }

        public int MissLegPartial2
        {
            get
            {
                if (this.missLegPartials == null || this.missLegPartials.Count <= 1)
                    return 0;
                else
                    return this.missLegPartials[1];
            }
            set
            {
                if (value < 0)
                    value = 0;

                if (this.missLegPartials == null)
                    this.missLegPartials = new List<int>();

                // Slot 0 is padded with 0 before the second slot is written. This keeps the value
                // at index 1, where the getter looks for it. Starting from null, setting 7 gives {
                // 0, 7 }.
                if (this.missLegPartials.Count < 1)
                    this.missLegPartials.Add(0);

                if (this.missLegPartials.Count < 2)
                    this.missLegPartials.Add(value);
                else
                    this.missLegPartials[1] = value;


            }
        }

        public int MinQty
        {
            get
            {
                if (this.minQtys == null || this.minQtys.Count == 0)
                    return 0;
                else
                    return this.minQtys[0];
            }
            set
            {
                // Negative minimums are clamped to 0 rather than rejected. Unlike PartialQty,
                // MinQty writes no strategy parameter.
                if (value < 0)
                    value = 0;

                if (this.minQtys == null)
                    this.minQtys = new List<int>();

                if (this.minQtys.Count < 1)
                    this.minQtys.Add(value);
                else
                    this.minQtys[0] = value;

            }
        }

        public int PartialQty
        {
            get
            {
                if (this.partialQtys == null || this.partialQtys.Count < 1)
                    return 0;
                else
                    return this.partialQtys[0];
            }
            set
            {
                // The value is clamped before it is stored and before the parameter is built, so
                // the list and the parameter always agree. Setting -4 stores 0 and writes "0".
                if (value < 0)
                    value = 0;

                if (this.partialQtys == null)
                    this.partialQtys = new List<int>();

                if (this.partialQtys.Count < 1)
                    this.partialQtys.Add(value);
                else
                    this.partialQtys[0] = value;

                // Only the first-leg partial is mirrored into the parameters. PartialQty2 below
                // changes the list alone.
                this.RemoveParameter(StrategyParameterType.PartialQty);
                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.PartialQty;
                parameter.parameterValue = value.ToString();
                this.parameters.Add(parameter);
            }
        }

        public int PartialQty2
        {
            get
            {
                if (this.partialQtys == null || this.partialQtys.Count < 2)
                    return 0;
                else
                    return this.partialQtys[1];
            }
            set
            {
                if (value < 0)
                    value = 0;

                if (this.partialQtys == null)
                    this.partialQtys = new List<int>();

                // As in MissLegPartial2, a missing first slot is filled with 0 so that this value
                // lands at index 1.
                if (this.partialQtys.Count < 1)
                    this.partialQtys.Add(0);

                if (this.partialQtys.Count < 2)
                    this.partialQtys.Add(value);
                else
                    this.partialQtys[1] = value;

            }
        }
        #endregion


        #region DifferenceTols
        public Nullable<double> StopDifferenceTol
        {
            get
            {
                return this.stopDifferenceTol;
            }
            set
            {
                // Null means the tolerance is unset. The old parameter is always removed, but a
                // new one is added only when a value is present, so clearing the property also
                // drops it from the parameters.
                this.stopDifferenceTol = value;


                this.RemoveParameter(StrategyParameterType.StopDifferenceTol);

                if (stopDifferenceTol.HasValue)
                {
                    StrategyParameter parameter = new StrategyParameter();
                    parameter.parameterType = StrategyParameterType.StopDifferenceTol;
                    // The invariant culture keeps the decimal point a '.', so 0.5 is written "0.5"
                    // and never "0,5".
                    parameter.parameterValue = value.Value.ToString(CultureInfo.InvariantCulture);

                    this.parameters.Add(parameter);
                }
            }
        }

        public Nullable<double> InversibleStopDifferenceTol
        {
            get
            {
                // The null check comes first so that a null tolerance stays null instead of going
                // through the sign and scale arithmetic.
                if (StopDifferenceTol == null)
                    return null;

                // The stored value is in internal units. The interface sees it negated when
                // invertOnInterface is set, then multiplied by InterfaceMultiplier. With
                // invertOnInterface true, a multiplier of 100 and a stored value of -0.05, the
                // getter returns 5.
                var localStop = invertOnInterface ? -StopDifferenceTol : StopDifferenceTol;
                return localStop * this.InterfaceMultiplier;
            }
            set
            {
                if (value == null)
                {
                    StopDifferenceTol = null;
                    return;
                }

                // This is the inverse of the getter: the sign is flipped first, then the value is
                // divided by the multiplier. Setting 5 with invertOnInterface true and a
                // multiplier of 100 stores -0.05. A zero multiplier makes the stored value
                // infinite or NaN under floating-point division.
                var localStop = invertOnInterface ? -value : value;
                this.StopDifferenceTol = localStop / this.InterfaceMultiplier;
            }
        }

        public double InversibleRevertDifferenceTolOnStop
        {
            get
            {
                // NaN marks an unset tolerance and is returned as it is. Negating or scaling it
                // would still give NaN, so the check only short-cuts the arithmetic.
                if (double.IsNaN(this.RevertDifferenceTolOnStop))
                    return this.RevertDifferenceTolOnStop;

                if (this.invertOnInterface)
                    return -this.RevertDifferenceTolOnStop * InterfaceMultiplier;

                return this.RevertDifferenceTolOnStop * InterfaceMultiplier;
            }
            set
            {
                // Setting NaN clears the stored tolerance to NaN directly, skipping the division
                // by InterfaceMultiplier.
                if (double.IsNaN(value))
                {
                    RevertDifferenceTolOnStop = double.NaN;
                    return;
                }

                // Undoes the getter's transform. With invertOnInterface false and a multiplier of
                // 10, setting 3 stores 0.3, and the getter returns 0.3 × 10 = 3.
                if (this.invertOnInterface)
                    this.RevertDifferenceTolOnStop = -value / InterfaceMultiplier;
                else
                    this.RevertDifferenceTolOnStop = value / InterfaceMultiplier;
            }
        }

        public double GainDifferenceTol
        {
            get
            {
                return this.gainDifferenceTol;
            }
            set
            {
                // Unlike LossDifferenceTol, this tolerance is kept only in the field and is not
                // mirrored into the parameters list.
                this.gainDifferenceTol = value;
            }
        }

        public double LossDifferenceTol
        {
            get
            {
                return this.lossDifferenceTol;
            }
            set
            {
                this.lossDifferenceTol = value;

                this.RemoveParameter(StrategyParameterType.LossDifferenceTol);

                // Zero counts as "no loss tolerance", so no parameter is written for it. Any other
                // value, negative included, is written.
                if (value != 0)
                {
                    StrategyParameter parameter = new StrategyParameter();
                    parameter.parameterType = StrategyParameterType.LossDifferenceTol;
                    parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
                    this.parameters.Add(parameter);
                }

            }
        }
        public double InversibleLossDifferenceTol
        {
            get
            {
                // Uses the same sign and scale rule as the other Inversible properties, but with
                // no NaN check. A NaN here still comes out as NaN through the arithmetic.
                if (this.invertOnInterface)
                    return -this.LossDifferenceTol * InterfaceMultiplier;

                return this.LossDifferenceTol * InterfaceMultiplier;
            }
            set
            {

                // Assigning through the LossDifferenceTol property rather than the field also
                // refreshes its parameter. An interface value of 0 therefore removes it.
                if (this.invertOnInterface)
                    this.LossDifferenceTol = -value / InterfaceMultiplier;
                else
                    this.LossDifferenceTol = value / InterfaceMultiplier;
            }
        }

        public double InversibleGainDifferenceTol
        {
            get
            {
                // NaN passes through unchanged, so an unset gain tolerance reads as unset in the
                // interface.
                if (double.IsNaN(this.GainDifferenceTol))
                    return this.GainDifferenceTol;

                if (this.invertOnInterface)
                    return -this.GainDifferenceTol * InterfaceMultiplier;

                return this.GainDifferenceTol * InterfaceMultiplier;
            }
            set
            {

                if (double.IsNaN(value))
                {
                    this.GainDifferenceTol = double.NaN;
                    return;
                }

                // Writes through the GainDifferenceTol property. That property only sets its
                // field, so no parameter changes here.
                if (this.invertOnInterface)
                    this.GainDifferenceTol = -value / InterfaceMultiplier;
                else
                    this.GainDifferenceTol = value / InterfaceMultiplier;
            }
        }

        public double InversibleRevertDifferenceTolOnLoss
        {
            get
            {
                if (double.IsNaN(this.RevertDifferenceTolOnLoss))
                    return this.RevertDifferenceTolOnLoss;

                if (this.invertOnInterface)
                    return -this.RevertDifferenceTolOnLoss * InterfaceMultiplier;

                return this.RevertDifferenceTolOnLoss * InterfaceMultiplier;
            }
            set
            {

                // As with the stop variant, NaN is assigned straight through so that "unset"
                // survives the round trip.
                if (double.IsNaN(value))
                {
                    this.RevertDifferenceTolOnLoss = double.NaN;
                    return;
                }

                // Example: with invertOnInterface true and a multiplier of 4, setting 2 stores
                // -0.5. The getter returns -(-0.5) × 4 = 2.
                if (this.invertOnInterface)
                    this.RevertDifferenceTolOnLoss = -value / InterfaceMultiplier;
                else
                    this.RevertDifferenceTolOnLoss = value / InterfaceMultiplier;
            }
        }
        #endregion

        public int ProtocolVersion
        {
            get
            {
                return this.protocolVersion;
            }
            set
            {
                this.protocolVersion = value;
            }
        }
        public bool Proclaim
        {
            get
            {
                return this.proclaim;
            }
            set
            {
                // The parameter exists only while Proclaim is true. Setting false still calls
                // RemoveParameter, so a previous "True" entry is dropped.
                this.proclaim = value;

                this.RemoveParameter(StrategyParameterType.Proclaim);

                if (this.proclaim)
                {
                    StrategyParameter parameter = new StrategyParameter();
                    parameter.parameterType = StrategyParameterType.Proclaim;
                    // bool.ToString yields "True", so that is the only text ever written for this
                    // parameter.
                    parameter.parameterValue = this.proclaim.ToString();
                    this.parameters.Add(parameter);
                }
            }
        }

        public int BookDepth1
        {
            get
            {
                return this.bookDepth1;
            }
            set
            {
                // Both book depth setters always write a parameter, even for 0 or a negative
                // depth. There is no clamp here.
                this.bookDepth1 = value;

                this.RemoveParameter(StrategyParameterType.BookDepth1);
                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.BookDepth1;
                parameter.parameterValue = value.ToString();
                this.parameters.Add(parameter);
            }
        }

        public int BookDepth2
        {
            get
            {
                return this.bookDepth2;
            }
            set
            {
                this.bookDepth2 = value;

                this.RemoveParameter(StrategyParameterType.BookDepth2);
                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.BookDepth2;
                parameter.parameterValue = value.ToString();
                this.parameters.Add(parameter);
            }
        }

        public bool CompensateSigma
        {
            get { return this.compensateSigma; }
            set
            {
                // The logic is the reverse of Proclaim: the parameter is written only when
                // CompensateSigma is false, and its text is then "False". Setting true leaves no
                // CompensateSigma entry.
                this.compensateSigma = value;

                this.RemoveParameter(StrategyParameterType.CompensateSigma);
                if (this.compensateSigma)
                    return;

                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.CompensateSigma;
                parameter.parameterValue = this.compensateSigma.ToString();
                this.parameters.Add(parameter);
            }
        }

        public float BuyPriceTol
        {
            get
            {
                return this.buyPriceTol;
            }
            set
            {
                this.buyPriceTol = value;

                // Negative tolerances are clamped to 0 before the final store. After the setter
                // the field and the parameter both hold the clamped value, so -1.5 ends as 0.
                if (value < 0)
                    value = 0;

                this.buyPriceTol = value;
                this.RemoveParameter(StrategyParameterType.BuyPriceTol);
                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.BuyPriceTol;
                // A float formatted with the invariant culture, so 0.25 is written "0.25".
                parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
                this.parameters.Add(parameter);
            }
        }

        public float SellPriceTol
        {
            get
            {
                return this.sellPriceTol;
            }
            set
            {
                // Same rule as BuyPriceTol: negatives become 0, and the parameter is always
                // written, 0 included.
                if (value < 0)
                    value = 0;

                this.sellPriceTol = value;
                this.RemoveParameter(StrategyParameterType.SellPriceTol);
                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.SellPriceTol;
                parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
                this.parameters.Add(parameter);
            }
        }

        public bool ExecOnlyOnPrice
        {
            get
            {
                return this.execOnlyOnPrice;
            }
            set
            {
                this.execOnlyOnPrice = value;

                // The property name and the parameter type differ: the value is stored under
                // ExecLegOnlyOnPrice. Like Proclaim, it is present only while the flag is true.
                this.RemoveParameter(StrategyParameterType.ExecLegOnlyOnPrice);


                if (value)
                {
                    StrategyParameter parameter = new StrategyParameter();
                    parameter.parameterType = StrategyParameterType.ExecLegOnlyOnPrice;
                    parameter.parameterValue = value.ToString();
                    this.parameters.Add(parameter);
                }

            }
        }

        public override long OrderQty
        {
            get
            {
                // The quantity is read from the per-leg list, not from base.orderQty. An empty
                // list reads as 0 even if base.orderQty holds something else. orderQtys must not
                // be null here.
                return (this.orderQtys.Count > 0) ? this.orderQtys[0] : 0;
            }
            set
            {
                // Negative quantities are ignored outright, not clamped, so both the base field
                // and the list keep their previous values.
                if (value < 0)
                    return;

                // base.orderQty is updated alongside slot 0 so that code reading the Order field
                // sees the same first-leg quantity.
                base.orderQty = value;

                if (this.orderQtys.Count > 0)
                    this.orderQtys[0] = value;
                else
                    this.orderQtys.Add(value);
            }
        }

        public long SecondOrderQty
        {
            get
            {
                // Reads 0 when there is no second leg or when slot 1 holds a negative number, so
                // callers never see a negative second quantity.
                return ((this.orderQtys.Count >= 2) && (this.orderQtys[1] >= 0)) ? this.orderQtys[1] : 0;
            }
            set
            {
                // As with OrderQty, a negative value leaves the list untouched.
                if (value < 0)
                    return;

                if (this.orderQtys.Count > 1)
                    this.orderQtys[1] = value;
                else if (this.orderQtys.Count > 0)
                    this.orderQtys.Add(value);
                else
                {
                    // With no legs yet, slot 0 is padded with 0 so that this value sits at index
                    // 1. Starting from an empty list, setting 300 gives { 0, 300 }.
                    this.orderQtys.Add(0);
                    this.orderQtys.Add(value);
                }
            }
        }

        #region Rates
        public List<double> Rates
        {
            get
            {
                return this.rates;
            }
            set
            {
                // The list reference is stored first. The Rate and Rate2 setters then run on the
                // first two entries, which applies their clamping and writes their parameters.
                this.rates = value;

                if (this.rates != null)
                {
                    // The double is narrowed to float. This cast can lose precision, and the value
                    // goes back through the Rate setter as a float.
                    if (this.rates.Count > 0)
                        this.Rate = (float)this.rates[0];

                    if (this.rates.Count > 1)
                        this.Rate2 = (float)this.rates[1];
                }
            }
        }

        public float Rate
        {
            get
            {
                if (this.rates == null || this.rates.Count < 1)
                    return 0;
                else
                    return (float)this.rates[0];
            }
            set
            {
                // Zero and negatives both collapse to 0, which is the "no rate" value for the
                // checks below.
                if (value <= 0)
                    value = 0;

                // The value is written to slot 0 before the parameter work and before the Rate2
                // check. The Rate2 setter's own test of Rate then reads this slot, provided
                // SetItem stores the value there.
                this.SetItem(this.rates, 0, value, 0);

                this.RemoveParameter(StrategyParameterType.Rate);

                // A zero rate leaves no Rate parameter, because RemoveParameter has already run.
                if (value <= 0)
                    return;

                // When the second rate is missing or zero, it is seeded with this value. Setting
                // Rate = 1.5 on an order with no rates gives Rate2 = 1.5 too, and both parameters
                // are written.
                if (this.Rate2 <= 0)
                    this.Rate2 = value;

                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.Rate;
                parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
                this.parameters.Add(parameter);
            }
        }

        public float Rate2
        {
            get
            {
                if (this.rates == null || this.rates.Count < 2)
                    return 0;

                return (float)this.rates[1];
            }
            set
            {
                if (value <= 0)
                    value = 0;

                this.SetItem(this.rates, 1, value, 0);

                this.RemoveParameter(StrategyParameterType.Rate2);

                // A zero second rate leaves no Rate2 parameter and does not change Rate.
                if (value <= 0)
                    return;

                // Symmetric to Rate: a missing first rate is seeded from this one. When Rate2 is
                // being set from inside the Rate setter, Rate is already positive, so the call
                // does not come back here.
                if (this.Rate <= 0)
                    this.Rate = value;


                StrategyParameter parameter = new StrategyParameter();
                parameter.parameterType = StrategyParameterType.Rate2;
                parameter.parameterValue = value.ToString(CultureInfo.InvariantCulture);
                this.parameters.Add(parameter);


            }
        }

        public float Rate3
        {
            get
            {
                if (this.rates == null || this.rates.Count < 3)
                    return 0;

                return (float)this.rates[2];
            }
            set
            {
                // Rate3 and Rate4 clamp and store into the list like the first two, but write no
                // strategy parameter and do not seed each other.
                if (value <= 0)
                    value = 0;

                this.SetItem(this.rates, 2, value, 0);
            }
        }

        public float Rate4
        {
            get
            {
                if (rates == null || rates.Count < 4)
                    return 0;

                return (float)rates[3];
            }
            set
            {
                if (value <= 0)
                    value = 0;

                this.SetItem(rates, 3, value, 0);
            }
        }
        #endregion

        public float Payout
        {
            get
            {
                return this.payout;
            }
            set
            {
                this.payout = value;

                this.RemoveParameter(StrategyParameterType.Payout);

                // A zero payout is treated as unset and leaves no Payout parameter.
                if (this.payout != 0)
                {
                    StrategyParameter parameter = new StrategyParameter();
                    parameter.parameterType = StrategyParameterType.Payout;
                    // The field is formatted rather than value. The two are equal here because the
                    // field was assigned just above.
                    parameter.parameterValue = payout.ToString(CultureInfo.InvariantCulture);
                    this.parameters.Add(parameter);
                }
            }
        }

        public bool EvenDistribution
        {
            get
            {
                return this.evenDistribution;
            }
            set
            {
                this.evenDistribution = value;

                this.RemoveParameter(StrategyParameterType.EvenDistribution);

                // Written only while true, with the text "True". Setting false removes any earlier
                // entry.
                if (this.evenDistribution)
                {
                    StrategyParameter parameter = new StrategyParameter();
                    parameter.parameterType = StrategyParameterType.EvenDistribution;
                    parameter.parameterValue = value.ToString();
                    this.parameters.Add(parameter);
                }
            }
        }


        #region Interface Parameter Propertues
        public double InterfaceMultiplier
        {
            get
            {
                return this.interfaceMultiplier;
            }
            set
            {
                // Every Inversible property divides by this value in its setter and multiplies by
                // it in its getter. It should be set before those properties are assigned, or the
                // stored values will be scaled by the old multiplier.
                this.interfaceMultiplier = value;
            }
        }

        public List<double> InterfaceQtyMultipliers
        {
            get
            {
                return this.interfaceQtyMultipliers;
            }
            set
            {
                this.interfaceQtyMultipliers = value;
            }
        }

        public string InterfaceInvisibleControls
        {
            get
            {
                return this.interfaceInvisibleControls;
            }
            set
            {
                this.interfaceInvisibleControls = value;
            }
        }

        public string UserText
        {
            get
            {
                return this.userText;
            }
            set
            {
                // Null, empty and whitespace-only text all become null. Other text is stored
                // untrimmed, so "  hi " keeps its spaces.
                if (value != null && value.Trim().Length > 0)
                    this.userText = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace('\x01', '_');
                else
                    this.userText = null;
            }
        }

        public bool RequiresApproval
        {
            get
            {
                return this.requiresApproval;
            }
            set
            {
                this.requiresApproval = value;
            }
        }

        public bool RequiresAuthorizedUserApproval
        {
            get
            {
                return this.requiresAuthorizedUserApproval;
            }
            set
            {
                this.requiresAuthorizedUserApproval = value;
            }
        }

        public bool IsSimulation
        {
            get
            {
                return this._isSimulation;
            }
            set
            {
                this._isSimulation = value;
            }
        }
        #endregion

        public bool Equals(VirtualOrder vo)
        {
            // The same instance is equal without any field checks. The null check follows, so that
            // ParametersEquals is only ever reached with a non-null argument.
            if (object.ReferenceEquals(this, vo))
                return true;

            if (object.ReferenceEquals(vo, null))
                return false;

            return this.ParametersEquals(vo);
        }
        /// <summary>
        /// Compares two orders in a fixed sequence and returns false at the first difference. Cheap
        /// scalar fields come first, then the Order base state, then the per-leg lists, and last
        /// the parameter scan, which is the most costly check. It reads vo's members without a null
        /// check, so callers other than Equals must pass a non-null order.
        /// </summary>
        public bool ParametersEquals(VirtualOrder vo)
        {
            if (this.OrderID != vo.OrderID)
                return false;

            if (this.OrderID2 != vo.OrderID2)
                return false;

            if (this.OrderID3 != vo.OrderID3)
                return false;

            if (this.usePriority != vo.usePriority)
                return false;

            if (this.IgnoreTunnel != vo.IgnoreTunnel)
                return false;

            if (this.OnlyGoodForCloseAuction != vo.OnlyGoodForCloseAuction)
                return false;

            if (this.OnlyLastTradeForAuctionPrice != vo.OnlyLastTradeForAuctionPrice)
                return false;

            if (this.KeepFirstlim_price != vo.KeepFirstlim_price)
                return false;

            if (this.OnPriceBreak != vo.OnPriceBreak)
                return false;

            if (this.ByPassXP != vo.ByPassXP)
                return false;

            if (this.AutoSetPriceLimit != vo.AutoSetPriceLimit)
                return false;

            if (this.ForceByPassXP != vo.ForceByPassXP)
                return false;

            if (this.traderRole != vo.traderRole)
                return false;

            // Tolerance values go through Order.AreEqual rather than !=, so they follow whatever
            // comparison rule that helper applies instead of plain floating-point equality.
            if (!Order.AreEqual(this.DifferenceTol2, vo.DifferenceTol2))
                return false;

            if (!Order.AreEqual(this.RevertDifferenceTol, vo.RevertDifferenceTol))
                return false;

            if (!Order.AreEqual(this.RevertDivisionTol, vo.RevertDivisionTol))
                return false;

            if (!Order.AreEqual(this.RevertDivisionTolOnLoss, vo.RevertDivisionTolOnLoss))
                return false;

            if (!Order.AreEqual(this.RevertDifferenceTolOnLoss, vo.RevertDifferenceTolOnLoss))
                return false;

            if (!Order.AreEqual(this.RevertDivisionTolOnStop, vo.RevertDivisionTolOnStop))
                return false;

            if (!Order.AreEqual(this.RevertDifferenceTolOnStop, vo.RevertDifferenceTolOnStop))
                return false;

            if (!Order.AreEqual(this.GainDifferenceTol, vo.GainDifferenceTol))
                return false;

            if (!Order.AreEqual(this.GainDivisionTol, vo.GainDivisionTol))
                return false;

            if (this.OnlyGoodForAuction != vo.OnlyGoodForAuction)
                return false;

            if (this.SuspendSpreadClose != vo.SuspendSpreadClose)
                return false;

            if (this.spreadTwapEffect != vo.SpreadTwapEffect)
                return false;

            if (this.addSameBuySellPs != vo.addSameBuySellPs)
                return false;

            if (!Order.AreEqual(this.RandomPercent, vo.RandomPercent))
                return false;

            if (!Order.AreEqual(this.firstTradeAsLimPrice, vo.FirstTradeAsLimPrice))
                return false;

            if (this.OnlyTopOffer != vo.OnlyTopOffer)
                return false;

            if (this.UseFraction != vo.UseFraction)
                return false;

            if (this.MaxLostPoints != vo.MaxLostPoints)
                return false;

            if (!Order.AreEqual(this.PartQtdStartBOffer, vo.PartQtdStartBOffer))
                return false;

            if (!Order.AreEqual(this.QtdStartSniper, vo.QtdStartSniper))
                return false;

            if (!Order.AreEqual(this.PriceStartSniper, vo.PriceStartSniper))
                return false;

            if (!Order.AreEqual(this.PartQtdStartBOffer, vo.PartQtdStartBOffer))
                return false;

            if (this.ResetQtdStartSniper != vo.ResetQtdStartSniper)
                return false;

            if (!Order.AreEqual(this.SpreadCloseIncrement, vo.SpreadCloseIncrement))
                return false;

            if (this.CrossMethod != vo.CrossMethod)
                return false;


            // The cast selects the Order overload of Equals, so the base class compares its own
            // fields here. Without the cast, overload resolution would pick VirtualOrder.Equals
            // and start the whole comparison again.
            if (!base.Equals((Order)vo))
                return false;

            if (this.IgnoreCumQuantity != vo.IgnoreCumQuantity)
                return false;

            if (this.UsegainZeroF != vo.UsegainZeroF)
                return false;

            if (this.OrigClOrdID != vo.OrigClOrdID)
                return false;

            if (this.DeskIDBVSP != vo.DeskIDBVSP)
                return false;

            if (this.DeskIDBVSP2 != vo.DeskIDBVSP2)
                return false;

            if (this.userMemo != vo.userMemo)
                return false;

            if (this.IPClient != vo.IPClient)
                return false;

            if (this.PushID != vo.PushID)
                return false;

            if (this.DeskIDBMF != vo.DeskIDBMF)
                return false;

            if (this.DeskIDBMF2 != vo.DeskIDBMF2)
                return false;

            if (this.ExecutionOption != vo.ExecutionOption)
                return false;

            if (this.JumpLimPrices != vo.JumpLimPrices)
                return false;



            // Per-leg collections are compared through IsEqual, which takes the two sequences as a
            // whole rather than one element at a time in this method.
            if (!this.IsEqual(this.OrderSides, vo.OrderSides))
                return false;

            if (!this.IsEqual(this.LegSides, vo.LegSides))
                return false;

            if (!this.IsEqual(this.LotPrimes, vo.LotPrimes))
                return false;


            if (!this.IsEqual(this.adders, vo.adders))
                return false;

            if (!this.IsEqual(this.bMult, vo.bMult))
                return false;

            if (!this.IsEqual(this.aMult, vo.aMult))
                return false;

            if (!this.IsEqual(this.LdivisionTols, vo.LdivisionTols))
                return false;

            if (!this.IsEqual(this.MaxShows, vo.MaxShows))
                return false;

            if (!this.IsEqual(this.OrderQtys, vo.OrderQtys))
                return false;

            if (!Order.AreEqual(this.FinancialLims, vo.FinancialLims))
                return false;

            if (!this.IsEqual(this.Symbols, vo.Symbols))
                return false;

            if (!this.IsEqual(this.UnderLyingIndices, vo.UnderLyingIndices))
                return false;

            if (!this.IsEqual(this.HedgeSymbols, vo.HedgeSymbols))
                return false;

            if (!this.IsEqual(this.MiniSymbols, vo.MiniSymbols))
                return false;

            if (!this.IsEqual(this.ExcSymbols, vo.ExcSymbols))
                return false;

            if (!this.IsEqual(this.LegSymbols, vo.LegSymbols))
                return false;

            if (!this.IsEqual(this.FakeSymbols, vo.FakeSymbols))
                return false;

            if (!this.IsEqual(this.MaxShows, vo.MaxShows))
                return false;

            if (!this.IsEqual(this.BookDepths, vo.BookDepths))
                return false;

            if (!this.IsEqual(this.WorkDays, vo.WorkDays))
                return false;

            if (!this.IsEqual(this.JumpQtys, vo.JumpQtys))
                return false;

            if (!this.IsEqual(this.MissLegQtys, vo.MissLegQtys))
                return false;


            if (this.TargetStrategy != vo.TargetStrategy)
                return false;

            if (this.Status != vo.Status)
                return false;

            if (this.Ostatus != vo.Ostatus)
                return false;

            if (this.MaxTimeSpan != vo.MaxTimeSpan)
                return false;

            // The backing field on this side is compared against the public property on vo. Both
            // return the same suspendTime value.
            if (this.suspendTime != vo.SuspendTime)
                return false;

            if (this.createDateTime != vo.createDateTime)
                return false;

            if (this.ErrorDescription != vo.ErrorDescription)
                return false;

            if (this.ParentOrderID != vo.ParentOrderID)
                return false;

            if (this.EndDayTime != vo.EndDayTime)
                return false;

            if (this.OrigHandlInst != vo.OrigHandlInst)
                return false;

            if (this.MaxExposure != vo.MaxExposure)
                return false;

            if (this.VwapInterval != vo.VwapInterval)
                return false;

            if (this.IntervalAdder != vo.IntervalAdder)
                return false;

            if (!Order.AreEqual(this.PriceLimits, vo.PriceLimits))
                return false;

            if (!Order.AreEqual(this.PriceAvgLimits, vo.PriceAvgLimits))
                return false;

            if (this.LastPriceMaxPercentVar != vo.LastPriceMaxPercentVar)
                return false;

            if (!Order.AreEqual(this.LastPriceMaxIncVar, vo.LastPriceMaxIncVar))
                return false;

            if (this.AskBidMaxPercentVar != vo.AskBidMaxPercentVar)
                return false;

            if (this.SpreadStopInterval != vo.SpreadStopInterval)
                return false;

            if (this.SpreadCloseInterval != vo.SpreadCloseInterval)
                return false;

            if (this.NotCancelProclaimOffer != vo.NotCancelProclaimOffer)
                return false;


            // Equal counts are checked first. The scan below only looks for each of this order's
            // parameters in vo, so without this check an order with extra parameters could still
            // match.
            if (this.Parameters.Count != vo.Parameters.Count)
                return false;

            if (!string.Equals(this.InterfaceInvisibleControls, vo.InterfaceInvisibleControls))
                return false;

            if (!string.Equals(this.language, vo.language))
                return false;

            if (!Order.AreEqual(this.MaxVolumeParticipations, vo.MaxVolumeParticipations))
                return false;

            if (!Order.AreEqual(this.MinVolumeParticipations, vo.MinVolumeParticipations))
                return false;

            // Each parameter of this order must have an equal entry somewhere in vo.Parameters, so
            // the order of the two lists does not matter. The nested loop costs count × count
            // comparisons.
            foreach (StrategyParameter sp1 in this.Parameters)
            {
                bool found = false;
                foreach (StrategyParameter sp2 in vo.Parameters)
                {
                    if (sp1.Equals(sp2))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            VirtualOrder vo = obj as VirtualOrder;
            // A null argument, or an object of any other type, is unequal. An Order that is not a
            // VirtualOrder also fails the cast and returns false.
            if (vo == null)
                return false;
            return this.Equals(vo);
        }

        public void ClearMinQtys()
        {
            // After clearing, MinQty reads 0, and the next MinQty assignment creates a fresh list.
            this.minQtys = null;
        }

        public override int GetHashCode()
        {
            // Returns the Order base hash without mixing in the fields that ParametersEquals
            // compares.
            return base.GetHashCode();
        }
    }
}
