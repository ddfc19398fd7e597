using Xunit;

// Under Mono, test classes run in parallel sometimes fail to load methods (BadImageFormatException): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("LorraLin.Tests.InterfaceCore.SimulatorLastOrderer", "LorraLin.Tests")]
