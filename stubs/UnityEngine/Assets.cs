// Stands in for the Unity engine: audio (AudioSource logs what it plays, nothing is heard), blank
// asset placeholders (Sprite, Texture, Texture2D, Font), TextAsset, Resources and JsonUtility.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	// Its time runs on with the frames while it plays (unscaled, as audio is).
	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Debug.Log("Play " + clip.name);
		}

		public void Stop() { isPlaying = false; time = 0f; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("PlayOneShot " + clip.name); }
	}

	public class TextAsset : Object {
		internal TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public static class Resources {
		// Only text: <app base dir>/Resources/<path>.json, else .txt; null when missing.
		public static T Load<T>(string path) where T : Object {
			if (typeof(T) != typeof(TextAsset)) {
				return null;
			}
			foreach (string extension in new[] { ".json", ".txt" }) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file)) {
					return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}
	}

	public static class JsonUtility {
		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_Options); }
	}
}
