/*
 * Scrolls one wide child control sideways inside a panel by moving its Left between 0 and the
 * panel width minus its width. The arrow buttons scroll by a fixed step, and a left-button drag
 * moves the child with the cursor. UpdateButtons re-lays out the buttons and shows or hides them
 * whenever the panel, the child or a button setting changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// A panel whose child control (ChildControl) may be wider than the panel: two small buttons
    /// at its ends, and dragging the child with the mouse, scroll the child sideways.
    /// </summary>
    public class DragScrollPanel : Panel
    {
        /// <summary>
        /// Pixels per button click.
        /// </summary>
        private const int ScrollStep = 40;

        private readonly Button _btnLeft = new Button();
        private readonly Button _btnRight = new Button();
        private Control _childControl;
        private int _buttonsWidth = 9;
        private int _buttonsHeight = 30;
        private int _buttonsTop;
        /// <summary>
        /// -1 means no drag is in progress; otherwise it is the X, in child coordinates, where the
        /// left button went down.
        /// </summary>
        private int _dragStartX = -1;

        public DragScrollPanel()
        {
            InitButton(_btnLeft, "<", -ScrollStep);
            InitButton(_btnRight, ">", ScrollStep);
        }

        public Control ChildControl
        {
            get { return _childControl; }
            set
            {
                // Unhooks the old child before hooking the new one, so a replaced child no longer
                // scrolls this panel.
                if (_childControl != null)
                {
                    _childControl.MouseDown -= OnChildMouseDown;
                    _childControl.MouseMove -= OnChildMouseMove;
                    _childControl.MouseUp -= OnChildMouseUp;
                    _childControl.SizeChanged -= OnChildSizeChanged;
                }
                _childControl = value;
                if (_childControl != null)
                {
                    _childControl.MouseDown += OnChildMouseDown;
                    _childControl.MouseMove += OnChildMouseMove;
                    _childControl.MouseUp += OnChildMouseUp;
                    _childControl.SizeChanged += OnChildSizeChanged;
                }
                UpdateButtons();
            }
        }

        public int ButtonsWidth
        {
            get { return _buttonsWidth; }
            set { _buttonsWidth = value; UpdateButtons(); }
        }

        public int ButtonsHeight
        {
            get { return _buttonsHeight; }
            set { _buttonsHeight = value; UpdateButtons(); }
        }

        public int ButtonsTop
        {
            get { return _buttonsTop; }
            set { _buttonsTop = value; UpdateButtons(); }
        }

        private void InitButton(Button button, string text, int step)
        {
            button.Text = text;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Font = new Font(FontFamily.GenericSansSerif, 6f);
            button.Visible = false;
            // The lambda captures this button's step: the left button passes -40 and the right one
            // +40.
            button.Click += (s, e) => ScrollChild(step);
            Controls.Add(button);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            UpdateButtons();
        }

        private void OnChildSizeChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// The buttons show only while the child does not fit; a child that fits goes back to the
        /// left edge.
        /// </summary>
        private void UpdateButtons()
        {
            bool overflow = _childControl != null && _childControl.Width > ClientSize.Width;
            _btnLeft.Bounds = new Rectangle(0, _buttonsTop, _buttonsWidth, _buttonsHeight);
            _btnRight.Bounds = new Rectangle(ClientSize.Width - _buttonsWidth, _buttonsTop, _buttonsWidth, _buttonsHeight);
            _btnLeft.Visible = _btnRight.Visible = overflow;
            if (overflow)
            {
                // Puts the buttons on top in z-order so the child does not hide them.
                _btnLeft.BringToFront();
                _btnRight.BringToFront();
            }
            else if (_childControl != null && _childControl.Left != 0)
            {
                _childControl.Left = 0;
            }
        }

        /// <summary>
        /// Moves the child by delta pixels, keeping it between its two ends.
        /// </summary>
        private void ScrollChild(int delta)
        {
            if (_childControl == null)
            {
                return;
            }
            // E.g. a 300-pixel panel and a 500-pixel child give minLeft -200. From Left 0 the
            // right button (delta 40) gives -40, and repeated clicks stop at -200. A child that
            // fits gives minLeft 0, so it cannot move.
            int minLeft = Math.Min(0, ClientSize.Width - _childControl.Width);
            _childControl.Left = Math.Max(minLeft, Math.Min(0, _childControl.Left - delta));
        }

        private void OnChildMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _dragStartX = e.X;
            }
        }

        private void OnChildMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStartX >= 0)
            {
                // Both X values are in child coordinates, so after the child moves the grabbed
                // point sits under the cursor again. The fixed start therefore keeps working until
                // the clamp stops the child.
                ScrollChild(_dragStartX - e.X);
            }
        }

        private void OnChildMouseUp(object sender, MouseEventArgs e)
        {
            // Any button's release ends the drag.
            _dragStartX = -1;
        }
    }
}
