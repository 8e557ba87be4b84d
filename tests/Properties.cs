using Xunit;

// The tests share one database; running them one at a time keeps each test's reads to its own writes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
