/*
 * Hosts one form that has been taken out of the main window, in a borderless top-level window, and
 * puts it back on request. Detach strips the child's top-level state and border, shows this window
 * and the child, docks the child into pnlContainer and registers this window with WindowManager as
 * floating. With no system frame, moving and resizing are done by hand. A left press on the title
 * strip becomes a caption drag, and the hit-test override maps 15-pixel edge and corner zones to
 * resize codes, which OnPaint draws in light blue. Attaching hands each hosted control to Attach
 * and then closes this window.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core;

public partial class FrmDetached : FrmBase
{
    /// <summary>
    /// Win32 codes: the message is sent to start a caption drag, and the HT values are returned
    /// from hit testing to tell Windows which border the cursor is on.
    /// </summary>
    const int WM_NCLBUTTONDOWN = 0xA1;
    const int HTCAPTION = 0x2;
    /// <summary>
    /// Depth in pixels of each edge strip, used both for painting and for hit testing.
    /// </summary>
    const int aux = 15;
    const int HTLEFT = 10;

    const int HTRIGHT = 11;
    const int HTTOP = 12;
    const int HTTOPLEFT = 13;
    const int HTTOPRIGHT = 14;
    const int HTBOTTOM = 15;
    const int HTBOTTOMLEFT = 16;
    const int HTBOTTOMRIGHT = 17;

    /// <summary>
    /// The hosted form; while it is set, Text reads and writes go to it instead of to this window.
    /// </summary>
    private Form _childForm;

    /// <summary>
    /// Both imports are used together in tlpInfo_MouseDown to hand a press to the system's
    /// window-move loop.
    /// </summary>
    [DllImport("User32.dll")]
    public static extern bool ReleaseCapture();

    [DllImport("User32.dll")]
    public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
    
    public FrmDetached()
    {
        InitializeComponent();
        // ResizeRedraw repaints the whole client area on every resize, so the border strips drawn
        // in OnPaint follow the new edges.
        SetStyle(ControlStyles.ResizeRedraw, true);

        // The close button is built in code and added to the title table; its Click closes this
        // window, which runs FrmDetached_FormClosed.
        CloseButton btnClose = new CloseButton();
        btnClose.Location = new Point(753, 0);
        tlpInfo.Controls.Add(btnClose);
        btnClose.BringToFront();
        btnClose.Click += btnClose_Click;
    }

    private void btnClose_Click(object? sender, EventArgs e)
    {
        Close();
    }

    public override string Text
    {
        get => _childForm == null ? base.Text : _childForm.Text;
        set
        {
            if (_childForm == null)
                base.Text = value;
            else
                _childForm.Text = value;
        }
    }

    /// <summary>
    /// Edge strips, each aux pixels deep; the corner squares below overlap their ends. Example:
    /// with an 816 by 447 client, BottomDetached is (0, 432, 816, 15) and BottomRight is (801, 432,
    /// 15, 15).
    /// </summary>
    public Rectangle TopDetached => new Rectangle(0, 0, this.ClientSize.Width, aux);
    public Rectangle LeftDetached => new Rectangle(0, 0, aux, this.ClientSize.Height);
    public Rectangle BottomDetached => new Rectangle(0, this.ClientSize.Height - aux, this.ClientSize.Width, aux);
    public Rectangle RightDetached => new Rectangle(this.ClientSize.Width - aux, 0, aux, this.ClientSize.Height);
    public Rectangle TopLeft => new Rectangle(0, 0, 15, 15);
    public Rectangle TopRight => new Rectangle(this.ClientSize.Width - 15, 0, 15, 15);
    public Rectangle BottomLeft => new Rectangle(0, this.ClientSize.Height - 15, 15, 15);
    public Rectangle BottomRight => new Rectangle(this.ClientSize.Width - 15, this.ClientSize.Height - 15, 15, 15);
	public Form? ChildForm { get => _childForm; set => _childForm = value; }

	/// <summary>
	/// On null, only the WindowManager call runs and this window is left untouched. The child must
	/// stop being top-level before it is added to pnlContainer, because a top-level form cannot be
	/// added as a child control.
	/// </summary>
	public void Detach(Form? frm)
    {
        WindowManager.RemoveWindow(frm);
        if (frm == null)
        {
            return;
        }

        this._childForm = frm;
        if (frm != null)
        {
            this.lblTitle.Text = frm.Text;
        }

        frm!.TopLevel = false;
        frm.FormBorderStyle = FormBorderStyle.None;
        this.Parent = null;
        this.TopLevel = true;
        this.FormBorderStyle = FormBorderStyle.None;
        this.Show();
        // Shown before the Add: under Mono the Add recreates the hidden form's window already mapped, and a later Show
        // then raises no VisibleChanged (a list's grid unbound on the tab's hide would stay empty).
        frm.Show();
        pnlContainer.Controls.Add(frm);
        ResizeControl(pnlContainer);
        ResizeControl(frm);
        // Dock is set after ResizeControl has turned off the form's AutoSize and anchored it, so
        // the child fills the panel.
        frm.Dock = DockStyle.Fill;
		WindowManager.AddNewFloattingWindow(this);
		OnAttachmentUpdated();
    }

    public void OnAttachClick()
    {
        AttachClick();
    }

    private void ResizeControl(Control control)
    {
        if (control == null)
        {
            return;
        }

        // A form docked in the container takes the container's size: sized to its own content it
        // would grow without end.
        control.AutoSize = !(control is Form);
        
        if (control is Form)
        {
            control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }
    }

    /// <summary>
    /// A child still hosted here closes with this window, as a closed tab does, so its own clean-up
    /// runs. Dropping the child makes Text use this form's own text again.
    /// </summary>
    private void FrmDetached_FormClosed(object? sender, FormClosedEventArgs e)
    {
        if (_childForm != null)
        {
            // After AttachClick the child has already been moved out of pnlContainer, so here it
            // is only dropped, not closed.
            if (_childForm.Parent == pnlContainer)
                _childForm.Close();
            _childForm = null!;
        }
    }

    private void tlpInfo_MouseDown(object? sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            ReleaseCapture();
            // Releasing capture and sending a caption press makes Windows treat the drag on the
            // title strip as a drag on a real title bar, so it moves the borderless window.
            SendMessage(Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
        }
    }

    private void btnAttach_Click(object? sender, EventArgs e)
    {
        AttachClick();
    }

    private void AttachClick()
    {
        // Attaching ends with Close, so a form that blocks closing cannot be attached either; the
        // user gets an error box and nothing moves.
        if (BlockClosing)
        {
            FrmMain.Instance.ShowMsgBoxOnWin_UI(this, Resources.CantAttachFormBlocked, Resources.AttachError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        foreach (Control cc in pnlContainer.Controls)
        {
            if (cc == null)
            {
                return;
            }

            // Each hosted control is hidden along with the panel, undocked so it stops filling it,
            // removed from here and passed to Attach.
            pnlContainer.Visible = false;
            cc.Dock = DockStyle.None;
            pnlContainer.Controls.Remove(cc);
            Attach(cc);
        }

        this.Close();
    }

    private void btnMinimize_Click(object? sender, EventArgs e)
    {
        WindowState = FormWindowState.Minimized;
    }


    private void FrmDetached_Resize(object? sender, EventArgs e)
    {
        ResizeControl(pnlContainer);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        e.Graphics.FillRectangle(Brushes.LightBlue, TopDetached);
        e.Graphics.FillRectangle(Brushes.LightBlue, LeftDetached);
        e.Graphics.FillRectangle(Brushes.LightBlue, RightDetached);
        e.Graphics.FillRectangle(Brushes.LightBlue, BottomDetached);
    }

    protected override void WndProc(ref Message message)
    {
        base.WndProc(ref message);

        // 0x84 is WM_NCHITTEST. The base result stays unless the cursor is in a zone. Corners are
        // tested before edges because each corner square also lies inside two strips: at (2, 2),
        // TopLeft wins over TopDetached and LeftDetached and gives a diagonal resize.
        if (message.Msg == 0x84)
        {
            Point mousePosition = this.PointToClient(Cursor.Position);
            if (this.TopLeft.Contains(mousePosition))
            {
                message.Result = (IntPtr)(HTTOPLEFT);
            }
            else if (this.TopRight.Contains(mousePosition))
            {
                message.Result = (IntPtr)(HTTOPRIGHT);
            }
            else if (this.BottomLeft.Contains(mousePosition))
            {
                message.Result = (IntPtr)(HTBOTTOMLEFT);
            }
            else if (this.BottomRight.Contains(mousePosition))
            {
                message.Result = (IntPtr)(HTBOTTOMRIGHT);
            }
            else if (this.TopDetached.Contains(mousePosition))
            {
                message.Result = (IntPtr)(HTTOP);
            }
            else if (this.LeftDetached.Contains(mousePosition))
            {
                message.Result = (IntPtr)(HTLEFT);
            }
            else if (this.RightDetached.Contains(mousePosition))
            {
                message.Result = (IntPtr)(HTRIGHT);
            }
            else if (this.BottomDetached.Contains(mousePosition))
            {
                message.Result = (IntPtr)(HTBOTTOM);
            }
        }
    }
}

/// <summary>
/// A flat close button that draws its own cross. Text is pinned to empty, and OnPaint draws the
/// glyph in the current ForeColor, which turns white on hover over the red back color and black on
/// leave.
/// </summary>
public class CloseButton : Button
{
    public CloseButton()
    {
        this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

        FlatAppearance.BorderSize = 0;
        FlatAppearance.MouseDownBackColor = Color.IndianRed;
        FlatAppearance.MouseOverBackColor = Color.FromArgb(232, 17, 35);

        FlatStyle = FlatStyle.Flat;
        Font = new Font(Font.FontFamily, 13);
        Size = new Size(52, 32);
        UseVisualStyleBackColor = false;

        MouseLeave += (s, e) => ForeColor = Color.Black;
        MouseEnter += (s, e) => ForeColor = Color.White;
    }

    public override string Text { get => ""; set => base.Text = ""; }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        TextRenderer.DrawText(e.Graphics, "✕", Font, ClientRectangle, ForeColor);
    }
}
