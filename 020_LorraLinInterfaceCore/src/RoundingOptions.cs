namespace LorraLin.Interface.Core
{
	/// <summary>
	/// How a computed quantity or price is rounded to a lot or tick.
	/// </summary>
	public enum RoundingOptions
	{
		NoRounding,
		RoundToNearest,
		RoundUp,
		RoundDown,
		RoundAgressive,
		RoundConservative,
		UseFraction
	}
}
