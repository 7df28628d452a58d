using Xunit;

// The game runs on one engine stand-in with global state (objects, time, input, saves): its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
