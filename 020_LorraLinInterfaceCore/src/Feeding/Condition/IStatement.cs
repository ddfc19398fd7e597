/*
 * Gives statements default behaviour: always active, no pending edit, no children, and evaluation
 * and control building unsupported, which subclasses override as needed. InvalidStatement only
 * carries a reason text.
 */
namespace LorraLin.Interface.Core.Feeding.Condition {
    using LorraLin.Common.Utils;
    using LorraLin.Logging;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public abstract class BaseStatament : IStatement
    {
        private IStatement _parent;

        public abstract object Clone();

        /// <summary>
        /// Reads true and ignores writes unless overridden.
        /// </summary>
        public virtual Boolean Active
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Starts with an empty handler, so InvokeUpdated never meets a null event, even with no
        /// subscribers.
        /// </summary>
        public event Deleg<object> Updated = a => { };


        /// <summary>
        /// Null means no edit is waiting to be accepted. FrmConditionList lists each non-null value
        /// before it calls AcceptEdit.
        /// </summary>
        public virtual String PendingEditString { 
            get {
                return null;
            }
        }


        #region IStatement ...
        IStatement IStatement.Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Returns a new empty list on each read.
        /// </summary>
        public virtual IList<IStatement> Children
        {
            get
            {
                return new List<IStatement>();
            }
        }


        public virtual Boolean EvalBool()
        {
            throw new NotImplementedException("IStatement.EvalBool() is not implemented");
        }

        public virtual double EvalDouble() 
        {
            throw new NotImplementedException("IStatement.EvalDouble() is not implemented");
        }

        public virtual Boolean AcceptEdit()
        {
            return false;
        }

        /// <summary>
        /// Logs an error rather than throwing, so an action without Execute does not stop the
        /// caller.
        /// </summary>
        public virtual void Execute()
        {
            Log.Error("IStatement.Execute() is not implemented");
        }

        public virtual Control BuildControl()
        {
            throw new NotImplementedException("IStatement.BuildControl() is not implemented");
        }
        #endregion IStatement
        public override string ToString()
        {
            // Falls through to Object.ToString, which yields the type's full name.
            return base.ToString();
        }

        protected void InvokeUpdated()
        {
            Updated(this);
        }

    }

    public class InvalidStatement : BaseStatament
    {
        private string _reason;
        public InvalidStatement(string reason)
        {
            _reason = reason;
        }

        /// <summary>
        /// The reason is a format string filled with args. Clone uses the one-argument constructor,
        /// so a stored reason containing braces is copied as it is.
        /// </summary>
        public InvalidStatement(string reason, params object[] args)
        {
            _reason = string.Format(reason, args);
        }

        public string Reason
        {
            get
            {
                return _reason;
            }
            set
            {
                _reason = value;
            }
        }

        public override object Clone()
        {
            InvalidStatement s = new InvalidStatement(Reason);
            return s;
        }
    }
}
