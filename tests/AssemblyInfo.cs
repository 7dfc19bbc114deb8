using Xunit;

// The engine stand-in holds one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
