using System;
using System.Text;

using IxnoZa.Structures;
using IxnoZa.Exceptions;

namespace EFMsgs {

	/// <summary>
	/// EFOrderCancelRejectMsg is a corresponding class for the EFMsgOrderCancelReject message as
	/// defined in the EF to OMS API reference document.
	/// </summary>
	public class EFOrderCancelRejectMsg : EFMsg {

		#region Constant Declarations
		public const string msgTypeCode = "EF17";

		/// <summary>
		/// The letter code for the orderID field in the message body.
		/// </summary>
		private const string realOrderIDFieldCode = "5014";

		/// <summary>
		/// The letter code for the order status field in the message body.
		/// </summary>
		private const string orderStatusFieldCode = "39";

		/// <summary>
		/// The letter code for the rejectionReason field in the message body.
		/// </summary>
		private const string rejectionReasonFieldCode = "102";

		/// <summary>
		/// The letter code for the Reject Response To field in the message body.
		/// </summary>
		private const string RejResponseToFieldCode = "434";

		#endregion Constant Declarations

		/// <summary>
		/// The structure used to accept data from the exchange.
		/// </summary>
		private	OrderReplaceCancelReject	orderReplaceCancelReject = new OrderReplaceCancelReject();

		/// <summary>
		/// Creates an empty and invalid EFOrderCancelRejectMsg.
		/// </summary>
		private EFOrderCancelRejectMsg() {
			// This constructor is private. It only sets the type code that the public downcast
			// constructor checks against.
			msgType = EFOrderCancelRejectMsg.msgTypeCode;
		}

		/// <summary>
		/// Creates an EFOrderCancelRejectMsg from the data within the provided EFMsg.  This is
		/// used to downcast an EFMsg to an EFOrderCancelRejectMsg.
		/// </summary>
		/// <param name="message">The EFMsg from which this EFOrderCancelRejectMsg will be created.</param>
		/// <exception cref="EFUtil.Exceptions.InvalidEFMsgException"></exception>
		public EFOrderCancelRejectMsg(EFMsg message) : this() {
			// The incoming message must carry "EF17". A type mismatch is rejected before any body
			// field is read.
			if(msgType != message.msgType) {
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRealExecReportMsg because its type does not match the expected.", message.ToString());
			}

			bodyContents = message.bodyContents;

			//Cycle through the list to assign the proper field's value.
			try {
				// Fields come as code/value pairs. Each matched case pre-increments intCount to
				// take its value, and unknown codes are handed to OnUnknownField to skip.
				for(int intCount = 0; intCount < bodyContents.Count; intCount++) {
					switch(bodyContents[intCount]) {
						case EFOrderCancelRejectMsg.realOrderIDFieldCode:
							orderReplaceCancelReject.RealOrderID = Int64.Parse(bodyContents[++intCount]);
							break;
						case EFOrderCancelRejectMsg.orderStatusFieldCode:
							// Status, reason and response travel as Int16 numbers and are cast
							// without a range check.
							orderReplaceCancelReject.OrderStatus = (RealOrderStatus)short.Parse(bodyContents[++intCount]);
							break;
						case EFOrderCancelRejectMsg.rejectionReasonFieldCode:
							orderReplaceCancelReject.RejectReason = (CxlRejReason)short.Parse(bodyContents[++intCount]);
							break;
						case EFOrderCancelRejectMsg.RejResponseToFieldCode:
							orderReplaceCancelReject.RejectionResponse = (RejResponse)short.Parse(bodyContents[++intCount]);
							break;
						default:
							//unknown or unnecessary field.  Skip it.
							OnUnknownField(ref intCount);
							break;
					}
				}
			}
			catch(System.ArgumentOutOfRangeException) {
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOrderCancelRejectMsg because one or more of its fields values are missing.", message.ToString());
			}
			catch(System.FormatException) {
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOrderCancelRejectMsg because it has one or more invalid fields.", message.ToString());
			}
			catch(InvalidEFMsgException) {
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOrderCancelRejectMsg because it has one or more invalid fields.", message.ToString());
			}
			catch {
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOrderCancelRejectMsg.", message.ToString());
			}
		}

		/// <summary>
		/// An <c>OrderReplaceCancelReject</c> structure used to retrieve data about the order.
		/// </summary>
		/// <value>A <c>OrderReplaceCancelReject</c> structure which represents this message.</value>
		public OrderReplaceCancelReject OReplaceCancelReject {
			get {
				return orderReplaceCancelReject;
			}
		}

		/// <summary>
		/// Builds a String in CSV format for an <c>EFOrderCancelRejectMsg</c> message.
		/// </summary>
		/// <returns>A string containing the EF CSV-formatted message for
		///		this EFOrderCancelRejectMsg.</returns>
		public override string ToString() {
			return Convert(orderReplaceCancelReject);
		}

		/// <summary>
		/// Method used to convert an <c>OrderReplaceCancelReject</c> structure to its string representation
		/// in an <c>EFOrderCancelRejectMsg</c> message.
		/// </summary>
		/// <param name="orderReplaceCancelReject">The <c>OrderReplaceCancelReject</c> structure to convert
		///		to an <c>EFOrderCancelRejectMsg</c> message.</param>
		/// <returns>A string representing the message.</returns>
		public static string Convert(OrderReplaceCancelReject orderReplaceCancelReject) {
			StringBuilder msg = new StringBuilder();

			EFMsg.AppendHeader(msg, msgTypeCode);

			// Unlike the symbol message, all four fields are always written, including default or
			// zero values. A reader therefore always gets every field.
			EFMsg.AppendBodyField(msg, realOrderIDFieldCode, orderReplaceCancelReject.RealOrderID.ToString());
			EFMsg.AppendBodyField(msg, orderStatusFieldCode, ((Int16)orderReplaceCancelReject.OrderStatus).ToString());
			EFMsg.AppendBodyField(msg, rejectionReasonFieldCode, ((Int16)orderReplaceCancelReject.RejectReason).ToString());
			EFMsg.AppendBodyField(msg, RejResponseToFieldCode, ((Int16)orderReplaceCancelReject.RejectionResponse).ToString());

			return msg.ToString();
		}
	}
}
