using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Keeps a named list of the application's threads so their stack traces can be printed on
	/// demand (diagnostics menu, unresponsive UI). Nothing is tracked while Active is false.
	/// </summary>
	public static class ThreadTracker
	{
		public class ThreadInfo
		{
			public readonly Thread Thread;
			public readonly string ThreadName;
			public readonly int NativeThreadId;
			/// <summary>
			/// What the thread is blocked on (StartWait), or null.
			/// </summary>
			public string WaitDescription;

			public ThreadInfo(Thread thread, string threadName, int nativeThreadId)
			{
				Thread = thread;
				ThreadName = threadName;
				NativeThreadId = nativeThreadId;
			}

			/// <summary>
			/// A thread known only by id (no managed Thread object).
			/// </summary>
			public ThreadInfo(string threadName, int threadId)
				: this(null, threadName, threadId)
			{
			}
		}

		public class StackTraceInfo
		{
			public readonly ThreadInfo ThreadInfo;
			public readonly string StackTrace;

			public StackTraceInfo(ThreadInfo threadInfo, string stackTrace)
			{
				ThreadInfo = threadInfo;
				StackTrace = stackTrace;
			}
		}

		private static readonly Dictionary<Thread, ThreadInfo> _threads = new Dictionary<Thread, ThreadInfo>();

		public static bool Active { get; set; }

		public static IList<ThreadInfo> ThreadInfos
		{
			get
			{
				lock (_threads)
					return new List<ThreadInfo>(_threads.Values);
			}
		}

		public static void AddCurrentThread(string name)
		{
			AddThread(Thread.CurrentThread, name);
		}

		public static void AddThread(Thread thread, string name)
		{
			if (!Active)
				return;
#pragma warning disable 618 // the OS thread id is only shown in reports
			int nativeId = thread == Thread.CurrentThread ? AppDomain.GetCurrentThreadId() : 0;
#pragma warning restore 618
			lock (_threads)
				_threads[thread] = new ThreadInfo(thread, name, nativeId);
		}

		public static void RemoveCurrentThread()
		{
			RemoveThread(Thread.CurrentThread);
		}

		public static void RemoveThread(Thread thread)
		{
			lock (_threads)
				_threads.Remove(thread);
		}

		/// <summary>
		/// Tracks the current thread under name until the result is disposed; then the thread's
		/// previous entry (if any) is put back.
		/// </summary>
		public static IDisposable AddCurrentThreadGuardian(string name)
		{
			var thread = Thread.CurrentThread;
			ThreadInfo previous;
			lock (_threads)
				_threads.TryGetValue(thread, out previous);
			AddThread(thread, name);
			return Guardian.Guard(() =>
			{
				lock (_threads)
				{
					if (previous != null)
						_threads[thread] = previous;
					else
						_threads.Remove(thread);
				}
			});
		}

		/// <summary>
		/// Marks the current thread as blocked on description until EndWait.
		/// </summary>
		public static void StartWait(string description)
		{
			SetWaitDescription(description);
		}

		public static void EndWait()
		{
			SetWaitDescription(null);
		}

		public static IDisposable StartWaitGuardian(string description)
		{
			StartWait(description);
			return Guardian.Guard(EndWait);
		}

		private static void SetWaitDescription(string description)
		{
			lock (_threads)
			{
				ThreadInfo info;
				if (_threads.TryGetValue(Thread.CurrentThread, out info))
					info.WaitDescription = description;
			}
		}

		public static IList<StackTraceInfo> GetAllMonitoredStackTraces()
		{
			return GetStackTraces(ThreadInfos);
		}

		public static IList<StackTraceInfo> GetStackTraces(IEnumerable<ThreadInfo> threadInfos)
		{
			var result = new List<StackTraceInfo>();
			foreach (var info in threadInfos)
			{
				string trace = info.Thread != null ? GetStackTraceString(info.Thread) : null;
				if (info.WaitDescription != null)
					trace = "[waiting: " + info.WaitDescription + "] " + trace;
				result.Add(new StackTraceInfo(info, trace));
			}
			return result;
		}

		/// <summary>
		/// One block per thread: "[name]: trace", separated by blank lines.
		/// </summary>
		public static string GetStackTraces(IList<StackTraceInfo> stackTraces)
		{
			var sb = new StringBuilder();
			foreach (var info in stackTraces)
			{
				if (sb.Length != 0)
					sb.Append(Environment.NewLine + Environment.NewLine);
				sb.AppendFormat("[{0}]: {1}", info.ThreadInfo.ThreadName, info.StackTrace);
			}
			return sb.ToString();
		}

		public static string GetCurThreadStackTraceString()
		{
			return new StackTrace(1, true).ToString();
		}

		/// <summary>
		/// Another thread is suspended while its stack is read; where that fails, the text says why.
		/// </summary>
		public static string GetStackTraceString(Thread thread)
		{
			if (thread == Thread.CurrentThread)
				return GetCurThreadStackTraceString();
			try
			{
				StackTrace stackTrace;
#pragma warning disable 618 // no other way to read another thread's stack in this runtime
				thread.Suspend();
				try
				{
					stackTrace = new StackTrace(thread, true);
				}
				finally
				{
					thread.Resume();
				}
#pragma warning restore 618
				if (stackTrace.FrameCount == 0)
					return "Unable to retrieve StackTrace: Empty FrameCount.";
				return stackTrace.ToString();
			}
			catch (Exception ex)
			{
				return "Unable to retrieve StackTrace: " + ex.Message;
			}
		}
	}
}
