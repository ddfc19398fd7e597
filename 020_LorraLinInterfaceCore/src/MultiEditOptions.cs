using System;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// How a control takes part in editing several robot orders at once (combined with |).
	/// </summary>
	[Flags]
	public enum MultiEditOptions
	{
		None = 0,
		UseTextBox = 1,
		UseCheckBox = 2,
		NumericData = 4,
		LabelData = 8,
		IgnoreOnEmpty = 16,
		DisableMultiEdit = 32
	}
}
