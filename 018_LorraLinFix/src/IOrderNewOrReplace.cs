using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Fields shared by new order and replace requests.
    /// </summary>
    public interface IOrderNewOrReplace
        : IOrderNewOrCancelOrReplaceRequest
    {
        #region Instrument

        /// <summary>
        /// Price per unit of quantity (e.g. per share)
        /// </summary>
        [XmlIgnore, Browsable(false)]
        double? Price { get; set; }

        #endregion

        #region Routing stuff

        /// <summary>
        /// Execution destined as directed by the institution
        /// </summary>
        [XmlIgnore, Browsable(false)]
        Exchange ExDestination { get; set; }

        /// <summary>
        /// Execution destined as string as directed by the institution
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string ExDestinationString { get; set; }

        #endregion
    }
}
