/*
 * Keeps dictionaries that map each key to a list or inner dictionary, creating the container on
 * first use and dropping a list once it empties. The add methods return whether the key was
 * already present, not whether anything was added.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxnoZa.Util
{
    public static class Collection
    {
        public static bool TryAdd<TKey, TList>(Dictionary<TKey, TList> dictionary, TKey key, object obj)
            where TList : IList, new()
        {
            bool existed = true;
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, new TList());
                existed = false;
            }

            // Duplicates are allowed, so adding the same object twice stores it twice.
            dictionary[key].Add(obj);

            // The first add for a key returns false and later adds return true.
            return existed;
        }

        public static bool TryAdd<TKey, TList>(Dictionary<TKey, TList> dictionary, TKey key, TList list) where TList : IList, new()
        {
            bool existed = true;
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, new TList());
                existed = false;
            }

            // Items are appended to any existing list, never replacing it.
            foreach (object obj in list)
            {
                dictionary[key].Add(obj);
            }

            return existed;
        }

        public static bool TryAddAndGet<TKey, TDict>(Dictionary<TKey, TDict> outterDict, TKey key, out TDict innerDict)
            where TDict : IDictionary, new()
        {
            bool existed = true;
            if (!outterDict.ContainsKey(key))
            {
                outterDict.Add(key, new TDict());
                existed = false;
            }

            // The stored instance is handed out, so the caller's edits go straight into the outer
            // dictionary.
            innerDict = outterDict[key];

            return existed;
        }

        public static void TryRemove<TKey, TList>(Dictionary<TKey, TList> dictionary, TKey key, object obj)
            where TList : IList, new()
        {
            if (!dictionary.ContainsKey(key))
            {
                return;
            }

            if (dictionary[key].Contains(obj))
            {
                // IList.Remove drops only the first matching occurrence.
                dictionary[key].Remove(obj);
            }

            // Removing the emptied key makes TryExists report false afterwards.
            if (dictionary[key].Count == 0)
            {
                dictionary.Remove(key);
            }
        }

        public static bool TryExists<TKey, TList>(Dictionary<TKey, TList> dictionary, TKey key, object obj) where TList : IList, new()
        {
            if (!dictionary.ContainsKey(key))
            {
                return false;
            }

            return dictionary[key].Contains(obj);
        }
    }
}
