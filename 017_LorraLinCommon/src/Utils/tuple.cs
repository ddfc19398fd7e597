/*
 * Make infers the type arguments for two- and three-element tuples; Hash folds a value into a
 * running hash as hash*31 plus its code, with null counting as 0.
 */
namespace LorraLin.Common.Utils {
	public abstract class tuple {

		#region tuple<,> factory functions:

		public static tuple<T1, T2> Make<T1, T2>(T1 t1, T2 t2) {
			return new tuple<T1, T2>(t1, t2);
		}

		public static tuple<T1, T2, T3> Make<T1, T2, T3>(T1 t1, T2 t2, T3 t3) {
			return new tuple<T1, T2, T3>(t1, t2, t3);
		}

		#endregion

		protected tuple() {
		}

		protected static int Hash<T>(int hash, T value) {
			return hash * 31 + (value == null ? 0 : value.GetHashCode());
		}
	}

}
