using UnityEngine;

/// <summary>
/// The tutorial's message steps: the start message, then the heart step, which takes one life to
/// show what a miss costs. The tutorial is finished once the heart step's dialog is closed.
/// </summary>
public class TutorialManager : Singleton<TutorialManager> {
	public enum STATE {
		NONE = 0,
		START_INIT,
		DECREASE_HEART_INIT,
		FINISH,
	}

	/// <summary>
	/// NPCs in the tutorial stage
	/// </summary>
	public int NPC_MAX_COUNT = 3;

	/// <summary>
	/// The tutorial was started from the result screen's offer
	/// </summary>
	public bool IsHelpTutorial;

	private STATE m_State;

	public void Init() {
		IsHelpTutorial = false;
		ChangeState(STATE.NONE);
	}

	public void ShowTutorial(STATE step) {
		ChangeState(step);

		string message = null;
		switch(step) {
		case STATE.START_INIT:
			message = MasterData.TextResources.GetByKey("TUTORIAL_START_MESSAGE");
			break;
		case STATE.DECREASE_HEART_INIT:
			message = MasterData.TextResources.GetByKey("TUTORIAL_DECREASE_HEART_MESSAGE");
			Singleton<GameSystem>.Instance.DecreaseLife();
			break;
		}

		Singleton<DialogManager>.Instance.MessageDialogViewController.ShowOneButtonDialog(message, ()=>{
			if(step == STATE.DECREASE_HEART_INIT) {
				ChangeState(STATE.FINISH);
			}
		});
	}

	public bool IsFinishTutorial() {
		return m_State == STATE.FINISH;
	}

	public void SkipTutorial() {
		ChangeState(STATE.FINISH);
	}

	private void ChangeState(STATE state) {
		m_State = state;
	}
}
