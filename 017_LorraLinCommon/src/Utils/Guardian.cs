using System;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Runs an action when the returned object is disposed (at the end of a using block); a
	/// second Dispose does nothing.
	/// </summary>
	public static class Guardian
	{
		public static IDisposable Guard(Action onDispose)
		{
			return new Guard_(onDispose);
		}

		private class Guard_ : IDisposable
		{
			private Action _onDispose;

			public Guard_(Action onDispose)
			{
				_onDispose = onDispose;
			}

			public void Dispose()
			{
				var onDispose = _onDispose;
				_onDispose = null;
				if (onDispose != null)
					onDispose();
			}
		}
	}
}
