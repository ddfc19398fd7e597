namespace LorraLin.Interface.Core
{
	internal partial class FrmVWap
	{
		/// <summary>
		/// How the ticket's price limit is given (cmbPriceLimitType; saved by name in the ticket
		/// parameters): none, a price, or a percentage from the close or open price.
		/// SpecificPrice is the by-price choice under the name its validation reads.
		/// </summary>
		public enum PriceLimitTypeEnum
		{
			None,
			ByPrice,
			ByPercentageFromClosePrice,
			ByPercentageFromOpenPrice,
			SpecificPrice = ByPrice
		}
	}
}
