namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The reference prices the server sent for a symbol; double.MinValue until sent.
	/// </summary>
	internal class PriceInfo
	{
		public double ClosePrice = double.MinValue;
		public double OpenPrice = double.MinValue;
	}
}
