/*
 * Lays out a vertical stack of items, each a clickable header strip with an optional child control
 * below it, and splits the control's height among expanded items by their relative height weights.
 * AddItem builds a collapse button and title label per item in lists kept index-aligned with
 * _items; UpdateSizes turns weights into pixel positions, and CheckPreserveMinSizes moves weight
 * to items below their MinhHeight. Clicking a header flips Collapsed, relays out and raises
 * CollapseChanged; dragging a border between headers shifts weight between the expanded
 * neighbours. SaveState and LoadState keep the collapsed flags and weights in XML, matched by item
 * position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Reflection;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Logging;
using LorraLin.Common.Utils;
using System.Runtime.InteropServices;
using System.Globalization;

namespace welterix.Common.UI.Controls
{
	public class CollapsePanel : Control
	{
		#region Fields And Events

		/// <summary>
		/// Pixel height of each item's header; a collapsed item is exactly this tall, and every
		/// header is subtracted from the height the weights share.
		/// </summary>
		private const int ITEM_HEADER_HEIGHT = 22;

		private const int OPTIONS_CONTROL_LEFT_MARGIN = 8;

		/// <summary>
		/// Shared by all instances and loaded on the first construction only.
		/// </summary>
		private static Bitmap s_collapseButtonBitmap;
		private static Bitmap s_expandButtonBitmap;

		/// <summary>
		/// _items, _collapseButtons and _titleLabels stay aligned by index: entry i of each list
		/// belongs to the same item, and several methods index them together.
		/// </summary>
		private List<CollapsePanelItem> _items = new List<CollapsePanelItem>();
		private List<Button> _collapseButtons = new List<Button>();
		private List<Label> _titleLabels = new List<Label>();
		private Font _titleFont = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
		private Brush _collapsedTitleBrush = new SolidBrush(Color.FromArgb(165, 198, 233));
		private Brush _expandedTitleBrush = new SolidBrush(Color.FromArgb(54, 128, 209));

		// Used to resize items vertically by moving its borders
		private CollapsePanelItem _aboveResizingItem = null;
		/// <summary>
		/// Set while the pointer is over a border: the nearest expanded item at or below it and the
		/// nearest expanded one above it, which gain and lose weight together during a drag.
		/// </summary>
		private CollapsePanelItem _belowResizingItem = null;
		private int _belowResizingI = -1;
		/// <summary>
		/// Pointer offset from the hovered item's Top when the border was hit; the drag distance is
		/// measured against it.
		/// </summary>
		private int _currentResizingY = 0;

		private IContainer components = null;

		public event Deleg<CollapsePanel, int, CollapsePanelItem> BeforeCollapseChanged;
		public event Deleg<CollapsePanel, int, CollapsePanelItem> CollapseChanged;

		public CollapsePanel()
		{
			InitializeComponent();

			if( s_collapseButtonBitmap == null )
				s_collapseButtonBitmap = Resources.collapse_button;
			if( s_expandButtonBitmap == null )
				s_expandButtonBitmap = Resources.expand_button;

			_updateSizesSignal = new UiSignal( this );
			// Border drags only signal this; the relayout and minimum-size check run through this
			// callback.
			_updateSizesSignal.Callback += new DelegVoid( UpdateSizesAndCheckMinSize );

			ResizeRedraw = true;
			DoubleBuffered = true;
			this.GetType().GetProperty( "DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( this, true, null );
		}

		public void NotifyCollapseChanged( CollapsePanelItem item )
		{
			// The item must have been added: IndexOf gives -1 otherwise and the indexer throws.
			int i = _items.IndexOf( item );
			NotifyCollapseChanged( i );
		}

		public void NotifyCollapseChanged( int index )
		{
			var clHandler = this.CollapseChanged;
			if( clHandler != null )
				clHandler( this, index, _items[index] );
		}

		public void NotifyBeforeCollapseChanged( int index )
		{
			var handler = this.BeforeCollapseChanged;
			if( handler != null )
				handler( this, index, _items[index] );
		}

		#endregion
		#region Methods

		/// <summary>
		/// Items are matched by position: the n-th child node applies to the n-th added item. Child
		/// nodes past the last item are ignored.
		/// </summary>
		public void LoadState( XmlElement elem )
		{
			if( elem == null )
				return;

			int i = 0;
			foreach( XmlNode node in elem.ChildNodes )
			{
				// Only "Item" nodes consume an item, so other node names are skipped without
				// shifting the match.
				if( i >= _items.Count )
					break;
				CollapsePanelItem it = _items[i];
				switch( node.Name )
				{
					case "Item":
						foreach( XmlAttribute att in node.Attributes )
						{
							// A malformed attribute is logged and skipped; the item keeps its
							// earlier value for it and the rest still load.
							try
							{
								switch( att.Name )
								{
									case "Collapsed":
										// Boolean.Parse accepts the "True"/"False" text SaveState
										// writes.
										it.Collapsed = Boolean.Parse( att.InnerText );
										break;
									case "HeightWeight":
										// Invariant culture keeps "0.5" readable whatever the
										// machine locale, matching SaveState.
										it.HeightWeight = Double.Parse( att.InnerText, CultureInfo.InvariantCulture );
										break;
									default:
										break;
								}
							}
							catch( Exception ex )
							{
                                Log.Warning( "Unable to read CollapsePanel Item's attributes: " + Print.PrintException( ex ) );
							}
						}
						NotifyBeforeCollapseChanged( i );
						UpdateItemAppearanceInternal( i );
						++i;
						break;
				}
			}

			// Layout runs once after all items are read, then items squeezed below MinhHeight by
			// the loaded weights are grown.
			UpdateSizes( suspendLayout: true );
			CheckPreserveMinSizes();
		}

		public void SaveState( XmlElement elem )
		{
			elem.RemoveAll();

			foreach( var it in _items )
			{
				XmlElement itElem = Xml.CreateElement( elem, "Item" );

				Xml.CreateNewAttribute( itElem, "Collapsed", it.Collapsed.ToString() );
				Xml.CreateNewAttribute( itElem, "HeightWeight", it.HeightWeight.ToString( CultureInfo.InvariantCulture ) );
			}
		}

		public void AddItem( CollapsePanelItem item )
		{
			// Parent is set first because the Collapsed setter calls back into this panel.
			item.Parent = this;
			_items.Add( item );
			PrepareItem( item );

			Button button = new Button();
			button.AccessibleName = item.Title;
			button.Click += new EventHandler( Collapse_Click );
			item.CollapseButton = button;
			_collapseButtons.Add( button );
			this.Controls.Add( button );

			Label label = new Label();
			label.Font = _titleFont;
			label.Height = 16; label.AutoSize = true;
			label.Cursor = Cursors.Hand;
			label.Click += new EventHandler( Collapse_Click );
			label.Margin = new Padding( 0, 0, 0, 0 );
			label.Padding = new Padding( 0, 0, 0, 0 );
			item.TitleLabel = label;
			_titleLabels.Add( label );
			this.Controls.Add( label );

            if( item.OptionsControl != null )
                this.Controls.Add( item.OptionsControl );

			// Runs after the button and label are appended, so index Count - 1 reaches this item's
			// entries in all three lists.
			UpdateItemAppearanceInternal( _items.Count - 1 );
			UpdateSizes( suspendLayout: true );
		}

		public void RemoveItem( CollapsePanelItem item )
		{
			// Unhooks the same handler AddItem attached, so the button and label no longer toggle
			// this panel.
			item.CollapseButton.Click -= new EventHandler( Collapse_Click );
			item.TitleLabel.Click -= new EventHandler( Collapse_Click );

            if( item.OptionsControl != null )
                this.Controls.Remove( item.OptionsControl );

			this.Controls.Remove( item.TitleLabel );
			this.Controls.Remove( item.CollapseButton );
			_collapseButtons.Remove( item.CollapseButton );
			_titleLabels.Remove( item.TitleLabel );

			RemoveFromUi( item.ChildControl );
			_items.Remove( item );
			UpdateSizes( suspendLayout: true );
		}

		public void UpdateItemAppearance( CollapsePanelItem item )
		{
			int i = _items.IndexOf( item );
			if( i == -1 )
				return;
			UpdateItemAppearance( i );
		}

		public void UpdateItemAppearance( int index )
		{
			CollapsePanelItem item = _items[index];
			var visible = !item.Collapsed;
			// No change in visibility or title means no notification, so BeforeCollapseChanged
			// fires only for a real change.
			if( item.ChildControl.Visible == visible && item.TitleLabel.Text == item.Title )
				return;
			NotifyBeforeCollapseChanged( index ); // Allow host to save the 'old' layout ( if using RestoreLayoutState_SuspendLayout() )
			UpdateItemAppearanceInternal( index );
		}

		private void UpdateItemAppearanceInternal( int index )
		{
			CollapsePanelItem item = _items[index];
			var visible = !item.Collapsed;
			item.ChildControl.Visible = visible;

			Button collapseButton = _collapseButtons[index];
			if( item.Collapsed )
				collapseButton.Image = s_expandButtonBitmap;
			else
				collapseButton.Image = s_collapseButtonBitmap;

			// Fixed 13x13, which UpdateSizes relies on to place the button 4 pixels above the
			// header's bottom edge.
			collapseButton.Width = 13; collapseButton.Height = 13;

			Label titleLabel = _titleLabels[index];
			if( item.Collapsed )
				titleLabel.ForeColor = Color.FromArgb( 165, 198, 233 );
			else
				titleLabel.ForeColor = Color.FromArgb( 54, 128, 209 );

			// Setting Text on an AutoSize label resizes it, so it is only set when different; the
			// options control is then placed after the label's new right edge.
			if( titleLabel.Text != item.Title )
				titleLabel.Text = item.Title;

            if( item.OptionsControl != null )
                item.OptionsControl.Left = titleLabel.Right + OPTIONS_CONTROL_LEFT_MARGIN;
		}

		public CollapsePanelItem GetItem( int index )
		{
			return _items[index];
		}

		public void ReplaceItemControl( int index, Control control )
		{
			var item = _items[index];
			var oldControl = item.ChildControl;
			if( oldControl != null )
				RemoveFromUi( oldControl );

			item.ChildControl = control;
			// The new control is only parented here; its visibility and bounds are set by the next
			// appearance update and UpdateSizes.
			PrepareItem( item );
		}

		public int GetNumItems()
		{
			return _items.Count;
		}

		public void UpdateSizes( bool suspendLayout )
		{
            // Hidden panels are not laid out; the VisibleChanged handler lays them out once they
            // are shown.
            if( !Visible )
                return;

			BeginUpdate();

			// Example: Height 300 with three items gives available 300 - 66 = 234; expanded
			// weights 1 and 2 (sum 3) with one collapsed item give heights 22 + 78 = 100, 22 and
			// 22 + 156 = 178, stacked at tops 0, 100 and 122. Truncation to int can leave a few
			// spare pixels at the bottom.
			double heightWeightSum = GetHeightWeightSum();
			int available = GetAvailableHeight();
			int top = 0;
			for( int i = 0; i < _items.Count; ++i )
			{
				CollapsePanelItem item = _items[i];
				if( item.Collapsed )
					item.Height = ITEM_HEADER_HEIGHT;
				else
					item.Height = ITEM_HEADER_HEIGHT + (int) ( available * item.HeightWeight / heightWeightSum );
				item.Top = top;
				top = item.Top + item.Height;

				Control chl = item.ChildControl;
				// A collapsed item's control, hidden, keeps its height: under Mono a panel shown again
				// takes its anchored children's distances from their bounds, squashed at a height of 0.
				if( !item.Collapsed )
					chl.Height = item.Height - ITEM_HEADER_HEIGHT;
				chl.Top = item.Top + ITEM_HEADER_HEIGHT;
				chl.Left = 0;
				chl.Width = this.Width;

				_collapseButtons[i].Left = 3;
				// With a 13-pixel button this is item.Top + 5, so the button sits 4 pixels above
				// the header's bottom edge.
				_collapseButtons[i].Top = item.Top + ITEM_HEADER_HEIGHT - _collapseButtons[i].Height - 4;

				_titleLabels[i].Left = 20;
				_titleLabels[i].Top = item.Top + ITEM_HEADER_HEIGHT - _titleLabels[i].Height - 4;

                if( item.OptionsControl != null )
                {
                    int left = _titleLabels[i].Right + OPTIONS_CONTROL_LEFT_MARGIN;
                    item.OptionsControl.Top = _titleLabels[i].Bottom - item.OptionsControl.Height;
                    item.OptionsControl.Left = left;
                    // The options control fills the rest of the header row to the right of the
                    // title.
                    item.OptionsControl.Width = this.ClientSize.Width - left;
                }
            }

			EndUpdate();
		}

        public void UpdateSizes()
        {
            UpdateSizes( suspendLayout: true );
        }

		#region Cross-thread updates, and lock to prevent flickering while it happens

		/// <summary>
		/// WM_SETREDRAW through SendMessage turns window painting off and on for BeginUpdate and
		/// EndUpdate.
		/// </summary>
		[DllImport( "user32.dll", CharSet = CharSet.Auto )]
		private static extern IntPtr SendMessage( IntPtr hWnd, int Msg, int wParam, IntPtr lParam );
		private const int WM_SETREDRAW = 0x000B;
		private int _updateLockCount = 0;

		#endregion

		private void CollapsePanel_Resize( object sender, EventArgs e )
		{
            if( !Visible )
                return;

            UpdateSizesAndCheckMinSize();
		}

        public void UpdateSizesAndCheckMinSize()
        {
            // Child layouts stay suspended while sizes are changed twice (layout, then the
            // minimum-size pass) and are resumed once at the end.
            SuspendPanelsLayout();
            UpdateSizes( suspendLayout: false );
            CheckPreserveMinSizes();
            ResumePanelsLayout( true );
            this.Invalidate();
        }

        private UiSignal _updateSizesSignal;

		private void CollapsePanel_VisibleChanged( object sender, EventArgs e )
		{
            if( !Visible )
                return;

            UpdateSizesAndCheckMinSize();
        }

		private void CollapsePanel_Paint( object sender, PaintEventArgs e )
		{
			try
			{
				Graphics g = e.Graphics;
				for( int i = 0; i < _items.Count; ++i )
				{
					CollapsePanelItem it = _items[i];

					Brush brush = it.Collapsed ? _collapsedTitleBrush : _expandedTitleBrush;

					// Only paint if visible
					int top = it.Top + ITEM_HEADER_HEIGHT-2;
					// Skips items whose strip falls outside the control's height.
					if( top < 0 || top > this.Height )
						continue;
					int width = this.Width;
					if( width < 0 || width > this.Width )
						continue;

					// Draws the 2-pixel colored line along the bottom of each header, light when
					// collapsed and dark when expanded.
					g.FillRectangle( brush, 0, it.Top + ITEM_HEADER_HEIGHT - 2, this.Width, 2 );
				}
			}
			catch( Exception ex )
			{
				Log.Exception( ex.Message, ex );
			}
		}

		private void Collapse_Click( object sender, EventArgs e )
		{
			int itemPos = -1;
			for( int i = 0; i < _items.Count; ++i )
			{
				// The sender may be either the item's button or its title label; both toggle the
				// item.
				if( _collapseButtons[i] != sender && _titleLabels[i] != sender )
					continue;
				itemPos = i;
				break;
			}
			if( itemPos == -1 )
				return;

			CollapsePanelItem it = _items[itemPos];
			var collapse = !it.Collapsed;
			// The Collapsed setter already updates the item's appearance through
			// UpdateItemAppearance before the sizes are recomputed.
			it.Collapsed = collapse;
			UpdateSizes( suspendLayout: true );

			// Only an expansion can leave an item shorter than its MinhHeight; collapsing only
			// gives others more room.
			if( !collapse )
			{
				// Check if the expanding item is too small ( less than its MinhHeight )
				CheckPreserveMinSizes();
			}

			NotifyCollapseChanged( it );

			// Refresh paints at once, so the header strips match the new layout before the handler
			// returns.
			this.Refresh();
		}

		#endregion
		#region Item Border Resizing

		// Used to resize items vertically by moving its borders

		private void CollapsePanel_MouseMove( object sender, MouseEventArgs e )
		{
			// A drag continues only while the left button is held and a border was grabbed on an
			// earlier move.
			if( _belowResizingItem != null && ( Control.MouseButtons & MouseButtons.Left ) != 0 )
			{
				// Update current panning
				int dy = e.Y - _belowResizingItem.Top - _currentResizingY;

				double heightWeightSum = GetHeightWeightSum();
				// Converts pixels to weight: with weight sum 3 and 234 available pixels, 10 pixels
				// of drag is about 0.128 of weight.
				double heightWeightPerPixel = heightWeightSum / GetAvailableHeight();
				double dw = dy * heightWeightPerPixel;
				// Clamps dw so neither item's weight drops below its MinhHeight in weight units;
				// with the numbers above, MinhHeight 40 is about 0.513.
				if( ( _belowResizingItem.HeightWeight - dw ) < ( _belowResizingItem.MinhHeight * heightWeightPerPixel ) )
					dw = _belowResizingItem.HeightWeight - ( _belowResizingItem.MinhHeight * heightWeightPerPixel );
				else if( _aboveResizingItem != null && ( _aboveResizingItem.HeightWeight + dw ) < ( _aboveResizingItem.MinhHeight * heightWeightPerPixel ) )
					dw = ( _aboveResizingItem.MinhHeight * heightWeightPerPixel ) - _aboveResizingItem.HeightWeight;

				// Weight only moves between the two items, so the sum of expanded weights stays
				// the same and only the border moves.
				_belowResizingItem.HeightWeight -= dw;
				if( _aboveResizingItem != null )
					_aboveResizingItem.HeightWeight += dw;

				// Rescales when the sum has grown past 10 or either weight has become very small.
				if( heightWeightSum > 10 || _belowResizingItem.HeightWeight < 0.05 || ( _aboveResizingItem != null && _aboveResizingItem.HeightWeight < 0.05 ) )
					NormalizeWeights(); // Avoid overflow issues if the values are too small

				_updateSizesSignal.Signal();
			}
			else
			{
				_belowResizingItem = null;
				_aboveResizingItem = null;
				// Starts at 1 because the first item has no border above it to drag.
				for( int i = 1; i < _items.Count; ++i )
				{
					CollapsePanelItem it = _items[i];
					// Hot zones are the 2-pixel strip at the bottom of the item's header and a
					// 2-pixel band just below its top edge.
					if( ( e.Y >= it.Top + ITEM_HEADER_HEIGHT - 2 && e.Y < it.Top + ITEM_HEADER_HEIGHT ) ||
						( e.Y >= it.Top + 2 && e.Y < it.Top + 4 ) )
					{
						this.Cursor = Cursors.SizeNS;
						_currentResizingY = e.Y - it.Top;

						// Below item is the first item below that is not collapsed, otherwise, resizing is meaningless
						for( int j = i; j < _items.Count; ++j )
						{
							if( !_items[j].Collapsed )
							{
								_belowResizingI = j;
								_belowResizingItem = _items[j];
								break;
							}
						}
						
						// Above item is the first item before that is not collapsed
						for( int j = i - 1; j >= 0; --j )
						{
							if( !_items[j].Collapsed )
							{
								_aboveResizingItem = _items[j];
								break;
							}
						}
						return;
					}
				}
				// Reached only when no border is under the pointer, so the grabbed items stay null
				// and no drag starts.
				this.Cursor = Cursors.Default;
			}
		}

		private void CollapsePanel_MouseLeave( object sender, EventArgs e )
		{
			this.Cursor = Cursors.Default;
		}

		#endregion
		#region Size adjustment on collapse/uncollapse

		private double GetHeightWeightSum()
		{
			double sum = 0.0;

			for( int i = 0; i < _items.Count; ++i )
			{
				CollapsePanelItem it = _items[i];
				if( !it.Collapsed )
					sum += it.HeightWeight;
			}
			// A sum of 0 (every item collapsed, or zero weights) becomes 1 so callers never divide
			// by zero.
			if( sum == 0 ) sum = 1.0;
			return sum;
		}

		private double GetAllHeightWeightSum()
		{
			double sum = 0.0;

			for( int i = 0; i < _items.Count; ++i )
			{
				CollapsePanelItem it = _items[i];
				sum += it.HeightWeight;
			}
			if( sum == 0 ) sum = 1.0;
			return sum;
		}

		private int GetAvailableHeight()
		{
			// Pixels left for item bodies once every header, collapsed or not, is taken out; it
			// can be negative when the panel is shorter than the headers.
			return Height - ( _items.Count * ITEM_HEADER_HEIGHT );
		}

		private bool CheckPreserveMinSizes()
		{
            if( !Visible )
                return false;

			// Get sum of HeightWeights of items below its MinhHeight
			double minHeightWeight = Double.NaN;

			// Height includes the header, so an item with MinhHeight 40 counts as too small until
			// its body is 18 pixels or more.
			var itemsBelowMinhHeight = new HashSet<int>();
			for( int i = 0; i < _items.Count; ++i )
			{
				CollapsePanelItem it = _items[i];
				if( it.Collapsed || it.Height >= it.MinhHeight )
					continue;
				itemsBelowMinhHeight.Add( i );

				if( Double.IsNaN( minHeightWeight ) )
					minHeightWeight = GetHeightWeightSum() / GetAvailableHeight();
			}
			// Only expanded items at or above their MinhHeight give weight: with none, no height can be given.
			int numBiggerItems = _items.FindAll( it => !it.Collapsed ).Count - itemsBelowMinhHeight.Count;
			if( itemsBelowMinhHeight.Count == 0 || numBiggerItems == 0 )
				return false;

			// With several small items, each target weight is scaled down by their count.
			if( itemsBelowMinhHeight.Count != 1 )
				minHeightWeight /= itemsBelowMinhHeight.Count;

			// Increase weights of items with height < MinhHeight
			double hwAccum = 0;
			foreach( int idx in itemsBelowMinhHeight )
			{
				var it = _items[idx];
				if( it.Collapsed || it.Height >= it.MinhHeight )
					continue;

				// Example: available 234, weights A 0.1 and B 2.9 (sum 3) give A a height of 22 +
				// 7 = 29, under 40; A's new weight is 40 * 3/234, about 0.513, and B loses the
				// 0.413 difference, so A's body becomes about 40 pixels.
				double hw = it.MinhHeight * minHeightWeight;
				hwAccum += hw - it.HeightWeight;
				it.HeightWeight = hw;
			}

			// Decrement weight of items with height > MinhHeight, so weight is distributed evenly
			if( numBiggerItems != 0 )
			{
				// The weight given to small items is taken in equal shares from every other
				// expanded item.
				hwAccum /= numBiggerItems;
				for( int i = 0; i < _items.Count; ++i )
				{
					if( itemsBelowMinhHeight.Contains( i ) || _items[i].Collapsed )
						continue;
					var it = _items[i];
					double hw = it.HeightWeight - hwAccum;
					it.HeightWeight = hw;
				}
			}

			// Update layout
			UpdateSizes( suspendLayout: true );
			return true;
		}

		private void SuspendPanelsLayout()
		{
			this.SuspendLayout();
			for( int i = 0; i < _items.Count; ++i )
				_items[i].ChildControl.SuspendLayout();
		}

		private void ResumePanelsLayout( bool performLayout )
		{
			// Layout is resumed with a pending layout performed for the panel and each child
			// control.
			this.ResumeLayout( true );
			for( int i = 0; i < _items.Count; ++i )
				_items[i].ChildControl.ResumeLayout( true );
		}

		private void BeginUpdate()
		{
			// Calls nest: only the outermost BeginUpdate turns redraw off.
			if( _updateLockCount++ == 0 )
				SendMessage( this.Handle, WM_SETREDRAW, 0, IntPtr.Zero );
		}

		private void EndUpdate()
		{
			// Redraw resumes only when the last open update ends, and Invalidate then repaints
			// everything changed meanwhile.
			if( --_updateLockCount > 0 )
				return;

			// When all locks are removed, redraw
			if( _updateLockCount == 0 )
			{
				SendMessage( this.Handle, WM_SETREDRAW, 1, IntPtr.Zero );
				this.Invalidate();
			}
			_updateLockCount = 0;
		}

		#endregion
		#region Helper Methods

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams handleParam = base.CreateParams;
				// WS_EX_COMPOSITED has the window and its children painted together off screen,
				// reducing flicker while items move.
				handleParam.ExStyle |= 0x02000000;   // WS_EX_COMPOSITED
				return handleParam;
			}
		}

		private void PrepareItem( CollapsePanelItem item )
		{
			if( item.ChildControl != null )
			{
				// Detaches the control from any earlier parent before adding it here.
				RemoveFromUi( item.ChildControl );
				this.Controls.Add( item.ChildControl );
			}
		}

		private void RemoveFromUi( Control control )
		{
			IContainerControl oldParent = control.GetContainerControl();
			if( oldParent == null )
				return;
			Control oldControl = (Control) oldParent;
			if( oldControl == null )
				return;
			// Removes the control from the container GetContainerControl returns and also from its
			// direct parent when that is a different control.
			oldControl.Controls.Remove( control );
			Control parent = control.Parent;
			if( parent != null && parent != oldControl )
			{
				parent.Controls.Remove( control );
			}
		}

		/// <summary>
		/// Normalize weights to avoid overflow
		/// </summary>
		private void NormalizeWeights()
		{
			// Scales all weights, collapsed ones included, to sum to 1: weights 8 and 4 become
			// about 0.667 and 0.333. Any weight then under 0.05 is raised to 0.05.
			double sum = 1.0 / GetAllHeightWeightSum();
			for( int i = 0; i < _items.Count; ++i )
			{
				CollapsePanelItem it = _items[i];
				it.HeightWeight *= sum;
				if( it.HeightWeight < 0.05 )
					it.HeightWeight = 0.05; // Arbitrary value to avoid some overflow issues
			}
			Log.Warning( "CollapsedPanel - Heights normalized, factor of {0} applied", sum );
		}

		#endregion
		#region Component Designer

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Paint += new PaintEventHandler( this.CollapsePanel_Paint );
			this.MouseLeave += new EventHandler( this.CollapsePanel_MouseLeave );
			this.MouseMove += new MouseEventHandler( this.CollapsePanel_MouseMove );
			this.Resize += new EventHandler( this.CollapsePanel_Resize );
			this.VisibleChanged += new EventHandler( this.CollapsePanel_VisibleChanged );
			this.ResumeLayout( false );
		}

		#endregion
	}
}
