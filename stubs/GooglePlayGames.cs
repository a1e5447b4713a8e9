// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi) and the
// UnityEngine.Social front it plugs into: sign-in, leaderboards and saved games.
// No Play services are reachable here: Authenticate always succeeds and marks the local user
// signed in, SignOut clears it, the leaderboard UI only logs, an achievement report only answers
// whether someone is signed in, and saved games are kept as files in
// Application.persistentDataPath (one "savedgame_NAME" file per saved game) while signed in.
using System;
using System.IO;
using GooglePlayGames;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser
	{
		public bool authenticated;
		public string userName = "";
	}

	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;

		private static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public readonly PlayGamesLocalUser localUser = new PlayGamesLocalUser();
		public readonly SavedGameStore SavedGame;

		private PlayGamesPlatform()
		{
			SavedGame = new SavedGameStore(localUser);
		}

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config)
		{
		}

		/// Makes this platform the one UnityEngine.Social answers for.
		public static void Activate()
		{
			UnityEngine.Social.localUser = Instance.localUser;
		}

		public void Authenticate(Action<bool> callback, bool silent)
		{
			localUser.authenticated = true;
			localUser.userName = "Player";
			callback?.Invoke(true);
		}

		public void SignOut()
		{
			localUser.authenticated = false;
			localUser.userName = "";
		}

		/// Answers whether the report reached the service: only for a signed-in user.
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback?.Invoke(localUser.authenticated);
		}

		public void ShowLeaderboardUI()
		{
			if (DebugLogEnabled)
				UnityEngine.Debug.Log("Play Games stand-in: leaderboard UI");
		}
	}

	/// Saved games of the signed-in user, one file per name.
	public class SavedGameStore
	{
		private readonly PlayGamesLocalUser user;

		public SavedGameStore(PlayGamesLocalUser user)
		{
			this.user = user;
		}

		public static string PathOf(string name)
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, "savedgame_" + name);
		}

		/// Writes the data under the name; false when nobody is signed in.
		public bool Write(string name, byte[] data)
		{
			if (!user.authenticated)
				return false;
			File.WriteAllBytes(PathOf(name), data);
			return true;
		}

		/// The data last written under the name, or null.
		public byte[] Read(string name)
		{
			if (!user.authenticated || !File.Exists(PathOf(name)))
				return null;
			return File.ReadAllBytes(PathOf(name));
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace UnityEngine
{
	/// The engine's social front; the active platform (PlayGamesPlatform.Activate) sets its user.
	public static class Social
	{
		public static PlayGamesLocalUser localUser = new PlayGamesLocalUser();
	}
}
