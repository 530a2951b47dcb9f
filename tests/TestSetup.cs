using Xunit;

// The engine stand-in is one global world, so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
