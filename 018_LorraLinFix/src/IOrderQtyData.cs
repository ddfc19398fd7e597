/*
 * Quantity choices for an order: a unit count, a cash amount or a percentage, each nullable so
 * unset stays distinct from zero, plus rounding settings.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface IOrderQtyData
    {
        [XmlIgnore, Browsable(false)]
        double? OrderQty { get; set; }

        [XmlIgnore, Browsable(false)]
        double? CashOrderQty { get; set; }

        [XmlIgnore, Browsable(false)]
        double? OrderPercent { get; set; }

        /// <summary>
        /// RoundingDirection is not nullable; its enum carries an Unknown member (3) instead.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        RoundingDirection RoundingDirection { get; set; }

        [XmlIgnore, Browsable(false)]
        double? RoundingModulus { get; set; }
    }
}
