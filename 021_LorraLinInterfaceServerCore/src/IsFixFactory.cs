/*
 * Builds FIX messages from a FIX 4.4 definition. Init loads that definition from an embedded
 * resource into the base factory. The mass-status request override returns a mapper built from
 * that message type's field set, with the basic fields assigned.
 */
using System.Xml;
using LorraLin.Fix;

namespace LorraLin.InterfaceServer.Core
{
    public class IsFixFactory : FixFactory
    {
        public IsFixFactory()
        {
        }

        public void Init()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(InterfaceServer.Core.Properties.Resources.FIX44);
            Load(xmlDocument, "<Resource: FIX44>");
        }

        public IOrderMassStatusRequest NewEmsOrderMassStatusRequest()
        {
            OrderMassStatusRequestMapper orderMassStatusRequestMapper = new OrderMassStatusRequestMapper(GetFieldSet(MsgType.OrderMassStatusRequest));
            AssignBasicFields(orderMassStatusRequestMapper);
            return orderMassStatusRequestMapper;
        }

        /// <summary>
        /// Routes the base factory's request creation to the mapper-based version above.
        /// </summary>
        public override LorraLin.Fix.IOrderMassStatusRequest NewOrderMassStatusRequest()
        {
            return NewEmsOrderMassStatusRequest();
        }
    }

}
