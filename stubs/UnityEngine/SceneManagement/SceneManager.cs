// Stand-in for UnityEngine.SceneManagement: a scene is a name the start registers with code that creates
// its root objects; loading one destroys what DontDestroyOnLoad does not keep.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name { get; internal set; }

		public bool IsValid() => name != null;
	}

	public static class SceneManager
	{
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly List<(string name, AsyncOperation op)> s_loads = new List<(string, AsyncOperation)>();
		private static Scene s_active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>Registers the code that creates a scene's root objects.</summary>
		public static void RegisterScene(string name, Action build) => s_scenes[name] = build;

		public static Scene GetActiveScene() => s_active;

		public static void LoadScene(string sceneName)
		{
			AsyncOperation op = LoadSceneAsync(sceneName);
			op.m_progress = 0.9f;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!s_scenes.ContainsKey(sceneName))
				throw new ArgumentException("Scene '" + sceneName + "' is not registered");
			AsyncOperation op = new AsyncOperation();
			s_loads.Add((sceneName, op));
			return op;
		}

		/// <summary>Loading advances each frame; it holds at 0.9 until activation is allowed.</summary>
		internal static void Tick()
		{
			foreach ((string name, AsyncOperation op) in s_loads)
				if (op.m_progress < 0.9f)
					op.m_progress = Math.Min(0.9f, op.m_progress + 0.3f);
		}

		internal static void EndOfFrame()
		{
			foreach ((string name, AsyncOperation op) load in s_loads.ToArray())
			{
				if (load.op.m_progress < 0.9f || !load.op.allowSceneActivation)
					continue;
				s_loads.Remove(load);
				Load(load.name);
				load.op.Finish();
			}
		}

		private static void Load(string name)
		{
			EngineLoop.UnloadScene();
			s_active = new Scene { name = name };
			s_scenes[name]();
			sceneLoaded?.Invoke(s_active, LoadSceneMode.Single);
		}

		internal static void Reset()
		{
			s_loads.Clear();
			s_scenes.Clear();
			s_active = default(Scene);
		}
	}
}
