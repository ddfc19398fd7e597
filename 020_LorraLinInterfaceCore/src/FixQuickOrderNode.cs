using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Quick order template of a strategy run through a FIX session (StrategyType.Fix): the ticket
	/// loads the FIX directional form for it (FrmOrder.ImportVirtualOrder).
	/// </summary>
	public class FixQuickOrderNode : VoQuickOrderNode
	{
		public FixQuickOrderNode(string name, UiStrategy uiStrategy)
			: base(name, null, uiStrategy)
		{
		}
	}
}
