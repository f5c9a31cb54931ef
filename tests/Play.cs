using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's scene loaded as the host loads it, on a save folder, driven frame by frame.
/// </summary>
public sealed class Play
{
	static readonly S3Server s_S3 = StartS3();

	public readonly string SaveFolder;

	public Play(string saveFolder = null, bool tutorialFinished = true)
	{
		SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Host.Scene.Load(SaveFolder, s_S3.Url);
		UnityEngine.Random.InitState(1);
		UnityPlayer.Frame();
		if (tutorialFinished)
		{
			Singleton<GameSystem>.Instance.GetUserData().IsFinisehdTutorial = true;
		}
	}

	public static string S3Folder { get; private set; }

	static S3Server StartS3()
	{
		S3Folder = Path.Combine(Path.GetTempPath(), "game-test-s3-" + Guid.NewGuid().ToString("N"));
		var server = new S3Server();
		server.Start(S3Folder);
		return server;
	}

	public static T Get<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static void Frames(int count)
	{
		UnityPlayer.RunFrames(count);
	}

	/// <summary>
	/// Runs frames until the condition holds; fails after maxFrames.
	/// </summary>
	public static void Until(Func<bool> condition, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (condition())
			{
				return;
			}
			UnityPlayer.Frame();
		}
		Assert.Fail("condition not reached in " + maxFrames + " frames");
	}

	/// <summary>
	/// The private STATE of a screen or object, for waiting on its flow.
	/// </summary>
	public static string State(object component)
	{
		return component.GetType().GetField("m_State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component).ToString();
	}

	/// <summary>
	/// From the title to the first frame of play: start, the free-item message when there is
	/// one, and the item dialog's OK.
	/// </summary>
	public void StartGame()
	{
		Until(() => State(Get<TopView>()) == "AVAILABLE_GAME_START");
		Get<TopButtonViewController>().OnClickStart();
		Until(() => Get<ItemBuyDialog>().IsShow() || Get<MessageDialogViewController>().gameObject.activeSelf);
		if (Get<MessageDialogViewController>().gameObject.activeSelf)
		{
			Get<MessageDialogViewController>().OnClickOk();
		}
		Get<ItemBuyDialog>().OnClickOk();
		Until(() => State(Get<GameView>()) == "GAME_PLAY_LOOP");
	}

	/// <summary>
	/// Every NPC of the current stage beaten and its goal reached.
	/// </summary>
	public static void ClearStage()
	{
		StageManager stage = Singleton<StageManager>.Instance;
		while (stage.GetLeftNpcCount() > 0)
		{
			stage.AddDeadNpcCount();
		}
		stage.SetNextStage();
	}

	/// <summary>
	/// Quit from the pause menu and wait for the result screen to finish its sequence.
	/// </summary>
	public static void QuitToResult()
	{
		Get<GimicSelectViewController>().OnClickMenu();
		Get<PauseDialog>().OnClickQuit();
		Until(() => Get<ResultViewController>().IsShow() && State(Get<ResultViewController>()) == "FINISH");
	}
}
