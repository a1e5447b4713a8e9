// Stand-in for the Unity Ads service (UnityEngine.Advertisements): rewarded videos.
// No ad network is reachable here, so an ad is always ready and "showing" one reports it watched
// to the end through the caller's callback. Only the members the game calls.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ad stand-in: showing " + placementId);
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
