using System;
using System.Collections.Generic;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Uses a sorted list to store the services.
    /// </summary>
    public class SortedListRegistry : Registry<SortedList<Type, object>, SortedList<tuple<Type, ObjectArrayWrapper>, object>>
    {
    }

    /// <summary>
    /// Uses a dictionary to store the services.
    /// </summary>
    public class DictionaryRegistry : Registry<Dictionary<Type, object>, Dictionary<tuple<Type, ObjectArrayWrapper>, object>>
    {
    }
}
