/*
 * Computes the quotient, sum or difference of two numeric clauses and raises Updated whenever a
 * clause update changes that number.
 */
namespace LorraLin.Interface.Core.Feeding.Condition {
    using System;

    class DoubleOperator : Operator {
        /// <summary>
        /// Starts at Double.MinValue, so the first evaluation to any other value counts as a change
        /// and raises Updated. The copy constructor carries the value over.
        /// </summary>
        private double _result = Double.MinValue;

        public DoubleOperator() {
        }

        public DoubleOperator(DoubleOperator other) 
            : base(other) 
        {
            _result = other._result;
        }

        public override DataTypes DataType {
            get {
                return DataTypes.Double;
            }
        }

        public override double EvalDouble()
        {
            switch(Type) {
                case Types.Divide:
                    // This is plain double arithmetic, so dividing by zero yields infinity or NaN
                    // rather than an exception.
                    return _clauses[0].EvalDouble() / _clauses[1].EvalDouble();
                case Types.Add:
                    return _clauses[0].EvalDouble() + _clauses[1].EvalDouble();
                case Types.Subtract:
                    return _clauses[0].EvalDouble() - _clauses[1].EvalDouble();
            }
            throw NewInvalidTypeException(Type);
        }

        public override object Clone()
        {
            return new DoubleOperator(this);
        }

        protected override void OnClauseUpdated(object sender)
        {
            double result = EvalDouble();
            if(result != _result) {
                _result = result;
                InvokeUpdated();
            }
        }

        /// <summary>
        /// The Type setter calls this. Only the three arithmetic types pass, so And or Or throws
        /// here.
        /// </summary>
        protected override bool CheckValidTypeOrRaiseException(Types type)
        {
            switch(type) {
                case Types.Divide:
                case Types.Add:
                case Types.Subtract:
                    return true;
            }
            throw NewInvalidTypeException(type);
        }
    }
}
