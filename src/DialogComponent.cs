using System;
using UnityEngine;

/// <summary>
/// Shows and hides a dialog's own object. Dialogs start hidden.
/// </summary>
public class DialogComponent : MonoBehaviour {
	void Awake() {
		gameObject.SetActive(false);
	}

	public void Show(Action callback) {
		gameObject.SetActive(true);
		if(callback != null) {
			callback();
		}
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
