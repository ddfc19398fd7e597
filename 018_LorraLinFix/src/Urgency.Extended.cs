using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Indicates the priority of the message
	/// </summary>
	public enum Urgency : byte 
	{
        /// <summary>
        /// Undefined is 255 because Normal uses 0.
        /// </summary>
        Undefined = 255,

		/// <summary>
		/// Normal
		/// </summary>
		Normal = 0,

		/// <summary>
		/// Flash
		/// </summary>
		Flash = 1,

		/// <summary>
		/// Background
		/// </summary>
		Background = 2
	}
}
