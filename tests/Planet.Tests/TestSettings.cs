using Xunit;

// The engine stand-in keeps one scene and one frame clock per process: the tests that run the game's code in this
// process share the collection "Scene" and run one at a time. The job tests each run the game in a player process
// of their own (with their own data folder and stand-in server port), so two run side by side.
[assembly: CollectionBehavior (MaxParallelThreads = 2)]
