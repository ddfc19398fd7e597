/*
 * Declares an internal class that has no members or behaviour.
 */
namespace LorraLin.App.Fix
{
	internal class FixLoader
	{
	}
}
