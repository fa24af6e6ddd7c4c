using Xunit;

// The engine stand-in keeps one scene and one frame clock per process: tests that touch them must not run side by side.
[assembly: CollectionBehavior (DisableTestParallelization = true)]
