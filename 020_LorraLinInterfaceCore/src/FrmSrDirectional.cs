using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Ticket form of the directional strategies run through a FIX session, embedded in the
	/// ticket (FrmOrder.LoadFrmFixDirectional). The code asks nothing more of it than to be built
	/// with the ticket's context and shown.
	/// </summary>
	internal class FrmSrDirectional : Form
	{
		private readonly IRegistry _context;

		public FrmSrDirectional(IRegistry context)
		{
			_context = context;
		}
	}
}
