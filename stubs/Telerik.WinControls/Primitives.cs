// Stand-in for the primitives of Telerik UI for WinForms (Telerik.WinControls.Primitives: BorderPrimitive,
// FillPrimitive, ArrowPrimitive), written from part 020's callers: elements whose colours the designer code
// sets; they are held, not painted.
using System.Drawing;

namespace Telerik.WinControls.Primitives
{
	public class BorderPrimitive : VisualElement
	{
		public BorderDrawModes BorderDrawMode { get; set; }
		public Color ForeColor2 { get; set; }
		public Color ForeColor3 { get; set; }
		public Color ForeColor4 { get; set; }
		public Color InnerColor3 { get; set; }
		public Color InnerColor4 { get; set; }
	}

	public class FillPrimitive : VisualElement
	{
		public Color BackColor2 { get; set; }
		public Color BackColor3 { get; set; }
	}

	public class ArrowPrimitive : VisualElement
	{
	}
}
