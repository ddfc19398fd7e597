using System;
using System.Threading;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// IAsyncResult of an operation that finished at once (a synchronous or suppressed send).
	/// </summary>
	public class AsyncResultBase : IAsyncResult
	{
		public AsyncResultBase() : this(null) { }

		public AsyncResultBase(object asyncState)
		{
			AsyncState = asyncState;
		}

		public object AsyncState { get; }
		public bool IsCompleted => true;
		public bool CompletedSynchronously => true;
		public WaitHandle AsyncWaitHandle => new ManualResetEvent(true);
	}
}
