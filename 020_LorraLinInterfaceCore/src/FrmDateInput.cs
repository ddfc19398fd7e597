/*
 * Shows a MonthCalendar for picking dates and for marking working days, which are stored as the
 * calendar's bolded dates and counted into the read-only total box and NumWorkDays. A click on a
 * single day toggles its bolding, and the context menu marks or unmarks the whole selected range,
 * skipping Saturdays and Sundays when marking. While a border is dragged, a timer polls the
 * cursor, rounds the wanted size to whole months, and pins the form to the resulting calendar
 * size. Shown does the first sizing, for up to three months across.
 */
namespace LorraLin.Interface.Core
{
	using Resources = Properties.Resources;

	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class FrmDateInput : Form
	{
		// ==============================================================================
		// 
		// Fields
		// 
		// ==============================================================================

		private bool _markDays = true;
		private bool _multiSelect;

		/// <summary>
		/// Edges being dragged, chosen in ResizeBegin from the cursor's quadrant and reset to None
		/// in ResizeEnd; timer_Tick acts only while it is not None.
		/// </summary>
		private AnchorStyles _resizeBorder;


		// ==============================================================================
		// 
		// Constructors
		// 
		// ==============================================================================

		public FrmDateInput()
		{
			InitializeComponent();

			// Goes through the setter so the context menu is actually attached to the calendar;
			// the field initializer alone sets the flag but leaves the calendar without a menu.
			MarkDays = true;
		}

		// ==============================================================================
		// 
		// Properties
		// 
		// ==============================================================================

		public bool MarkDays
		{
			get
			{
				return _markDays;
			}
			set
			{
				_markDays = value;
				// With marking off the menu is removed and cal_MouseUp returns at once, so no
				// dates can be bolded from the UI.
				if (value)
				{
					cal.ContextMenuStrip = ctx;
				}
				else
				{
					cal.ContextMenuStrip = null;
				}
			}
		}

		public DateTime MinDate
		{
			get
			{
				return cal.MinDate;
			}
			set
			{
				cal.MinDate = value;
			}
		}

		public DateTime MaxDate
		{
			get
			{
				return cal.MaxDate;
			}
			set
			{
				cal.MaxDate = value;
			}
		}

		public bool MultiSelect
		{
			get
			{
				return _multiSelect;
			}
			set
			{
				this._multiSelect = value;
				// Only false changes the calendar, capping selection at one day; setting true
				// leaves MaxSelectionCount as it is (3000 from the designer unless it was lowered
				// before).
				if (!value) { cal.MaxSelectionCount = 1; };
			}
		}

		public bool TotalDaysVisible
		{
			get
			{
				return txtNumWorkDays.Visible;
			}
			set
			{
				txtNumWorkDays.Visible = value;
				lblNumWorkDays.Visible = value;
			}
		}

		public MonthCalendar Calendar
		{
			get
			{
				return cal;
			}
		}

		public int NumWorkDays
		{
			get
			{
				// Counts every bolded date, including any added through the Calendar property
				// rather than this form's handlers.
				return cal.BoldedDates.Length;
			}
		}

		public DateTime SingleSelectedDate
		{
			get
			{
				// Throws unless the selection is exactly one day.
				if (cal.SelectionStart != cal.SelectionEnd)
				{
					throw new InvalidOperationException("Multiple dates are selected.");
				}
				return cal.SelectionStart;
			}
		}

		public IEnumerable<DateTime> SelectedDates
		{
			get
			{
				List<DateTime> dates = new List<DateTime>();
				// Walks day by day from the start date through SelectionEnd inclusive; a selection
				// from the 3rd to the 5th yields three dates.
				var d = cal.SelectionStart.Date;
				for (; d <= cal.SelectionEnd; d = d.AddDays(1))
				{
					dates.Add(d);
				}
				return dates;
			}
		}
		// ==============================================================================
		// 
		// Events
		// 
		// ==============================================================================

		#region Calendar Events

		private void cal_MouseUp(object sender, MouseEventArgs e)
		{
			if (!_markDays) return;

			DateTime end = cal.SelectionEnd;
			
			TimeSpan daysSpan = end.Subtract(cal.SelectionStart);
			// Adds 0.5 before truncating so the span rounds to the nearest whole day; 0 means one
			// day is selected.
			int days = (int) (daysSpan.TotalDays + 0.5);
			// Only a one-day selection whose mouse Y lies below cal.Top + 60 toggles; clicks
			// nearer the top change nothing.
			if (days == 0 && e.Y > cal.Top+60) 
			{
				DateTime date = cal.SelectionStart;
				if (!cal.BoldedDates.Contains(date))
				{
					cal.AddBoldedDate(date);
				}
				else
				{
					cal.RemoveBoldedDate(date);
				}
				// The count is refreshed, then UpdateBoldedDates repaints, since adding or
				// removing a bolded date does not redraw the calendar by itself.
				UpdateNumWorkDays();
				cal.UpdateBoldedDates();
			}
		}

		#endregion

		#region Resizing Events

		private void UpdateNumWorkDays()
		{
			// N0 gives a whole number with group separators.
			txtNumWorkDays.Text = cal.BoldedDates.Length.ToString("N0");
		}

		private void UpdateCalendarSizeAndPosition(int desiredLeft, int desiredTop, int desiredWidth, int desiredHeight)
		{
			// Rounds to the nearest whole number of months; a width of 500 with 227-pixel months
			// gives 2.2, so 2 columns.
			var cols = (int) Math.Round((double) ((float) desiredWidth / cal.SingleMonthSize.Width));
			var rows = (int) Math.Round((double) ((float) desiredHeight / cal.SingleMonthSize.Height));

			// need at least one col
			cols = Math.Max(1, cols);
			rows = Math.Max(1, rows);

			cal.CalendarDimensions = new Size(cols, rows);

			// Read back because the control may not accept the requested dimensions as given.
			cols = cal.CalendarDimensions.Width;
			rows = cal.CalendarDimensions.Height;

			// With a single column the label is hidden and only the box shows.
			lblNumWorkDays.Visible = txtNumWorkDays.Visible && (cols != 1);

			// Offsets shrink as the grid grows: 3 columns and 1 row give left -7 and top 1.
			var l = -cols * 5 + 8;
			var t = -rows * 7 + 8;

			cal.Left = l;
			cal.Top = t;

			// Width grows by 2*left+15 and height by 2*top+70 (with left -7 and top 1, by 1 and
			// 72); equal minimum and maximum pin the form, so only this method changes its size.
			if (cal.Size != this.ClientSize)
			{
				Size desiredSize = cal.Size;
				desiredSize.Width += l * 2 + 15;
				desiredSize.Height += t * 2 + 70;
				this.MinimumSize = desiredSize;
				this.MaximumSize = desiredSize;
				this.ClientSize = desiredSize;
			}
		}

		private void FrmWorkDaysCalendar_ResizeBegin(object sender, EventArgs e)
		{
			Point mousePos = this.PointToClient(Cursor.Position);
			// Cursor in the right half picks Right, otherwise Left; the lower half adds Bottom,
			// otherwise Top.
			if (mousePos.X > this.ClientSize.Width / 2)
				_resizeBorder = AnchorStyles.Right;
			else
				_resizeBorder = AnchorStyles.Left;
			if (mousePos.Y > this.ClientSize.Height / 2)
				_resizeBorder |= AnchorStyles.Bottom;
			else
				_resizeBorder |= AnchorStyles.Top;
			timer.Start();
		}

		private void FrmWorkDaysCalendar_ResizeEnd(object sender, EventArgs e)
		{
			_resizeBorder = AnchorStyles.None;
			timer.Stop();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (_resizeBorder != AnchorStyles.None)
			{
				Point mousePos = this.PointToClient(Cursor.Position);
				int nl = this.Left;
				int nt = this.Top;
				int nw = cal.Width;
				int nh = cal.Height;
				// Only right and bottom drags follow the cursor; for a left or top drag the
				// current calendar size is kept, so the grid does not change.
				if ((_resizeBorder & AnchorStyles.Right) != 0) nw = mousePos.X;
				if ((_resizeBorder & AnchorStyles.Bottom) != 0) nh = mousePos.Y;
				UpdateCalendarSizeAndPosition(this.Left, this.Top, nw, nh);
			}
		}

		private void FrmWorkDaysCalendar_Shown(object sender, EventArgs e)
		{
			// Months are counted inclusively, so January to March of one year gives 3; the width
			// asked for is at most three months.
			int calMinMonths = cal.MinDate.Month + cal.MinDate.Year * 12;
			int calMaxMonths = cal.MaxDate.Month + cal.MaxDate.Year * 12;
			int calMonths = calMaxMonths - calMinMonths + 1;

			UpdateCalendarSizeAndPosition(this.Left, this.Top, cal.SingleMonthSize.Width * Math.Min(calMonths, 3), this.ClientSize.Height);
			UpdateNumWorkDays();
		}

		#endregion

		#region CalendarContextMenu

		private void tsiMark_Click(object sender, EventArgs e)
		{
			this.MarkRange(cal.SelectionStart, cal.SelectionEnd, true);
		}

		private void tsiUnmark_Click(object sender, EventArgs e)
		{
			this.MarkRange(cal.SelectionStart, cal.SelectionEnd, false);
		}

		private void MarkRange(DateTime start, DateTime end, bool mark)
		{
			// Runs from start to end inclusive, one day per step.
			for (var d = start; d <= end; d = d.AddDays(1))
			{
				// Weekends are skipped only when marking; unmarking removes every day in the
				// range.
				bool isWeekend = (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday);
				if (mark)
				{
					if (!isWeekend)
						cal.AddBoldedDate(d);
				}
				else
				{
					cal.RemoveBoldedDate(d);
				}
			}
			UpdateNumWorkDays();
			cal.UpdateBoldedDates();
		}

		#endregion

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes a form shown with ShowDialog and hands the result to the
			// caller.
			this.DialogResult = DialogResult.Cancel;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
	}

}
