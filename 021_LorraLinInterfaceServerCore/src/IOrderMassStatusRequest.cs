/*
 * Extends the FIX mass status request with nullable price and quantity, order status and type,
 * date and time ranges, a request type and order identifiers.
 */
using System;
using LorraLin.Fix;

namespace LorraLin.InterfaceServer.Core
	{
	public interface IOrderMassStatusRequest : LorraLin.Fix.IOrderMassStatusRequest
		{
		/// <summary>
		/// Null leaves price or quantity unset, unlike the value-typed fields below.
		/// </summary>
		Double? Price { get; set; }
		Double? OrderQty { get; set; }


		OrdStatus OrdStatus { get; set; }
		OrdType OrdType { get; set; }
		DateTime StartDate { get; set; }
		DateTime EndDate { get; set; }
		DateTime StartTime { get; set; }
		DateTime EndTime { get; set; }

		EmsMassStatusReqType EmsMassStatusReqType { get; set; }


		String ParentOrderID { get; set; }
		String OrderID { get; set; }

		}
	}
