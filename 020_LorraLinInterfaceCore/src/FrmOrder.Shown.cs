using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public partial class FrmOrder : Form, IEscapeCloseableForm
    {
        /// <summary>
        /// The embedded strategy form gets no Shown of its own: once the ticket is on screen its
        /// after-show initialisation runs (layout, strategy value requests) and its first field
        /// takes the focus.
        /// </summary>
        private void FrmOrder_Shown(object sender, EventArgs e)
        {
            var strategyForm = _activeOrderForm as FrmStrategyBase;
            if (strategyForm != null)
                strategyForm.InitAfterShown();
            if (_activeOrderForm != null)
                _activeOrderForm.FocusFirstControlOnActivate();
        }
    }
}
