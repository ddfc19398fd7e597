/*
 * Turns a generic EFMsg of type EF05 into a map of per-symbol statuses, and builds the wire text
 * back from such data. The copying constructor walks the flat body list of alternating tags and
 * values. It skips the symbol-count value and hands each ten-entry group that starts at a symbol
 * tag to ParseStatusInfo, which fills the statuses dictionary keyed by symbol. ToString and
 * BuildHumanReadableString read that same dictionary, while the static Convert overloads build a
 * one-symbol message straight from their arguments without any instance. ConvertStatusFromBMF maps
 * exchange status codes onto the smaller SISecurityStatus set.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs
{
    public class EFSymbolStatusMsg : EFMsg
    {
        /// <summary>
        /// Exchange-side status codes stored as short and numbered 100 through 125 with no gaps; in
        /// this class only ConvertStatusFromBMF reads them, while parsed messages hold
        /// SISecurityStatus values instead.
        /// </summary>
        public enum BMFSymbolStatusTypes : short
        {
            NotStarted = 100,
            Trading = 101,
            Auction = 102,
            Forbidden = 103,
            FinishedAuction = 104,
            Suspended = 105,
            PreAuction = 106,
            PostAuction = 107,
            Revoked = 108,
            Canceled = 109,
            Matching = 110,
            NoBidder = 111,
            MinBidNotReached = 112,
            Adjudicated = 113,
            Accepted = 114,
            Impugned = 115,
            ForbiddenReserved = 116,
            SubjectToInterference = 117,
            Frozen = 118,
            ExtendedAuction = 119,
            Expired = 120,
            RandomClosing = 121,
            Halted = 122, // Halted            - TF3434
            ForbiddenSuspended = 123, // Forbidden Suspended - TF3435
            ForbiddenTrading = 124, // Forbidden Trading  - TC53
            ForbiddenFrozen = 125 // Forbidden Frozen   - TC54
        }

        /// <summary>
        /// Compared against the incoming message's msgType in the copying constructor and written
        /// into the header by the static Convert overloads.
        /// </summary>
        public const string msgTypeCode = "EF05";
        
        // Number of Symbols - Field - Tag 5003 - Required
        private const string numSymbolsFieldCode = "5003";

        // Symbol - Field  558(old) 55 - Required
        private const string symbolFieldCode = "55";
        
        // Symbol Status - Field 297 -Required
        private const string symbolStatusFieldCode = "297";

        // QuotationGroupStatus - Field 5020 -Required
        private const string quotationGroupStatusFieldCode = "5020";

        // Options Opening Time - Field 342 -Required
        private const string openingTimeFieldCode = "342";


        // Update DateTime - Field 5015 - Required
        private const string updateDateTimeFieldCode = "5015";

        /// <summary>
        /// Each status group is five tag/value pairs, so the parser slices 5 * 2 = 10 body entries
        /// per symbol.
        /// </summary>
        private const int numberOfFieldsInStatusInfo = 5;
        
        /// <summary>
        /// Keyed by symbol; if a symbol appears twice in a body, only the group parsed last is
        /// kept, because ParseStatusInfo assigns through the indexer rather than Add.
        /// </summary>
        private Dictionary<string, SymbolStatusInfo> statuses = new Dictionary<string, SymbolStatusInfo>();

        public EFSymbolStatusMsg()
        {
            msgType = msgTypeCode;
        }

        /// <summary>
        /// Reuses the source message's body list instead of copying it, then parses it; every
        /// failure leaves this constructor as an InvalidEFMsgException that carries the source
        /// message text.
        /// </summary>
        public EFSymbolStatusMsg(EFMsg message) : this()
        {
            if (this.msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolStatusMsg because its type does not match the expected.", message.ToString());
            }
            bodyContents = message.bodyContents;

            try
            {
                // The index advances by tag: the count tag consumes one extra entry, a symbol tag
                // consumes a whole ten-entry group, and any other tag goes to OnUnknownField by
                // reference so that it can move the index itself.
                for (int index = 0; index < bodyContents.Count; ++index)
                {
                    switch (bodyContents[index])
                    {
                        case EFSymbolStatusMsg.numSymbolsFieldCode:
                            // Skips the count value; the count is never checked against the number
                            // of groups actually found.
                            ++index;
                            break;
                        case EFSymbolStatusMsg.symbolFieldCode:
                            // Example: with the symbol tag at index 2, entries 2 through 11 are
                            // sliced. If fewer than ten entries remain, GetRange throws
                            // ArgumentException, which reaches the final catch rather than the
                            // missing-values one.
                            this.ParseStatusInfo(bodyContents.GetRange(index, EFSymbolStatusMsg.numberOfFieldsInStatusInfo * 2));
                            // Adds 9 here and the loop's ++index adds 1, so with the group at
                            // index 2, scanning resumes at index 12, the first entry after the
                            // group.
                            index += EFSymbolStatusMsg.numberOfFieldsInStatusInfo * 2 - 1;
                            break;
                        default:
                            OnUnknownField(ref index);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolStatusMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                // FormatException comes from short.Parse or DateTime.Parse meeting malformed text
                // inside a status group.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolStatusMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                // Rewraps the bare exception that ParseStatusInfo throws for an unexpected tag, so
                // the caller gets a reason and the source text.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolStatusMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                // Catches everything else, such as ArgumentException from a short GetRange slice
                // or OverflowException from short.Parse on a number outside the short range.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolStatusMsg.", message.ToString());
            }
        }

        /// <summary>
        /// Hands out the live dictionary, not a copy; assigning null makes ToString and
        /// BuildHumanReadableString throw when they enumerate it.
        /// </summary>
        public Dictionary<string, SymbolStatusInfo> Statuses
        {
            get
            {
                return statuses;
            }
            set
            {
                statuses = value;
            }
        }
        
        /// <summary>
        /// Writes the count tag first, then five fields per symbol in the dictionary's enumeration
        /// order; statuses go out as int, and both times use a fixed invariant month-first pattern
        /// with milliseconds.
        /// </summary>
        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            AppendHeader(msg);
            AppendBodyField(msg, numSymbolsFieldCode, statuses.Count.ToString());

            foreach (KeyValuePair<string, SymbolStatusInfo> statusEntry in statuses)
            {
                AppendBodyField(msg, symbolFieldCode, statusEntry.Key);
                AppendBodyField(msg, symbolStatusFieldCode, ((int)statusEntry.Value.SymbolStatus).ToString());
                AppendBodyField(msg, quotationGroupStatusFieldCode, ((int)statusEntry.Value.QuotationGroupStatus).ToString());
                AppendBodyField(msg, openingTimeFieldCode, statusEntry.Value.OpeningTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
                AppendBodyField(msg, updateDateTimeFieldCode, statusEntry.Value.UpdateDateTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
            }

            return msg.ToString();
        }

		/// <summary>
		/// Builds a symbol status message for a single symbol.
		/// </summary>
		/// <param name="symbolName">Symbol Name</param>
		/// <param name="statusType">The symbol's current status.</param>
		/// <param name="updateDateTime">The update time included in the message.</param>
		/// <returns>A string representation of the EFMsg.</returns>
		public static string Convert(string symbolName, SISecurityStatus statusType, QuotationGroupStatusTypes quotationGroupStatus, DateTime openTime, DateTime updateDateTime)
		{
			// Passes null so that the six-argument overload allocates its own builder.
			return Convert(symbolName, statusType, quotationGroupStatus, openTime, updateDateTime, null);
		}
        
		/// <summary>
		/// Builds a symbol status message for a single symbol using the specified StringBuilder.
		/// </summary>
		/// <param name="symbolName">Symbol Name</param>
		/// <param name="statusType">The symbol's current status.</param>
		/// <param name="updateDateTime">The update time included in the message.</param>
		/// <param name="msg">The StringBuilder that the message should be constructed in.</param>
		/// <returns>A string representation of the EFMsg.</returns>
		public static string Convert(string symbolName, SISecurityStatus statusType, QuotationGroupStatusTypes quotationGroupStatus, DateTime openTime, DateTime updateDateTime, StringBuilder msg)
		{
			// A supplied builder is cleared rather than appended to, so one builder can be reused
			// across calls; after the call it still holds the same text that is returned.
			if (msg == null)
			{
				msg = new StringBuilder();
			}
			else
			{
				msg.Length = 0;
			}

			AppendHeader(msg, msgTypeCode);
			// The message always holds a single status group, so the count is the literal 1.
			AppendBodyField(msg, numSymbolsFieldCode, "1");
			AppendBodyField(msg, symbolFieldCode, symbolName);
            AppendBodyField(msg, symbolStatusFieldCode, ((short)statusType).ToString());
            AppendBodyField(msg, quotationGroupStatusFieldCode, ((short)quotationGroupStatus).ToString());
			// The opening time uses the pt-BR long time pattern, which holds only the time of day,
			// whereas ToString writes the date and milliseconds as well.
			AppendBodyField(msg, openingTimeFieldCode, openTime.ToString("T", CultureInfo.CreateSpecificCulture("pt-BR")));
            // The update time uses the invariant culture's default general pattern: date and time
            // to the second, with no milliseconds.
            AppendBodyField(msg, updateDateTimeFieldCode, updateDateTime.ToString(CultureInfo.InvariantCulture));

			return msg.ToString();
		}

        /// <summary>
        /// Only six codes get a specific status: ForbiddenReserved, Frozen and ForbiddenTrading
        /// become Forbidden, and Trading, Auction and Suspended map to their matches. For example,
        /// Frozen (118) yields Forbidden, while Halted (122), Forbidden (103) and every other code
        /// fall to ClosedOrDoesntExist.
        /// </summary>
        public static SISecurityStatus ConvertStatusFromBMF(BMFSymbolStatusTypes bmfStatus)
        {
			SISecurityStatus status = 0;
			switch (bmfStatus)
			{
				case BMFSymbolStatusTypes.ForbiddenReserved:
				case BMFSymbolStatusTypes.Frozen:
				case BMFSymbolStatusTypes.ForbiddenTrading:
						status = SISecurityStatus.Forbidden;
						break;
				case BMFSymbolStatusTypes.Trading:
						status = SISecurityStatus.ContinuousTrading;
						break;
				case BMFSymbolStatusTypes.Auction:
						status = SISecurityStatus.Auction;
						break;
				case BMFSymbolStatusTypes.Suspended:
						status = SISecurityStatus.Suspended;
						break;
				default:
						status = SISecurityStatus.ClosedOrDoesntExist;
						break;
			}
			return status;
        }

        /// <summary>
        /// Appends one bracketed group per symbol after the base text, using enum names rather than
        /// numbers and each DateTime's default ToString, so the result is meant for logs and not
        /// for parsing.
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder msg = new StringBuilder();
            msg.Append(base.BuildHumanReadableString());
            msg.Append(" Details: ");
            msg.Append(" msgType=EFSymbolStatusMsg");

            foreach (KeyValuePair<string, SymbolStatusInfo> statusEntry in statuses)
            {
                msg.Append(" [Symbol=" + statusEntry.Key);
                msg.Append(", Status=" + statusEntry.Value.SymbolStatus.ToString());
                msg.Append(", QuotationGroupStatus=" + statusEntry.Value.QuotationGroupStatus.ToString());
                msg.Append(", OpeningTime=" + statusEntry.Value.OpeningTime.ToString());
                msg.Append(", UpdateDateTime=" + statusEntry.Value.UpdateDateTime.ToString() + "]");
            }

            return msg.ToString();
        }

        /// <summary>
        /// Receives exactly the ten-entry slice that starts at the symbol tag. Tags inside it may
        /// come in any order, but each must be one of the five known codes or the method throws. A
        /// tag repeated inside the slice leaves some other field at its default.
        /// </summary>
        private void ParseStatusInfo(List<string> splittedStatusInfo)
        {
            string symbol = null;
            SymbolStatusInfo statusInfo = new SymbolStatusInfo();
            for (int index = 0; index < splittedStatusInfo.Count; ++index)
            {
                switch (splittedStatusInfo[index])
                {
                    case EFSymbolStatusMsg.symbolFieldCode:
                        symbol = splittedStatusInfo[++index];
                        break;
                    case EFSymbolStatusMsg.symbolStatusFieldCode:
                        // The parsed number is cast straight to SISecurityStatus with no range
                        // check, so an undefined value is stored as it is.
                        statusInfo.SymbolStatus = (SISecurityStatus)short.Parse(splittedStatusInfo[++index]);
                        break;
                    case EFSymbolStatusMsg.quotationGroupStatusFieldCode:
                        statusInfo.QuotationGroupStatus = (QuotationGroupStatusTypes)short.Parse(splittedStatusInfo[++index]);
                        break;
                    case EFSymbolStatusMsg.openingTimeFieldCode:
                        // Parsed with the invariant culture, which reads the month-first pattern
                        // that ToString writes.
                        statusInfo.OpeningTime = DateTime.Parse(splittedStatusInfo[++index], CultureInfo.InvariantCulture);
                        break;
                    case EFSymbolStatusMsg.updateDateTimeFieldCode:
                        statusInfo.UpdateDateTime = DateTime.Parse(splittedStatusInfo[++index], CultureInfo.InvariantCulture);
                        break;
                    default:
                        throw new InvalidEFMsgException();
                }
            }
            // Stores through the indexer, overwriting any earlier entry for the same symbol.
            if (symbol != null)
                statuses[symbol] = statusInfo;
        }
    }
}
