/*
 * One entry of an order's Parties group: an ID together with its source and its role, the pair
 * IOrder.GetParty searches by.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface IParty : IFieldMapper
    {
        [XmlIgnore, Browsable(false)]
        string PartyID { get; set; }

        [XmlIgnore, Browsable(false)]
        PartyIDSource PartyIDSource { get; set; }

        [XmlIgnore, Browsable(false)]
        PartyRole PartyRole { get; set; }
    }
}
