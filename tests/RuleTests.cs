using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on, each driven through the game's own
/// classes as GameMain and the player drive them.
/// </summary>
public class RuleTests
{
	static GameSystem Sys { get { return Singleton<GameSystem>.Instance; } }
	static StageManager Stage { get { return Singleton<StageManager>.Instance; } }

	// ---------------------------------------------------------------- stages

	[Theory]
	[InlineData(5, false, "6")]     // one before the last normal stage: plain next stage
	[InlineData(6, true, "7")]      // reaching the last normal stage switches endless mode on
	[InlineData(16, true, "6,7")]   // later stages come from [6, Count)
	public void EndlessModeStageChoice(int clears, bool endless, string stages)
	{
		var play = new Play();
		play.StartGame();
		var seen = new SortedSet<int>();
		for (int i = 1; i <= clears; i++)
		{
			NextStage();
			if (i == clears || i >= MasterData.Stages.Count() - 1)
			{
				seen.Add(Stage.GetStageNum());
			}
		}
		Assert.Equal(stages, string.Join(",", seen));
		Assert.Equal(endless, Sys.IsEndlessMode);
		Assert.Equal(clears + 1, Stage.GetCurrentTotalStageNum());

		// A fresh start leaves endless mode and begins at stage 1 again.
		Play.QuitToResult();
		GoHome(false);
		play.StartGame();
		Assert.False(Sys.IsEndlessMode);
		Assert.Equal(1, Stage.GetStageNum());
	}

	[Theory]
	[InlineData(0, 1, 111, "WAVE 1/2", 6)]   // the first order of the first wave
	[InlineData(0, 3, 113, "WAVE 1/2", 6)]   // the last order stays in the wave
	[InlineData(0, 4, 121, "WAVE 2/2", 6)]   // past the last order: next wave, order 1
	[InlineData(1, 7, 224, "WAVE 2/2", 7)]   // stage 2: its second wave has four orders
	public void WaveOrderProgressionAndNpcCounts(int clears, int deaths, int detailId, string waveText, int npcs)
	{
		var play = new Play();
		play.StartGame();
		for (int i = 0; i < clears; i++)
		{
			NextStage();
		}
		for (int i = 0; i < deaths; i++)
		{
			Stage.AddDeadNpcCount();
			Stage.SetNextOrder();
		}
		Play.Frames(1);
		Assert.Equal(detailId, Stage.GetStageWaveDetail().id);
		Assert.Contains(waveText, Texts(Play.Get<StageWaveViewController>()));
		Assert.Equal(npcs, Stage.GetMaxNpcCount());
		Assert.Equal(npcs - deaths, Stage.GetLeftNpcCount());
	}

	[Theory]
	[InlineData(true, 1, false)]    // goal reached with an NPC still out: the stage goes on
	[InlineData(false, 0, false)]   // every NPC beaten but the goal not reached
	[InlineData(true, 0, true)]
	public void StageEndsOnlyWithGoalAndAllNpcs(bool goal, int left, bool advances)
	{
		var play = new Play();
		play.StartGame();
		while (Stage.GetLeftNpcCount() > left)
		{
			Stage.AddDeadNpcCount();
		}
		if (goal)
		{
			Stage.SetNextStage();
		}
		Play.Frames(60);
		Assert.Equal(advances ? 2 : 1, Stage.GetStageNum());
	}

	// ---------------------------------------------------------------- score and result

	[Fact]
	public void ScoreRollLandingExactlyOnTheTargetRecordsIt()
	{
		new Play().StartGame();
		UnityEngine.Random.InitState(35); // the first roll of 0..99 is 1: exactly the target
		Play.Get<ScoreViewController>().UpdateScore(1);
		Play.Frames(2);
		Assert.Equal(1, Sys.GetUserRecordData().MaxScore);
	}

	[Theory]
	[InlineData(0, 0, 1, 0, true)]     // exactly the cap of one stage
	[InlineData(0, 0, 1, 1, false)]    // one over the cap
	[InlineData(1, 0, 2, 0, true)]     // a cleared stage raises the cap
	[InlineData(1, 0, 2, 1, false)]
	[InlineData(0, 1, 1, 1, true)]     // a continue is taken off before the cap check
	[InlineData(1, 1, 1, 2, false)]    // a continue clears the cleared-stage count
	[InlineData(0, 100, 1, 99, true)]  // at most 99 continues are taken off
	public void LeaderboardScoreWithinStageCap(int clears, int continues, int caps, int over, bool sent)
	{
		var play = new Play();
		play.StartGame();
		for (int i = 0; i < clears; i++)
		{
			NextStage();
		}
		for (int i = 0; i < continues; i++)
		{
			Continue();
		}
		int score = caps * MasterData.GameDefines.GetByKey("KEY_MAX_STAGE_SCORE") + over;
		Play.Get<ScoreViewController>().UpdateScore(score);
		Play.QuitToResult();
		// The stage change posted the score of that moment: 0.
		long expected = sent ? score - Math.Min(continues, 99) : (clears > 0 ? 0 : -1);
		Assert.Equal(expected, BoardScore());
		// The result's score row takes off the same capped count.
		Assert.Contains((score - Math.Min(continues, 99)).ToString(), Texts(Play.Get<ResultViewController>()));
	}

	[Theory]
	[InlineData("KEY_RESULT_RANK_2_SCORE_MIN", -1, 1, 1)]
	[InlineData("KEY_RESULT_RANK_2_SCORE_MIN", 0, 2, 2)]
	[InlineData("KEY_RESULT_RANK_3_SCORE_MIN", -1, 2, 2)]
	[InlineData("KEY_RESULT_RANK_3_SCORE_MIN", 0, 3, 2)]
	[InlineData("KEY_RESULT_RANK_4_SCORE_MIN", -1, 3, 2)]
	[InlineData("KEY_RESULT_RANK_4_SCORE_MIN", 0, 4, 3)]
	[InlineData("KEY_RESULT_RANK_5_SCORE_MIN", -1, 4, 3)]
	[InlineData("KEY_RESULT_RANK_5_SCORE_MIN", 0, 5, 3)]
	[InlineData("KEY_RESULT_RANK_6_SCORE_MIN", -1, 5, 3)]
	[InlineData("KEY_RESULT_RANK_6_SCORE_MIN", 0, 6, 4)]
	public void ResultRankThresholdsAndRankIcon(string key, int offset, int rank, int icon)
	{
		var play = new Play();
		play.StartGame();
		int score = MasterData.GameDefines.GetByKey(key) + offset;
		Play.Get<ScoreViewController>().UpdateScore(score);
		Play.QuitToResult();
		Assert.Equal(rank, Play.Get<ResultRankObject>().GetRank());
		Assert.Equal(icon, ShownIcon());
	}

	/// <summary>
	/// A score of 0 gives rank icon 1; an award reached adds its icon as a second candidate, and
	/// the seed is chosen so that the second candidate is the one picked.
	/// </summary>
	[Theory]
	[InlineData("use", 101, 99, 1)]
	[InlineData("use", 101, 100, 5)]
	[InlineData("use", 102, 30, 6)]
	[InlineData("use", 103, 25, 7)]
	[InlineData("use", 104, 24, 1)]
	[InlineData("use", 104, 25, 8)]
	[InlineData("beat", 2, 80, 9)]
	[InlineData("beat", 7, 14, 1)]
	[InlineData("beat", 7, 15, 13)]
	[InlineData("item", 5, 5, 14)]     // five item carriers deployed, all five beaten
	[InlineData("item", 5, 4, 1)]      // one got away
	[InlineData("vehicle", 2, 15, 16)]
	[InlineData("dead", 4, 50, 17)]
	public void ResultAwardIcons(string kind, int id, int count, int icon)
	{
		var play = new Play();
		play.StartGame();
		GameRecordData record = Sys.GetGameRecordData();
		for (int i = 0; i < count; i++)
		{
			switch (kind)
			{
			case "use": record.AddUseGimicCount(1, id); break;
			case "beat": record.AddDeadNpcCountByBeat(id); break;
			case "vehicle": record.AddDestroyNpcVehicleCount(id); break;
			case "dead": record.AddDeadNpcCount(id); break;
			case "item": record.AddDeadNpcCount(1001); break;
			}
		}
		for (int i = 0; kind == "item" && i < id; i++)
		{
			record.AddDeployItemNpc();
		}
		// The next random number drawn is the icon's: make it pick the second of two candidates.
		int seed = 1;
		while (true)
		{
			UnityEngine.Random.InitState(seed);
			if (UnityEngine.Random.Range(0, 2) == 1) { break; }
			seed++;
		}
		UnityEngine.Random.InitState(seed);
		Play.QuitToResult();
		Assert.Equal(icon, ShownIcon());
	}

	[Theory]
	[InlineData(null, true, 3, false, true)]     // never reviewed, rank 2, third play
	[InlineData(null, true, 2, false, false)]    // too few plays
	[InlineData(null, false, 3, false, false)]   // rank 1
	[InlineData(60, true, 3, false, false)]      // reviewed less than a month ago
	[InlineData(-1, true, 3, false, true)]       // reviewed just over a month ago
	[InlineData(null, true, 10, true, true)]     // after "later": every 7 plays from the third
	[InlineData(null, true, 11, true, false)]
	public void ReviewPromptTiming(int? minutesUnderMonth, bool rankAboveOne, int plays, bool later, bool shown)
	{
		var play = new Play();
		Sys.GetUserData().ReviewedTime = minutesUnderMonth == null ? 0 : DateTime.Now.AddMonths(-1).AddMinutes(minutesUnderMonth.Value).Ticks;
		Sys.GetUserData().IsLaterReview = later;
		Sys.GetUserRecordData().TotalPlayCount = plays - 1;
		play.StartGame();
		Play.Get<ScoreViewController>().UpdateScore(MasterData.GameDefines.GetByKey("KEY_RESULT_RANK_2_SCORE_MIN") - (rankAboveOne ? 0 : 1));
		Play.QuitToResult();
		Assert.Equal(plays, Sys.GetUserRecordData().TotalPlayCount);
		Assert.Equal(shown, Play.Get<ReviewDialogViewController>().gameObject.activeSelf);
	}

	[Fact]
	public void ResultHeartsHavePoppedBeforeTheScreenshot()
	{
		new Play().StartGame();
		for (int i = 0; i < 6; i++) { Sys.GetGameRecordData().AddAllySpawnCount(); }
		Play.Get<GimicSelectViewController>().OnClickMenu();
		Play.Get<PauseDialog>().OnClickQuit();
		Play.Until(() => Sys.GetScreenShotFileName() != null);
		Assert.All(UnityEngine.Object.FindObjectsOfType<ResultHeartObject>(), heart => Assert.True(heart.IsFinished()));
	}

	// ---------------------------------------------------------------- home: tutorial offer, interstitials

	[Theory]
	[InlineData(0, 1, true, true)]    // first play, MaxStage 1: offered, accepted
	[InlineData(2, 1, true, false)]   // third play: still offered, declined
	[InlineData(3, 1, false, false)]  // fourth play: not offered
	[InlineData(0, 2, false, false)]  // MaxStage past 1: not offered
	public void TutorialOfferOnHome(int priorPlays, int maxStage, bool offered, bool accept)
	{
		var play = new Play();
		Sys.GetUserRecordData().TotalPlayCount = priorPlays;
		Sys.GetUserRecordData().MaxStage = maxStage;
		play.StartGame();
		Play.QuitToResult();
		Play.Get<ResultViewController>().OnClickHomeButton();
		var dialog = Play.Get<MessageDialogViewController>();
		Assert.Equal(offered, dialog.gameObject.activeSelf);
		if (!accept)
		{
			if (offered) { dialog.OnClickNo(); }
			Play.Until(() => Play.State(Play.Get<TopView>()) == "AVAILABLE_GAME_START");
			Assert.False(Sys.IsTutorial);
			return;
		}
		// Yes: GameMain leaves the result for the game, which plays the tutorial stage.
		dialog.OnClickYes();
		Play.Until(() => Play.State(Play.Get<GameView>()) == "GAME_PLAY_LOOP");
		Assert.False(Play.Get<ResultViewController>().IsShow());
		Assert.True(Sys.IsTutorial);
		Assert.Equal(9001, Stage.GetStageNum());
		Assert.True(Singleton<TutorialManager>.Instance.IsHelpTutorial);
		// Skipping it ends the game view, and GameMain follows it back to the title.
		Play.Get<GimicSelectViewController>().OnClickTutorialSkip();
		Play.Until(() => Play.State(Play.Get<TopView>()) == "AVAILABLE_GAME_START");
	}

	[Theory]
	[InlineData(3, false)]   // (play 2 is JobTests' InterstitialIsShownOnTheSecondPlaysHome)
	[InlineData(4, false)]
	[InlineData(5, true)]
	public void InterstitialEveryThirdPlay(int plays, bool ad)
	{
		var play = new Play();
		Sys.GetUserRecordData().TotalPlayCount = plays - 2;
		play.StartGame();
		Play.QuitToResult();
		GoHome(false);
		play.StartGame();
		Play.QuitToResult();
		Assert.Equal(plays, Sys.GetUserRecordData().TotalPlayCount);
		UnityEngine.Random.InitState(1); // Admob first (the 5% Tapjoy-first branch not drawn)
		GoHome(false);
		// A shown interstitial is used up; otherwise one is preloaded.
		Assert.Equal(!ad, Singleton<AdmobManager>.Instance.IsReadyInterstitial());
	}

	// ---------------------------------------------------------------- network errors

	[Theory]
	[InlineData(false, true, false, false)]  // offline: network error, no upload, no share
	[InlineData(true, false, true, false)]   // upload fails: the link is shared without an image
	[InlineData(true, true, true, true)]
	public void FacebookShareUploadBranches(bool online, bool serverUp, bool shared, bool photo)
	{
		var play = new Play();
		play.StartGame();
		Play.QuitToResult();
		if (!serverUp)
		{
			typeof(S3Manager).GetField("m_ServiceUrl", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(Singleton<S3Manager>.Instance, "http://127.0.0.1:" + ClosedPort() + "/");
		}
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		string[] log = Capture(() =>
		{
			Play.Get<ResultViewController>().OnClickFBButton();
			for (int i = 0; i < 3000 && (Singleton<LoadingManager>.Instance.IsShow() || i < 10); i++)
			{
				Thread.Sleep(5);
				Play.Frames(1);
			}
		});
		Assert.False(Singleton<LoadingManager>.Instance.IsShow());
		string share = log.FirstOrDefault(l => l.StartsWith("Facebook: share link"));
		Assert.Equal(shared, share != null);
		Assert.Equal(online, log.Any(l => l.StartsWith("S3Manager:")));
		Assert.Equal(!online, Play.Get<MessageDialogViewController>().gameObject.activeSelf);
		if (!online)
		{
			Assert.Contains(MasterData.TextResources.GetByKey("NETWORK_ERROR_MESSAGE"), Texts(Play.Get<MessageDialogViewController>()));
		}
		if (shared)
		{
			Assert.EndsWith(photo ? "photo=" + Sys.GetImageUrl() : "photo=", share);
			string stored = Path.Combine(Play.S3Folder, "hsg-screenshots", Sys.GetS3KeyName());
			Assert.Equal(photo, log.Contains("S3Manager: uploaded " + Sys.GetS3KeyName()) && File.Exists(stored));
		}
	}

	[Theory]
	[InlineData(301, false)]   // rare item, offline: network error, nothing granted
	[InlineData(302, false)]   // heart, offline
	[InlineData(302, true)]    // heart by video: one more life
	public void RareItemRewardVideo(int gimicId, bool online)
	{
		var play = new Play();
		play.StartGame();
		int lives = Sys.GetLifeCount();
		int rare = Sys.GetUserRecordData().TotalCountGetRareGimic;
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Play.Get<GimicGetEffectViewController>().StartAnimation(gimicId, true);
		var dialog = Play.Get<ShowAdDialogViewController>();
		Play.Until(() => dialog.IsShow());
		dialog.OnClickButtonYes();
		Play.Frames(2);
		var message = Play.Get<MessageDialogViewController>();
		Assert.Equal(!online, message.gameObject.activeSelf && Texts(message).Contains(MasterData.TextResources.GetByKey("NETWORK_ERROR_MESSAGE")));
		Assert.Equal(rare + (online ? 1 : 0), Sys.GetUserRecordData().TotalCountGetRareGimic);
		Assert.Equal(lives + (online && gimicId == 302 ? 1 : 0), Sys.GetLifeCount());
	}

	// ---------------------------------------------------------------- combo

	[Theory]
	[InlineData(1, 0, 0, 0)]    // a single tap is not a combo
	[InlineData(2, 55, 1, 2)]   // second tap inside the window
	[InlineData(2, 65, 0, 0)]   // second tap after the window: two single taps
	[InlineData(3, 40, 1, 3)]   // each tap restarts the window: 80 frames from first to last
	public void ComboWindow(int taps, int gapFrames, int comboPlays, int maxCombo)
	{
		var play = new Play();
		play.StartGame();
		var combo = Play.Get<ComboViewController>();
		for (int i = 0; i < taps; i++)
		{
			if (i > 0) { Play.Frames(gapFrames); }
			combo.StartAnimation(Vector3.zero);
		}
		Play.Frames(90);
		Assert.Equal(comboPlays, Sys.GetGameRecordData().GetTotalComboCount());
		Assert.Equal(comboPlays, Sys.GetUserRecordData().TotalComboPlayCount);
		Assert.Equal(maxCombo, Sys.GetUserRecordData().MaxCombo);
	}

	// ---------------------------------------------------------------- sound

	[Theory]
	[InlineData(false)]
	[InlineData(true)]   // switched off first, then on again
	public void SoundOnOffMutesSe(bool on)
	{
		new Play();
		Play.Frames(5);
		var sound = Singleton<SoundManager>.Instance;
		sound.SoundOnOff(!on);
		sound.SoundOnOff(on);
		string[] log = Capture(() => sound.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON));
		Assert.Equal(on, log.Any(l => l.StartsWith("PlayOneShot")));
		Assert.Equal(on ? 0.5f : 0f, Bgm().volume);
	}

	[Theory]
	[InlineData(BGMLIST.NONE, true)]     // PlayBGM(): resumes where StopBGM left it
	[InlineData(BGMLIST.TOP, true)]      // the same track again, stopped: resumes
	[InlineData(BGMLIST.RESULT, false)]  // another track: from the start
	public void BgmResumePosition(BGMLIST next, bool resumes)
	{
		new Play();
		Play.Frames(60);
		var sound = Singleton<SoundManager>.Instance;
		AudioSource bgm = Bgm();
		Assert.True(bgm.isPlaying);
		float stopped = bgm.time;
		Assert.True(stopped > 1f);
		sound.StopBGM();
		Assert.False(bgm.isPlaying);
		Play.Frames(30);
		if (next == BGMLIST.NONE) { sound.PlayBGM(); } else { sound.PlayBGM(next); }
		Assert.True(bgm.isPlaying);
		Assert.Equal(resumes ? stopped : 0f, bgm.time);
	}

	// ---------------------------------------------------------------- back key

	[Theory]
	[InlineData(1, true)]    // the game's key opens the pause menu
	[InlineData(2, false)]   // the pause menu's key (on top) resumes and pops itself
	[InlineData(3, true)]    // the game's key is on top again
	public void BackKeyRunsOnlyTheTopCallback(int presses, bool paused)
	{
		var play = new Play();
		play.StartGame();
		for (int i = 0; i < presses; i++)
		{
			UnityPlayer.PressKey(KeyCode.Escape);
			Play.Frames(1);
		}
		Assert.Equal(paused, Sys.IsPause());
		Assert.Equal(paused, Play.Get<PauseDialog>().gameObject.activeSelf);
		Assert.Equal(paused ? 0f : 1f, Time.timeScale);
	}

	// ---------------------------------------------------------------- save data

	/// <summary>
	/// No save files: the defaults, so the start button takes a first player to the tutorial.
	/// (A save read back is JobTests' ASecondStartReadsBackTheSavedData.)
	/// </summary>
	[Fact]
	public void MissingSaveGivesDefaults()
	{
		new Play(null, false);
		UserData user = Sys.GetUserData();
		UserRecordData record = Sys.GetUserRecordData();
		Assert.True(user.IsFirstPlay);
		Assert.False(user.IsFinisehdTutorial);
		Assert.Equal(0, user.Jewel);
		Assert.Equal(0, record.TotalPlayCount);
		Assert.Equal(0, record.MaxScore);
		Play.Until(() => Play.State(Play.Get<TopView>()) == "AVAILABLE_GAME_START");
		Play.Get<TopButtonViewController>().OnClickStart();
		Play.Until(() => Play.State(Play.Get<TopView>()) == "FINISH");
		Assert.True(Sys.IsTutorial);
		Assert.Equal(9001, Stage.GetStageNum());
	}

	// ---------------------------------------------------------------- helpers

	static void NextStage()
	{
		var view = Play.Get<GameView>();
		Play.ClearStage();
		Play.Until(() => Play.State(view) != "GAME_PLAY_LOOP");
		Play.Until(() => Play.State(view) == "GAME_PLAY_LOOP");
	}

	static void Continue()
	{
		while (!Sys.IsGameOver())
		{
			Sys.DecreaseLife();
		}
		Play.Until(() => Play.Get<ContinueDialog>().IsShow());
		Play.Get<ContinueDialog>().OnClickYes();
		Play.Until(() => Play.State(Play.Get<GameView>()) == "GAME_PLAY_LOOP");
	}

	// Play.QuitToResult for a later game of the same scene, where the hidden result still holds
	// the last game's FINISH.
	static void GoHome(bool acceptTutorial)
	{
		Play.Get<ResultViewController>().OnClickHomeButton();
		var dialog = Play.Get<MessageDialogViewController>();
		if (dialog.gameObject.activeSelf)
		{
			if (acceptTutorial) { dialog.OnClickYes(); } else { dialog.OnClickNo(); }
		}
		Play.Until(() => Play.State(Play.Get<TopView>()) == "AVAILABLE_GAME_START");
	}

	static long BoardScore()
	{
		long best = -1;
		Social.LoadScores("high_score", scores =>
		{
			foreach (var score in scores)
			{
				if (score.userID == Social.localUser.id) { best = score.value; }
			}
		});
		return best;
	}

	// The result icon whose message the result screen shows.
	static int ShownIcon()
	{
		List<string> shown = Texts(Play.Get<ResultViewController>());
		int[] icons = Enumerable.Range(1, 17).Where(i => shown.Contains(MasterData.TextResources.GetByKey("RESULT_ICON_MESSAGE_" + i))).ToArray();
		Assert.Single(icons);
		return icons[0];
	}

	// The texts of the active objects under root, as the host's "show" prints them.
	static List<string> Texts(Component root)
	{
		var texts = new List<string>();
		var stack = new Stack<Transform>();
		stack.Push(root.transform);
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			if (!t.gameObject.activeInHierarchy) { continue; }
			Text text = t.GetComponent<Text>();
			if (text != null && text.text != null) { texts.Add(text.text); }
			for (int i = 0; i < t.childCount; i++) { stack.Push(t.GetChild(i)); }
		}
		return texts;
	}

	static AudioSource Bgm()
	{
		return UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.clip != null);
	}

	static string[] Capture(Action action)
	{
		TextWriter old = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(old); }
		return writer.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
	}

	static int ClosedPort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}
}
