/*
 * Order contract that combines instrument, client order ID, side, quantity data and message
 * header, and keeps its parties in a repeating group with lookup helpers.
 */
using LorraLin.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface IOrder : IInstrument, IClOrdIDContainer, ISideContainer, IOrderQtyData, IMessage
    {
        [XmlIgnore, Browsable(false)]
        IGroup<IParty> Parties { get; }

        /// <summary>
        /// Parties are looked up by the pair of role and ID source; GetOrCreateParty takes the same
        /// pair, and SetParty reports its outcome as a bool.
        /// </summary>
        IParty GetParty(PartyRole partyRole, PartyIDSource partyIdSource);
        IParty GetOrCreateParty(PartyRole partyRole, PartyIDSource partyIdSource);
        bool SetParty(IParty party);

        DateTime TradeOriginationDate { get; set; }
        HandlInst HandlInst { get; set; }
        DateTime TransactTime { get; set; }
        string Account { get; set; }
        string ExecBroker { get; set; }
        string Text { get; set; }
        DateTime ExpireDate { get; set; }
        DateTime ExpireTime { get; set; }
        /// <summary>
        /// ExecInsts is a list, since an order can carry several execution instructions.
        /// </summary>
        IList<ExecInst> ExecInsts { get; set; }
        DateTime EffectiveTime { get; set; }
        /// <summary>
        /// MaxShow is int?, so null stays distinct from zero.
        /// </summary>
        int? MaxShow { get; set; }

    }
}
