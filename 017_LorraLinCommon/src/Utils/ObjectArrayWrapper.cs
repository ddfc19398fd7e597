/*
 * Wraps an object array so that two wrappers are equal, hash alike and sort by their elements
 * rather than by array identity; Registry uses it inside its keyed-dictionary key.
 */
using System;
using System.Collections.Generic;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Gives an object array value semantics (element-wise equality, hash and order), so a list of
    /// keys can be part of a dictionary key.
    /// </summary>
    public class ObjectArrayWrapper : IComparable, IComparable<ObjectArrayWrapper>
    {
        public readonly object[] Array;

        public ObjectArrayWrapper(object[] array)
        {
            // A null array becomes an empty one, so the other members never see null, and a null
            // array equals an empty one.
            Array = array ?? new object[0];
        }

        public override bool Equals(object obj)
        {
            var other = obj as ObjectArrayWrapper;
            // Lengths must match first; elements are then compared with the static object.Equals,
            // which counts two nulls as equal.
            if (other == null || other.Array.Length != Array.Length)
                return false;
            for (int i = 0; i < Array.Length; i++)
                if (!Equals(Array[i], other.Array[i]))
                    return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            // The hash depends on order: for elements 1 and 2 it is 0*31+1=1, then 1*31+2=33.
            foreach (var item in Array)
                hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
            return hash;
        }

        public int CompareTo(ObjectArrayWrapper other)
        {
            // Any wrapper sorts after null; otherwise ArrayUtils.CompareList decides.
            return other == null ? 1 : ArrayUtils.CompareList(Array, other.Array);
        }

        int IComparable.CompareTo(object obj)
        {
            // A non-wrapper argument makes the cast throw InvalidCastException; a null argument
            // casts to null and gives 1.
            return CompareTo((ObjectArrayWrapper)obj);
        }
    }
}
