/*
 * Combines stack traces of the tracked threads with traces of other managed threads, which it
 * reads by attaching ClrMD to the current process. Tracked threads are indexed by managed id, and
 * their traces are taken from ThreadTracker first. Each runtime thread whose id is not in that
 * index gets a synthetic ThreadInfo and a numbered frame listing appended to the same result list.
 * GetExtraInfoText turns a ClrThread's state flags into a short text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Diagnostics.Runtime;

namespace LorraLin.Common.Utils {
	public static class ThreadTracker_MicrosoftDiag {

		public static IList<ThreadTracker.StackTraceInfo> GetAllThreadsStackTraces() {
			var trackedThreadInfos = ThreadTracker.ThreadInfos;
			// Later entries with a duplicate managed id overwrite earlier ones, so lookups see the
			// last one.
			var threadId_to_trackedThreadInfo = new Dictionary<int, ThreadTracker.ThreadInfo>();
			foreach(var info in trackedThreadInfos) {
				threadId_to_trackedThreadInfo[info.Thread.ManagedThreadId] = info;
			}
			var result = ThreadTracker.GetStackTraces(ThreadTracker.ThreadInfos);
			// Waits up to 5000 ms to attach; the using block disposes the target afterwards.
			using(DataTarget target = DataTarget.AttachToProcess(
					System.Diagnostics.Process.GetCurrentProcess().Id, 5000, AttachFlag.Passive)) {
				// Reads only the first CLR version found, and First() throws if there is none.
				foreach(ClrThread thread in target.ClrVersions.First().CreateRuntime().Threads) {
					ThreadTracker.ThreadInfo info;
					if (!threadId_to_trackedThreadInfo.TryGetValue(thread.ManagedThreadId, out info)) {
						// a CLR-only thread (not one of the tracked threads)
						var frames = thread.StackTrace;
						// Skips threads with no frames, or with a single frame that has no method.
						if (frames.Count > 0 &&
							!(frames.Count == 1 && frames[0].Method == null)) {
							info = new ThreadTracker.ThreadInfo("CLR Thread/" + thread.ManagedThreadId, thread.ManagedThreadId);
							var sb = new System.Text.StringBuilder(frames.Count * 16); // preallocate a buffer
							for(int i = 0; i < frames.Count; i++) {
								ClrStackFrame frame = frames[i];
								if (i != 0) sb.AppendLine();
								// Numbers frames from 1, one per line, for example "[1] ..." then
								// "[2] ...".
								sb.AppendFormat("[{0}] {1}", (i + 1), frame.DisplayString);
							}
							var stackTraceInfo = new ThreadTracker.StackTraceInfo(info, sb.ToString());
							result.Add(stackTraceInfo);
						}
					}
				}
			}
			return result;
		}

		private static string GetExtraInfoText(Microsoft.Diagnostics.Runtime.ClrThread thread) {
			var sb = new System.Text.StringBuilder(16);
			if (thread.IsAborted) sb.Append("aborted ");
			if (thread.IsAbortRequested) sb.Append("abort req ");
			if (thread.IsAlive) sb.Append("alive ");
			if (thread.IsBackground) sb.Append("backg ");
			if (thread.IsCoInitialized) sb.Append("coInit ");
			if (thread.IsDebuggerHelper) sb.Append("dbgHlp ");
			if (thread.IsDebugSuspended) sb.Append("dbgSus ");
			if (thread.IsFinalizer) sb.Append("fin ");
			if (thread.IsGC) sb.Append("gc ");
			if (thread.IsGCSuspendPending) sb.Append("gcSus ");
			if (thread.IsShutdownHelper) sb.Append("shutdown ");
			if (thread.IsMTA) sb.Append("mta ");
			if (thread.IsSTA) sb.Append("sta ");
			if (thread.IsSuspendingEE) sb.Append("susEe ");
			if (thread.IsThreadpoolCompletionPort) sb.Append("tPoolComp ");
			if (thread.IsThreadpoolGate) sb.Append("tPoolGate ");
			if (thread.IsThreadpoolTimer) sb.Append("tPoolTimer ");
			if (thread.IsThreadpoolWait) sb.Append("tPoolWait ");
			if (thread.IsThreadpoolWorker) sb.Append("tPoolWorker ");
			if (thread.IsUnstarted) sb.Append("unstarted ");
			if (thread.IsUserSuspended) sb.Append("userSusp ");
			// Each flag leaves a trailing space, and null (not an empty string) means no flag was
			// set.
			return (sb.Length != 0 ? sb.ToString() : null);
		}
	}
}
