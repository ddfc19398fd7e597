using System;

namespace LorraLin.Common.Interfaces
{
	/// <summary>
	/// Marks a property that exposes an IAction offered to the user (a menu item or button).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class UIActionAttribute : Attribute
	{
	}
}
