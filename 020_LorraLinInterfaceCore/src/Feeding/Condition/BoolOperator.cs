/*
 * Evaluates two boolean clauses joined by AND or OR, which the Operator base class holds in
 * _clauses. When either clause reports a change, it re-evaluates and raises its own Updated only
 * if the combined result flips. A parent such as an IfThen therefore sees edges, not every tick.
 */
namespace LorraLin.Interface.Core.Feeding.Condition {
    using System;
    using System.Text;

    class BoolOperator : Operator {
        /// <summary>
        /// Last combined result. It starts false, so a first evaluation of true counts as a change.
        /// </summary>
        protected Boolean _result;

        public BoolOperator() {
        }

        public BoolOperator(BoolOperator other) 
            : base(other) 
        {
        }

        public override DataTypes DataType {
            get {
                return DataTypes.Bool;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // With clauses a and b this yields "( a ) AND ( b )"; the joining word is written only
            // before the second clause.
            for(Int32 i = 0; i < _clauses.Length;  i++) {
                if(i != 0) {
                    switch(Type) {
                        case Types.And:
                            sb.Append(" AND ");
                            break;
                        case Types.Or:
                            sb.Append(" OR ");
                            break;
                    }
                }
                sb.AppendFormat("( {0} )", _clauses[i].ToString());
            }
            
            return sb.ToString();
        }

        public override object Clone()
        {
            return new BoolOperator(this);
        }

        public override Boolean EvalBool()
        {
            switch(Type) {
                case Types.And:
                    // && and || short-circuit: with And, clause B is not evaluated when A is
                    // false; with Or, it is not evaluated when A is true.
                    return _clauses[0].EvalBool() && _clauses[1].EvalBool();
                case Types.Or:
                    return _clauses[0].EvalBool() || _clauses[1].EvalBool();
            }
            throw NewInvalidTypeException(Type);
        }

        protected override bool CheckValidTypeOrRaiseException(Types type)
        {
            switch(type) {
                case Types.And:
                case Types.Or:
                    return true;
            }
            throw NewInvalidTypeException(type);
        }

        protected override void OnClauseUpdated(object sender)
        {
            Boolean result = EvalBool();
            if(result != _result) {
                _result = result;
                InvokeUpdated();
            }
        }
    }
}
