// Stand-in for UnityEngine's AndroidJavaClass/AndroidJavaObject (engine not rebuilt): the Java plugin is missing, so every call is recorded in UnityEngine.StandIn.AndroidBridge and answers a default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string javaName;

		public AndroidJavaObject(string className, params object[] args)
			: this(className)
		{
			StandIn.AndroidBridge.Record(className, "<init>", false, args);
		}

		// A Java object reached from another (a field or a call result), named "<owner>.<member>".
		internal AndroidJavaObject(string javaName)
		{
			this.javaName = javaName;
		}

		/// <summary>
		/// Returns default(T) (0, false or null, including for strings), or, for an
		/// AndroidJavaObject or AndroidJavaClass result, a new object named owner.member with no
		/// Java object behind it; Unity instead returns what the Java method or field gives.
		/// </summary>
		static T Answer<T>(string owner, string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(owner + "." + member);
			}
			if (typeof(T) == typeof(AndroidJavaClass))
			{
				return (T)(object)new AndroidJavaClass(owner + "." + member, false);
			}
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			StandIn.AndroidBridge.Record(javaName, methodName, false, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			StandIn.AndroidBridge.Record(javaName, methodName, false, args);
			return Answer<T>(javaName, methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			StandIn.AndroidBridge.Record(javaName, methodName, true, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			StandIn.AndroidBridge.Record(javaName, methodName, true, args);
			return Answer<T>(javaName, methodName);
		}

		public T Get<T>(string fieldName)
		{
			StandIn.AndroidBridge.Record(javaName, "get " + fieldName, false, new object[0]);
			return Answer<T>(javaName, fieldName);
		}

		public void Set<T>(string fieldName, T val)
		{
			StandIn.AndroidBridge.Record(javaName, "set " + fieldName, false, new object[] { val });
		}

		public T GetStatic<T>(string fieldName)
		{
			StandIn.AndroidBridge.Record(javaName, "get " + fieldName, true, new object[0]);
			return Answer<T>(javaName, fieldName);
		}

		public void SetStatic<T>(string fieldName, T val)
		{
			StandIn.AndroidBridge.Record(javaName, "set " + fieldName, true, new object[] { val });
		}

		/// <summary>
		/// Does nothing in this stub; Unity's Dispose releases the Java reference the object holds.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
			StandIn.AndroidBridge.Record(className, "<class>", true, new object[0]);
		}

		internal AndroidJavaClass(string javaName, bool record)
			: base(javaName)
		{
		}
	}
}

namespace UnityEngine.StandIn
{
	// Stand-in only (not Unity API): the calls that the game made into the missing Java side, oldest first.
	public static class AndroidBridge
	{
		public class Call
		{
			public string ClassName;
			public string Method;
			public bool Static;
			public object[] Args;

			public override string ToString()
			{
				return ClassName + (Static ? "::" : ".") + Method + "(" + string.Join(", ", Args) + ")";
			}
		}

		public static readonly List<Call> Calls = new List<Call>();

		internal static void Record(string className, string method, bool isStatic, object[] args)
		{
			Call c = new Call();
			c.ClassName = className;
			c.Method = method;
			c.Static = isStatic;
			c.Args = args ?? new object[0];
			Calls.Add(c);
		}

		// The calls of one method name, oldest first.
		public static List<Call> CallsTo(string method)
		{
			return Calls.FindAll(c => c.Method == method);
		}

		public static void Clear()
		{
			Calls.Clear();
		}
	}
}
