// Stand-in for the game engine's Java bridge (AndroidJavaClass/Object/Runnable, AndroidJNI, jvalue).
// There is no Java here: each call is logged and answers the default value.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			UnityHost.Host.Record("Java " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			// Every call here only logs and gives default(T), whereas Unity runs the Java static
			// method and returns its result.
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}

		/// <summary>
		/// Empty here, whereas Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public struct jvalue
	{
		public IntPtr l;
	}

	public static class AndroidJNI
	{
		public static IntPtr FindClass(string name) { UnityHost.Host.Record("JNI FindClass " + name); return IntPtr.Zero; }
		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID) { return IntPtr.Zero; }
		public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr NewStringUTF(string s) { return IntPtr.Zero; }
		public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
		{
			UnityHost.Host.Record("JNI CallStaticBooleanMethod");
			return false;
		}
	}
}
