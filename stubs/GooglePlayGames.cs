// Stand-in for the Google Play Games plug-in (plain stand-in: no sign-in service here). A local
// player signs in unless the host sets signInFails; achievement progress is kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : UnityEngine.SocialPlatforms.ISocialPlatform
	{
		/// <summary>Set by the host to make sign-in fail.</summary>
		public static bool signInFails;
		public static PlayGamesPlatform Instance { get; private set; }
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		bool _signedIn;

		internal static void Reset() { Instance = null; signInFails = false; GooglePlayGames.Native.NativeClient.Reset(); }

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			if (Instance == null) { Instance = new PlayGamesPlatform(); }
		}
		public static PlayGamesPlatform Activate()
		{
			InitializeInstance(new BasicApi.PlayGamesClientConfiguration());
			return Instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			_signedIn = !signInFails;
			callback(_signedIn);
		}
		public bool IsAuthenticated() { return _signedIn; }

		public void SignOut()
		{
			_signedIn = false;
			Native.NativeClient.RaiseLoggedOut();
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (_signedIn) { this.progress[achievementID] = progress; }
			callback(_signedIn);
		}

		/// <summary>
		/// Here, progress is only written to the host log; the real plug-in opens its achievements
		/// screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			foreach (var a in progress) { UnityHost.log.WriteLine("Achievement " + a.Key + ": " + a.Value); }
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames.Native
{
	public class NativeClient
	{
		public static event EventHandler LoggedOut;
		internal static void Reset() { LoggedOut = null; }
		internal static void RaiseLoggedOut() { if (LoggedOut != null) { LoggedOut(null, EventArgs.Empty); } }
	}
}
