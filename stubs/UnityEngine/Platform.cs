// Stand-in for Unity's platform calls (AndroidJavaClass/AndroidJavaObject, Ping), written for this game's headless
// build. There is no Java VM here: a call answers an empty string, a Java object that answers the same way (so
// chained calls go on), or the type's default. A ping tests no network: it is done at once.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		protected static T Answer<T>()
		{
			if (typeof(T) == typeof(string))
				return (T)(object)"";
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			return default(T);
		}

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public sealed class Ping
	{
		public Ping(string address) { }
		public bool isDone { get { return true; } }
	}
}
