using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The grouped spread ticket, chosen by Config.User.UseGroupedSpreadTicket. It is the spread
	/// ticket FrmSpreadMaker, with its controls and behaviour; unlike it, it takes the context in
	/// its constructor.
	/// </summary>
	internal class FrmSpreadMakerGrouped : FrmSpreadMaker
	{
		public FrmSpreadMakerGrouped(IRegistry context)
		{
			Init(context);
		}
	}
}
