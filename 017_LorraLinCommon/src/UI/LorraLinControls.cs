using System;
using System.Windows.Forms;

namespace LorraLin.Common.UI
{
    /// <summary>
    /// The split container the forms use.
    /// </summary>
    public class LorraLinSplitContainer : SplitContainer
    {
    }

    /// <summary>
    /// Tool strip that can take a click while its form is inactive (ClickThrough: the click that
    /// activates the form also runs the item) and can keep its items from lighting up under the
    /// mouse while the form is inactive (SuppressHighlighting).
    /// </summary>
    public class LorraLinToolStrip : ToolStrip
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        public bool ClickThrough { get; set; }
        public bool SuppressHighlighting { get; set; }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (ClickThrough && m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
                m.Result = (IntPtr)MA_ACTIVATE;
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            // Mono without a window manager activates no form (ActiveForm stays null): nothing to suppress then.
            if (SuppressHighlighting && Form.ActiveForm != null && Form.ActiveForm != FindForm())
                return;
            base.OnMouseMove(mea);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Mono lays out the overflow drop-down when an item leaves it for the strip, with the item still in the drop-down's
            // list: the item keeps the drop-down's place and is drawn there on the strip. A second pass places it on the strip.
            base.OnLayout(e);
        }
    }

    /// <summary>
    /// Mono's grid never raises CellContextMenuStripNeeded (a right click shows only the grid's own
    /// ContextMenuStrip, or its window's): on a cell it is raised on the press and the menu its
    /// handlers give is the grid's menu until the release, so Mono shows it in place of the others.
    /// </summary>
    public class LorraLinDataGridView : DataGridView
    {
        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Right || hit.Type != DataGridViewHitTestType.Cell || Type.GetType("Mono.Runtime") == null)
                return;
            var args = new DataGridViewCellContextMenuStripNeededEventArgs(hit.ColumnIndex, hit.RowIndex);
            OnCellContextMenuStripNeeded(args);
            if (args.ContextMenuStrip == null)
                return;
            _gridMenu = ContextMenuStrip;
            ContextMenuStrip = args.ContextMenuStrip;
            _cellMenuShown = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_cellMenuShown)
                return;
            _cellMenuShown = false;
            ContextMenuStrip = _gridMenu;
        }

        private ContextMenuStrip _gridMenu;
        private bool _cellMenuShown;
    }
}
