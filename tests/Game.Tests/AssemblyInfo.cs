// The engine stand-in is global state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
