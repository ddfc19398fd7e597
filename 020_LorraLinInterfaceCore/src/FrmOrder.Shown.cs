using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public partial class FrmOrder : Form, IEscapeCloseableForm
    {
        /// <summary>
        /// The embedded strategy form gets no Shown of its own: once the ticket is on screen it is
        /// shown (StrategyChanged shows it only in a visible ticket), the size requests the
        /// constructor ignores are served and the ticket takes the form's size, its after-show
        /// initialisation runs (layout, strategy value requests) and its first field takes the focus.
        /// </summary>
        private void FrmOrder_Shown(object sender, EventArgs e)
        {
            _updateSize.IgnoreSignals = false;
            if (_activeOrderForm != null)
            {
                _activeOrderForm.Visible = true;
                ForceUpdateSize();
            }
            var strategyForm = _activeOrderForm as FrmStrategyBase;
            if (strategyForm != null)
                strategyForm.InitAfterShown();
            if (_activeOrderForm != null)
                _activeOrderForm.FocusFirstControlOnActivate();
        }
    }
}
