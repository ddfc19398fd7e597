/*
 * Checks that the interface server's FIX factory works on FIX 4.4 and that its order mass status
 * request carries the Ems request type and the parent order id in FIX fields.
 */
using System;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceServerCore
{
	public class IsFixFactoryTests
	{
		[Fact]
		public void MassStatusRequestFromTheFix44DictionaryCarriesTheEmsTypeInTag585()
		{
			var factory = new IsFixFactory();
			factory.Init();
			Assert.Equal("FIX.4.4", factory.BeginString);

			var request = (LorraLin.InterfaceServer.Core.IOrderMassStatusRequest)factory.NewOrderMassStatusRequest();
			request.EmsMassStatusReqType = EmsMassStatusReqType.ParentOrders;
			request.ParentOrderID = "P-1";
			Assert.Equal(MsgType.OrderMassStatusRequest, request.MsgType);
			// The Ems type extends the FIX MassStatusReqType values on the same tag.
			Assert.Equal((MassStatusReqType)102, ((LorraLin.Fix.IOrderMassStatusRequest)request).MassStatusReqType);
			// The parent order id is read back from field tag 6002 of the message's field set.
			Assert.Equal("P-1", request.FieldSet.GetString((FieldTag)6002));
		}
	}
}
