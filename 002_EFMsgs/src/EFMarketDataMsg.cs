/*
 * Carries a batch of market data entries, such as bid or offer updates, each held as a
 * MarketDataEntry with update action, entry type, identifiers, symbol, price, size, buyer, seller,
 * date and time. Unset numbers, date and time are marked by MinValue sentinels and unset strings
 * by null. ToString writes an entry count and then only the set values of each entry. The EFMsg
 * constructor reads code and value pairs, opens a new entry at each update-action code and
 * attaches the following fields to it. Entries exposes the live list that both directions work on,
 * and NoMDEntries is its count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Globalization;

namespace EFMsgs
{
    /// <summary>
    /// Message passed between subscribers to indicate market data events 
    /// e.g. best bid/best offer update.
    /// </summary>
    public class EFMarketDataMsg : EFMsg
    {
        /// <summary>
        /// Holder for one entry. Type, Px, Size, Date and Time start at the sentinel values
        /// declared at the end of the class, and both ToString methods use those values to tell
        /// unset fields from set ones.
        /// </summary>
        public class MarketDataEntry
        {
            private MDUpdateAction _updateAction;
            private string _id;
            private string _refId;
            private string _symbol;
            private string _buyer;
            private string _seller;

            public MDUpdateAction UpdateAction
            {
                get
                {
                    return _updateAction;
                }
                set
                {
                    _updateAction = value;
                }
            }

            /// <summary>
            /// MDEntryType. Denoting the type of market data entry. 
            /// A value of Undefined is allowed for Delete type messages.
            /// </summary>
            public MDEntryType Type
            {
                get
                {
                    return _type;
                }
                set
                {
                    _type = value;
                }
            }

            public string ID
            {
                get
                {
                    return _id;
                }
                set
                {
                    _id = value;
                }
            }

            public string RefID
            {
                get
                {
                    return _refId;
                }
                set
                {
                    _refId = value;
                }
            }

            public string Symbol
            {
                get
                {
                    return _symbol;
                }

                set
                {
                    _symbol = value;
                }
            }

            public double Px
            {
                get
                {
                    return _px;
                }

                set
                {
                    _px = value;
                }
            }

            public double Size
            {
                get
                {
                    return _size;
                }

                set
                {
                    _size = value;
                }
            }

            public string Buyer
            {
                get
                {
                    return _buyer;
                }

                set
                {
                    _buyer = value;
                }
            }

            public string Seller
            {
                get
                {
                    return _seller;
                }

                set
                {
                    _seller = value;
                }
            }

            public DateTime Date
            {
                get
                {
                    return _date;
                }
                set
                {
                    _date = value;
                }
            }

            public TimeSpan Time
            {
                get
                {
                    return _time;
                }
                set
                {
                    _time = value;
                }
            }

            /// <summary>
            /// Combines Date and Time. Setting it splits the value, so 2020-01-02 10:30 gives Date
            /// 2020-01-02 and Time 10:30:00. Reading it while Time still holds TimeSpan.MinValue
            /// returns Date alone.
            /// </summary>
            public DateTime DateTime
            {
                get
                {
                    if (_time == TimeSpan.MinValue)
                        return _date;
                    return _date.Add(_time);
                }
                set
                {
                    // After a set, Time holds a real time of day instead of TimeSpan.MinValue, so
                    // even a midnight value is serialized as Time 00:00:00.
                    _date = value.Date;
                    _time = value.TimeOfDay;
                }
            }

            /// <summary>
            /// Overwrites every field of this entry with the values from e, including sentinel
            /// values.
            /// </summary>
            public void CopyFrom(MarketDataEntry e)
            {
                _updateAction = e._updateAction;
                _type = e._type;
                _id = e._id;
                _buyer = e._buyer;
                _refId = e._refId;
                _symbol = e._symbol;
                _buyer = e._buyer;
                _seller = e._seller;
                _px = e._px;
                _size = e._size;
                _date = e._date;
                _time = e._time;
            }

            /// <summary>
            /// Lists only the set parts, leaving out empty strings, the Undefined type and MinValue
            /// sentinels, while ID and UpdateAction are always shown. For example, ID 5 with Delete
            /// and nothing else gives "#5 UpdateAction=Delete ".
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("#{0} ", ID);
                if (!String.IsNullOrEmpty(RefID)) sb.AppendFormat("RefID={0} ", RefID);
                if (!String.IsNullOrEmpty(Symbol)) sb.AppendFormat("Symbol={0} ", Symbol);
                if (Type != MDEntryType.Undefined) sb.AppendFormat("Type={0} ", Type);
                sb.AppendFormat("UpdateAction={0} ", _updateAction);
                if (!_px.Equals(Double.MinValue)) sb.AppendFormat("Px={0} ", _px);
                if (!_size.Equals(Double.MinValue)) sb.AppendFormat("Size={0} ", _size);
                if (!String.IsNullOrEmpty(_buyer)) sb.AppendFormat("Buyer={0} ", _buyer);
                if (!String.IsNullOrEmpty(_seller)) sb.AppendFormat("Seller={0} ", _seller);
                if (_date != DateTime.MinValue) sb.AppendFormat("Date={0} ", _date.ToShortDateString());
                if (_time != TimeSpan.MinValue) sb.AppendFormat("Time={0} ", _time);
                return sb.ToString();
            }

            /// <summary>
            /// These exact values are what both ToString methods and the serializer compare against
            /// to detect unset fields.
            /// </summary>
            private MDEntryType _type = MDEntryType.Undefined;
            private double _px = Double.MinValue;
            private double _size = Double.MinValue;

            private DateTime _date = DateTime.MinValue;
            private TimeSpan _time = TimeSpan.MinValue;
        }

        public const string msgTypeCode = "EFmd";

        /// <summary>
        /// Field codes that ToString writes and the parsing constructor matches; 279 opens each
        /// entry.
        /// </summary>
        protected const string noMDEntriesFieldCode = "268";
        protected const string mdUpdateActionFieldCode = "279";
        protected const string mdEntryTypeFieldCode = "269";
        protected const string mdEntryIDFieldCode = "278";
        protected const string mdEntryRefIDFieldCode = "280";
        protected const string symbolFieldCode = "55";
        protected const string mdEntryPxFieldCode = "270";
        protected const string mdEntrySizeFieldCode = "271";
        protected const string mdEntryDateFieldCode = "272";
        protected const string mdEntryTimeFieldCode = "273";
        protected const string mdEntryBuyerFieldCode = "288";
        protected const string mdEntrySellerFieldCode = "289";

        /// <summary>
        /// ToString writes the byte value, so Bid goes out as 0 and Offer as 1; Undefined is never
        /// written.
        /// </summary>
        public enum MDEntryType : byte
        {
            /// <summary>
            /// String representation of a Bid to purchase. encoded as '0' (0x30)
            /// </summary>
            Bid = 0,
            /// <summary>
            /// String representation of an Offer to sell. encoded as '1' (0x31)
            /// </summary>
            Offer = 1,
            /// <summary>
            /// Used for Delete action when type cannot be determined 
            /// (e.g. when just the ID is sent in the message)
            /// </summary>
            Undefined = 255
        }

        /// <summary>
        /// Written and parsed as the byte number: New 0, Change 1, Delete 2. Byte.Parse accepts 0
        /// to 255, so the cast can yield an unnamed value.
        /// </summary>
        public enum MDUpdateAction : byte
        {
            New,
            Change,
            Delete
        }

        /// <summary>
        /// Starts empty and is handed out directly through Entries, so callers fill it before
        /// calling ToString.
        /// </summary>
        private List<MarketDataEntry> _mdEntries = new List<MarketDataEntry>();

        public EFMarketDataMsg()
        {
            msgType = msgTypeCode;
        }

        /// <summary>
        /// Parse failures leave this constructor as the framework's own exceptions, e.g.
        /// FormatException from Byte.Parse, since no try block wraps the loop.
        /// </summary>
        public EFMarketDataMsg(EFMsg msg)
        {
            msgType = msgTypeCode;
            bodyContents = msg.bodyContents;

            int total = -1;
            MarketDataEntry entry = null;
            // Items are read as strict code and value pairs, stepping by two. A code with no case
            // is skipped together with its value, so an unlisted field does not shift the pairing.
            for (int i = 0; i < bodyContents.Count; i += 2)
            {
                switch (bodyContents[i])
                {
                    case noMDEntriesFieldCode:
                        total = Int32.Parse(bodyContents[i + 1]);
                        break;
                    case mdUpdateActionFieldCode:
                        // The entry in progress joins the list only when the next 279 starts
                        // another one, or after the loop. For example, 279, 0, 270, 10.5, 279, 2,
                        // 278, A yields a New entry priced 10.5 and then a Delete entry with ID A.
                        if (entry != null)
                            Entries.Add(entry);
                        entry = new MarketDataEntry();
                        entry.UpdateAction = (MDUpdateAction)Byte.Parse(bodyContents[i + 1]);
                        break;
                    case mdEntryTypeFieldCode:
                        // Fields 269 to 289 fill the entry opened by the latest 279, so each
                        // entry's fields must follow its 279.
                        entry.Type = (MDEntryType)Byte.Parse(bodyContents[i + 1]);
                        break;
                    case mdEntryIDFieldCode:
                        entry.ID = bodyContents[i + 1];
                        break;
                    case mdEntryRefIDFieldCode:
                        entry.RefID = bodyContents[i + 1];
                        break;
                    case symbolFieldCode:
                        entry.Symbol = bodyContents[i + 1];
                        break;
                    case mdEntryDateFieldCode:
                        // Reads the invariant-culture text that ToString writes for Date.
                        entry.Date = DateTime.Parse(bodyContents[i + 1], CultureInfo.InvariantCulture);
                        break;
                    case mdEntryTimeFieldCode:
                        // Reads the default TimeSpan text that ToString writes, such as 10:30:00.
                        entry.Time = TimeSpan.Parse(bodyContents[i + 1]);
                        break;
                    case mdEntryBuyerFieldCode:
                        entry.Buyer = bodyContents[i + 1];
                        break;
                    case mdEntrySellerFieldCode:
                        entry.Seller = bodyContents[i + 1];
                        break;
                    case mdEntryPxFieldCode:
                        entry.Px = Double.Parse(bodyContents[i + 1], CultureInfo.InvariantCulture);
                        break;
                    case mdEntrySizeFieldCode:
                        entry.Size = Double.Parse(bodyContents[i + 1], CultureInfo.InvariantCulture);
                        break;
                }
            }
            // Adds the last entry, since no later 279 did.
            if (entry != null)
                Entries.Add(entry);
        }

        /// <summary>
        /// Writes the count taken from the list, then each entry starting with its 279 field. A
        /// field is left out when it is null or at its sentinel, and the parser then keeps the
        /// sentinel, so unset values stay unset after a round trip. An empty string is still
        /// written, unlike in MarketDataEntry.ToString.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            this.AppendHeader(sb);
            AppendBodyField(sb, noMDEntriesFieldCode, _mdEntries.Count.ToString());
            foreach (MarketDataEntry entry in _mdEntries)
            {
                AppendBodyField(sb, mdUpdateActionFieldCode, ((byte)entry.UpdateAction).ToString());
                if (entry.Type != MDEntryType.Undefined)
                    AppendBodyField(sb, mdEntryTypeFieldCode, ((byte)entry.Type).ToString());
                if (entry.ID != null)
                    AppendBodyField(sb, mdEntryIDFieldCode, entry.ID);
                if (entry.RefID != null)
                    AppendBodyField(sb, mdEntryRefIDFieldCode, entry.RefID);
                if (entry.Symbol != null)
                    AppendBodyField(sb, symbolFieldCode, entry.Symbol);
                if (entry.Buyer != null)
                    AppendBodyField(sb, mdEntryBuyerFieldCode, entry.Buyer);
                if (entry.Seller != null)
                    AppendBodyField(sb, mdEntrySellerFieldCode, entry.Seller);
                if (!entry.Px.Equals(Double.MinValue))
                    AppendBodyField(sb, mdEntryPxFieldCode, entry.Px.ToString(CultureInfo.InvariantCulture));
                if (!entry.Size.Equals(Double.MinValue))
                    AppendBodyField(sb, mdEntrySizeFieldCode, entry.Size.ToString(CultureInfo.InvariantCulture));
                if (entry.Date != DateTime.MinValue)
                    AppendBodyField(sb, mdEntryDateFieldCode, entry.Date.ToString(CultureInfo.InvariantCulture));
                if (entry.Time != TimeSpan.MinValue)
                    AppendBodyField(sb, mdEntryTimeFieldCode, entry.Time.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unlike ToString, prints every field of each entry including unset ones, so sentinels
        /// appear as they are, e.g. Px as Double.MinValue.
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.BuildHumanReadableString());
            sb.Append("MarketDataEntries");
            foreach (MarketDataEntry entry in _mdEntries)
            {
                sb.Append(" [ID=" + entry.ID);
                if (entry.RefID != null)
                    sb.Append(" RefID=" + entry.RefID);
                sb.Append(" UpdateAction=" + entry.UpdateAction.ToString());
                sb.Append(" Symbol=" + entry.Symbol);
                sb.Append(" Type=" + entry.Type.ToString());
                sb.Append(" Px=" + entry.Px.ToString());
                sb.Append(" Size=" + entry.Size.ToString());
                sb.Append(" Buyer=" + entry.Buyer);
                sb.Append(" Seller=" + entry.Seller);
                sb.Append(" Date=" + entry.Date.ToShortDateString());
                sb.Append(" Time=" + entry.Time.ToString());
                sb.Append("]");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Counts the list itself, so it also reflects entries added or removed after parsing.
        /// </summary>
        public int NoMDEntries
        {
            get { return _mdEntries.Count; }
        }

        /// <summary>
        /// Returns the backing list itself, not a copy, so changes made through it are what
        /// ToString serializes.
        /// </summary>
        public IList<MarketDataEntry> Entries
        {
            get { return _mdEntries; }
        }
    }
}
