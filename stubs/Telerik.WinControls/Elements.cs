// Stand-in for the element tree of Telerik UI for WinForms (Telerik.WinControls: RadElement, VisualElement,
// RadItem, RootRadElement, RadThemeManager), written from part 020's callers. Each Rad control holds a
// RootRadElement whose children are the elements the designer code reaches with GetChildAt(i) and casts;
// their properties are held so that the designer code runs, and the stand-in controls do not paint them.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
	public class RadElementCollection : Collection<RadElement>
	{
		private readonly RadElement _owner;

		internal RadElementCollection(RadElement owner)
		{
			_owner = owner;
		}

		protected override void InsertItem(int index, RadElement item)
		{
			item.Parent = _owner;
			base.InsertItem(index, item);
		}
	}

	public class RadElement
	{
		public RadElement()
		{
			Children = new RadElementCollection(this);
			CreateChildElements();
		}

		public RadElementCollection Children { get; }
		public RadElement Parent { get; internal set; }

		public RadElement GetChildAt(int index)
		{
			return Children[index];
		}

		public Size MinSize { get; set; }
		public Size MaxSize { get; set; }
		public Padding Margin { get; set; }
		public Padding Padding { get; set; }
		public bool AutoSize { get; set; }
		public RadAutoSizeMode AutoSizeMode { get; set; }
		public bool StretchHorizontally { get; set; }
		public bool NotifyParentOnMouseInput { get; set; }
		public bool ShouldHandleMouseInput { get; set; }
		public bool CanFocus { get; set; }
		public ContentAlignment Alignment { get; set; }

		protected virtual Type ThemeEffectiveType
		{
			get { return GetType(); }
		}

		/// <summary>Called once by the constructor: derived elements add their children here.</summary>
		protected virtual void CreateChildElements()
		{
		}
	}

	public class VisualElement : RadElement
	{
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Font Font { get; set; }
	}

	public class RadItem : VisualElement
	{
		public string Text { get; set; }
		public Color FocusBorderColor { get; set; }
		public Color BorderHighlightColor { get; set; }
		public int BorderHighlightThickness { get; set; }
		public Color RippleAnimationColor { get; set; }
		public ClickMode ClickMode { get; set; }
	}

	public class RootRadElement : RadItem
	{
		public Rectangle ControlBounds { get; set; }
		public Size ControlDefaultSize { get; set; }
		public float CustomFontSize { get; set; }
	}

	/// <summary>Stand-in for the theme manager component: themes are not applied here.</summary>
	public class RadThemeManager : Component
	{
	}
}

namespace Telerik.WinControls.Themes
{
	/// <summary>Stand-in for the Windows 11 theme component: creating it changes nothing here.</summary>
	public class Windows11Theme : Component
	{
	}
}
