using UnityEngine;

/// <summary>
/// The scene's root: starts the systems and the SDKs, then runs the title, the game and the
/// result screen in turn.
/// </summary>
public class GameMain : MonoBehaviour {
	public enum STATE {
		NONE = 0,
		TOP_INIT,
		TOP_LOOP,
		GAME_INIT,
		GAME_LOOP,
		RESULT_INIT,
		RESULT_LOOP,
	}

	[SerializeField]
	private TopView m_TopView;
	[SerializeField]
	private GameView m_GameView;

	private STATE m_State;

	void Start() {
		Singleton<GameSystem>.Instance.Init();
		Singleton<TouchManager>.Instance.Init();
		Singleton<TapjoyManager>.Instance.Init();
		Singleton<GoogleAnalyticsManager>.Instance.Init();
		Singleton<GoogleAnalyticsManager>.Instance.StartSession();
		Singleton<AdmobManager>.Instance.Init();
		Singleton<AdmobManager>.Instance.RequestBanner();
		Singleton<AdmobManager>.Instance.RequestRectangle();
		ChangeState(STATE.TOP_INIT);
	}

	void Update() {
		switch(m_State) {
		case STATE.TOP_INIT:
			{
				m_TopView.Init();
				ChangeState(STATE.TOP_LOOP);
			}
			break;
		case STATE.TOP_LOOP:
			{
				if(m_TopView.IsFinish() == true) {
					ChangeState(STATE.GAME_INIT);
				}
			}
			break;
		case STATE.GAME_INIT:
			{
				m_GameView.Init();
				ChangeState(STATE.GAME_LOOP);
			}
			break;
		case STATE.GAME_LOOP:
			{
				if(m_GameView.IsFinish() == false) { return; }
				// A game over or a quit from the menu shows the result; a cancelled item purchase or
				// the end of a help tutorial goes straight back to the title.
				if(Singleton<GameSystem>.Instance.IsGameOver() == true) {
					ChangeState(STATE.RESULT_INIT);
				} else {
					ChangeState(STATE.TOP_INIT);
				}
			}
			break;
		case STATE.RESULT_INIT:
			{
				Singleton<ViewControllerManager>.Instance.ResultViewController.Show(()=>{
					Singleton<ViewControllerManager>.Instance.ResultViewController.Hide();
					ChangeState(STATE.TOP_INIT);
				});
				ChangeState(STATE.RESULT_LOOP);
			}
			break;
		case STATE.RESULT_LOOP:
			{
				// The tutorial offered on the result screen starts the game view again by itself.
				if(m_GameView.IsFinish() == false) {
					Singleton<ViewControllerManager>.Instance.ResultViewController.Hide();
					ChangeState(STATE.GAME_LOOP);
				}
			}
			break;
		}
	}

	/// <summary>
	/// ステート変更
	/// </summary>
	private void ChangeState(STATE state) {
		m_State = state;
	}
}
