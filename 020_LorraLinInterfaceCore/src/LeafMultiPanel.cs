namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A MultiPanel that, when collapsed, is listed by its window (CollapseToOwner) so that the
	/// user can show it again.
	/// </summary>
	public class LeafMultiPanel : MultiPanel
	{
		internal ICollapseToContainer CollapseToOwner { get; set; }

		public override bool Collapsed
		{
			get { return base.Collapsed; }
			set
			{
				base.Collapsed = value;
				if (CollapseToOwner == null)
					return;
				if (value)
					CollapseToOwner.AddCollapsedPanel(this);
				else
					CollapseToOwner.RemoveCollapsedPanel(this);
			}
		}
	}
}
