namespace LorraLin.Interface.Core
{
    /// <summary>
    /// A user's robot orders counted against a licence package: active, suspended and placed
    /// (today and in the month), orders and legs apart. ParentCount holds the same counts against
    /// the parent package.
    /// </summary>
    internal class RobotOrderCount
    {
        public StrategyPackage Package { get; set; }
        public RobotOrderCount ParentCount { get; set; }

        public int NumActive { get; set; }
        public int NumActiveLegs { get; set; }
        public int NumSuspended { get; set; }
        public int NumSuspendedLegs { get; set; }
        public int NumLegs { get; set; }
        public int NumPlaced { get; set; }
        public int NumPlacedInMonth { get; set; }
    }
}
