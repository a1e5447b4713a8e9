// The game keeps its state in static fields, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class NoOutsideAddress
{
	// No test reaches the address the code names: without a time server of its own, a test's clock
	// lookup goes to a closed port on this machine.
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init() => System.Environment.SetEnvironmentVariable("TIME_SERVER_URL", "http://127.0.0.1:9/");
}
