// Stands in for the Unity engine's own player, the part no script calls: it loads a scene (builds
// the objects and fills their serialized fields as the editor's saved scene would) and runs its
// frames. There is no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class UnityPlayer {
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static bool s_Loading;

		const BindingFlags DECLARED = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static IDictionary<string, int> s_ArrayLengths;
		static ICollection<Type> s_OnOwnObject;

		// Destroys the previous scene, resets Time, Input and Social, builds one root object per
		// type with its fields filled, then runs Awake and OnEnable on every component in creation order.
		public static GameObject[] LoadScene(IDictionary<string, int> arrayLengths, ICollection<Type> onOwnObject, params Type[] rootTypes) {
			foreach (GameObject obj in s_Objects.ToArray()) { Object.Destroy(obj); }
			s_Coroutines.Clear();
			Time.Reset();
			Input.s_Down.Clear();
			Social.Reset();
			s_ArrayLengths = arrayLengths ?? new Dictionary<string, int>();
			s_OnOwnObject = onOwnObject ?? Type.EmptyTypes;
			GameObject[] roots = new GameObject[rootTypes.Length];
			s_Loading = true;
			try {
				for (int i = 0; i < rootTypes.Length; i++) {
					roots[i] = new GameObject(rootTypes[i].Name);
					Fill(roots[i].AddComponent(rootTypes[i]));
				}
			} finally {
				s_Loading = false;
			}
			foreach (MonoBehaviour behaviour in s_Components.OfType<MonoBehaviour>().ToArray()) { behaviour.Wake(); }
			return roots;
		}

		// The [SerializeField] fields (and public fields) of component, GameObject and asset types;
		// an array gets arrayLengths[field name] elements, 2 by default.
		static void Fill(Component owner) {
			for (Type type = owner.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(DECLARED)) {
					Type fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
					if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || !IsFilled(fieldType)) { continue; }
					if (!field.FieldType.IsArray) {
						field.SetValue(owner, Make(owner, fieldType, field.Name));
						continue;
					}
					int length;
					if (!s_ArrayLengths.TryGetValue(field.Name, out length)) { length = 2; }
					Array array = Array.CreateInstance(fieldType, length);
					for (int i = 0; i < length; i++) { array.SetValue(Make(owner, fieldType, field.Name + "_" + i), i); }
					field.SetValue(owner, array);
				}
			}
		}

		static bool IsFilled(Type type) {
			return typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Sprite)
				|| type == typeof(AudioClip) || type == typeof(Font) || typeof(Texture).IsAssignableFrom(type);
		}

		// A component on the owner's own object (onOwnObject types), else on a child object named
		// after the field; a GameObject child; or a blank asset placeholder.
		static object Make(Component owner, Type type, string name) {
			if (s_OnOwnObject.Contains(type)) {
				Component own = owner.gameObject.GetComponent(type);
				if ((object)own == null) { Fill(own = owner.gameObject.AddComponent(type)); }
				return own;
			}
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) {
				Object asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			GameObject child = new GameObject(name);
			child.transform.SetParent(owner.transform);
			if (type == typeof(GameObject)) { return child; }
			Component component = child.AddComponent(type);
			if (component is Canvas) {
				child.AddComponent<CanvasScaler>();
				child.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			}
			Fill(component);
			return component;
		}

		// Time advances, Start then Update on active and enabled behaviours, then one coroutine step.
		public static void Frame() {
			Time.Advance(FrameTime);
			MonoBehaviour[] behaviours = s_Components.OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour behaviour in behaviours) { StartOnce(behaviour); }
			foreach (MonoBehaviour behaviour in behaviours) {
				if (StartOnce(behaviour)) { Call(behaviour, "Update"); }
			}
			foreach (AudioSource source in s_Components.OfType<AudioSource>().Where(s => s.isPlaying)) {
				source.time += Time.unscaledDeltaTime;
			}
			foreach (Coroutine coroutine in s_Coroutines.ToArray()) {
				if (!coroutine.m_Done && coroutine.m_Frame != Time.frameCount && coroutine.m_Owner.gameObject.activeInHierarchy) { coroutine.Step(); }
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
			Input.s_Down.Clear();
		}

		static bool StartOnce(MonoBehaviour behaviour) {
			if (behaviour.Runs && !behaviour.m_Started) {
				behaviour.m_Started = true;
				Call(behaviour, "Start");
			}
			return behaviour.Runs;
		}

		public static void RunFrames(int count) {
			for (int i = 0; i < count; i++) { Frame(); }
		}

		public static void Focus(bool hasFocus) { Send("OnApplicationFocus", hasFocus); }
		public static void Pause(bool paused) { Send("OnApplicationPause", paused); }

		// GetKeyDown(key) is true during the next frame.
		public static void PressKey(KeyCode key) { Input.s_Down.Add(key); }

		static void Send(string methodName, bool value) {
			foreach (MonoBehaviour behaviour in s_Components.OfType<MonoBehaviour>().ToArray()) {
				if (behaviour.Runs) { Call(behaviour, methodName, value); }
			}
		}

		// Calls the instance method (private too, base types too) that takes that many arguments;
		// false when there is none. Exceptions from the game come through unwrapped.
		internal static bool Call(object target, string methodName, params object[] args) {
			var key = (target.GetType(), methodName, args.Length);
			MethodInfo method;
			if (!s_Methods.TryGetValue(key, out method)) {
				for (Type type = target.GetType(); type != null && method == null; type = type.BaseType) {
					method = type.GetMethods(DECLARED).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
				}
				s_Methods[key] = method;
			}
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return method != null;
		}
	}
}
