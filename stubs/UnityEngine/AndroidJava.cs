// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy: a device with no Java
// side. Calls are recorded and return defaults (a blank object where an object is asked for), unless another
// stand-in plays that Java class (Peers): then its C# method of the same name answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Java classes played by other stand-ins: class name, and the maker of the C# object whose
		/// methods answer the calls (given the constructor arguments).</summary>
		public static readonly Dictionary<string, Func<object[], object>> Peers = new Dictionary<string, Func<object[], object>>();

		private readonly object m_peer;

		/// <summary>Stand-in record: the methods and fields asked for, oldest first.</summary>
		public readonly List<string> Calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			if (Peers.TryGetValue(className, out Func<object[], object> make))
				m_peer = make(args);
		}

		protected AndroidJavaObject(string className, bool isClass)
		{
			ClassName = className;
		}

		public string ClassName { get; }

		public void Call(string methodName, params object[] args) => Answer(methodName, args);

		public T Call<T>(string methodName, params object[] args) => Result<T>(Answer(methodName, args));

		public void CallStatic(string methodName, params object[] args) => Answer(methodName, args);

		public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Answer(methodName, args));

		public T Get<T>(string fieldName) => Result<T>(Answer(fieldName, new object[0]));

		public T GetStatic<T>(string fieldName) => Result<T>(Answer(fieldName, new object[0]));

		public void Dispose() { }

		private object Answer(string name, object[] args)
		{
			Calls.Add(name);
			args = args ?? new object[0];
			MethodInfo m = m_peer?.GetType().GetMethods().FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			return m?.Invoke(m_peer, args);
		}

		private static T Result<T>(object value)
		{
			if (value is T t)
				return t;
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}

	public class AndroidJavaProxy
	{
		public readonly AndroidJavaClass javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = new AndroidJavaClass(javaInterface);
		}

		/// <summary>Java calling the interface: the proxy's C# method of that name and argument count answers.</summary>
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			return m?.Invoke(this, args) as AndroidJavaObject;
		}
	}
}
