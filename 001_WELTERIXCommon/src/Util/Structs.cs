/*
 * Provides an array-resizing helper and ConflictArray, a growable collection of integer groups
 * called conflicts, where each group is a row of order ids. ConflictArray keeps all rows in one
 * jagged array and never grows it in place: adding or removing a conflict builds a new outer array
 * with freshly allocated copies of the kept rows, while adding or removing an order replaces only
 * that row. A null outer array means there are no conflicts, and removing the last conflict
 * returns to that state. Lookups scan rows in index order and report the first match.
 */
using System;
using System.Linq;

namespace WELTERIX.Common.Util
{
    public class Structs
    {
        /// <summary>
        /// Builds a new array of the same element type instead of resizing in place; e.g. a
        /// length-5 array resized to 3 keeps elements 0 to 2, and resized to 8 keeps all five, with
        /// the rest at the element type's default value.
        /// </summary>
        public static Array ResizeArray(Array oldArray, int newSize)
        {
            int oldSize = oldArray.Length;
            Type elementType = oldArray.GetType().GetElementType();
            Array newArray = Array.CreateInstance(elementType, newSize);

            int preserveLength = Math.Min(oldSize, newSize);
            // With an empty source or a newSize of 0, nothing is copied and the new array is
            // returned as created.
            if (preserveLength > 0)
                Array.Copy(oldArray, newArray, preserveLength);
            return newArray;
        }
    }

    public class ConflictArray
    {
        /// <summary>
        /// Each row is one conflict; rows need not share a length.
        /// </summary>
        int[][] arrays;
        public int[][] Conflicts { get { return arrays; } set { arrays = value; } }
        /// <summary>
        /// The outer array gets dim1 slots, but each row stays null until it is assigned through
        /// Conflicts.
        /// </summary>
        public ConflictArray(int dim1)
        {
            arrays = new int[dim1][];
        }
        public ConflictArray()
        { 
        }

        /// <summary>
        /// Stores a copy of orders, so later changes to the caller's array do not reach the stored
        /// conflict. The new conflict goes at index arrays.Length; e.g. with two conflicts it
        /// becomes index 2.
        /// </summary>
        public void CreateConflict(params int[] orders)
        {
            if (orders == null)
                throw new ArgumentNullException();
            if (arrays == null)
            {
                arrays = new int[1][];
                arrays[0] = new int[orders.Length];
                Array.Copy(orders, arrays[0], orders.Length);
            }
            else
            {
                // Every existing row is copied into new storage too, so row arrays handed out
                // earlier through Conflicts or GetConflictWithOrderId stop being part of this
                // object.
                int[][] tempArray = new int[arrays.Length + 1][];
                for (int i = 0; i < arrays.Length; i++)
                {
                    tempArray[i] = new int[arrays[i].Length];
                    Array.Copy(arrays[i], tempArray[i], arrays[i].Length);
                }
                tempArray[arrays.Length] = new int[orders.Length];
                Array.Copy(orders, tempArray[arrays.Length], orders.Length);
                arrays = tempArray;
            }
        }

        public void RemoveConflict(int conflictIndex)
        {
            if ((arrays != null) && (conflictIndex < arrays.Length))
            {
                // Removing the only remaining conflict sets arrays to null rather than an empty
                // array; ContainsOrder and ContainsConflict then return false, and the
                // Get...WithOrderId methods throw.
                if (arrays.Length == 1)
                {
                    if (conflictIndex != 0)
                        throw new ArgumentOutOfRangeException();
                    else
                        arrays = null;
                    return;
                }
                int[][] tempArray = new int[arrays.Length - 1][];
                int index = 0;
                for (int i = 0; i < arrays.Length; i++)
                {
                    // index counts only kept rows, so later conflicts shift down by one; e.g.
                    // removing index 1 from [A, B, C] gives [A, C], and C moves to index 1.
                    if (i != conflictIndex)
                    {
                        tempArray[index] = new int[arrays[i].Length];
                        Array.Copy(arrays[i], tempArray[index], arrays[i].Length);
                        index++;
                    }
                }
                arrays = tempArray;
                return;
            }
            throw new ArgumentOutOfRangeException();
        }

        public void AddOrderToConflict(int conflictIndex, int orderId)
        {
            if (arrays == null)
                throw new NullReferenceException();
            if (conflictIndex >= arrays.Length)
                throw new ArgumentOutOfRangeException();
            // Duplicates are checked only inside this conflict; the same order id can still appear
            // in another conflict.
            if(arrays[conflictIndex].Contains(orderId))
                throw new ArgumentException(Properties.Resources.msgOrderIdAlreadyExistsInConflict);
            // The row is replaced by one that is one element longer; e.g. conflict [4, 7] with
            // orderId 9 becomes [4, 7, 9].
            int[] tempArray = new int[arrays[conflictIndex].Length + 1];
            Array.Copy(arrays[conflictIndex], tempArray, arrays[conflictIndex].Length);
            tempArray[arrays[conflictIndex].Length] = orderId;
            arrays[conflictIndex] = tempArray;
        }

        public void RemoveOrderFromConflict(int conflictIndex, int orderId)
        {
            if (arrays == null)
                throw new NullReferenceException();
            if (conflictIndex >= arrays.Length)
                throw new ArgumentOutOfRangeException();
            if (!arrays[conflictIndex].Contains(orderId))
                throw new ArgumentException(Properties.Resources.msgOrderIdAlreadyExistsInConflict);
            // The new row is one element shorter, and elements equal to orderId are skipped; e.g.
            // removing 7 from [4, 7, 9] gives [4, 9].
            int[] tempArray = new int[arrays[conflictIndex].Length - 1];
            int index = 0;
            for (int i = 0; i < arrays[conflictIndex].Length; i++)
            {
                if (arrays[conflictIndex][i] != orderId)
                {
                    tempArray[index] = arrays[conflictIndex][i];
                    index++;
                }
            }
            arrays[conflictIndex] = tempArray;
        }

        /// <summary>
        /// Searches every conflict for the id and returns false when there are no conflicts.
        /// </summary>
        public bool ContainsOrder(int orderId)
        {
            if (arrays == null)
                return false;
            if (arrays.Length == 0)
                return false;
            for (int i = 0; i < arrays.Length; i++)
            {
                for (int j = 0; j < arrays[i].Length; j++)
                    if (arrays[i][j] == orderId)
                        return true;
            }
            return false;
        }

        public int GetOrderIdAt(int conflictIndex, int orderIndex)
        {
            if (conflictIndex >= arrays.Length)
                throw new ArgumentOutOfRangeException("Conflict Index out of range");
            if (orderIndex >= arrays[conflictIndex].Length)
                throw new ArgumentOutOfRangeException("Order Index out of range");

            return arrays[conflictIndex][orderIndex];
        }

        public void SetOrderIdAt(int conflictIndex, int orderIndex, int orderId)
        {
            if (conflictIndex >= arrays.Length)
                throw new ArgumentOutOfRangeException("Conflict Index out of range");
            if (orderIndex >= arrays[conflictIndex].Length)
                throw new ArgumentOutOfRangeException("Order Index out of range");

            arrays[conflictIndex][orderIndex] = orderId;
        }

        /// <summary>
        /// Returns the stored row itself, not a copy, so writing into it changes the conflict. It
        /// returns null when no conflict holds the id, but throws when there are no conflicts at
        /// all.
        /// </summary>
        public int[] GetConflictWithOrderId(int orderId)
        {
            if (arrays == null)
                throw new NullReferenceException("The collection is null");
            if (arrays.Length == 0)
                throw new ApplicationException("No item inside the collection");
            for (int i = 0; i < arrays.Length; i++)
            {
                for (int j = 0; j < arrays[i].Length; j++)
                    if (arrays[i][j] == orderId)
                        return arrays[i];
            }
            return null;
        }

        public int GetConflictIndexWithOrderId(int orderId)
        {
            if (arrays == null)
                throw new NullReferenceException("The collection is null");
            if (arrays.Length == 0)
                throw new ApplicationException("No item inside the collection");
            for (int i = 0; i < arrays.Length; i++)
            {
                for (int j = 0; j < arrays[i].Length; j++)
                    if (arrays[i][j] == orderId)
                        return i;
            }
            // -1 signals that no conflict holds the id.
            return -1;
        }

        /// <summary>
        /// True when any single order in conflict already appears in a stored conflict, so this
        /// tests for overlap rather than an identical row; e.g. with [4, 7] stored, [7, 12] returns
        /// true.
        /// </summary>
        public bool ContainsConflict(int[] conflict)
        {
            if (arrays == null)
                return false;
            if (arrays.Length == 0)
                return false;
            for (int i = 0; i < conflict.Length; i++)
            {
                if (ContainsOrder(conflict[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Limits the search to the single conflict at conflictIndex.
        /// </summary>
        public bool ContainsOrder(int conflictIndex, int orderId)
        {
            if (conflictIndex >= arrays.Length)
                throw new ArgumentOutOfRangeException("Conflict Index out of bounds");
            for (int i = 0; i < arrays[conflictIndex].Length; i++)
            {
                if (arrays[conflictIndex][i] == orderId)
                    return true;
            }
            return false;
        }
    }
}
