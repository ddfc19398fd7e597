using System;

namespace LorraLin.Common
{
    /// <summary>
    /// Behaves like a nullable double (using double.MinValue as null, instead of just inner double.
    /// </summary>
    public struct Double_MinValueNull : INullable<Double>
    {
        /// <summary>
        /// Double.MinValue is the empty marker; NaN and negative infinity still count as having a
        /// value.
        /// </summary>
        private static readonly Double_MinValueNull Null = new Double_MinValueNull(Double.MinValue);

        private Double _value;

        public Double_MinValueNull(Double value) { this._value = value; }

        /// <summary>
        /// Converting to Double gives Double.MinValue for an empty wrapper rather than throwing.
        /// </summary>
        public bool HasValue { get { return this._value != Double.MinValue; } }

        public Double Value { get { return _value; } set { _value = value; } }

        public static implicit operator Double_MinValueNull(Double value) { return new Double_MinValueNull(value); }

        public static implicit operator Double(Double_MinValueNull value) { return value.Value; }
    }
}
