using Xunit;

// The Unity stand-in's frame loop is one for the process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
