using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Used in responding to symbol requests
	/// </summary>
	public enum SecurityRequestResult : byte 
	{
        /// <summary>
        /// Undefined is 255 because ValidRequest uses 0.
        /// </summary>
        Undefined = 255,

		/// <summary>
		/// Valid request
		/// </summary>
		ValidRequest = 0,

		/// <summary>
		/// Invalid or unsupported request
		/// </summary>
		InvalidOrUnsupportedRequest = 1,

		/// <summary>
		/// No instruments found that match selection criteria
		/// </summary>
		NoInstrumentsFound = 2,

		/// <summary>
		/// Not authorized to retrieve instrument data
		/// </summary>
		NotAuthorized = 3,

		/// <summary>
		/// Instrument data temporarily unavailable
		/// </summary>
		DataUnavailable = 4,

		/// <summary>
		/// Request for instrument data not supported
		/// </summary>
		RequestNotSupportedForInstrument = 5
	}
}
