using System;

namespace LorraLin.Fix
{
	/// <summary>
	///  Exception thrown if something went wrong when parsing pass-in fix message.
	///  Contains field errored out and reason as well as text.
	/// </summary>
	public class SessionException : ApplicationException
	{
		/// <summary>
		/// RefTagID and SessionRejectReason carry the offending tag and the reject reason so that a
		/// session-level reject can be built from them.
		/// </summary>
		public FieldTag RefTagID;
		public SessionRejectReason SessionRejectReason;

		public SessionException(FieldTag refTagID, SessionRejectReason sessionRejectReason, Exception innerEx, string text) 
			: base(text, innerEx)
		{
			RefTagID = refTagID;
			this.SessionRejectReason = sessionRejectReason;
		}

		/// <summary>
		/// The text is expanded with string.Format before it reaches the base constructor, so
		/// braces in text must be valid format items.
		/// </summary>
		public SessionException(FieldTag refTagID, SessionRejectReason sessionRejectReason, Exception innerEx, string text, params object[] args)
			: this(refTagID, sessionRejectReason, innerEx, string.Format(text, args))
		{
		}
	}
}
