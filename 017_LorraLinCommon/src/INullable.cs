/*
 * Optional-value contract: HasValue reports presence, and Value is both readable and writable.
 */
namespace LorraLin.Common
{
	public interface INullable<T>
	{
		bool HasValue { get; }
		T Value { get; set; }
	}
}
