/*
 * Lets the user reorder grid rows by dragging them. MouseDown records the pressed row and its
 * SourceList item, and arms a drag-threshold rectangle when the press is on an allowed column, or
 * on any column if StartDragColumns is empty. MouseMove with the left button starts DoDragDrop
 * once the pointer leaves that rectangle. With no button pressed, MouseMove sets the cursor over
 * allowed columns. DragDrop then moves the item in SourceList if MoveSourceListItem is set, and
 * passes the item and target row to MoveItemCallback. SourceList is indexed by grid row index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using LorraLin.Common.Utils;
using LorraLin.Logging;
namespace LorraLin.Interface.Core
{
    internal class DtgDragReordering
    {
        private readonly DataGridView _dtg;
        private bool                  _moveSourceListItem;
        private Action<object, int>   _moveItemCallback;
        /// <summary>
        /// -1 means the last press was not on a row.
        /// </summary>
        private int _startRowIndex = -1;
        /// <summary>
        ///     Fonte de Dados original da Linha em Arraste
        /// </summary>
        private object _sourceListStartObject;
        /// <summary>
        ///     Área que caso seja movimentado, cancela o Drag and Drop, como um clique do mouse válido.
        /// </summary>
        private Rectangle _dragStartArea     = Rectangle.Empty;
        /// <summary>
        /// Held together with DataManager.VirtualOrders.SyncRoot while DoDragDrop runs. It can be
        /// replaced so that callers share the lock.
        /// </summary>
        private object    _syncRoot          = new object();
        private List<string> _startDragColumns  = new List<string>();
        private Cursor       _mouseOverCursor   = Cursors.Default;
        private IList _sourceList;
        internal DtgDragReordering(DataGridView dtg)
        {
            _dtg = dtg;
            dtg.MouseDown += OnMouseDown;
            dtg.MouseMove += OnMouseMove;
            dtg.DragOver += OnDragOver;
            dtg.DragDrop += OnDragDrop;
        }
        public object SyncRoot
        {
            get { return _syncRoot; }
            set { _syncRoot = value; }
        }
        /// <summary>
        ///    Colunas que permitem arastar e soltar a linha
        ///    Se nenhuma coluna estiver no array, arastar e soltar vale para qualquer coluna
        /// </summary>
        public List<string> StartDragColumns
        {
            get { return _startDragColumns; }
        }
        public IList SourceList
        {
            get { return _sourceList; }
            set { _sourceList = value; }
        }
        public bool MoveSourceListItem
        {
            get { return _moveSourceListItem; }
            set { _moveSourceListItem = value; }
        }
        public Action<object, int> MoveItemCallback
        {
            get { return _moveItemCallback; }
            set { _moveItemCallback = value; }
        }
        public Cursor MouseOverCursor
        {
            get { return _mouseOverCursor; }
            set { _mouseOverCursor = value; }
        }
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Cleared first, so any press that fails a test below cannot start a drag.
            _dragStartArea = Rectangle.Empty;
            DataGridView.HitTestInfo hit = _dtg.HitTest(e.X, e.Y);
            int rowIndex = hit.RowIndex;
            if (rowIndex == -1)
            {
                _startRowIndex = -1;
                _sourceListStartObject = null;
                return;
            }
            _startRowIndex = rowIndex;
            if (_sourceList == null)
            {
                _sourceListStartObject = null;
                return;
            }
            // The grid row index is used directly as the SourceList index, so the list must be in
            // the same order as the grid rows.
            _sourceListStartObject = _sourceList[rowIndex];
            if (_startDragColumns.Count > 0)
            {
                using (Safe.Lock(_startDragColumns))
                {
                    // A press outside any column arms no drag, even though the start row and item
                    // are already recorded.
                    if (hit.ColumnIndex == -1)
                    {
                        return;
                    }
                    DataGridViewColumn column = _dtg.Columns[hit.ColumnIndex];
                    // Columns are matched by DataPropertyName, not by column Name.
                    if (!_startDragColumns.Contains(column.DataPropertyName))
                    {
                        return;
                    }
                }
            }
            Size dragSize = SystemInformation.DragSize;
            // Centered on the press point and sized by the system drag size: with a 4x4 drag size,
            // a press at (100,50) gives the rectangle (98,48,4,4).
            _dragStartArea = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
        }
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.None:
                    // The cursor only changes when a custom cursor is set and dragging is limited
                    // to certain columns.
                    if (_mouseOverCursor == Cursors.Default || _startDragColumns.Count == 0)
                    {
                        _dtg.Cursor = Cursors.Default;
                        return;
                    }
                    DataGridView.HitTestInfo hit = _dtg.HitTest(e.X, e.Y);
                    if (hit.ColumnIndex == -1 || hit.RowIndex == -1)
                    {
                        _dtg.Cursor = Cursors.Default;
                        return;
                    }
                    using (Safe.Lock(_startDragColumns))
                    {
                        DataGridViewColumn column = _dtg.Columns[hit.ColumnIndex];
                        if (_startDragColumns.Contains(column.DataPropertyName))
                        {
                            _dtg.Cursor = _mouseOverCursor;
                        }
                        else
                        {
                            _dtg.Cursor = Cursors.Default;
                        }
                    }
                    break;
                case MouseButtons.Left:
                    // Rectangle.Empty means no drag is armed. DoDragDrop does not return until the
                    // drop ends, so both locks are held through OnDragDrop.
                    if (_dragStartArea != Rectangle.Empty && !_dragStartArea.Contains(e.X, e.Y))
                    {
                        using (Safe.LockMulti(DataManager.VirtualOrders.SyncRoot,  _syncRoot))
                        {
                            DragDropEffects result = _dtg.DoDragDrop(_sourceListStartObject, DragDropEffects.Move);
                        }
                    }
                    break;
            }
        }
        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Any position over the grid accepts a move, so OnDragDrop sees Move as the effect.
            e.Effect = DragDropEffects.Move;
        }
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            // Drag events give screen coordinates, so they are converted before the hit test. A
            // drop outside the rows gives -1.
            Point clientPoint = _dtg.PointToClient(new Point(e.X, e.Y));
            int targetIndex = _dtg.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
            if (e.Effect == DragDropEffects.Move && _sourceListStartObject != null)
            {
                if (_sourceList != null && _moveSourceListItem && targetIndex >= 0)
                {
                    // The move uses the start row index. After RemoveAt, the later items shift
                    // down, so moving from 1 to 4 leaves the item at final index 4.
                    object obj = _sourceList[_startRowIndex];
                    _sourceList.RemoveAt(_startRowIndex);
                    _sourceList.Insert(targetIndex, obj);
                }
                // Runs whether or not the list was reordered, and even when targetIndex is -1. The
                // delegate is copied to a local before the null check and the call.
                Action<object, int> moveItemCallback = _moveItemCallback;
                if (moveItemCallback != null)
                {
                    moveItemCallback(_sourceListStartObject, targetIndex);
                }
            }
        }
    }
}
