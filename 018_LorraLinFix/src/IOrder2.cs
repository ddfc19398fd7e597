using LorraLin.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface IOrder2
        : IOrder, IOrderNewOrReplace
    {
        /// <summary>
        /// Price per unit of quantity (e.g. per share)
        /// </summary>
        [XmlIgnore, Browsable(false)]
        double? Price2 { get; set; }

        /// <summary>
        /// The order type being sent.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        OrdType OrdType { get; set; }

        /// <summary>
        /// Time conditions instruct brokers how long to keep an order alive.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        TimeInForce TimeInForce { get; set; }

        /// <summary>
        /// This is an alternative to using the Strategy copmonent for routing
        /// orders to specific algorithmic strategies at a broker or market center.
        /// When TargetStrategy = Other(99), then TargetStrategyParameters 
        /// should be used for the Algorithmic Strategies specifications.
        /// 
        /// This tag will supercede the Strategy component block within future releases of FIX.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        int? TargetStrategy { get; set; }

        /// <summary>
        /// Used as an alternative to the Strategy component block for specifying
        /// Algorithm specific paramters.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string TargetStrategyParameters { get; set; }

        /// <summary>
        /// The algorithmic orders specified percentage to participation in the market.
        /// For example, a VWAP or Pegged Order will not participate more than 25% with the
        /// transact particpation rate of 25%.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        double? ParticipationRate { get; set; }

        /// <summary>
        /// Leg that stands for the whole order when there is only one instrument.
        /// </summary>
        ILeg SingleLeg { get; }
    }
}
