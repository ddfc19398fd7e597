using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using System.Drawing;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// There are complication with some controls, that they do not have deterministic Width.
	/// For example:
	///		Label may wrap text to extra lines
	///		Buttons can have optional icon, different text length, wrapped in custom control with specific margin
	///		ComboDropDowns also has optional icon, extended active area under the clickable combo
	/// </summary>
	internal class GridLayout
	{
		/// <summary>
		/// Design goals:
		///	- Flexible support for different use cases
		///	Position and/or width of a control depends on the positions of the preceding controls
		///	Control position is measured from the begining of preceding control - Width of controls may be undetermined
		///	- Support complex topology
		///	Controls are tied to more than one string
		///	Strings may contain varying number of controls
		///	Can't fire a position change from the first control of the string only
		///	We want to tighten multiple controls in a group to have right margins updated in a coherent manner
		///	- Flexibility
		///	Can't have all Widths cached or defined beforehand, because of multiple strings design
		///	Can't have position and spacing defined by constant values
		/// 
		/// Naive design
		///	This is how it was developed - I'm keeping it here, for reference
		///	- For each control position is calculated from previous control Width and spacing to the next - Width
		///	  is measured by control.Width property
		///	- Spacing is defined by CalculateMargin() method.
		///	- Start of controls string is defined by another control's Width
		///	
		/// PROS:
		///	- Simple positioning rule - control.Left = previousControl.Left + previousControl.Width + CalculateMargin(control, nextControl)
		///	- Neat code
		///	
		/// Experimentation with the naive design
		///	- It has issues with some types of controls - usually because it does not have deterministic Width
		///	- For example returning default values of 0 at the beggining of label's text wrapping preset fixes the
		///	  issues in some cases, but it does not fix it for other controls
		///	- It also can't handle the important requirement of varying multiple strings
		/// 
		/// CONCLUSIONS
		/// No control for its Width can be used - deductive design is not an option
		/// We need to measure each control's size
		/// All sizes must be updated in each layout update, or cached values must be reset regularly.
		/// We need to generically handle side effects that may be caused by layout changes
		/// For example if positions have changed, and controls size can be differ depending on it, we need to recalculate
		/// controls possibly multiple times, until the layout stabilizes
		/// </summary>

		private UiSignal		_animationSignal;
		private int				_start;
		private List<Item>		_items = new List<Item>();
		/// <summary>
		/// Ends closer than this many pixels are treated as one grid line. Zero or less turns this
		/// off.
		/// </summary>
		private int				_rowSizeErrorMargin = 20;
		private	Stopwatch		_frameInterval = new Stopwatch();
		/// <summary>
		/// Glide speed in pixels per second.
		/// </summary>
		private double			_speed = 160;
		/// <summary>
		/// Largest distance a control may be left from its target after a frame.
		/// </summary>
		private double			_maxDist = 120;
		private bool			_moveAllToFinalPositions;
		private	bool			_positionsDirty = true;
		private	bool			_enabled;
		private	DictionarySet<Item>		_longControls = new DictionarySet<Item>();
		private ControlString	_rootString;
		private	Control			_parentControl;
		private	Rectangle		_area = Rectangle.Empty;

		public event Deleg<object, Rectangle> AreaUpdated = delegate {};
		public			GridLayout(Control ownerControl)
		{
			_animationSignal = new UiSignal(ownerControl);
			_animationSignal.Callback += OnAnimation;
		}

		public int		Start { get { return _start; } set { _start = value; } }
		/// <summary>
		/// Enabling signals an animation frame, so pending changes are applied.
		/// </summary>
		public bool		Enabled { get { return _enabled; } set { _enabled = value; if (value) _animationSignal.Signal(); } }

		internal IList<Item>	Items { get { return _items; } }

		public Control	ParentControl { get { return _parentControl; } set { _parentControl = value; } }

		public int		RowSizeErrorMargin { get { return _rowSizeErrorMargin; } set { _rowSizeErrorMargin = value; } }

		public int		Height { get { return _area.Height; } }

		public int		Bottom { get { return _area.Bottom; } }

		public enum Direction
		{
			Horizontal,
			Vertical
		}

		public class ControlString : Control
		{
			public Direction				Direction;
			/// <summary>
			/// Largest target X plus width over the items. Returns 0 for an empty string.
			/// </summary>
			public int						Right
											{
												get
												{
													int						result = 0;
													foreach (var x in Items)
													{
														int					right = x.Location.X + x.Control.Width;
														if (result < right)
															result = right;
													}
													return result;
												}
											}
			public int						Left
											{
												set
												{
													// Only vertical strings share one column X.
													if (Direction != Direction.Vertical)		throw new InvalidOperationException("Can't set Left position if Direction is " + Direction);
													foreach (var item in Items)
													{
														// Items shared with another string are left out,
														// since the other string also places them.
														if (item.ParentStrings.Count <= 1)
														{
															item.Location.X = value;
															item.Control.Left = value;
														}
													}
												}
											}
			public List<Item>				Items = new List<Item>();

			public override string			ToString() { return Name + "   [" + Print.PrintEnumerable(Items, ", ") + "]"; }
		}

		public class Item
		{
			public Direction				Direction;
			public Control					Control;
			public List<ControlString>		ParentStrings = new List<ControlString>();
			public List<Item>				ItemsForward = new List<Item>();
			public List<Item>				ItemsBackward = new List<Item>();
			public Point					Location = Point.Empty;

			public override string			ToString()
											{
												var					result = new StringBuilder();

												result.Append(Control.Name);
												bool				visible = Utils.IsVisible(Control);
												if (!visible)
													result.Append(" inv");
												else
												{
													result.Append(" span: ");
													result.Append(GetStart(this));
													result.Append("-");
													result.Append(GetEnd(this));
												}
												if (ItemsForward.Count > 0 || ItemsBackward.Count > 0)
												{
													result.Append(" - ");
													if (ItemsForward.Count > 0)
													{
														result.Append(" fwd:[");
														foreach (var item in ItemsForward)
															result.Append(item.Control.Name + ", ");
														result.Append("]");
													}
													if (ItemsBackward.Count > 0)
													{
														result.Append(" bck:[");
														foreach (var item in ItemsBackward)
															result.Append(item.Control.Name + ", ");
														result.Append("]");
													}
												}
												return result.ToString();
											}
		}

		/// <summary>
		/// Links each control to its neighbour in both directions. A control passed to several
		/// strings collects all of their parents and links, and takes the direction of the last
		/// one. The string created last becomes the root.
		/// </summary>
		public ControlString	CreateString(Direction dir, IList<Control> controls)
		{
			var					cs = new ControlString();
			cs.Direction = dir;

			Item				previous = null;
			for (int i = 0; i < controls.Count; i++)
			{
				Control			c = controls[i];
				Item			item = GetOrCreateItem(c);
				item.ParentStrings.Add(cs);
				item.Direction = dir;
				item.Control = c;
				if (i > 0)
				{
					item.ItemsBackward.Add(previous);
					previous.ItemsForward.Add(item);
				}
				cs.Items.Add(item);
				previous = item;
			}
			_rootString = cs;
			return cs;
		}

		public ControlString	CreateString(Direction dir, params Control[] controls) { return CreateString(dir, (IList<Control>) controls); }

		public void				RefreshAllItems()
		{
			foreach (var item in _items)
				item.Control.Invalidate();
		}

		/// <summary>
		/// The root's items must be ControlString controls, one per string. Any other item is
		/// logged and left out of the layout.
		/// </summary>
		public void				UpdateAllControlsPositions()
		{
			if (_rootString == null)
				return;

			AlignControls(_rootString.Items);

			_positionsDirty = false;
			UpdateArea();
			_animationSignal.Signal();
		}

		/// <summary>
		/// Marks positions dirty so OnAnimation recomputes before snapping. Does nothing while the
		/// layout is disabled.
		/// </summary>
		public void				MoveToFinalPositions()
		{
			using (Utils.Stopwatch.StartGuardian("GridLayout.MoveToFinalPositions()"))
			{
				_positionsDirty = true;
				_moveAllToFinalPositions = true;
				OnAnimation();
			}
		}

		public	void			SetLongControl(Control control)
		{
			Item				item = (Item) control.Tag;
			SetLongControl(item);
		}

		public	void			SetLongControl(Item item)
		{
			_longControls.Set(item);
		}

		internal void			Add(ControlString cs, Control control)
		{
			Item				item = GetOrCreateItem(control);
			item.ParentStrings.Add(cs);
		}

		/// <summary>
		/// Only marks positions dirty and leaves the recomputation to the animation callback.
		/// </summary>
		private void			OnVisibleChanged(object sender, EventArgs e)
		{
			if (!_enabled)
				return;

			Control				control = (Control) sender;
			Item				item = (Item) control.Tag;

			_positionsDirty = true;
			_animationSignal.Signal();
		}

		/// <summary>
		/// Unlike a visibility change, a resize recomputes right away.
		/// </summary>
		private void			OnResize(object sender, EventArgs e)
		{
			if (!_enabled)
				return;

			UpdateAllControlsPositions();
		}

		private				Item			GetOrCreateItem(Control control)
											{
												// Tag holds the Item, so a control present in
												// several strings always maps to one Item. The
												// initial target is the current location, so new
												// items don't animate.
												Item				result = control.Tag as Item;
												if (result == null)
												{
													result					= new Item();
													result.Control			= control;
													result.Location			= control.Location;
													control.Tag				= result;

													_items.Add(result);
													// Unsubscribing first keeps a handler from being
													// attached twice.
													control.VisibleChanged -= OnVisibleChanged;
													control.VisibleChanged += OnVisibleChanged;
													control.Resize -= OnResize;
													control.Resize += OnResize;
												}
												return result;
											}

		/// <summary>
		/// Stores the target only. The control is moved later by OnAnimation. The leading margin is
		/// added to pos, and GetEnd adds the trailing one. Returns false and signals nothing when
		/// the target already starts at pos.
		/// </summary>
		private			bool			SetStart(Item item, int pos)
											{
												switch (item.Direction)
												{
													case Direction.Horizontal:
														if (item.Location.X == pos + item.Control.Margin.Left)	return false;
														item.Location = new Point(pos + item.Control.Margin.Left, item.Location.Y);
														break;
													case Direction.Vertical:
														if (item.Location.Y == pos + item.Control.Margin.Top)		return false;
														item.Location = new Point(item.Location.X, pos + item.Control.Margin.Top);
														break;
													default:															return false;
												}
												_animationSignal.Signal();
												return true;
											}

		/// <summary>
		/// Example: start 10, width 80 and Margin.Right 3 give 93.
		/// </summary>
		private static		int				GetEnd(Item item, int start)
											{
												switch (item.Direction)
												{
													case Direction.Horizontal:
														return start + item.Control.Width + item.Control.Margin.Right;
													case Direction.Vertical:
														return start + item.Control.Height + item.Control.Margin.Bottom;
													default:
														return 0;
												}
											}

		internal static		int				GetEnd(Item item)
											{
												switch (item.Direction)
												{
													case Direction.Horizontal:
														return GetEnd(item, item.Location.X);
													case Direction.Vertical:
														return GetEnd(item, item.Location.Y);
													default:
														return 0;
												}
											}

		internal static		int				GetStart(Item item)
											{
												switch (item.Direction)
												{
													case Direction.Horizontal:
														return item.Location.X;
													case Direction.Vertical:
														return item.Location.Y;
													default:
														return 0;
												}
											}

		private				IList<Item>		GetVisibleBackwardItems(Item item)
											{
												List<Item>						result = new List<Item>();
												HashSet<Item>					checkedItems = new HashSet<Item>();
												GetVisibleBackwardItems(item, result, checkedItems);
												return result;
											}

		/// <summary>
		/// Walks through hidden predecessors to the nearest visible ones, so a hidden control
		/// leaves no gap. checkedItems stops a predecessor shared by several paths from being
		/// walked twice.
		/// </summary>
		private				void			GetVisibleBackwardItems(Item item, IList<Item> list, HashSet<Item> checkedItems)
											{
												if (checkedItems.Contains(item))
													return;

												checkedItems.Add(item);

												foreach (var x in item.ItemsBackward)
												{
													if (IsVisible(x.Control))
													{
														if (!list.Contains(x))
															list.Add(x);
													}
													else
														GetVisibleBackwardItems(x, list, checkedItems);
												}
											}
		private				bool			IsBefore(Item a, Item b)
											{
												foreach (var c in a.ItemsForward)
												{
													if (c == b)									return true;
													if (IsBefore(c, b))							return true;
												}
												return false;
											}

		private void			OnAnimation()
		{
			if (!_enabled)
				return;

				if (_positionsDirty)
					UpdateAllControlsPositions();

				if (_moveAllToFinalPositions)
				{
					for (int i = 0; i < _items.Count; i++)
					{
						var				item = _items[i];
						if (item.Control.Location != item.Location)
							item.Control.Location = item.Location;
					}
					_positionsDirty = false;
					_moveAllToFinalPositions = false;
					UpdateArea();
				}

			// Step length is elapsed seconds times _speed (pixels per second). The first frame has
			// no measured interval and assumes 0.01 s, which is 1.6 px at 160.
			double				interval = 1.0 / 100.0;
			if (_frameInterval.IsRunning)
			{
				interval			= _frameInterval.ElapsedMilliseconds * 0.001;
				_frameInterval.Reset();
			}
			else
				_frameInterval.Start();

			double				dist = interval * _speed;

			// Batches all moves of this frame into one layout pass of the parent.
			if (_parentControl != null)
				_parentControl.SuspendLayout();

			bool				moreAnimationPendig = false;
				foreach (var item in _items)
				{
					if (item.Location == item.Control.Location)
						continue;

					Point			lo = Subtract(item.Location, item.Control.Location);
					// len is never zero here, because the target differs from the current
					// location.
					double			len = Math.Sqrt(lo.X * lo.X + lo.Y * lo.Y);
					double			dirX = lo.X / len;
					double			dirY = lo.Y / len;
					double			total = Math.Sqrt(lo.X * lo.X + lo.Y * lo.Y);
					// Snap when the remaining distance is shorter than one step, so the control
					// doesn't overshoot.
					if (total < dist)
					{
						item.Control.Location = item.Location;
					}
					else
					{
						double		newDist;
						if (total < _maxDist)
							newDist = dist;
						else
							newDist = total - _maxDist + dist;
						double		x = dirX * newDist;
						double		y = dirY * newDist;
						// Rounding away from zero moves at least one pixel per frame, so small
						// steps can't stall at a fraction of a pixel.
						if (x > 0)
							x = Math.Ceiling(x);
						else if (x < 0)
							x = Math.Floor(x);
						if (y > 0)
							y = Math.Ceiling(y);
						else if (y < 0)
							y = Math.Floor(y);

						Point		newLocation = new Point(item.Control.Location.X + (int) x, item.Control.Location.Y + (int) y);
						item.Control.Location = newLocation;
						moreAnimationPendig = true;
					}
				}

			if (_parentControl != null)
			{
				_parentControl.ResumeLayout();
				_parentControl.Invalidate();
			}
			// Keep signalling until every control has reached its target. Once all have arrived,
			// the frame clock stops, so the next animation starts with the default interval.
			if (moreAnimationPendig)
			{
				_animationSignal.Signal();
			}
			else
			{
				Rectangle		area = _area;
				_frameInterval.Stop();
				UpdateArea();
				Log.Trace("GridLayout.OnAnimation() - Area updated {0} <- {1}", _area, area);
			}
		}

		private void			UpdateArea()
		{
			int					left = int.MaxValue;
			int					top = int.MaxValue;
			int					right = int.MinValue;
			int					bottom = int.MinValue;
			// The area covers both the targets and the current locations, so while controls glide
			// the owner gets room for both.
			foreach (var x in Items)
			{
				if (IsVisible(x.Control))
				{
					left = Math.Min(left, x.Location.X);
					top = Math.Min(top, x.Location.Y);
					right = Math.Max(right, x.Location.X + x.Control.Width);
					bottom = Math.Max(bottom, x.Location.Y + x.Control.Height);

					left = Math.Min(left, x.Control.Location.X);
					top = Math.Min(top, x.Control.Location.Y);
					right = Math.Max(right, x.Control.Location.X + x.Control.Width);
					bottom = Math.Max(bottom, x.Control.Location.Y + x.Control.Height);
				}
			}

			Rectangle			newArea = new Rectangle(left, top, right - left, bottom - top);
			// Handlers run before _area is assigned, so Height and Bottom still return the
			// previous area during the event.
			if (newArea != _area)
			{
				AreaUpdated(this, newArea);
				_area = newArea;
			}
		}

		private			void			AlignControls(IList<ControlString> controlStrings)
										{
											// Per string: the index of its current item, and the
											// index already positioned in this sweep (-1 means
											// none yet).
											List<int>			listsCurrentItemIndex = new List<int>(controlStrings.Count);
											List<int>			itemsAlignedForCurrentListItemIndex = new List<int>(controlStrings.Count);
											int					i;
											for (i = 0; i < controlStrings.Count; i++)
											{
												listsCurrentItemIndex.Add(0);
												itemsAlignedForCurrentListItemIndex.Add(-1);
											}

											int					minNextGridLine = _start;

											// Registering which strings is each control present in - we accept first items in all strings to move independently
											Dictionary<Control, List<tuple<int, int>>>			controlsPresence = new Dictionary<Control, List<tuple<int, int>>>();			// listIndex, itemIndex
											for (int listIndex = 0; listIndex < controlStrings.Count; listIndex++)
												for (int itemIndex = 0; itemIndex < controlStrings[listIndex].Items.Count; itemIndex++)
												{
													Item		item = controlStrings[listIndex].Items[itemIndex];
													List<tuple<int, int>>		list;
													if (!controlsPresence.TryGetValue(item.Control, out list))
													{
														list = new List<tuple<int, int>>(1);
														controlsPresence.Add(item.Control, list);
													}
													list.Add(tuple.Make(listIndex, itemIndex));
												}

											// Control that is present accross more than one lines
											// Controls can't move independently from the top - they are aligned as the last item in other strings
											// I throw away all lone control items
											Dictionary<Control, List<tuple<int, int>>>			controlsToAlignLast = new Dictionary<Control, List<tuple<int, int>>>();			// listIndex, itemIndex
											foreach (var kvp in controlsPresence)
											{
												if (kvp.Value.Count <= 1)
												{
													kvp.Value.Clear();
													continue;
												}

												controlsToAlignLast.Add(kvp.Key, kvp.Value);
											}
											controlsPresence.Clear();
											controlsPresence = null;

											while (true)
											{
												for (int listIndex = 0; listIndex < controlStrings.Count; listIndex++)
												{
													ControlString			cs = controlStrings[listIndex];
													int						baseItem = listsCurrentItemIndex[listIndex];
													if (itemsAlignedForCurrentListItemIndex[listIndex] == baseItem)
														continue;

													for (; baseItem < cs.Items.Count; baseItem++)
													{
														Item				item = cs.Items[baseItem];

														// Hidden controls collapse onto the current grid
														// line, so they take no room and reappear from
														// there.
														if (!IsVisible(item.Control))
														{
															SetStart(item, minNextGridLine);
															continue;
														}
														break;
													}

													if (baseItem < cs.Items.Count)
														listsCurrentItemIndex[listIndex] = baseItem;
												}

												int		minEndX = int.MaxValue;
												int		minItemEndX = int.MaxValue;
												for (int listIndex = 0; listIndex < controlStrings.Count; listIndex++)
												{
													int					j = listsCurrentItemIndex[listIndex];
													ControlString		cs = controlStrings[listIndex];
													if (j >= cs.Items.Count || !IsVisible(cs.Items[j].Control))
														continue;

													if (j == itemsAlignedForCurrentListItemIndex[listIndex])
													{
														// No need to set the item position, as we force there to be start of the control aligned
														int					itemEndX = GetEnd(cs.Items[j]);
														if (minEndX > itemEndX)
															minEndX = itemEndX;
													}
													else
													{
														Item		item = cs.Items[j];

														// We keep some controls aligned from the end - these are usually these that spans more than one string
														List<tuple<int, int>>		movingItemsToFollow;
														// A control shared by several strings is placed only
														// after every other string holding it has reached
														// it. Until then it is skipped, so its start can
														// clear the preceding items in all of those strings.
														if (controlsToAlignLast.TryGetValue(item.Control, out movingItemsToFollow))
														{
															bool		skip = false;
															for (int k = 0; k < movingItemsToFollow.Count; k++)
															{
																int		listIndexOtherControl = movingItemsToFollow[k].First;
																if (listIndexOtherControl == listIndex)
																	continue;
																int		itemIndexOtherControl = movingItemsToFollow[k].Second;
																if (listsCurrentItemIndex[listIndexOtherControl] >= itemIndexOtherControl)
																	continue;
																skip = true;
																break;
															}

															if (skip)
																continue;
														}

														// The start is the furthest end of the nearest
														// visible predecessors, and never less than the
														// current grid line.
														int					startX = minNextGridLine;
														IList<Item>			visibleBackwardItems = GetVisibleBackwardItems(item);
														foreach (var backwardItem in visibleBackwardItems)
														{
															int				end = GetEnd(backwardItem);
															if (startX < end)
																startX = end;
														}

														if (itemsAlignedForCurrentListItemIndex[listIndex] == j)
														{
															int			itemEndX = GetEnd(item);
															if (minItemEndX > itemEndX)
																minItemEndX = itemEndX;
														}
														else
														{
															itemsAlignedForCurrentListItemIndex[listIndex] = j;
															SetStart(item, startX);
															int			itemEndX = GetEnd(item);
															if (minItemEndX > itemEndX)
																minItemEndX = itemEndX;
														}
													}
												}

												// Either set at least one item in one string, or
												// finish the row layout in the specified direction 
												if (minItemEndX == int.MaxValue)
												{
													if (minEndX == int.MaxValue)
														break;
													
													minItemEndX = minEndX;
												}

												// Ends that lie within RowSizeErrorMargin of the
												// nearest end are pulled onto one grid line, so
												// slightly different widths don't make extra lines.
												// Example: ends 100 and 115 with margin 20 give a
												// grid line at 115, and both strings advance. An end
												// of 125 stays beyond it, and that string keeps its
												// current item for the next pass.
												if (_rowSizeErrorMargin > 0)
												{
													int			nextEndX = int.MinValue;
													for (int listIndex = 0; listIndex < controlStrings.Count; listIndex++)
													{
														ControlString		cs = controlStrings[listIndex];
														int					itemIndex = listsCurrentItemIndex[listIndex];

														if (itemsAlignedForCurrentListItemIndex[listIndex] != itemIndex)
															continue;

														Item				item = cs.Items[itemIndex];
														int					itemNextEndX = GetEnd(item);
														if (itemNextEndX <= minItemEndX + _rowSizeErrorMargin && itemNextEndX > nextEndX)
															nextEndX = itemNextEndX;
													}
													if (nextEndX > minItemEndX)
														minItemEndX = nextEndX;
												}

												// Only strings whose current item ends at or before
												// the new grid line advance. A longer item stays
												// current and keeps its start, because its aligned
												// index already equals the current index.
												for (int listIndex = 0; listIndex < controlStrings.Count; listIndex++)
												{
													ControlString		cs = controlStrings[listIndex];
													int					itemIndex = listsCurrentItemIndex[listIndex];
													if (itemIndex >= cs.Items.Count)
														continue;

													Item				item = cs.Items[itemIndex];
													int					itemNextEndX = GetEnd(item);
													if (itemNextEndX > minItemEndX)
														continue;

													if (itemsAlignedForCurrentListItemIndex[listIndex] <= itemIndex)
														itemsAlignedForCurrentListItemIndex[listIndex] = -1;
													listsCurrentItemIndex[listIndex]++;
												}
												minNextGridLine = minItemEndX;
											}
										}

		/// <summary>
		/// To be able to have a robust layout callbacks implemented in both Grid layout and owner control, controls aren't really moved here
		/// Instead, their .Location member is recalculated appropriatelly - then either snaps the control immediately to its place, or ineases in according to the
		/// speed setting
		/// 
		/// Control strings has 2 major modes:
		/// - Each control that has the same height (Horizontal) or width (Vertical) defines a grid line
		/// - Control that needs to span more thatn one line is tied to more than one string and has to be tightened in both of them
		/// 
		/// </summary>
		private			void			AlignControls(IList<Item> items)
										{
											List<ControlString>		lists = new List<ControlString>(items.Count);
											foreach (var item in items)
											{
												ControlString	list = item.Control as ControlString;
												if (list == null)
												{
													Log.Error("Could not cast {0} / {1} to ControlString", item.Control, item.Control.GetType().Name);
													continue;
												}
												lists.Add(list);
											}
											AlignControls(lists);
										}

		private			Point			Subtract(Point a, Point b) { return new Point(a.X - b.X, a.Y - b.Y); }
		/// <summary>
		/// While the parent is hidden, Control.Visible reports false for every child. This case
		/// therefore uses Utils.IsVisible instead.
		/// </summary>
		private			bool			IsVisible(Control control)
										{
											if (_parentControl != null && !_parentControl.Visible)
												return Utils.IsVisible(control);
											return control.Visible;
										}
	}
}
