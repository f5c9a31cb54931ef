// Stands in for Unity's event system (UnityEngine.EventSystems): the pointer handlers and their
// event data; the host or a test calls the handlers.
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public class PointerEventData {
		public Vector2 position { get; set; }
	}
}
