using UnityEngine;

public class TopView : MonoBehaviour {
	public enum STATE {
		NONE = 0,
		SET_VERSION_INIT,
		SET_VERSION_LOOP,
		SET_LOGIN_INIT,
		SET_LOGIN_LOOP,
		TOP_INIT,
		TOP_LOOP,
		LOGIN_GAMECENTER_INIT,
		LOGIN_GAMECENTER_LOOP,
		AVAILABLE_GAME_START,
		FINISH,
	}

	[SerializeField]
	private GameObject m_DebugButton;
	[SerializeField]
	private GameObject m_DebugStageSelectButton;

	private STATE m_State;

	public void Init() {
		//●Start...System
		Singleton<GameSystem>.Instance.Resume();

		//●End...BGM
		Singleton<SoundManager>.Instance.PlayBGM(BGMLIST.TOP);

		ChangeState(STATE.SET_VERSION_INIT);

		Singleton<GameSystem>.Instance.PushBackKeyCallback(()=>{
			if(Singleton<FadeManager>.Instance.IsFade() == true) { return; }
			if(Singleton<LoadingManager>.Instance.IsShow() == true) { return; }

			var quitMessage = MasterData.TextResources.GetByKey("ANDROID_BACK_KEY_GAME_QUIT_MESSAGE");
			Singleton<DialogManager>.Instance.MessageDialogViewController.ShowOneButtonDialog(quitMessage, ()=>{
				Application.Quit();
			});
		});
	}

	void Update() {
		switch(m_State) {
		case STATE.SET_VERSION_INIT:
			{
				#if !UNITY_EDITOR && !COMPANY_STAGING
					m_DebugButton.SetActive(false);
					m_DebugStageSelectButton.SetActive(false);
				#endif
				ChangeState(STATE.SET_VERSION_LOOP);
			}
			break;
		case STATE.SET_VERSION_LOOP:
			{
				ChangeState(STATE.SET_LOGIN_INIT);
			}
			break;
		case STATE.SET_LOGIN_INIT:
			{
				Singleton<GameSystem>.Instance.GetUserData().LoginTime = TimeUtil.GetNowUnixTimeStamp();
				ChangeState(STATE.SET_LOGIN_LOOP);
			}
			break;
		case STATE.SET_LOGIN_LOOP:
			{
				ChangeState(STATE.TOP_INIT);
			}
			break;
		case STATE.TOP_INIT:
			{
				//●End...ViewController
				Singleton<ViewControllerManager>.Instance.TopButtonViewController.Init(StartStage);
				Singleton<ViewControllerManager>.Instance.TopJewelViewController.Init();
				Singleton<ViewControllerManager>.Instance.TopBackGroundViewController.Init();
				Singleton<ViewControllerManager>.Instance.TopBonusBoxViewController.Init();
				Singleton<ViewControllerManager>.Instance.TopRankViewController.Init();
				Singleton<ViewControllerManager>.Instance.TopHighScoreViewController.Init();

				// ロードを消す
				Singleton<LoadingManager>.Instance.Hide();

				Singleton<FadeManager>.Instance.FadeIn(1f, ()=>{
					Singleton<ViewControllerManager>.Instance.TopBackGroundViewController.StartNpcs();
					Singleton<ViewControllerManager>.Instance.TopBonusBoxViewController.StartSetup();
					ChangeState(STATE.LOGIN_GAMECENTER_INIT);
				});

				ChangeState(STATE.TOP_LOOP);
			}
			break;
		case STATE.TOP_LOOP:
			{
			}
			break;
		case STATE.LOGIN_GAMECENTER_INIT:
			{
				//●End...Log in to Game Center
				Singleton<GameCenterManager>.Instance.Init();
				Singleton<GameCenterManager>.Instance.LoadScores();
				Singleton<GameCenterManager>.Instance.SetCallbackLoadScore((rank)=>{
					Singleton<ViewControllerManager>.Instance.TopRankViewController.SetRank(rank);
				});
				ChangeState(STATE.LOGIN_GAMECENTER_LOOP);
			}
			break;
		case STATE.LOGIN_GAMECENTER_LOOP:
			{
				Singleton<TapjoyManager>.Instance.LoadNoticePlacement();
				ChangeState(STATE.AVAILABLE_GAME_START);
			}
			break;
		}
	}

	/// <summary>
	/// Start the stage with the specified stageId .
	/// </summary>
	/// <param name="stageId">Stage identifier.</param>
	private void StartStage(int stageId) {
		if(m_State != STATE.AVAILABLE_GAME_START) { return; }

		Singleton<FadeManager>.Instance.FadeOut(1f, ()=>{
			if(stageId == 9001) {
				Singleton<GameSystem>.Instance.IsTutorial = true;
			}

			if(Singleton<GameSystem>.Instance.IsTutorial == true) {
				Singleton<TutorialManager>.Instance.Init();
				stageId = 9001;
			}

			if(Singleton<DialogManager>.Instance.HelpDialogViewController.IsShow() == true) {
				Singleton<DialogManager>.Instance.HelpDialogViewController.Hide();
			}

			Singleton<GameSystem>.Instance.Reset(false);
			Singleton<StageManager>.Instance.Init(stageId);
			Singleton<StageManager>.Instance.ResetOnNextStage();
			Singleton<StageManager>.Instance.ResetClearStageCount();

			ChangeState(STATE.FINISH);
		});
	}

	/// <summary>
	/// ステート変更
	/// </summary>
	private void ChangeState(STATE state) {
		m_State = state;
	}

	/// <summary>
	/// 終了しているか判定
	/// </summary>
	public bool IsFinish() {
		return m_State == STATE.FINISH;
	}

	public void OnClickDebugMenu () {
		
	}
}
