/*
 * Keeps best values and running counts as public fields so that they serialize. The best-value
 * setters only ever raise a value: SetMaxScore and SetMaxStage report whether it rose, and the
 * others keep the larger value without saying so.
 */
using System;

/// <summary>
/// The player's best records and running totals over all plays.
/// </summary>
[Serializable]
public class UserRecordData {
	public int TotalPlayCount = 0;
	public int MaxStage = 0;
	public int MaxScore = 0;
	public int MaxCombo = 0;
	public int TotalComboPlayCount = 0;
	public int TotalCountGetRareGimic = 0;
	public int MaxScoreWithOutContinue = 0;
	public int MaxStageWithOutContinue = 0;

	public void AddComboPlayCount() {
		TotalComboPlayCount++;
	}

	public void SetMaxCombo(int combo) {
		MaxCombo = Math.Max(MaxCombo, combo);
	}

	/// <summary>
	/// ベスト更新したらtrue
	/// </summary>
	public bool SetMaxScore(int score) {
		// An equal score is not a new best: with MaxScore 100, a score of 100 returns false, while
		// 120 returns true and stores 120.
		if(score <= MaxScore) { return false; }
		MaxScore = score;
		return true;
	}

	/// <summary>
	/// ベスト更新したらtrue
	/// </summary>
	public bool SetMaxStage(int stage) {
		if(stage <= MaxStage) { return false; }
		MaxStage = stage;
		return true;
	}

	public void SetMaxScoreWithOutContinue(int score) {
		MaxScoreWithOutContinue = Math.Max(MaxScoreWithOutContinue, score);
	}

	public void SetMaxStageWithOutContinue(int stage) {
		MaxStageWithOutContinue = Math.Max(MaxStageWithOutContinue, stage);
	}

	public void AddGetRareGimic() {
		TotalCountGetRareGimic++;
	}
}
