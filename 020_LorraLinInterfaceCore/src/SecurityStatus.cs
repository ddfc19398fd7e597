namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Trading state of a security as the older status messages gave it (named by
	/// Utils.GetSecurityStatusName); Undefined when no state is known.
	/// </summary>
	public enum SecurityStatus
	{
		Undefined,
		Preparatory,
		Opened,
		Opening,
		Trading,
		PreOpeningOrClosing,
		ReservationProrrogated
	}
}
