// Stands in for the Unity engine: Transform, RectTransform (position and scale, no rotation),
// RectTransformUtility, Canvas and Camera. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component {
		internal readonly List<Transform> m_Children = new List<Transform>();
		Transform m_Parent;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		// Keeps the world position and scale, as Unity's SetParent does by default.
		public void SetParent(Transform parent) {
			Vector3 world = position;
			Vector3 scale = lossyScale;
			m_Parent?.m_Children.Remove(this);
			m_Parent = parent;
			parent?.m_Children.Add(this);
			position = world;
			localScale = Divide(scale, (object)parent == null ? Vector3.one : parent.lossyScale);
		}

		public Vector3 position {
			get { return (object)m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		internal Vector3 lossyScale {
			get { return (object)m_Parent == null ? localScale : Multiply(m_Parent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 inParent = localPosition + Multiply(localScale, point);
			return (object)m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
		}

		internal Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 inParent = (object)m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			return Divide(inParent - localPosition, localScale);
		}

		static Vector3 Multiply(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
	}

	public class RectTransform : Transform { }

	public static class RectTransformUtility {
		// No camera projection: the screen point is taken into the rectangle's local space.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}
	}

	// The player places a scene's canvas at the centre of the screen.
	public class Canvas : Behaviour {
		public Camera worldCamera { get; set; }
	}

	public class Camera : Behaviour { }
}
