using System.Drawing;

namespace LorraLin.Common.Interfaces
{
	/// <summary>
	/// An object that gives its own display name for a context (e.g. short or full form).
	/// </summary>
	public interface INameProvider
	{
		string GetName(object context);
	}

	/// <summary>
	/// An object that gives its own icon; the sizes are preferences.
	/// </summary>
	public interface IIconProvider
	{
		Image GetIcon(int preferedWidth, int preferedHeight);
	}

	/// <summary>
	/// Marks an object that schedules work of its own (e.g. reconnections).
	/// </summary>
	public interface ISchedulable
	{
	}
}
