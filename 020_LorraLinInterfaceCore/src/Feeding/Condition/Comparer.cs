/*
 * Compares two numeric clauses with one of six relational operators and reports the outcome as a
 * condition. EvalBool computes the answer on demand. Each assigned clause's Updated event drives
 * OnClauseUpdated, which recomputes the result, caches it in _result and raises this statement's
 * own Updated only when the boolean flips. Children, Active and Clone pass through to the two
 * clause slots, and GetTypeRepresentation supplies the operator symbol used by ToString and the
 * error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    class Comparer : BaseStatament, IStatement
    {
        /// <summary>
        /// Undefined is the starting value; both evaluation paths throw while it is still set.
        /// </summary>
        public enum Types
        {
            Undefined,
            Less,
            LessOrEqual,
            Equal,
            GreaterOrEqual,
            Greater,
            Different
        }

        private const string LESS_THAN = "<";
        private const string LESS_OR_EQUAL_THAN = "≤";
        private const string GREATER_THAN = ">";
        private const string GREATER_OR_EQUAL_THAN = "≥";

        /// <summary>
        /// Last result published by OnClauseUpdated. It starts false, so the first update that
        /// evaluates true raises Updated, and one that evaluates false raises nothing.
        /// </summary>
        private bool _result;

        public IStatement ClauseA
        {
            get { return _clauses[0]; }
            // The value must be non-null, since the setter subscribes to its Updated event at
            // once.
            set { _clauses[0] = value; value.Updated += OnClauseUpdated; }
        }

        public IStatement ClauseB
        {
            get { return _clauses[1]; }
            set { _clauses[1] = value; value.Updated += OnClauseUpdated; }
        }

        public Types Type
        {
            get { return _type; }
            set { _type = value; }
        }

        #region Object overrides

        public override IList<IStatement> Children 
        {
            get
            {
                int length = _clauses.Length;
                // Empty slots are skipped, so the list holds zero to two clauses in A, B order.
                List<IStatement> children = new List<IStatement>(_clauses.Length);
                for (int i = 0; i < length; i++)
                {
                    IStatement statement = _clauses[i];
                    if (statement != null) children.Add(statement); 
                }
                return children;
            }
        }    
    
        public override bool Active
        {
            get
            {
                // Active if either clause is; setting the property pushes the value into every
                // present clause.
                foreach (IStatement statement in _clauses)
                    if (statement != null && statement.Active)
                        return true;
                return false;
            }
            set
            {
                foreach (IStatement statement in _clauses)
                    if (statement != null)
                        statement.Active = value;
            }
        }
     
        public override string ToString()
        { 
            StringBuilder str = new StringBuilder(8);
            if (_clauses.Length != 0) str.Append(_clauses[0].ToString());
            str.Append(" ");
            str.Append(GetTypeRepresentation(Type));
            str.Append(" ");
            if (_clauses.Length > 1) str.Append(_clauses[1].ToString());
            return str.ToString();
        }
        #endregion

        #region IStatement statement

        public override System.Windows.Forms.Control BuildControl()
        {
            ComparerWidget widget = new ComparerWidget();
            widget.Statement = this;
            return widget;
        }

        public override object Clone()
        {
            Comparer comp = new Comparer();
            // The cached result is carried over so the copy raises Updated only on a real change
            // from the source's state. The clauses are cloned deeply, and the copy subscribes to
            // its own clones.
            comp._result = this._result;
            comp.Type = this.Type;
            if (ClauseA != null)
                comp.ClauseA = (IStatement)ClauseA.Clone();
            if (ClauseB != null)
                comp.ClauseB = (IStatement)ClauseB.Clone();
            return comp;
        }

        /// <summary>
        /// Evaluates this triggers condition state expression
        /// </summary>
        /// <returns>Operator result</returns>
        public override bool EvalBool()
        {
            if (_clauses.Length < 2) throw new InvalidOperationException("Triggers.Comparer has less than 2 clauses: " + _clauses.Length);
            // Here Equal and Different test exact double equality, unlike OnClauseUpdated, which
            // allows a 0.00001 tolerance: 1.000001 against 1.0 is Equal there but not here.
            double leftValue = _clauses[0].EvalDouble();
            double rightValue = _clauses[1].EvalDouble();

            switch (_type)
            {
                case Types.Less:
                    return (leftValue < rightValue);
                case Types.LessOrEqual:
                    return (leftValue <= rightValue);
                case Types.Equal:
                    return (leftValue == rightValue);
                case Types.GreaterOrEqual:
                    return (leftValue >= rightValue);
                case Types.Greater:
                    return (leftValue > rightValue);
                case Types.Different:
                    return (leftValue != rightValue);
                default:
                    throw new InvalidOperationException("Triggers.Comparer has unsupported type: " + GetTypeRepresentation(_type) + " / " + _type.ToString());
            }
        }

        public static string GetTypeRepresentation(Types type)
        {
            switch (type)
            {
                case Types.Undefined:
                    return "?";
                case Comparer.Types.Less:
                    return LESS_THAN;
                case Comparer.Types.LessOrEqual:
                    return LESS_OR_EQUAL_THAN;
                case Comparer.Types.Equal:
                    return "=";
                case Comparer.Types.GreaterOrEqual:
                    return GREATER_OR_EQUAL_THAN;
                case Comparer.Types.Greater:
                    return GREATER_THAN;
                case Comparer.Types.Different:
                    return "≠";
                default:
                    // Reached only for values outside the enum, which are printed as their number.
                    return type.ToString();
            }
        }
        #endregion

        private void OnClauseUpdated(object sender)
        {
            bool newState;
            switch (_type)
            {
                case Types.Greater:
                    newState = ClauseA.EvalDouble() > ClauseB.EvalDouble();
                    break;
                case Types.GreaterOrEqual:
                    newState = ClauseA.EvalDouble() >= ClauseB.EvalDouble();
                    break;
                case Types.Less:
                    newState = ClauseA.EvalDouble() < ClauseB.EvalDouble();
                    break;
                case Types.LessOrEqual:
                    newState = ClauseA.EvalDouble() <= ClauseB.EvalDouble();
                    break;
                case Types.Equal:
                    // Values closer than 0.00001 count as equal: 2.000004 and 2.0 differ by
                    // 0.000004, so Equal yields true and Different false.
                    newState = Math.Abs(ClauseA.EvalDouble() - ClauseB.EvalDouble()) < 0.00001;
                    break;
                case Types.Different:
                    newState = Math.Abs(ClauseA.EvalDouble() - ClauseB.EvalDouble()) >= 0.00001;
                    break;
                default:
                    throw new InvalidOperationException("Invalid type '" + _type.ToString() + "' in Condition.Comparer");
            }
            // Updated is raised only on a transition, so repeated clause updates with the same
            // outcome stay silent.
            if (newState != _result)
            {
                _result = newState;
                InvokeUpdated();
            }
        }

        /// <summary>
        /// Always two slots, index 0 for ClauseA and 1 for ClauseB; either may be null until
        /// assigned.
        /// </summary>
        private IStatement[] _clauses = new IStatement[2];
        private Types _type = Types.Undefined;
    }

}
