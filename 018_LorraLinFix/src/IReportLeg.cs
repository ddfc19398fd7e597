using LorraLin.Common;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Adds leg price information for multi-leg messages (e.g. ExecutionReport)
    /// </summary>
    public interface IReportLeg
        : ILeg
    {
        /// <summary>
        /// The price of the last fill
        /// </summary>
        [XmlElement]
        double LastPx
        {
            // Unlike the nullable LastPx in ITradeReport, this one is never null.
            get;
            set;
        }
    }
}
