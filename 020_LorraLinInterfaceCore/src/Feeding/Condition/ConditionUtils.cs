/*
 * Returns the nearest ancestor of type T along the Parent chain, skipping the starting statement
 * itself, or null once the root is passed.
 */
namespace LorraLin.Interface.Core.Feeding.Condition
{
	static class ConditionUtils {
		public static T FindParentOfType<T>(this IStatement stat) where T:class,IStatement {
			for (; ; ) {
				stat = stat.Parent;
				if (stat == null)
					break;

				var check = stat as T;
				if (check != null)
					return check;
			}

			return null;
		}
	}
}
