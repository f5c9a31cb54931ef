// Stands in for the Unity engine: Behaviour, MonoBehaviour (lifecycle calls and coroutines),
// Coroutine and the [SerializeField] attribute.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Behaviour : Component {
		bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) { return; }
				m_Enabled = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if ((object)behaviour == null) { return; }
				if (value) {
					behaviour.Wake();
				} else {
					behaviour.Sleep(false);
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	// Lifecycle methods (Awake, OnEnable, OnDisable, Start, Update, OnApplicationFocus,
	// OnApplicationPause) are found by reflection, private ones too.
	public class MonoBehaviour : Behaviour {
		internal bool m_Awoken;
		internal bool m_Live;
		internal bool m_Started;

		internal bool Runs { get { return !m_Destroyed && isActiveAndEnabled; } }

		// Awake once, then OnEnable; nothing while the object is inactive or the scene is loading.
		internal void Wake() {
			if (UnityPlayer.s_Loading || m_Destroyed || !gameObject.activeInHierarchy) { return; }
			if (!m_Awoken) {
				m_Awoken = true;
				UnityPlayer.Call(this, "Awake");
			}
			if (!m_Live && Runs) {
				m_Live = true;
				UnityPlayer.Call(this, "OnEnable");
			}
		}

		// OnDisable; an object turned inactive also loses its coroutines.
		internal void Sleep(bool objectInactive) {
			if (m_Live) {
				m_Live = false;
				UnityPlayer.Call(this, "OnDisable");
			}
			if (objectInactive) { StopAllCoroutines(); }
		}

		// Runs to the first yield at once, then one step a frame after the Updates.
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			UnityPlayer.s_Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine coroutine in UnityPlayer.s_Coroutines) {
				coroutine.m_Done |= ReferenceEquals(coroutine.m_Owner, this);
			}
			UnityPlayer.s_Coroutines.RemoveAll(c => c.m_Done);
		}
	}

	// Any yielded value waits one frame; a yielded IEnumerator runs nested; a yielded Coroutine
	// is waited for until it ends.
	public sealed class Coroutine {
		internal readonly MonoBehaviour m_Owner;
		internal bool m_Done;
		internal int m_Frame;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		Coroutine m_Wait;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			m_Owner = owner;
			m_Stack.Push(routine);
		}

		internal void Step() {
			m_Frame = Time.frameCount;
			if (m_Wait != null && !m_Wait.m_Done) { return; }
			m_Wait = null;
			while (!m_Done && m_Stack.Count > 0) {
				IEnumerator top = m_Stack.Peek();
				if (!top.MoveNext()) {
					m_Stack.Pop();
				} else if (top.Current is IEnumerator nested) {
					m_Stack.Push(nested);
				} else {
					m_Wait = top.Current as Coroutine;
					return;
				}
			}
			m_Done = true;
		}
	}
}
