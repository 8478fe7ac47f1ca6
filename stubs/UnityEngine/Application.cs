// Stand-in for Unity's UnityEngine.Application: an Android player; LoadLevel loads a scene the host registered (Host.AddScene).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Every URL OpenURL was given (nothing is opened).
		public static readonly List<string> openedURLs = new List<string>();

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static SystemLanguage systemLanguage => Host.systemLanguage;
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		// At the end of the current frame (at once outside a frame).
		public static void LoadLevel(string name) => Host.LoadLevel(name);

		public static void OpenURL(string url) => openedURLs.Add(url);
	}
}
