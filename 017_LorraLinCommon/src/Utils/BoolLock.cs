using System;
using System.Threading;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// A flag set while at least one CreateLock guard is undisposed, e.g. so event handlers can
	/// tell that a change came from the code itself. Guards nest.
	/// </summary>
	public class BoolLock
	{
		private int _count;

		public bool Locked
		{
			get { return _count > 0; }
		}

		public IDisposable CreateLock()
		{
			Interlocked.Increment(ref _count);
			return Guardian.Guard(() => Interlocked.Decrement(ref _count));
		}
	}
}
