using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Windows kept in step: a value chosen in one is applied to all of them.
	/// </summary>
	public interface IWindowGroup<T> where T : class
	{
		ICollection<IGroupableWindow<T>> Members { get; }

		void Apply(object sender, T value);
	}
}
