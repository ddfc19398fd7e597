using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Security definition message. Contains the information necessary
    /// to create an instrument.
    ///
    /// Message Type=d (SecurityDefinition) provides a means to define
    /// targeted (i.e. certain counterparties) and generic product (i.e. name
    /// conventions) instrument names/ids. In any case the mechanism and
    /// requirements around how to construct a instrument name/ID
    /// must be agreed to and documented by both counterparties.
    /// Examples of targeted use: extending critical business information
    /// (e.g. Symbol) required between counterparties for a trade to occur,
    /// definitions of new entities or clarification of existing entities.
    /// Generic use may be product definitions on market centers
    /// at which there is a specific product name convention passed
    /// with each Message Type=8 (ExecutionReport). Note that sending
    /// all securities traded at a market center marks a significant time
    /// commitment to the market center.
    /// 
    /// <field name="RoundLot" number="561" required="N"/>
    /// <field name="MinTradeVol" number="562" required="N"/>
    /// 
    /// <component name="Instrument" required="Y"/>
    /// <component name="UnderlyingInstrument" required="N"/>
    /// <component name="FinancingDetails" required="N"/>
    /// <component name="DerivativeInstrument" required="N"/>
    /// <component name="InstrumentExtension" required="N"/>
    /// <component name="TradingSessionRules" required="N"/>
    /// </summary>
    public interface ISecurity
        : IFieldMapper, IInstrument
    {
        /// <summary>
        /// Not nullable, so a missing value cannot be told apart from 0.
        /// </summary>
        [XmlElement]
        double RoundLot { get; set; }

        [Browsable(false), XmlIgnore]
        IGroup<IInstrument> UnderlyingInstruments { get; }

        /// <summary>
        /// Returns the identifier for the given source, which may differ from the primary
        /// SecurityID.
        /// </summary>
        string GetSecurityID(SecurityIDSource source);
    }
}
