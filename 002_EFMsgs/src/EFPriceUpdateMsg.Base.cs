/*
 * Represents a price update for one stock symbol as a field-coded message, converting between the
 * generic EFMsg body list and typed properties. The EFMsg constructor walks the body as code/value
 * pairs to fill the fields, and ToString writes them back, omitting unset values and fields gated
 * by Version.Number. Updates for the same symbol can be chained through NextEFPriceUpdateMsg, and
 * BuildHumanReadableString gives a diagnostic dump of every field.
 */
using IxnoZa.Exceptions;
using System;
using System.Globalization;
using System.Text;

namespace EFMsgs
{
    public class EFPriceUpdateMsg : EFMsg
    {
        private const string symbolFieldCode = "55";
        private const string priceFieldCode = "270";
        private const string priceVariationFieldCode = "Aiii";
        private const string positionFieldCode = "pos";
        private const string QuantityFieldCode = "qnt";
        private const string updateDateTimeFieldCode = "5015";

        private string stockSymbol;
        /// <summary>
        /// Link to a later update for the same symbol; only changed through the
        /// NextEFPriceUpdateMsg setter's checks.
        /// </summary>
        private EFPriceUpdateMsg nextEFPriceUpdateMsg = null;
        private float price = 0.0F;
        private float priceVariation = 0.0F;
        private float quantity = 0.0F;
        private long position = 0;
        private DateTime updateDateTime = DateTime.MinValue;

        public EFPriceUpdateMsg NextEFPriceUpdateMsg
        {
            get
            {
                return nextEFPriceUpdateMsg;
            }

            // A non-null value is silently ignored unless it has no successor of its own, is not
            // this message, and has an equal StockSymbol. This message's symbol must be set before
            // linking, because Equals is called on it. Null always clears the link.
            set
            {
                if (null == value)
                {
                    nextEFPriceUpdateMsg = null;
                    return;
                }

                // don't actually set the next field and return
                // if the following is true:
                if (null != value.nextEFPriceUpdateMsg)
                {
                    return;
                }

                if (value == this)
                {
                    return;
                }

                if (!StockSymbol.Equals(value.StockSymbol))
                {
                    return;
                }

                nextEFPriceUpdateMsg = value;
            }
        }

        public DateTime UpdateDateTime
        {
            get
            {
                return updateDateTime;
            }

            set
            {
                updateDateTime = value;
            }
        }

        public float Quantity
        {
            get
            {
                return quantity;
            }

            set
            {
                quantity = value;
            }
        }

        public long Position
        {
            get
            {
                return position;
            }

            set
            {
                position = value;
            }
        }


        public string StockSymbol
        {
            get
            {
                return stockSymbol;
            }

            // Null is ignored and keeps the previous symbol; other values are trimmed and
            // upper-cased, so " abc " is stored as "ABC".
            set
            {
                if (null != value)
                {
                    stockSymbol = value.Trim().ToUpper();
                }
            }
        }

        public float Price
        {
            get
            {
                return price;
            }

            set
            {
                price = value;
            }
        }

        public float PriceVariation
        {
            get
            {
                return priceVariation;
            }

            set
            {
                priceVariation = value;
            }
        }

        public EFPriceUpdateMsg()
            : base()
        {
        }

        /// <summary>
        /// Takes the message type and the body list from the given message, then reads the body as
        /// alternating code and value entries.
        /// </summary>
        public EFPriceUpdateMsg(EFMsg message)
        {
            msgType = message.msgType;
            bodyContents = message.bodyContents;

            try
            {
                // Each recognised code uses ++i to consume its value, so the loop's own increment
                // lands on the next code. With a body of "55", "ABC", "270", "12.5", i visits 0
                // and 2, setting the symbol and then the price 12.5.
                for (int i = 0; i < bodyContents.Count; i++)
                {
                    switch (bodyContents[i])
                    {
                        case symbolFieldCode:
                            // Assigns the field directly, so the parsed symbol is not trimmed or
                            // upper-cased the way the StockSymbol setter would do it.
                            stockSymbol = bodyContents[++i];

                            break;
                        case priceFieldCode:
                            price = Single.Parse(bodyContents[++i], CultureInfo.InvariantCulture);

                            break;
                        case priceVariationFieldCode:
                            priceVariation = Single.Parse(bodyContents[++i], CultureInfo.InvariantCulture);

                            break;
                        case positionFieldCode:
                            Position = Int64.Parse(bodyContents[++i]);
                            break;
                        case QuantityFieldCode:
                            quantity = Single.Parse(bodyContents[++i], CultureInfo.InvariantCulture);

                            break;
                        case updateDateTimeFieldCode:
                            updateDateTime =
                                DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);

                            break;

                        default:
                            // i is passed by reference, so OnUnknownField can move the cursor past
                            // the unknown entry.
                            OnUnknownField(ref i);

                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFPriceUpdateMsg because one or more of its fields values are missing.",
                    message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFPriceUpdateMsg because it has one or more invalid fields.",
                    message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFPriceUpdateMsg because it has one or more invalid fields.",
                    message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFPriceUpdateMsg.",
                    message.ToString());
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            AppendHeader(sb);

            AppendBodyField(sb, symbolFieldCode, stockSymbol);
            // Zero means unset, so a zero price is never written.
            if (0.0F != Price)
            {
                AppendBodyField(sb, priceFieldCode,
                    Price.ToString(CultureInfo.InvariantCulture));
            }
            // Zero means unset, so a zero variation is never written. Negative ones (a price
            // drop) are written.
            if (0.0F != PriceVariation)
            {
                AppendBodyField(sb, priceVariationFieldCode,
                    PriceVariation.ToString(CultureInfo.InvariantCulture));
            }
            // Position is written only when it is positive and Version.Number is at least 68.
            // Quantity and update time below need at least 76.
            if (0 < Position && !(Version.Number < 68))
            {
                AppendBodyField(sb, positionFieldCode, Position.ToString());
            }

            if (0.0F < quantity && !(Version.Number < 76))
            {
                AppendBodyField(sb, QuantityFieldCode,
                    quantity.ToString(CultureInfo.InvariantCulture));
            }
            if (updateDateTime != DateTime.MinValue && !(Version.Number < 76))
            {
                // Written month first with invariant culture, the same culture the constructor
                // parses with, so the value reads back with its month and day in the right places.
                AppendBodyField(sb, updateDateTimeFieldCode,
                    updateDateTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Unlike ToString, lists every field even when zero or unset, formatted with the current
        /// culture, appended after the base class's text.
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder result = new StringBuilder();

            result.Append(base.BuildHumanReadableString());
            result.Append(" Details: ");
            result.Append(" msgType=" + GetType().Name);
            result.Append(" Symbol=" + stockSymbol);
            result.Append(" Price=" + price.ToString());
            result.Append(" PriceVariation=" + priceVariation.ToString());
            result.Append(" Position=" + Position.ToString());
            result.Append(" quantity=" + quantity.ToString());
            result.Append(" updateDateTime=" + updateDateTime.ToString());

            return result.ToString();
        }
    }
}
