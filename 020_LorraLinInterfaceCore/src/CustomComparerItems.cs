/*
 * Sorts ToolStripItem objects by their Text, using a culture-aware Comparer bound to whatever
 * culture is current when the instance is created.
 */
using System.Collections;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public class CustomComparerItems : IComparer
    {
        private readonly Comparer compar = new Comparer(System.Globalization.CultureInfo.CurrentCulture);

        public int Compare(object first, object second)
        {
            var firstItem = (first as ToolStripItem).Text.ToString();
            var secondItem = (second as ToolStripItem).Text.ToString();
            return compar.Compare(firstItem, secondItem);
        }
    }
}
