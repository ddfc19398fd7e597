namespace LorraLin.Common.Interfaces
{
	/// <summary>
	/// A property an IAction may have (IAction.HasProp); instances are compared by reference.
	/// </summary>
	public interface IActionProp
	{
	}
}
