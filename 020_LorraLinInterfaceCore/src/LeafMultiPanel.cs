namespace LorraLin.Interface.Core
{
	/// <summary>A panel at the end of the multi-panel tree (holding a control, not other panels).</summary>
	public class LeafMultiPanel : MultiPanel
	{
	}
}
