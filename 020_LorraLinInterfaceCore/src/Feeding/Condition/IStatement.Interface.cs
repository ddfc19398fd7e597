/*
 * Defines a node in a tree of condition statements, linked through Parent and Children. A node can
 * be evaluated as a boolean or a number, can take and accept an edit, can run, and can build its
 * own WinForms editing control.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    public interface IStatement
    {
        /// <summary>
        /// Uses the project's Deleg&lt;object&gt; rather than Action&lt;object&gt;, so IStatement
        /// is not interchangeable with IUpdateable even though both declare an Updated event.
        /// </summary>
        event LorraLin.Common.Utils.Deleg<object> Updated;

        bool Active { get; set; }
        string PendingEditString { get; }
        /// <summary>
        /// Parent is settable, so an implementation that adds a node to another node's Children has
        /// to set the node's Parent itself to keep both links in agreement.
        /// </summary>
        IList<IStatement> Children { get; }
        IStatement Parent { get; set; }

        bool EvalBool();
        double EvalDouble();
        bool AcceptEdit();
        void Execute();

        Control BuildControl();

        string ToString();
        object Clone();
    }
}
