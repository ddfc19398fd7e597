using System;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Several IDisposable held as one (e.g. the ticket's own update lock and its active order
	/// form's). Dispose releases them in reverse order of the constructor's arguments.
	/// </summary>
	internal class DisposableSet : IDisposable
	{
		readonly IDisposable[] _items;

		public DisposableSet(params IDisposable[] items)
		{
			_items = items;
		}

		public void Dispose()
		{
			for (int i = _items.Length - 1; i >= 0; i--)
				_items[i].Dispose();
		}
	}
}
