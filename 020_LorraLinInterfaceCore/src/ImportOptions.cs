using System;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// How IOrderForm.ImportVirtualOrder takes a robot order into a ticket: with EditedFields, only
	/// the fields the user may edit are taken (a copy or a replace); without it, every field.
	/// </summary>
	[Flags]
	public enum ImportOptions
	{
		EditedFields = 1
	}
}
