/*
 * Ranks the brokers trading one security by quantity and cash value, in a grid bound to a sortable
 * list that a data sync fills from a shared broker-statistics group. Choosing a security
 * subscribes to its trade list, attaches the sync to the group's lines and runs a full refresh.
 * The period menu and the inline interval editor build trade filters that RefreshData sets on the
 * group. The Net, Buy and Sell buttons switch the visible columns, the filter flags and the sort.
 * Cell bars are scaled by min/max trackers that follow column visibility. OnLoad creates these
 * trackers and builds the period menu, so it must run before the column events or SetSecurity's
 * menu rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using LorraLin;
using LorraLin.Interface.Core.Properties;
using Timer = System.Timers.Timer;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.UiSupport.Dtg;
using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Feeding
{
	public partial class FrmBrokerRanking : FrmBase
	{
		/// <summary>
		/// True while the interval editor panel is open; SetPeriodType toggles the symbol input
		/// only when this value changes.
		/// </summary>
		private bool _editing;

		/// <summary>
		/// The kind of period last chosen; UpdateFilterText writes the button text only for
		/// Interval.
		/// </summary>
		private PeriodType _periodType = PeriodType.AllDay;
		private ISecurity _security;
		private ISubscription _subscription;
		private DataSubscription _dataSubscription;
		private UiBrokerStatisticsGroup _statsGroup;
		private IRegistry _context;
		private DtgCellBars _dtgCellBars;
		/// <summary>
		/// Starts at MinValue, so the first trade with a valid time always sets it; after that it
		/// only grows.
		/// </summary>
		private TimeSpan _maxTimeDif = TimeSpan.MinValue;
		private string _maxTimeDifDesc;
		/// <summary>
		/// Every period menu item ever created, including the all-day item, so
		/// UnmarkAllFilterMenuItems can uncheck them; entries are added and never removed.
		/// </summary>
		private List<ToolStripMenuItem> _filterItems = new List<ToolStripMenuItem>();
		private ListDataSync2<string, UiBrokerStatisticsLine> _dataSync;
		private UiBrokerStatsLineFilter _filter;
		private SortableBindingList<UiBrokerStatisticsLine> _list;
		private DtgColumnManager _columnManager;
		private LinearGradientBrush _positiveProgressColor;
		private LinearGradientBrush _negativeProgressColor;
		/// <summary>
		/// Maps grid column indexes to the min/max tracker whose range scales that column's cell
		/// bars.
		/// </summary>
		private ListDataSyncMinMaxList<string, UiBrokerStatisticsLine> _minMaxQtyList;
		/// <summary>
		/// Tracks the range of the visible quantity columns, so those columns' bars share one
		/// scale.
		/// </summary>
		private ListDataSyncMinMax<string, UiBrokerStatisticsLine> _minMaxQty;
		/// <summary>
		/// Tracks the range of the visible cash columns, kept apart from quantities because the two
		/// differ in magnitude.
		/// </summary>
		private ListDataSyncMinMax<string, UiBrokerStatisticsLine> _minMaxCashQty;

		public FrmBrokerRanking( IRegistry context )
		{
			// Must come first: every statement after it uses controls that the designer code
			// creates.
			InitializeComponent();

			_context = context;
			_list = new SortableBindingList<UiBrokerStatisticsLine>();
			// Only the designer's columns are shown, each bound through its DataPropertyName.
			dtg.AutoGenerateColumns = false;
			dtg.DataSource = _list;
			// Lines are keyed by UiBrokerStatisticsLine.GetKey and written into _list, which the
			// grid displays.
			_dataSync = new ListDataSync2<string, UiBrokerStatisticsLine>( UiBrokerStatisticsLine.GetKey, _list, this, "BrkRank" );
			// The sync takes its position lookup and sort comparison from the list itself.
			_dataSync.FindPositionCallback = _list.FindPosition;
			_dataSync.CheckSortCompareCallback = _list.Compare;
			_dataSync.AfterItemUpdate += new Action<object, int, UiBrokerStatisticsLine, UiBrokerStatisticsLine>( OnDataSyncAfterItemUpdate );

			_filter = new UiBrokerStatsLineFilter();
			_dataSync.Filter = _filter;

			_columnManager = new DtgColumnManager( this, dtg );

			// The initial ranking is by cash value, largest first: on the list itself (Mono's grid
			// sorts nothing while it has no rows).
			_list.ApplySortCore( colCashQty.DataPropertyName, ListSortDirection.Descending );
		}

		/// <summary>
		/// Records the largest delay seen between a trade's transaction time and the moment its
		/// line is displayed, and logs a warning only when a new maximum is reached. Example: if
		/// the largest delay so far is 1.5 s and a line whose last trade is 2 s old updates,
		/// _maxTimeDif becomes 2 s and one warning is logged; a later 1.8 s delay logs nothing.
		/// </summary>
		private void OnDataSyncAfterItemUpdate( object sender, int rowIndex, UiBrokerStatisticsLine prevItem, UiBrokerStatisticsLine item )
		{
			// Lines with no trade yet, or with an unset transaction time, cannot give a delay.
			if ( item.LastTrade == null )
				return;

			DateTime lastTrade = item.LastTrade.TransactTime;
			if ( lastTrade == DateTime.MinValue )
				return;

			DateTime now = DateTime.Now;
			// ToLocalTime treats the value as UTC unless its Kind is already Local.
			lastTrade = lastTrade.ToLocalTime();
			TimeSpan dif = now.Subtract( lastTrade );
			// An equal or smaller delay is ignored, so the log gets only new maximums.
			if ( _maxTimeDif >= dif )
				return;
			_maxTimeDif = dif;

			string receiveTime = null;
			// The receive time is added to the message only when it was recorded.
			if ( item.LastTrade.ReceiveTime != DateTime.MinValue )
				receiveTime = ", received at " + item.LastTrade.ReceiveTime.ToString( "HH:mm:ss.fff" );
			string msg = string.Format( "MD delay of {0}: {1} data was displayed at {2}{3}.", Print.PrintTime( dif ), lastTrade.ToString( "HH:mm:ss.fff" ), now.ToString( "HH:mm:ss.fff" ), receiveTime );
			_maxTimeDifDesc = msg;
			Log.Warning( "BrokerRanking - " + msg );
		}

		/// <summary>
		/// With editable text, the button shows left, editable and right text together, and
		/// lblFilter is placed over the editable part as a clickable link that opens the interval
		/// editor. Without it, the button shows left plus right text and the link is hidden.
		/// </summary>
		private void SetFilterText( string leftText, string editableText, string rightText )
		{
			if ( !string.IsNullOrEmpty( editableText ) )
			{
				btnPeriod.Text = leftText;
				lblFilter.Margin = new Padding( 3, 0, 3, 0 );
				lblFilter.Top = 5;
				// The two minuses add the label's left margin. Example: width 200, image 16, right
				// margin 3 and left margin 3 give 200 - 16 - 3 + 3 - 12 = 172.
				lblFilter.Left = (btnPeriod.Width - btnPeriod.Image.Width - btnPeriod.Margin.Right) - -lblFilter.Margin.Left - 12;
				lblFilter.Text = editableText;
				btnPeriod.Text += editableText + rightText;
				lblFilter.Visible = true;
				return;
			}

			btnPeriod.Text = leftText + rightText;
			lblFilter.Visible = false;
		}


		private void UpdateFilterShortcuts()
		{
			// Everything after the separator is removed, keeping the all-day item and the
			// separator, so a rebuild does not duplicate entries.
			int menuSlidingStartTime = ctxPeriod.Items.IndexOf( tsiLastFixedPeriodItem );
			while ( ctxPeriod.Items.Count > menuSlidingStartTime + 1 )
				ctxPeriod.Items.RemoveAt( ctxPeriod.Items.Count - 1 );


			SetFilterText( tsiPeriodAllDay.Text, null, null );
			_filterItems.Add( tsiPeriodAllDay );

			// Sliding windows of 1 to 60 minutes.
			ctxPeriod.Items.Add( CreateSlidingStartTimeInMinutesMenuItem( 1 ) );
			ctxPeriod.Items.Add( CreateSlidingStartTimeInMinutesMenuItem( 5 ) );
			ctxPeriod.Items.Add( CreateSlidingStartTimeInMinutesMenuItem( 10 ) );
			ctxPeriod.Items.Add( CreateSlidingStartTimeInMinutesMenuItem( 15 ) );
			ctxPeriod.Items.Add( CreateSlidingStartTimeInMinutesMenuItem( 30 ) );
			ctxPeriod.Items.Add( CreateSlidingStartTimeInMinutesMenuItem( 60 ) );

			ctxPeriod.Items.Add( new ToolStripSeparator() );

			// configured time values are Robot local time
			TimeSpan start = Config.Application.StartOfTradingDay;
			// Effective end-of-day times for the two exchanges.
			TimeSpan endBovespa = Config.User.EffectiveEndOfTradingDayBvsp;
			TimeSpan endBmf = Config.User.EffectiveEndOfTradingDayBmf;

			// convert time value form Robot local time to  GMT 
			UExchangeTimeConversion etc = _context.Get<UExchangeTimeConversion>();
			// Menu items take GMT values; GetIntervalString turns them back into display time for
			// the text.
			start = etc.RobotTimeToGmt( start );
			endBovespa = etc.RobotTimeToGmt( endBovespa );
			endBmf = etc.RobotTimeToGmt( endBmf );

			// The trading-day start gets a window from 5 minutes before to 5 after; each
			// exchange's end gets one from 1 minute before to 10 after. Example: an end of 17:00
			// GMT gives 16:59 to 17:10.
			ctxPeriod.Items.Add( CreateIntervalInMinutesMenuItem( start.Add( TimeSpan.FromMinutes( -5 ) ), start.Add( TimeSpan.FromMinutes( 5 ) ) ));
			ctxPeriod.Items.Add( CreateIntervalInMinutesMenuItem( endBovespa.Add( TimeSpan.FromMinutes( -1 ) ), endBovespa.Add( TimeSpan.FromMinutes( 10 ) ) ));
			ctxPeriod.Items.Add( CreateIntervalInMinutesMenuItem( endBmf.Add( TimeSpan.FromMinutes( -1 ) ), endBmf.Add( TimeSpan.FromMinutes( 10 ) ) ));
		}
		#region ui events


		/// <summary>
		/// Opens the period menu right under the button.
		/// </summary>
		private void btnPeriod_Click( object sender, EventArgs e )
		{
			ctxPeriod.Show( btnPeriod, new Point( 0, btnPeriod.Height ) );
		}

		/// <summary>
		/// Net view shows Qty and CashQty, clears both side filters and ranks by CashQty, largest
		/// first. Each visibility change raises ColumnStateChanged, which updates the min/max
		/// trackers.
		/// </summary>
		private void rbtNet_Click( object sender, EventArgs e )
		{
			colQty.Visible = true;
			colCashQty.Visible = true;
			colBuyQty.Visible = false;
			colSellQty.Visible = false;
			colBuyCashQty.Visible = false;
			colSellCashQty.Visible = false;

			_filter.FilterBuyQty = false;
			_filter.FilterSellQty = false;
			_list.ApplySortCore( colCashQty.DataPropertyName, ListSortDirection.Descending );
			RefreshData();
		}

		/// <summary>
		/// Buy view shows only the buy quantity columns, sets the buy filter flag and ranks by
		/// BuyCashQty, largest first.
		/// </summary>
		private void rbtBuy_Click( object sender, EventArgs e )
		{
			colBuyQty.Visible = true;
			colBuyCashQty.Visible = true;
			colCashQty.Visible = false;
			colQty.Visible = false;
			colSellQty.Visible = false;
			colSellCashQty.Visible = false;

			_filter.FilterBuyQty = true;
			_filter.FilterSellQty = false;
			_list.ApplySortCore( colBuyCashQty.DataPropertyName, ListSortDirection.Descending );
			RefreshData();
		}

		/// <summary>
		/// Sell view mirrors the buy view with the sell columns and the sell filter flag.
		/// </summary>
		private void rbtSell_Click( object sender, EventArgs e )
		{
			colSellQty.Visible = true;
			colSellCashQty.Visible = true;
			colCashQty.Visible = false;
			colQty.Visible = false;
			colBuyQty.Visible = false;
			colBuyCashQty.Visible = false;

			_filter.FilterBuyQty = false;
			_filter.FilterSellQty = true;
			_list.ApplySortCore( colSellCashQty.DataPropertyName, ListSortDirection.Descending );
			RefreshData();
		}

		/// <summary>
		/// The clicked item's Tag holds the filter built when the menu was made. A security must be
		/// set first, because RefreshData writes the filter to the statistics group.
		/// </summary>
		private void OnSlidingStartTimeClick( object sender, EventArgs e )
		{
			if ( _statsGroup == null )
			{
				ShowSecurityNotSetMsgBox();
				return;
			}

			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			UiBrokerStatisticsTradeFilter startTimeInMinutes = (UiBrokerStatisticsTradeFilter)item.Tag;
			Log.Trace( "BrokerRanking - Sliding start time item clicked: " + startTimeInMinutes );
			SetPeriodType( PeriodType.SlidingStartTime, false );
			UnmarkAllFilterMenuItems();
			SetFilterText( item.Text, null, null );
			item.Checked = true;
			RefreshData( startTimeInMinutes );
		}

		/// <summary>
		/// SetPeriodType must run before UpdateFilterText, which writes text only when the type is
		/// already Interval.
		/// </summary>
		private void OnIntervalItemClick( object sender, EventArgs e )
		{
			if ( _statsGroup == null )
			{
				ShowSecurityNotSetMsgBox();
				return;
			}

			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			UiBrokerStatisticsTradeFilter filter = (UiBrokerStatisticsTradeFilter)item.Tag;
			Log.Trace( "BrokerRanking - Interval item clicked: " + filter );
			UnmarkAllFilterMenuItems();
			SetPeriodType( PeriodType.Interval, false );
			UpdateFilterText( filter );
			item.Checked = true;
			RefreshData( filter );
		}

		/// <summary>
		/// The interval string is passed as the editable part, so clicking it opens the editor
		/// prefilled with these times.
		/// </summary>
		private void UpdateFilterText( UiBrokerStatisticsTradeFilter filter )
		{
			switch ( _periodType )
			{
				case PeriodType.Interval:
					SetFilterText( Resources.Interval4 + ": ", GetIntervalString( filter.StartTime, filter.EndTime ), null );
					break;
			}
		}

		/// <summary>
		/// A new default filter stands for the whole day.
		/// </summary>
		private void tsiPeriodAllDay_Click( object sender, EventArgs e )
		{
			if ( _statsGroup == null )
			{
				ShowSecurityNotSetMsgBox();
				return;
			}

			SetPeriodType( PeriodType.AllDay, false );
			UnmarkAllFilterMenuItems();
			SetFilterText( tsiPeriodAllDay.Text, null, null );
			tsiPeriodAllDay.Checked = true;
			RefreshData( new UiBrokerStatisticsTradeFilter() );
		}

		#endregion

		/// <summary>
		/// Example: 5 makes an item labelled "5 min" whose Tag is FromSlidingStartTimeInMinutes(5).
		/// </summary>
		private ToolStripMenuItem CreateSlidingStartTimeInMinutesMenuItem( int minutes )
		{
			ToolStripMenuItem item = new ToolStripMenuItem( minutes + " min" );
			item.Tag = UiBrokerStatisticsTradeFilter.FromSlidingStartTimeInMinutes( minutes );
			item.Click += OnSlidingStartTimeClick;
			_filterItems.Add( item );
			return item;
		}

		/// <summary>
		/// The text is built from the values as given; whole days are then stripped before the
		/// filter is stored. Example: an end of 23:55 plus 10 minutes is 1.00:05 and is stored as
		/// 00:05.
		/// </summary>
		private ToolStripMenuItem CreateIntervalInMinutesMenuItem( TimeSpan start, TimeSpan end )
		{
			string text = GetIntervalString( start, end );

			// brokerRanking needs GMT times 
			if ( start.Days != 0 )
				start = start.Add( TimeSpan.FromDays( -start.Days ) );

			if ( end.Days != 0 )
				end = end.Add( TimeSpan.FromDays( -end.Days ) );

			ToolStripMenuItem item = new ToolStripMenuItem( text );
			item.Tag = UiBrokerStatisticsTradeFilter.FromInterval( start, end );
			item.Click += OnIntervalItemClick;
			_filterItems.Add( item );

			return item;
		}

		/// <summary>
		/// Converts both GMT times to display time for the current security and formats them as
		/// hours and minutes, with the lower-cased ToAbrev2 resource between them. Days are dropped
		/// because only Hours and Minutes are read.
		/// </summary>
		private string GetIntervalString( TimeSpan start, TimeSpan end )
		{
			UExchangeTimeConversion etc = _context.Get<UExchangeTimeConversion>();

			start = etc.DisplayTimeFromGmt( _security, start );
			end = etc.DisplayTimeFromGmt( _security, end );

			return start.Hours.ToString( "D2" ) + ":" + start.Minutes.ToString( "D2" ) + " " + Resources.ToAbrev2.ToLower() + " " + end.Hours.ToString( "D2" ) + ":" + end.Minutes.ToString( "D2" );
		}

		/// <summary>
		/// The hour and minute arguments are taken as GMT, the same as the TimeSpan overload
		/// expects.
		/// </summary>
		private ToolStripMenuItem CreateIntervalInMinutesMenuItem( int startHour, int startMin, int endHour, int endMin )
		{
			TimeSpan start = new TimeSpan( startHour, startMin, 0 );
			TimeSpan end = new TimeSpan( endHour, endMin, 0 );
			return CreateIntervalInMinutesMenuItem( start, end );
		}

		/// <summary>
		/// Swaps the filter panel for the interval editor while editing. Enter and Esc map to
		/// accept and reject only while an interval is being edited.
		/// </summary>
		private void SetPeriodType( PeriodType type, bool editing )
		{
			if (_editing != editing)
			{
				// The symbol input is disabled during editing so typing goes to the time boxes.
				ucSymbolInput.Active = !editing;
			}
			_editing = editing;
			_periodType = type;

			pnlIntervalEdit.Visible = type == PeriodType.Interval && editing;
			pnlFilter.Visible = !editing;

			if (editing && type == PeriodType.Interval)
			{
				AcceptButton = btnAcceptInterval;
				CancelButton = btnRejectInterval;
			}
			else
			{
				AcceptButton = null;
				CancelButton = null;
			}
		}

		private void lblFilter_MouseEnter( object sender, EventArgs e )
		{
			lblFilter.Font = Utils.SetFontUnderline( lblFilter.Font, true );
		}

		private void lblFilter_MouseLeave( object sender, EventArgs e )
		{
			lblFilter.Font = Utils.SetFontUnderline( lblFilter.Font, false );
		}

		/// <summary>
		/// Fills the four boxes with the current filter's start and end, converted to the
		/// security's exchange display time, then opens the editor.
		/// </summary>
		private void lblFilter_Click( object sender, EventArgs e )
		{
			UiBrokerStatisticsTradeFilter filter = _statsGroup.Filter;

			// real time --> BRT conv.
			UExchangeTimeConversion etc = _context.Get<UExchangeTimeConversion>();
			TimeSpan start = etc.DisplayTimeFromGmt( _security.Exchange, filter.StartTime );
			TimeSpan end = etc.DisplayTimeFromGmt( _security.Exchange, filter.EndTime );

			// The first call sets the type to Interval without editing, so the second call reads
			// Interval from _periodType and opens the editor.
			SetPeriodType( PeriodType.Interval, false );
			txtIntervalStartHour.Text = start.Hours.ToString( "D2" );
			txtIntervalStartMin.Text = start.Minutes.ToString( "D2" );
			txtIntervalEndHour.Text = end.Hours.ToString( "D2" );
			txtIntervalEndMin.Text = end.Minutes.ToString( "D2" );
			txtIntervalStartHour.Focus();
			SetPeriodType( _periodType, true );
		}

		/// <summary>
		/// Parses the four boxes; if several are invalid, the last one checked sets the message
		/// shown. On success it closes the editor, converts display time to GMT and applies a new
		/// interval filter.
		/// </summary>
		private void btnAcceptInterval_Click( object sender, EventArgs e )
		{
			string error = null;
			int startHour;
			if ( !int.TryParse( txtIntervalStartHour.Text, out startHour ) )
				error = string.Format( Resources.InavlidNumberOnFieldX, Resources.StartTimeTitle );

			int startMin;
			if ( !int.TryParse( txtIntervalStartMin.Text, out startMin ) )
				error = string.Format( Resources.InavlidNumberOnFieldX, Resources.StartTimeTitle );

			int endHour;
			if ( !int.TryParse( txtIntervalEndHour.Text, out endHour ) )
				error = string.Format( Resources.InavlidNumberOnFieldX, Resources.EndTimeTitle );

			int endMin;
			if ( !int.TryParse( txtIntervalEndMin.Text, out endMin ) )
				error = string.Format( Resources.InavlidNumberOnFieldX, Resources.EndTimeTitle );

			if ( !string.IsNullOrEmpty( error ) )
			{
				Log.Error( "Error accepting typed interval: {0}", error );
				MessageBox.Show( this, error, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			// The editor is closed before the new filter is built, keeping the current period
			// type.
			SetPeriodType( _periodType, false );
			TimeSpan start = new TimeSpan( startHour, startMin, 0 );
			TimeSpan end = new TimeSpan( endHour, endMin, 0 );

			// BRT --> real time conv.
			UExchangeTimeConversion etc = _context.Get<UExchangeTimeConversion>();
			start = etc.DisplayTimeToGmt( _security.Exchange, start );
			end = etc.DisplayTimeToGmt( _security.Exchange, end );

			// A new filter: the group's may be a period menu entry's, which keeps its own interval.
			UiBrokerStatisticsTradeFilter filter = UiBrokerStatisticsTradeFilter.FromInterval( start, end );
			UpdateFilterText( filter );
			RefreshData( filter );
		}

		/// <summary>
		/// Closes the editor; the filter and the button text stay as they were.
		/// </summary>
		private void btnRejectInterval_Click( object sender, EventArgs e )
		{
			SetPeriodType( _periodType, false );
		}

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			// Without a security chosen yet, the data manager's default one is used for price and
			// time display.
			_security = _security ?? DataManager.DefaultSecurity;

			// Only columns visible at load feed the trackers; later changes arrive through
			// OnDtgColumnStateChanged.
			_minMaxCashQty = new ListDataSyncMinMax<string, UiBrokerStatisticsLine>( _dataSync );
			if ( colCashQty.Visible )
				_minMaxCashQty.AddField( "CashQty" );
			if ( colBuyCashQty.Visible )
				_minMaxCashQty.AddField( "BuyCashQty" );
			if ( colSellCashQty.Visible )
				_minMaxCashQty.AddField( "SellCashQty" );

			_minMaxQty = new ListDataSyncMinMax<string, UiBrokerStatisticsLine>( _dataSync );
			if ( colQty.Visible )
				_minMaxQty.AddField( "Qty" );
			if ( colBuyQty.Visible )
				_minMaxQty.AddField( "BuyQty" );
			if ( colSellQty.Visible )
				_minMaxQty.AddField( "SellQty" );

			// Links each bar column's index and field to its tracker. The sell columns get an
			// extra -1 argument that the other columns don't take.
			_minMaxQtyList = new ListDataSyncMinMaxList<string, UiBrokerStatisticsLine>( _list );
			_minMaxQtyList.AddMinMaxColumn( _minMaxCashQty, colCashQty.Index, "CashQty" );
			_minMaxQtyList.AddMinMaxColumn( _minMaxCashQty, colBuyCashQty.Index, "BuyCashQty" );
			_minMaxQtyList.AddMinMaxColumn( _minMaxCashQty, colSellCashQty.Index, "SellCashQty", -1 );
			_minMaxQtyList.AddMinMaxColumn( _minMaxQty, colQty.Index, "Qty" );
			_minMaxQtyList.AddMinMaxColumn( _minMaxQty, colBuyQty.Index, "BuyQty" );
			_minMaxQtyList.AddMinMaxColumn( _minMaxQty, colSellQty.Index, "SellQty", -1 );

			// For each cell, the bars ask the column map for that cell's value range.
			_dtgCellBars = new DtgCellBars( dtg );
			_dtgCellBars.SetCellProgressCallback( _minMaxQtyList.GetValueRange );
			_dtgCellBars.AllMargin = 1;

			// Gradients start 100 px wide; OnDtgColumnWidthChanged rebuilds them to match the
			// widest visible bar column.
			_positiveProgressColor = new LinearGradientBrush( new Point( 0, 0 ), new Point( 100, 0 ), Color.FromArgb( 172, 200, 240 ), Color.FromArgb( 116, 170, 244 ) );
			_negativeProgressColor = new LinearGradientBrush( new Point( 0, 0 ), new Point( 100, 0 ), Color.FromArgb( 247, 196, 196 ), Color.FromArgb( 247, 138, 138 ) );

			_dtgCellBars.PositiveProgressColor = _positiveProgressColor;
			_dtgCellBars.NegativeProgressColor = _negativeProgressColor;

			rbtBuy.Text = Resources.Buy1;
			rbtSell.Text = Resources.Sell1;

			SetFilterText( tsiPeriodAllDay.Text, null, null );

			txtIntervalStartHour.KeyDown += OnIntervalEditKeyDown;
			txtIntervalStartMin.KeyDown += OnIntervalEditKeyDown;
			txtIntervalEndHour.KeyDown += OnIntervalEditKeyDown;
			txtIntervalEndMin.KeyDown += OnIntervalEditKeyDown;

			// Hooked here, after the trackers exist, because both handlers use them.
			dtg.ColumnStateChanged += OnDtgColumnStateChanged;
			dtg.ColumnWidthChanged += OnDtgColumnWidthChanged;

			// Needs _context and _security, both available by now, to build the interval menu
			// text.
			UpdateFilterShortcuts();
		}

		/// <summary>
		/// Releases the trade subscription, detaches the sync from the group and releases the data
		/// subscription; each is done only if it exists.
		/// </summary>
		protected override void OnClosed( EventArgs e )
		{
			base.OnClosed( e );
			if ( _subscription != null )
			{
				_subscription.Unsubscribe();
				_subscription = null;
			}
			if ( _statsGroup != null )
				_statsGroup.Lines.RemoveSync( _dataSync );
			if ( _dataSubscription != null )
			{
				_dataSubscription.Unsubscribe();
				_dataSubscription = null;
			}
		}

		/// <summary>
		/// Header cells have row index -1 and no bound line, so they are left unformatted.
		/// </summary>
		private void dtg_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e )
		{
			UiBrokerStatisticsLine line = null;
			if ( e.RowIndex != -1 )
			{
				DataGridViewRow row = dtg.Rows[e.RowIndex];
				line = (UiBrokerStatisticsLine)row.DataBoundItem;
			}

			DataGridViewColumn col = dtg.Columns[e.ColumnIndex];

			if ( line != null )
			{
				switch ( col.DataPropertyName )
				{
					case "BuyAvgPx":
					case "SellAvgPx":
						// MinValue means no trades on that side and is shown blank; other prices
						// are printed by the security's price rules.
						double avgPx = (double)e.Value;
						if ( avgPx != double.MinValue )
							e.Value = Utils.PrintPrice( _security, avgPx );
						else
							e.Value = "";
						break;
				}
			}
		}

		/// <summary>
		/// Keeps each tracker's field set equal to the visible columns of its kind, so bars scale
		/// only against shown values; the grid is then redrawn.
		/// </summary>
		private void OnDtgColumnStateChanged( object sender, DataGridViewColumnStateChangedEventArgs e )
		{
			switch ( e.StateChanged )
			{
				case DataGridViewElementStates.Visible:
					{
						switch ( e.Column.DataPropertyName )
						{
							case "Qty":
							case "BuyQty":
							case "SellQty":
								if ( e.Column.Visible )
									_minMaxQty.AddField( e.Column.DataPropertyName );
								else
									_minMaxQty.RemoveField( e.Column.DataPropertyName );
								dtg.Invalidate();
								break;
							case "CashQty":
							case "BuyCashQty":
							case "SellCashQty":
								if ( e.Column.Visible )
									_minMaxCashQty.AddField( e.Column.DataPropertyName );
								else
									_minMaxCashQty.RemoveField( e.Column.DataPropertyName );
								dtg.Invalidate();
								break;
						}
						break;
					}
			}
		}

		/// <summary>
		/// Rebuilds both gradients to span the widest visible bar column, so colours change at the
		/// same rate across columns. Example: CashQty 120 px and Qty 90 px visible give a gradient
		/// from 0 to 120. With none visible, maxWidth stays MinValue and the brushes are kept.
		/// </summary>
		private void OnDtgColumnWidthChanged( object sender, DataGridViewColumnEventArgs e )
		{
			int maxWidth = int.MinValue;
			if ( colCashQty.Visible && colCashQty.Width > maxWidth )
				maxWidth = colCashQty.Width;
			if ( colBuyCashQty.Visible && colBuyCashQty.Width > maxWidth )
				maxWidth = colBuyCashQty.Width;
			if ( colSellCashQty.Visible && colSellCashQty.Width > maxWidth )
				maxWidth = colSellCashQty.Width;

			if ( colQty.Visible && colQty.Width > maxWidth )
				maxWidth = colQty.Width;
			if ( colBuyQty.Visible && colBuyQty.Width > maxWidth )
				maxWidth = colBuyQty.Width;
			if ( colSellQty.Visible && colSellQty.Width > maxWidth )
				maxWidth = colSellQty.Width;

			if ( maxWidth != int.MinValue )
			{
				_positiveProgressColor = new LinearGradientBrush( new Point( 0, 0 ), new Point( maxWidth, 0 ), _positiveProgressColor.LinearColors[ 0 ], _positiveProgressColor.LinearColors[ 1 ] );
				_negativeProgressColor = new LinearGradientBrush( new Point( 0, 0 ), new Point( maxWidth, 0 ), _negativeProgressColor.LinearColors[ 0 ], _negativeProgressColor.LinearColors[ 1 ] );
				_dtgCellBars.PositiveProgressColor = _positiveProgressColor;
				_dtgCellBars.NegativeProgressColor = _negativeProgressColor;
				dtg.Invalidate();
			}
		}

		private void ucSymbolInput_SecuritySet( object sender, ISecurity sec )
		{
			SetSecurity( sec );
		}


		public override void LoadState( XmlDocument doc, XmlElement elem )
		{
			base.LoadState( doc, elem );

			// A saved symbol is set in the input box and the box is hidden; with none, the box is
			// shown and focused for typing.
			string security = Xml.GetElementText( elem, "Security" );
			if ( !string.IsNullOrEmpty( security ) )
			{
				ucSymbolInput.SetSecuriryOrCreateRef( security );
				ucSymbolInput.Visible = false;
				UpdateFormTitle();
			}
			else
			{
				ucSymbolInput.Visible = true;
				ucSymbolInput.Focus();
			}
		}

		public override void SaveState( XmlDocument doc, XmlElement elem )
		{
			base.SaveState( doc, elem );
			// The symbol the window shows, not the box's text, is what LoadState passes back.
			Xml.SetElementText( elem, "Security", _security.Symbol );
		}

		/// <summary>
		/// Up and Down step the focused time box by one.
		/// </summary>
		private void OnIntervalEditKeyDown( object sender, KeyEventArgs e )
		{
			switch ( e.KeyCode )
			{
				case Keys.Up:
					AddToNumber( sender, 1 );
					break;
				case Keys.Down:
					AddToNumber( sender, -1 );
					break;
			}
		}

		/// <summary>
		/// The box's Tag holds its wrap limit, 24 for hours and 60 for minutes. Example: hour 23
		/// plus 1 reaches 24 and wraps to 00; minute 00 minus 1 gives -1 and becomes 59. Text that
		/// is not a number is logged and left as is.
		/// </summary>
		private void AddToNumber( object sender, int value )
		{
			TextBox txt = sender as TextBox;
			if ( txt != null )
			{
				int number;
				if ( !int.TryParse( txt.Text, out number ) )
				{
					Log.Error( "Could not parse TextBox '{0}' value '{1}' to an int.", txt.Name, txt.Text );
					return;
				}

				if ( value > 0 )
				{
					int max = Convert.ToInt32( txt.Tag );
					number += value;
					if ( number >= max )
						number -= max;
					txt.Text = number.ToString( "D2" );
				}
				else if ( value < 0 )
				{
					number += value;
					if ( number < 0 )
					{
						int max = Convert.ToInt32( txt.Tag );
						number += max;
					}
					txt.Text = number.ToString( "D2" );
				}
			}
		}


		/// <summary>
		/// Switches the window to a new security. The trade subscription and the data subscription
		/// are each replaced new-before-old. The sync is moved from the old statistics group to the
		/// new one, the cash format is set and a full refresh runs. The period menu is rebuilt when
		/// the exchange changes, since its times depend on the exchange.
		/// </summary>
		private void SetSecurity( ISecurity sec )
		{
			bool byExchange = false;
			if ( _security == null || _security.Exchange != sec.Exchange )
				byExchange = true;
			_security = sec;

			ISubscription oldSubscription = _subscription;
			_subscription = FeedDataMngr.SubscriptionManager.Subscribe( sec, "Broker Rank", SubscriptionSource.TradeList, MDEntryType.Trade );
			if ( _subscription == null )
				Log.Error( "Could not subscribe TradeList for '{0}'", sec.ShortDesc );
			FeedDataMngr.SubscriptionManager.CheckRequestSnapshot( sec, MDEntryType.Trade, 0, "Broke Rank", SubscriptionSource.TradeList );
			if ( oldSubscription != null )
				oldSubscription.Unsubscribe();

			UiBrokerStatisticsGroup brokerStats = GetOrCreateBrokerStats( sec );
			// With no group, the method stops after the security and the trade subscription have
			// already been switched.
			if ( brokerStats == null )
			{
				Log.Error( "BrokerStatus object not found for '{0}'", sec.ShortDesc );
				return;
			}

			CompositeDataSync<string, UiBrokerStatisticsLine> newStats = brokerStats.Lines;
			// Detaches from the old group's lines before _statsGroup is replaced.
			if ( _statsGroup != null )
				_statsGroup.Lines.RemoveSync( _dataSync );
			_statsGroup = brokerStats;
			ctxPeriod.Enabled = true;

			DataSubscription oldDataSubscription = _dataSubscription;
			DataSubscriptionSource dataSource = (DataSubscriptionSource)newStats.UserData;
			_dataSubscription = dataSource.CreateSubscription();
			if ( oldDataSubscription != null )
				oldDataSubscription.Unsubscribe();

			int decimals = 2;
			// Decimals follow the price step times the lot. Example: increment 0.01 with no lot
			// gives -floor(log10 0.01) = 2, so N2; with lot 100 the product is 1, giving 0; steps
			// of 1 or more are kept at 0 by Math.Max.
			if ( sec != null )
				decimals = Math.Max( 0, -(int)Math.Floor( Math.Log10( (double)( sec.MinPriceIncrement * ( sec.RoundLot ?? 1 ) ) ) ) );
			colCashQty.DefaultCellStyle.Format = "N" + decimals;
			colBuyCashQty.DefaultCellStyle.Format = "N" + decimals;
			colSellCashQty.DefaultCellStyle.Format = "N" + decimals;

			// The list is emptied, the sync is removed before being added so it is registered
			// once, and the full refresh fills the list anew.
			_dataSync.Clear();
			newStats.RemoveSync( _dataSync );
			newStats.AddSync( _dataSync );
			newStats.FullRefresh( _dataSync, true );
			// Re-sorts descending by whichever column is the current sort.
			_list.ApplySortCore( _list.SortProperty.Name, ListSortDirection.Descending );
			UpdateFormTitle();

			if ( byExchange )
				UpdateFilterShortcuts();
		}

		private void SetSecurity( string symbol )
		{
		}

		/// <summary>
		/// The statistics group is shared through the registry's source, which creates it on first
		/// use.
		/// </summary>
		private UiBrokerStatisticsGroup GetOrCreateBrokerStats( ISecurity sec )
		{
			IUiBrokerStatisticsSource ubss = _context.Get<IUiBrokerStatisticsSource>();
			UiBrokerStatisticsGroup stats = ubss.GetOrCreate( sec );
			return stats;
		}


		private void UpdateFormTitle()
		{
			string text = Resources.BrokersRanking;
			if ( _security != null )
				text += " - " + _security.Symbol;

			Text = text;
		}

		/// <summary>
		/// Runs the group's own data check and reports the result.
		/// </summary>
		private void CheckAllData( object sender, EventArgs e )
		{
			if ( _statsGroup == null )
			{
				MessageBox.Show( this, "No Security assigned.", FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}

			string errors = _statsGroup.CheckData();
			if ( string.IsNullOrEmpty( errors ) )
			{
				MessageBox.Show( this, "No errors found.", FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Information );
				return;
			}

			MessageBox.Show( this, "At least 1 error found: " + errors, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
		}

		private void UnmarkAllFilterMenuItems()
		{
			foreach ( ToolStripMenuItem item in _filterItems )
				item.Checked = false;
		}

		/// <summary>
		/// The grid is unbound while the group's filter changes and rebound afterwards. Callers
		/// must ensure _statsGroup is set.
		/// </summary>
		private void RefreshData( UiBrokerStatisticsTradeFilter newFilter )
		{
			dtg.DataSource = null;
			_statsGroup.Filter = newFilter;
			dtg.DataSource = _list;
		}

		/// <summary>
		/// With no security yet (Compra, Venda or Líquido clicked first) only the columns switch;
		/// SetSecurity's full refresh then applies the line filter.
		/// </summary>
		private void RefreshData()
		{
			if ( _statsGroup != null )
				RefreshData( _statsGroup.Filter );
		}

		private void ShowSecurityNotSetMsgBox()
		{
			MessageBox.Show( this, Resources.SecuritiesNotFound, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Information );
		}
	}
}
