using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The game's one scene as the editor would hold it: GameMain and the singletons that have
	/// serialized fields, filled by the engine stand-in's player.
	/// </summary>
	public static class Scene
	{
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
		{
			{ "m_LifeObjects", 4 },
			{ "m_RankSprites", 6 },
			{ "m_ResultUsedGimicObjects", 4 },
			{ "m_BGMList", Enum.GetValues(typeof(BGMLIST)).Length - 1 },
			{ "m_SEList", Enum.GetValues(typeof(SOUNDLIST)).Length },
			{ "m_GimicIconSprites", MasterData.Gimics.ToArray().Length },
			{ "m_ResultIconTextures", 17 },
			{ "m_ComboEffectObject", 5 },
		};

		/// <summary>
		/// Loads the scene with its save data in saveFolder and S3Manager pointed at s3Url.
		/// </summary>
		public static GameObject[] Load(string saveFolder, string s3Url)
		{
			Directory.CreateDirectory(saveFolder);
			Application.persistentDataPath = saveFolder;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			var roots = new List<Type> { typeof(GameMain) };
			roots.AddRange(typeof(GameMain).Assembly.GetTypes().Where(IsSingletonWithFields));
			GameObject[] scene = UnityPlayer.LoadScene(ArrayLengths, new[] { typeof(DialogComponent) }, roots.ToArray());

			var analytics = new GameObject("GoogleAnalyticsV4");
			analytics.transform.SetParent(Singleton<GoogleAnalyticsManager>.Instance.transform);
			analytics.AddComponent<GoogleAnalyticsV4>();
			typeof(S3Manager).GetField("m_ServiceUrl", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Singleton<S3Manager>.Instance, s3Url);
			return scene;
		}

		static bool IsSingletonWithFields(Type type)
		{
			if (type.IsAbstract || type.BaseType == null || !type.BaseType.IsGenericType || type.BaseType.GetGenericTypeDefinition() != typeof(Singleton<>))
			{
				return false;
			}
			return type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.Any(f => f.IsDefined(typeof(SerializeField)));
		}
	}
}
