/*
 * Declares what an order-entry form exposes. This covers symbols and their types, per-leg
 * quantities and accounts, sides, start and end times, ticket parameters and control visibility.
 * Moves carry a VirtualOrder into and out of the form: new, load, import and build. Further hooks
 * handle multi-edit and validation. An extension class adds a GetAccount overload that takes a
 * bool.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using System;
using System.Collections.Generic;
using LorraLin.Interface.Core.Orders;

namespace LorraLin.Interface.Core
{
    public interface IOrderForm
    {
        IEnumerable<string> Symbols { get; set; }
        List<SymbolType> SymbolTypes { get; set; }
        int JumpQty { set; }
        bool Proclaim { get; set; }
        double PriceLimit { set; }
        string ClientAccount { set; }

        void UpdateForm();
        void TicketClosed();

        void NewVirtualOrder();
        void SetVirtualOrderLoaded(VirtualOrder virtualOrder);
        void SetVirtualOrderLoadedBeforeImport(VirtualOrder vo);
        /// <summary>
        /// Export and import are a pair: BuildVirtualOrder takes ExportOptions, and
        /// ImportVirtualOrder takes ImportOptions.
        /// </summary>
        VirtualOrder BuildVirtualOrder(ExportOptions options);
        void FocusFirstControlOnActivate();
        /// <summary>
        /// The lock comes back as an IDisposable, so a caller can scope it with a using block and
        /// end it by disposing.
        /// </summary>
        IDisposable CreateSelfUpdateLock();
        bool Handles(UiStrategy strategy);
        /// <summary>
        /// Both setters address a leg by its index; SetCashQty sets a cash amount rather than a
        /// unit quantity.
        /// </summary>
        void SetQuantity(int legIndex, double qty);
        void SetCashQty(int legIndex, double cashQty);
        void SetControlUserVisible(string name, bool value);
        List<string> GetMultiEditColumnDefault();
        void ImportVirtualOrder(VirtualOrder virtualOrder, ImportOptions options);
        void UpdateFormSize();
        IEnumerable<string> LegsDescription { get; }
        event Deleg<object> LegDescriptionUpdated;

        int NumValidLegs { get; }
        bool UseFraction { get; }
        bool HasPermission { get; }
        List<SpreadMethod> HiddenSpreadMethods { get; set; }
        List<string> UserHiddenControlNames { get; set; }

        OrderFormUtils OrderUtils { get; }

        Validator ErrorValidator { get; }

        FrmOrder ParentFrmOrder { get; set; }

        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }

        Dictionary<string, string> TicketParams { get; set; }

        IList<OrderSide> Sides { get; set; }
        string GroupName { get; }

        bool Visible { get; set; }
        bool AllowResizing { get; }

        UiStrategy Strategy { set; }
        bool ShowBordersAndPanels { get; set; }

        string ValidateFields();
        void LoadInterfaceInvisibleControls();
        bool EnableControl(string controlName, string text, bool enabled);
        void SavePreferences();
        void InitAfterShown();
        bool IsMultiEditSupported();
        bool InitMultiEdit(IMultiEdit multiEdit);
        void NotifyMultiEditRowInserted();
        void MakeFieldsReadOnly();
        void SetParentOrders(IList<IUiOrder> orders);

        /// <summary>
        /// The account depends on both the leg index and the exchange.
        /// </summary>
        string GetAccount(int legIndex, Exchange exchange);
        string GetCustomSideString();
        void CopyMultiEditExtraParamsFrom(IOrderForm frm);
    }

    /// <summary>
    /// Holds extension methods on IOrderForm and is visible only inside this assembly.
    /// </summary>
    internal static class OrderFormAccounts
    {
        /// <summary>
        /// The first client's account on the exchange, as the BI leg assignment asks for it: the
        /// exchange fixes the country, so a hedge's own-country leg gets the same account.
        /// </summary>
        public static string GetAccount(this IOrderForm form, bool theSameCountry, Exchange exchange)
        {
            // Calls the interface GetAccount with leg index 0. A bool does not convert to int, so
            // a call whose first argument is a bool binds to this extension rather than to the
            // interface member.
            return form.GetAccount(0, exchange);
        }
    }
}
