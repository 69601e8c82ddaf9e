// The game keeps its state in statics: run the tests one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
