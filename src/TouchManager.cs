/*
 * Turns each pointer press and release into a tap or four-way slide and passes it to the callback
 * on top of a stack. PushCallback makes a new handler active and PopCallback restores the one
 * beneath; OnPointerUp uses the start position saved by OnPointerDown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System;

public class TouchManager : Singleton<TouchManager>, IPointerDownHandler, IPointerUpHandler
{
	public enum STATE
	{
		NONE,
		TAP,
		CLICK,
		TAP_UP,
		TAP_DOWN,
		TAP_LEFT,
		TAP_RIGHT,
		SLIDE_UP,
		SLIDE_RIGHT,
		SLIDE_DOWN,
		SLIDE_LEFT,
		CLICK_BTN_PLAY,
		CLICK_MENU
	}

	[SerializeField]
	private Image m_TouchImage;

	private Vector2
		m_TouchStartPosition = Vector2.zero;

	private Vector2
		m_TouchEndPosition = Vector2.zero;

	private STATE m_State;

	private const float TAP_DISTANCE = 30f;

	/// <summary>
	/// Holds pushed handlers; m_TouchEventCallback always mirrors its top, or is null when empty.
	/// </summary>
	private System.Collections.Stack
		m_EventStack = new System.Collections.Stack ();

	private System.Action<STATE>
		m_TouchEventCallback;

	public void Init ()
	{
		m_TouchImage.enabled = false;
	}

	public void CallbackState ()
	{
		if (m_TouchEventCallback != null)
			m_TouchEventCallback (m_State);
	}

	public void ClearCallback ()
	{
		m_EventStack.Clear ();
		m_TouchEventCallback = null;
	}

	public void PushCallback (System.Action<STATE> touchEventCallback)
	{
		m_EventStack.Push (touchEventCallback);
		m_TouchEventCallback = touchEventCallback;
		Debug.Log ("Push : " + m_EventStack.Count);
	}

	public void PopCallback ()
	{
		// Pop throws on an empty stack, so each call must follow a matching Push.
		m_EventStack.Pop ();
		if (m_EventStack.Count != 0) {
			m_TouchEventCallback =
				m_EventStack.Peek () as System.Action<STATE>;
		} else {
			m_TouchEventCallback = null;
		}
		Debug.Log ("Pop : " + m_EventStack.Count);
	}

	void Update ()
	{
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		m_TouchStartPosition = eventData.position;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		m_TouchEndPosition = eventData.position;
		Vector2 move = m_TouchEndPosition - m_TouchStartPosition;
		// Moves shorter than 30 are taps: (10, 20) has length about 22, giving TAP; (40, -50) is
		// mostly vertical and downward, giving SLIDE_DOWN.
		if (move.magnitude < TAP_DISTANCE) {
			m_State = STATE.TAP;
		} else if (Mathf.Abs (move.x) > Mathf.Abs (move.y)) {
			m_State = move.x > 0f ? STATE.SLIDE_RIGHT : STATE.SLIDE_LEFT;
		} else {
			m_State = move.y > 0f ? STATE.SLIDE_UP : STATE.SLIDE_DOWN;
		}
		CallbackState ();
	}
}
