// Stand-in for the AppsFlyer install-tracking plugin. Tracking sends nothing anywhere here: the
// calls only record the values they were given.
public static class AppsFlyer
{
	public static string devKey;
	public static string appId;
	public static string appKey;
	public static string callbackObject;

	public static void setAppsFlyerKey(string key)
	{
		devKey = key;
	}

	public static void setAppID(string id)
	{
		appId = id;
	}

	public static void init(string key, string callbackObjectName)
	{
		appKey = key;
		callbackObject = callbackObjectName;
	}
}
