/*
 * Tests DictionaryRegistry's typed entries: update callbacks that fire only for values of a given
 * runtime type, and lookups by type and key that fall back to a chained parent registry.
 */
using System;
using System.Collections.Generic;
using LorraLin.Common.Utils;
using Xunit;

namespace LorraLin.Tests.LorraLinCommon
{
	// One collection: loading assemblies from parallel test classes intermittently fails under
	// Mono 6.8 ("Method has zero rva").
	[Collection("LorraLin.Common")]
	public class RegistryTests
	{
		/// <summary>
		/// A minimal IFormatProvider that gives the stored value its own runtime type.
		/// </summary>
		private class Source : IFormatProvider
		{
			public object GetFormat(Type formatType) => null;
		}

		[Fact]
		public void UpdateCallbackRunsForValuesOfItsTypeOnly()
		{
			var registry = new DictionaryRegistry();
			var seen = new List<object>();
			// The callback is tied to typeof(Source), so setting a string afterwards does not call
			// it.
			registry.AddUpdateCallback<Source>((sender, value) => seen.Add(value), typeof(Source));

			var source = new Source();
			// The entry is stored under IFormatProvider, yet the callback still fires because the
			// value's runtime type is Source.
			registry.Set<IFormatProvider>(source);
			registry.Set("not a source");

			Assert.Equal(new object[] { source }, seen);
			Assert.Same(source, registry.Get<IFormatProvider>());
		}

		[Fact]
		public void LookupsFallBackToTheChainedRegistryAndKeysAreSeparateEntries()
		{
			var parent = new DictionaryRegistry();
			parent.Set("parent");
			parent.Set("bovespa", "Bovespa");
			var child = new DictionaryRegistry { ChainedRegistry = parent };
			child.Set("child", "Bmf");

			// The child has no unkeyed string, so both lookups fall back to the parent, and a null
			// key behaves like no key. A keyed entry is separate from the unkeyed one, and the
			// parent never sees the child's entries.
			Assert.Equal("parent", child.Get<string>());
			Assert.Equal("parent", child.Get<string>(null));
			Assert.Equal("bovespa", child.Get<string>("Bovespa"));
			Assert.Equal("child", child.Get<string>("Bmf"));
			Assert.Null(parent.Get<string>("Bmf"));
		}
	}
}
