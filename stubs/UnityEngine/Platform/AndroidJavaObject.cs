// Stand-in for Unity's AndroidJavaObject (UnityEngine): a Java object on an Android device. There is no Java VM here:
// calls do nothing and return the default value, except on the Java plug-in whose part is played here (the movie
// plug-in's instance, see MoviePlayerForUnity).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
		}

		internal string ClassName { get; private set; }

		public virtual void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		public void Set<FieldType>(string fieldName, FieldType val)
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object value = MoviePlayerForUnity.GetStatic(ClassName, fieldName);
			return value is FieldType ? (FieldType)value : default(FieldType);
		}

		public void SetStatic<FieldType>(string fieldName, FieldType val)
		{
		}

		public void Dispose()
		{
		}
	}
}
