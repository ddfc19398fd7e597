using System;
using System.Collections.Generic;
using System.Threading;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Monitor locks taken in a using block. A lock not obtained within the timeout is reported as
	/// an error (with the waiting thread's stack) and then waited for, so a likely deadlock shows in
	/// the log instead of hanging silently. The Internal forms are the same lock, for the library's
	/// own sync roots.
	/// </summary>
	public static class Safe
	{
		public static int DefaultMilisecondsTimeout = 10000;

		public static IDisposable Lock(this object obj)
		{
			return Lock(DefaultMilisecondsTimeout, obj);
		}

		public static IDisposable Lock(int milisecondsTimeout, object obj)
		{
			Enter(obj, milisecondsTimeout);
			return new LockRef(new[] { obj });
		}

		public static IDisposable LockInternal(this object obj)
		{
			return Lock(DefaultMilisecondsTimeout, obj);
		}

		public static IDisposable LockInternal(int milisecondsTimeout, object obj)
		{
			return Lock(milisecondsTimeout, obj);
		}

		/// <summary>
		/// Takes the locks in the given order; released in reverse order.
		/// </summary>
		public static IDisposable LockMulti(params object[] objs)
		{
			var locked = new List<object>(objs.Length);
			try
			{
				foreach (var obj in objs)
				{
					Enter(obj, DefaultMilisecondsTimeout);
					locked.Add(obj);
				}
			}
			catch
			{
				new LockRef(locked.ToArray()).Dispose();
				throw;
			}
			return new LockRef(locked.ToArray());
		}

		public static IDisposable LockMultiInternal(params object[] objs)
		{
			return LockMulti(objs);
		}

		/// <summary>
		/// Whether the current thread holds obj's lock; always true outside debug builds.
		/// </summary>
		public static bool IsNotLockedOrNotDebug(this object obj)
		{
#if DEBUG
			return Monitor.IsEntered(obj);
#else
			return true;
#endif
		}

		public static object BuildNamedMutex(string name)
		{
			return new NamedMutex(name);
		}

		private static void Enter(object obj, int milisecondsTimeout)
		{
			if (Monitor.TryEnter(obj, milisecondsTimeout))
				return;
			CommonLogger.Logger.Error("Lock on '{0}' not obtained in {1} ms, still waiting. Stack trace: {2}",
				obj, milisecondsTimeout, ThreadTracker.GetCurThreadStackTraceString());
			Monitor.Enter(obj);
		}

		private class LockRef : IDisposable
		{
			private object[] _objs;

			public LockRef(object[] objs)
			{
				_objs = objs;
			}

			public void Dispose()
			{
				var objs = _objs;
				_objs = null;
				if (objs == null)
					return;
				for (int i = objs.Length - 1; i >= 0; i--)
					Monitor.Exit(objs[i]);
			}
		}
	}
}
