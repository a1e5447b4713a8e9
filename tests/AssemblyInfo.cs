// The game keeps its state in static fields, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TimeServer
{
	/// <summary>A time server on this machine: it answers every request with its Date header.</summary>
	public static readonly string Url;

	// No test reaches the address the code names: the clock is asked of this machine's server.
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init() => System.Environment.SetEnvironmentVariable("TIME_SERVER_URL", Url);

	static TimeServer()
	{
		var listener = new System.Net.HttpListener();
		int port = 20000 + new System.Random().Next(20000);
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		System.Threading.Tasks.Task.Run(() => { while (true) listener.GetContext().Response.Close(); });
	}
}

static class Play
{
	/// <summary>A start (a new game, or the save in dir) with this machine's time server, on to the town.</summary>
	public static void Town(string dir = null, System.Action beforeTown = null)
	{
		System.Environment.SetEnvironmentVariable("TIME_SERVER_URL", TimeServer.Url);
		Host.Boot(dir);
		beforeTown?.Invoke();
		Host.Run("click Canvas ClickPlay");
	}
}
