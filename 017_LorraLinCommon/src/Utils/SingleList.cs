namespace LorraLin.Common.Utils
{
	public static class SingleList
	{
		/// <summary>
		/// A list holding item only.
		/// </summary>
		public static System.Collections.Generic.IList<T> Build<T>(T item)
		{
			return new[] { item };
		}
	}
}
