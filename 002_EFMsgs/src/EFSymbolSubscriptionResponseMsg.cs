/*
 * Carries per-symbol subscription results under type EF17, converting between a generic EFMsg body
 * and a dictionary from symbol to status. The copying constructor reads the flat body of
 * alternating tags and values and ignores the count value. It hands each four-entry slice that
 * starts at a symbol tag to ParseSubscription and adds the pair to subscriptions. ToString
 * rebuilds the body from that dictionary. Tag 9901 here holds a SubscriptionStatusCodes value,
 * while the request message uses the same tag for a request type.
 */
using System;
using System.Text;
using System.Collections.Generic;
using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs
{
    public class EFSymbolSubscriptionResponseMsg : EFMsg
    {
        public const string msgTypeCode = "EF17";

        // Number of Symbol Subscription requests  - Field - Tag 5000
        private const string numSymbolSubscriptionsFieldCode = "5000";

        // Symbol - Field  558(old) 55
        private const string subscribedSymbolFieldCode = "55";

        // Subscription Status - Field 9901
        private const string subscriptionStatusFieldCode = "9901";

        /// <summary>
        /// Symbol and status pairs: 2 * 2 = 4 body entries per subscription.
        /// </summary>
        private const int numberOfFieldsInSubscription = 2;
        /// <summary>
        /// Keys must be unique: a repeated symbol makes Add throw ArgumentException, which is
        /// reported through the constructor's generic catch.
        /// </summary>
        private Dictionary<string, SubscriptionStatusCodes> subscriptions = new Dictionary<string, SubscriptionStatusCodes>();

        public EFSymbolSubscriptionResponseMsg()
        {
            msgType = msgTypeCode;
        }

        public EFSymbolSubscriptionResponseMsg(EFMsg message) : this()
        {
            if (this.msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionResponseMsg because its type does not match the expected.", message.ToString());
            }
            bodyContents = message.bodyContents;

            try
            {
                for (int index = 0; index < bodyContents.Count; ++index)
                {
                    switch (bodyContents[index])
                    {
                        case EFSymbolSubscriptionResponseMsg.numSymbolSubscriptionsFieldCode:
                            ++index; // Number of subscriptions
                            break;
                        case EFSymbolSubscriptionResponseMsg.subscribedSymbolFieldCode:
                            // Example: a symbol tag at index 2 takes entries 2 to 5; adding 3 plus
                            // the loop's increment resumes scanning at index 6. A body that ends
                            // before four entries are available makes GetRange throw
                            // ArgumentException, which goes to the final catch.
                            KeyValuePair<string, SubscriptionStatusCodes> request = ParseSubscription(bodyContents.GetRange(index, EFSymbolSubscriptionResponseMsg.numberOfFieldsInSubscription * 2));
                            subscriptions.Add(request.Key, request.Value);
                            index += EFSymbolSubscriptionResponseMsg.numberOfFieldsInSubscription * 2 - 1;
                            break;
                        default:
                            OnUnknownField(ref index);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionResponseMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                // FormatException comes from short.Parse meeting a non-numeric status value.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionResponseMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionResponseMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolSubscriptionResponseMsg.", message.ToString());
            }
        }

        /// <summary>
        /// Live dictionary reference; setting it to null makes ToString throw at the Count check.
        /// </summary>
        public Dictionary<string, SubscriptionStatusCodes> Subscriptions
        {
            get
            {
                return subscriptions;
            }
            set
            {
                subscriptions = value;
            }
        }

        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            AppendHeader(msg);
            // An empty dictionary yields only the header, with no count tag.
            if (subscriptions.Count > 0)
            {
                AppendBodyField(msg, numSymbolSubscriptionsFieldCode, subscriptions.Count.ToString());

                foreach (KeyValuePair<string, SubscriptionStatusCodes> subscription in subscriptions)
                {
                    AppendBodyField(msg, subscribedSymbolFieldCode, subscription.Key);
                    // Written as a short, matching the width that ParseSubscription parses.
                    AppendBodyField(msg, subscriptionStatusFieldCode, ((short)subscription.Value).ToString());
                }
            }


            return msg.ToString();
        }

        /// <summary>
        /// Requires both the symbol tag and the status tag within the slice, in either order; an
        /// unknown tag or a missing one throws InvalidEFMsgException. The local named request holds
        /// the subscription status.
        /// </summary>
        private KeyValuePair<string, SubscriptionStatusCodes> ParseSubscription(List<string> splittedSubscription)
        {
            string symbol = null;
            SubscriptionStatusCodes? request = null;

            for (int index = 0; index < splittedSubscription.Count; ++index)
            {
                switch (splittedSubscription[index])
                {
                    case EFSymbolSubscriptionResponseMsg.subscribedSymbolFieldCode:
                        symbol = splittedSubscription[++index];
                        break;
                    case EFSymbolSubscriptionResponseMsg.subscriptionStatusFieldCode:
                        request = (SubscriptionStatusCodes)short.Parse(splittedSubscription[++index]);
                        break;
                    default:
                        throw new InvalidEFMsgException();
                }
            }
            if (symbol == null || !request.HasValue)
                throw new InvalidEFMsgException();
            else
                return new KeyValuePair<string, SubscriptionStatusCodes>(symbol, request.Value);
        }
    }
}
