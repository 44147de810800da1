using Xunit;

// The game keeps its state in statics and the servers' stand-in listens on fixed ports: run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
