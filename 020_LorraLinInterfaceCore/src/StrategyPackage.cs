using System.Collections.Generic;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Limits of a licence package on a group of strategies. A limit not given is no limit
	/// (int.MaxValue); the parent package's limits apply as well.
	/// </summary>
	public class StrategyPackage : IStrategyPackage
	{
		public StrategyPackage()
		{
			ContainedStrategies = new HashSet<StrategyAlgorithm>();
			AllowedActive = int.MaxValue;
			AllowedActiveOrSuspended = int.MaxValue;
			AllowedActiveLegs = int.MaxValue;
			AllowedActiveOrSuspendedLegs = int.MaxValue;
			AllowedOrdersPlacedPerDay = int.MaxValue;
			AllowedOrdersPlacedPerMonth = int.MaxValue;
		}

		public string Name { get; set; }
		public StrategyPackage ParentPackage { get; set; }

		/// <summary>
		/// Strategies counted in this package: its own and those of its child packages.
		/// </summary>
		public HashSet<StrategyAlgorithm> ContainedStrategies { get; private set; }

		public int AllowedActive { get; set; }
		public int AllowedActiveOrSuspended { get; set; }
		public int AllowedActiveLegs { get; set; }
		public int AllowedActiveOrSuspendedLegs { get; set; }
		public int AllowedOrdersPlacedPerDay { get; set; }
		public int AllowedOrdersPlacedPerMonth { get; set; }
	}
}
