/*
 * Flow panel that shows an Operator as clause A, the operator word, then clause B. It has no menu
 * or editing. Clause controls are rebuilt on every Statement assignment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    class OperatorWidget : FlowLayoutPanel
    {
        Operator _statement;
        Control _clauseAControl;
        Control _clauseBControl;
        Label _operatorLabel;

        public OperatorWidget()
            : base()
        {
            AutoSize = true;
            var operatorLabel = new Label();
            _operatorLabel = operatorLabel;
            Margin = new Padding(0);
            operatorLabel.Margin = new Padding(3);
            operatorLabel.AutoSize = true;
            Controls.Add(operatorLabel);
        }

        internal IStatement Statement
        {
            get
            {
                return _statement;
            }
            set
            {
                _statement = (Operator)value;
                switch (_statement.Type)
                {
                    case Operator.Types.And:
                        _operatorLabel.Text = " AND ";
                        break;
                    case Operator.Types.Or:
                        _operatorLabel.Text = " OR ";
                        break;
                    default:
                        // Any type other than And or Or shows its enum name padded with spaces.
                        _operatorLabel.Text = " " + _statement.Type.ToString() + " ";
                        break;
                }

                // Previous clause controls are removed so reassignment does not duplicate them.
                if (_clauseAControl != null)
                    this.Controls.Remove(_clauseAControl);
                if (_clauseBControl != null)
                    this.Controls.Remove(_clauseBControl);
                _clauseAControl = _statement.ClauseA.BuildControl();
                _clauseBControl = _statement.ClauseB.BuildControl();
                Controls.Add(_clauseAControl);
                Controls.Add(_clauseBControl);
                // Add placed the clauses after the label. These calls order the children as A,
                // label, B.
                Controls.SetChildIndex(_clauseAControl, 0);
                Controls.SetChildIndex(_operatorLabel, 1);
                Controls.SetChildIndex(_clauseBControl, 2);
            }
        }
    }
}
