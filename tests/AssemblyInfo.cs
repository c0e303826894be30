// The game keeps its state in statics, so the tests that call its classes run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
