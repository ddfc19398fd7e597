using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
	public class WindowGroup<T> : IWindowGroup<T> where T : class
	{
		private List<IGroupableWindow<T>> _members = new List<IGroupableWindow<T>>();

		public ICollection<IGroupableWindow<T>> Members
		{
			get { return _members; }
		}

		/// <summary>
		/// Every member gets the value, the sender too; members skip what they sent themselves.
		/// </summary>
		public void Apply(object sender, T value)
		{
			foreach (IGroupableWindow<T> member in _members.ToArray())
				member.Apply(sender, value);
		}
	}
}
