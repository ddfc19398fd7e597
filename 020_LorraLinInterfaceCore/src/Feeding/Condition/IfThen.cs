/*
 * Binds a condition to an action and an optional else action, and runs them on the condition's
 * edges. Setting IfClause subscribes to the condition's Updated event. Each update re-evaluates
 * the condition and executes the then action only when the condition turns true, and the else
 * action only when it turns false. Activation, cloning and the child list walk these parts for
 * FrmConditionList's editor.
 */
namespace LorraLin.Interface.Core.Feeding.Condition {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using LorraLin.Interface.Core.Properties;

    class IfThen : BaseStatament, IStatement {
        private IStatement _ifClause;
        private IStatement _thenStatement;
        private IStatement _elseStatement;
        /// <summary>
        /// Last condition value seen. It starts false, so a first true reading runs the then
        /// action.
        /// </summary>
        private bool _triggered;

        public IStatement IfClause { 
            get { 
                return _ifClause; 
            }
            set { 
                _ifClause = value;
                // Only the condition is subscribed; the actions are only executed.
                value.Updated += OnIfClauseUpdated;
            } 
        }
        public IStatement ThenStatement { 
            get { 
                return _thenStatement; 
            } 
            set { 
                _thenStatement = value; 
            } 
        }
        public IStatement ElseStatement { 
            get { 
                return _elseStatement; 
            } 
            set { 
                _elseStatement = value; 
            } 
        }

        public override bool Active
        {
            get
            {
                var ifClause = _ifClause;
                var thenStatement = _thenStatement;
                // The else action takes no part in Active, for reading or writing;
                // FrmConditionList activates it separately.
                return ((ifClause != null && ifClause.Active) || (thenStatement != null && thenStatement.Active));
            }
            set
            {
                var ifClause = _ifClause;
                var thenStatement = _thenStatement;
                if(ifClause != null) {
                    ifClause.Active = value;
                }
                if(thenStatement != null) {
                    thenStatement.Active = value;
                }
            }
        }

        public override IList<IStatement> Children
        {
            get
            {
                // The order is condition, then action, then else action, with nulls skipped. The
                // pending-edit walk follows this order.
                List<IStatement> stats = new List<IStatement>(3);
                if(_ifClause != null) {
                    stats.Add(_ifClause);
                }
                if(_thenStatement != null) {
                    stats.Add(_thenStatement);
                }
                if(_elseStatement != null) {
                    stats.Add(_elseStatement);
                }
                return stats;
            }
        }


        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Produces text such as "if( c ) then a", with the else text appended after a space
            // when there is one.
            sb.AppendFormat("if( {0} ) then {1}", _ifClause, _thenStatement);
            String elseStr = null;
            if(_elseStatement != null) {
                elseStr = _elseStatement.ToString();
            }
            if(elseStr != null) {
                sb.Append(" " + elseStr);
            }
            return sb.ToString();
        }


        public override Control BuildControl()
        {
            IfThenWidget itw = new IfThenWidget();
            itw.Statement = this;
            return itw;
        }


        public override object Clone()
        {
            // A deep copy built from each part's Clone. The copy starts untriggered and subscribes
            // to its own cloned condition.
            IfThen stat = new IfThen();
            if(_ifClause != null) {
                stat.IfClause = (IStatement) _ifClause.Clone();
            }
            if(_thenStatement != null) {
                stat.ThenStatement = (IStatement) _thenStatement.Clone();
            }
            if(_elseStatement != null) {
                stat.ElseStatement = (IStatement) _elseStatement.Clone();
            }
            return stat;
        }



        private void OnIfClauseUpdated(object sender)
        {
            // Updates that leave the boolean unchanged are ignored. Readings of false, true, true,
            // false run the then action on the second and the else action on the fourth.
            Boolean triggered = _ifClause.EvalBool();
            if(triggered == _triggered) {
                return;
            }

            _triggered = triggered;
            if(_triggered) {
                if(_thenStatement != null) {
                    _thenStatement.Execute();
                }
            } else {
                if(_elseStatement != null) {
                    _elseStatement.Execute();
                }
            }
        }

    }
}
