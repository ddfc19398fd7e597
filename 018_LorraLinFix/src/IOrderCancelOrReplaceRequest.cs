using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface IOrderCancelOrReplaceRequest
        : IOrderReplaceRequest,
        IOrderNewOrReplace
    {
        /// <summary>
        /// If an order replace request, this value would contain the original ClOrdID
        /// of the order to be cancelod or replaced, and the ClOrdID would contain
        /// a new order information to be replaced.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string OrigClOrdID { get; set; }
    }
}
