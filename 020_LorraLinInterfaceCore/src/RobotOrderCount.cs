namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Robot order counts of one licence package (UserLicense.GetCountFor): active and suspended
	/// orders and legs, orders placed on the day and in the month. The counts of the package's
	/// parent package are in ParentCount (null when there is none).
	/// </summary>
	public class RobotOrderCount
	{
		public StrategyPackage Package;
		public RobotOrderCount ParentCount;
		public int NumActive;
		public int NumSuspended;
		public int NumActiveLegs;
		public int NumSuspendedLegs;
		public int NumLegs;
		public int NumPlaced;
		public int NumPlacedInMonth;
	}
}
