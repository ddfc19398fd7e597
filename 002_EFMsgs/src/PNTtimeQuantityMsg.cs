/*
 * Carries a symbol and a set of time buckets as an EFMsg of type "LORRALIN02". The buckets are
 * timeQuantity objects keyed by their end time. The wire form is a flat list of code and value
 * pairs: each "Zoe" end time starts a new bucket, and the codes "eh", "linda", "open", "close" and
 * "after" that follow fill that bucket. After building or parsing, setChain links neighbouring
 * buckets so callers can walk them forward and back. _close points at the last parsed bucket
 * flagged as close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxnoZa.Exceptions;
using IxnoZa.Structures;
using System.Globalization;

namespace EFMsgs
{
    public class PNTtimeQuantityMsg : EFMsg
    {
        public const string msgTypeCode = "LORRALIN02";

        /// <summary>
        /// This is null after the parameterless constructor, which is why Convert and
        /// TimeQuantityToLogString check it.
        /// </summary>
        public Dictionary<DateTime, timeQuantity> TimeQuantity = null;

        public string symbol = null;

        /// <summary>
        /// Only the downcast constructor sets this. The other constructors leave it null.
        /// </summary>
        public timeQuantity _close = null;

        /// <summary>
        /// An end-time entry starts each bucket, and every code below except the symbol applies to
        /// the bucket started most recently.
        /// </summary>
        private const string endtimeFieldCode = "Zoe";
        private const string percentFieldCode = "eh";
        private const string quantFieldCode = "linda";
        private const string openFieldCode = "open";
        private const string closeFieldCode = "close";
        private const string afterFieldCode = "after";

        private const string symbolFieldCode = "55";

        public PNTtimeQuantityMsg()
        {
            this.msgType = PNTtimeQuantityMsg.msgTypeCode;
        }

        /// <summary>
        /// The caller's dictionary is kept by reference, so setChain rewrites the link fields of
        /// the caller's own timeQuantity objects.
        /// </summary>
        public PNTtimeQuantityMsg(Dictionary<DateTime, timeQuantity> _TimeQuantity, string _symbol) : this()
        {
            this.TimeQuantity = _TimeQuantity;
            this.symbol = _symbol;
            PNTtimeQuantityMsg.setChain(this.TimeQuantity);
        }

        public PNTtimeQuantityMsg(EFMsg message)
        {
            this.msgType = message.msgType;
            this.OnBehalfOf = message.OnBehalfOf;
            this.bodyContents = message.bodyContents;
            this.TimeQuantity = new Dictionary<DateTime, timeQuantity>();
            try
            {
                // This is the bucket being filled. A bucket code that appears before any end time
                // dereferences null, and the final catch-all reports it.
                timeQuantity newTimeQuantity = null;
                for (int i = 0; i < bodyContents.Count; ++i)
                {
                    switch (bodyContents[i])
                    {
                        case symbolFieldCode:
                            symbol = bodyContents[++i];
                            break;
                        case endtimeFieldCode:
                            newTimeQuantity = new timeQuantity();
                            // Invariant-culture parsing matches the Key.ToString(InvariantCulture)
                            // that Convert writes. If an end time repeats, it is not added again,
                            // but the fields after it go to the unstored object, so the first
                            // bucket for that time keeps its values.
                            newTimeQuantity.Endtime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            if (!this.TimeQuantity.ContainsKey(newTimeQuantity.Endtime))
                                this.TimeQuantity.Add(newTimeQuantity.Endtime, newTimeQuantity);
                            break;
                        case percentFieldCode:
                            newTimeQuantity.percent = Double.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case quantFieldCode:
                            newTimeQuantity.quant = Double.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case openFieldCode:
                            // Boolean.Parse accepts "True" and "False" without regard to case,
                            // which matches the bool.ToString output written by Convert.
                            newTimeQuantity.open = Boolean.Parse(bodyContents[++i]);
                            break;
                        case closeFieldCode:
                            newTimeQuantity.close = Boolean.Parse(bodyContents[++i]);
                            // Each later bucket with close set to true replaces the earlier one,
                            // so the last such bucket wins.
                            if (newTimeQuantity.close == true)
                                _close = newTimeQuantity;
                            break;
                        case afterFieldCode:
                            newTimeQuantity.after = Boolean.Parse(bodyContents[++i]);
                            break;
                        default:
                            OnUnknownField(ref i);
                            break;
                    }
                }
                // Linking runs only after every bucket has been added, so each neighbour already
                // exists.
                PNTtimeQuantityMsg.setChain(this.TimeQuantity);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an PNTtimeQuantityMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an PNTtimeQuantityMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an PNTtimeQuantityMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an PNTtimeQuantityMsg.", message.ToString());
            }
        }

        /// <summary>
        /// Esta função cria a ligação entre cada intervalo da volumetria
        /// </summary>
        /// <param name="TimeQuantity">Dicionário com a volumetria</param>
        public static void setChain(Dictionary<DateTime, timeQuantity> TimeQuantity)
        {
            // With fewer than two buckets there is nothing to link, and any existing links are
            // left untouched.
            if (TimeQuantity == null || TimeQuantity.Count < 2)
                return;
            // Links follow the dictionary's enumeration order, not a sort by end time. The first
            // bucket's previous link and the last bucket's next link are never set here. ElementAt
            // walks the dictionary from the start on each call, so the cost grows with the square
            // of the count.
            for (int i = 0, j = 1; j < TimeQuantity.Count; i++, j++)
            {
                timeQuantity current = TimeQuantity.ElementAt(i).Value;
                timeQuantity next = TimeQuantity.ElementAt(j).Value;
                current.nexttimeQuantity = next;
                next.lasttimeQuantity = current;
            }
        }

        /// <summary>
        /// The source's dictionary and buckets are shared, not copied, so changes to them show in
        /// both messages. _close is not carried over.
        /// </summary>
        public PNTtimeQuantityMsg(PNTtimeQuantityMsg msg)
        {
            this.TimeQuantity = msg.TimeQuantity;
            this.symbol = msg.symbol;
        }

        public string TimeQuantityToLogString()
        {
            if (TimeQuantity == null || TimeQuantity.Count == 0)
                return null;

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" Stock: " + symbol + Environment.NewLine);
            foreach (KeyValuePair<DateTime,timeQuantity> item in TimeQuantity)
            {
                // Labels take precedence as open, then close, then after. For example, a bucket
                // with both close and after set to true is logged as " Close Trades. ".
                if (item.Value.open == true)
                    stringBuilder.Append(" Open Trades. ");
                else if (item.Value.close == true)
                    stringBuilder.Append(" Close Trades. ");
                else if (item.Value.after == true)
                    stringBuilder.Append(" After Trades. ");
                else 
                    stringBuilder.Append(" Trades. "); 

                stringBuilder.Append(" EndTime: " + item.Key.ToString(CultureInfo.InvariantCulture) +
                                     ". Percent: " + item.Value.percent.ToString(CultureInfo.InvariantCulture) +
                                     ". Quant: " + item.Value.quant.ToString(CultureInfo.InvariantCulture) +
                                     Environment.NewLine);
            }

            return stringBuilder.ToString();
        }


        public override string ToString()
        {
            // ToString and Convert() both hand the instance's fields to the static Convert.
            return Convert(TimeQuantity, symbol);
        }

        public string Convert()
        {
            return Convert(TimeQuantity, symbol);
        }

        public static string Convert(Dictionary<DateTime,timeQuantity> TimeQuantity, string symbol)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The header always uses msgTypeCode, whatever the instance's msgType holds.
            AppendHeader(stringBuilder, msgTypeCode);

            if (symbol != null)
                AppendBodyField(stringBuilder, symbolFieldCode, symbol);

            if (TimeQuantity != null)
            {
                foreach (KeyValuePair<DateTime, timeQuantity> item in TimeQuantity)
                {
                    // Percent and quant are always written, while the three flags are written only
                    // when true. A bucket ending at some time with percent 0.5, quant 100 and
                    // close true becomes the codes and values: the end time, "eh" 0.5, "linda"
                    // 100, "close" "True".
                    AppendBodyField(stringBuilder, endtimeFieldCode, item.Key.ToString(CultureInfo.InvariantCulture));
                    AppendBodyField(stringBuilder, percentFieldCode, item.Value.percent.ToString(CultureInfo.InvariantCulture));
                    AppendBodyField(stringBuilder, quantFieldCode, item.Value.quant.ToString(CultureInfo.InvariantCulture));
                    if (item.Value.open == true)
                        AppendBodyField(stringBuilder, openFieldCode, item.Value.open.ToString());
                    if (item.Value.close == true)
                        AppendBodyField(stringBuilder, closeFieldCode, item.Value.close.ToString());
                    if (item.Value.after == true)
                        AppendBodyField(stringBuilder, afterFieldCode, item.Value.after.ToString());
                }
            }
            return stringBuilder.ToString();
        }
    }
}
