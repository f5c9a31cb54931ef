using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Game Center: sign-in, the high score board, the local rank and the achievements of
/// MasterData.Achievements.
/// </summary>
public class GameCenterManager : Singleton<GameCenterManager> {
	private const string LEADERBOARD_ID = "high_score";

	private int m_Rank;
	private bool m_IsLoadedScores;
	private Action<int> m_CallbackLoadScore;

	public void Init() {
		Social.localUser.Authenticate((success)=>{
			Debug.Log("GameCenter Authenticate " + success);
		});
	}

	public void SendScore(int score) {
		Social.ReportScore(score, LEADERBOARD_ID, (success)=>{});
	}

	public void SendTutorialAchievement() {
		SendAchievement("tutorial", 1);
	}

	public void SendWaveAchievement(int wave) {
		SendAchievement("wave", wave);
	}

	public void SendComboNumAchievement(int comboNum) {
		SendAchievement("combo_num", comboNum);
	}

	public void SendTotalComboAchievement(int totalCombo) {
		SendAchievement("total_combo", totalCombo);
	}

	public void SendTotalGameScoreAchievement(int totalScore) {
		SendAchievement("total_score", totalScore);
	}

	public void SendBuyRareGimicAchievement(int count) {
		SendAchievement("rare_gimic", count);
	}

	/// <summary>
	/// Reports every achievement of the kind whose threshold the value has reached.
	/// </summary>
	private void SendAchievement(string kind, int value) {
		foreach(var achievement in MasterData.Achievements.GetsByKind(kind)) {
			if(value >= achievement.threshold) {
				Social.ReportProgress(achievement.id, 100.0, (success)=>{});
			}
		}
	}

	/// <summary>
	/// Loads the board and keeps the local user's rank (0 when not on the board).
	/// </summary>
	public void LoadScores() {
		m_IsLoadedScores = false;
		Social.LoadScores(LEADERBOARD_ID, (scores)=>{
			m_Rank = 0;
			foreach(IScore score in scores) {
				if(score.userID == Social.localUser.id) {
					m_Rank = score.rank;
				}
			}
			m_IsLoadedScores = true;
			if(m_CallbackLoadScore != null) {
				m_CallbackLoadScore(m_Rank);
			}
		});
	}

	/// <summary>
	/// The callback also runs at once when the scores have already loaded.
	/// </summary>
	public void SetCallbackLoadScore(Action<int> callback) {
		m_CallbackLoadScore = callback;
		if(m_IsLoadedScores == true) {
			m_CallbackLoadScore(m_Rank);
		}
	}
}
