/*
 * Describes an item with descriptions and a value of reference type T. A sender can apply a T to
 * it or turn its highlight on or off.
 */
namespace LorraLin.Interface.Core
{
	public interface IGroupable<T> where T : class
	{
		string Description { get; }
		string ItemsDescription { get; }
		string GroupableDescription { get; }
		T Value { get; }
		void Apply(object sender, T obj);
		void Highlight(object sender, bool active);
	}
}
