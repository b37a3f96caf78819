// Stand-in for UnityEngine.Application, Screen, Debug, Random and RuntimePlatform: this machine's answers.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}

	public static class Application
	{
		private static string s_persistentDataPath;

		public static string version { get; set; } = "1.0.0";

		public static string identifier { get; set; } = "com.game.idle";

		public static string productName { get; set; } = "Game";

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static bool isEditor => false;

		public static bool isMobilePlatform => false;

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static int targetFrameRate { get; set; } = 60;

		public static bool runInBackground { get; set; }

		/// <summary>The save folder; the start or a test sets it.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
					s_persistentDataPath = System.IO.Path.Combine(Environment.CurrentDirectory, "save");
				return s_persistentDataPath;
			}
			set
			{
				s_persistentDataPath = value;
				PlayerPrefs.Reload();
			}
		}

		public static string dataPath => AppContext.BaseDirectory;

		public static string streamingAssetsPath => System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		/// <summary>URLs asked to open, newest last.</summary>
		public static readonly System.Collections.Generic.List<string> OpenedUrls = new System.Collections.Generic.List<string>();

		public static void OpenURL(string url)
		{
			// Unlike Unity, nothing is opened here: the address is only recorded in OpenedUrls and
			// logged.
			OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}

		public static event Action<string, string, LogType> logMessageReceived;

		internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);

		/// <summary>Set by Quit; the start stops when it sees it.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>
		/// Unlike Unity, Quit ends nothing by itself.
		/// </summary>
		public static void Quit() => QuitRequested = true;
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;

		public static int height { get; set; } = 1280;

		public static float dpi => 320f;

		public static bool fullScreen { get; set; } = true;

		public static int sleepTimeout { get; set; }
	}

	public static class Debug
	{
		/// <summary>When false, Log and LogWarning print nothing (errors still print).</summary>
		public static bool Verbose { get; set; } = true;

		public static bool isDebugBuild => false;

		public static void Log(object message)
		{
			if (Verbose)
				Console.Error.WriteLine("[Log] " + message);
			Application.RaiseLog(message?.ToString(), "", LogType.Log);
		}

		public static void Log(object message, Object context) => Log(message);

		public static void LogWarning(object message)
		{
			if (Verbose)
				Console.Error.WriteLine("[Warning] " + message);
			Application.RaiseLog(message?.ToString(), "", LogType.Warning);
		}

		public static void LogWarning(object message, Object context) => LogWarning(message);

		public static void LogError(object message)
		{
			Console.Error.WriteLine("[Error] " + message);
			Application.RaiseLog(message?.ToString(), "", LogType.Error);
		}

		public static void LogError(object message, Object context) => LogError(message);

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("[Exception] " + exception);
			Application.RaiseLog(exception.Message, exception.StackTrace, LogType.Exception);
		}

		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		public static void InitState(int seed) => s_random = new System.Random(seed);

		public static float value => (float)s_random.NextDouble();

		/// <summary>
		/// Gives values from min up to but not including max, while Unity's float Range can also
		/// return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);

		public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);
	}
}
