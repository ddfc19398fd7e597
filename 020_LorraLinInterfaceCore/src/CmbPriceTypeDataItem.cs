/*
 * The data-item combo box fixed to PriceType, so Selected returns a PriceType.
 */
using PriceType = LorraLin.Interface.Core.Orders.PriceType;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	public class CmbPriceTypeDataItem : CmbDataItem<PriceType>
	{
		public CmbPriceTypeDataItem()
		{
		}
	}
}
