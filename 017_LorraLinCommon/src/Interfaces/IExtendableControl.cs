/*
 * Contract for a host that accepts extra titled Windows Forms controls, removes them, and takes
 * modification notifications.
 */
using System.Collections.Generic;

namespace LorraLin.Common.Interfaces
{
	using System.Windows.Forms;

	public interface IExtendableControl
	{
		IEnumerable<Control> ExtensionControls { get; }
		void AddExtensionControl(Control control, string title);
		bool RemoveExtensionControl(Control control);
		void NotifyModified(object sender);
	}
}
