/*
 * Exposes the form's inherited Visible property through the IOrderForm interface, passing reads
 * and writes straight to it.
 */
using System.ComponentModel.Design;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using LorraLin.Interface.Core;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using Telerik.WinControls.UI;
using static System.Net.Mime.MediaTypeNames;
using Label = System.Windows.Forms.Label;

namespace LorraLin.Interface.Core
{
    internal partial class FrmCashCarry : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// This is an explicit implementation, so it is reached only through an IOrderForm
        /// reference, while Visible on the form itself stays the inherited property.
        /// </summary>
        bool IOrderForm.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }
    }
}
