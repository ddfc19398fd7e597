// Stand-in for the elements of Telerik UI for WinForms' checked drop-down list (Telerik.WinControls.UI:
// RadDropDownListElement, RadCheckedDropDownListElement, StackLayoutElement,
// RadCheckedDropDownListEditableAreaElement, AutoCompleteBoxViewElement, RadDropDownListArrowButtonElement),
// written from part 020's callers. The tree is the one the designer code walks with GetChildAt:
// list element -> [0] BorderPrimitive, [1] FillPrimitive, [2] StackLayoutElement ->
//   [0] editable area -> [0] text box -> [0] AutoCompleteBoxViewElement; [1] arrow button -> [2] ArrowPrimitive.
using System;
using System.Drawing;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
	/// <summary>Border and background colours of a drop-down part; held, not painted.</summary>
	public class BorderedElement : RadItem
	{
		public Color BackColor3 { get; set; }
		public Color BorderColor { get; set; }
		public Color BorderColor2 { get; set; }
		public Color BorderColor3 { get; set; }
		public Color BorderColor4 { get; set; }
		public Color BorderInnerColor3 { get; set; }
		public Color BorderLeftColor { get; set; }
		public Color BorderTopColor { get; set; }
		public Color BorderRightColor { get; set; }
		public Color BorderBottomColor { get; set; }
		public bool EnableFocusBorder { get; set; }
	}

	public class StackLayoutElement : BorderedElement
	{
	}

	public class AutoCompleteBoxViewElement : RadElement
	{
	}

	public class CheckedAutoCompleteListElement : RadElement
	{
		public bool AutoSizeItems { get; set; }
	}

	/// <summary>The text part of the checked drop-down list: raises TextChanged when the list's text changes.</summary>
	public class CheckedAutoCompleteBoxElement : RadItem
	{
		public event EventHandler TextChanged;

		public Size DropDownMinSize { get; set; }
		public CheckedAutoCompleteListElement CheckedAutoCompleteBoxListElement { get; } = new CheckedAutoCompleteListElement();

		protected override void CreateChildElements()
		{
			Children.Add(new AutoCompleteBoxViewElement());
		}

		internal void OnTextChanged(object sender, EventArgs e)
		{
			TextChanged?.Invoke(sender, e);
		}
	}

	public class RadCheckedDropDownListEditableAreaElement : BorderedElement
	{
		public CheckedAutoCompleteBoxElement AutoCompleteTextBox { get; private set; }

		protected override void CreateChildElements()
		{
			AutoCompleteTextBox = new CheckedAutoCompleteBoxElement();
			Children.Add(AutoCompleteTextBox);
		}
	}

	public class RadDropDownListArrowButtonElement : RadItem
	{
		public Size DefaultSize { get; set; }

		protected override void CreateChildElements()
		{
			Children.Add(new FillPrimitive());
			Children.Add(new BorderPrimitive());
			Children.Add(new ArrowPrimitive());
		}
	}

	public class RadDropDownListElement : RadItem
	{
		public RadDropDownStyle DropDownStyle { get; set; }
		public Size DropDownMinSize { get; set; }
	}

	public class RadCheckedDropDownListElement : RadDropDownListElement
	{
		internal RadCheckedDropDownList Owner;

		public RadCheckedDropDownListEditableAreaElement AutoCompleteEditableAreaElement { get; private set; }

		/// <summary>The entry above the items that checks or unchecks them all (shown when ShowCheckAllItems is set).</summary>
		public RadItem CheckAllItem { get; } = new RadItem { Text = "Todos" };

		protected override void CreateChildElements()
		{
			AutoCompleteEditableAreaElement = new RadCheckedDropDownListEditableAreaElement();
			var stack = new StackLayoutElement();
			stack.Children.Add(AutoCompleteEditableAreaElement);
			stack.Children.Add(new RadDropDownListArrowButtonElement());
			Children.Add(new BorderPrimitive());
			Children.Add(new FillPrimitive());
			Children.Add(stack);
		}

		public void ClosePopup()
		{
			Owner?.ClosePopup();
		}
	}
}
