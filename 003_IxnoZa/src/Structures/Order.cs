/*
 * Base order record with identity ids, trader and account fields, side and quantities, and
 * quote-specific flags. Several string setters rewrite their input so it never contains a newline,
 * "=" or interFieldSeparator. The copy constructor copies most fields. Equals compares a fixed set
 * of fields, and GetHashCode uses only VirtualOrderID, which Equals also compares, so orders that
 * are equal always share a hash. Static AreEqual helpers compare floats, doubles and lists,
 * treating two NaN values as equal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxnoZa;

namespace IxnoZa.Structures {
    /// <summary>
    /// Classe base. Structure com as informações básicas de uma Ordem
    /// 
    /// </summary>
    public class Order {
        //Constructors
        public Order()
        {
        }

        /// <summary>
        /// Copies fields one by one. EnteringFirm, EnteringFirmName, InvestorIDPrefix,
        /// InvestorIDDocument and AuthID are not copied and keep their defaults in the new order.
        /// Strings are shared by reference, which is harmless because .NET strings are immutable.
        /// </summary>
        public Order(Order other) {
            this.MarketSegmentID = other.MarketSegmentID;
            this.robotID = other.robotID;
            this.canEditPushOrders = other.canEditPushOrders;
            this.isPushMandatory = other.isPushMandatory;
            this.virtualOrderID = other.virtualOrderID;
            this.authID = other.authID;
            this.origVirtualOrderID = other.origVirtualOrderID;
            this.traderID = other.traderID;
            this.onBehalfOfTraderID = other.onBehalfOfTraderID;
            this.ExecutingTrader = other.ExecutingTrader;
            this.EnteringTrader = other.EnteringTrader;
            this.modifyingTraderID = other.modifyingTraderID;
            this.clientAccount = other.clientAccount;
            this.InvestorId = other.InvestorId;
            this.orderSide = other.orderSide;
            this.MarketSegment = other.MarketSegment;
            this.lastOrderQty = other.lastOrderQty;
            this.orderQty = other.orderQty;
            this.possResend = other.possResend;
            this.isBroker = other.isBroker;
            this.megaBolsaPortNumber = other.megaBolsaPortNumber;
            this.accessorCode = other.accessorCode;
            this.AccessorCode = other.AccessorCode;
            this.bmfCode = other.bmfCode;
            this.AllowEmptyAccounts = other.AllowEmptyAccounts;
            this.rentemex10264 = other.rentemex10264; //Codigo do emissor
            this.QuoteID = other.QuoteID;
            this.ShowPrivateSide = other.ShowPrivateSide;
            this.ShowPrivatePrice = other.ShowPrivatePrice;
            this.ShowPrivateQuantity = other.ShowPrivateQuantity;
            this.QuoteDuration = other.QuoteDuration;
        }

        //Public fields
        public MarketSegmentEF MarketSegment { get { return marketSegment; } set { marketSegment = value; } }

        // Additional fields for quotes
        public string QuoteID { get { return this.quoteID; } set { this.quoteID = value; } }
        /// <summary>
        /// Like the next three quote fields, this is printed by ToString only when set and is part
        /// of Equals.
        /// </summary>
        public bool ShowPrivateSide { get { return this.showPrivateSide; } set { this.showPrivateSide = value; } }
        public bool ShowPrivatePrice { get { return this.showPrivatePrice; } set { this.showPrivatePrice = value; } }
        public bool ShowPrivateQuantity { get { return this.showPrivateQuantity; } set { this.showPrivateQuantity = value; } }
        /// <summary>
        /// ToString prints it only when it is greater than zero.
        /// </summary>
        public int QuoteDuration { get { return this.quoteDuration; } set { this.quoteDuration = value; } }
        public string Rentemex10264 { get { return rentemex10264; } set { rentemex10264 = value; } }
        public bool AllowEmptyAccounts { get { return this.allowEmptyAccounts; } set { this.allowEmptyAccounts = value; } }
        public bool CanEditPushOrders { get { return canEditPushOrders; } set { canEditPushOrders = value; } }
        public bool IsPushMandatory { get { return isPushMandatory; } set { isPushMandatory = value; } }
        public ushort InvestorIDPrefix { get { return investorIDPrefix; } set { investorIDPrefix = value; } }
        public uint InvestorIDDocument { get { return investorIDDocument; } set { investorIDDocument = value; } }
        public string InvestorId { get { return investorId; } set { investorId = value; } }
        public bool IsBroker { get { return isBroker; } set { isBroker = value; } }
        /// <summary>
        /// Null, empty or whitespace-only input is stored as null. Otherwise each
        /// Environment.NewLine and each "=" becomes a space, and the result is trimmed: "
        /// ABC=1\r\n" becomes " ABC 1 " and then "ABC 1". On Windows a lone "\n" is not replaced.
        /// </summary>
        public string EnteringFirm
        {
            get { return enteringFirm; }
            set
            {
                if (value != null && value.Trim().Length > 0)
                    enteringFirm = value.Replace(Environment.NewLine, " ").Replace("=", " ").Trim();
                else
                    enteringFirm = null;
            }
        }
        /// <summary>
        /// Uses the same rules as EnteringFirm: blank input becomes null, and newlines and "="
        /// become spaces before trimming.
        /// </summary>
        public string EnteringFirmName
        {
            get { return enteringFirmName; }
            set
            {
                if (value != null && value.Trim().Length > 0)
                    enteringFirmName = value.Replace(Environment.NewLine, " ").Replace("=", " ").Trim();
                else
                    enteringFirmName = null;
            }
        }
        /// <summary>
        /// Zero is both the default and the value ToString leaves out.
        /// </summary>
        public byte MarketSegmentID { get { return marketSegmentID; } set { marketSegmentID = value; } }
        public string RobotID { get { return robotID; } set { robotID = value; } }
        /// <summary>
        /// Unlike EnteringFirm, only null or "" becomes null. Whitespace-only input is trimmed to
        /// an empty string and stored. Newlines become " - ", "=" becomes "::" and
        /// interFieldSeparator becomes '_', so "a=b\r\nc" is stored as "a::b - c".
        /// </summary>
        public string AuthID
        {
            get { return authID; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    authID = null;
                }
                else
                {
                    authID = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace(interFieldSeparator, '_').Trim();
                }
            }
        }
        public long VirtualOrderID { get { return virtualOrderID; } set { virtualOrderID = value; } }
        public long OrigVirtualOrderID { get { return origVirtualOrderID; } set { origVirtualOrderID = value; } }
        public int MegaBolsaPortNumber { get { return megaBolsaPortNumber; } set { megaBolsaPortNumber = value; } }
        public string AccessorCode { get { return accessorCode; } set { accessorCode = value; } }
        public string BmfCode { get { return bmfCode; } set { bmfCode = value; } }
        public string EnteringTrader { get { return enteringTrader; } set { enteringTrader = value; } }
        public string ExecutingTrader { get { return executingTrader; } set { executingTrader = value; } }
        public string OnBehalfOfTraderID { get { return onBehalfOfTraderID; } set { onBehalfOfTraderID = value; } }
        /// <summary>
        /// Protected, so subclasses can read and write it directly without going through TraderID.
        /// </summary>
        protected string traderID;
        public string TraderID { get { return traderID; } set { traderID = value; } }
        protected string modifyingTraderID;
        public string ModifyingTraderID { get { return modifyingTraderID; } set { modifyingTraderID = value; } }
        protected string clientAccount;
        /// <summary>
        /// Virtual, so a subclass can change how the account is stored or worked out.
        /// </summary>
        public virtual string ClientAccount { get { return clientAccount; } set { clientAccount = value; } }
        protected OrderSide orderSide;
        public OrderSide OrderSide { get { return orderSide; } set { orderSide = value; } }
        protected long lastOrderQty;
        public long LastOrderQty { get { return lastOrderQty; } set { lastOrderQty = value; } }
        protected long orderQty;
        /// <summary>
        /// Negative values are ignored without any error: after setting 100 and then -5, the value
        /// is still 100. Zero is accepted. The copy constructor writes the field directly and skips
        /// this check.
        /// </summary>
        public virtual long OrderQty {
            get {
                return orderQty;
            }
            set {
                if (value < 0) return;
                orderQty = value;
            }
        }
        protected bool possResend;
        public bool PossResend { get { return possResend; } set { possResend = value; } }



        /// <summary>
        /// Retorna uma string com o valor das principais propriedades da ordem.
        /// </summary>
        /// <returns>String formatada com o valor das propriedades da ordem.</returns>
        public override string ToString() {
            // Fields with a default value are left out. VirtualOrderID, traderID,
            // OnBehalfOfTraderID, BmfCode, MegaBolsaPortNumber, IsBroker, the two push flags and
            // AccessorCode are always printed, and a null string after "=" prints as nothing. A
            // null or empty ClientAccount prints as "Empty".
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.Append(" VirtualOrderID=" + this.VirtualOrderID);
            if (RobotID != null) str.Append(" RobotID=" + RobotID);
            if (MarketSegmentID != 0) str.Append(" MarketSegmentID=" + MarketSegmentID);
            if (OrigVirtualOrderID != 0) str.Append(" OrigVirtualOrderID=" + OrigVirtualOrderID);
            str.Append(" traderID=" + TraderID);
            str.Append(" OnBehalfOfTraderID=" + OnBehalfOfTraderID);
            if (ModifyingTraderID != null) str.Append(" ModifyingTraderID=" + ModifyingTraderID);
            if (ExecutingTrader != null) str.Append(" ExecutingTrader=" + ExecutingTrader);
            if (EnteringTrader != null) str.Append(" EnteringTrader=" + EnteringTrader);
            str.Append(" BmfCode=" + BmfCode);
            str.Append(" MegaBolsaPortNumber=" + MegaBolsaPortNumber);
            str.Append(" IsBroker=" + IsBroker);
            str.Append(" CanEditPushOrders=" + CanEditPushOrders);
            str.Append(" IsPushMandatory=" + IsPushMandatory);
            str.Append(" AccessorCode=" + AccessorCode);
            // Appended only when true, so a missing PossResend in the text means false.
            if (possResend) {
                str.Append(" PossResend=");
                str.Append("true");
            }
            if (AllowEmptyAccounts)
            {
                str.Append(" AllowEmptyAccounts = true");
            }
            if (!string.IsNullOrEmpty(this.ClientAccount)) {
                str.Append(" ClientAccount=" + ClientAccount);
            } else {
                str.Append(" ClientAccount=Empty");
            }

            if (!string.IsNullOrEmpty(this.investorId))
                str.Append(" InvestorId=" + this.investorId);

            if (!string.IsNullOrEmpty(this.Rentemex10264))
                str.Append(" Rentemex10264=" + this.Rentemex10264);

            // Cash is the default segment, so only other segments are printed.
            if (this.MarketSegment != MarketSegmentEF.Cash)
                str.Append(" MarketSegment=" + this.MarketSegment);
            
                //Additional fields for quotes
            if (this.QuoteID != null) str.Append(" QuoteID=" + this.QuoteID);
            if (this.ShowPrivateSide) str.Append(" ShowPrivateSide=true");
            if (this.ShowPrivatePrice) str.Append(" ShowPrivatePrice=true");
            if (this.ShowPrivateQuantity) str.Append(" ShowPrivateQuantity=true");
            if (this.QuoteDuration > 0) str.Append(" QuoteDuration=" + this.QuoteDuration);

            return str.ToString();
        }


        /// <summary>
        /// o must not be null: a null argument throws NullReferenceException at the first
        /// comparison. Strings are compared with ==, which compares values in .NET and is
        /// case-sensitive. EnteringFirm, EnteringFirmName, InvestorIDPrefix, InvestorIDDocument and
        /// AuthID are not compared, so orders that differ only in these count as equal.
        /// </summary>
        public bool Equals(Order o) {

            if (isBroker != o.isBroker) return false;

            if (this.CanEditPushOrders != o.CanEditPushOrders) return false;
            if (this.IsPushMandatory != o.IsPushMandatory) return false;
            if (robotID != o.robotID) return false;
            if (MarketSegmentID != o.MarketSegmentID) return false;

            if (Rentemex10264 != o.Rentemex10264) return false;
            if (!string.Equals(InvestorId, o.InvestorId)) return false;
            if (AllowEmptyAccounts != o.AllowEmptyAccounts) return false;
            if (virtualOrderID != o.virtualOrderID) return false;
            if (origVirtualOrderID != o.origVirtualOrderID) return false;
            if (megaBolsaPortNumber != o.megaBolsaPortNumber) return false;
            if (bmfCode != o.bmfCode) return false;
            if (AccessorCode != o.AccessorCode) return false;
            if (onBehalfOfTraderID != o.onBehalfOfTraderID) return false;
            if (ExecutingTrader != o.ExecutingTrader) return false;
            if (EnteringTrader != o.EnteringTrader) return false;
            if (modifyingTraderID != o.modifyingTraderID) return false;
            if (traderID != o.traderID) return false;
            if (this.orderSide != o.orderSide) return false;
            if (this.MarketSegment != o.MarketSegment) return false;
            if (lastOrderQty != o.lastOrderQty) return false;
            if (orderQty != o.orderQty) return false;
            if (possResend != o.possResend) return false;

            //Quote additional fields
            if (QuoteID != o.QuoteID) return false;
            if (ShowPrivateSide != o.ShowPrivateSide) return false;
            if (ShowPrivatePrice != o.ShowPrivatePrice) return false;
            if (ShowPrivateQuantity != o.ShowPrivateQuantity) return false;
            if (QuoteDuration != o.QuoteDuration) return false;



            return true;
        }

        /// <summary>
        /// The as-cast yields null for null or any non-Order argument, and the method then returns
        /// false without calling the typed overload.
        /// </summary>
        public override bool Equals(object other)
        {
            Order that = other as Order;
            return that != null && Equals(that);
        }

        /// <summary>
        /// Uses only virtualOrderID, which Equals also requires to match. Changing VirtualOrderID
        /// while the order sits in a hash-based set or dictionary changes its hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return virtualOrderID.GetHashCode();
        }

        /// <summary>
        /// IEEE comparison makes NaN == NaN false, so NaN is checked separately: AreEqual(NaN, NaN)
        /// is true. 0f and -0f compare equal through ==.
        /// </summary>
        internal static bool AreEqual(float first, float second)
        {
            return first == second || (float.IsNaN(first) && float.IsNaN(second));
        }

        internal static bool AreEqual(double first, double second)
        {
            return first == second || (double.IsNaN(first) && double.IsNaN(second));
        }

        /// <summary>
        /// Two nulls are equal, but null and an empty list are not. Lists of different length are
        /// unequal, and otherwise elements are compared in order with the NaN-aware float overload.
        /// </summary>
        internal static bool AreEqual(IList<float> first, IList<float> second)
        {
            if (first == null) return second == null;
            if (second == null) return false;
            if (first.Count != second.Count) return false;
            for (int i = 0; i < first.Count; i++)
            {
                if (!AreEqual(first[i], second[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// Same rules as the float list overload, using the double element comparison.
        /// </summary>
        internal static bool AreEqual(IList<double> first, IList<double> second)
        {
            if (first == null) return second == null;
            if (second == null) return false;
            if (first.Count != second.Count) return false;
            for (int i = 0; i < first.Count; i++)
            {
                if (!AreEqual(first[i], second[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// For IList&lt;float&gt; and IList&lt;double&gt; arguments, overload resolution picks the
        /// non-generic overloads above instead. Other element types use the default equality
        /// comparer, so reference types fall back to their own Equals.
        /// </summary>
        internal static bool AreEqual<T>(IList<T> first, IList<T> second)
        {
            if (first == null) return second == null;
            if (second == null) return false;
            int count = first.Count;
            if (count != second.Count) return false;
            for (int i = 0; i < count; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(first[i], second[i])) return false;
            }
            return true;
        }

        #region Private Variables
        private string quoteID;
        private bool showPrivateSide;
        private bool showPrivatePrice;
        private bool showPrivateQuantity;
        private int quoteDuration;

        #endregion

        private string rentemex10264;
        private bool isPushMandatory;
        private bool allowEmptyAccounts;

        private ushort investorIDPrefix;
        private uint investorIDDocument;
        private string investorId;
        private bool isBroker;
        private string enteringFirm;
        private string enteringFirmName;
        private byte marketSegmentID = 0;
        private string robotID;
        /// <summary>
        /// Public const; AuthID replaces this character with '_' when it is set.
        /// </summary>
        public const char interFieldSeparator = (char)1;
        private string authID;
        private long virtualOrderID;
        private long origVirtualOrderID;
        private int megaBolsaPortNumber;
        private string accessorCode;
        private string bmfCode;
        private string enteringTrader;
        private string executingTrader;
        private string onBehalfOfTraderID;
        /// <summary>
        /// New orders default to allowing push-order edits.
        /// </summary>
        private bool canEditPushOrders = true;

        /// <summary>
        /// Protected and defaults to Cash. ToString prints the segment only when it differs from
        /// Cash.
        /// </summary>
        protected MarketSegmentEF marketSegment = MarketSegmentEF.Cash;


    }
}
