/*
 * Adds to FrmSpreadMarket a shared text constant for the state where larger-lot checks are off.
 */
using System.Windows.Forms;
using LorraLin.Fix;
using LorraLin.Interface.Core;
using Telerik.WinControls.UI;
using LorraLin.Common;
using LorraLin.Logging;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core.UiForms.Strategies
{
    internal partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
    {
        public static readonly string LARGER_LOT_CHECKS_OFF = "Larger Lot Checks Off";
    }
}
