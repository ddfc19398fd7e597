using LorraLin.Fix;

namespace LorraLin.Broker
{
	/// <summary>
	/// A broker order held as FIX execution report fields.
	/// </summary>
	public interface IFixOrder : IExecutionReport
	{
		object UserData { get; set; }
	}
}
