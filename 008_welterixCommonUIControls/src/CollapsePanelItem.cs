/*
 * Holds one section of a CollapsePanel: its child and options controls, header title and collapsed
 * flag, plus the weight, position and pixel height the panel reads and writes during layout.
 * Setting Collapsed immediately asks the owning panel to refresh this item's appearance.
 */
using System.Windows.Forms;

namespace welterix.Common.UI.Controls
{
	public class CollapsePanelItem
	{
		private Control _childControl;
        private Control _optionsControl;
		private Label _titleLabel;
		private string _title;
		private bool _collapsed;
		private CollapsePanel _parent;
		/// <summary>
		/// Assigned by CollapsePanel.AddItem.
		/// </summary>
		internal System.Windows.Forms.Button CollapseButton;

		public CollapsePanelItem( Control control, string title, bool startCollapsed )
            : this( control, null, title, startCollapsed )
		{
		}

        /// <summary>
        /// Share of the panel's free height relative to the other expanded items.
        /// </summary>
        private double _heightWeight = 1.0;
        private int _top = 0;
        private int _height = 10;
        /// <summary>
        /// Minimum total height, header included, that the panel tries to keep for an expanded
        /// item.
        /// </summary>
        private int _minhHeight = 40;

        public CollapsePanelItem( Control control, Control optionsControl, string title, bool startCollapsed )
        {
            _childControl = control;
            _optionsControl = optionsControl;
            _title = title;
            _collapsed = startCollapsed;
        }

		public CollapsePanel Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public Control ChildControl
		{
			get { return _childControl; }
			set { _childControl = value; }
		}

        public Control OptionsControl
        {
            get { return _optionsControl; }
            set { _optionsControl = value; }
        }

		public Label TitleLabel
		{
			get { return _titleLabel; }
			set { _titleLabel = value; }
		}

		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		public bool Collapsed
		{
			get { return _collapsed; }
			// Parent must already be assigned, as AddItem does before the item is used.
			set { _collapsed = value; _parent.UpdateItemAppearance( this ); }
		}

		public double HeightWeight
		{
			get { return _heightWeight; }
			set { _heightWeight = value; }
		}

		public int Top
		{
			get { return _top; }
			set { _top = value; }
		}

		public int Height
		{
			get { return _height; }
			// Written by CollapsePanel.UpdateSizes; header height included.
			set { _height = value; }
		}

		public int MinhHeight
		{
			get { return _minhHeight; }
			set { _minhHeight = value; }
		}

		public override string ToString()
		{
			return _title + ( _collapsed ? " Collapsed" : "" ) + " Height: " + _height.ToString() + " HeightWeight: " + _heightWeight.ToString();
		}
	}
}
