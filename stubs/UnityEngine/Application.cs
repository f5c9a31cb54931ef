// Stands in for the Unity engine: Application, Screen, Time (simulated frames, no wall clock),
// Input, Debug (stdout) and Random, with their enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32 }

	public static class Application {
		// A 1x1 white PNG: there is no renderer to capture.
		static readonly byte[] s_BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

		// Set by the host or a test.
		public static string persistentDataPath { get; set; }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool isPlaying { get { return true; } }
		public static void Quit() { Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

		public static void CaptureScreenshot(string filename) {
			string path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, s_BlankPng);
			Debug.Log("Application.CaptureScreenshot " + path);
		}
	}

	public static class Screen {
		/// <summary>
		/// A fixed size, unlike Unity, which reports the current window or display resolution.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	// Advanced by the player one frame at a time; reset when a scene is loaded.
	public static class Time {
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		/// <summary>
		/// Unlike Unity, where time, realtimeSinceStartup and frameCount run on across scene loads,
		/// every clock restarts at zero and timeScale returns to 1.
		/// </summary>
		internal static void Reset() {
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance(float frameTime) {
			unscaledDeltaTime = frameTime;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frameTime;
			frameCount++;
		}
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
	}

	public static class Debug {
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
	}

	public static class Random {
		static System.Random s_Random = new System.Random();

		public static void InitState(int seed) { s_Random = new System.Random(seed); }

		// The upper bound is excluded; an empty range gives min.
		public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }
		/// <summary>
		/// The maximum is never returned, since NextDouble is below 1, while Unity's float Range
		/// includes it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
	}
}
