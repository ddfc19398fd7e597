using System.Collections.Generic;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// One package of the user licence (as UserLicense reads it): its strategy packages, the "All"
	/// one (BasePackage) serving strategies without their own. Packages are ordered by Serial;
	/// Inexistent stands for "no further package".
	/// </summary>
	public class LicensePackage
	{
		public static readonly LicensePackage Inexistent = new LicensePackage();

		public LicensePackage()
		{
			AllPackages = new List<StrategyPackage>();
			PackagesByStrategy = new Dictionary<StrategyAlgorithm, StrategyPackage>();
		}

		public string Id { get; set; }
		public string PackageName { get; set; }
		public string PackagePrice { get; set; }
		public int Serial { get; set; }
		public StrategyPackage BasePackage { get; set; }
		public List<StrategyPackage> AllPackages { get; private set; }
		public Dictionary<StrategyAlgorithm, StrategyPackage> PackagesByStrategy { get; private set; }
	}
}
