/*
 * Describes a log loader that raises progress, file-start and finish events, can be cancelled,
 * reports its read and total sizes and loaded item count, and attaches to a loading form.
 */
using System;
using LorraLin.Common;
using LorraLin.Common.Utils;

namespace LorraLin.App
{
    public interface ILogLoader
    {
        event Deleg<object, LogLoaderProgressUpdatedArgs> ProgressUpdated;
        event Action<object, int, int> FileStarted;
        event Action<object> Finished;
        
        bool Cancel { set; }
        string LastData { get;}
        long ReadSize { get; }
        long TotalSize { get; }
        int NumLoadedItems { get; } 
        double TimeAcceleration { get; set; }
        TimeSpan SpeedLoadUntil { get; set; }

        void AssignToFrm(FrmLogLoading frm);
    }
}
