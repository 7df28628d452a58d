// Part of the Unity stand-in (UnityEngine): MonoBehaviour.Invoke / InvokeRepeating timers, run after Update.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class InvokeScheduler
	{
		sealed class Entry
		{
			internal MonoBehaviour Owner;
			internal string MethodName;
			internal float Time;
			internal float RepeatRate;
			internal bool Cancelled;
		}

		static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Reset()
		{
			s_Entries.Clear();
		}

		internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			Entry e = new Entry();
			e.Owner = owner;
			e.MethodName = methodName;
			e.Time = UnityEngine.Time.time + time;
			e.RepeatRate = repeatRate;
			s_Entries.Add(e);
		}

		internal static void Cancel(MonoBehaviour owner, string methodName)
		{
			foreach (Entry e in s_Entries)
			{
				if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.MethodName == methodName))
					e.Cancelled = true;
			}
			s_Entries.RemoveAll(e => e.Cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (Entry e in s_Entries)
			{
				if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (methodName == null || e.MethodName == methodName))
					return true;
			}
			return false;
		}

		internal static void Run()
		{
			float now = UnityEngine.Time.time;
			foreach (Entry e in new List<Entry>(s_Entries))
			{
				if (e.Cancelled)
					continue;
				if (e.Owner == null)
				{
					e.Cancelled = true;
					continue;
				}
				if (now < e.Time || !e.Owner.m_GameObject.activeInHierarchy)
					continue;
				if (e.RepeatRate > 0f)
					e.Time += e.RepeatRate;
				else
					e.Cancelled = true;
				MethodInfo method = Messages.FindMethod(e.Owner.GetType(), e.MethodName, 0);
				if (method == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.MethodName + " couldn't be called.");
					continue;
				}
				Messages.Call(e.Owner, method, null);
			}
			s_Entries.RemoveAll(e => e.Cancelled);
		}
	}
}
