// Stand-in for the list, label, toggle and layout elements of Telerik UI for WinForms that part 020 uses
// (Telerik.WinControls.UI: RadListDataItem, RadCheckedListDataItem, RadListVisualItem, RadLabelElement,
// RadToggleButtonElement, RadCheckBoxElement, StateChangingEventArgs, FadingRingWaitingBarIndicatorElement;
// Telerik.WinControls.Layouts: StackLayoutPanel), written from its callers.
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
	/// <summary>An entry of a drop-down list: its text, a tag and the object it is bound to (none here).</summary>
	public class RadListDataItem
	{
		public string Text { get; set; }
		public object Tag { get; set; }
		public object DataBoundItem { get; set; }
	}

	/// <summary>An entry of a checked drop-down list. Checking it tells the list that holds it.</summary>
	public class RadCheckedListDataItem : RadListDataItem
	{
		private bool _checked;
		internal RadCheckedDropDownList Owner;

		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked == value)
					return;
				_checked = value;
				Owner?.OnItemCheckedChanged(this);
			}
		}
	}

	public class RadCheckedListDataItemEventArgs : EventArgs
	{
		public RadCheckedListDataItemEventArgs(RadCheckedListDataItem item)
		{
			Item = item;
		}

		public RadCheckedListDataItem Item { get; }
	}

	public delegate void RadCheckedListDataItemEventHandler(object sender, RadCheckedListDataItemEventArgs e);

	/// <summary>The element that shows one entry of a list.</summary>
	public class RadListVisualItem : RadItem
	{
		public RadListDataItem Data { get; set; }
		public bool DrawText { get; set; } = true;

		/// <summary>Copies the entry's state into the element.</summary>
		protected virtual void SynchronizeProperties()
		{
			Text = Data?.Text;
		}
	}

	public class RadLabelElement : RadItem
	{
		public ContentAlignment TextAlignment { get; set; }
	}

	public class StateChangingEventArgs : EventArgs
	{
		public StateChangingEventArgs(ToggleState newValue)
		{
			NewValue = newValue;
		}

		public ToggleState NewValue { get; }
	}

	public delegate void StateChangingEventHandler(object sender, StateChangingEventArgs args);

	/// <summary>A two-state element; ToggleStateChanging is raised before the state changes.</summary>
	public class RadToggleButtonElement : RadItem
	{
		private ToggleState _toggleState;

		public event StateChangingEventHandler ToggleStateChanging;

		public ToggleState ToggleState
		{
			get { return _toggleState; }
			set
			{
				if (_toggleState == value)
					return;
				ToggleStateChanging?.Invoke(this, new StateChangingEventArgs(value));
				_toggleState = value;
			}
		}
	}

	public class RadCheckBoxElement : RadToggleButtonElement
	{
	}

	/// <summary>The ring indicator of a waiting bar; the stand-in bar shows a marquee instead.</summary>
	public class FadingRingWaitingBarIndicatorElement : VisualElement
	{
	}
}

namespace Telerik.WinControls.Layouts
{
	/// <summary>Lays its children out in a row or a column.</summary>
	public class StackLayoutPanel : RadElement
	{
		public Orientation Orientation { get; set; }
	}
}
