/*
 * Byte codes for why a session-level Reject was sent, read through IReject.SessionRejectReason.
 */
using LorraLin.Common;

namespace LorraLin.Fix
{
	public enum SessionRejectReason : byte
	{
        /// <summary>
        /// Undefined takes 255, the top byte value, because 0 is InvalidTagNumber, so
        /// default(SessionRejectReason) reads as InvalidTagNumber, not Undefined.
        /// </summary>
        Undefined = 255,

		InvalidTagNumber = 0,

		RequiredTagMissing = 1,

		TagNotDefinedForThisMessageType = 2,

		UndefinedTag = 3,

		TagSpecifiedWithoutAValue = 4,

		ValueIncorrectForTag = 5,

		IncorrectDataFormatForValue = 6,

		DecryptionProblem = 7,

		SignatureProblem = 8,

		CompIDProblem = 9,

		SendingTimeAccuracyProblem = 10,

		InvalidMsgType = 11,

		XMLValidationError = 12,

		TagAppearsMoreThanOnce = 13,

		TagSpecifiedOutOfRequiredOrder = 14,

		RepeatingGroupFieldsOutOfOrder = 15,

		IncorrectNumInGroupCountForRepeatingGroup = 16,

		NonDdataValueIncludesFieldDelimiter = 17,

		/// <summary>
		/// Other jumps to 99, leaving 18 to 98 unnamed.
		/// </summary>
		Other = 99
	}
}
