using Xunit;

// The library keeps process-wide state (settings, device registry, record locks, windows), so
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
