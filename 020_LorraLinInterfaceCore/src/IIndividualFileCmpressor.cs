using System;
using System.Collections.Generic;
using System.Threading;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Compresses each file on its own, in the background; the callback gets the state passed in.
    /// </summary>
    internal interface IIndividualFileCmpressor
    {
        /// <summary>
        /// The directory the files' relative paths start from.
        /// </summary>
        string BasePath { get; set; }

        /// <summary>
        /// Where the compressed files go; null: beside each file.
        /// </summary>
        string TargetPath { get; set; }

        ThreadPriority ThreadPriority { get; set; }

        IAsyncResult BeginCompress(AsyncCallback callback, ICollection<string> files, object state);
    }
}
