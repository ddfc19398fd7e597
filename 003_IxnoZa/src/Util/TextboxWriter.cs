/*
 * Sends TextWriter output into a Windows Forms TextBox by appending each string to its text.
 * Write(char) and WriteLine(string) both go through Write(string). Write(string) and Clear run
 * directly on the control's thread, or are posted there with BeginInvoke when called from another
 * thread.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IxnoZa.Util
{
    public class TextboxWriter : TextWriter
    {
        TextBox textBox;
        
        public TextBox TextBox
        {
            get { return textBox; }
            set { textBox = value; }
        }
        
        public override Encoding Encoding
        {
            get { return Encoding.Default; }
        }

        public TextboxWriter(TextBox textBox)
        {
            this.textBox = textBox;
        }

        private delegate void AppendTextDelegate(string text);
        public override void Write(string value)
        {
            if (value == null)
            {
                value = "";
            }
            // BeginInvoke queues the append and returns at once, so text written from a background
            // thread shows up only after the UI thread processes it. A null value has already
            // become an empty string, so AppendText never receives null.
            AppendTextDelegate writeValue = new AppendTextDelegate(textBox.AppendText);
            if (textBox.InvokeRequired)
            {
                textBox.BeginInvoke(writeValue, new object[] { value });
            }
            else
            {
                textBox.AppendText(value);
            }
        }

        public override void Write(char value)
        {
            this.Write(value.ToString());
        }

        public override void WriteLine(string value)
        {
            if (value == null)
            {
                value = "";
            }
            this.Write(value + this.NewLine);
        }
        
        private delegate void ClearTextDelegate();
        public void Clear()
        {
            ClearTextDelegate writeValue = new ClearTextDelegate(textBox.Clear);
            if (textBox.InvokeRequired)
            {
                textBox.BeginInvoke(writeValue);
            }
            else
            {
                TextBox.Clear();
            }
        }
    }
}
