/*
 * Drives the whole game scene through Play. Each test constructs a Play, which loads a fresh scene
 * on a save folder and runs one frame. The test then acts through the game's own button handlers
 * and singletons, advancing frames with Play.Until or Play.Frames until a private m_State or a
 * visible object reaches the expected step. What the screen shows is read by walking child
 * objects, which UnityPlayer names after the serialized field holding them; array elements are
 * named field_index. Scenes and SDK statics are shared, so the tests depend on Play's
 * assembly-wide setting that turns off parallel runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One happy path per job, driven as GameMain and the player drive the game.
/// </summary>
public class JobTests
{
	/// <summary>
	/// These are properties, not cached fields, so each use reads Singleton&lt;T&gt;.Instance again
	/// after whichever Play loaded the current scene.
	/// </summary>
	static GameSystem Game { get { return Singleton<GameSystem>.Instance; } }
	static ViewControllerManager Views { get { return Singleton<ViewControllerManager>.Instance; } }
	static StageManager Stage { get { return Singleton<StageManager>.Instance; } }

	// The scene object under root at that path of child names (the player names a child after its field).
	static Transform Child(Component root, params string[] path)
	{
		// Walks one level per name and takes the first direct child with that name. For example,
		// Child(result, "m_ScoreObject", "m_Value") finds m_ScoreObject under result, then m_Value
		// under it. A missing name fails with the parent's name in the message, not a null
		// reference later.
		Transform t = root.transform;
		foreach (string name in path)
		{
			Transform next = null;
			for (int i = 0; i < t.childCount && next == null; i++)
			{
				if (t.GetChild(i).name == name) { next = t.GetChild(i); }
			}
			Assert.True(next != null, "no child " + name + " under " + t.name);
			t = next;
		}
		return t;
	}

	// The text the screen shows at that path.
	static string Shown(Component root, params string[] path)
	{
		// Takes the first Text at or below the object the path ends on, so a path may stop at a
		// wrapper object whose label sits in a child.
		return Child(root, path).GetComponentInChildren<Text>().text;
	}

	static void WaitTitle()
	{
		// Until fails the test if TopView's m_State is not reached within its 600-frame default.
		Play.Until(() => Play.State(Play.Get<TopView>()) == "AVAILABLE_GAME_START");
	}

	static void WaitPlay()
	{
		Play.Until(() => Play.State(Play.Get<GameView>()) == "GAME_PLAY_LOOP");
	}

	// From the result's home button to the title again, declining the tutorial offer.
	static void GoHome()
	{
		// OnClickNo is called without checking that the offer dialog is active, so this helper
		// fits only games where the tutorial offer appears; RuleTests.GoHome checks first.
		Play.Get<ResultViewController>().OnClickHomeButton();
		Play.Get<MessageDialogViewController>().OnClickNo();
		WaitTitle();
	}

	// 1 Title screen
	[Fact]
	public void TitleShowsRankAndStartsStageOne()
	{
		new Play();
		Social.ReportScore(700, "high_score", ok => { }); // the board already holds this player's score
		WaitTitle();
		Assert.Equal("1", Shown(Play.Get<TopRankViewController>(), "m_RankText"));

		Play.Get<TopButtonViewController>().OnClickStart();
		// Play has marked the tutorial finished, so start leads to stage 1, and its opening
		// message dialog ends the wait.
		Play.Until(() => Play.Get<MessageDialogViewController>().gameObject.activeSelf);
		Assert.True(Play.Get<TopView>().IsFinish());
		Assert.Equal(1, Stage.GetStageNum());
		Assert.False(Game.IsTutorial);
	}

	// 2 Game session: paid items, play, focus loss pauses, quit from the pause menu
	[Fact]
	public void SessionBuysItemsPausesOnFocusLossAndQuitsToResult()
	{
		new Play();
		// From the fourth play on the items are paid for.
		Game.GetUserRecordData().TotalPlayCount = 3;
		Game.GetUserData().Jewel = 2;
		WaitTitle();
		Play.Get<TopButtonViewController>().OnClickStart();
		var buy = Play.Get<ItemBuyDialog>();
		Play.Until(() => buy.IsShow());
		buy.OnClickItem(101);
		// Ladder (1) and banana (3) would cost more than the 2 jewels: banana is refused.
		buy.OnClickItem(104);
		buy.OnClickOk();
		WaitPlay();
		// 2 jewels minus 1 for the ladder leaves 1; the refused banana costs nothing.
		Assert.Equal(1, Game.GetJewel());

		// OnApplicationFocus(false) reaches every running behaviour at once with no frame run, so
		// the pause dialog and the paused flag must be set inside this call.
		UnityPlayer.Focus(false);
		var pause = Play.Get<PauseDialog>();
		Assert.True(pause.gameObject.activeSelf);
		Assert.True(Game.IsPause());
		pause.OnClickQuit();
		Play.Until(() => Play.Get<ResultViewController>().IsShow());
		Assert.True(Game.IsGameOver());
	}

	// 3 Tutorial
	[Fact]
	public void TutorialPlayedThroughLeadsIntoStageOne()
	{
		// With tutorialFinished false the save's tutorial flag stays unset, so start leads to
		// tutorial stage 9001.
		var play = new Play(tutorialFinished: false);
		WaitTitle();
		Play.Get<TopButtonViewController>().OnClickStart();
		var message = Play.Get<MessageDialogViewController>();
		Play.Until(() => message.gameObject.activeSelf);
		Assert.Equal(9001, Stage.GetStageNum());
		Assert.Equal(MasterData.TextResources.GetByKey("TUTORIAL_START_MESSAGE"), Shown(message, "m_MessageText"));
		message.OnClickOk();

		for (int i = 0; i < 3; i++) { Stage.AddDeadNpcCount(); }
		Stage.SetNextStage();
		Play.Until(() => message.gameObject.activeSelf);
		Assert.Equal(2, Game.GetLifeCount());
		message.OnClickOk();

		Play.Until(() => Stage.GetStageNum() == 1 && Play.State(Play.Get<GameView>()) == "BUY_GIMIC_LOOP");
		Assert.False(Game.IsTutorial);
		// The save file itself is read, so both the finished flag and stage 1's start_jewel must
		// already be written to disk, not only held in memory.
		var saved = JsonUtility.FromJson<UserData>(File.ReadAllText(Path.Combine(play.SaveFolder, "UserData.json")));
		Assert.True(saved.IsFinisehdTutorial);
		Assert.Equal(MasterData.Stages.Get(1).start_jewel, saved.Jewel);
	}

	// 4 Result
	[Fact]
	public void ResultCountsRanksCapturesAndGoesHome()
	{
		var play = new Play();
		play.StartGame();
		// Three lost lives end the game (test 7 shows three hearts); continuing once makes the
		// continue count 1.
		for (int i = 0; i < 3; i++) { Game.DecreaseLife(); }
		Play.Until(() => Play.Get<ContinueDialog>().IsShow());
		Play.Get<ContinueDialog>().OnClickYes();
		WaitPlay();
		// 3001 is expected to show as 3000, because the one continue is taken off the score, as
		// RuleTests.LeaderboardScoreWithinStageCap also expects.
		Views.ScoreViewController.UpdateScore(3001);
		Play.QuitToResult();

		var result = Play.Get<ResultViewController>();
		Assert.Equal("1", Shown(result, "m_ContinueObject", "m_Value"));
		Assert.Equal("3000", Shown(result, "m_ScoreObject", "m_Value"));
		Assert.Equal("1", Shown(result, "m_StageObject", "m_Value"));
		// The sprite is identified by its placeholder name: element 2 of the serialized
		// m_RankSprites array.
		Assert.Equal("m_RankSprites_2", Child(result, "m_RankObject", "m_RankImage").GetComponent<Image>().sprite.name);
		Assert.Equal(MasterData.TextResources.GetByKey("RESULT_ICON_MESSAGE_2"), Shown(result, "m_IconText"));
		Assert.True(File.Exists(Path.Combine(play.SaveFolder, Game.GetScreenShotFileName())));

		GoHome();
		Assert.False(result.IsShow());
	}

	// 5 Score roll-up
	[Fact]
	public void ScoreRollsUpRecordsBestAndReachesLeaderboard()
	{
		new Play().StartGame();
		Views.ScoreViewController.UpdateScore(2500);
		// The displayed score rolls toward the target over several frames as eight zero-padded
		// digits.
		Play.Until(() => Shown(Views.ScoreViewController, "m_ScoreText") == "00002500");
		Assert.Equal(2500, Game.GetUserRecordData().MaxScore);

		Play.QuitToResult();
		IScore[] board = null;
		// board is read straight after, so the callback must run before LoadScores returns;
		// otherwise board is null and Single throws.
		Social.LoadScores("high_score", scores => board = scores);
		Assert.Equal(2500, board.Single(s => s.userID == Social.localUser.id).value);
	}

	// 6 Combo
	[Fact]
	public void ThreeTapsInTheWindowRecordACombo()
	{
		new Play().StartGame();
		for (int i = 0; i < 3; i++)
		{
			Views.ComboViewController.StartAnimation(new Vector3(100f + i * 20f, 200f, 0f));
			Play.Frames(5);
		}
		// 70 more frames outlast the combo window (RuleTests.ComboWindow puts a 55-frame gap
		// inside it and a 65-frame gap outside), so one combo of 3 is recorded.
		Play.Frames(70);
		Assert.Equal(1, Game.GetUserRecordData().TotalComboPlayCount);
		Assert.Equal(3, Game.GetUserRecordData().MaxCombo);
	}

	// 7 Lives
	[Fact]
	public void LosingEveryLifeEmptiesHeartsAndOffersContinue()
	{
		new Play().StartGame();
		var life = Views.LifeViewController;
		Game.DecreaseLife();
		// Hearts are children m_LifeObjects_0 to _2. The first loss is expected to empty _2 and
		// leave _1 full.
		Assert.False(Child(life, "m_LifeObjects_2").GetComponent<LifeObject>().IsActive());
		Assert.True(Child(life, "m_LifeObjects_1").GetComponent<LifeObject>().IsActive());

		Game.DecreaseLife();
		Game.DecreaseLife();
		Assert.True(Game.IsGameOver());
		Assert.False(Child(life, "m_LifeObjects_0").GetComponent<LifeObject>().IsActive());
		var dialog = Play.Get<ContinueDialog>();
		Play.Until(() => dialog.IsShow());
		Assert.Equal(MasterData.TextResources.GetByKey("CONTINUE_DIALOG_MESSAGE"), Shown(dialog, "m_MessageText"));
	}

	// 8 Stages
	[Fact]
	public void WavesProgressAndTheNextStageIsStageTwo()
	{
		new Play().StartGame();
		var map = Views.MapViewController;
		var wave = Views.StageWaveViewController;
		Assert.Equal("Map 1", Shown(map, "m_MapText"));
		Assert.Equal("WAVE 1/2", Shown(wave, "m_WaveText"));
		// The fourth order step passes wave 1's last order into wave 2 of 2, with no frame run in
		// between.
		for (int i = 0; i < 4; i++) { Stage.SetNextOrder(); }
		Assert.Equal("WAVE 2/2", Shown(wave, "m_WaveText"));

		// The view leaves GAME_PLAY_LOOP and returns to it on stage 2, whose map number comes from
		// master data.
		Play.ClearStage();
		Play.Until(() => Stage.GetStageNum() == 2 && Play.State(Play.Get<GameView>()) == "GAME_PLAY_LOOP");
		Assert.Equal("Map " + MasterData.Stages.Get(2).map_id, Shown(map, "m_MapText"));
		Assert.Equal("WAVE 1/2", Shown(wave, "m_WaveText"));
		Assert.Equal(2, Game.GetUserRecordData().MaxStage);
	}

	// 9 Play statistics
	[Fact]
	public void UsedGimmicksAreCountedOnTheResult()
	{
		new Play().StartGame();
		GameRecordData record = Game.GetGameRecordData();
		// Gimmick 101 is used twice and 104 once. Result rows 0, 1 and 2 are expected to show 2, 0
		// and 1, so row 1 belongs to a gimmick not used here.
		record.AddUseGimicCount(1, 101);
		record.AddUseGimicCount(1, 101);
		record.AddUseGimicCount(1, 104);
		Play.QuitToResult();

		var result = Play.Get<ResultViewController>();
		Assert.Equal("2", Shown(result, "m_ResultUsedGimicObjects_0"));
		Assert.Equal("0", Shown(result, "m_ResultUsedGimicObjects_1"));
		Assert.Equal("1", Shown(result, "m_ResultUsedGimicObjects_2"));
	}

	// 10 Sound
	[Fact]
	public void BgmFollowsTheScreenAndButtonsPlayTheirSound()
	{
		var play = new Play();
		var sound = Singleton<SoundManager>.Instance;
		AudioSource bgm = Child(sound, "m_BGMAudioSource").GetComponent<AudioSource>();
		AudioSource se = Child(sound, "m_SEAudioSource").GetComponent<AudioSource>();
		WaitTitle();
		// Clips are placeholders named m_BGMList_index, so the name tells which element of the
		// list is playing, with BGMLIST's value as the index.
		Assert.Equal("m_BGMList_" + (int)BGMLIST.TOP, bgm.clip.name);
		Assert.True(bgm.isPlaying);

		play.StartGame();
		Assert.Equal(0.5f, se.volume); // the start button's click sound set the SE source to its volume
		// The game BGM is awaited, while the result BGM is checked at once because QuitToResult
		// has already waited for FINISH.
		Play.Until(() => bgm.clip.name == "m_BGMList_" + (int)BGMLIST.GAME_1_1);
		Play.QuitToResult();
		Assert.Equal("m_BGMList_" + (int)BGMLIST.RESULT, bgm.clip.name);
		Assert.True(bgm.isPlaying);
	}

	// 11 Admob
	[Fact]
	public void InterstitialIsShownOnTheSecondPlaysHome()
	{
		var play = new Play();
		play.StartGame();
		Play.QuitToResult();
		GoHome();
		var admob = Singleton<AdmobManager>.Instance;
		Assert.True(admob.IsReadyInterstitial());

		play.StartGame();
		Play.QuitToResult();
		var result = Play.Get<ResultViewController>();
		Assert.Equal(2, Game.GetUserRecordData().TotalPlayCount);
		result.OnClickHomeButton();
		UnityEngine.Random.InitState(1); // Admob first (the 5% Tapjoy-first branch not drawn)
		Play.Get<MessageDialogViewController>().OnClickNo();
		WaitTitle();
		// Showing the interstitial uses it up, so none is ready afterwards.
		Assert.False(admob.IsReadyInterstitial());
	}

	// 12 Tapjoy
	[Fact]
	public void TapjoyConnectsAndRequestsTheNoticeOnTheTitle()
	{
		// The SDK's statics outlive a scene: start from a disconnected SDK so that the connect is this scene's.
		typeof(Tapjoy).GetProperty("IsConnected").SetValue(null, false);
		var requested = new List<string>();
		TJPlacement.OnRequestSuccessHandler onRequest = p => requested.Add(p.GetName());
		// The handler is subscribed before the scene loads, so requests made while reaching the
		// title are caught. It is removed in finally so the static event keeps nothing from this
		// test, even if the wait fails.
		TJPlacement.OnRequestSuccess += onRequest;
		try
		{
			new Play();
			WaitTitle();
		}
		finally
		{
			TJPlacement.OnRequestSuccess -= onRequest;
		}
		Assert.True(Tapjoy.IsConnected);
		Assert.Contains("AppLaunch", requested);
	}

	// 13 Analytics
	[Fact]
	public void AnalyticsTrackerIsSetUpForTheSession()
	{
		new Play();
		GoogleAnalyticsV4 tracker = GoogleAnalyticsV4.instance;
		// The static instance must be the very component under the analytics manager.
		Assert.Same(Singleton<GoogleAnalyticsManager>.Instance.GetComponentInChildren<GoogleAnalyticsV4>(), tracker);
		Assert.Equal("hsg", tracker.productName);
		Assert.Equal("com.example.games.hsg", tracker.bundleIdentifier);
		Assert.False(string.IsNullOrEmpty(tracker.androidTrackingCode));
	}

	// 14 Item dialog
	[Fact]
	public void PickedUpItemsAreOfferedAndGranted()
	{
		new Play().StartGame();
		var dialog = Play.Get<ShowAdDialogViewController>();
		Views.GimicGetEffectViewController.StartAnimation(101, false);
		Play.Until(() => dialog.IsShow());
		Assert.Equal(MasterData.TextResources.GetByKey("GIMIC_NAME_ID_101"), Shown(dialog, "m_ItemNameText"));
		dialog.OnClickButtonYes();
		Assert.False(dialog.IsShow());

		// A life is lost first so the rare heart (302) has one to give back: 3, down to 2, back to
		// 3.
		Game.DecreaseLife();
		Views.GimicGetEffectViewController.StartAnimation(302, true);
		Play.Until(() => dialog.IsShow());
		dialog.OnClickButtonYes();
		Assert.False(dialog.IsShow());
		Assert.Equal(1, Game.GetUserRecordData().TotalCountGetRareGimic);
		Assert.Equal(3, Game.GetLifeCount());
	}

	// 15 Touch
	[Fact]
	public void PointerDownAndUpGiveTapOrSlide()
	{
		new Play();
		var touch = Play.Get<TouchManager>();
		var got = new List<TouchManager.STATE>();
		touch.PushCallback(state => got.Add(state));
		// The moves are (5, 10), (10, 300) and (−300, 20), expected to give tap, slide up and
		// slide left in that order.
		Swipe(touch, 100f, 100f, 105f, 110f);
		Swipe(touch, 100f, 100f, 110f, 400f);
		Swipe(touch, 400f, 100f, 100f, 120f);
		Assert.Equal(new[] { TouchManager.STATE.TAP, TouchManager.STATE.SLIDE_UP, TouchManager.STATE.SLIDE_LEFT }, got);
		// A popped or cleared listener hears no more touches.
		touch.PopCallback();
		Swipe(touch, 100f, 100f, 105f, 110f);
		Assert.Equal(3, got.Count);
		touch.PushCallback(state => got.Add(state));
		// ClearCallback removes the callback just pushed as well, so the count stays 3.
		touch.ClearCallback();
		Swipe(touch, 100f, 100f, 105f, 110f);
		Assert.Equal(3, got.Count);
	}

	/// <summary>
	/// Pointer down and then up, with no frame run between them.
	/// </summary>
	static void Swipe(TouchManager touch, float x0, float y0, float x1, float y1)
	{
		touch.OnPointerDown(new PointerEventData { position = new Vector2(x0, y0) });
		touch.OnPointerUp(new PointerEventData { position = new Vector2(x1, y1) });
	}

	// 16 Canvas coordinates
	[Fact]
	public void ScreenPointsConvertToCanvasAndWorld()
	{
		new Play();
		var canvas = Play.Get<CanvasManager>();
		Vector3 screenPoint = new Vector3(740f, 1160f, 0f);
		// The stub canvas sits at the screen's centre, and its scaler's reference resolution is
		// the screen size, so canvas units are pixels.
		Assert.Equal(new Vector2(200f, 200f), canvas.GetConvertTouchPosition(screenPoint));
		Assert.Equal(screenPoint, canvas.GetTouchPosition(screenPoint));
	}

	// 17 Save and load
	[Fact]
	public void ASecondStartReadsBackTheSavedData()
	{
		var first = new Play();
		// The 9 jewels set before the first game are expected back unchanged after the reload.
		Game.GetUserData().Jewel = 9;
		first.StartGame();
		Views.ScoreViewController.UpdateScore(1500);
		Play.Until(() => Game.GetUserRecordData().MaxScore == 1500);
		Play.QuitToResult();
		GoHome();

		// A second Play on the same folder reloads the scene, which must read back the saved play
		// count, jewels and high score.
		new Play(first.SaveFolder);
		WaitTitle();
		Assert.Equal(9, Game.GetJewel());
		Assert.Equal(1, Game.GetUserRecordData().TotalPlayCount);
		Assert.Equal("9", Shown(Play.Get<TopJewelViewController>(), "m_JewelText"));
		Assert.Equal("1500", Shown(Play.Get<TopHighScoreViewController>(), "m_HighScoreText"));
	}
}
