/*
 * Label that displays a DoubleValue. A right-click opens an inline editor: a text box plus accept
 * and cancel buttons, built once as child controls. Enter or accept parses the text and stores it
 * in the statement, while Escape or cancel just hides the editor. EditString and AcceptEdit let
 * outside code read or commit an edit that is still open.
 */
using System;
using System.Windows.Forms;
using System . Drawing;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    class DoubleValueWidget : Label
    {
        DoubleValue _statement;
        TextBox _textBox;
        Button _acceptButton;
        Button _cancelButton;

        public DoubleValueWidget()
            : base()
        {
            AutoSize = true;
            // Placeholder text shown until Statement is assigned.
            Text = "double";
            this.Margin = new Padding(3);
        }

        internal IStatement Statement
        {
            get
            {
                return _statement;
            }
            set
            {
                _statement = (DoubleValue)value;
                // Both ToString here and TryParse in OnAcceptButton_Click use the current culture,
                // so the displayed text parses back.
                Text = _statement.Value.ToString();
            }
        }

        internal String EditString
        {
            get
            {
                // Null signals that no edit is in progress.
                if (_textBox == null || !_textBox.Visible)
                    return null;
                return _textBox.Text;
            }
        }

        /// <summary>
        /// Returns true whenever an editor was open, even if the parse fails. In that case a
        /// message is shown, the editor stays open and the value is unchanged.
        /// </summary>
        public bool AcceptEdit()
        {
            if (_textBox == null || !_textBox.Visible)
                return false;
            OnAcceptButton_Click(null, null);
            return true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            switch (e.Button)
            {
                case MouseButtons.Right:
                    {
                        // The edit controls are created on the first right-click only and reused
                        // afterwards.
                        if (_textBox == null)
                        {
                            _textBox = new TextBox();
                            _acceptButton = new Button();
                            _cancelButton = new Button();
                            _acceptButton.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
                            _cancelButton.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
                            _acceptButton.UseVisualStyleBackColor = true;
                            _cancelButton.UseVisualStyleBackColor = true;
                            _textBox.KeyDown += new KeyEventHandler(OnTextBox_KeyDown);
                            _acceptButton.Click += new EventHandler(OnAcceptButton_Click);
                            _cancelButton.Click += new EventHandler(OnCancelButton_Click);
                            Controls.Add(_textBox);
                            Controls.Add(_acceptButton);
                            Controls.Add(_cancelButton);
                        }
                        // AutoSize is turned off so the label can be sized explicitly to hold the
                        // editor.
                        AutoSize = false;
                        // The text is reset to the stored value on each opening, discarding any
                        // text that was not accepted.
                        _textBox.Text = _statement.Value.ToString();
                        _textBox.Location = new Point(0, 1);
                        _textBox.Size = new Size(60, 18);
                        // The buttons are squares of textbox height + 2 placed in a row. If the
                        // text box ends up 20 high, accept sits at x 60 with size 22, cancel sits
                        // at x 82, and the label becomes 104 by 22.
                        _acceptButton.Location = new Point(_textBox.Right, 0);
                        _acceptButton.Size = new Size(_textBox.Height + 2, _textBox.Height + 2);
                        _cancelButton.Location = new Point(_acceptButton.Right, 0);
                        _cancelButton.Size = new Size(_textBox.Height + 2, _textBox.Height + 2);
                        this.Size = new Size(_cancelButton.Right, _textBox.Height + 2);
                        _textBox.Show();
                        _acceptButton.Show();
                        _cancelButton.Show();
                        break;
                    }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

        #region TextBox handlers
        void OnTextBox_KeyDown(Object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    OnAcceptButton_Click(null, null);
                    break;
                case Keys.Escape:
                    OnCancelButton_Click(null, null);
                    break;
            }
        }
        void OnAcceptButton_Click(Object sender, EventArgs e)
        {
            double val;
            // Invalid text leaves the statement unchanged and the editor open so the user can
            // correct it.
            if (!double.TryParse(_textBox.Text, out val))
            {
                System.Windows.Forms.MessageBox.Show(
                    this,
                    Properties.Resources.InvalidValue + ": '" + _textBox.Text + "'",
                    FrmMain.Instance.Text,
                    MessageBoxButtons.OK);
                return;
            }
            _statement.Value = val;
            Text = _statement.Value.ToString();
            HideEditControls();
        }
        void OnCancelButton_Click(Object sender, EventArgs e)
        {
            HideEditControls();
        }

        private void HideEditControls()
        {
            _textBox.Hide();
            _acceptButton.Hide();
            _cancelButton.Hide();
        }
        #endregion
    }
}
