/*
 * A CheckBox whose ChangedByUser always reads false and ignores assignments.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core {
    class ChkBox : CheckBox {

        public bool ChangedByUser {
            get {
                return false;
            }

            set {
            }
        }
    }
}
