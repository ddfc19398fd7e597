using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Unlike ClOrdID, this identifier is assigned by the broker.
    /// </summary>
    public interface IOrderIDContainer
    {
        /// <summary>
        /// Unique identifier for Order as assigned by broker.
        /// Uniqueness must be guaranteed within a single trading
        /// day.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string OrderID { get; set; }
    }
}
