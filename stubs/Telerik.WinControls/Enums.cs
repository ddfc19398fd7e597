// Stand-in for the enumerations of Telerik UI for WinForms that part 020 sets (written from its callers):
// RadDropDownStyle, RadAutoSizeMode, ClickMode, BorderDrawModes, RadEasingType (Telerik.WinControls),
// ToggleState (Telerik.WinControls.Enumerations) and SizingMode (Telerik.WinControls.UI).
// Held for the designer code; the stand-in controls do not paint them.
namespace Telerik.WinControls
{
	public enum RadDropDownStyle
	{
		DropDownList
	}

	public enum RadAutoSizeMode
	{
		Auto
	}

	public enum ClickMode
	{
		Press
	}

	public enum BorderDrawModes
	{
		HorizontalOverVertical
	}

	public enum RadEasingType
	{
		InOutBounce
	}
}

namespace Telerik.WinControls.Enumerations
{
	public enum ToggleState
	{
		Off,
		On
	}
}

namespace Telerik.WinControls.UI
{
	public enum SizingMode
	{
		RightBottom
	}
}
