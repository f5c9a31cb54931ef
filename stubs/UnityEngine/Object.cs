// Stands in for the Unity engine: UnityEngine.Object, GameObject and Component. Live objects and
// components are kept in the player's scene registry (UnityPlayer), oldest first.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object {
		internal bool m_Destroyed;
		string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static void Destroy(Object obj) {
			if ((object)obj != null) { obj.DestroyNow(); }
		}

		// The player's LoadScene starts afresh and destroys every object, these too.
		public static void DontDestroyOnLoad(Object target) { }

		// Every scene component, inactive ones too, oldest first.
		public static Object FindObjectOfType(Type type) { return UnityPlayer.s_Components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return UnityPlayer.s_Components.OfType<T>().ToArray(); }

		internal virtual void DestroyNow() { m_Destroyed = true; }

		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.m_Destroyed;
			bool bNull = (object)b == null || b.m_Destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object obj) { return obj != null; }
		public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public class GameObject : Object {
		internal readonly List<Component> m_Components = new List<Component>();
		readonly Transform m_Transform;
		bool m_ActiveSelf = true;

		public GameObject(string name) {
			this.name = name;
			UnityPlayer.s_Objects.Add(this);
			m_Transform = (Transform)Attach(new RectTransform());
		}

		// Always a RectTransform.
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy {
			get { return m_ActiveSelf && ((object)m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy) { Propagate(value); }
		}

		// OnEnable (Awake first if it never ran) or OnDisable down the objects that changed.
		void Propagate(bool active) {
			foreach (MonoBehaviour behaviour in m_Components.OfType<MonoBehaviour>().ToArray()) {
				if (active) {
					behaviour.Wake();
				} else {
					behaviour.Sleep(true);
				}
			}
			foreach (Transform child in m_Transform.m_Children.ToArray()) {
				if (child.gameObject.m_ActiveSelf) { child.gameObject.Propagate(active); }
			}
		}

		Component Attach(Component component) {
			component.m_GameObject = this;
			m_Components.Add(component);
			UnityPlayer.s_Components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Awake and OnEnable run at once on an active object (else on its first activation).
		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) { return m_Transform; }
			Component component = Attach((Component)Activator.CreateInstance(type, true));
			(component as MonoBehaviour)?.Wake();
			return component;
		}

		public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

		// Self first, then the children depth first, inactive ones included.
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < m_Transform.childCount; i++) {
				found = m_Transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		// Calls the method (private too) on every component of the object, with the value when it takes one.
		public void SendMessage(string methodName, object value) {
			foreach (Component c in m_Components.ToArray()) {
				if (!UnityPlayer.Call(c, methodName, new object[] { value })) { UnityPlayer.Call(c, methodName); }
			}
		}

		internal override void DestroyNow() {
			if (m_Destroyed) { return; }
			SetActive(false); // OnDisable, as Unity calls it on a destroyed object
			m_Destroyed = true;
			foreach (Transform child in m_Transform.m_Children.ToArray()) { child.gameObject.DestroyNow(); }
			foreach (Component c in m_Components.ToArray()) { c.DestroyNow(); }
			m_Transform.SetParent(null);
			UnityPlayer.s_Objects.Remove(this);
		}
	}

	public class Component : Object {
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

		internal override void DestroyNow() {
			if (m_Destroyed) { return; }
			m_Destroyed = true;
			m_GameObject.m_Components.Remove(this);
			UnityPlayer.s_Components.Remove(this);
			(this as MonoBehaviour)?.StopAllCoroutines();
		}
	}
}
