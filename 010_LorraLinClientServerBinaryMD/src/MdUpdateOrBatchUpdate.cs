/*
 * Holds the state shared by single and batch market data updates: a request id, an entry type, a
 * list of MdEntry items and a bitmap of optional-field presence flags. Each Has* property reads or
 * writes one bit of that bitmap, keyed by the Fields enum, except HasPrice, which spans the
 * absolute and relative price bits. Two static settings, a reference date and a time-precision
 * divider, are shared by every instance. Equals compares the header, the presence flags and the
 * entries in order, and ToString renders a one-line summary.
 */
using System;
using System.Collections.Generic;

namespace LorraLin.ClientServer.Binary.MD
{
    public class MdUpdateOrBatchUpdate
    {
        /// <summary>
        /// Bit positions in _bitmap, one per optional field; the Has* properties below read and
        /// write these bits.
        /// </summary>
        public enum Fields
        {
            AbsolutePrice = 0,
            RelativePrice = 1,
            Quantity = 2,
            UpdateAction = 3,
            Position = 4,
            Buyer = 5,
            Seller = 6,
            UInt0 = 7,
            UInt1 = 8,
            IsFirstUpdate = 9
        }

        public MdUpdateOrBatchUpdate()
        {
            _entries = new List<MdEntry>();
            _bitmap = new VarBitmap<Fields>(0, true);
            // Defaults until set: EntryType.Undefined (127) for the type and uint.MaxValue
            // (4294967295) for the request id.
            _type = EntryType.Undefined;
            _reqId = UInt32.MaxValue;
        }

        private uint _reqId;
        public uint ReqId
        {
            get { return _reqId; }
            set { _reqId = value; }
        }

        private EntryType _type;
        public EntryType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Setting writes the absolute-price bit and always clears the relative-price bit, so true
        /// leaves only the absolute flag and false clears both. Reading is true if either bit is
        /// set, so a relative price flagged directly through Bitmap also counts.
        /// </summary>
        public bool HasPrice
        {
            set
            {
                _bitmap.SetBit(Fields.AbsolutePrice, value);
                _bitmap.SetBit(Fields.RelativePrice, false);
            }
            get { return _bitmap.GetBit(Fields.AbsolutePrice) || _bitmap.GetBit(Fields.RelativePrice); }
        }

        /// <summary>
        /// Must not be null: Equals and ToString both read its Count.
        /// </summary>
        private List<MdEntry> _entries;
        public List<MdEntry> Entries
        {
            get { return _entries; }
            set { _entries = value; }
        }

        private VarBitmap<Fields> _bitmap;
        public VarBitmap<Fields> Bitmap
        {
            get { return _bitmap; }
            set { _bitmap = value; }
        }

        /// <summary>
        /// Static, so every instance sees the same value; it starts as SecurityInfo.ReferenceDate,
        /// and setting it changes it for all updates.
        /// </summary>
        private static DateTime s_referenceDate = SecurityInfo.ReferenceDate;
        public static DateTime ReferenceDate
        {
            get { return s_referenceDate; }
            set { s_referenceDate = value; }
        }

        /// <summary>
        /// Static and shared like ReferenceDate; starts at 1.
        /// </summary>
        private static long s_timePrecisionDivider = 1;
        public static long TimePrecisionDivider
        {
            get { return s_timePrecisionDivider; }
            set { s_timePrecisionDivider = value; }
        }

        public bool IsFirstUpdate
        {
            set { _bitmap.SetBit(Fields.IsFirstUpdate, value); }
            get { return _bitmap.GetBit(Fields.IsFirstUpdate); }
        }

        public bool HasQuantity
        {
            get { return _bitmap.GetBit(Fields.Quantity); }
            set { _bitmap.SetBit(Fields.Quantity, value); }
        }

        public bool HasUpdateAction
        {
            get { return _bitmap.GetBit(Fields.UpdateAction); }
            set { _bitmap.SetBit(Fields.UpdateAction, value); }
        }

        public bool HasPosition
        {
            get { return _bitmap.GetBit(Fields.Position); }
            set { _bitmap.SetBit(Fields.Position, value); }
        }

        public bool HasBuyer
        {
            get { return _bitmap.GetBit(Fields.Buyer); }
            set { _bitmap.SetBit(Fields.Buyer, value); }
        }

        public bool HasSeller
        {
            get { return _bitmap.GetBit(Fields.Seller); }
            set { _bitmap.SetBit(Fields.Seller, value); }
        }

        public bool HasUInt0
        {
            get { return _bitmap.GetBit(Fields.UInt0); }
            set { _bitmap.SetBit(Fields.UInt0, value); }
        }

        public bool HasUInt1
        {
            get { return _bitmap.GetBit(Fields.UInt1); }
            set { _bitmap.SetBit(Fields.UInt1, value); }
        }

        /// <summary>
        /// Checks the request id, type and each presence flag through its property, then the
        /// entries position by position with MdEntry.Equals, returning false at the first mismatch.
        /// HasPrice is compared as the combined flag, so an absolute price on one side and a
        /// relative price on the other still match. other must not be null.
        /// </summary>
        public bool Equals(MdUpdate other)
        {
            if (ReqId != other.ReqId)
            {
                return false;
            }

            if (Type != other.Type)
            {
                return false;
            }

            if (HasPrice != other.HasPrice)
            {
                return false;
            }

            if (HasQuantity != other.HasQuantity)
            {
                return false;
            }

            if (HasUpdateAction != other.HasUpdateAction)
            {
                return false;
            }

            if (HasPosition != other.HasPosition)
            {
                return false;
            }

            if (HasBuyer != other.HasBuyer)
            {
                return false;
            }

            if (HasSeller != other.HasSeller)
            {
                return false;
            }

            if (HasUInt0 != other.HasUInt0)
            {
                return false;
            }

            if (HasUInt1 != other.HasUInt1)
            {
                return false;
            }

            // Checking the counts first keeps the index loop below from reading past the end of
            // the other list.
            if (_entries.Count != other.Entries.Count)
            {
                return false;
            }

            var numEntries = _entries.Count;
            for (int i = 0; i < numEntries; i++)
            {
                MdEntry a = Entries[i];
                MdEntry b = other.Entries[i];
                if (!a.Equals(b))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object other)
        {
            // Null or any object that is not an MdUpdate compares unequal.
            var o = other as MdUpdate;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Renders e.g. MdUpdate - ReqId:7 Type:Bid Entries(2): [e1, e2]. The entry count uses the
        /// N0 format, so 1234 entries print with the current culture's group separator, such as
        /// 1,234. The initial capacity of 32 plus 8 per entry (48 for two entries) is only a
        /// starting size, and the builder grows as needed.
        /// </summary>
        public override string ToString()
        {
            var numEntries = _entries.Count;
            var sb = new System.Text.StringBuilder(32 + numEntries * 8);
            sb.Append("MdUpdate - ReqId:");
            sb.Append(_reqId);
            sb.Append(" Type:");
            sb.Append(_type);
            sb.Append(" Entries(");
            sb.Append(_entries.Count.ToString("N0"));
            sb.Append("): [");
            for (int i = 0; i < numEntries; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                var entry = _entries[i];
                // Each entry appends itself to the same builder; if its text begins with a space,
                // that space is removed so items read [x, y] rather than [ x,  y].
                int previousLength = sb.Length;
                entry.ToString(sb);
                if (sb.Length > previousLength && sb[previousLength] == ' ')
                {
                    sb.Remove(previousLength, 1);
                }

            }
            sb.Append("]");
            return sb.ToString();
        }
    }
}
