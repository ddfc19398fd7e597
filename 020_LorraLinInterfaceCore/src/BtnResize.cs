/*
 * Hides a button's text when the text no longer fits beside its image, and restores it when it
 * does. The check reruns on every size change of the button. While the class is writing the text
 * itself, the lock is held and IsLocked returns true. A caller reacting to text changes can use
 * this to ignore those writes.
 */
using LorraLin.Common.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal class BtnResize
    {
        private Button _btn;
        private string _text;
        private Graphics _btnGraphics;

        private BoolLock _selfUpdate = new BoolLock();

        internal BtnResize(System.Windows.Forms.Button btn)
        {
            _btn = btn;
            _text = btn.Text;
            btn.SizeChanged += UpdateButtonText;
        }

        public void OnTextUpdate(Button btn)
        {
            // Empty text is not remembered, so the blank text written when hiding never replaces
            // the stored text.
            if (!string.IsNullOrEmpty(btn.Text))
            {
                _text = btn.Text;
            }

            _btnGraphics = btn.CreateGraphics();
            UpdateButtonText(null, null);
        }

        public bool IsLocked()
        {
            if (_selfUpdate.Locked)
            {
                return true;
            }

            return false;
        }

        private void UpdateButtonText(object sender, EventArgs e)
        {
            using (_selfUpdate.CreateLock())
            {
                Graphics gfx = _btn.CreateGraphics();
                int width = _btn.Width;

                Font f = _btn.Font;
                SizeF size = gfx.MeasureString(_text, f);
                float btnSize = size.Width;
                // The button must have an Image, since its width is part of the fit test.
                int imgSize = _btn.Image.Width;


                // Measured text plus image plus 5 px of slack. For example, 60 + 16 + 5 = 81
                // exceeds an 80 px button, so the text is cleared.
                float totalSize = btnSize + imgSize + 5;
                if (totalSize > width)
                {
                    _btn.Text = "";
                }
                else
                {
                    _btn.Text = _text;
                }
            }
        }
    }
}
