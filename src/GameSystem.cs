/*
 * Keeps the state shared across the game, reached through Singleton<GameSystem>.Instance. It holds
 * the life count shown by LifeViewController, pause through Time.timeScale, and a stack of
 * back-key handlers run from Update. It also reads and writes UserData and UserRecordData as JSON
 * files. Init must run before anything reads save data, and CreateGameRecordData before anything
 * reads the play record, because those fields start null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Play-wide state: lives, pause, the back key, save data, the play clock and sharing addresses.
/// </summary>
public class GameSystem : Singleton<GameSystem> {
	private const string USER_DATA_FILE_NAME = "UserData.json";
	private const string USER_RECORD_DATA_FILE_NAME = "UserRecordData.json";
	private const string SCREEN_SHOT_FILE_NAME_FOR_NEW_RECORD = "screenshot_new_record.png";

	public bool IsTutorial = false;
	public bool IsEndlessMode = false;
	public bool IsContinue = false;

	// 共有先のアドレス
	private string m_ImageBaseUrl = "https://example.com/share-images/";
	private string m_AppLink = "https://example.com/app";
	private string m_IntentPublicUrlForResult = "https://example.com/app/result";

	private int m_LifeCount = 0;
	private bool m_IsPause = false;
	private Stack<Action> m_BackKeyCallbacks = new Stack<Action>();
	private UserData m_UserData;
	private UserRecordData m_UserRecordData;
	private GameRecordData m_GameRecordData;
	private float m_GameStartTime = 0f;
	private string m_ScreenShotFileName;

	void Update() {
		// Only the newest handler runs, and it is not popped here. A handler that never pops
		// itself runs again on every later press.
		if(Input.GetKeyDown(KeyCode.Escape) == true && m_BackKeyCallbacks.Count > 0) {
			m_BackKeyCallbacks.Peek()();
		}
	}

	// =========================================================================
	// Life
	// =========================================================================
	/// <summary>
	/// ライフを満タンにする. 新規スタート(false)ではエンドレスモードも解除する
	/// </summary>
	public void Reset(bool isContinue) {
		// Lives are refilled to the master-data KEY_MAX_LIFE value, for example 3.
		m_LifeCount = MasterData.GameDefines.GetByKey("KEY_MAX_LIFE");
		IsContinue = isContinue;
		// A continue keeps endless mode as it was; a new start turns it off.
		if(isContinue == false) {
			IsEndlessMode = false;
		}
	}

	public int GetLifeCount() {
		return m_LifeCount;
	}

	public void SetLifeZero() {
		m_LifeCount = 0;
	}

	public bool IsGameOver() {
		return m_LifeCount <= 0;
	}

	/// <summary>
	/// ライフを1つ減らし、そのハートを消す
	/// </summary>
	public void DecreaseLife() {
		// At zero this does nothing, so the count never goes negative and no heart is removed.
		if(m_LifeCount <= 0) { return; }
		m_LifeCount--;
		// The view receives the count after the decrease; from 3 lives it gets 2.
		Singleton<ViewControllerManager>.Instance.LifeViewController.DecreaseLife(m_LifeCount);
	}

	/// <summary>
	/// ライフを1つ増やす. 最大ライフ+1(4つ目のハート)まで
	/// </summary>
	public void IncreaseLife() {
		// The cap is one above the maximum. With a maximum of 3, a call at 3 passes 3 to the view
		// and raises the count to 4, and later calls do nothing.
		if(m_LifeCount >= MasterData.GameDefines.GetByKey("KEY_MAX_LIFE") + 1) { return; }
		Singleton<ViewControllerManager>.Instance.LifeViewController.IncreaseLife(m_LifeCount);
		m_LifeCount++;
	}

	// =========================================================================
	// Pause
	// =========================================================================
	public void Pause() {
		m_IsPause = true;
		// A time scale of 0 stops every deltaTime-based timer, such as fades and animations, but
		// not realtimeSinceStartup.
		Time.timeScale = 0f;
	}

	public void Resume() {
		m_IsPause = false;
		Time.timeScale = 1f;
	}

	public bool IsPause() {
		return m_IsPause;
	}

	// =========================================================================
	// Back key: Update runs the newest callback
	// =========================================================================
	public void PushBackKeyCallback(Action callback) {
		m_BackKeyCallbacks.Push(callback);
	}

	public void PopBackKeyCallback() {
		// Popping an empty stack is ignored rather than throwing.
		if(m_BackKeyCallbacks.Count == 0) { return; }
		m_BackKeyCallbacks.Pop();
	}

	public void ClearBackKeyCallback() {
		m_BackKeyCallbacks.Clear();
	}

	// =========================================================================
	// Save data (JSON files under persistentDataPath)
	// =========================================================================
	public void Init() {
		m_UserData = Load<UserData>(USER_DATA_FILE_NAME);
		m_UserRecordData = Load<UserRecordData>(USER_RECORD_DATA_FILE_NAME);
	}

	public void SaveData() {
		SaveUserData();
		SaveUserRecordData();
	}

	public void SaveUserData() {
		Save(USER_DATA_FILE_NAME, m_UserData);
	}

	public void SaveUserRecordData() {
		Save(USER_RECORD_DATA_FILE_NAME, m_UserRecordData);
	}

	public UserData GetUserData() {
		return m_UserData;
	}

	public UserRecordData GetUserRecordData() {
		return m_UserRecordData;
	}

	private T Load<T>(string fileName) where T : new() {
		string path = Path.Combine(Application.persistentDataPath, fileName);
		// A missing file, as on the first run in a new save folder, yields a default object.
		if(File.Exists(path) == false) { return new T(); }
		return JsonUtility.FromJson<T>(File.ReadAllText(path));
	}

	private void Save(string fileName, object data) {
		// The whole file is overwritten with the object's JsonUtility output.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonUtility.ToJson(data));
	}

	// =========================================================================
	// One play
	// =========================================================================
	public void CreateGameRecordData() {
		m_GameRecordData = new GameRecordData();
	}

	public GameRecordData GetGameRecordData() {
		return m_GameRecordData;
	}

	/// <summary>
	/// 新規プレイ(コンティニュー、チュートリアル以外)の時計を始め、プレイ回数を数える
	/// </summary>
	public void GameStartTimer() {
		// Continues and tutorials keep the earlier start time and are not counted as new plays, so
		// elapsed time runs from the last new start.
		if(IsContinue == true || IsTutorial == true) { return; }
		m_GameStartTime = Time.realtimeSinceStartup;
		m_UserRecordData.TotalPlayCount++;
	}

	public float GetGameElapseTime() {
		// This is real seconds, unaffected by pause or fast forward; if no new play has started,
		// it counts from startup.
		return Time.realtimeSinceStartup - m_GameStartTime;
	}

	public int GetJewel() {
		return m_UserData.Jewel;
	}

	public int CalcGameStartByStageId(int stageId) {
		return MasterData.Stages.Get(stageId).start_jewel;
	}

	/// <summary>
	/// 1フレームで進むアニメーションの割合(秒間10フレーム)
	/// </summary>
	public float GetAnimationFrameRate() {
		// At 30 frames a second, deltaTime is about 0.033, which gives about 0.33. It is 0 while
		// paused because deltaTime is scaled.
		return Time.deltaTime * 10f;
	}

	public bool IsBigFont() {
		return Application.systemLanguage == SystemLanguage.Japanese;
	}

	// =========================================================================
	// Screenshot and sharing
	// =========================================================================
	public void CreateScreenShotFileName() {
		// The name comes from the current Unix timestamp, so two calls within the same second give
		// the same name.
		m_ScreenShotFileName = "screenshot_" + TimeUtil.GetNowUnixTimeStamp() + ".png";
	}

	public string GetScreenShotFileName() {
		return m_ScreenShotFileName;
	}

	public string GetScreenShotFileNameForNewRecord() {
		return SCREEN_SHOT_FILE_NAME_FOR_NEW_RECORD;
	}

	public string GetS3KeyName() {
		// For example, "result/screenshot_<timestamp>.png". Before CreateScreenShotFileName has
		// run, the name part is empty.
		return "result/" + m_ScreenShotFileName;
	}

	public string GetImageUrl() {
		// The public image address is the base address followed by the same key the screenshot is
		// stored under.
		return m_ImageBaseUrl + GetS3KeyName();
	}

	public string GetAppLink() {
		return m_AppLink;
	}

	public string GetIntentPublicUrlForResult() {
		return m_IntentPublicUrlForResult;
	}
}
