// The program's per-process singletons (UnityCore/IoC, Galvonia's Settings, the SDK's global event channel)
// are shared by the test classes: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
