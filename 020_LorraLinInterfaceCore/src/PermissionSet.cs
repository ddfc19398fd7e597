using System.Collections.Generic;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Permission keys granted to the logged user (exact strings, as RobotPermissions and
	/// InterfacePermissions name them).
	/// </summary>
	public class PermissionSet
	{
		readonly HashSet<string> _permissions;

		public PermissionSet(IEnumerable<string> permissions)
		{
			_permissions = new HashSet<string>(permissions ?? new string[0]);
		}

		public bool Has(string permission)
		{
			return permission != null && _permissions.Contains(permission);
		}

		public bool HasAny(params string[] permissions)
		{
			foreach (string p in permissions)
			{
				if (Has(p))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Whether the key the strategy requires (GetPermissionForStrategy) is granted.
		/// </summary>
		public bool Has(UiStrategy strategy, StrategyType type)
		{
			return Has(GetPermissionForStrategy(strategy, type));
		}

		/// <summary>
		/// Key a strategy requires, or null when none is defined: robot strategies take the key of
		/// their algorithm; FIX strategies have no key.
		/// </summary>
		public string GetPermissionForStrategy(UiStrategy strategy, StrategyType type)
		{
			if (type != StrategyType.TraderRobot)
				return null;
			return RobotPermissions.GetPermissionFor(Utils.FromUiStrategy(strategy));
		}

		public IList<string> GetPermissionsStartingWith(string prefix)
		{
			var result = new List<string>();
			foreach (string p in _permissions)
			{
				if (p.StartsWith(prefix, System.StringComparison.Ordinal))
					result.Add(p);
			}
			return result;
		}
	}
}
