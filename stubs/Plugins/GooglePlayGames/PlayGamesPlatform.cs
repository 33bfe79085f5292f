// Stand-in for the Google Play Games plug-in: a sign-in service with nothing behind it. Nobody is
// ever signed in, every report calls back false, and each request is recorded, see README.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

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

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;

		/// <summary>What the game asked of the service since the last reset, e.g. "ReportScore 120 board".</summary>
		public static readonly List<string> Requests = new List<string>();

		static PlayGamesPlatform()
		{
			EngineHost.Resetting += () => { instance = null; Requests.Clear(); DebugLogEnabled = false; };
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		/// <summary>Makes this platform the one behind UnityEngine.Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }
		public string userName { get { return ""; } }

		public void Authenticate(Action<bool> callback) { Answer("Authenticate", callback); }
		public void SignOut() { Requests.Add("SignOut"); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Answer("ReportProgress " + achievementID + " " + progress, callback); }
		public void ReportScore(long score, string board, Action<bool> callback) { Answer("ReportScore " + score + " " + board, callback); }
		public void ShowAchievementsUI() { Requests.Add("ShowAchievementsUI"); }
		public void ShowLeaderboardUI() { Requests.Add("ShowLeaderboardUI"); }

		static void Answer(string request, Action<bool> callback)
		{
			Requests.Add(request);
			if (callback != null) callback(false);
		}
	}
}
