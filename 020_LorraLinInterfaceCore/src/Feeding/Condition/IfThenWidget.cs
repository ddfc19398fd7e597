/*
 * Two-by-two table for an IfThen statement. Column 0 holds the gray condition and result captions,
 * and column 1 holds the controls built from IfClause and ThenStatement. Each Statement assignment
 * replaces both controls. When the then control is IUpdateable, its Updated events are forwarded
 * through this panel's own Updated event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    class IfThenWidget : TableLayoutPanel, IUpdateable
    {
        IStatement _statement;
        Control _ifControl;
        Control _thenControl;

        public IfThenWidget()
        {
            ColumnCount = 2;
            RowCount = 2;
            base.AutoSize = true;
            // Clearing the default styles makes exactly these two rows and columns apply. The
            // first row and column size to content, and the second ones take the remaining space.
            RowStyles.Clear();
            ColumnStyles.Clear();
            RowStyles.Add(new RowStyle(SizeType.AutoSize));
            RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            Label ifLabel = new Label();
            ifLabel.ForeColor = Color.Gray;
            ifLabel.Text = LorraLin.Interface.Core.Properties.Resources.ConditionIf;
            ifLabel.Margin = new Padding(3, 3, 3, 3);
            Controls.Add(ifLabel);
            this.SetCellPosition(ifLabel, new TableLayoutPanelCellPosition(0, 0));
            Label thenLabel = new Label();
            thenLabel.ForeColor = Color.Gray;
            thenLabel.Text = LorraLin.Interface.Core.Properties.Resources.ConditionResult;
            thenLabel.Margin = new Padding(3, 9, 3, 3);
            Controls.Add(thenLabel);
            this.SetCellPosition(thenLabel, new TableLayoutPanelCellPosition(0, 1));
        }

        #region IUpdateable Members

        public event Action<Object> Updated;

        #endregion

        internal IStatement Statement
        {
            get
            {
                return _statement;
            }
            set
            {
                _statement = value;
                var ifThen = (IfThen)value;
                Control ifControl = ifThen.IfClause.BuildControl();
                if (_ifControl != null)
                    this.Controls.Remove(_ifControl);
                // Indents the condition 8 pixels from the caption while keeping the control's
                // other margins.
                ifControl.Margin = new Padding(8, ifControl.Margin.Top, ifControl.Margin.Right, ifControl.Margin.Bottom);
                Controls.Add(ifControl);
                this.SetCellPosition(ifControl, new TableLayoutPanelCellPosition(1, 0));
                _ifControl = ifControl;
                Control thenControl = null;
                // With no ThenStatement the result cell stays empty and ThenControl returns null.
                if (ifThen.ThenStatement != null)
                {
                    thenControl = ifThen.ThenStatement.BuildControl();
                    var updateable = thenControl as IUpdateable;
                    if (updateable != null)
                    {
                        // Removing before adding ensures this handler is attached at most once to
                        // that control.
                        updateable.Updated -= InvokeUpdated;
                        updateable.Updated += InvokeUpdated;
                    }
                }
                if (_thenControl != null)
                    this.Controls.Remove(_thenControl);
                if (thenControl != null)
                {
                    Controls.Add(thenControl);
                    this.SetCellPosition(thenControl, new TableLayoutPanelCellPosition(1, 1));
                }
                _thenControl = thenControl;
            }
        }

        internal Control ThenControl
        {
            get
            {
                return _thenControl;
            }
        }

        /// <summary>
        /// Raises Updated with this panel as the sender.
        /// </summary>
        void InvokeUpdated()
        {
            InvokeUpdated(this);
        }

        /// <summary>
        /// This overload is the one bound to child Updated events, because the event type takes one
        /// argument. Listeners therefore receive the child, such as an AlertWidget, as sender.
        /// </summary>
        void InvokeUpdated(Object sender)
        {
            var updated = Updated;
            if (updated != null)
                updated(sender);
        }
    }
}
