using System;
using System.Collections.Generic;
using System.Threading;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Watches threads that report themselves alive (NotifyCurrentThreadAlive, e.g. once per loop
	/// pass). While Active, a thread silent for longer than Timeout is reported once through
	/// SingleThreadNotResponding (with its stack) and, together with the others silent at that
	/// moment, through AnyThreadsNotResponding. A thread that reports again may be reported again.
	/// </summary>
	public static class DeadlockMonitor
	{
		public class SingleThreadNotRespondingArgs
		{
			public readonly ThreadTracker.ThreadInfo ThreadInfo;
			public readonly string StackTrace;
			public readonly TimeSpan UnresponsiveTime;

			public SingleThreadNotRespondingArgs(ThreadTracker.ThreadInfo threadInfo, string stackTrace, TimeSpan unresponsiveTime)
			{
				ThreadInfo = threadInfo;
				StackTrace = stackTrace;
				UnresponsiveTime = unresponsiveTime;
			}
		}

		public class AnyThreadsNotRespondingArgs
		{
			public readonly IList<ThreadTracker.ThreadInfo> NonRespondingThreads;
			/// <summary>
			/// Seconds the least silent of them has been silent.
			/// </summary>
			public readonly double MinUnresponsiveTime;

			public AnyThreadsNotRespondingArgs(IList<ThreadTracker.ThreadInfo> nonRespondingThreads, double minUnresponsiveTime)
			{
				NonRespondingThreads = nonRespondingThreads;
				MinUnresponsiveTime = minUnresponsiveTime;
			}
		}

		private class AliveData
		{
			public DateTime LastAlive;
			public bool Reported;
		}

		private static readonly Dictionary<Thread, AliveData> _threads = new Dictionary<Thread, AliveData>();
		private static Timer _timer;

		public static TimeSpan Timeout = TimeSpan.FromSeconds(30);

		public static event Deleg<SingleThreadNotRespondingArgs> SingleThreadNotResponding;
		public static event Deleg<AnyThreadsNotRespondingArgs> AnyThreadsNotResponding;

		public static bool Active
		{
			get { lock (_threads) return _timer != null; }
			set
			{
				lock (_threads)
				{
					if (value == (_timer != null))
						return;
					if (value)
					{
						_timer = new Timer(state => Check(), null, 1000, 1000);
					}
					else
					{
						_timer.Dispose();
						_timer = null;
					}
				}
			}
		}

		public static void NotifyCurrentThreadAlive()
		{
			lock (_threads)
			{
				AliveData data;
				if (!_threads.TryGetValue(Thread.CurrentThread, out data))
					_threads[Thread.CurrentThread] = data = new AliveData();
				data.LastAlive = DateTime.UtcNow;
				data.Reported = false;
			}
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
		/// One pass of the watch: reports the threads that went silent since the last pass.
		/// </summary>
		public static void Check()
		{
			var now = DateTime.UtcNow;
			var silent = new List<KeyValuePair<Thread, TimeSpan>>();
			lock (_threads)
			{
				foreach (var kv in _threads)
				{
					var silence = now - kv.Value.LastAlive;
					if (!kv.Value.Reported && silence > Timeout)
					{
						kv.Value.Reported = true;
						silent.Add(new KeyValuePair<Thread, TimeSpan>(kv.Key, silence));
					}
				}
			}
			if (silent.Count == 0)
				return;
			var infos = new List<ThreadTracker.ThreadInfo>(silent.Count);
			double minSeconds = double.MaxValue;
			foreach (var kv in silent)
			{
				var info = new ThreadTracker.ThreadInfo(kv.Key, kv.Key.Name, 0);
				foreach (var tracked in ThreadTracker.ThreadInfos)
					if (tracked.Thread == kv.Key)
						info = tracked;
				infos.Add(info);
				minSeconds = Math.Min(minSeconds, kv.Value.TotalSeconds);
				SingleThreadNotResponding?.Invoke(new SingleThreadNotRespondingArgs(info, ThreadTracker.GetStackTraceString(kv.Key), kv.Value));
			}
			AnyThreadsNotResponding?.Invoke(new AnyThreadsNotRespondingArgs(infos, minSeconds));
		}
	}
}
