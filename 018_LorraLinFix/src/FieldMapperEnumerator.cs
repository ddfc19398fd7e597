/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace LorraLin.Fix
{
	public class FieldMapperEnumerator
	{
		public FieldMapperEnumerator()
		{
		}
	}
}
