using System;
using System.Text;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using ThreadState = System.Threading.ThreadState;

namespace WELTERIX.Common.Util
{
	/// <summary>
	/// Represents a thread that can be stack traced.
	/// The thread is held by reference and it cannot be changed.
	/// </summary>
	public class ThreadInfo
	{
		Thread thread = null;
		string name = String.Empty, traceName = String.Empty;
		int nativeThreadId = -1;
		string stackTrace = String.Empty;

		ThreadState? beforeState = null, afterSuspendState = null, afterState = null;
		private ThreadedLogManager _log;

		public ThreadInfo(Thread thread, string name, ThreadedLogManager log)
		{
			this.thread = thread;
			this.name = name;
			this.TraceName = name;
			this.nativeThreadId = AppDomain.GetCurrentThreadId();
			this._log = log;
		}

		/// <summary>
		/// Gets the state of the thread after the stack trace has been taken. This is only set after <see cref="UpdateStackTrace()"/> is called.
		/// </summary>
		public ThreadState? AfterState
		{
            [DebuggerStepThrough]
            get { return this.afterState; }
		}

		/// <summary>
		/// Gets the state of the thread after it has been suspended in the stack tracing process (see <see cref="UpdateStackTrace()"/>).
		/// This is only set after  <see cref="UpdateStackTrace()"/> is called.
		/// </summary>
		public ThreadState? AfterSuspendState
		{
            [DebuggerStepThrough]
            get { return this.afterSuspendState; }
		}

		/// <summary>
		/// Gets the state of the thread before any stack tracing is attempted (see <see cref="UpdateStackTrace()"/>).
		/// This is only set after  <see cref="UpdateStackTrace()"/> is called.
		/// </summary>
		public ThreadState? BeforeState
		{
            [DebuggerStepThrough]
            get { return this.beforeState; }
		}

		/// <summary>
		/// Gets the combined ManagedThreadId and trace name as a human-readable name for debug.
		/// </summary>
		public string DisplayName
		{
            [DebuggerStepThrough]
            get { return (thread.ManagedThreadId).ToString() + " - " + this.traceName; }
		}

		/// <summary>
		/// Gets the automatically generated thread id for the platform-independent managed thread.
		/// </summary>
		public int ManagedThreadId
		{
            [DebuggerStepThrough]
            get { return this.thread.ManagedThreadId; }
		}

		/// <summary>
		/// Gets or sets the thread name. It is the low-level name, see <see cref="TraceName" /> for the stack trace name.
		/// </summary>
		public string Name
		{
            [DebuggerStepThrough]
            get { return this.name; }
			
			set { this.name = value; }
		}

		/// <summary>
		/// Gets the native thread id recorded when this instance was created.
		/// </summary>
		public int NativeThreadId
		{
            [DebuggerStepThrough]
            get { return this.nativeThreadId; }
		}

		/// <summary>
		/// Gets the most recent stack trace for the thread.
		/// </summary>
		public string StackTrace
		{
            [DebuggerStepThrough]
            get { return this.stackTrace; }
		}

		/// <summary>
		/// Gets the managed thread referenced by this instance.
		/// </summary>
		public Thread Thread
		{
            [DebuggerStepThrough]
            get { return this.thread; }
		}

		/// <summary>
		/// Gets the trace name of the thread as it appeared in the stack trace itself.
		/// Using <see cref="UpdateStackTrace()"/> sets this value at the same time as the <see cref="StackTrace"/> itself.
		/// </summary>
		public string TraceName
		{
            [DebuggerStepThrough]
            get { return this.traceName; }
			private set
			{
				if (value != null)
					this.traceName = value;
			}
		}

		public ThreadedLogManager Log
		{
			get { return this._log; }
            set { this._log = value; }
		}


		/// <summary>
		/// Generates a stack trace of the referenced thread.
		/// </summary>
		/// <returns>Returns <c>true</c> if the stack trace operation was conducted without error; otherwise <c>false</c>.</returns>
		public bool UpdateStackTrace()
		{
			try
			{
				// Suspension is tried only for another thread whose state equals one of these
				// exact values; any other combination, such as one with Suspended or Stopped set,
				// is traced without suspending. Running is zero, so Background alone means a
				// running background thread.
				bool suspend
					= (thread != Thread.CurrentThread
					&& (thread.ThreadState == ThreadState.Running // This state can indicate a true running process (i.e. this should stop to allow trace) or uninitialized or anything else.
						|| thread.ThreadState == ThreadState.WaitSleepJoin // This state may indicate a sleeping message pump (e.g. waiting for data).
						|| thread.ThreadState == ThreadState.Background
						|| thread.ThreadState == (ThreadState.WaitSleepJoin | ThreadState.Background)
						)
					);

				// Taken before Suspend so it shows the thread as it was found.
				beforeState = thread.ThreadState;

				StackTrace stackTrace = null;

				// Stack tracing cannot be performed on a thread that is not suspended.
				// Ending up with a trace on the current active thread is pointless anyway.
				if (suspend)
				{
					try
					{
						// Log must be set, since every failure in this method is reported through
						// it.
						thread.Suspend();

						// Polls every 10 ms, at most ten times (100 ms), for the suspend request
						// to take effect; after that it carries on, and the state recorded below
						// may still show SuspendRequested.
						int timeout = 0;
						while (thread.ThreadState == ThreadState.SuspendRequested || thread.ThreadState == (ThreadState.SuspendRequested | ThreadState.Background))
						{
							Thread.Sleep(10);
							timeout += 10;

							if (timeout >= 100)
								break;
						}

						afterSuspendState = thread.ThreadState;
					}
					catch (Exception e)
					{
                        Log.WriteException("Unexpected error while suspending thread " + DisplayName + ".", e);
					}
				}
				else
					afterSuspendState = null;

				try
				{
					// Set along with the capture so TraceName matches the stack taken; a null name
					// leaves the previous TraceName in place.
					this.TraceName = name;
                    
					stackTrace = new StackTrace(thread, true);
				}
				catch (Exception e)
				{
                    Log.WriteException("Unexpected error while stack tracing thread " + DisplayName + ".", e);
				}

				// Resume has its own try, so a suspended thread is still resumed when the trace
				// above failed.
				if (suspend)
				{
					try
					{
						thread.Resume();
					}
					catch (Exception e)
					{
                        Log.WriteException("Unexpected error while resuming thread " + DisplayName + ".", e);
					}
				}

				afterState = thread.ThreadState;

				// Capturing no frames is not an error: the text becomes empty and the method
				// reports success.
				if (stackTrace == null || stackTrace.FrameCount == 0)
				{
					this.stackTrace = String.Empty;

					return true;
				}

				StringBuilder sb = new StringBuilder();

				for (int i = 0; i < stackTrace.FrameCount; i++)
				{
					StackFrame frame = stackTrace.GetFrame(i);

					if (frame == null)
						continue;

					string file = frame.GetFileName();
					int lineNo = frame.GetFileLineNumber();
					System.Reflection.MethodBase methodBase = frame.GetMethod();
					Type t = methodBase.DeclaringType;

					// Frames are numbered from 1, starting with the most recent call.
					sb.AppendFormat("[{0}] {1} at {2}", i + 1, (methodBase != null ? methodBase.ToString() : "-"), (t != null ? t.Name : "-"));

					// File and line information is only available when debug symbols are present.
					if (file != null)
						sb.Append(" at " + frame.GetFileName());

					// Zero means no line number is available.
					if (lineNo != 0)
						sb.Append(":" + lineNo);

					sb.Append(Environment.NewLine);
				}

				this.stackTrace = sb.ToString();
			}
			catch (Exception e)
			{
				Log.WriteException("Unexpected error while stack tracing thread " + DisplayName + ".", e);

				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes the states and text from the last UpdateStackTrace as one verbose entry; before
		/// any update every state shows "-".
		/// </summary>
		public void LogStackTrace()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("Stack trace for Thread ");
			sb.Append(DisplayName);
			sb.Append(Environment.NewLine);

			sb.Append("Before state: ");
            sb.Append(beforeState.HasValue ? beforeState.ToString() : "-");
			sb.Append(Environment.NewLine);

			sb.Append("After suspended state: ");
            sb.Append(afterSuspendState.HasValue ? afterSuspendState.ToString() : "-");
			sb.Append(Environment.NewLine);

			sb.Append("After state: ");
            sb.Append(afterState.HasValue ? afterState.ToString() : "-");
			sb.Append(Environment.NewLine);

			sb.Append((stackTrace != null && stackTrace.Length > 0 ? stackTrace : "-"));
			sb.Append(Environment.NewLine);

			Log.WriteVerbose(sb.ToString());
		}
	}
}
