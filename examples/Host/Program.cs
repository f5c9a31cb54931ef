/*
 * Reads an input script from the file named by the first argument, or from stdin, and plays it
 * against the game scene. Before the scene loads it picks a save folder and starts a local
 * S3Server in its own temporary folder, because Scene.Load needs both. Each line that is not blank
 * and not a # comment is echoed and passed to Run, which dispatches on the first word. Click and
 * Call find their target with FindObject and reach members by reflection; Invoke picks the method
 * and Parse turns each word into a parameter value. The finally block stops the S3Server even when
 * a line throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Does the engine's part: loads the scene, runs frames at 30 a second and plays an input
	/// script (the first argument, else stdin) against it. The second argument is the save folder.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string script = args.Length > 0 ? File.ReadAllText(args[0]) : Console.In.ReadToEnd();
			// A folder named "game-save-" plus a fresh 32-digit GUID is new on every run, so
			// GameSystem finds no save files and starts from default data.
			string saveFolder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));
			var s3 = new S3Server();
			// The server must be running before Scene.Load, which points S3Manager at s3.Url.
			s3.Start(Path.Combine(Path.GetTempPath(), "game-s3-" + Guid.NewGuid().ToString("N")));
			try
			{
				Console.WriteLine("save data: " + saveFolder);
				Scene.Load(saveFolder, s3.Url);
				foreach (string raw in script.Split('\n'))
				{
					// Trim also removes the '\r' left by Windows line endings after splitting on
					// '\n'.
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#"))
					{
						continue;
					}
					Console.WriteLine("> " + line);
					// RemoveEmptyEntries keeps repeated spaces from producing empty words.
					Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
				}
			}
			finally
			{
				s3.Stop();
			}
			return 0;
		}

		static void Run(string[] words)
		{
			// Words after the command and its target are method arguments; for "call
			// GameSystem.Reset false", args is ["false"].
			string[] args = words.Skip(2).ToArray();
			switch (words[0])
			{
				case "frames":
					// Each frame is followed by a real sleep of FrameTime seconds, converted to
					// milliseconds, so wall-clock time also passes between frames.
					for (int i = 0; i < int.Parse(words[1]); i++)
					{
						UnityPlayer.Frame();
						Thread.Sleep((int)(UnityPlayer.FrameTime * 1000f));
					}
					break;
				case "click":
					Click(words[1], args);
					break;
				case "call":
					Call(words[1], args);
					break;
				case "key":
					// The key name must be a KeyCode member name, such as "Escape"; one frame runs
					// straight after the press.
					UnityPlayer.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					UnityPlayer.Frame();
					break;
				case "focus":
					UnityPlayer.Focus(bool.Parse(words[1]));
					break;
				case "online":
					// "online true" makes the network reachable over a local network, and "online
					// false" makes it unreachable.
					Application.internetReachability = bool.Parse(words[1]) ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
					break;
				case "show":
					// "show" with no type name prints every text in the scene.
					Show(words.Length > 1 ? FindObject(words[1]).gameObject : null);
					break;
				default:
					// The exception ends the script; the finally block in Main still stops the
					// server.
					throw new ArgumentException("unknown line: " + string.Join(" ", words));
			}
		}

		/// <summary>
		/// A button: a public method of the scene's object of that type, only while it is shown.
		/// </summary>
		static void Click(string target, string[] args)
		{
			// Only the first two parts are used, "Type.Method"; any later parts are ignored.
			string[] parts = target.Split('.');
			Component component = FindObject(parts[0]);
			// A hidden object is not clicked, just as a button that is not on screen cannot be
			// pressed.
			if (!component.gameObject.activeInHierarchy)
			{
				Console.WriteLine("  (" + parts[0] + " is not shown)");
				return;
			}
			Invoke(component, parts[1], args);
		}

		/// <summary>
		/// The play logic's calls: Type.Method or Type.Getter.Method on the scene's object; a last
		/// name that is a field or property prints its value.
		/// </summary>
		static void Call(string target, string[] args)
		{
			string[] parts = target.Split('.');
			object obj = FindObject(parts[0]);
			for (int i = 1; i < parts.Length; i++)
			{
				// Takes the first public instance member with that name; a name with no such
				// member makes the index throw.
				MemberInfo member = obj.GetType().GetMember(parts[i], BindingFlags.Public | BindingFlags.Instance)[0];
				if (member is FieldInfo field)
				{
					obj = field.GetValue(obj);
				}
				else if (member is PropertyInfo property)
				{
					obj = property.GetValue(obj);
				}
				else
				{
					// Only the last method in the chain gets the line's arguments; earlier ones
					// are called with none. "call GameSystem.GetUserData.Jewel" calls GetUserData,
					// then reads Jewel from the UserData it returns.
					obj = Invoke(obj, parts[i], i == parts.Length - 1 ? args : new string[0]);
				}
			}
			// Void methods yield null from MethodInfo.Invoke, so they print nothing.
			if (obj != null)
			{
				Console.WriteLine("  = " + obj);
			}
		}

		static object Invoke(object obj, string name, string[] args)
		{
			// Picks the first method with this name that can take this many words, where every
			// parameter without a word is optional. Among overloads that both fit, whichever
			// GetMethods lists first wins.
			MethodInfo method = obj.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length >= args.Length
				&& m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
			ParameterInfo[] parameters = method.GetParameters();
			// Trailing parameters that get no word take their declared default values.
			object[] values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			return method.Invoke(obj, values);
		}

		static object Parse(string text, Type type)
		{
			if (type == typeof(Vector3))
			{
				// A Vector3 is written "x,y,z" with invariant-culture numbers, for example
				// "1,2.5,0".
				float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(xyz[0], xyz[1], xyz[2]);
			}
			// Enums are parsed by member name; other types go through Convert.ChangeType, so "3"
			// becomes an int and "true" becomes a bool.
			return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		static Component FindObject(string typeName)
		{
			// The name is looked up first in the game's assembly, then in UnityPlayer's, and must
			// be the type's full name.
			Type type = typeof(GameMain).Assembly.GetType(typeName) ?? typeof(UnityPlayer).Assembly.GetType(typeName);
			var found = (Component)UnityEngine.Object.FindObjectOfType(type);
			if (found == null)
			{
				// When FindObjectOfType returns null, this falls back to the static Instance
				// property on the type's base class, which is Singleton<T>.Instance for a
				// singleton.
				found = (Component)type.BaseType.GetProperty("Instance").GetValue(null);
			}
			return found;
		}

		/// <summary>
		/// Prints the texts of the active objects under root (the whole scene without one): what
		/// the screen shows.
		/// </summary>
		static void Show(GameObject root)
		{
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			{
				if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text) && (root == null || IsUnder(text.transform, root.transform)))
				{
					// Each text is printed as "  [Parent/Name] text".
					Console.WriteLine("  [" + text.transform.parent.name + "/" + text.name + "] " + text.text);
				}
			}
		}

		static bool IsUnder(Transform transform, Transform root)
		{
			// The walk starts at the text's own transform, so a root that is the text's own object
			// also counts as under it.
			for (; transform != null; transform = transform.parent)
			{
				if (transform == root)
				{
					return true;
				}
			}
			return false;
		}
	}
}
