/*
 * Carries per-symbol subscription requests under type EF16, converting between a generic EFMsg
 * body and a dictionary from symbol to request type. The copying constructor scans the flat body
 * of alternating tags and values and skips the count value. It passes each four-entry slice that
 * begins at a symbol tag to ParseRequest and adds the result to the requests map. ToString writes
 * that map back as a count followed by symbol and request-type pairs, and BuildHumanReadableString
 * lists it for logging.
 */
using System;
using System.Text;
using System.Collections.Generic;
using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs
{
    public class EFSymbolSubscriptionRequestMsg : EFMsg
    {
        public const string msgTypeCode = "EF16";

        // Number of Symbol Subscription requests  - Field - Tag 5000
        private const string numSymbolSubscriptionsFieldCode = "5000";

        // Symbol - Field  558(old) 55
        private const string subscribedSymbolFieldCode = "55";

        // Request Type - Field 9901
        private const string requestTypeFieldCode = "9901";

        /// <summary>
        /// Two tag/value pairs per request, so each slice is 2 * 2 = 4 body entries.
        /// </summary>
        private const int numberOfFieldsInRequest = 2;
        /// <summary>
        /// Each symbol may appear once: on a repeat, Dictionary.Add throws ArgumentException, which
        /// the constructor's final catch turns into InvalidEFMsgException.
        /// </summary>
        private Dictionary<string, RequestTypeCodes> requests = new Dictionary<string, RequestTypeCodes>();

        public EFSymbolSubscriptionRequestMsg()
        {
            msgType = msgTypeCode;
        }

        public EFSymbolSubscriptionRequestMsg(EFMsg message) : this()
        {
            if (this.msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionRequestMsg because its type does not match the expected.", message.ToString());
            }
            // The dictionary is filled from the shared body list, but later changes to Requests
            // are not written back into bodyContents.
            bodyContents = message.bodyContents;

            try
            {
                for (int index = 0; index < bodyContents.Count; ++index)
                {
                    switch (bodyContents[index])
                    {
                        case EFSymbolSubscriptionRequestMsg.numSymbolSubscriptionsFieldCode:
                            ++index; // Number of subscriptions
                            break;
                        case EFSymbolSubscriptionRequestMsg.subscribedSymbolFieldCode:
                            // Example: a symbol tag at index 2 slices entries 2 to 5; after index
                            // += 3 and the loop's ++index, scanning resumes at index 6. Fewer than
                            // four remaining entries make GetRange throw ArgumentException, which
                            // goes to the final catch.
                            KeyValuePair<string, RequestTypeCodes> request = ParseRequest(bodyContents.GetRange(index, EFSymbolSubscriptionRequestMsg.numberOfFieldsInRequest * 2));
                            requests.Add(request.Key, request.Value);
                            index += EFSymbolSubscriptionRequestMsg.numberOfFieldsInRequest * 2 - 1;
                            break;
                        default:
                            OnUnknownField(ref index);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionRequestMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionRequestMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionRequestMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionRequestMsg.", message.ToString());
            }
        }

        /// <summary>
        /// Returns the live dictionary; the setter replaces it wholesale, and a null value makes
        /// ToString and BuildHumanReadableString throw.
        /// </summary>
        public Dictionary<string, RequestTypeCodes> Requests
        {
            get
            {
                return requests;
            }
            set
            {
                requests = value;
            }
        }

        /// <summary>
        /// Lists each symbol with the name of its request type, separated by spaces, inside
        /// brackets after the base text.
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder msg = new StringBuilder();
            msg.Append(base.BuildHumanReadableString());
            msg.Append(" Requests=[");
            foreach (KeyValuePair<string, RequestTypeCodes> requestPair in Requests)
                msg.Append(requestPair.Key + "=" + requestPair.Value.ToString() + " ");
            msg.Append(" ]");
            return msg.ToString();
        }
        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            AppendHeader(msg);

            // With no requests, only the header is written and the count tag is left out entirely.
            if (requests.Count > 0)
            {
                AppendBodyField(msg, numSymbolSubscriptionsFieldCode, requests.Count.ToString());

                foreach (KeyValuePair<string, RequestTypeCodes> request in requests)
                {
                    AppendBodyField(msg, subscribedSymbolFieldCode, request.Key);
                    // The request type goes out as its short value, the same width that
                    // ParseRequest reads back.
                    AppendBodyField(msg, requestTypeFieldCode, ((short)request.Value).ToString());
                }
            }

            return msg.ToString();
        }

        /// <summary>
        /// Takes the four-entry slice. Both tags must appear, in either order; any other tag, or a
        /// missing one, throws InvalidEFMsgException, which the constructor rewraps with the source
        /// text.
        /// </summary>
        private KeyValuePair<string, RequestTypeCodes> ParseRequest(List<string> splittedRequest)
        {
            string symbol = null;
            RequestTypeCodes? request = null;

            for (int index = 0; index < splittedRequest.Count; ++index)
            {
                switch (splittedRequest[index])
                {
                    case EFSymbolSubscriptionRequestMsg.subscribedSymbolFieldCode:
                        symbol = splittedRequest[++index];
                        break;
                    case EFSymbolSubscriptionRequestMsg.requestTypeFieldCode:
                        // short.Parse raises FormatException for non-numeric text and
                        // OverflowException for values outside the short range; the cast itself
                        // accepts any short.
                        request = (RequestTypeCodes)short.Parse(splittedRequest[++index]);
                        break;
                    default:
                        throw new InvalidEFMsgException();
                }
            }
            if (symbol == null || !request.HasValue)
                throw new InvalidEFMsgException();
            else
                return new KeyValuePair<string, RequestTypeCodes>(symbol, request.Value);
        }
    }
}
