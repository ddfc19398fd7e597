using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>Something that gives the registry it works with (a strategy form gives its context).</summary>
	internal interface IRegistrySource
	{
		IRegistry Registry { get; }
	}
}
