/*
 * Fills in the localized help text and shows or hides its DialogComponent. IsShow reports whether
 * this controller's own object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDialogViewController : MonoBehaviour {
	[SerializeField]
	private DialogComponent m_Dialog;
	[SerializeField]
	private Text m_MessageText;

	public void Show() {
		m_MessageText.text = MasterData.TextResources.GetByKey("HELP_DIALOG_MESSAGE");
		Debug.Log("HelpDialog: " + m_MessageText.text);
		m_Dialog.Show(null);
	}

	public void Hide() {
		m_Dialog.Hide();
	}

	public bool IsShow() {
		return gameObject.activeSelf;
	}
}
