// Stand-in for Unity's serialized prefabs: builds a GameObject from a plain JSON description
// ({"components": [...], "fields": {...}, "children": [...]}) and deep-copies hierarchies for Instantiate,
// remapping references inside them. Serialized Object fields that nothing sets get a blank child named
// after the field carrying that component (missing art is a blank placeholder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Prefabs
	{
		private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static Type[] s_types;

		/// <summary>Creates a scene root named <paramref name="name"/> carrying the given scripts, their unset
		/// serialized fields filled with blank placeholders, then activates it (Awake, OnEnable).</summary>
		public static GameObject Spawn(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			go.m_activeSelf = false;
			foreach (Type t in components)
				go.AddComponentSilently(t);
			FillBlanks(go);
			go.SetActive(true);
			return go;
		}

		internal static Type FindType(string name)
		{
			if (s_types == null)
				s_types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
				{
					try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
				}).Where(t => typeof(Component).IsAssignableFrom(t)).ToArray();
			return s_types.FirstOrDefault(t => t.FullName == name) ?? s_types.FirstOrDefault(t => t.Name == name)
				?? throw new ArgumentException("No component type " + name);
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(InstanceFields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					// Public fields of any type are yielded here, so fields such as dictionaries
					// or interfaces are filled and copied to clones too, unlike Unity, which
					// serializes only types it supports and leaves other fields at their initial
					// values.
					if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
						yield return f;
				}
			}
		}

		internal static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, InstanceFields);
				if (f != null)
					return f;
			}
			return null;
		}

		internal static GameObject FromDescription(string name, JsonElement desc, bool asset)
		{
			GameObject go = new GameObject(name, true);
			Build(go, desc);
			FillBlanks(go);
			if (!asset)
			{
				go.m_isAsset = false;
				EngineLoop.RegisterRoot(go);
				EngineLoop.ActivateHierarchy(go);
			}
			return go;
		}

		private static void Build(GameObject go, JsonElement desc)
		{
			if (desc.TryGetProperty("active", out JsonElement active))
				go.m_activeSelf = active.GetBoolean();
			if (desc.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
					go.AddComponentSilently(FindType(c.GetString()));
			if (desc.TryGetProperty("children", out JsonElement children))
			{
				foreach (JsonElement child in children.EnumerateArray())
				{
					GameObject childObject = new GameObject(child.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
					childObject.transform.m_parent = go.transform;
					go.transform.m_children.Add(childObject.transform);
					Build(childObject, child);
				}
			}
			if (desc.TryGetProperty("fields", out JsonElement fields))
			{
				foreach (JsonProperty p in fields.EnumerateObject())
				{
					string fieldName = p.Name;
					Component target = null;
					FieldInfo field = null;
					int dot = fieldName.IndexOf('.');
					foreach (Component c in go.m_components)
					{
						if (dot > 0 && c.GetType().Name != fieldName.Substring(0, dot))
							continue;
						field = FindField(c.GetType(), dot > 0 ? fieldName.Substring(dot + 1) : fieldName);
						if (field != null)
						{
							target = c;
							break;
						}
					}
					if (field == null)
						throw new ArgumentException($"No field {fieldName} on {go.name}");
					field.SetValue(target, ConvertValue(p.Value, field.FieldType, go));
				}
			}
		}

		/// <summary>Converts a description value to a field's type: a child path or a Resources path for an
		/// Object, a number for an array's length (blank elements), a JSON object's fields for a plain
		/// serializable class, else the JSON value itself.</summary>
		internal static object ConvertValue(JsonElement value, Type type, GameObject owner)
		{
			if (typeof(Object).IsAssignableFrom(type))
				return value.ValueKind == JsonValueKind.Null ? null : ResolveObject(value.GetString(), type, owner);
			Type element = ElementType(type);
			if (element != null && (typeof(Object).IsAssignableFrom(element) || IsPlainSerializable(element)))
			{
				IList items;
				if (value.ValueKind == JsonValueKind.Number)
				{
					int count = value.GetInt32();
					items = NewList(type, element, count);
					for (int i = 0; i < count; i++)
						Set(items, i, Blank(element, owner, i.ToString()), type.IsArray);
				}
				else
				{
					JsonElement[] values = value.EnumerateArray().ToArray();
					items = NewList(type, element, values.Length);
					for (int i = 0; i < values.Length; i++)
						Set(items, i, ConvertValue(values[i], element, owner), type.IsArray);
				}
				return items;
			}
			if (value.ValueKind == JsonValueKind.Object && IsPlainSerializable(type))
			{
				object instance = Activator.CreateInstance(type, true);
				foreach (JsonProperty p in value.EnumerateObject())
				{
					FieldInfo field = FindField(type, p.Name) ?? throw new ArgumentException($"No field {p.Name} in {type.Name}");
					field.SetValue(instance, ConvertValue(p.Value, field.FieldType, owner));
				}
				return instance;
			}
			return JsonSerializer.Deserialize(value.GetRawText(), type, new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } });
		}

		/// <summary>A class of the game's that Unity serializes by value, field by field: [Serializable], not an
		/// Object, not one of the engine's own types.</summary>
		private static bool IsPlainSerializable(Type type) =>
			type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
			&& type.Assembly == typeof(Prefabs).Assembly && type.Namespace?.StartsWith("UnityEngine") != true;

		private static void Set(IList list, int i, object value, bool array)
		{
			if (array)
				list[i] = value;
			else
				list.Add(value);
		}

		private static IList NewList(Type type, Type element, int count) =>
			type.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);

		private static Type ElementType(Type type)
		{
			if (type.IsArray)
				return type.GetElementType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return type.GetGenericArguments()[0];
			return null;
		}

		private static Object ResolveObject(string path, Type type, GameObject owner)
		{
			Transform child = owner?.transform.Find(path);
			if (child != null)
				return typeof(Component).IsAssignableFrom(type) ? child.gameObject.GetComponent(type) : (Object)child.gameObject;
			Object loaded = Resources.Load(path, typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
			if (loaded is GameObject prefab && typeof(Component).IsAssignableFrom(type))
				return prefab.GetComponent(type);
			return loaded;
		}

		/// <summary>A blank placeholder for a serialized Object field: a child named after the field carrying
		/// the component, or a blank asset.</summary>
		private static Object Blank(Type type, GameObject owner, string name)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type.IsInterface)
					return null;
				Transform existing = owner.transform.Find(name);
				GameObject child = existing != null ? existing.gameObject : new GameObject(name, true);
				if (existing == null)
				{
					child.transform.m_parent = owner.transform;
					owner.transform.m_children.Add(child.transform);
					child.m_isAsset = owner.m_isAsset;
				}
				if (type == typeof(GameObject))
					return child;
				if (type == typeof(Transform))
					return child.transform;
				Component c = child.GetComponent(type) ?? child.AddComponentSilently(type);
				FillBlanks(child);
				return c;
			}
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}

		/// <summary>Gives every unset serialized field a Unity-like value: blank placeholders for Objects,
		/// empty arrays, lists and strings.</summary>
		internal static void FillBlanks(GameObject go)
		{
			foreach (Component c in go.m_components.ToList())
			{
				if (c is Transform)
					continue;
				foreach (FieldInfo f in SerializedFields(c.GetType()))
				{
					object current = f.GetValue(c);
					if (current is Object o && !ReferenceEquals(o, null))
						continue;
					if (current != null && !(current is Object))
						continue;
					Type t = f.FieldType;
					// A null field of a plain [Serializable] class type is left null here, unlike
					// Unity, which serializes such a field as a new instance.
					if (typeof(Object).IsAssignableFrom(t))
						f.SetValue(c, Blank(t, go, f.Name));
					else if (t == typeof(string))
						f.SetValue(c, "");
					else if (t.IsArray)
						f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(c, Activator.CreateInstance(t));
				}
			}
			foreach (Transform child in go.transform.m_children.ToList())
				FillBlanksOnce(child.gameObject);
		}

		private static void FillBlanksOnce(GameObject go)
		{
			foreach (Component c in go.m_components)
				if (!(c is Transform))
				{
					FillBlanks(go);
					return;
				}
			foreach (Transform child in go.transform.m_children.ToList())
				FillBlanksOnce(child.gameObject);
		}

		/// <summary>Deep copy of a hierarchy for Instantiate: serialized fields copied (plain serializable classes
		/// by value), references to objects inside the original remapped to their copies.</summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(original, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component src && !(src is Transform))
					CopyFields(src, (Component)pair.Value, map);
			copy.name = original.name + "(Clone)";
			if (parent != null)
			{
				copy.transform.m_parent = parent;
				parent.transform.m_children.Add(copy.transform);
				copy.m_isAsset = parent.gameObject.m_isAsset;
			}
			else
			{
				copy.m_isAsset = false;
				EngineLoop.RegisterRoot(copy);
			}
			SetAsset(copy, copy.m_isAsset);
			EngineLoop.ActivateHierarchy(copy);
			return copy;
		}

		private static void SetAsset(GameObject go, bool asset)
		{
			go.m_isAsset = asset;
			foreach (Transform child in go.transform.m_children)
				SetAsset(child.gameObject, asset);
		}

		private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component componentCopy = go.AddComponentSilently(c.GetType());
				if (c is Behaviour b)
					((Behaviour)componentCopy).m_enabled = b.m_enabled;
				map[c] = componentCopy;
			}
			foreach (Transform child in src.transform.m_children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.m_parent = go.transform;
				go.transform.m_children.Add(childCopy.transform);
			}
			return go;
		}

		private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			// A [Serializable] class that fails IsPlainSerializable, such as one from another
			// assembly or the UnityEngine namespace, keeps the same instance in the clone here,
			// unlike Unity, which copies it by value.
			if (value != null && IsPlainSerializable(value.GetType()))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo f in SerializedFields(value.GetType()))
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}

		internal static ScriptableObject CloneScriptable(ScriptableObject so)
		{
			ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
			// Every instance field is copied, including private fields that are not serialized,
			// and by reference, so lists and class instances are shared with the original, unlike
			// Unity, which copies only serialized fields and copies serializable classes by value.
			for (Type t = so.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(InstanceFields))
					if (!f.IsLiteral)
						f.SetValue(copy, f.GetValue(so));
			copy.name = so.name + "(Clone)";
			return copy;
		}
	}
}
