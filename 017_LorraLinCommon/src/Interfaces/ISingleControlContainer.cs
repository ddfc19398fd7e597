using System.Windows.Forms;

namespace LorraLin.Common.Interfaces
{
	/// <summary>
	/// A form that stands for one control: hosts show SingleControl instead of the form.
	/// </summary>
	public interface ISingleControlContainer
	{
		Control SingleControl { get; }
	}
}
