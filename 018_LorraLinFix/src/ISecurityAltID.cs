/*
 * Alternate identifier for a security, pairing the ID string with the SecurityIDSource scheme it
 * is written in, held as one group entry.
 */
using LorraLin.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface ISecurityAltID
        : IFieldMapper
    {
        [XmlIgnore, Browsable(false)]
        string SecurityAltID { get; set; }

        [XmlIgnore, Browsable(false)]
        SecurityIDSource SecurityAltIDSource { get; set; }
    }
}
