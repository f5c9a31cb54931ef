/// <summary>
/// BGM tracks; NONE means none is playing.
/// </summary>
public enum BGMLIST {
	NONE = -1,
	TOP,
	GAME_1_1,
	GAME_1_2,
	GAME_2_1,
	GAME_2_2,
	RESULT,
}

/// <summary>
/// Sound effects, in the order of SoundManager's clip list.
/// </summary>
public enum SOUNDLIST {
	SE_1_CLICK_BUTTON,
	SE_2_CLICK_CLOSE,
	SE_45_STAMP,
}
