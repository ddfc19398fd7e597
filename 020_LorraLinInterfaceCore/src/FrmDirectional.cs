using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The grouped directional (buy or sell) ticket, chosen by Config.User.UseGroupedDirectionalTicket.
	/// It is the directional ticket FrmVWap, with its controls and behaviour.
	/// </summary>
	internal class FrmDirectional : FrmVWap
	{
		public FrmDirectional(IRegistry context) : base(context)
		{
		}
	}
}
