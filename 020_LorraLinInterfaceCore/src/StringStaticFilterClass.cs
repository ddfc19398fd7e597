namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Static filter class of strings; a typed text is taken as one item.
	/// </summary>
	public class StringStaticFilterClass : StaticFilterClass<string>
	{
		public StringStaticFilterClass(string internalName, string name)
			: base(internalName, name)
		{
			StringParseCallback = SingleStringParse;
		}
	}
}
