using System;

namespace LorraLin.Common
{
    /// <summary>
    /// Behaves like a nullable Int (using int.MinValue as null, instead of just inner int.
    /// </summary>
    public struct Int_MinValueNull : INullable<Int32>
    {
        /// <summary>
        /// Int32.MinValue is the empty marker, so a real value of Int32.MinValue cannot be stored
        /// and reads back as having no value.
        /// </summary>
        private static readonly Int_MinValueNull Null = new Int_MinValueNull(Int32.MinValue);

        private Int32 _value;

        public Int_MinValueNull(Int32 value) { this._value = value; }

        /// <summary>
        /// Value returns the raw field even when HasValue is false, so callers must check HasValue
        /// before trusting it.
        /// </summary>
        public bool HasValue { get { return this._value != Int32.MinValue; } }

        public Int32 Value { get { return _value; } set { _value = value; } }

        public static implicit operator Int_MinValueNull(Int32 value) { return new Int_MinValueNull(value); }

        public static implicit operator Int32(Int_MinValueNull value) { return value.Value; }

        public override string ToString() { return _value.ToString(); }
    }
}
