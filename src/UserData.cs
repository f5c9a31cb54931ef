using System;

/// <summary>
/// The player's saved state.
/// </summary>
[Serializable]
public class UserData {
	public int Jewel = 0;
	public bool IsFirstPlay = true;
	public bool IsFinisehdTutorial = false;
	public long ReviewedTime = 0;	// DateTime ticks of the last review
	public bool IsLaterReview = false;
	public long LoginTime = 0;	// unix seconds
}
