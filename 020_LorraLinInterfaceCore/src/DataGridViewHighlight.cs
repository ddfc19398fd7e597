/*
 * Tints DataGridView cells with temporary highlights, either on one cell or on a whole row, where
 * Column -1 marks a row highlight. Add stores each highlight in one of two dictionaries,
 * invalidates the cell or row so the grid raises CellFormatting, and schedules ScheduledRemove
 * with the highlight's Timeout. OnCellFormatting gathers the cell's and the row's highlights and
 * blends each one into the back and selection colors. Fading highlights ask for repeated redraws
 * so the fade animates. Row insert and delete events re-key stored highlights so they stay with
 * their rows. When both dictionaries are locked, the cell dictionary is locked first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    internal class DataGridViewHighlight
    {
        public interface IHighlight
        {
            int Row { get; }
            int Column { get; }
            bool Redraw { get; }
            double Timeout { get; }
            /// <summary>
            /// Changes the passed color in place, so several highlights can be chained on the same
            /// color value one after another.
            /// </summary>
            void Apply(ref Color color);
        }
        public abstract class HighlightBase : IHighlight
        {
            private int _row;
            private int _column;
            /// <summary>
            /// Protected so the fading subclass can divide elapsed time by it to get fade progress.
            /// </summary>
            protected double _timeout;
            public abstract void Apply(ref Color backcolor);
            public HighlightBase(int column, int row, double timeout)
            {
                _row = row;
                _column = column;
                _timeout = timeout;
            }
            int IHighlight.Row
            {
                get { return _row; }
            }
            int IHighlight.Column
            {
                get { return _column; }
            }
            /// <summary>
            /// False means one formatting pass gives the final color; a highlight that changes over
            /// time overrides this to ask for repeated redraws.
            /// </summary>
            public virtual bool Redraw
            {
                get { return false; }
            }
            double IHighlight.Timeout
            {
                get { return _timeout; }
            }
        }
        /// <summary>
        /// Fixed 70% mix of the highlight color over the background: red (255,0,0) over white
        /// (255,255,255) gives (255,76,76), since 0 * 0.7 + 255 * 0.3 = 76.5 is truncated.
        /// </summary>
        public class SolidColorHighlight : HighlightBase, IHighlight
        {
            private Color _color;
            public SolidColorHighlight(int column, int row, Color color, double timeout) : base(column, row, timeout)
            {
                _color = color;
            }
            public override void Apply(ref Color backcolor)
            {
                backcolor = Blend(0.7, _color, backcolor);
            }
        }
        /// <summary>
        /// Blends from nearly the full highlight color back to the cell's own background over
        /// Timeout seconds.
        /// </summary>
        public class ColorFadingHighlight : HighlightBase, IHighlight
        {
            private DateTime _startTime;
            private Color _color;
            public ColorFadingHighlight(int column, int row, Color color, double timeout) : base(column, row, timeout)
            {
                _color = color;
                // Taken at construction, so the fade runs from when the highlight is created, not
                // from when it is first painted.
                _startTime = DateTime.Now;
            }
            public override bool Redraw
            {
                get { return true; }
            }
            public override void Apply(ref Color backcolor)
            {
                double start = 1;
                DateTime now = DateTime.Now;
                TimeSpan delta = now.Subtract(_startTime);
                // Falls linearly from 1 to 0 over the timeout. Without the clamp below, a negative
                // factor would push channels outside 0..255, which Color.FromArgb rejects.
                double factor = start - delta.TotalSeconds / _timeout;
                if (factor < 0)
                {
                    factor = 0;
                }
                // Cubing makes the highlight fade fast at first: with a timeout of 2 and 1 second
                // elapsed, the linear 0.5 becomes 0.125, so only 12.5% highlight color is left.
                factor = factor * factor * factor;
                Color newColor = Blend(factor, _color, backcolor);
                backcolor = newColor;
            }
        }
        private Scheduler _scheduler;
        private DataGridView _dataGridView;
        /// <summary>
        /// Keyed by (column, row): First is the column and Second is the row. Each list can hold
        /// several highlights on one cell.
        /// </summary>
        private Dictionary<tuple<int, int>, List<IHighlight>> _cellHighlights = new Dictionary<tuple<int, int>, List<IHighlight>>();
        /// <summary>
        /// Highlights with Column -1, keyed by row index, that apply to every cell of that row.
        /// </summary>
        private Dictionary<int, List<IHighlight>> _fullRowHighlights = new Dictionary<int, List<IHighlight>>();
        public DataGridViewHighlight(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
            _dataGridView.CellFormatting += OnCellFormatting;
            _dataGridView.RowsAdded += OnRowsAdded;
            _dataGridView.RowsRemoved += OnRowsRemoved;
            _scheduler = new Scheduler();
        }
        public void AddSolid(int column, int row, Color color, double timeout)
        {
            Add(new SolidColorHighlight(column, row, color, timeout));
        }
        public void AddFading(int column, int row, Color color, double timeout)
        {
            Add(new ColorFadingHighlight(column, row, color, timeout));
        }
        /// <summary>
        /// Column -1 adds a row highlight; any other column adds a cell highlight. A cell highlight
        /// outside the grid's current bounds is dropped, and no removal is scheduled for it.
        /// </summary>
        public void Add(IHighlight highlight)
        {
            if (highlight.Column != -1)
            {
                if (_dataGridView.Rows.Count <= highlight.Row || _dataGridView.Columns.Count <= highlight.Column)
                {
                    return;
                }
                tuple<int, int> pair = new tuple<int, int>(highlight.Column, highlight.Row);
                // The dictionary lock covers GetOrCreate. The list lock then guards the append
                // against other users of that list.
                lock (_cellHighlights)
                {
                    List<IHighlight> list = _cellHighlights.GetOrCreate(pair);
                    lock (list)
                    {
                        list.Add(highlight);
                    }
                }
                // Invalidating makes the grid repaint the cell and raise CellFormatting, where the
                // new highlight is applied.
                _dataGridView.InvalidateCell(highlight.Column, highlight.Row);
            }
            else
            {
                lock (_fullRowHighlights)
                {
                    List<IHighlight> rowHighlights = _fullRowHighlights.GetOrCreate(highlight.Row);
                    lock (rowHighlights)
                    {
                        rowHighlights.Add(highlight);
                    }
                }
                _dataGridView.InvalidateRow(highlight.Row);
            }
            // Every stored highlight gets a removal after its own Timeout, and the highlight
            // itself travels as the user data.
            _scheduler.AddSeconds(highlight.Timeout, ScheduledRemove, highlight);
        }
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Same (column, row) key shape as Add, so this cell's own highlights are found
            // directly.
            tuple<int, int> key = new tuple<int, int>(e.ColumnIndex, e.RowIndex);
            List<IHighlight> list = null;
            lock (_cellHighlights)
            {
                lock (_fullRowHighlights)
                {
                    List<IHighlight> cellHighlights = _cellHighlights.Get(key);
                    List<IHighlight> rowHighlights = _fullRowHighlights.Get(e.RowIndex);
                    // A combined list is built only if something matched. Copying it lets Apply
                    // run after both locks are released.
                    if (cellHighlights != null || rowHighlights != null)
                    {
                        list = new List<IHighlight>();
                    }
                    if (cellHighlights != null)
                    {
                        list.AddRange(cellHighlights);
                    }
                    if (rowHighlights != null)
                    {
                        list.AddRange(rowHighlights);
                    }
                }
            }
            // With no highlights the grid's normal styling is left untouched.
            if (list == null || list.Count == 0)
            {
                return;
            }
            Color color = e.CellStyle.BackColor;
            Color selectionColor = e.CellStyle.SelectionBackColor;
            bool redraw = false;
            // Cell highlights come before row highlights, and each blends onto the result of the
            // one before. The selection color is tinted too, so selected cells still show
            // highlights.
            foreach (IHighlight item in list)
            {
                item.Apply(ref color);
                item.Apply(ref selectionColor);
                redraw |= item.Redraw;
            }
            e.CellStyle.BackColor = color;
            e.CellStyle.SelectionBackColor = selectionColor;
            e.FormattingApplied = true;
            if (redraw)
            {
                // Queues ScheduledRedraw for this cell with 0.05 as the delay. That pass formats
                // the cell again and queues the next, so the fade repeats until ScheduledRemove
                // drops the last highlight whose Redraw is true.
                _scheduler.AddSeconds(0.05, ScheduledRedraw, key);
            }
        }
        /// <summary>
        /// Looks in the list under the highlight's own key first. After rows are added or removed,
        /// lists move to new keys while the highlight keeps its original Row, so a miss falls back
        /// to scanning every list.
        /// </summary>
        private void ScheduledRemove(object sender, object userData)
        {
            IHighlight highlight = userData as IHighlight;
            if (highlight != null)
            {
                if (highlight.Column != -1)
                {
                    tuple<int, int> key = new tuple<int, int>(highlight.Column, highlight.Row);
                    lock (_cellHighlights)
                    {
                        List<IHighlight> highlights = _cellHighlights.Get(key);
                        if (highlights == null || !highlights.Remove(highlight))
                        {
                            foreach (List<IHighlight> other in _cellHighlights.Values)
                            {
                                if (other.Remove(highlight))
                                {
                                    break;
                                }
                            }
                        }
                        // Return here so the row dictionary is searched only for highlights with
                        // Column -1.
                        return;
                    }
                }
                lock (_fullRowHighlights)
                {
                    List<IHighlight> highlights2 = _fullRowHighlights.Get(highlight.Row);
                    if (highlights2 == null || !highlights2.Remove(highlight))
                    {
                        foreach (List<IHighlight> other in _fullRowHighlights.Values)
                        {
                            if (other.Remove(highlight))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The key comes from OnCellFormatting. Errors are logged and not thrown back into the
        /// scheduler.
        /// </summary>
        private void ScheduledRedraw(object sender, object userData)
        {
            tuple<int, int> tuple = (tuple<int, int>)userData;
            try
            {
                // Rows may have been removed since the redraw was queued; a row index that no
                // longer exists is skipped.
                if (_dataGridView.Rows.Count <= tuple.Second || tuple.Second >= _dataGridView.Rows.Count)
                {
                    return;
                }
                if (tuple.First != -1)
                {
                    _dataGridView.InvalidateCell(tuple.First, tuple.Second);
                }
                else
                {
                    _dataGridView.InvalidateRow(tuple.Second);
                }
            }
            catch (Exception exception)
            {
                Log.Exception(Log.Level.Error, "Error in DataGridViewHighlight.ScheduledRedraw()", exception);
            }
        }
        /// <summary>
        /// Mix two colors adding RGB values
        /// </summary>
        protected static Color Add(Color a, Color b)
        {
            // Adds each channel and clamps at 255, e.g. (200,100,0) + (100,100,0) gives
            // (255,200,0). The result is opaque because the three-argument FromArgb sets alpha to
            // 255.
            return Color.FromArgb(LimitBelow255(a.R + b.R), LimitBelow255(a.G + b.G), LimitBelow255(a.B + b.B));
        }
        /// <summary>
        /// Blend two colors by factor
        /// Blend(0.5,a,b) = merge of a and b
        /// </summary>
        protected static Color Blend(double factor, Color a, Color b)
        {
            // The factor weighs a and 1 - factor weighs b, so Blend(1,a,b) is a and Blend(0,a,b)
            // is b. Channels are truncated and the result is opaque.
            double bFactor = 1.0 - factor;
            return Color.FromArgb((int)(a.R * factor + b.R * bFactor), (int)(a.G * factor + b.G * bFactor), (int)(a.B * factor + b.B * bFactor));
        }
        /// <summary>
        /// GDI Colors have a max value of 255 / 0xFF
        /// </summary>
        protected static int LimitBelow255(int a)
        {
            // Only the upper bound is clamped, because the sums of two byte channels are never
            // negative.
            if (a <= 255)
            {
                return a;
            }
            return 255;
        }
        private void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            OnRowsAddedOrRemoved(e.RowIndex, e.RowCount, e.RowCount);
        }
        private void OnRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            OnRowsAddedOrRemoved(e.RowIndex, e.RowCount, -e.RowCount);
        }
        /// <summary>
        /// rowsAdded is the signed shift. Entries whose row lies in [startRow, startRow + rowCount)
        /// are dropped, and later rows move by rowsAdded. Removing 2 rows at 3 drops rows 3 and 4
        /// and moves row 7 to 5.
        /// </summary>
        private void OnRowsAddedOrRemoved(int startRow, int rowCount, int rowsAdded)
        {
            // Keys are collected and deleted after the loop, because a Dictionary cannot be
            // changed while it is being enumerated.
            List<tuple<int, int>> list = new List<tuple<int, int>>();
            Dictionary<tuple<int, int>, List<IHighlight>> moved = new Dictionary<tuple<int, int>, List<IHighlight>>();
            foreach (KeyValuePair<tuple<int, int>, List<IHighlight>> cellHighlight in _cellHighlights)
            {
                int second = cellHighlight.Key.Second;
                if (second >= startRow)
                {
                    if (second < startRow + rowCount)
                    {
                        list.Add(cellHighlight.Key);
                    }
                    else
                    {
                        moved.Add(new tuple<int, int>(cellHighlight.Key.First, second + rowsAdded), cellHighlight.Value);
                        list.Add(cellHighlight.Key);
                    }
                }
            }
            // All old keys are deleted before the moved entries are written back. This way, a new
            // key that equals an old key in the same pass is not deleted again.
            foreach (tuple<int, int> item in list)
            {
                _cellHighlights.Remove(item);
            }
            foreach (KeyValuePair<tuple<int, int>, List<IHighlight>> pair in moved)
            {
                _cellHighlights[pair.Key] = pair.Value;
            }
            Dictionary<int, List<IHighlight>> movedRows = new Dictionary<int, List<IHighlight>>();
            // The keys are copied into a new list because entries are removed inside this loop.
            foreach (int row in new List<int>(_fullRowHighlights.Keys))
            {
                if (row >= startRow)
                {
                    if (row >= startRow + rowCount)
                    {
                        movedRows.Add(row + rowsAdded, _fullRowHighlights[row]);
                    }
                    _fullRowHighlights.Remove(row);
                }
            }
            foreach (KeyValuePair<int, List<IHighlight>> pair in movedRows)
            {
                _fullRowHighlights[pair.Key] = pair.Value;
            }
        }
    }
}
