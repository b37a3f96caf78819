// The start's part of Unity: registers the scenes, runs frames, lists the screen and delivers clicks.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class GameHost
	{
		public const string LoadingScene = "LoadingScene";
		public const string MainScene = "MainScene";
		public const string DemoScene = "Demo";

		/// <summary>Registers the scenes and loads the first one (the loading scene, or the GDPR plug-in's demo), saving under saveFolder.</summary>
		public static void Start(string saveFolder, string firstScene = LoadingScene)
		{
			EngineLoop.Reset();
			Application.persistentDataPath = saveFolder;
			SceneManager.RegisterScene(LoadingScene, () => Prefabs.Spawn("InitView", typeof(InitView)));
			SceneManager.RegisterScene(MainScene, () => Prefabs.Spawn("GameManager", typeof(GameManager)));
			SceneManager.RegisterScene(DemoScene, () => Prefabs.Spawn("Demo", typeof(Demo)));
			SceneManager.LoadScene(firstScene);
			EngineLoop.Frame(0f);
		}

		public static void Step(float deltaTime) => EngineLoop.Frame(deltaTime);

		/// <summary>Quits as Unity does: OnApplicationQuit on every script, then PlayerPrefs are saved.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
				mb.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
			PlayerPrefs.Save();
		}

		/// <summary>The object at a path under the UI root, or under the scene's roots; "name#2" is the second of
		/// the siblings with that name.</summary>
		public static GameObject Find(string path)
		{
			foreach (GameObject root in EngineLoop.RootObjects)
			{
				if (root.name == path)
					return root;
				Transform t = Walk(root.transform, path.StartsWith(root.name + "/") ? path.Substring(root.name.Length + 1) : path);
				if (t != null)
					return t.gameObject;
			}
			return null;
		}

		private static Transform Walk(Transform t, string path)
		{
			foreach (string segment in path.Split('/'))
			{
				int hash = segment.LastIndexOf('#');
				int nth = 1;
				string name = hash > 0 && int.TryParse(segment.Substring(hash + 1), out nth) ? segment.Substring(0, hash) : segment;
				if (name == segment)
					nth = 1;
				t = t.Cast<Transform>().Where(child => child.name == name).Skip(nth - 1).FirstOrDefault();
				if (t == null)
					return null;
			}
			return t;
		}

		/// <summary>A click on the object at a path, delivered inside the next frame's update as NGUI's camera does.</summary>
		public static bool Click(string path)
		{
			GameObject go = Find(path);
			if (go == null || !go.activeInHierarchy)
				return false;
			EngineLoop.DeliverInUpdate(() =>
			{
				if (go != null && go.activeInHierarchy)
					go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			});
			return true;
		}

		/// <summary>Puts the text into the input field at that path, as typing would.</summary>
		public static bool Type(string path, string text)
		{
			GameObject go = Find(path);
			UIInput input = go != null && go.activeInHierarchy ? go.GetComponent<UIInput>() : null;
			if (input == null)
				return false;
			input.value = text;
			return true;
		}

		/// <summary>The active objects with their label texts, sprites, input texts and whether they take a click.</summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject root in EngineLoop.RootObjects)
				List(root, "", sb);
			return sb.ToString();
		}

		private static void List(GameObject go, string path, StringBuilder sb)
		{
			if (!go.activeInHierarchy)
				return;
			Transform parent = go.transform.parent;
			int nth = parent == null ? 1 : parent.Cast<Transform>().TakeWhile(child => child != go.transform).Count(child => child.name == go.name) + 1;
			string name = nth > 1 ? go.name + "#" + nth : go.name;
			path = path.Length == 0 ? name : path + "/" + name;
			StringBuilder line = new StringBuilder();
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.text.Length > 0)
				line.Append(" label=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null)
				line.Append(" sprite=").Append(sprite.spriteName).Append(sprite.fillAmount < 1f ? $" fill={sprite.fillAmount:0.00}" : "");
			UIInput input = go.GetComponent<UIInput>();
			if (input != null)
				line.Append(" input=\"").Append(input.value).Append('"');
			if (go.GetComponents<MonoBehaviour>().Any(mb => ClickReceivers.TakesClick(mb)))
				line.Append(" [click]");
			if (line.Length > 0 || go.transform.parent == null)
				sb.Append(path).Append(line).Append('\n');
			foreach (Transform child in go.transform)
				List(child.gameObject, path, sb);
		}
	}

	internal static class ClickReceivers
	{
		public static bool TakesClick(MonoBehaviour mb) =>
			mb.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null;
	}
}
