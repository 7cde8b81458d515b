global using Xunit;

// The app's plugin, language and grid-text registries are process-wide, as in the browser where
// one user runs one app; tests that each start the app must therefore run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
