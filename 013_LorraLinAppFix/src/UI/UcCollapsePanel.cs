/*
 * Implements a collapsible panel: a clickable title and arrow picture switch between a title-only
 * height and an expanded height that shows a content panel, plus an optional bottom strip the user
 * drags to change the height. Layout is driven through _resizeSignal, whose callback
 * CalculateResize places and sizes the content panel under the title and enforces the first
 * child's minimum size. CalculateResize holds _selfUpdate locked so that the content panel's own
 * Resize handler, which otherwise resizes the whole control to fit the panel, ignores the changes
 * it makes. SetCollapsed is the single path that changes state, restoring the remembered expanded
 * height in _height and raising CollapsedChanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;


namespace LorraLin.App.Fix.UI
{
    [Designer(typeof(UcCollapsePanelDesigner))]
    public partial class UcCollapsePanel : UserControl
    {
        [SuppressMessage("Microsoft.Naming", "CA1414:MarkBooleanPInvokeArgumentsWithMarshalAs"),
        DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);
        /// <summary>
        /// Message sent through SendMessage by BeginUpdate with wParam 0 to stop redrawing and by
        /// EndUpdate with 1 to resume it.
        /// </summary>
        private const int WM_SETREDRAW = 11;

        /// <summary>
        /// Last known expanded height, used by SetCollapsed to restore the size after a collapse.
        /// </summary>
        private int _height;
        private bool _collapsed;
        private bool _allowResizeBottom;
        /// <summary>
        /// int.MinValue means no drag is in progress; otherwise the screen Y where the drag
        /// started.
        /// </summary>
        private int _mouseDragY = int.MinValue;
        private int _dragHeight = int.MinValue;
        private int _lastMouseY = int.MinValue;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; redraw is switched off only on the first call and
        /// back on only when the count returns to zero.
        /// </summary>
        private int _updateLockCount = 0;
        private UiSignal _resizeSignal;
        /// <summary>
        /// Held during CalculateResize so pnlContent_Resize does not react to sizes set by the
        /// layout pass itself.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        public UcCollapsePanel()
        {
            InitializeComponent();
            // The signal's callback is the only route to CalculateResize, and this first Signal
            // requests an initial layout.
            _resizeSignal = new UiSignal(this);
            _resizeSignal.Callback += CalculateResize;
            _resizeSignal.Signal();
            
            // With the designer values the content panel is 73 high, so the control starts at that
            // height.
            _height = ContentPanel.Size.Height;
            Height = _height;

            DoubleBuffered = true;

            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true
            );

            // Only the direct children are switched to double buffering; their own children keep
            // their setting.
            foreach (Control c in this.Controls)
                SetDoubleBuffered(c);

            this.UpdateStyles();
        }

        /// <summary>
        /// Raised by SetCollapsed after each state change, with the sender and the new collapsed
        /// state.
        /// </summary>
        public event Deleg<object, bool> CollapsedChanged;
        /// <summary>
        /// Raised by CalculateResize when the client width is below the first content child's
        /// minimum width, with that minimum width; the control does not widen itself.
        /// </summary>
        public event Action<object, int> WidthIncreaseRequired;

        #region Properties
        [Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Control ContentPanel { get { return pnlContent; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Title { get { return this.lblTitle.Text; } set { this.lblTitle.Text = value; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Collapsed { get { return _collapsed; } set { this.SetCollapsed(value, true); } }

        public bool AllowResizeBottom
        {
            get { return _allowResizeBottom; }
            set
            {
                _allowResizeBottom = value;
                lblBottomDrag.Visible = value;
                // Re-runs resize handling so the layout accounts for the strip being shown or
                // hidden.
                OnResize(null);
            }
        }

        /// <summary>
        /// Equals the content panel's top, which CalculateResize sets to the title label's bottom
        /// plus 6.
        /// </summary>
        public int TitleHeight { get { return pnlContent.Top; } }
        #endregion Properties

        #region Events
        private void UcCollapsePanel_Resize(object sender, EventArgs e)
        {
            if (this.Collapsed || this.DesignMode)
                return;

            this.BeginUpdate();
            // _resizeSignal is assigned only after InitializeComponent in the constructor, so a
            // resize arriving before that finds it null.
            if (_resizeSignal != null)
                _resizeSignal.Signal();
            this.EndUpdate();
        }

        /// <summary>Suspends control painting.</summary>
        private void BeginUpdate()
        {
            // Accessing Handle creates the window handle if it does not exist yet.
            if (++this._updateLockCount == 1)
            {
                SendMessage(this.Handle, WM_SETREDRAW, 0, IntPtr.Zero);
            }
        }

        /// <summary>Resumes control painting.</summary>
        private void EndUpdate()
        {
            if (--this._updateLockCount == 0)
            {
                SendMessage(this.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
            }
            // Refresh runs on every EndUpdate, including nested ones that leave redraw switched
            // off.
            this.Refresh(); 
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;   // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics graphics = e.Graphics;

            // Dashed separator drawn 2 pixels below the title label across the full client width,
            // with 15-unit dashes and gaps.
            int line_y = this.lblTitle.Bottom + 2;

            using (Pen pen = new Pen(Color.LightGray, 1))
            {
                pen.DashPattern = new float[] { 15f, 15f };
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                graphics.DrawLine(pen, 0, line_y, this.ClientRectangle.Width, line_y);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lblTitle.Width = Width - lblTitle.Left - 6;

            // The drag strip follows the collapsed state here, independent of AllowResizeBottom.
            lblBottomDrag.Top = ClientSize.Height - lblBottomDrag.Height;
            lblBottomDrag.Visible = !Collapsed;
        }

        private void SetDoubleBuffered(Control control)
        {
            // Double buffering is not forced in a Terminal Server session.
            if (SystemInformation.TerminalServerSession)
                return;

            // DoubleBuffered is protected on Control, so reflection is needed to set it on child
            // controls.
            System.Reflection.PropertyInfo aProp =
                  typeof(Control).GetProperty(
                        "DoubleBuffered",
                        System.Reflection.BindingFlags.NonPublic |
                        System.Reflection.BindingFlags.Instance);

            aProp.SetValue(control, true, null);
        }

        private void pic_Click(object sender, EventArgs e)
        {
            SetCollapsed(!Collapsed, false);
            // The mouse is still over the picture after the click, so the hover image for the new
            // state is shown instead of the plain image.
            pic_MouseEnter(null, null);
        }

        private void pic_MouseEnter(object sender, EventArgs e)
        {
            if (!Collapsed)
                pic.Image = Properties.Resources.expanded2_hover;
            else
                pic.Image = Properties.Resources.collapsed2_hover;
        }

        private void pic_MouseLeave(object sender, EventArgs e)
        {
            this.UpdateNonHoverPic();
        }

        private void lblTitle_Click(object sender, EventArgs e)
        {
            SetCollapsed(!Collapsed, true);
        }

        private void lblTitle_MouseLeave(object sender, EventArgs e)
        {
            lblTitle.Font = FontUtils.SetUnderline(lblTitle.Font, false);
        }

        private void lblTitle_MouseEnter(object sender, EventArgs e)
        {
            lblTitle.Font = FontUtils.SetUnderline(lblTitle.Font, true);
        }

        private void lblBottomDrag_MouseDown(object sender, MouseEventArgs e)
        {
            // Screen coordinates are used so that the strip moving with the control does not shift
            // the reference point.
            _mouseDragY = Cursor.Position.Y;
            _lastMouseY = _mouseDragY;
            _dragHeight = Height;
        }

        private void lblBottomDrag_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseDragY = int.MinValue;
        }

        private void lblBottomDrag_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseDragY != int.MinValue)
            {
                int currentY = Cursor.Position.Y;
                // Moves of 5 pixels or less since the last applied height are ignored to limit
                // relayouts.
                if (Math.Abs(currentY - _lastMouseY) > 5)
                {
                    this.BeginUpdate();
                    pnlContent.SuspendLayout();
                    // Height is computed from the drag start, not from the previous step, so
                    // skipped moves add no error: pressing at Y 400 with height 100 and moving to
                    // 410 gives height 110.
                    Height = _dragHeight + (currentY - _mouseDragY);
                    this.ContentPanel.Invalidate();
                    pnlContent.ResumeLayout();
                    this.EndUpdate();
                    _lastMouseY = currentY;
                }
            }
        }

        private void lblBottomDrag_MouseLeave(object sender, EventArgs e)
        {
        }

        private void pnlContent_Resize(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            // Fits the control to the panel: with the designer values, top 23 plus height 73 minus
            // strip 3 minus 2 gives a client height of 91 and the strip top at 88.
            int clientHeight = pnlContent.Height + pnlContent.Top - lblBottomDrag.Height - 2;
            this.ClientSize = new Size(pnlContent.Width, clientHeight);
            lblBottomDrag.Top = clientHeight - lblBottomDrag.Height;
            lblBottomDrag.Width = pnlContent.Width;
        }
        #endregion Events

        private void CalculateResize()
        {
            // While collapsed the content panel is hidden, so its size is left untouched.
            if (Collapsed)
                return;

            using (_selfUpdate.CreateLock())
            {            
                Rectangle rClient = this.ClientRectangle;
                // A zero-sized client area, as during minimizing or early creation, would yield
                // negative content sizes.
                if (rClient.Width == 0 || rClient.Height == 0)
                    return;

                // With the designer title at Y 5 and height 13 the content starts at 24, so a
                // 200x100 client gives a content height of 76, or 72 when the drag strip is
                // visible.
                int titleBottom = lblTitle.Bottom + 6;

                pnlContent.Location = new Point(0, titleBottom);
                Size contentSize = new Size(rClient.Width, rClient.Height - titleBottom);

                if (lblBottomDrag.Visible)
                    contentSize = new Size(contentSize.Width, contentSize.Height - lblBottomDrag.Height - 1);

                Size minSize = new Size(0, 0);
                // Only the first child's minimum size is used; the panel's own minimum can raise
                // the height but not the width.
                if (pnlContent.Controls.Count > 0)
                    minSize = pnlContent.Controls[0].MinimumSize;

                if (pnlContent.MinimumSize.Height > minSize.Height)
                    minSize.Height = pnlContent.MinimumSize.Height;

                bool increaseWidth = false;
                bool increaseHeight = false;

                if (contentSize.Width < minSize.Width)
                {
                    increaseWidth = true;
                    contentSize.Width = minSize.Width;
                }

                if (contentSize.Height < minSize.Height)
                {
                    increaseHeight = true;
                    contentSize.Height = minSize.Height;
                }

                if (increaseWidth)
                {
                    Action<object, int> evt = WidthIncreaseRequired;
                    if (evt != null)
                        evt(this, minSize.Width);
                }

                // Grows the control downward so the raised content height fits under the title.
                if (increaseHeight)
                    this.Height = contentSize.Height + 6 + lblTitle.Bottom;

                pnlContent.Size = contentSize;

                // Remembers this height so that expanding after a collapse returns to it.
                if (!Collapsed && this.Height != 0)
                    _height = this.Height;

                lblTitle.Width = rClient.Width - lblTitle.Left;
                // Caps the auto-sized title so it ellipsizes instead of growing past the right
                // edge.
                lblTitle.MaximumSize = new Size(rClient.Width - lblTitle.Left - 2, lblTitle.Height);

                foreach (Control c in pnlContent.Controls)
                {
                    if (c is FrmDictionary)
                        c.Size = pnlContent.Size;
                    // Only the first child is examined, and it is stretched to the panel only when
                    // it is a FrmDictionary.
                    break;
                }
            }
        }

        private void SetCollapsed(bool collapsed, bool updatePic)
        {
            _collapsed = collapsed;
            pnlContent.Visible = !collapsed;
            lblBottomDrag.Visible = !collapsed;

            // Collapsed height is the title bottom plus 4, which is 22 with the designer layout.
            if (collapsed)
                this.Height = lblTitle.Bottom + 4;
            else
            {
                // Expanded height starts at the content panel's bottom and is raised to the first
                // child's positive minimum height.
                int height = pnlContent.Bottom;

                if (pnlContent.Controls.Count > 0)
                {
                    if (pnlContent.Controls[0].MinimumSize.Height > 0)
                    {
                        if (height < pnlContent.Controls[0].MinimumSize.Height)
                            height = pnlContent.Controls[0].MinimumSize.Height;
                    }
                }

                // If the minimum did not raise the height, the larger remembered expanded height
                // wins; for example bottom 96 with _height 150 restores 150.
                if (height <= pnlContent.Bottom && _height > height)
                    height = _height;
                    
                this.Height = height;
            }

            if (updatePic)
                this.UpdateNonHoverPic();

            var evt = CollapsedChanged;
            if (evt != null)
                evt(this, this.Collapsed);

            // Requests a relayout; CalculateResize returns at once when the new state is
            // collapsed.
            _resizeSignal.Signal();
        }

        /// <summary>
        /// Shows the plain arrow image matching the current state, used when the mouse is not over
        /// the picture.
        /// </summary>
        private void UpdateNonHoverPic()
        {
            if (!Collapsed)
                pic.Image = Properties.Resources.expanded2;
            else
                pic.Image = Properties.Resources.collapsed2;
        }
    }
}
