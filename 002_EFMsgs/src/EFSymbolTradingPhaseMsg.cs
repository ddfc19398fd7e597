/*
 * Holds one symbol's trading phase and its update time under type EF15, read either from a generic
 * EFMsg or from a SymbolTradingPhaseInfo. Unlike the status and subscription messages, the body
 * carries one flat set of fields, so the constructor assigns each known tag's value directly, with
 * no grouping. ToString and the static Convert overloads write the same three fields. They leave
 * out the update time when it equals DateTime.MinValue, which is also the value kept after parsing
 * a body without that tag.
 */
using System;
using System.Text;
using System.Globalization;
using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs
{

    public class EFSymbolTradingPhaseMsg : EFMsg
    {
        public const string msgTypeCode = "EF15";

        // Symbol - Field  558(old) 55
        private const string symbolFieldCode = "55";

        // Trading Phase - Field 625
        private const string tradingPhaseFieldCode = "625";

        // Update DateTime - Field 5015 - Required
        private const string updateDateTimeFieldCode = "5015";

        /// <summary>
        /// When the body lacks a tag, these defaults stand: a null symbol, the Undefined phase and
        /// MinValue for the time; a MinValue time also means the time field is left out of the
        /// output.
        /// </summary>
        private string symbol;
        private TradingPhase tradingPhase = TradingPhase.Undefined;
        private DateTime updateDateTime = DateTime.MinValue;

        /// <summary>
        /// Chained from the EFMsg constructor to set the type code before it is compared with the
        /// source message.
        /// </summary>
        private EFSymbolTradingPhaseMsg()
        {
            msgType = msgTypeCode;
        }
        public EFSymbolTradingPhaseMsg(EFMsg message)
            : this()
        {
            if (this.msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolStatusMsg because its type does not match the expected.", message.ToString());
            }
            bodyContents = message.bodyContents;

            try
            {
                // Tags may arrive in any order, and a repeated tag overwrites the earlier value;
                // each value is read from the entry right after its tag.
                for (int index = 0; index < bodyContents.Count; ++index)
                {
                    switch (bodyContents[index])
                    {
                        case EFSymbolTradingPhaseMsg.tradingPhaseFieldCode:
                            // message.bodyContents is the same list just assigned to bodyContents.
                            // A tag in the last position makes ++index run past the end and throw
                            // ArgumentOutOfRangeException, which is reported as a missing value.
                            this.tradingPhase = (TradingPhase)short.Parse(message.bodyContents[++index]);
                            break;
                        case EFSymbolTradingPhaseMsg.symbolFieldCode:
                            this.symbol = message.bodyContents[++index];
                            break;
                        case updateDateTimeFieldCode:
                            updateDateTime = DateTime.Parse(message.bodyContents[++index], CultureInfo.InvariantCulture);
                            break;
                        default:
                            OnUnknownField(ref index);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolTradingPhaseMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolTradingPhaseMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolTradingPhaseMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolTradingPhaseMsg.", message.ToString());
            }
        }
        /// <summary>
        /// Copies the symbol, phase and update time from the info object, with no body list to
        /// parse.
        /// </summary>
        public EFSymbolTradingPhaseMsg(SymbolTradingPhaseInfo phase)
        {
            this.symbol = phase.Symbol;
            this.tradingPhase = phase.TradingPhase;
            this.updateDateTime = phase.UpdateDateTime;
        }

        /// <summary>
        /// Read-only accessors; the values cannot change once a constructor finishes.
        /// </summary>
        public string Symbol { get { return symbol; } }
        public TradingPhase TradingPhase { get { return tradingPhase; } }
        public DateTime UpdateDateTime { get { return updateDateTime; } }

        public static string Convert(SymbolTradingPhaseInfo symbolTradingPhaseInfo)
        {
            return Convert(symbolTradingPhaseInfo, null);
        }
        /// <summary>
        /// Clears a supplied builder before writing, so it can be reused between calls; a null one
        /// is replaced by a new builder.
        /// </summary>
        public static string Convert(SymbolTradingPhaseInfo symbolTradingPhaseInfo, StringBuilder msg)
        {
            if (msg == null)
            {
                msg = new StringBuilder();
            }
            else
            {
                msg.Length = 0;
            }

            AppendHeader(msg, msgTypeCode);
            AppendBodyField(msg, symbolFieldCode, symbolTradingPhaseInfo.Symbol);

            AppendBodyField(msg, tradingPhaseFieldCode, ((short)symbolTradingPhaseInfo.TradingPhase).ToString());

            // The update time is left out when it equals MinValue, and a reader of such a message
            // keeps its own MinValue default, so the absence survives a round trip. When present,
            // the time uses the invariant general pattern, which DateTime.Parse with that culture
            // reads back.
            if (symbolTradingPhaseInfo.UpdateDateTime != DateTime.MinValue) AppendBodyField(msg, updateDateTimeFieldCode, symbolTradingPhaseInfo.UpdateDateTime.ToString(CultureInfo.InvariantCulture));

            return msg.ToString();
        }

        /// <summary>
        /// Produces the same text that Convert would for the same three values, taken here from
        /// this instance's properties.
        /// </summary>
        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();

            AppendHeader(msg, msgTypeCode);
            AppendBodyField(msg, symbolFieldCode, Symbol);

            AppendBodyField(msg, tradingPhaseFieldCode, ((short)TradingPhase).ToString());

            if (UpdateDateTime != DateTime.MinValue) AppendBodyField(msg, updateDateTimeFieldCode, UpdateDateTime.ToString(CultureInfo.InvariantCulture));

            return msg.ToString();
        }
    }
}
