using LorraLin.Common;
using System.ComponentModel;

namespace LorraLin.Fix
{
    /// <summary>
    /// Additional order side and secondary order ID fields.
    /// </summary>
    public interface ISide : IFieldMapper
    {
        /// <summary>
        /// One side of a trade capture report, with its own order identifiers.
        /// </summary>
        [Browsable(false)]
        Side Side { get; set; }

        [Browsable(false)]
        string OrderID { get; set; }

        [Browsable(false)]
        string SecondaryOrderID { get; set; }
    }
}
