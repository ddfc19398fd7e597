/*
 * Reads property values through compiled getters, building one on the first request for a
 * descriptor and reusing it from a static dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace LorraLin.Common.UI
{
		public static class PropertyCache
		{
				private static readonly Dictionary < PropertyDescriptor, Func < object, object>> _cache = new Dictionary< PropertyDescriptor, Func< object, object>>( new DescriptorComparer () );

				private sealed class DescriptorComparer : IEqualityComparer < PropertyDescriptor >
				{
						public bool Equals ( PropertyDescriptor a, PropertyDescriptor b )
						{
								// Equal descriptors must also share ComponentType, so same-named
								// properties on different types get separate getters.
								return ReferenceEquals ( a, b ) || ( a != null && b != null && a.Equals ( b ) && a.ComponentType == b.ComponentType );
						}

						public int GetHashCode ( PropertyDescriptor p )
						{
								return p.GetHashCode ();
						}
				}

				public static object GetValue ( PropertyDescriptor prop, object obj )
				{
						// On a miss the getter is compiled once, and later calls with an equal
						// descriptor reuse it.
						if ( !_cache.TryGetValue ( prop, out var getter ) )
						{
								getter = CreateGetter ( prop );
								_cache[prop] = getter;
						}

						return getter ( obj );
				}

				private static Func<object, object> CreateGetter ( PropertyDescriptor prop )
				{
						var target = Expression.Parameter ( typeof ( object ), "x" );

						// The argument is cast to ComponentType, so obj must be that type or
						// derive from it, or the cast throws.
						var castTarget = Expression.Convert ( target, prop.ComponentType );
						var property = Expression.Property ( castTarget, prop.Name );
						// Converting to object boxes value-type results, so an int property comes
						// back as a boxed int.
						var castResult = Expression.Convert ( property, typeof ( object ) );

						var lambda = Expression.Lambda < Func < object, object>> ( castResult, target );
						return lambda.Compile ();
				}
		}
}
