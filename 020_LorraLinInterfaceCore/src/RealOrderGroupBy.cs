namespace LorraLin.Interface.Core
{
	/// <summary>
	/// How the exchange orders of the robot order list are grouped (saved by name in the layout).
	/// </summary>
	public enum RealOrderGroupBy
	{
		None,
		Orders,
		Exec,
		ExecPrice,
		CoefUpdate
	}
}
