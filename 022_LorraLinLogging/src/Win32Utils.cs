using System.Windows.Forms;

namespace LorraLin.Logging
{
    internal static class Win32Utils
    {
        /// <summary>
        /// Shows the form and hands the focus back to the form that had it, so a popup does not
        /// take the user's input away.
        /// </summary>
        public static void ShowWithoutActivation(Form form)
        {
            Form active = Form.ActiveForm;
            form.Show();
            if (active != null && active != form)
                active.Activate();
        }
    }
}
