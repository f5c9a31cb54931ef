// Stands in for Unity's UI (UnityEngine.UI): graphics hold what they would draw, nothing is drawn.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour {
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic {
		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }

		// Placeholders have no size, so there is nothing to fit.
		public void SetNativeSize() { }
	}

	public class RawImage : Graphic {
		public Texture texture { get; set; }
	}

	// Same as the screen, so canvas units are pixels.
	public class CanvasScaler : Behaviour {
		public Vector2 referenceResolution { get; set; } = new Vector2(Screen.width, Screen.height);
	}
}
