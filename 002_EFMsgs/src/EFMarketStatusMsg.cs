/*
 * Carries a market status, opened or closed, together with the time it was updated. Convert writes
 * both as body fields after the header, and ToString calls it with the instance values. The EFMsg
 * constructor parses them back. Only the constructors set the two values, since the properties are
 * read-only.
 */
using System;
using System.Text;
using IxnoZa.Structures;
using IxnoZa.Exceptions;
using System.Globalization;

namespace EFMsgs
{
    public class EFMarketStatusMsg : EFMsg 
    {
        public const string msgTypeCode = "EF04";

        private const string marketStatusCodeFieldCode = "342";
        private const string updateDateTimeFieldCode = "5015";

        private MarketStatusCodes marketStatus;
        private DateTime updateDateTime;

        /// <summary>
        /// Leaves the status at Opened, the zero value, and the update time at DateTime.MinValue.
        /// </summary>
        public EFMarketStatusMsg()
        {
            msgType = msgTypeCode;
        }

        /// <summary>
        /// Chains to the default constructor so msgType is set before it is compared with the
        /// incoming message's type.
        /// </summary>
        public EFMarketStatusMsg(EFMsg message) : this()
        {
            // - - - - - - -
            // Check whether or not the message is the proper type
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFMarketStatusMsg because its type does not match the expected.", message.ToString());
            }
            // - - - - - - -

            bodyContents = message.bodyContents;

            try
            {
                for (int i = 0; i < bodyContents.Count; ++i)
                {
                    switch (bodyContents[i])
                    {
                        case marketStatusCodeFieldCode:
                            // The status travels as its short number, Opened 0 or Closed 1; the
                            // cast accepts any short, even one naming no member.
                            marketStatus = (MarketStatusCodes)Int16.Parse(message.bodyContents[++i]);
                            break;

                        case updateDateTimeFieldCode:
                            // Reads the MM/dd/yyyy HH:mm:ss.fff text Convert writes; the invariant
                            // culture accepts the month-first order and keeps the milliseconds.
                            updateDateTime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        default:
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFMarketStatusMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFMarketStatusMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFMarketStatusMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                // Any other failure, such as OverflowException from Int16.Parse, gets this general
                // message.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFMarketStatusMsg.", message.ToString());
            }
        }

        public EFMarketStatusMsg(MarketStatusCodes marketStatus, DateTime updateDateTime) : this()
        {
            this.marketStatus = marketStatus;
            this.updateDateTime = updateDateTime;
        }

        public MarketStatusCodes MarketStatus
        {
            get
            {
                return marketStatus;
            }
        }

        public DateTime UpdateDateTime
        {
            get
            {
                return updateDateTime;
            }
        }

        public override string ToString()
        {
            return Convert(marketStatus, updateDateTime);
        }

        public static string Convert(MarketStatusCodes marketStatus, DateTime updateDateTime)
        {
            StringBuilder sb = new StringBuilder();

            AppendHeader(sb, msgTypeCode);
            AppendBodyField(sb, marketStatusCodeFieldCode, ((short)marketStatus).ToString());
            // The explicit .fff keeps milliseconds, e.g. 10:30:05.250, which the invariant
            // culture's default format would drop.
            AppendBodyField(sb, updateDateTimeFieldCode, updateDateTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));

            return sb.ToString();
        }

        /// <summary>
        /// Closed takes the next value, 1.
        /// </summary>
        public enum MarketStatusCodes : short
        {
            Opened = 0,
            Closed
        }
    }
}
