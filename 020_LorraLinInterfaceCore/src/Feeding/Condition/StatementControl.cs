/*
 * Control that stores an IStatement and runs UpdateControls each time Statement is set.
 */
namespace LorraLin.Interface.Core.Feeding.Condition {
    using System.Windows.Forms;

    class StatementControl : Control {
        private IStatement _statement;

        internal IStatement Statement { 
            get { 
                return _statement; 
            } 
            set {
                _statement = value;
                UpdateControls();
            }
        }

        private void UpdateControls()
        {
            IfThen ifThen = _statement as IfThen;
        }
    }
}
