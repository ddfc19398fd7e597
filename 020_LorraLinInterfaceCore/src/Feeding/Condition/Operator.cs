/*
 * Holds two operand clauses and an operation type for the boolean and arithmetic operators.
 * Setting ClauseA or ClauseB subscribes OnClauseUpdated to that clause, so each subclass
 * re-evaluates when an operand changes. The Type setter lets the subclass reject types it cannot
 * evaluate. Activation and the child list pass through to both operands.
 */
namespace LorraLin.Interface.Core.Feeding.Condition {
    using LorraLin.Common.Utils;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;


    abstract class Operator : BaseStatament, IStatement {
        public enum DataTypes {
            Unknown,
            Bool,
            Double,
        }
        public enum Types {
            Unknown,
            And,
            Or,
            Divide,
            Add,
            Subtract,
        }

        private Types _type;


        public Operator() {
        }

        /// <summary>
        /// Copies the type without the setter's check and deep-clones each operand. The setters
        /// subscribe the copy to its own clones.
        /// </summary>
        public Operator(Operator other) {
            this._type = other.Type;
            if(other.ClauseA != null) {
                this.ClauseA = (IStatement) other.ClauseA.Clone();
            }
            if(other.ClauseB != null) {
                this.ClauseB = (IStatement)other.ClauseB.Clone();
            }
        }


        /// <summary>
        /// Always two slots: index 0 for ClauseA and index 1 for ClauseB. Field initializers run
        /// before any constructor body, so the copy constructor can fill them.
        /// </summary>
        protected IStatement[] _clauses = new IStatement[2];
        public IStatement ClauseA { 
            get { 
                return _clauses[0];
            } 
            set { 
                _clauses[0] = value;
                value.Updated += OnClauseUpdated;
            } 
        }
        public IStatement ClauseB { 
            get { 
                return _clauses[1];
            } 
            set { 
                _clauses[1] = value; 
                value.Updated += OnClauseUpdated;
            } 
        }
        public abstract DataTypes DataType { get; }

        public Types Type { 
            get {
                return _type; 
            } 
            set { 
                _type = value;
                // Validation runs after the value is stored. The base check throws for every type,
                // so each subclass must override it to accept its own types.
                CheckValidTypeOrRaiseException(value);
            } 
        }

        public override IList<IStatement> Children
        {
            get
            {
                Int32 count = _clauses.Length;
                List<IStatement> stats = new List<IStatement>(_clauses.Length);
                for(Int32 i = 0; i < count; i++) {
                    IStatement thisChild = _clauses[i];
                    if(thisChild != null) {
                        stats.Add(thisChild);
                    }
                    
                }
                return stats;
            }
        }

        public override Boolean Active
        {
            get
            {
                foreach(var cl in _clauses) {
                    // Active if either operand is; writing sets both.
                    if(cl != null && cl.Active) {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                foreach(var cl in _clauses) {
                    if(cl != null) {
                        cl.Active = value;
                    }
                }
            }
        }

        public virtual string TypeShortRepresentation
        {
            get 
            {
                switch(Type) {
                    case Types.Add:
                        return "+";
                    case Types.Subtract:
                        return "-";
                    case Types.And:
                        return "AND";
                    case Types.Divide:
                        return "/";
                    case Types.Or:
                        return "OR";
                }
                // Any other type, such as Unknown, shows its enum name.
                return Type.ToString();
            }
        }

        public override Control BuildControl()
        {
            OperatorWidget opw = new OperatorWidget();
            opw.Statement = this;
            return opw;
        }

        public override string ToString()
        {
            // Operands x and y with Add give "x + y".
            return ClauseA.ToString() + " " + TypeShortRepresentation + " " + ClauseB.ToString();
        }

        protected abstract void OnClauseUpdated(object sender);

        protected virtual bool CheckValidTypeOrRaiseException(Types type)
        {
            throw NewInvalidTypeException(type);
        }
        /// <summary>
        /// Returns the exception instead of throwing it, so switch fallthroughs can write throw
        /// NewInvalidTypeException(...).
        /// </summary>
        protected Exception NewInvalidTypeException(Types type)
        {
            return new InvalidOperationException(String.Format("Operation Type '{0}' is not supported by class '{1}'.", type, this.GetType().FullName));
        }
    }

}
