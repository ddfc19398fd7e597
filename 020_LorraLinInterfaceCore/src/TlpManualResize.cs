/*
 * Lets the user drag the vertical borders between columns of a TableLayoutPanel and stores column
 * widths in XML. Handles are column indices registered through AddHandle. OnTlpMouseMove is not
 * attached to the panel; it is fed from GlobalMousePosition with client coordinates and the
 * current mouse buttons. With no button pressed it hit-tests the handles and shows a resize
 * cursor. After MouseDown it moves the hovered border, keeping both adjacent absolute columns at
 * least 25 px wide. Dispose detaches from the static mouse-move event.
 */
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace LorraLin.Interface.Core
{
    internal class TlpManualResize : IDisposable
    {
        TableLayoutPanel _tlp;
        List<PerHandleData> _handles = new List<PerHandleData>();
        /// <summary>
        /// Set by the panel's MouseDown. It is cleared by MouseUp, by a move reported without the
        /// left button, and by DisableResizeCursor.
        /// </summary>
        bool _mouseDown;
        /// <summary>
        /// The handle under the cursor when the button went down. A drag resizes around this
        /// handle.
        /// </summary>
        PerHandleData _mouseOverHandle;
        /// <summary>
        /// Filled only by LoadState, keyed by control name. A repeated name makes Add throw, which
        /// LoadState catches and logs.
        /// </summary>
        Dictionary<string, int> _controlWidths = new Dictionary<string, int>();

        private class PerHandleData
        {
            /// <summary>
            /// Column index. The handle sits on that column's left border, at the sum of the widths
            /// of the columns before it.
            /// </summary>
            internal int Position;
            internal Orientation Orientation;

            public PerHandleData(int position, Orientation orientation)
            {
                Position = position;
                Orientation = orientation;
            }
        }

        internal TlpManualResize(TableLayoutPanel tlp)
        {
            _tlp = tlp;
            tlp.MouseUp += OnTlpMouseUp;
            tlp.MouseDown += OnTlpMouseDown;

            // Subscribing may install the application-wide message filter, if this is the first
            // subscriber.
            GlobalMousePosition.MouseMove += OnGlobalMouseMove;
        }

        ~TlpManualResize()
        {
            GlobalMousePosition.MouseMove -= OnGlobalMouseMove;
        }

        public void AddHandle(int position, Orientation orientation)
        {
            _handles.Add(new PerHandleData(position, orientation));
        }

        public void LoadState(XmlElement elem)
        {
            try
            {
                if (elem == null)
                {
                    return;
                }

                XmlDocument doc = elem.OwnerDocument;

                // Without the container element, nothing is changed and only a warning is logged.
                XmlElement tlpPanels = Xml.GetElement(doc, elem, "TlpManualResizes");
                if (tlpPanels == null)
                {
                    Log.Warning("Failed trying to load table layout panel states");
                    return;
                }

                XmlElement tlpPanel = null;
                // If several entries carry this panel's name, the last one is used.
                foreach (XmlElement tlp in tlpPanels)
                {
                    if (tlp.GetAttribute("name") == _tlp.Name)
                    {
                        tlpPanel = tlp;
                    }
                }

                if (tlpPanel == null)
                {
                    Log.Warning(string.Format("No data found for this table layout panel({0})", _tlp.Name));
                    return;
                }

                XmlElement columns = Xml.GetElement(doc, tlpPanel, "Columns");

                int count = 0;
                // XML columns are matched to column styles by position. Only absolute columns take
                // the stored width, but the index advances for every node. An unparsable width
                // becomes 0. Surplus nodes throw on the index and end up in the catch.
                foreach (XmlNode column in columns.ChildNodes)
                {
                    if (_tlp.ColumnStyles[count].SizeType == SizeType.Absolute)
                    {
                        int width;
                        int.TryParse(column.Attributes["width"].Value, out width);
                        TableLayoutColumnStyleCollection styles = _tlp.ColumnStyles;
                        styles[count].Width = width;

                        string controlName = column.Attributes["name"].Value;
                        _controlWidths.Add(controlName, width);
                    }
                    count++;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error loading table layout panel widths", ex);
            }
        }

        /// <summary>
        /// Writes one entry named after the panel, holding a name and a rounded width for each
        /// column style. LoadState later matches that entry by name.
        /// </summary>
        public void SaveState(XmlElement elem, bool isHideable)
        {
            XmlDocument doc = elem.OwnerDocument;

            XmlElement tlpPanels = Xml.GetOrCreateElement(doc, elem, "TlpManualResizes");

            XmlElement tlpPanel = Xml.CreateNewElement(doc, tlpPanels, "TlpManualResize");
            tlpPanel.RemoveAll();
            tlpPanel.SetAttribute("name", _tlp.Name);

            XmlElement columns = Xml.CreateNewElement(doc, tlpPanel, "Columns");

            for (int i = 0; i < _tlp.ColumnStyles.Count; i++)
            {
                // The control in row 0 of each column provides the name stored with the width.
                Control control = _tlp.GetControlFromPosition(i, 0);
                XmlElement column = Xml.CreateNewElement(doc, columns, "Column");
                column.SetAttribute("name", control.Name);
                float floatWidth = _tlp.ColumnStyles[i].Width;
                int columnWidth;
                // Widths are rounded to whole pixels, so 120.6 is saved as 121. Percent columns
                // are saved too, but LoadState ignores them.
                columnWidth = (int)Math.Round(floatWidth);
                column.SetAttribute("width", columnWidth.ToString());
            }
        }

        /// <summary>
        /// Returns -1 when the control has no name, or when LoadState recorded no width for that
        /// name.
        /// </summary>
        public int GetColumnWidthByControl(Control control)
        {
            string key = control.Name;

            if (string.IsNullOrEmpty(key))
            {
                return -1;
            }

            int width;
            if (!_controlWidths.TryGetValue(key, out width))
            {
                return -1;
            }
            return width;
        }

        public void Dispose()
        {
            GlobalMousePosition.MouseMove -= OnGlobalMouseMove;
        }

        private void OnTlpMouseUp(object sender, MouseEventArgs e)
        {
            _mouseDown = false;
        }

        private void OnTlpMouseDown(object sender, MouseEventArgs e)
        {
            _mouseDown = true;
        }

        /// <summary>
        /// Runs for every global mouse move, with coordinates in panel client space. Without a
        /// press it looks for a handle under the cursor. With a press it recomputes the two column
        /// widths on either side of the held handle.
        /// </summary>
        private void OnTlpMouseMove(object sender, MouseEventArgs e)
        {
            if (!_mouseDown)
            {
                foreach (PerHandleData data in _handles)
                {
                    switch (data.Orientation)
                    {
                        case Orientation.Vertical:
                            int[] widths = _tlp.GetColumnWidths();

                            // Handles at index 0, or at or beyond the column count, are never hit.
                            if (data.Position != 0 && data.Position != widths.Length && data.Position < widths.Length)
                            {
                                // Computes the x position of the border. For widths {100, 50, 200}
                                // and Position 2, left is 150, and X values of 149 to 151 count as
                                // a hit.
                                int left = 0;
                                for (int i = 0; i < data.Position; i++)
                                {
                                    left += widths[i];
                                }

                                // A collapsed column, with a width near 0, offers no handle.
                                if (e.X > left - 2 && e.X < (left + 2) && _tlp.ColumnStyles[data.Position].Width >= 0.00001f) // 0.00001 is used to account for floating point errors
                                {
                                    _tlp.Cursor = Cursors.SizeWE;
                                    _mouseOverHandle = data;
                                    return;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // No handle is under the cursor, so the cursor and the drag state are reset.
                DisableResizeCursor();
                return;
            }

            if (_mouseOverHandle == null)
            {
                Log.Error("TlpManualResize - Mouse down but no handle registered");
                return;
            }

            // The button state comes from Control.MouseButtons. If the left button was released
            // where the panel saw no MouseUp, the drag ends here.
            if ((e.Button & MouseButtons.Left) == 0)
            {
                _mouseDown = false;
                _tlp.Cursor = Cursors.Default;
                return;
            }

            // Suspending layout lets both width changes apply in a single layout pass.
            _tlp.SuspendLayout();

            PerHandleData ph = _mouseOverHandle;
            switch (ph.Orientation)
            {
                case Orientation.Vertical:
                    int borderWidth = 0;
                    int[] widths = _tlp.GetColumnWidths();

                    TableLayoutPanelCellBorderStyle borderStyle = _tlp.CellBorderStyle;
                    switch (borderStyle)
                    {
                        case TableLayoutPanelCellBorderStyle.Single:
                            // With single cell borders, each column adds 1 px to the offsets.
                            // Other border styles count as 0.
                            borderWidth = 1;
                            break;
                        case TableLayoutPanelCellBorderStyle.InsetDouble:
                            break;
                        case TableLayoutPanelCellBorderStyle.None:
                            break;
                        default:
                            break;
                    }

                    ColumnStyle left = new ColumnStyle();
                    ColumnStyle right = new ColumnStyle();
                    float leftWidth = float.NaN;
                    float rightWidth = float.NaN;
                    int xPos = e.X;
                    // Walks left past collapsed columns to the nearest column with width. The new
                    // width is the cursor X minus the pixel span before that column. With widths
                    // {100, 50, 200} and Position 2: fixedLeft = 100, and X = 130 gives 30. X =
                    // 110 gives 10, so it is clamped to 25 and xPos moves to 125 to match.
                    if (ph.Position > 0)
                    {
                        int fixedLeft = 0;
                        int leftNonZero = ph.Position - 1;
                        left = _tlp.ColumnStyles[leftNonZero];
                        while (left.Width < 0.00001f && leftNonZero > 0) // 0.00001 is used to account for floating point errors
                        {
                            left = _tlp.ColumnStyles[leftNonZero -= 1];
                        }

                        for (int i = 0; i < leftNonZero; i++)
                        {
                            fixedLeft += (widths[i] + borderWidth);
                        }

                        if (left.SizeType == SizeType.Absolute)
                        {
                            leftWidth = xPos - fixedLeft;
                            if (leftWidth < 25)
                            {
                                xPos += 25 - (int)(leftWidth + 0.5f);
                                leftWidth = 25;
                            }
                        }
                    }

                    // The right column takes the span from xPos to the panel's right edge, minus
                    // the columns after the handle. With a 350 px panel, three columns, Position 2
                    // and xPos 130, the result is 220. A shortfall below 25 px is subtracted from
                    // the left width.
                    if (ph.Position < _tlp.ColumnStyles.Count)
                    {
                        int fixedRight = 0;
                        for (int i = (widths.Length - 1); i >= (ph.Position + 1); i--)
                        {
                            fixedRight += (widths[i] + borderWidth);
                        }

                        int rightNonZero = ph.Position;
                        right = _tlp.ColumnStyles[rightNonZero];
                        while (right.Width < 0.00001f && rightNonZero < (_tlp.ColumnStyles.Count - 1)) // 0.00001 is used to account for floating point errors
                        {
                            right = _tlp.ColumnStyles[rightNonZero += 1];
                        }

                        right = _tlp.ColumnStyles[ph.Position];
                        // Only absolute columns are resized. For other size types the width stays
                        // NaN.
                        if (right.SizeType == SizeType.Absolute)
                        {
                            rightWidth = _tlp.Width - xPos - fixedRight;
                            if (rightWidth < 25)
                            {
                                leftWidth -= 25 - rightWidth;
                                rightWidth = 25;
                            }
                        }
                    }

                    // NaN marks a side that was not computed. Computed widths are written straight
                    // into the panel's own ColumnStyle objects.
                    if (!float.IsNaN(leftWidth))
                    {
                        left.Width = leftWidth;
                    }
                    if (!float.IsNaN(rightWidth))
                    {
                        right.Width = rightWidth;
                    }

                    break;
                default:
                    break;
            }

            _tlp.ResumeLayout();
        }

        /// <summary>
        /// Ignores moves once the panel is disposed. Otherwise it builds mouse arguments in client
        /// coordinates with the current buttons, runs the handle logic, then checks the child
        /// controls under the cursor.
        /// </summary>
        private void OnGlobalMouseMove(Point screenPos)
        {
            if (_tlp.IsDisposed)
            {
                return;
            }

            Point pos = _tlp.PointToClient(screenPos);
            MouseEventArgs args = new MouseEventArgs(Control.MouseButtons, 0, pos.X, pos.Y, 0);
            OnTlpMouseMove(null, args);
            OnGlobalMouseMove(_tlp, screenPos);
        }

        /// <summary>
        /// Descends to the deepest child under the cursor. If that child is a visible button and a
        /// handle is hovered, the resize cursor is dropped while the cursor is within the button's
        /// horizontal span. pos and child.Left/Right are both in the parent's client coordinates.
        /// </summary>
        private void OnGlobalMouseMove(Control parent, Point screenPos)
        {
            Point pos = parent.PointToClient(screenPos);
            Control child = parent.GetChildAtPoint(pos);
            if (child == null)
            {
                return;
            }

            if (child.Controls.Count > 0)
            {
                OnGlobalMouseMove(child, screenPos);
                return;
            }

            if (!child.Visible)
            {
                return;
            }

            if (child is Button && _mouseOverHandle != null)
            {
                if (pos.X > child.Left && pos.X < child.Right)
                {
                    DisableResizeCursor();
                }
            }
        }

        /// <summary>
        /// Besides restoring the cursor, this clears the hovered handle and the pressed flag, which
        /// also ends a drag in progress.
        /// </summary>
        private void DisableResizeCursor()
        {
            _tlp.Cursor = Cursors.Default;
            _mouseOverHandle = null;
            _mouseDown = false;
        }
    }
}
