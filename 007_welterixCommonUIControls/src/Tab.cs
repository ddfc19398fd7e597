/*
 * Holds one tab's caption, hosted control and cached layout; TabContainer fills Left and Width in
 * CheckTabDimensions and reads them for painting and hit-testing.
 */
using System.Windows.Forms;

namespace welterix.Common.UI.Controls
{
    internal class Tab
    {
        private int _left;
        private string _text;
        private System.Drawing.SizeF _size;
        private System.Windows.Forms.Control _control;
        /// <summary>
        /// Set by TabContainer on tabs created by the shortcut or as a replacement; RemoveTab
        /// checks it to spot a lone blank tab.
        /// </summary>
        private bool _blank;

        public Tab(string text, Control control)
        {
            _text = text;
            _control = control;
            // -1 marks Left and size as not yet laid out until CheckTabDimensions sets Left and
            // Width.
            _left = -1;
            _size = new System.Drawing.SizeF(-1, -1);
        }

        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public float Width
        {
            get { return _size.Width; }
            set { _size.Width = value; }
        }

        public float Height
        {
            get { return _size.Height; }
            set { _size.Height = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public Control Control
        {
            get { return _control; }
            set { _control = value; }
        }

        public bool Blank
        {
            get { return _blank; }
            set { _blank = value; }
        }

    }
}
