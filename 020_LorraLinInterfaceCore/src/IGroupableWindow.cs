/*
 * Extends IGroupable with a settable link to the IWindowGroup of the same T.
 */
namespace LorraLin.Interface.Core
{
	public interface IGroupableWindow<T> : IGroupable<T> where T : class
	{
		IWindowGroup<T> GroupedTo { get; set; }
	}
}
