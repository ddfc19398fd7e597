/*
 * Declares two private nested helpers: a record bundling a leg's controls, stock info and index,
 * and an enum of quantity-assignment options.
 */
using IxnoZa.Structures;
using LorraLin.Logging;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using Telerik.WinControls;

namespace LorraLin.Interface.Core
{
	internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
	{
		#region Subclasses
		private class LegQtyEstimateData
		{
			public UcSymbolList.LegControls Controls;
			public StockInfo Info;
			public int OriginalI = int.MinValue;
		}
		private enum SymbolOptionType
		{
			/// <summary>
			/// Being zero, None is what an unset field of this enum holds.
			/// </summary>
			None = 0,
			AssignQtyByDuration = 1,
			AssignQtyByForward = 2,
			AssignQtyByFlyDerivate = 3
		}
		#endregion
	}
}
