/*
 * Decides which trading strategies the UI offers. IsEnabled checks, in order, that a permission
 * set is loaded, that the application config enables the strategy, that a permission allows it
 * (spread families may pass on a group permission), and that the user has not hidden it. The first
 * failing check sets the reason and records the strategy in the matching set. Strategies lists the
 * config-enabled strategies that pass a direct TraderRobot permission check and are not hidden.
 * FixStrategies checks three fixed strategies for the Fix type. Until PermissionSet is assigned,
 * nothing is enabled and both lists are empty.
 */
using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
    internal static class EnabledStrategies
    {
        /// <summary>
        /// Static and shared by all callers; it must be set before any check can pass.
        /// </summary>
        private static PermissionSet _permissionSet;
        internal static PermissionSet PermissionSet
        {
            get { return _permissionSet; }
            set { _permissionSet = value; }
        }
        internal static bool IsEnabled(UiStrategy strategy)
        {
            string s;
            // Runs the full check without collecting rejections and discards the reason.
            return IsEnabled(strategy, null, null, null, out s);
        }
        internal static bool IsEnabled(UiStrategy strategy, HashSet<string> rejectedInPermissions, HashSet<string> rejectedInLicense, HashSet<string> rejectedInUserConfig, out string reason)
        {
            if (_permissionSet == null)
            {
                reason = "No perms";
                return false;
            }
            if (!Config.Application.IsStrategyEnabled(strategy))
            {
                // Each rejection set is optional. When one is given, the strategy or permission
                // that failed its check is added to it, so a caller can gather rejections across
                // many calls.
                if (rejectedInLicense != null)
                {
                    rejectedInLicense.Add(strategy.ToString());
                }
                reason = string.Format(LorraLin.Interface.Core.Properties.Resources.DisabledForX, strategy);
                return false;
            }
            // The permission name is looked up for the TraderRobot type. The same string is what
            // goes into rejectedInPermissions and the reason text.
            string permission = _permissionSet.GetPermissionForStrategy(strategy, StrategyType.TraderRobot);
            if (!_permissionSet.Has(permission))
            {
                // The group fallback exists only for the spread families listed below; any other
                // strategy without its own permission is rejected. Multi-leg spreads need
                // "Robot.Strategy.Spread.MultiLeg", because the plain spread group does not cover
                // them.
                bool allowedByGroup = false;
                switch (strategy)
                {
                    case UiStrategy.SpreadCashDif:
                    case UiStrategy.SpreadLongshort:
                    case UiStrategy.SpreadDifference:
                    case UiStrategy.SpreadDebitCredit:
                    case UiStrategy.SpreadBuyVol:
                    case UiStrategy.SpreadSellVol:
                    case UiStrategy.SpreadBuyFutureVol:
                    case UiStrategy.SpreadSellFutureVol:
                    case UiStrategy.SpreadSkew:
                    case UiStrategy.SpreadStiffBuyVol:
                    case UiStrategy.SpreadStiffSellVol:
                    case UiStrategy.SpreadRateDifference:
                    case UiStrategy.SpreadDifferenceDelta:
                    case UiStrategy.SpreadTaxDifference:
                    case UiStrategy.SpreadDifferenceFuture:
                        allowedByGroup = _permissionSet.Has("Robot.Strategy.Spread");
                        break;
                    case UiStrategy.SpreadMultiLegDif:
                    case UiStrategy.SpreadMultiLegCashDif:
                    case UiStrategy.SpreadMultiLegManualDif:
                    case UiStrategy.SpreadMultiLegVol:
                    case UiStrategy.SpreadMultiLegCashRatio:
                    case UiStrategy.SpreadMultiLegFraDif:
                        allowedByGroup = _permissionSet.Has("Robot.Strategy.Spread.MultiLeg");
                        break;
                }
                if (!allowedByGroup)
                {
                    if (rejectedInPermissions != null)
                    {
                        rejectedInPermissions.Add(permission);
                    }
                    reason = LorraLin.Interface.Core.Properties.Resources.NoPermission8 + ": " + permission;
                    return false;
                }
            }
            // Checked last, so a strategy that is both unpermitted and hidden is reported only as
            // a permission failure.
            if (Config.User.IsStrategyInvisible(strategy))
            {
                if (rejectedInUserConfig != null)
                {
                    rejectedInUserConfig.Add(strategy.ToString());
                }
                reason = LorraLin.Interface.Core.Properties.Resources.HiddenByUser + ": " + strategy.ToString();
                return false;
            }
            reason = null;
            return true;
        }
        internal static IList<UiStrategy> Strategies
        {
            get
            {
                // Uses the two-argument Has with no spread group fallback, so a strategy allowed
                // only by a group permission passes IsEnabled but is left out here.
                List<UiStrategy> list = new List<UiStrategy>();
                ICollection<UiStrategy> enabledStrategies = Config.Application.EnabledStrategies;
                if (_permissionSet != null)
                {
                    foreach (UiStrategy current in enabledStrategies)
                    {
                        if (_permissionSet.Has(current, StrategyType.TraderRobot) && !Config.User.IsStrategyInvisible(current))
                        {
                            list.Add(current);
                        }
                    }
                }
                return list;
            }
        }
        internal static IList<UiStrategy> FixStrategies
        {
            get
            {
                // Returned in the order Vwap, Twap, VolumePartic. Only the Fix-type permission is
                // checked, not application config or user visibility.
                List<UiStrategy> list = new List<UiStrategy>();
                if (_permissionSet == null)
                {
                    return list;
                }
                if (_permissionSet.Has(UiStrategy.Vwap, StrategyType.Fix))
                {
                    list.Add(UiStrategy.Vwap);
                }
                if (_permissionSet.Has(UiStrategy.Twap, StrategyType.Fix))
                {
                    list.Add(UiStrategy.Twap);
                }
                if (_permissionSet.Has(UiStrategy.VolumePartic, StrategyType.Fix))
                {
                    list.Add(UiStrategy.VolumePartic);
                }
                return list;
            }
        }
    }
}
