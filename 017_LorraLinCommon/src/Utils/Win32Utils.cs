using System.Windows.Forms;

namespace LorraLin.Common.Utils
{
	public static class Win32Utils
	{
		/// <summary>
		/// Shows form while keeping the focus on the form that had it.
		/// </summary>
		public static void ShowWithoutActivation(Form form)
		{
			var active = Form.ActiveForm;
			form.Show();
			if (active != null && active != form)
				active.Activate();
		}
	}
}
