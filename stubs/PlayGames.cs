// Stand-in for Google Play Games services and Unity's Social API: a local player who signs in,
// best scores kept per leaderboard and achievements unlocked at 100%, with the UIs as log lines.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine {
	public static class Social {
		static ISocialPlatform active;

		// Before PlayGamesPlatform.Activate this is the platform not yet activated: it signs no one in.
		public static ISocialPlatform Active {
			get { return active ?? GooglePlayGames.PlayGamesPlatform.Instance; }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		static PlayGamesPlatform instance;
		bool activated, signedIn;
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly List<string> unlocked = new List<string>();

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static PlayGamesPlatform Activate() {
			Instance.activated = true;
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback) {
			// Sign-in succeeds exactly when Activate has run, and the callback runs before
			// Authenticate returns; the real plugin signs in through Google Play services and
			// answers later.
			signedIn = activated;
			callback(signedIn);
		}

		public void SignOut() { signedIn = false; }

		public void ReportScore(long score, string board, Action<bool> callback) {
			long best;
			if (signedIn && (!scores.TryGetValue(board, out best) || score > best)) scores[board] = score;
			callback(signedIn);
		}

		public void ReportProgress(string id, double progress, Action<bool> callback) {
			if (signedIn && progress >= 100 && !unlocked.Contains(id)) unlocked.Add(id);
			callback(signedIn);
		}

		public void ShowAchievementsUI() {
			Debug.Log("achievements: " + (unlocked.Count > 0 ? string.Join(", ", unlocked) : "none"));
		}

		public void ShowLeaderboardUI(string id) {
			long best;
			// Logs the stored best instead of showing the Play Games leaderboard screen.
			Debug.Log("leaderboard " + id + ": " + (scores.TryGetValue(id, out best) ? best.ToString() : "none"));
		}
	}
}
