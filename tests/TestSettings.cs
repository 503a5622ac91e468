// The parts share process-wide state (the simulated radio, the Android host, the IoC container,
// SDKManager.Instance), so the test collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
