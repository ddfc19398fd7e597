/*
 * Converts a VirtualOrder to and from an XML element tree. Serialize builds a "VirtualOrder"
 * element with one child per setting. Some settings are always written; the rest are written only
 * when they differ from a zero, false, empty or sentinel value. Lists become a wrapper element
 * with one child per entry, while the two account lists become one ';'-joined string. Deserialize
 * reverses this: it starts from a new VirtualOrder, resets a few fields to the sentinels Serialize
 * checks for, then parses each child by its element name, so any setting absent from the XML keeps
 * its default. Times keep only their time of day.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using IxnoZa.Structures;

namespace IxnoZa.Serialization
{

    /// <summary>
    /// Pairs a virtual Serialize with a non-virtual Deserialize. Element names written by one must
    /// match the case labels read by the other, or that setting silently stops round-tripping.
    /// </summary>
    public class VirtualOrderXmlSerialization : XmlSerialization
    {
        /// <summary>
        /// Only hands the document to XmlSerialization; the class adds no state of its own, so one
        /// instance can serialize or deserialize any number of orders.
        /// </summary>
        public VirtualOrderXmlSerialization(XmlDocument document) : base(document)
        {
        }

        /// <summary>
        /// Builds and returns a new "VirtualOrder" element from the order's properties. The
        /// omission rules here decide what comes back as a default on the reading side. The element
        /// order does not matter when reading, because Deserialize dispatches on names.
        /// </summary>
        public virtual XmlNode Serialize(VirtualOrder vo)
        {
            var element = CreateElement("VirtualOrder");

            AppendElement(element, "AddDirects", vo.AddDirects.ToString());
            // The enum's zero value is left out, so a missing TargetStrategy element reads back as
            // whatever a fresh VirtualOrder holds.
            if (vo.TargetStrategy != default(StrategyAlgorithm)) AppendElement(element, "TargetStrategy", vo.TargetStrategy.ToString());
            AppendElement(element, "ForceCompletion", vo.ForceCompletion.ToString());
            AppendElement(element, "ChangeInterval", vo.ChangeInterval.ToString());
            AppendElement(element, "SpreadMethod", vo.SpreadMethod.ToString());
            AppendElement(element, "InvertOnInterface", vo.InvertOnInterface.ToString());
            // Collections guarded with a null check are skipped when null or empty, so no empty
            // wrapper element is ever written for them. Deserialize still calls Add on the same
            // collections, so a new VirtualOrder must create them.
            if (vo.OrderQtys != null && vo.OrderQtys.Count > 0)
            {
                var orderQtysNode = AppendElement(element, "OrderQtys");
                foreach (var orderQty in vo.OrderQtys)
                {
                    // Each quantity becomes its own "OrderQty" child of "OrderQtys"; Deserialize
                    // reads every child's text back with long.Parse.
                    AppendElement(orderQtysNode, "OrderQty", orderQty.ToString(CultureInfo.InvariantCulture));
                }
            }
            if (vo.FinancialLims != null && vo.FinancialLims.Count > 0)
            {
                var financialLimNode = AppendElement(element, "FinancialLims");
                foreach (var financialLim in vo.FinancialLims)
                {
                    AppendElement(financialLimNode, "FinancialLim", financialLim.ToString(CultureInfo.InvariantCulture));
                }
            }
            if (vo.OrderSides != null && vo.OrderSides.Count > 0)
            {
                var sidesNode = AppendElement(element, "OrderSides");
                foreach (var side in vo.OrderSides)
                {
                    AppendElement(sidesNode, "OrderSide", side.ToString());
                }
            }
            // These three are written unconditionally, so they always overwrite any value set by
            // the VirtualOrder constructor on reading.
            AppendElement(element, "Proclaim", vo.Proclaim.ToString());
            AppendElement(element, "BookDepth1", vo.BookDepth1.ToString());
            AppendElement(element, "BookDepth2", vo.BookDepth2.ToString());

            if (vo.BookDepths != null && vo.BookDepths.Count > 0)
            {
                var bookDepthsNode = AppendElement(element, "BookDepths");
                foreach (var depth in vo.BookDepths)
                {
                    AppendElement(bookDepthsNode, "BookDepth", depth.ToString());
                }
            }

            // Flags in this block are written only when true. A false flag is absent from the XML
            // and reads back with the VirtualOrder default, which round-trips only if that default
            // is false.
            if (vo.MaintainPrice) AppendElement(element, "MaintainPrice", vo.MaintainPrice.ToString());
            if (vo.ProclaimOnlyBestOffer) AppendElement(element, "ProclaimOnlyBestOffer", vo.ProclaimOnlyBestOffer.ToString());
            if (vo.JumpLimPrices) AppendElement(element, "JumpLimPrices", vo.JumpLimPrices.ToString());
            if (vo.AddSameBuySellPs) AppendElement(element, "AddSameBuySellPs", vo.AddSameBuySellPs.ToString());
            if (vo.PartialQty != 0) AppendElement(element, "PartialQty", vo.PartialQty.ToString());
            // Zero counts as unset and is omitted, unlike DifferenceTol below, where zero is a
            // real value that gets written.
            if (vo.Rate != 0) AppendElement(element, "Rate", vo.Rate.ToString(CultureInfo.InvariantCulture));
            if (vo.MinVolumeParticipation != 0) AppendElement(element, "MinVolumeParticipation", vo.MinVolumeParticipation.ToString(CultureInfo.InvariantCulture));
            if (vo.MaxVolumeParticipation != 0) AppendElement(element, "MaxVolumeParticipation", vo.MaxVolumeParticipation.ToString(CultureInfo.InvariantCulture));
            // The element name is "BVSPAccount" (singular), which Deserialize matches, together
            // with "ClientAccount". For example, ["A1","B2"] is written as "A1;B2". An entry that
            // itself contains ';' would come back as several entries.
            if (vo.BVSPAccounts != null && vo.BVSPAccounts.Count > 0) AppendElement(element, "BVSPAccount", PrintEnumerable(vo.BVSPAccounts, ";"));
            if (vo.BMFAccounts != null && vo.BMFAccounts.Count > 0) AppendElement(element, "BMFAccounts", PrintEnumerable(vo.BMFAccounts, ";"));
            if (vo.ExecOnlyOnPrice) AppendElement(element, "ExecOnlyOnPrice", vo.ExecOnlyOnPrice.ToString());
            if (vo.EvenDistribution) AppendElement(element, "EvenDistribution", vo.EvenDistribution.ToString());
            if (vo.MaxReplacement != 0) AppendElement(element, "MaxReplacement", vo.MaxReplacement.ToString());
            // Only TimeOfDay is stored, in TimeSpan's invariant "hh:mm:ss" form, so 14:05:30 on
            // any date is written as "14:05:30" and the date part is dropped. MinValue marks an
            // unset time.
            if (vo.StartTime != System.DateTime.MinValue) AppendElement(element, "StartTime", vo.StartTime.TimeOfDay.ToString());
            if (vo.Endtime != System.DateTime.MinValue) AppendElement(element, "EndTime", vo.Endtime.TimeOfDay.ToString());
            if (vo.SuspendTime != System.DateTime.MinValue) AppendElement(element, "SuspendTime", vo.SuspendTime.TimeOfDay.ToString());

            AppendElement(element, "CompensateSigma", vo.CompensateSigma.ToString());
            // Symbols, JumpQtys, MissLegQtys, PriceLimits and MaxShows get no null check, so the
            // order must hold non-null collections for these or Serialize throws.
            if (vo.Symbols.Count > 0)
            {
                var symbolsArray = AppendElement(element, "Symbols");
                foreach (string symbol in vo.Symbols)
                {
                    AppendElement(symbolsArray, "Symbol", symbol);
                }
            }
            if (vo.JumpQtys.Count > 0)
            {
                var jumpQtysNode = AppendElement(element, "JumpQtys");
                foreach (int qty in vo.JumpQtys)
                {
                    AppendElement(jumpQtysNode, "JumpQty", qty.ToString(CultureInfo.InvariantCulture));
                }
            }
            if (vo.MissLegQtys.Count > 0)
            {
                var missLegQtysNode = AppendElement(element, "MissLegQtys");
                foreach (int qty in vo.MissLegQtys)
                {
                    AppendElement(missLegQtysNode, "MissLegQty", qty.ToString(CultureInfo.InvariantCulture));
                }
            }
            AppendElement(element, "IgnoreCumQuantity", vo.IgnoreCumQuantity.ToString());
            AppendElement(element, "UsePriority", vo.UsePriority.ToString());

            // PriceLimits are stored as doubles but written as text at float precision, so digits
            // beyond float accuracy are lost; Deserialize parses the text back with double.Parse.
            if (vo.PriceLimits.Count > 0)
            {
                var priceLimitsNode = AppendElement(element, "PriceLimits");
                foreach (double priceLimit in vo.PriceLimits)
                {
                    // The narrowing to float is what sets the precision of the written text.
                    float f = (float)priceLimit;
                    AppendElement(priceLimitsNode, "PriceLimit", f.ToString(CultureInfo.InvariantCulture));
                }
            }

            // Each entry is converted to int before it is written; Deserialize reads the text back
            // with long.Parse.
            if (vo.MaxShows.Count != 0)
            {
                var maxShowsNode = AppendElement(element, "MaxShows");
                foreach (var maxShow in vo.MaxShows)
                {
                    var show = (int)maxShow;
                    AppendElement(maxShowsNode, "MaxShow", show.ToString(CultureInfo.InvariantCulture));

                }
            }
            // Only non-zero values are written, so zero reads back as the VirtualOrder default.
            if (vo.BidPQty != 0) AppendElement(element, "BidPQty", vo.BidPQty.ToString(CultureInfo.InvariantCulture));
            if (vo.AskPQty != 0) AppendElement(element, "AskPQty", vo.AskPQty.ToString(CultureInfo.InvariantCulture));
            // Written as raw text; null and empty strings are both omitted.
            if (!string.IsNullOrEmpty(vo.InterfaceInvisibleControls)) AppendElement(element, "InterfaceInvisibleControls", vo.InterfaceInvisibleControls);
            if (vo.ProclaimExtraOrder) AppendElement(element, "ProclaimExtraOrder", vo.ProclaimExtraOrder.ToString(CultureInfo.InvariantCulture));
            // A magnitude at or below 0.00001 counts as zero and is omitted. For example, 0.000005
            // is not written and comes back as the default, not as 0.000005.
            if (System.Math.Abs(vo.MaxJumpPercent) > 0.00001) AppendElement(element, "MaxJumpPercent", vo.MaxJumpPercent.ToString(CultureInfo.InvariantCulture));
            if (System.Math.Abs(vo.MaxJumpPercent2) > 0.00001) AppendElement(element, "MaxJumpPercent2", vo.MaxJumpPercent2.ToString(CultureInfo.InvariantCulture));
            if (System.Math.Abs(vo.LastPricePercentLimit) > 0.00001) AppendElement(element, "LastPricePercentLimit", vo.LastPricePercentLimit.ToString(CultureInfo.InvariantCulture));
            if (System.Math.Abs(vo.MaxLeftPercent) > 0.00001) AppendElement(element, "MaxLeftPercent", vo.MaxLeftPercent.ToString(CultureInfo.InvariantCulture));
            if (vo.ParticipateOwnVolume) AppendElement(element, "ParticipateOwnVolume", vo.ParticipateOwnVolume.ToString(CultureInfo.InvariantCulture));
            if (vo.FollowProclaim) AppendElement(element, "FollowProclaim", vo.FollowProclaim.ToString(CultureInfo.InvariantCulture));
            if (vo.RespectBookDepth) AppendElement(element, "RespectBookDepth", vo.RespectBookDepth.ToString(CultureInfo.InvariantCulture));
            // Deserialize assigns each element it meets, so a repeated element simply overwrites
            // the earlier value with the later one.
            if (vo.ForceCompletion) AppendElement(element, "ForceCompletion", vo.ForceCompletion.ToString(CultureInfo.InvariantCulture));
            if (vo.NotCancelProclaimOffer) AppendElement(element, "NotCancelProclaimOffer", vo.NotCancelProclaimOffer.ToString(CultureInfo.InvariantCulture));
            if (vo.JumpLimQtyTrades != 0) AppendElement(element, "JumpLimQtyTrades", vo.JumpLimQtyTrades.ToString(CultureInfo.InvariantCulture));
            AppendElement(element, "UseLargerLotMargin", vo.UseLargerLotMargin.ToString(CultureInfo.InvariantCulture));
            // No Math.Abs here, so negative tolerances are omitted as well as tiny ones: -0.5 is
            // dropped while 0.5 is written as "0.5".
            if (vo.BuyPriceTol > 0.00001) AppendElement(element, "BuyPriceTol", vo.BuyPriceTol.ToString(CultureInfo.InvariantCulture));
            if (vo.SellPriceTol > 0.00001) AppendElement(element, "SellPriceTol", vo.SellPriceTol.ToString(CultureInfo.InvariantCulture));
            if (vo.SpreadCloseInterval != 0) AppendElement(element, "SpreadCloseInterval", vo.SpreadCloseInterval.ToString(CultureInfo.InvariantCulture));
            if (System.Math.Abs(vo.LastPriceMaxPercentVar) > 0.00001) AppendElement(element, "LastPriceMaxPercentVar", vo.LastPriceMaxPercentVar.ToString(CultureInfo.InvariantCulture));
            if (System.Math.Abs(vo.AskBidMaxPercentVar) > 0.00001) AppendElement(element, "AskBidMaxPercentVar", vo.AskBidMaxPercentVar.ToString(CultureInfo.InvariantCulture));
            // double.MinValue is the "unset" sentinel that SetDefaults installs. Any other value,
            // including 0, is written, and a missing element reads back as the sentinel again.
            if (vo.DifferenceTol != double.MinValue) AppendElement(element, "DifferenceTol", vo.DifferenceTol.ToString(CultureInfo.InvariantCulture));
            if (vo.DivisionTol != double.MinValue) AppendElement(element, "DivisionTol", vo.DivisionTol.ToString(CultureInfo.InvariantCulture));
            // Same rule for SigmaTol, using float.MinValue as its sentinel.
            if (vo.SigmaTol != float.MinValue) AppendElement(element, "SigmaTol", vo.SigmaTol.ToString(CultureInfo.InvariantCulture));
            // The remaining settings are written unconditionally.
            AppendElement(element, "AggressiveProclaim", vo.AggressiveProclaim.ToString(CultureInfo.InvariantCulture));
            AppendElement(element, "JumpCorrectQty", vo.JumpCorrectQty.ToString(CultureInfo.InvariantCulture));
            AppendElement(element, "OnlyTopOffer", vo.OnlyTopOffer.ToString(CultureInfo.InvariantCulture));
            AppendElement(element, "KeepExtraOrder", vo.KeepExtraOrder.ToString(CultureInfo.InvariantCulture));
            AppendElement(element, "MaxLostPoints", vo.MaxLostPoints.ToString(CultureInfo.InvariantCulture));
            // Enum names are written via ToString, and Enum.Parse on the reading side expects that
            // exact spelling.
            AppendElement(element, "ExecutionOption", vo.ExecutionOption.ToString());
            AppendElement(element, "DeskIDBVSP", vo.DeskIDBVSP);
            AppendElement(element, "DeskIDBMF", vo.DeskIDBMF);

            return element;
        }

        /// <summary>
        /// Reads the element produced by Serialize back into a new VirtualOrder. Child elements are
        /// matched by name in document order, and unrecognised names are ignored. Malformed text
        /// throws: bool.Parse, int.Parse and float.Parse raise FormatException, and Enum.Parse
        /// raises ArgumentException for an unknown name.
        /// </summary>
        public VirtualOrder Deserialize(XmlNode node)
        {
            // Any other element yields null rather than an exception, so callers must check the
            // result.
            if (node.Name != "VirtualOrder")
                return null;
            VirtualOrder vo = new VirtualOrder();
            // Runs before any child is read, so the sentinels are in place for every element the
            // XML leaves out, and any element present overrides them.
            SetDefaults(vo);
            // Iterates only direct children; text nodes or comments between elements fall through
            // the switch without effect.
            foreach (XmlNode attributeNode in node.ChildNodes)
            {
                switch (attributeNode.Name)
                {
                    case "AddDirects":
                        vo.AddDirects = bool.Parse(attributeNode.InnerText);
                        break;
                    case "TargetStrategy":
                        // Enum.Parse is case-sensitive here. Numeric text such as "3" is also
                        // accepted, producing that underlying value even if no member is named for
                        // it.
                        vo.TargetStrategy = (StrategyAlgorithm)System.Enum.Parse(typeof(StrategyAlgorithm), attributeNode.InnerText);
                        break;
                    case "SpreadMethod":
                        vo.SpreadMethod = (SpreadMethod)System.Enum.Parse(typeof(SpreadMethod), attributeNode.InnerText);
                        break;
                    // The list children's element names are not checked, so every child of the
                    // wrapper is parsed as an entry. Entries are appended to whatever the new
                    // VirtualOrder already holds.
                    case "Symbols":
                        foreach (XmlNode qtyNode in attributeNode.ChildNodes)
                        {
                            vo.Symbols.Add(qtyNode.InnerText);
                        }
                        break;
                    case "JumpQtys":
                        // Parsing uses the invariant culture; text that is not a valid integer
                        // throws and aborts the whole deserialization.
                        foreach (XmlNode qtyNode in attributeNode.ChildNodes)
                        {
                            vo.JumpQtys.Add(int.Parse(qtyNode.InnerText, CultureInfo.InvariantCulture));
                        }
                        break;
                    case "MissLegQtys":
                        foreach (XmlNode qtyNode in attributeNode.ChildNodes)
                        {
                            vo.MissLegQtys.Add(int.Parse(qtyNode.InnerText, CultureInfo.InvariantCulture));
                        }
                        break;
                    case "MaxShows":
                        foreach (XmlNode qtyNode in attributeNode.ChildNodes)
                        {
                            vo.MaxShows.Add(long.Parse(qtyNode.InnerText, CultureInfo.InvariantCulture));
                        }
                        break;
                    case "PriceLimits":
                        foreach (XmlNode qtyNode in attributeNode.ChildNodes)
                        {
                            vo.PriceLimits.Add(double.Parse(qtyNode.InnerText, CultureInfo.InvariantCulture));
                        }
                        break;
                    case "OrderQtys":
                        foreach (XmlNode qtyNode in attributeNode.ChildNodes)
                        {
                            vo.OrderQtys.Add(long.Parse(qtyNode.InnerText, CultureInfo.InvariantCulture));
                        }
                        break;
                    case "FinancialLims":
                        foreach (XmlNode financialLimNode in attributeNode.ChildNodes)
                        {
                            // Each limit is parsed as a float, so precision beyond float is not
                            // available even if the XML carries more digits.
                            vo.FinancialLims.Add(float.Parse(financialLimNode.InnerText, CultureInfo.InvariantCulture));
                        }
                        break;
                    case "OrderSides":
                        foreach (XmlNode sidesNode in attributeNode.ChildNodes)
                        {
                            var orderSide = (OrderSide)System.Enum.Parse(typeof(OrderSide), sidesNode.InnerText);
                            vo.OrderSides.Add(orderSide);
                        }
                        break;
                    // Two element names fill the same list. If both appear, the one that comes
                    // later in the document replaces the earlier one.
                    case "BVSPAccount":
                    case "ClientAccount":
                            // RemoveEmptyEntries drops blanks, so "A1;;B2;" yields ["A1","B2"] and
                            // an empty string yields an empty list rather than [""].
                            vo.BVSPAccounts = new List<string>(attributeNode.InnerText.Split(new[] { ';' },
                            System.StringSplitOptions.RemoveEmptyEntries));
                        break;
                    case "BMFAccounts":
                        vo.BMFAccounts = new List<string>(attributeNode.InnerText.Split(new[] { ';' },
                            System.StringSplitOptions.RemoveEmptyEntries));
                        break;
                    case "ForceCompletion":
                        vo.ForceCompletion = bool.Parse(attributeNode.InnerText);
                        break;
                    case "Proclaim":
                        vo.Proclaim = bool.Parse(attributeNode.InnerText);
                        break;
                    case "Rate":
                        vo.Rate = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "BookDepth1":
                        // int.Parse without a culture argument uses the current culture, unlike
                        // the invariant-culture parses elsewhere.
                        vo.BookDepth1 = int.Parse(attributeNode.InnerText);
                        break;
                    case "BookDepth2":
                        vo.BookDepth2 = int.Parse(attributeNode.InnerText);
                        break;
                    case "BookDepths":
                        // Cleared first so the parsed depths replace, rather than append to, any
                        // depths the new VirtualOrder starts with; the other list cases do not
                        // clear.
                        vo.BookDepths.Clear();
                        foreach (XmlNode bookDepthNode in attributeNode.ChildNodes)
                        {
                            vo.BookDepths.Add(int.Parse(bookDepthNode.InnerText));
                        }
                        break;
                    case "NotCancelProclaimOffer":
                        vo.NotCancelProclaimOffer = bool.Parse(attributeNode.InnerText);
                        break;
                    case "UsePriority":
                        vo.UsePriority = bool.Parse(attributeNode.InnerText);
                        break;
                    case "PartialQty":
                        vo.PartialQty = int.Parse(attributeNode.InnerText);
                        break;
                    case "MinVolumeParticipation":
                        vo.MinVolumeParticipation = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "MaxVolumeParticipation":
                        vo.MaxVolumeParticipation = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "MaxReplacement":
                        vo.MaxReplacement = int.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "MaxJumpPercent":
                        vo.MaxJumpPercent = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "MaxJumpPercent2":
                        vo.MaxJumpPercent2 = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "LastPricePercentLimit":
                        vo.LastPricePercentLimit = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "MaxLeftPercent":
                        vo.MaxLeftPercent = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "ExecOnlyOnPrice":
                        vo.ExecOnlyOnPrice = bool.Parse(attributeNode.InnerText);
                        break;
                    case "EvenDistribution":
                        vo.EvenDistribution = bool.Parse(attributeNode.InnerText);
                        break;
                    case "CompensateSigma":
                        vo.CompensateSigma = bool.Parse(attributeNode.InnerText);
                        break;
                    case "ChangeInterval":
                        vo.ChangeInterval = int.Parse(attributeNode.InnerText);
                        break;
                    case "KeepExtraOrder":
                        vo.KeepExtraOrder = bool.Parse(attributeNode.InnerText);
                        break;
                    case "MaxLostPoints":
                        vo.MaxLostPoints = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "ExecutionOption":
                        vo.ExecutionOption = (ExecutionOption)System.Enum.Parse(typeof(ExecutionOption), attributeNode.InnerText);
                        break;
                    case "BidPQty":
                        vo.BidPQty = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "AskPQty":
                        vo.AskPQty = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "OnlyTopOffer":
                        vo.OnlyTopOffer = bool.Parse(attributeNode.InnerText);
                        break;
                    case "InterfaceInvisibleControls":
                        vo.InterfaceInvisibleControls = attributeNode.InnerText;
                        break;
                    case "StartTime":
                        vo.StartTime = System.DateTime.Today.Add(System.TimeSpan.Parse(attributeNode.InnerText));
                        break;
                    case "EndTime":
                        vo.Endtime = System.DateTime.Today.Add(System.TimeSpan.Parse(attributeNode.InnerText));
                        break;
                    case "SuspendTime":
                        vo.SuspendTime = System.DateTime.Today.Add(System.TimeSpan.Parse(attributeNode.InnerText));
                        break;
                    case "ProclaimExtraOrder":
                        vo.ProclaimExtraOrder = bool.Parse(attributeNode.InnerText);
                        break;
                    case "FollowProclaim":
                        vo.FollowProclaim = bool.Parse(attributeNode.InnerText);
                        break;
                    case "RespectBookDepth":
                        vo.RespectBookDepth = bool.Parse(attributeNode.InnerText);
                        break;
                    case "UseLargerLotMargin":
                        vo.UseLargerLotMargin = bool.Parse(attributeNode.InnerText);
                        break;
                    case "MaintainPrice":
                        vo.MaintainPrice = bool.Parse(attributeNode.InnerText);
                        break;
                    case "ProclaimOnlyBestOffer":
                        vo.ProclaimOnlyBestOffer = bool.Parse(attributeNode.InnerText);
                        break;
                    case "JumpLimPrices":
                        vo.JumpLimPrices = bool.Parse(attributeNode.InnerText);
                        break;
                    case "AddSameBuySellPs":
                        vo.AddSameBuySellPs = bool.Parse(attributeNode.InnerText);
                        break;
                    case "BuyPriceTol":
                        vo.BuyPriceTol = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "SellPriceTol":
                        vo.SellPriceTol = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "JumpLimQtyTrades":
                        vo.JumpLimQtyTrades = long.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "LastPriceMaxPercentVar":
                        vo.LastPriceMaxPercentVar = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "AskBidMaxPercentVar":
                        vo.AskBidMaxPercentVar = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "InvertOnInterface":
                        vo.InvertOnInterface = bool.Parse(attributeNode.InnerText);
                        break;
                    case "DifferenceTol":
                        vo.DifferenceTol = double.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "DivisionTol":
                        vo.DivisionTol = double.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "SigmaTol":
                        vo.SigmaTol = float.Parse(attributeNode.InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "AggressiveProclaim":
                        vo.AggressiveProclaim = bool.Parse(attributeNode.InnerText);
                        break;
                    case "JumpCorrectQty":
                        vo.JumpCorrectQty = bool.Parse(attributeNode.InnerText);
                        break;
                    case "IgnoreCumQuantity":
                        vo.IgnoreCumQuantity = bool.Parse(attributeNode.InnerText);
                        break;
                    case "DeskIDBVSP":
                        vo.DeskIDBVSP = attributeNode.InnerText;
                        break;
                    case "DeskIDBMF":
                        vo.DeskIDBMF = attributeNode.InnerText;
                        break;
                }
            }
            // Settings whose elements were absent keep the values from the VirtualOrder
            // constructor or from SetDefaults.
            return vo;
        }

        #region Metodos Auxiliares

        /// <summary>
        /// Installs the sentinel values Serialize tests against, so an element omitted because it
        /// held a sentinel reads back as that same sentinel.
        /// </summary>
        private void SetDefaults(VirtualOrder vo)
        {
            vo.AddDirects = false;
            // MinValue means "not set": Serialize writes DifferenceTol, DivisionTol and SigmaTol
            // only when they differ from these.
            vo.DivisionTol = double.MinValue;
            vo.DifferenceTol = double.MinValue;
            vo.SigmaTol = float.MinValue;
            // DateTime.MinValue means "no time set", matching the checks Serialize makes before
            // writing StartTime and EndTime.
            vo.StartTime = System.DateTime.MinValue;
            vo.Endtime = System.DateTime.MinValue;
        }
        /// <summary>
        /// Joins strings with the separator between entries and none at the ends, for example
        /// ["A","B","C"] with ";" gives "A;B;C"; a single entry gives just that entry.
        /// </summary>
        private string PrintEnumerable(IEnumerable<string> enumerable, string separator)
        {
            var stringBuilder = new StringBuilder();
            var enumerator = enumerable.GetEnumerator();
            // An empty sequence returns an empty string. The callers here only call it when Count
            // > 0, so this branch is a guard.
            if (!enumerator.MoveNext())
                return "";
            stringBuilder.Append(enumerator.Current);
            // Appending the separator before each later element avoids a trailing separator
            // without needing to know the count in advance.
            while (enumerator.MoveNext())
            {
                stringBuilder.Append(separator);
                stringBuilder.Append(enumerator.Current);
            }
            return stringBuilder.ToString();
        }
        #endregion
   }
}
