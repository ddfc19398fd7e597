/*
 * Parses and writes an EF71 rates message. Its body is a series of DU/Rt pairs, each a
 * whole-number DU with a float rate, plus an optional commodity override under the com code. The
 * EFMsg-taking constructor walks the parent's body tokens and fills a sorted list of RateDU keys.
 * The static Convert overloads go the other way, turning such a list and a commodity into header
 * and body text. ToString passes the instance's own list and commodity to Convert, so parsing and
 * writing share one layout.
 */
using System;
using System.Xml.Serialization;
using IxnoZa.Exceptions;
using IxnoZa.Structures;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace EFMsgs
{
    /// <summary>
    /// Serializable class which contains all neccesary fields for a Rates Message
    /// </summary>
    public class EFRatesMsg : EFMsg
    {
        // Constant for message type. Strictly speaking, this should be a member of the parent class.
        public const string msgTypeCode = "EF71";

        private const string DUFieldCode = "DU";
        private const string RateFieldCode = "Rt";

        // Support for commodity override
        private const string commodityFieldCode = "com";

        private IxnoZa.Structures.Commodity commodity = Commodity.UNKNOWN;

        /// <summary>
        /// Ordered by the C_RateDU comparer, which also decides which keys count as duplicates. The
        /// string values are only notes shown by BuildHumanReadableString, and parsed entries get
        /// null.
        /// </summary>
        private SortedList<RateDU, string> rateDUs = new SortedList<RateDU, string>(new C_RateDU());



        public IxnoZa.Structures.Commodity Commodity
        {
            get { return commodity; }
            set { commodity = value; }
        }

        /// <summary>
        /// The live list is exposed with no setter, so callers add or remove pairs on it directly
        /// before calling ToString.
        /// </summary>
        public SortedList<RateDU, string> RateDUs
        {
            get { return rateDUs; }
        }

        public EFRatesMsg()
        {
            msgType = msgTypeCode;
        }

        public EFRatesMsg(EFMsg message)
            : this()
        {

            // The chained constructor has already set msgType to EF71, so a message of any other
            // type is rejected before its body is read.
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRatesMsg because its type does not match the expected.",
                                              message.ToString());
            }

            bodyContents = message.bodyContents;

            try
            {
                for (int i = 0; i < bodyContents.Count; i++)
                {
                    switch (bodyContents[i])
                    {
                        case DUFieldCode:
                            // A DU entry spans four tokens: the DU code, its number, the rate code
                            // and the rate. For example DU,3,Rt,1.5 gives RateDU(3, 1.5f), and the
                            // second ++i steps over the rate code without checking it.
                            int DU = int.Parse(bodyContents[++i]);
                            ++i;
                            float rate = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            // Add throws on a key the comparer sees as already present, and the
                            // general catch below wraps that exception.
                            rateDUs.Add(new RateDU(DU, rate), null);
                            break;
                        // Support for commodity override
                        case commodityFieldCode:
                            // The token is parsed as a short and cast straight to the enum, so a
                            // number with no named member is kept as it is.
                            commodity = (IxnoZa.Structures.Commodity)short.Parse(bodyContents[++i]);
                            break;
                        default:
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (InvalidEFMsgException e)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRatesMsg because it has one or more invalid fields:" + e.ToString()+e.invalidMessage+message.ToString(), 
                                                  e.ToString()+e.invalidMessage+message.ToString());
            }
            catch (Exception e)
            {
                // Any other failure, such as a bad number format or a token read past the end of
                // the body, becomes an InvalidEFMsgException carrying the caught exception's
                // details.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRatesMsg."
                                              + e +Environment.NewLine
                                              + "" + " Message: " + e.Message + Environment.NewLine
                                              + "" + " Location: " + e.Source + Environment.NewLine
                                              + "" + " Stack: " + e.StackTrace + Environment.NewLine
                                              + "" + " InnerException: " + e.InnerException + Environment.NewLine
                                              + "" + " Method: " + e.TargetSite + Environment.NewLine,
                                            message.ToString() + e + Environment.NewLine
                                              + "" + " Message: " + e.Message + Environment.NewLine
                                              + "" + " Location: " + e.Source + Environment.NewLine
                                              + "" + " Stack: " + e.StackTrace + Environment.NewLine
                                              + "" + " InnerException: " + e.InnerException + Environment.NewLine
                                              + "" + " Method: " + e.TargetSite + Environment.NewLine);
            }

        }



        public static string Convert(SortedList<RateDU, string> rateDUs)
        {
            // Writing without a commodity passes UNKNOWN, and that value only reaches the wire
            // if it differs from the enum default.
            return Convert(rateDUs, Commodity.UNKNOWN);
        }

        // Support for commodity override
        public static string Convert(SortedList<RateDU, string> rateDUs, IxnoZa.Structures.Commodity commodity)
        {
            StringBuilder text = new StringBuilder();

            // The header comes first, and the com field, when written, goes before all DU/Rt
            // pairs. It is left out for a default commodity or when Version.Number is below 64.
            AppendHeader(text, msgTypeCode);
            // Support for commodity override
            // Support backwards compatibility v64
            if (commodity != default(IxnoZa.Structures.Commodity) && Version.Number >= 64) AppendBodyField(text, commodityFieldCode, ((short)commodity).ToString());

            // Pairs are written in the comparer's order, each as a DU field then an Rt field,
            // which matches the four-token layout the constructor reads. The list's string values
            // are not written.
            foreach (KeyValuePair<RateDU, string> kvp in rateDUs)
            {
                RateDU rateDU = kvp.Key;

                AppendBodyField(text, DUFieldCode, rateDU.DU.ToString());
                // Invariant culture keeps the decimal separator a dot, which is what float.Parse
                // in the constructor expects.
                AppendBodyField(text, RateFieldCode, rateDU.Rate.ToString(CultureInfo.InvariantCulture));
            }

            return text.ToString();
        }

        public override string ToString()
        {
            return Convert(rateDUs, commodity);
        }

        public override string BuildHumanReadableString()
        {
            StringBuilder message = new StringBuilder();

            message.Append(base.BuildHumanReadableString());
            message.Append(" Commodity=" + Commodity.ToString());

            message.Append(" RateDUs=[");
            bool first = true;
            // Entries are joined by a semicolon and two spaces, as in [3: 1.5;  7: 2 - note]. A
            // note is shown only when the value is non-empty.
            foreach (KeyValuePair<RateDU, string> kvp in RateDUs)
            {
                if (first == false) message.Append(";  ");
                else first = false;
                message.Append(kvp.Key.DU);
                message.Append(": ");
                message.Append(kvp.Key.Rate);
                if (!string.IsNullOrEmpty(kvp.Value)) { message.Append(" - "); message.Append(kvp.Value); }
            }
            message.Append("]");

            return message.ToString();
        }

    }
}
