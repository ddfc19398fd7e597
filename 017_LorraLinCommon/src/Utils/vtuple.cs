/*
 * Make lets the compiler infer T1 and T2 when building a vtuple<T1, T2>.
 */
namespace LorraLin.Common.Utils {
  public struct vtuple {
    public static vtuple<T1, T2> Make<T1, T2>( T1 t1, T2 t2 ) {
      return new vtuple<T1, T2>( t1, t2 );
    }
  }
}
