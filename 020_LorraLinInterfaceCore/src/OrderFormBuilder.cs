using System;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Builds and shows robot order tickets (FrmOrder): empty, from a quick order template, or for
	/// the multi-edit of several orders. Callers load the order into the ticket themselves.
	/// </summary>
	internal static class OrderFormBuilder
	{
		[Flags]
		public enum Options
		{
			None = 0,
			/// <summary>The ticket shows its multi-edit grid (replacing several orders).</summary>
			MultiEditVisible = 1,
			/// <summary>The order is being loaded (replaced), not created.</summary>
			Loading = 2,
			/// <summary>The ticket edits the base order of a multi-edit group.</summary>
			MultipleEdit = 4,
			/// <summary>The ticket edits a quick order template.</summary>
			QuickOrderEditing = 8,
			/// <summary>The ticket previews the order an automatic execution will send.</summary>
			ExecutePreview = 16,
			/// <summary>The ticket is opened for an order of the interface (robot order control).</summary>
			InterfaceOrder = 32,
			/// <summary>The caller fills the ticket with the order's data.</summary>
			UpdateFormData = 64
		}

		public static FrmOrder BuildFrmOrder(VirtualOrder vo, IRegistry context)
		{
			return BuildFrmOrder(vo, context, Options.None);
		}

		/// <summary>An empty ticket for the order (its data is loaded by the caller).</summary>
		public static FrmOrder BuildFrmOrder(VirtualOrder vo, IRegistry context, Options options)
		{
			if (Log.HasTrace)
				Log.Trace("OrderFormBuilder.BuildFrmOrder( VoID={0}, options={1} )", vo == null ? "<null>" : vo.VirtualOrderID.ToString(), options);
			bool quickOrder = (options & (Options.QuickOrderEditing | Options.ExecutePreview)) != 0;
			FrmOrder frm = new FrmOrder(context, quickOrder);
			if ((options & Options.MultiEditVisible) != 0)
				AttachMultiEdit(frm, FrmMultiEdit.EditMode.Replacing);
			return frm;
		}

		public static FrmOrder BuildFrmOrder(IQuickOrderNode node, OrderSide side, IRegistry context)
		{
			return BuildFrmOrder(node, side, context, Options.None);
		}

		/// <summary>
		/// A ticket from the template, on the side given (Buy or Sell; other sides keep the
		/// template's). Null when the template holds no order.
		/// </summary>
		public static FrmOrder BuildFrmOrder(IQuickOrderNode node, OrderSide side, IRegistry context, Options options)
		{
			// A Base node (the root) groups templates and holds no order: no ticket.
			if (node != null && node.UiStrategy == UiStrategy.Base)
				return null;
			if (node == null || node.UiStrategy == UiStrategy.None)
			{
				Log.Warning("OrderFormBuilder.BuildFrmOrder() - quick order '{0}' has no strategy", node == null ? "<null>" : node.Name);
				return null;
			}
			FrmOrder frm = BuildFrmOrder((VirtualOrder)null, context, options);
			frm.ImportVirtualOrder(node, (options & Options.Loading) != 0);
			if (side == OrderSide.Buy || side == OrderSide.Sell)
				frm.OrderSide = side;
			return frm;
		}

		/// <summary>
		/// A ticket from the template whose multi-edit grid creates a basket of orders (import).
		/// </summary>
		public static FrmOrder BuildMultiEditCreateFrmOrder(IQuickOrderNode node, OrderSide side, IRegistry context)
		{
			FrmOrder frm = BuildFrmOrder(node, side, context, Options.None);
			if (frm == null)
				return null;
			FrmMultiEdit multiEdit = AttachMultiEdit(frm, FrmMultiEdit.EditMode.BasketImporting);
			multiEdit.MultiEditGroup = new VoMultiEdit(frm.Context);
			return frm;
		}

		private static FrmMultiEdit AttachMultiEdit(FrmOrder frm, FrmMultiEdit.EditMode mode)
		{
			var multiEdit = new FrmMultiEdit(frm.Context, mode);
			frm.MultiEdit = multiEdit;
			// The ticket and its grid share one window (FrmMultiPanel): the ticket in its root panel
			// (FrmOrder.Panel), the grid in the panel to its right (FrmOrder.TopRightPanel).
			var host = new FrmMultiPanel { Text = frm.Text };
			frm.FrmMultiPanel = host;
			// The grid is a form inside the window: it is closed with it, which releases its resources.
			host.FormClosed += delegate { multiEdit.Close(); };
			frm.Panel = host.Panel;
			host.Panel.Control = frm;
			multiEdit.Panel = new LeafMultiPanel { CollapseToOwner = host };
			host.Panel.Controls.Add(multiEdit.Panel);
			multiEdit.Panel.Control = multiEdit;
			frm.TopRightPanel = multiEdit.Panel;
			if (frm.TopRightPanel != null)
				frm.MultiEditVisible = true;
			return multiEdit;
		}

		/// <summary>
		/// Shows the ticket: in its own window centred on the screen (on top as the user config
		/// says), or as a dialog of the owner given. The dialog's result is returned (None when
		/// not a dialog).
		/// </summary>
		public static DialogResult Show(FrmOrder frm, IWin32Window owner)
		{
			if (!frm.TopLevel && frm.FrmMultiPanel == null)
			{
				frm.Show();
				return DialogResult.None;
			}
			Form form = frm.GetTopLevelForm();
			form.StartPosition = FormStartPosition.CenterScreen;
			form.TopMost = Config.User.AllRobotTicketsAsTopMost;
			if (owner != null)
				return form.ShowDialog(owner);
			form.Show();
			return DialogResult.None;
		}

		public static FrmOrder ShowDialogUsingQuickOrderTemplate(IQuickOrderNode node, OrderSide side, IRegistry context, IWin32Window owner)
		{
			return ShowDialogUsingQuickOrderTemplate(node, side, context, owner, null);
		}

		/// <summary>
		/// A new order from the template, shown as a dialog of the owner; orderCreated runs when
		/// the server confirms the order sent.
		/// </summary>
		public static FrmOrder ShowDialogUsingQuickOrderTemplate(IQuickOrderNode node, OrderSide side, IRegistry context,
			IWin32Window owner, Deleg<IRobotOrder> orderCreated)
		{
			FrmOrder frm = BuildFrmOrder(node, side, context, Options.None);
			if (frm == null)
				return null;
			frm.NewVirtualOrder();
			if (orderCreated != null)
			{
				frm.OrderNewConfirmed = orderCreated;
				if (frm.ClOrdIdOnNextSend == null)
					frm.ClOrdIdOnNextSend = DataManager.GenerateClOrdId(DataManager.ClOrdIdActions.New);
			}
			Show(frm, owner);
			return frm;
		}
	}
}
