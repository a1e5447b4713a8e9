// Stand-in for the AppsFlyer install-tracking plugin. Tracking sends nothing anywhere here: the
// calls do nothing.
public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
	}

	public static void setAppID(string id)
	{
	}

	public static void init(string key, string callbackObjectName)
	{
	}
}
