/*
 * Static factories build a tupleN<T> from an array or from any collection.
 */
using System.Collections.Generic;

namespace LorraLin.Common.Utils {
  public class tupleN {
    public static tupleN<T> Make<T>( T[] array ) {
      return new tupleN<T>( array );
    }
    public static tupleN<T> Make<T>( ICollection<T> collection ) {
      int length = collection.Count;
      // A collection is first copied into a new array sized by its Count.
      var array = new T[length];
      ArrayUtils.Copy( collection, length, array );
      return new tupleN<T>( array );
    }
  }
}
