/*
 * Actions receive a caller-supplied context object for their text, their icon and running, and
 * providers list the actions for a given context.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LorraLin.Common.Interfaces
{
	public interface IAction
	{
		object Id { get; set; }
		object Tag { get; set; }
		bool Visible { get; set; }
		bool Enabled { get; set; }
		bool HasProp(IActionProp prop);
		string GetText(object context);
		Image GetIcon(object context, int preferedWidth, int preferedHeight);
		void Run(object context);
	}

	public interface IActionListProvider
	{
		IList<IAction> ListActions(object context);
	}
}
