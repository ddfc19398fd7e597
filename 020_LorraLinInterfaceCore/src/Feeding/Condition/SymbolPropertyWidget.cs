/*
 * Label that shows a SymbolProperty as "Symbol.Property". When a ToolTip has been supplied through
 * ITooltipProvider, moving the mouse over it evaluates the statement and shows the current value
 * or "(null)".
 */
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    class SymbolPropertyWidget : Label, ITooltipProvider
    {
        SymbolProperty _statement;
        ToolTip _toolTip;

        public SymbolPropertyWidget()
            : base()
        {
            AutoSize = true;
            Text = "double";
            this.Margin = new Padding(3);
            this.MouseMove += SymbolPropertyWidget_MouseMove;
        }

        #region ITooltipPriovider Members

        public ToolTip ToolTip
        {
            get
            {
                return _toolTip;
            }
            set
            {
                _toolTip = value;
            }
        }

        #endregion

        internal IStatement Statement
        {
            get
            {
                return _statement;
            }
            set
            {
                _statement = (SymbolProperty)value;
                // Always appends the property name, unlike SymbolProperty.ToString, which omits it
                // for LastTrade.
                Text = _statement.Symbol + "." + _statement.Property.ToString();
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SymbolPropertyWidget
            // 
            this.MouseMove += SymbolPropertyWidget_MouseMove;
            this.ResumeLayout(false);

        }

        private void SymbolPropertyWidget_MouseMove(Object sender, MouseEventArgs e)
        {
            // Without an assigned ToolTip, mouse moves do nothing.
            if (_toolTip == null)
                return;
            var dbl = _statement.EvalDouble();
            string str;
            // double.MinValue is EvalDouble's "no value" result, shown as "(null)".
            if (dbl != double.MinValue)
                str = dbl.ToString();
            else
                str = "(null)";
            var currentTooltop = _toolTip.GetToolTip(this);
            // The tooltip is set only when its text changes, not on every mouse move.
            if (str != currentTooltop)
                _toolTip.SetToolTip(this, str);
        }
    }
}
