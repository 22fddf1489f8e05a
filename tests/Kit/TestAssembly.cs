using Xunit;

// The engine and server stand-ins are static: tests run one at a time, each from a reset.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
