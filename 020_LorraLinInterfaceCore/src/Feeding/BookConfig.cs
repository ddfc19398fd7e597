/*
 * Holds the book option that chooses whether a book is shown from the security's own lists or
 * built as a CompositeBook by price. Supports copying, XML load and save of a single CompositeBy
 * attribute, and a text form used in log messages.
 */
using System.Xml;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.Feeding
{
    internal class BookConfig
    {
        public enum Fields
        {
            None = 0,
            Px = 1,
        }
        public Fields CompositeBy;

        //====================================================================================================
        public BookConfig()
        {

        }
        public BookConfig(BookConfig other)
        {
            this.CompositeBy = other.CompositeBy;
        }
        public void Load(XmlElement elem)
        {
            // Fields.None is passed as the fallback value for this attribute.
            CompositeBy = elem.GetAttributeEnum("CompositeBy", Fields.None);
        }
        public void Save(XmlElement elem)
        {
            elem.SetAttributeEnum("CompositeBy", CompositeBy);
        }
        public override string ToString()
        {
            return string.Format("CompositeBy:{0}", CompositeBy);
        }
    }
}
