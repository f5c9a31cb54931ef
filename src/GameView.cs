/*
 * GameView runs one play session as a state machine that Update advances once per frame. Most INIT
 * states do their one-time setup and then move to the matching LOOP state, and LOOP states wait on
 * view controllers, dialogs or fades before moving on. Many transitions come from callbacks handed
 * to controllers, dialogs and fades, which is why several LOOP states are empty and only wait.
 * m_IsNewStart separates a fresh start, with fade-in, gimic purchase and start animation, from
 * later stages and continues, which skip those steps; Init must run first, and the owner polls
 * IsFinish.
 */
using UnityEngine;

public class GameView : MonoBehaviour {
	/// <summary>
	/// Update has no case for NONE or FINISH, so the machine does nothing while in either of them.
	/// </summary>
	public enum STATE {
		NONE = 0,
		SETUP_STAGE_INIT,
		SETUP_STAGE_LOOP,
		SETUP_CONTINUE_INIT,
		SETUP_CONTINUE_LOOP,
		SETUP_NEXT_STAGE_INIT,
		SETUP_NEXT_STAGE_LOOP,
		LOAD_MAP_INIT,
		LOAD_MAP_LOOP,
		SETUP_MAP_INIT,
		SETUP_MAP_LOOP,
		BUY_GIMIC_INIT,
		BUY_GIMIC_LOOP,
		SAVE_USER_DATA_INIT,
		SAVE_USER_DATA_LOOP,
		GAME_START_INIT,
		GAME_START_LOOP,
		GAME_PLAY_INIT,
		GAME_PLAY_LOOP,
		GAME_CHANGE_STAGE_INIT,
		GAME_CHANGE_STAGE_LOOP,
		GAME_END_INIT,
		GAME_END_LOOP,
		GAME_OVER_INIT,
		GAME_OVER_LOOP,
		GAME_QUIT_INIT,
		GAME_QUIT_LOOP,
		FINISH,
	}

	[SerializeField]
	private GameObject m_DebugButton;
	[SerializeField]
	private GameObject m_DebugAchievementButton;

	/// <summary>
	/// This starts at NONE, so Update does nothing until Init sets the first state.
	/// </summary>
	private STATE m_State;
	/// <summary>
	/// This accumulates Time.deltaTime only in LOAD_MAP_LOOP, where it measures the pause before
	/// the next stage is set up.
	/// </summary>
	private float m_Time;
	/// <summary>
	/// GameNextStage and GameContinue set this to false, and only Init sets it back to true.
	/// </summary>
	private bool m_IsNewStart = true;

	/// <summary>
	/// Losing focus during unpaused play opens the in-game menu, as if the menu button were
	/// pressed, and forces landscape-left; regaining focus does nothing.
	/// </summary>
	void OnApplicationFocus(bool focus) {
		if(focus == false) {
			if(m_State != STATE.GAME_PLAY_LOOP) { return; }
			if(Singleton<GameSystem>.Instance.IsPause() == true) { return; }
			Singleton<ViewControllerManager>.Instance.GimicSelectViewController.Reset();
			Singleton<ViewControllerManager>.Instance.GimicSelectViewController.OnClickMenu();
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	/// <summary>
	/// This is also called by GameTutorialStart to restart the session in tutorial mode, so it must
	/// leave everything ready for SETUP_STAGE_INIT.
	/// </summary>
	public void Init() {
		m_Time = 0f;
		m_IsNewStart = true;
		Singleton<SoundManager>.Instance.StopBGM();
		ChangeState(STATE.SETUP_STAGE_INIT);
		Singleton<GameSystem>.Instance.ClearBackKeyCallback();

		m_DebugButton.SetActive(false);
		m_DebugAchievementButton.SetActive(false);
	}

	void Update() {
		switch(m_State) {
		case STATE.SETUP_STAGE_INIT:
			{
				//●End...System
				Singleton<GameSystem>.Instance.CreateGameRecordData();
				Singleton<GameSystem>.Instance.Resume();

				//●End...ViewController
				Singleton<ViewControllerManager>.Instance.MapCursorViewController.Init();
				Singleton<ViewControllerManager>.Instance.MapGimicViewController.Init();
				Singleton<ViewControllerManager>.Instance.MapGimicBeatViewController.Init();
				Singleton<ViewControllerManager>.Instance.MapBackGroundViewController.Init();
				Singleton<ViewControllerManager>.Instance.GameStartViewController.Init();
				// These Init calls register the callbacks that later drive the machine. The
				// game-over screen gets GameContinue and GameQuitResult, the gimic select view and
				// pause dialog get GameQuit, and the result view gets GameTutorialStart.
				Singleton<ViewControllerManager>.Instance.GameOverViewController.Init(GameContinue, GameQuitResult);
				Singleton<ViewControllerManager>.Instance.ScoreViewController.Init();
				Singleton<ViewControllerManager>.Instance.LifeViewController.Init();
				Singleton<ViewControllerManager>.Instance.GimicSelectViewController.Init(GameQuit);
				Singleton<ViewControllerManager>.Instance.MissEffectViewController.Init();
				Singleton<ViewControllerManager>.Instance.ScoreEffectViewController.Init();
				Singleton<ViewControllerManager>.Instance.ComboViewController.Init();
				Singleton<ViewControllerManager>.Instance.GimicGetEffectViewController.Init();
				Singleton<ViewControllerManager>.Instance.NpcViewController.Init();
				Singleton<ViewControllerManager>.Instance.ResultViewController.Init(GameTutorialStart);
				Singleton<ViewControllerManager>.Instance.StageWaveViewController.Init();
				Singleton<ViewControllerManager>.Instance.FastForwardViewController.Init();
				Singleton<ViewControllerManager>.Instance.RecordingViewController.Init();

				//●End...DialogViewController
				Singleton<DialogManager>.Instance.PauseDialog.Init(GameQuit);

				Singleton<EveryplayManager>.Instance.Reset();
				
				ChangeState(STATE.SETUP_STAGE_LOOP);
			}
			break;
		case STATE.SETUP_STAGE_LOOP:
			{
				ChangeState(STATE.LOAD_MAP_INIT);
			}
			break;
		case STATE.SETUP_CONTINUE_INIT:
			{
				//●End...ViewController
				Singleton<ViewControllerManager>.Instance.GameOverViewController.Init(GameContinue, GameQuitResult);
				Singleton<ViewControllerManager>.Instance.LifeViewController.Init();
				Singleton<ViewControllerManager>.Instance.NpcViewController.NpcResetForContinue();
				Singleton<ViewControllerManager>.Instance.ScoreViewController.ResetScore();
				Singleton<ViewControllerManager>.Instance.FastForwardViewController.SetActive(true);

				Singleton<StageManager>.Instance.ResetClearStageCount();
				ChangeState(STATE.SETUP_CONTINUE_LOOP);
			}
			break;
		case STATE.SETUP_CONTINUE_LOOP:
			{
				ChangeState(STATE.GAME_START_INIT);
			}
			break;
		case STATE.LOAD_MAP_INIT:
			{
				//●End...ViewController
				Singleton<ViewControllerManager>.Instance.MapViewController.Init();
				// The flag is passed through so the map controller can tell a fresh start from a
				// stage change.
				Singleton<ViewControllerManager>.Instance.MapViewController.LoadMapData(m_IsNewStart);
				Singleton<ViewControllerManager>.Instance.MapBackGroundViewController.LoadMapBackground();

				// The timer is reset here so the 0.5 second wait in LOAD_MAP_LOOP counts from when
				// the map load is issued.
				m_Time = 0f;
				ChangeState(STATE.LOAD_MAP_LOOP);
			}
			break;
		case STATE.LOAD_MAP_LOOP:
			{
				// A fresh start goes straight to map setup. After a stage clear it waits 0.5
				// seconds first, which is about 30 frames at 60 fps, and then sets up the next
				// stage.
				if(m_IsNewStart == true) {
					ChangeState(STATE.SETUP_MAP_INIT);
				} else {
					m_Time += Time.deltaTime;
					if(m_Time >= 0.5f) {
						ChangeState(STATE.SETUP_NEXT_STAGE_INIT);
					}
				}
			}
			break;
		case STATE.SETUP_NEXT_STAGE_INIT:
			{
				//●End...BGM
				int stageNum = Singleton<StageManager>.Instance.GetCurrentTotalStageNum();
				if(stageNum%2 == 0) {
					if(Singleton<GameSystem>.Instance.GetLifeCount() == 1){
						Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.GAME_2_2);
					} else {
						Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.GAME_1_2);
					}
				} else {
					if(Singleton<GameSystem>.Instance.GetLifeCount() == 1){
						Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.GAME_2_1);
					} else {
						Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.GAME_1_1);
					}
				}

				//●End...ViewController
				Singleton<ViewControllerManager>.Instance.MapBackGroundViewController.StartAnimation();
				Singleton<ViewControllerManager>.Instance.MapGimicViewController.AllDisappearOnly();
				Singleton<ViewControllerManager>.Instance.NpcViewController.Reset();
				Singleton<ViewControllerManager>.Instance.MapGimicBeatViewController.Init();
				Singleton<ViewControllerManager>.Instance.GimicSelectViewController.SetSelectObjects();
				Singleton<ViewControllerManager>.Instance.StageWaveViewController.Init();

				//●End...Send
				Singleton<ViewControllerManager>.Instance.ScoreViewController.SendScore();

				//●End...Save
				Singleton<GameSystem>.Instance.SaveUserRecordData();
				ChangeState(STATE.SETUP_NEXT_STAGE_LOOP);
			}
			break;
		case STATE.SETUP_NEXT_STAGE_LOOP:
			{
				// Returning here leaves Update for this frame, so the state holds until the
				// background animation reports finished.
				if(Singleton<ViewControllerManager>.Instance.MapBackGroundViewController.IsFinished() == false) { return; }
				ChangeState(STATE.SETUP_MAP_INIT);
				Singleton<StageManager>.Instance.ResetOnNextStage();
			}
			break;
		case STATE.SETUP_MAP_INIT:
			{
				// A fresh start fades in and leaves this state only through the fade callback,
				// while later stages go directly to GAME_PLAY_INIT, skipping the purchase and the
				// start screen.
				Singleton<ViewControllerManager>.Instance.MapViewController.DeployMapPieceObjects();
				Singleton<ViewControllerManager>.Instance.MapViewController.DeployBeatGimic(false);
				if(m_IsNewStart == true) {
					//●Start...Tutorial
					if(Singleton<GameSystem>.Instance.IsTutorial == true) {
						Singleton<ViewControllerManager>.Instance.NpcViewController.DeployNpcObjectForTutorial();
					}
					Singleton<FadeManager>.Instance.FadeIn(1f, ()=>{
						// Both ChangeState calls run in the same callback, so in the tutorial the
						// second one overwrites BUY_GIMIC_INIT before Update sees it.
						ChangeState(STATE.BUY_GIMIC_INIT);
						//チュートリアルの場合は購入処理をスキップして直接ゲームをスタート
						if(Singleton<GameSystem>.Instance.IsTutorial == true) {
							ChangeState(STATE.GAME_START_INIT);
						}
					});
					// SETUP_MAP_LOOP is empty, so the fade-in callback is the only way out of it.
					ChangeState(STATE.SETUP_MAP_LOOP);
				} else {
					ChangeState(STATE.GAME_PLAY_INIT);
				}
			}
			break;
		case STATE.SETUP_MAP_LOOP:
			{
			}
			break;
		case STATE.BUY_GIMIC_INIT:
			{
				// For the first three plays, TotalPlayCount 0, 1 or 2, a message precedes a buy
				// dialog with every item free. For example, a count of 0 reads the key
				// ITEM_BUY_FREE_MESSAGE_1. From 3 onward the dialog opens directly at normal
				// prices.
				int totalPlayCount = Singleton<GameSystem>.Instance.GetUserRecordData().TotalPlayCount;
				if(totalPlayCount < 3) {
					string key = string.Format("ITEM_BUY_FREE_MESSAGE_{0}", totalPlayCount + 1);
					string message = MasterData.TextResources.GetByKey(key);

					Singleton<DialogManager>.Instance.MessageDialogViewController.ShowOneButtonDialog(message, ()=>{
						Singleton<DialogManager>.Instance.ItemBuyDialog.Init(()=>{
							Singleton<GameSystem>.Instance.PopBackKeyCallback();
							Singleton<DialogManager>.Instance.ItemBuyDialog.SetBuyItem();
							// Confirming a purchase leads to saving and starting the game, while
							// the second callback resumes and fades out to FINISH, ending the
							// session.
							ChangeState(STATE.SAVE_USER_DATA_INIT);
						}, ()=>{
							Singleton<GameSystem>.Instance.Resume();
							Singleton<FadeManager>.Instance.FadeOut(1f, ()=>{
								ChangeState(STATE.FINISH);
							});
						});

						Singleton<DialogManager>.Instance.ItemBuyDialog.AllSetFree();
						Singleton<DialogManager>.Instance.ItemBuyDialog.Show();
					});
				} else {
					Singleton<DialogManager>.Instance.ItemBuyDialog.Init(()=>{
						Singleton<GameSystem>.Instance.PopBackKeyCallback();
						Singleton<DialogManager>.Instance.ItemBuyDialog.SetBuyItem();
						ChangeState(STATE.SAVE_USER_DATA_INIT);
					}, ()=>{
						Singleton<GameSystem>.Instance.Resume();
						Singleton<FadeManager>.Instance.FadeOut(1f, ()=>{
							ChangeState(STATE.FINISH);
						});
					});
					Singleton<DialogManager>.Instance.ItemBuyDialog.Show();
				}

				// BUY_GIMIC_LOOP is empty and waits until one of the dialog callbacks changes the
				// state.
				ChangeState(STATE.BUY_GIMIC_LOOP);
			}
			break;
		case STATE.BUY_GIMIC_LOOP:
			{
				
			}
			break;
		case STATE.SAVE_USER_DATA_INIT:
			{
				ChangeState(STATE.SAVE_USER_DATA_LOOP);
			}
			break;
		case STATE.SAVE_USER_DATA_LOOP:
			{
				//　ミニゲーム系を操作中はゲームを開始をしない
				if(Singleton<DialogManager>.Instance.ItemBuyDialog.IsShow() == true) { return; }

				// The save runs only after the buy dialog has closed, so it includes the items
				// just bought.
				Singleton<GameSystem>.Instance.SaveData();
				ChangeState(STATE.GAME_START_INIT);
			}
			break;
		case STATE.GAME_START_INIT:
			{
				Singleton<GameSystem>.Instance.GameStartTimer();

				// During normal play the back key opens the menu. In the tutorial it skips the
				// tutorial and pops its own callback so it cannot fire twice.
				Singleton<GameSystem>.Instance.PushBackKeyCallback(()=>{
					if(Singleton<GameSystem>.Instance.IsTutorial == false) {
						Singleton<ViewControllerManager>.Instance.GimicSelectViewController.OnClickMenu();
					} else {
						Singleton<ViewControllerManager>.Instance.GimicSelectViewController.OnClickTutorialSkip();
						Singleton<GameSystem>.Instance.PopBackKeyCallback();
					}
				});

				// A continue already chose its BGM in GameContinue, so only a fresh start plays
				// GAME_1_1 after the start animation.
				if(m_IsNewStart == true) {
					Singleton<ViewControllerManager>.Instance.GameStartViewController.StartAnimation(()=>{
						Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.GAME_1_1);
					});
				}

				ChangeState(STATE.GAME_START_LOOP);
			}
			break;
		case STATE.GAME_START_LOOP:
			{
				// Only a fresh start waits for the start animation to finish, and a continue moves
				// on at once.
				if(m_IsNewStart == true) {
					if(Singleton<ViewControllerManager>.Instance.GameStartViewController.IsFinished() == true) {
						ChangeState(STATE.GAME_PLAY_INIT);
					}
				} else {
					ChangeState(STATE.GAME_PLAY_INIT);
				}
			}
			break;
		case STATE.GAME_PLAY_INIT:
			{
				// Both branches enable fast-forward, but only the tutorial shows tutorial guidance
				// and starts tutorial NPCs instead of deploying the normal ones.
				if(Singleton<GameSystem>.Instance.IsTutorial == true) {
					Singleton<TutorialManager>.Instance.ShowTutorial(TutorialManager.STATE.START_INIT);
					Singleton<ViewControllerManager>.Instance.NpcViewController.StartTutorialNpcs();
					Singleton<ViewControllerManager>.Instance.FastForwardViewController.SetActive(true);
				} else {
					Singleton<ViewControllerManager>.Instance.NpcViewController.DeployNpcObject();
					Singleton<ViewControllerManager>.Instance.FastForwardViewController.SetActive(true);
				}
				Singleton<StageManager>.Instance.StartElapseTimer();
				Singleton<ViewControllerManager>.Instance.GimicSelectViewController.SetEnableTouch(true);
				Singleton<ViewControllerManager>.Instance.FastForwardViewController.ShowMessage();

				ChangeState(STATE.GAME_PLAY_LOOP);
			}
			break;
		case STATE.GAME_PLAY_LOOP:
			{
				// Game over is checked first each frame, so it wins over a stage clear detected in
				// the same frame.
				if(Singleton<GameSystem>.Instance.IsGameOver() == true) {
					Singleton<ViewControllerManager>.Instance.GameEffectViewController.Init();
					ChangeState(STATE.GAME_OVER_INIT);
					return;
				}

				//ステージ終了判定
				if(Singleton<StageManager>.Instance.IsOnNextStage() == false) { return; }
				// A stage counts as cleared only when the stage manager reports it and every NPC
				// has finished.
				if(Singleton<ViewControllerManager>.Instance.NpcViewController.IsFinishAllNpc() == false) { return; }

				//チュートリアルの場合
				if(Singleton<GameSystem>.Instance.IsTutorial == true) {
					// The tutorial ends after its single stage instead of advancing.
					Singleton<StageManager>.Instance.StopElapseTimer();
					ChangeState(STATE.GAME_END_INIT);
					return;
				}

				//ギミックの獲得演出が再生中の場合
				if(Singleton<ViewControllerManager>.Instance.GimicGetEffectViewController.IsAnimation() == true) {
					return;
				}

				// The elapsed timer stops only once any gimic-get effect has finished, and then
				// GameNextStage moves the machine to LOAD_MAP_INIT.
				Singleton<StageManager>.Instance.StopElapseTimer();
				GameNextStage();
			}
			break;
		case STATE.GAME_END_INIT:
			{
				if(Singleton<GameSystem>.Instance.IsTutorial == true) {
					Singleton<TutorialManager>.Instance.ShowTutorial(TutorialManager.STATE.DECREASE_HEART_INIT);
				}
				ChangeState(STATE.GAME_END_LOOP);
			}
			break;
		case STATE.GAME_END_LOOP:
			{
				//チュートリアルの場合はハートが減った処理が終わったら抜ける
				if(Singleton<GameSystem>.Instance.IsTutorial == true &&
				   Singleton<TutorialManager>.Instance.IsFinishTutorial() == true) {
					// Leaving goes through GAME_QUIT_INIT, where the tutorial branch does its
					// cleanup.
					GameQuit();
				}
			}
			break;
		case STATE.GAME_OVER_INIT:
			{
				Singleton<ViewControllerManager>.Instance.FastForwardViewController.HideMessage();
				Singleton<GameSystem>.Instance.Resume();
				Singleton<ViewControllerManager>.Instance.NpcViewController.StopAllNpcAction();
				// The game-over controller's buttons call GameContinue or GameQuitResult, so
				// GAME_OVER_LOOP only waits for them.
				Singleton<ViewControllerManager>.Instance.GameOverViewController.StartAnimation(false);
				Singleton<ViewControllerManager>.Instance.FastForwardViewController.SetActive(false);
				Singleton<ViewControllerManager>.Instance.GimicGetEffectViewController.Init();
				ChangeState(STATE.GAME_OVER_LOOP);
			}
			break;
		case STATE.GAME_OVER_LOOP:
			{
			}
			break;
		case STATE.GAME_QUIT_INIT:
			{
				Singleton<GameSystem>.Instance.Resume();
				Singleton<ViewControllerManager>.Instance.FastForwardViewController.HideMessage();
				Singleton<ViewControllerManager>.Instance.GameEffectViewController.Init();
				Singleton<ViewControllerManager>.Instance.NpcViewController.StopAllNpcAction();
				// The state is set before the tutorial branch, so both paths end in GAME_QUIT_LOOP
				// and this setup runs only once.
				ChangeState(STATE.GAME_QUIT_LOOP);

				// チュートリアルの場合
				if(Singleton<GameSystem>.Instance.IsTutorial == true) {
					Singleton<GameSystem>.Instance.IsTutorial = false;
					Singleton<TutorialManager>.Instance.SkipTutorial();
					// The jewel count is captured before the start bonus is added, so it can be
					// restored after saving.
					int jewelCount = Singleton<GameSystem>.Instance.GetJewel();

					//チュートリアルヘルプを表示していない場合はゲームを開始
					if(Singleton<TutorialManager>.Instance.IsHelpTutorial == false) {
						Singleton<FadeManager>.Instance.FadeOut(1f, ()=>{
							GameStartAfterTutorial();
						});
						// With J jewels held and a stage-1 bonus of S, the save writes J plus S,
						// and the in-memory value is then put back to J at the restore below.
						var startJewel = Singleton<GameSystem>.Instance.CalcGameStartByStageId(1);
						Singleton<GameSystem>.Instance.GetUserData().Jewel += startJewel;
					} else {
						// When the help tutorial was shown, the session ends instead of starting a
						// game.
						Singleton<FadeManager>.Instance.FadeOut(1f, ()=>{
							ChangeState(STATE.FINISH);
						});
					}

					//チュートリアルを完了したことをGameCenterで送信
					Singleton<GameCenterManager>.Instance.SendTutorialAchievement();

					//スタートのギャクジュエルを実質0として画面遷移させたとき宝石が引かれてしまうので
					//一度保存してから宝石を戻す
					Singleton<GameSystem>.Instance.GetUserData().IsFinisehdTutorial = true;
					Singleton<GameSystem>.Instance.SaveUserData();

					if(Singleton<TutorialManager>.Instance.IsHelpTutorial == false) {
						Singleton<GameSystem>.Instance.GetUserData().Jewel = jewelCount;
					}
					return;
				}

				// チュートリアル以外の場合
				Singleton<GameSystem>.Instance.SetLifeZero();
				Singleton<ViewControllerManager>.Instance.GameOverViewController.StartAnimation(true);
				Singleton<ViewControllerManager>.Instance.FastForwardViewController.SetActive(false);
				Singleton<ViewControllerManager>.Instance.GimicGetEffectViewController.Init();
			}
			break;
		case STATE.GAME_QUIT_LOOP:
			{
				
			}
			break;
		}
	}

	/// <summary>
	/// ゲームチュートリアルスタート
	/// </summary>
	private void GameTutorialStart() {
		// Called from the result screen. After the fade-out it switches on tutorial mode, loads
		// stage 9001 and calls Init, which restarts the machine from SETUP_STAGE_INIT.
		Singleton<TutorialManager>.Instance.Init();
		Singleton<FadeManager>.Instance.FadeOut(1f, ()=>{
			Singleton<GameSystem>.Instance.IsTutorial = true;
			Singleton<GameSystem>.Instance.Reset(false);
			Singleton<StageManager>.Instance.Init(9001);
			Singleton<StageManager>.Instance.ResetOnNextStage();
			Singleton<StageManager>.Instance.ResetClearStageCount();
			Init();
		});
	}

	/// <summary>
	/// チュートリアル後にゲームをスタートさせる
	/// </summary>
	private void GameStartAfterTutorial() {
		// This re-enters SETUP_STAGE_INIT without calling Init, so m_IsNewStart, the BGM and the
		// back-key callbacks are left as they were.
		Singleton<GameSystem>.Instance.Reset(false);
		Singleton<StageManager>.Instance.Init(1);
		Singleton<StageManager>.Instance.ResetOnNextStage();
		Singleton<StageManager>.Instance.ResetClearStageCount();
		ChangeState(STATE.SETUP_STAGE_INIT);
	}

	/// <summary>
	/// 次のステージへ
	/// </summary>
	private void GameNextStage() {
		// Clearing m_IsNewStart makes the following map load take the delayed, no-purchase path.
		ChangeState(STATE.LOAD_MAP_INIT);
		m_IsNewStart = false;

		if(Singleton<GameSystem>.Instance.IsEndlessMode == true) {
			var endlessIndex = 6;//エンドレスモードに行く前のインデックス
			var totalStages = MasterData.Stages.Count();
			// Random.Range with int arguments excludes the maximum. For example, with 10 stages
			// this picks an index from 6 to 9.
			var randomEndless = UnityEngine.Random.Range(endlessIndex, totalStages);
			Singleton<StageManager>.Instance.Init(randomEndless);
			return;
		}

		var stageId = Singleton<StageManager>.Instance.GetStageNum();
		stageId += 1;
		// The id is clamped to the last stage and endless mode turns on. For example, with 10
		// stages, stage 7 moves to 8 normally, while stage 8 moves to 9, which is at least 9, so
		// it stays 9 and endless mode begins.
		if(stageId >= MasterData.Stages.Count() - 1) {
			stageId = MasterData.Stages.Count() - 1;
			Singleton<GameSystem>.Instance.IsEndlessMode = true;
		}
		Singleton<StageManager>.Instance.Init(stageId);
	}

	/// <summary>
	/// ライフ切れ続行
	/// </summary>
	private void GameContinue() {
		// Called from the game-over screen. Reset(true) restores the run for a continue, and the
		// BGM follows stage parity but always uses the GAME_1 family.
		m_IsNewStart = false;
		Singleton<GameSystem>.Instance.Reset(true);
		ChangeState(STATE.SETUP_CONTINUE_INIT);

		//BGMの再生
		var stageNum = Singleton<StageManager>.Instance.GetCurrentTotalStageNum();
		if(stageNum%2 == 0) {
			Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.GAME_1_2);
		} else {
			Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.GAME_1_1);
		}
	}

	/// <summary>
	/// ゲーム中断
	/// </summary>
	private void GameQuit() {
		ChangeState(STATE.GAME_QUIT_INIT);
	}

	/// <summary>
	/// リザルト画面起動
	/// </summary>
	private void GameQuitResult() {
		ChangeState(STATE.FINISH);
	}

	/// <summary>
	/// ステート変更
	/// </summary>
	private void ChangeState(STATE state) {
		// The new state takes effect on the next Update, and calls from callbacks overwrite any
		// state set earlier in the same frame.
		m_State = state;
	}

	/// <summary>
	/// 終了しているか判定
	/// </summary>
	public bool IsFinish() {
		// The owner polls this to learn that the session has ended, whether by a purchase cancel,
		// the result screen or the help tutorial.
		return m_State == STATE.FINISH;
	}
}
