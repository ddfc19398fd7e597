/*
 * Gives a message a Side; IOrder, IMultilegOrder and others inherit it.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface ISideContainer
    {
        [XmlIgnore, Browsable(false)]
        Side Side { get; set; }
    }
}
