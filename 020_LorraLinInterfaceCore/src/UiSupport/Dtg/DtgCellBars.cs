using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.UiSupport.Dtg
{
    /// <summary>
    /// Clase muy especializada. Por cada celda, sólo admite un valor. Es posible
    /// que el valor se dibuje parcialmente o también negativo. No usa las capacidades
    /// de dibujo predefinidas por el DataGridView. Tampoco se ocupa del evento
    /// CellValueChanged.
    /// </summary>
    public class DtgCellBars
    {
        /// <summary>
        /// Paints each handled cell itself: background, then a bar from the left edge whose length
        /// is the callback value, then the cell content.
        /// </summary>
        System.Windows.Forms.DataGridView _dtg;
        System.Func<int, int, float> _cellProgressCallback;
        System.Drawing.Brush _positiveProgressColor = new SolidBrush(Color.Blue);
        System.Drawing.Brush _negativeProgressColor = new SolidBrush(Color.Red);
        int _topMargin = 0;
        int _bottomMargin = 0;
        int _leftMargin = 0;
        int _rightMargin = 0;
        /// <summary>
        /// These defaults let every column through the range check in OnCellPainting.
        /// </summary>
        int _handleColumIndexMin = int.MinValue;
        int _handleColumIndexMax = int.MaxValue;

        public DtgCellBars(System.Windows.Forms.DataGridView dtg)
        {
            _dtg = dtg;
            dtg.CellPainting += OnCellPainting;
        }

        /// <summary>
        /// Color del área de barras positivas
        /// </summary>
        public System.Drawing.Brush PositiveProgressColor { get => _positiveProgressColor; set => _positiveProgressColor = value; }
        
        /// <summary>
        /// Color del área de barras negativas
        /// </summary>
        public System.Drawing.Brush NegativeProgressColor { get => _negativeProgressColor; set => _negativeProgressColor = value; }
        
        public int AllMargin
        {
            set
            {
                this.TopMargin = value;
                this.BottomMargin = value;
                this.LeftMargin = value;
                this.RightMargin = value;
            }
        }

        public int TopMargin { get => _topMargin; set => _topMargin = value; }
        public int BottomMargin { get => _bottomMargin; set => _bottomMargin = value; }
        public int LeftMargin { get => _leftMargin; set => _leftMargin = value; }
        public int RightMargin { get => _rightMargin; set => _rightMargin = value; }

        /// <summary>
        /// Establece el callback utilizado para obtener la cantida del 1 al 100% de la barra.
        /// </summary>
        /// <param name="func"></param>
        public void SetCellProgressCallback(Func<int, int, float> func)
        {
            _cellProgressCallback = func;
        }

        /// <summary>
        /// Invoca el evento Invalidate del control para reubicar y reposicionar las barras.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        public void ScheduleCellRedraw(int row, int column)
        {
            if (_dtg.InvokeRequired)
            {
                // InvalidateCell must run on the grid's thread. BeginInvoke queues it there and
                // returns without waiting.
                _dtg.BeginInvoke(new Action<int, int>(ScheduleCellRedraw_UI), row, column);
                return;
            }
            ScheduleCellRedraw_UI(row, column);
        }

        private void ScheduleCellRedraw_UI(int row, int column)
        {
            this._dtg.InvalidateCell(column, row);
        }
        
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells have index -1 and keep the grid's default painting.
            if (e.RowIndex < 0 ||
                e.ColumnIndex < this._handleColumIndexMin ||
                e.ColumnIndex > this._handleColumIndexMax)
                return;

            if (_cellProgressCallback == null)
            {
                Log.Error("CellProgressCallback is not assigned to DtgCellBars object.");
                return;
            }
            // The callback returns -1..1. Its sign picks the brush, and float.MinValue or 0 paints
            // no bar.
            float percent = _cellProgressCallback(e.RowIndex, e.ColumnIndex);
            System.Windows.Forms.DataGridViewCell cell = this._dtg[e.ColumnIndex, e.RowIndex];
            DataGridViewCellStyle cellStile = cell.InheritedStyle;
            Color backColor = cell.Selected ? cellStile.SelectionBackColor : cellStile.BackColor;
            // The background is filled here because Handled = true below stops the grid from
            // painting it.
            using (var backColorBrush = new System.Drawing.SolidBrush(backColor))
                e.Graphics.FillRectangle(backColorBrush, e.CellBounds);

            if (percent != float.MinValue && (percent > 0 || percent < 0))
            {
                Brush fillBrush;
                if (percent > 0)
                    fillBrush = _positiveProgressColor;
                else
                    fillBrush = _negativeProgressColor;
                percent = System.Math.Abs(percent);
                // Magnitudes above 1 are clamped so the bar never passes the right margin.
                if (percent > 1) percent = 1;
                int progressLeft = e.CellBounds.X + _leftMargin;
                int progressTop = e.CellBounds.Y + _topMargin;
                // Rounds to the nearest pixel: width 100 with margins 2 and 2 at 0.5 gives 96 *
                // 0.5 + 0.5 = 48.5, so 48.
                int progressWidth = (int)((e.CellBounds.Width - _leftMargin - _rightMargin) * percent + 0.5f);
                int progressHeight = e.CellBounds.Height - _bottomMargin - _topMargin;

                // We already have the colors we want in the brush, but we still need to check if it's a gradient,
                // if it is, we need to recreate the gradient using the new rectangle
                var linearGradientBrush = fillBrush as LinearGradientBrush;
                if (linearGradientBrush != null)
                {
                    // The gradient spans the full cell width from the bar's left edge, so a colour
                    // sits at the same x at any percentage. The copy is disposed after use, and
                    // the configured brush never is.
                    fillBrush = new LinearGradientBrush(
                            new Point(progressLeft, progressTop), 
                            new Point(progressLeft + e.CellBounds.Width, progressTop), 
                            linearGradientBrush.LinearColors[0],
                            linearGradientBrush.LinearColors[1]);

                    using (fillBrush)
                        e.Graphics.FillRectangle(fillBrush, progressLeft, progressTop, progressWidth, progressHeight);
                }
                else
                {
                    e.Graphics.FillRectangle(fillBrush, progressLeft, progressTop, progressWidth, progressHeight);
                }
                
            }
            // Content is drawn over the bar; Handled stops default painting from covering both.
            e.PaintContent(e.ClipBounds);
            e.Handled = true;
        }
    }
}
