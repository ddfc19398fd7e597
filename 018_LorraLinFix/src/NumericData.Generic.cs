/*
 * Stores a typed value of type T on top of the non-generic NumericData base, and exposes it both
 * boxed (ValueObject) and as text (its ToString). Equality compares typed values when the other
 * object shares the same T, and otherwise compares that text against any IData or a plain string.
 */
using System;
using LorraLin.Common;

namespace LorraLin.Fix
{
    public abstract class NumericData<T> : NumericData, IData
    {
        protected T _value;

        public NumericData() { }

        public NumericData(T value)
        {
            this._value = value;
        }

        public virtual T Value
        {
            get
            {
                return _value;
            }
            set
            {
                this._value = value;
            }
        }

        public override object ValueObject
        {
            get
            {
                return this._value;
            }
        }

        public override string OriginalValueString
        {
            get
            {
                return _value.ToString();
            }
        }

        public override bool Equals(object other)
        {
            // With the same T, the result rests on the values alone, and the text comparisons
            // below are never reached.
            if (other is NumericData<T> numericData)
            {
                if (_value.Equals(numericData._value))
                {
                    return true;
                }

                return false;
            }

            // Different generic types can still match here: a NumericData<long> holding 5 equals
            // an int-typed instance holding 5, because both texts are "5".
            string thisOriginalString = this.OriginalValueString;

            if (other is IData d && thisOriginalString == d.OriginalValueString)
            {
                return true;
            }

            if (other is string s && thisOriginalString == s)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode() => base.GetHashCode();

        public override String ToString() => _value.ToString();
    }
}
