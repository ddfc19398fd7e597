/*
 * Flow panel that shows a Comparer as clause A, the comparison symbol, then clause B.
 * Right-clicking the symbol label or the panel opens a menu of the six comparison types. Choosing
 * one writes the type into the Comparer and refreshes the label. Clause controls are rebuilt from
 * the statement on every Statement assignment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    class ComparerWidget : FlowLayoutPanel
    {
        Comparer _statement;
        Label _label;
        Control _clauseAControl;
        Control _clauseBControl;

        public ComparerWidget()
            : base()
        {
            AutoSize = true;
            var lbl = new Label() { AutoSize = true };
            this._label = lbl;
            Controls.Add(lbl);
            lbl.Margin = new Padding(3);
            this.Margin = new Padding(0);
            // The handler is attached to both the label and the panel, so a right-click on either
            // opens the menu. The clause child controls are not hooked.
            lbl.MouseUp += new MouseEventHandler(OnMouseUp);
            this.MouseUp += new MouseEventHandler(OnMouseUp);
        }

        internal IStatement Statement
        {
            get
            {
                return _statement;
            }
            set
            {
                // Any statement other than a Comparer fails this cast.
                Comparer comp = (Comparer)value;
                _statement = comp;
                UpdateStatamentType();
                // Old clause controls are removed first, so assigning Statement again does not
                // stack extra controls.
                if (_clauseAControl != null)
                    this.Controls.Remove(_clauseAControl);
                if (_clauseBControl != null)
                    this.Controls.Remove(_clauseBControl);
                _clauseAControl = _statement.ClauseA.BuildControl();
                _clauseBControl = _statement.ClauseB.BuildControl();
                Controls.Add(_clauseAControl);
                Controls.Add(_clauseBControl);
                // The label was added first in the constructor, so Add leaves the order [label, A,
                // B]. These calls reorder it to [A, label, B].
                Controls.SetChildIndex(_clauseAControl, 0);
                Controls.SetChildIndex(_label, 1);
                Controls.SetChildIndex(_clauseBControl, 2);
            }
        }

        protected void OnMouseUp(Object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    ContextMenuStrip ctxMenu = new ContextMenuStrip();
                    ctxMenu.Items.Add(BuildToolStripItem(Comparer.Types.Equal));
                    ctxMenu.Items.Add(BuildToolStripItem(Comparer.Types.Different));
                    ctxMenu.Items.Add(BuildToolStripItem(Comparer.Types.Less));
                    ctxMenu.Items.Add(BuildToolStripItem(Comparer.Types.LessOrEqual));
                    ctxMenu.Items.Add(BuildToolStripItem(Comparer.Types.Greater));
                    ctxMenu.Items.Add(BuildToolStripItem(Comparer.Types.GreaterOrEqual));
                    Control ctrl = (Control)sender;
                    // The sender is the label or the panel. The click point is converted to screen
                    // coordinates so the menu opens under the cursor.
                    var pt = ctrl.PointToScreen(new System.Drawing.Point(e.X, e.Y));
                    ctxMenu.Show(pt.X, pt.Y);
                    break;
            }
        }

        private ToolStripItem BuildToolStripItem(Comparer.Types type)
        {
            var item = new ToolStripMenuItem();
            item.Click += OnItemClick;
            item.Text = Comparer.GetTypeRepresentation(type);
            // The enum value travels in Tag so OnItemClick can recover it without parsing the menu
            // text.
            item.Tag = type;
            return item;
        }

        private void OnItemClick(Object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            Comparer.Types type = (Comparer.Types)item.Tag;
            // Mutates the shared Comparer in place. This widget exposes no Updated event of its
            // own.
            _statement.Type = type;
            UpdateStatamentType();
        }

        private void UpdateStatamentType()
        {
            _label.Text = Comparer.GetTypeRepresentation(_statement.Type);
        }
    }
}
