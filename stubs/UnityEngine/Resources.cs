// Stand-in for UnityEngine.Resources, TextAsset, ScriptableObject and the art types: Resources.Load reads
// the Resources folder copied next to the program (text tables, JSON settings, prefab descriptions);
// art, sound and animation clips are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }

		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; } = "";

		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);

		public override string ToString() => text;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			EngineLoop.Invoke(so, "Awake");
			EngineLoop.Invoke(so, "OnEnable");
			return so;
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object { }

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with the given name; Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		public Material() { }
		/// <summary>
		/// Only the shader is copied here; Unity's copy constructor also copies the source
		/// material's properties.
		/// </summary>
		public Material(Material source) { shader = source?.shader; }
		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public float GetFloat(string property) => m_values.TryGetValue(property, out object v) && v is float f ? f : 0f;
		public void SetFloat(string property, float value) => m_values[property] = value;
		public void SetVector(string property, Vector4 value) => m_values[property] = value;
		public Vector4 GetVector(string property) => m_values.TryGetValue(property, out object v) && v is Vector4 f ? f : Vector4.zero;
		public void SetColor(string property, Color value) => m_values[property] = value;
		public void SetTexture(string property, Texture value) => m_values[property] = value;
	}

	public class Font : Object { }

	public static class Resources
	{
		private static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		/// <summary>Where the Resources folder lies; defaults to the one copied next to the program.</summary>
		public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			if ((type == typeof(Object) || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab.json"))
			{
				GameObject prefab = LoadPrefab(path, file + ".prefab.json");
				return typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".json"))
				return LoadScriptable(type, File.ReadAllText(file + ".json"), path);
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".csv", ".txt", ".json", ".bytes" })
					if (File.Exists(file + ext))
						return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
				return null;
			}
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
				return null;
			// A type with no matching file still gets a blank, named instance here, where Unity
			// returns null for a missing asset.
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = Path.GetFileName(path);
			return blank;
		}

		/// <summary>
		/// Gives at most the single asset at path; Unity loads every asset of the type in that
		/// folder.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			T one = Load<T>(path);
			return one == null ? new T[0] : new[] { one };
		}

		/// <summary>
		/// Does nothing here; Unity frees assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		public static AsyncOperation UnloadUnusedAssetsAsync()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}

		private static GameObject LoadPrefab(string path, string file)
		{
			if (!s_prefabs.TryGetValue(path, out GameObject prefab) || prefab == null)
			{
				prefab = Prefabs.FromDescription(Path.GetFileName(path), JsonDocument.Parse(File.ReadAllText(file)).RootElement, true);
				s_prefabs[path] = prefab;
			}
			return prefab;
		}

		internal static ScriptableObject LoadScriptable(Type type, string json, string path)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = Path.GetFileName(path);
			foreach (JsonProperty p in JsonDocument.Parse(json).RootElement.EnumerateObject())
			{
				FieldInfo f = Prefabs.FindField(type, p.Name);
				if (f != null)
					f.SetValue(so, Prefabs.ConvertValue(p.Value, f.FieldType, null));
			}
			EngineLoop.Invoke(so, "OnEnable");
			return so;
		}
	}
}
