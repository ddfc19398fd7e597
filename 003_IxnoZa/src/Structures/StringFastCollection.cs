using System;
using System.Collections;
using System.Collections.Specialized;
namespace IxnoZa.Structures
{
    /// / <summary> It is a collection of strings.</summary>
    public class StringFastCollection : ICollection
    {
        private Hashtable stringDictionary = new Hashtable();

        /// / <summary>
        /// <para>
        /// Number of strings in this collection.</para>
        /// </summary>
        public int Count
        {
            get { return stringDictionary.Keys.Count; }
        }

        /// <summary>
        /// Copy elements of Hashtable to Array, starting at particular Array index.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public virtual void CopyTo(System.Array array, int arrayIndex)
        {
            stringDictionary.Keys.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets if the access to Hashtable is synchronized (thread-safe).
        /// </summary>
        public virtual bool IsSynchronized
        {
            get { return stringDictionary.Keys.IsSynchronized; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize the access to the Hashtable.
        /// </summary>
        public virtual object SyncRoot
        {
            get { return stringDictionary.Keys.SyncRoot; }
        }



        /// / <summary>
        /// <para>
        /// Returns an IEnumerator used to navigate through the Hashtable.</para>
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            return stringDictionary.Keys.GetEnumerator();
        }


        /// / <summary>
        /// <para>
        /// Adds a string in this collection.</para>
        /// </summary>
        public void Add(string value)
        {
            // Duplicates are ignored instead of throwing, which Hashtable.Add would do; a
            // null value throws.
            if (!stringDictionary.ContainsKey(value)) stringDictionary.Add(value, null);
        }

        /// / <summary>
        /// <para>
        /// Remove a string from this collection.</para>
        /// </summary>
        public void Remove(string value)
        {
            // Removing a string that is absent does nothing.
            if (stringDictionary.ContainsKey(value)) stringDictionary.Remove(value);
        }

        /// / <summary>
        /// <para>
        /// Checks if a value belongs to this collection.</para>
        /// </summary>
        public bool Contains(string value)
        {
            return stringDictionary.ContainsKey(value);
        }

        /// / <summary>
        /// <para>
        /// Clears this collection.</para>
        /// </summary>
        public void Clear()
        {
            stringDictionary.Clear();
        }
    }
}
