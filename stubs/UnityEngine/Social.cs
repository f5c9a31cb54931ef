// Stands in for Unity's Social API (Game Center / Play Games): one local user and an in-memory
// leaderboard and achievement store; no sign-in service.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
	}

	public interface IScore {
		string userID { get; }
		long value { get; }
		int rank { get; }
	}
}

namespace UnityEngine
{
	public static class Social {
		class LocalUser : ILocalUser {
			public bool authenticated { get; set; }
			public string id { get { return "local"; } }
			public string userName { get { return "Player"; } }

			public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
		}

		class Score : IScore {
			public string userID { get; set; }
			public long value { get; set; }
			public int rank { get; set; }
		}

		static LocalUser s_User = new LocalUser();

		// Board id -> user id -> best score.
		static readonly Dictionary<string, Dictionary<string, long>> s_Boards = new Dictionary<string, Dictionary<string, long>>();
		static readonly Dictionary<string, double> s_Progress = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return s_User; } }

		// A new scene is a new start of the app: signed out, empty store.
		internal static void Reset() {
			s_User = new LocalUser();
			s_Boards.Clear();
			s_Progress.Clear();
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Dictionary<string, long> scores;
			if (!s_Boards.TryGetValue(board, out scores)) {
				s_Boards[board] = scores = new Dictionary<string, long>();
			}
			long best;
			if (!scores.TryGetValue(s_User.id, out best) || score > best) {
				scores[s_User.id] = score;
			}
			Debug.Log("Social.ReportScore " + board + " " + score);
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			s_Progress[achievementID] = progress;
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress);
			callback(true);
		}

		// Ranked 1.. by value, highest first.
		public static void LoadScores(string board, Action<IScore[]> callback) {
			Dictionary<string, long> scores;
			if (!s_Boards.TryGetValue(board, out scores)) {
				scores = new Dictionary<string, long>();
			}
			callback(scores.OrderByDescending(s => s.Value)
				.Select((s, i) => (IScore)new Score { userID = s.Key, value = s.Value, rank = i + 1 }).ToArray());
		}
	}
}
