using System;
using EFMsgs;
using Xunit;

namespace LorraLin.Tests.EFMsgs
{
	/// <summary>
	/// The EF tests share the static EFMsgs.Version.FlexibleFormat, so they run one after another.
	/// </summary>
	[CollectionDefinition("EFMsgs.Version")]
	public class EFVersionCollection { }

	/// <summary>Reads a message back from its text, as the receiving side does, and checks it writes the same text.</summary>
	internal static class EFText
	{
		public static T RoundTrip<T>(string text, Func<EFMsg, T> downcast) where T : EFMsg
		{
			T back = downcast(new EFMsg(text));
			Assert.Equal(text.Replace('\x01', '|'), back.ToString().Replace('\x01', '|'));
			return back;
		}

		/// <summary>Sets FlexibleFormat (the program runs with it on) until disposed.</summary>
		public static IDisposable Flexible(bool on = true)
		{
			return new FlexibleScope(on);
		}

		private sealed class FlexibleScope : IDisposable
		{
			private readonly bool _before = global::EFMsgs.Version.FlexibleFormat;
			public FlexibleScope(bool on) { global::EFMsgs.Version.FlexibleFormat = on; }
			public void Dispose() { global::EFMsgs.Version.FlexibleFormat = _before; }
		}
	}
}
