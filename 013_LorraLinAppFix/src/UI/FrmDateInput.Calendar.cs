/*
 * A dialog built around a month calendar where bolded dates count as marked days. Clicking a
 * single date toggles its mark, and the context menu marks or unmarks the selected range, skipping
 * Saturdays and Sundays when marking. The read-only box shows the number of bolded dates, which is
 * also exposed as NumWorkDays. While the user drags a border, a timer polls the cursor, works out
 * how many month grids fit, and pins the form to the calendar's size. When the form is first
 * shown, the layout is sized to at most three months, based on the span from MinDate to MaxDate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.App.Fix.Properties;

namespace LorraLin.App.Fix.UI
{
    public partial class FrmDateInput : Form
    {
        private bool _multiSelect;
        private bool _markDays = true;
        private AnchorStyles _resizeBorder;

        public FrmDateInput()
        {
            InitializeComponent();

            // The field already starts true, but only the setter attaches the context menu, so the
            // setter is called here.
            MarkDays = true;
        }

        public bool MarkDays
        {
            get => _markDays;
            set
            {
                _markDays = value;

                // The mark and unmark menu is offered only while marking is enabled.
                if(value) cal.ContextMenuStrip = ctx;
                else cal.ContextMenuStrip = null;
            }
        }

        public DateTime MinDate
        {
            get => cal.MinDate;
            set => cal.MinDate = value;
        }

        public DateTime MaxDate
        {
            get => cal.MaxDate;
            set => cal.MaxDate = value;
        }

        public bool MultiSelect
        {
            get => _multiSelect;
            set
            {
                _multiSelect = value;

                // Setting true leaves MaxSelectionCount as it is, so the designer's limit holds
                // only if it was never set to false.
                if(!value)
                    cal.MaxSelectionCount = 1;
            }
        }

        public bool TotalDaysVisible
        {
            get => txtNumWorkDays.Visible;
            set
            {
                txtNumWorkDays.Visible = value;
                lblNumWorkDays.Visible = value;
            }
        }

        public MonthCalendar Calendar => cal;

        /// <summary>
        /// This counts bolded (marked) dates, not the selected dates.
        /// </summary>
        public int NumWorkDays => cal.BoldedDates.Length;

        public DateTime SingleSelectedDate
        {
            get
            {
                // A range selection throws, so callers must check MultiSelect or catch the
                // exception.
                if(cal.SelectionStart != cal.SelectionEnd)
                    throw new InvalidOperationException("Multiple dates are selected.");

                return cal.SelectionStart;
            }
        }

        public IEnumerable<DateTime> SelectedDates
        {
            get
            {
                List<DateTime> dates = new List<DateTime>();

                // The range is inclusive, so selecting the 3rd to the 5th yields three dates, and
                // a single click yields one.
                for(DateTime d = cal.SelectionStart; d <= cal.SelectionEnd; d = d.AddDays(1))
                    dates.Add(d);

                return dates;
            }
        }

        private void cal_MouseUp(object sender, MouseEventArgs e)
        {
            if(!_markDays) return;

            // The day difference is rounded, so a single-date selection gives 0. Clicks no lower
            // than cal.Top + 60 are ignored, so clicks in that upper area never toggle a mark.
            if((int)(cal.SelectionEnd.Subtract(cal.SelectionStart).TotalDays + 0.5) == 0 && e.Y > cal.Top + 60)
            {
                DateTime dt = cal.SelectionStart;

                // Clicking toggles the mark: an unmarked date is added and a marked one is
                // removed.
                if(!cal.BoldedDates.Contains(dt))
                    cal.AddBoldedDate(dt);
                else cal.RemoveBoldedDate(dt);

                UpdateNumWorkDays();

                // Changes to the bolded dates are not painted until this call.
                cal.UpdateBoldedDates();
            }
        }

        private void UpdateNumWorkDays() => txtNumWorkDays.Text = cal.BoldedDates.Length.ToString("N0");

        #region Resizing

        private void UpdateCalendarSizeAndPosition(int desiredLeft, int desiredTop, int desiredWidth, int desiredHeight)
        {
            //*** Calculate the desired dimensions of the calendar, according to the desired size of the container.

            int numColumns = (int)Math.Round(desiredWidth / (float)cal.SingleMonthSize.Width);
            // The counts are rounded to the nearest whole month, so a width of 400 with 180-pixel
            // months gives round(2.22) = 2 columns.
            int numRows = (int)Math.Round(desiredHeight / (float)cal.SingleMonthSize.Height);

            // A tiny drag still leaves one month visible.
            numColumns = Math.Max(1, numColumns);
            numRows = Math.Max(1, numRows);

            //*** Change the size and position of the calendar.

            cal.CalendarDimensions = new Size(numColumns, numRows);

            // The control may adjust the requested dimensions, so the values actually applied are
            // read back for the layout below.
            numColumns = cal.CalendarDimensions.Width;
            numRows = cal.CalendarDimensions.Height;
            
            // With one column the label is hidden; otherwise it follows the text box's visibility.
            lblNumWorkDays.Visible = txtNumWorkDays.Visible && (numColumns == 1 ? false : true);

            // For 3 columns and 1 row, this gives a left of -3*5+8 = -7 and a top of -7+8 = 1.
            int containerLeft = -numColumns * 5 + 8;
            int containerTop = -numRows * 7 + 8;

            //*** Center the calendar

            cal.Left = containerLeft;
            cal.Top = containerTop;
      
            //*** Change the minimum size of the container, if required.

            if(cal.Size != this.ClientSize)
            {
                Size minSize = cal.Size;

                // Both offsets are doubled to pad each side, and the extra 70 in height leaves
                // room for the bottom row of buttons.
                minSize.Width += containerLeft * 2 + 15;
                minSize.Height += containerTop * 2 + 70;

                // Setting the minimum and maximum to the same size locks the form to the calendar
                // until the next recalculation.
                this.MinimumSize = minSize;
                this.MaximumSize = minSize;
                this.ClientSize = minSize;
            }
        }

        private void FrmWorkDaysCalendar_ResizeBegin(object sender, EventArgs e)
        {
            //*** Determine which border the cursor is the closest to.  This border
            //***   will move when the user continues to drag the mouse.

            Point mousePos = PointToClient(Cursor.Position);

            // The client area is split into quadrants, so a press in the lower-right half yields
            // Right|Bottom.
            if(mousePos.X > this.ClientSize.Width / 2)
                _resizeBorder = AnchorStyles.Right;
            else _resizeBorder = AnchorStyles.Left;

            if(mousePos.Y > this.ClientSize.Height / 2)
                _resizeBorder |= AnchorStyles.Bottom;
            else _resizeBorder |= AnchorStyles.Top;

            //*** Start dynamically updating the calendar size/position,
            //***   according to the user's resize action.

            timer.Start();
        }

        private void FrmWorkDaysCalendar_ResizeEnd(object sender, EventArgs e)
        {
            //*** Stop dynamically updateing the calender size/position.

            _resizeBorder = AnchorStyles.None;
            // Clearing _resizeBorder together with stopping the timer makes any tick already
            // queued do nothing.
            timer.Stop();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if(_resizeBorder != AnchorStyles.None)
            {
                //*** Determine the new height/width of the container, based on which
                //***   border the user is dragging (either the right or bottom border).

                Point mousePos = PointToClient(Cursor.Position);
                                
                // A dimension whose border is not being dragged keeps the calendar's current size,
                // so dragging the left or top border alone does not change the layout.
                int desiredWidth = cal.Width;
                int desiredHeight = cal.Height;

                // The cursor's client X becomes the desired width, so X = 600 with 180-pixel
                // months gives 3 columns.
                if((_resizeBorder & AnchorStyles.Right) != 0)
                    desiredWidth = mousePos.X;

                if((_resizeBorder & AnchorStyles.Bottom) != 0)
                    desiredHeight = mousePos.Y;

                //*** Update the size and position of the calendar, according to the
                //***   desired height/width.

                UpdateCalendarSizeAndPosition(this.Left, this.Top, desiredWidth, desiredHeight);
            }
        }

        private void FrmWorkDaysCalendar_Shown(object sender, EventArgs e)
        {
            //*** Show either one, two, or three months at a time, depending on the date range of the calendar.

            int minMonth = cal.MinDate.Month + (cal.MinDate.Year * 12);
            int maxMonth = cal.MaxDate.Month + (cal.MaxDate.Year * 12);

            // Months are counted as year*12 + month, so a MinDate in November and a MaxDate in
            // February of the next year give 4 months, capped to 3 columns.
            int numMonths = maxMonth - minMonth + 1;
            int numCols = Math.Min(numMonths, 3);

            // The current client height is passed, so the row count comes from the form's designed
            // height.
            UpdateCalendarSizeAndPosition(this.Left, this.Top, cal.SingleMonthSize.Width * numCols, this.ClientSize.Height);
            UpdateNumWorkDays();
        }

        #endregion

        #region Context Menu

        private void tsiMark_Click(object sender, EventArgs e)
        {
            MarkRange(cal.SelectionStart, cal.SelectionEnd, true);
        }

        private void tsiUnmark_Click(object sender, EventArgs e)
        {
            MarkRange(cal.SelectionStart, cal.SelectionEnd, false);            
        }

        /// <summary>
        /// Both ends are inclusive. Unmarking also removes weekend dates that were marked by
        /// clicking.
        /// </summary>
        private void MarkRange(DateTime start, DateTime end, bool mark)
        {
            for(DateTime d = start; d <= end; d = d.AddDays(1))
            {
                bool isWeekEnd = d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday;

                if(mark)
                {
                    if(!isWeekEnd)
                        cal.AddBoldedDate(d);
                }
                else cal.RemoveBoldedDate(d);
            }

            UpdateNumWorkDays();
            // The calendar is repainted once, after the whole range has been applied.
            cal.UpdateBoldedDates();
        }

        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown modally closes it and returns this value from
            // ShowDialog.
            DialogResult = DialogResult.Cancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
