
/*
 * The data-item combo box fixed to RoundingOptions values.
 */
namespace LorraLin.Interface.Core
{
	public class CmbRoundingOptionsDataItem : CmbDataItem<RoundingOptions>
	{
		public CmbRoundingOptionsDataItem()
		{
		}
	}
}
