/*
 * Gathers permission keys as string constants in two groups, the BI keys and the general interface
 * keys, along with static helpers that list them, an empty rename list, obsolete key names and
 * descriptions for a few keys. Each list property builds a new List every time it is read, so a
 * caller can change the result without affecting other callers. Keys are dot-separated strings and
 * are matched by exact, case-sensitive value.
 */
using System.Collections.Generic;

namespace IxnoZa.Structures
{
    /// <summary>
    /// Has only constants and static members, so callers use it without creating an instance.
    /// </summary>
    public class InterfacePermissions
    {
        #region BI
        /// <summary>
        /// These are const fields, so their values are built into each calling assembly at compile
        /// time. After a value changes, callers must be recompiled to see it.
        /// </summary>
        public const string BiEnabled = "Interface.BI.Enabled";
        public const string BiReceiveAll = "Interface.BI.Receive.All";
        public const string BiReceiveWithAccount = "Interface.BI.Receive.WithAccount";
        public const string BiReceiveExchangeBvsp = "Interface.BI.Receive.Exchange.XBSP";
        public const string BiReceiveExchangeBmf = "Interface.BI.Receive.Exchange.XBMF";
        public const string BiViewAll = "Interface.BI.View.All";
        public const string BiViewWithAccount = "Interface.BI.View.WithAccount";
        public const string BiViewExchangeBvsp = "Interface.BI.View.Exchange.XBSP";
        public const string BiViewExchangeBmf = "Interface.BI.View.Exchange.XBMF";
        public const string BiViewGroup = "Interface.BI.View.Group";
        public const string BiAssignToAll = "Interface.BI.AssignTo.All";
        public const string BiAssignToWithAccount = "Interface.BI.AssignTo.WithAccount";
        public const string BiAssignToGroup = "Interface.BI.AssignTo.Group";
        public const string BiPlaceOrderAll = "Interface.BI.PlaceOrder.All";
        public const string BiPlaceManualOrderAll = "Interface.BI.PlaceManualOrder.All";
        public const string BiBustExecAll = "Interface.BI.BustExec.All";
        public const string BiRobotAssignMultileg = "Interface.BI.Robot.AssignMultileg"; 
        #endregion
        /// <summary>
        /// Apart from DsaEnabled, every key starts with "Interface.", and so do all the BI keys
        /// above.
        /// </summary>
        public const string QuotesBookEnabledBvsp = "Interface.Quotes.Book.BVSP";
        public const string QuotesBookEnabledBmf = "Interface.Quotes.Book.BMF";
        public const string QuotesPricesEnabledBvsp = "Interface.Quotes.Prices.BVSP";
        public const string QuotesPricesEnabledBmf = "Interface.Quotes.Prices.BMF";
        public const string QuotesAuctionSecurityList = "Interface.Quotes.AuctionSecurityList";
        public const string ExecutionEnabled = "Interface.Execution.Enabled";
        public const string ExecutionSupervisor = "Interface.Execution.Supervisor";
        public const string RiskAssignEnabled = "Interface.Risk.AssignEnabled";
        public const string MultipleLogins = "Interface.MultipleLogins";
        public const string SimulateLoginAs = "Interface.SimulateLoginAs";
        public const string AccountEmpty = "Interface.Accounts.AllowEmpty";
        public const string EmitterEnabled = "Interface.Accounts.Emitter.Enabled";
        public const string EmitterFreeEdit = "Interface.Accounts.Emitter.FreeEdit";
        public const string EmitterMandatory = "Interface.Accounts.Emitter.Mandatory";
        public const string MultipleRobotIdsEnabled = "Interface.Robot.MultipleRobotIds.Enabled";
        public const string MultipleRobotIdsAutoAssign = "Interface.Robot.MultipleRobotIds.AutoAssign";
        public const string ServerFixOrderEnabled = "Interface.Server.FixOrders.Enabled";
        public const string ServerDdeEnabled = "Interface.Server.Dde.Enabled";
        public const string OptionMonitorEnabled = "Interface.Tools.OptionMonitor.Enabled";
        /// <summary>
        /// This is the only key here that lacks the "Interface." prefix.
        /// </summary>
        public const string DsaEnabled = "Dsa.Enabled";


        /// <summary>
        /// Returns 20 keys; the capacity of 15 is only an initial size, and the list grows as
        /// needed. This list includes BiRobotAssignMultileg from the BI group.
        /// ServerFixOrderEnabled, declared above, appears in neither list.
        /// </summary>
        public static List<string> AllPermissions
        {
            get
            {
                return new List<string>(15)
                           {
                               QuotesBookEnabledBvsp,
                               QuotesBookEnabledBmf,
                               QuotesPricesEnabledBvsp,
                               QuotesPricesEnabledBmf,
                               ExecutionEnabled,
                               ExecutionSupervisor,
                               MultipleLogins,
                               SimulateLoginAs,
                               RiskAssignEnabled,
                               BiRobotAssignMultileg,
                               DsaEnabled,
                               AccountEmpty,
                               EmitterEnabled,
                               EmitterFreeEdit,
                               EmitterMandatory,
                               MultipleRobotIdsEnabled,
                               MultipleRobotIdsAutoAssign,
                               ServerDdeEnabled,
                               QuotesAuctionSecurityList,
                               OptionMonitorEnabled
                           };
            }
        }

        /// <summary>
        /// Returns all 16 BI keys apart from BiRobotAssignMultileg, which is listed in
        /// AllPermissions instead. The trailing comma is allowed in a collection initializer and
        /// adds no element.
        /// </summary>
        public static List<string> AllBiPermissions
        {
            get
            {
                return new List<string>(15)
                           {
                               BiEnabled,
                               BiReceiveAll,
                               BiReceiveWithAccount,
                               BiReceiveExchangeBvsp,
                               BiReceiveExchangeBmf,
                               BiViewAll,
                               BiViewWithAccount,
                               BiViewExchangeBvsp,
                               BiViewExchangeBmf,
                               BiViewGroup,
                               BiAssignToAll,
                               BiAssignToWithAccount,
                               BiAssignToGroup,
                               BiPlaceOrderAll,
                               BiPlaceManualOrderAll,
                               BiBustExecAll,
                           };
            }
        }

        /// <summary>
        /// Always returns a new, empty list, so a caller that loops over it does nothing.
        /// </summary>
        public static List<Pair<string, string>> PermissionRenames
        {
            get
            {
                List<Pair<string, string>> renames = new List<Pair<string, string>>(1);
                return renames;
            }
        }

        /// <summary>
        /// Returns a one-element list. Its key lacks the "Interface." prefix, so it never equals
        /// BiEnabled.
        /// </summary>
        public static List<string> ObsoletePermissions
        {
            get
            {
                return new List<string>()
                {
                    "BI.Enabled",
                };
            }
        }

        /// <summary>
        /// Switches on exact, case-sensitive values, so GetPermissionDescription(BiEnabled) returns
        /// the BI text but "interface.bi.enabled" returns null. Only seven keys have a description.
        /// Every other key, and a null name, falls to default and returns null. The texts are
        /// partly Portuguese and partly English.
        /// </summary>
        public static string GetPermissionDescription(string name)
        {
            switch (name)
            {
                case BiEnabled:
                    return "Usuários recebem e podem executar ordens BI";                
                case ExecutionEnabled:
                    return "Usuários recebem a lista ordens do OMS/IS e podem executar ordens";
                case ExecutionSupervisor:
                    return "Usuários recebem a lista ordens do OMS/IS e podem executar ordens para todos os usuários";
                case MultipleLogins:
                    return "Usuário pode logar diversas vezes no Robô/IS";
                case SimulateLoginAs:
                    return "Usuário pode simular login como outro usuário, vendo ordens deste.";                   
                case RiskAssignEnabled:
                    return "User has acccess to Risk Allocation Screen";
                case OptionMonitorEnabled:
                    return "User has access to Option Monitor";
                default:
                    return null;
            }
        }
    }
}
