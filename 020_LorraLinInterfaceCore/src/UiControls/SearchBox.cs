/*
 * Holds two WinForms control subclasses. One is a button that keeps its caption outside the base
 * Button text. The other is a combo box that colors its text by whether the current value came
 * from the user, and can be widened by clicking its right edge. In the combo box, every path that
 * changes the value (SetText, typing, selection) ends in SetChangedByUser, which keeps the flag
 * and ForeColor in step.
 */
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiControls
{
    internal class BtnVerticalText : Button
    {
        /// <summary>
        /// Holds the caption; base.Text is kept empty, so the base Button never shows the caption
        /// itself.
        /// </summary>
        private string _verticalText;

        public BtnVerticalText()
        {
            base.Text = null;
        }
        public new string Text
        {
            get
            {
                return _verticalText;
            }
            set
            {
                _verticalText = value;
                OnTextChanged(new EventArgs());
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Text that reaches base.Text directly, for example through a Control reference, is moved
        /// into the new Text property and base.Text is cleared. The nested Text assignment
        /// re-enters here with base.Text already empty, so the recursion stops after one level.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (!string.IsNullOrEmpty(base.Text))
            {
                string text = base.Text;
                base.Text = null;
                Text = text;
            }
            base.OnTextChanged(e);
        }
    }

    internal class Cmb : ComboBox
    {
        const int RESIZE_INCREMENT = 15;

        Color _changedByUserColor = SystemColors.ControlText;
        Color _notChangedByUserColor = Color.SteelBlue;

        bool _changedByUser;
        bool _allowClickToResize;

        public Cmb()
            : base()
        {
            SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
        }

        public bool ChangedByUser { get { return _changedByUser; } set { _changedByUser = value; } }

        public bool AllowClickToResize { get { return _allowClickToResize; } set { _allowClickToResize = value; } }

        public void SetText(string text)
        {
            this.SetText(text, false);
        }
        /// <summary>
        /// SetChangedByUser runs after the assignment, so the flag passed here wins over whatever
        /// the selection handler set if assigning Text selected a list item.
        /// </summary>
        public void SetText(string text, bool changedByUser)
        {
            this.Text = text;
            SetChangedByUser(changedByUser);
        }



        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_allowClickToResize)
                if (OnResizeRight(e.X))
                    this.Cursor = Cursors.SizeWE;
                else
                    this.Cursor = Cursors.Default;
            else if (this.Cursor != Cursors.Default)
                this.Cursor = Cursors.Default;
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_allowClickToResize)
                if (OnResizeRight(e.X))
                {
                    // Each click on the edge widens the box by 15 px and moves the pointer 15 px
                    // right with it, so the pointer stays in the resize zone for the next click.
                    this.Width += RESIZE_INCREMENT;
                    Point pos = Cursor.Position;
                    Cursor.Position = new Point(pos.X + RESIZE_INCREMENT, pos.Y);
                }
        }
        protected override void OnTextUpdate(EventArgs e)
        {
            base.OnTextUpdate(e);

            // Typing marks the value as the user's; clearing the box to empty switches back to the
            // not-changed color.
            SetChangedByUser(!string.IsNullOrEmpty(this.Text));
        }

        protected void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SetChangedByUser(!string.IsNullOrEmpty(this.Text));
        }


        private bool OnResizeRight(int x)
        {
            // The resize zone is the rightmost 4 px: with Width 120, any x from 116 up counts.
            return x >= this.Width - 4;
        }

        protected void SetChangedByUser(bool value)
        {
            _changedByUser = value;

            if (value)
                this.ForeColor = _changedByUserColor;
            else
                this.ForeColor = _notChangedByUserColor;
        }
    }
}
