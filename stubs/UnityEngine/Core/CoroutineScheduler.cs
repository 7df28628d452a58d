// Part of the Unity stand-in (UnityEngine): runs coroutines the way Unity's player loop does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class CoroutineScheduler
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static void Reset()
		{
			s_Running.Clear();
		}

		/// <summary>
		/// On a GameObject that is not active in the hierarchy, this stub returns a coroutine that
		/// is already finished, runs none of its code and logs nothing, unlike Unity, which logs an
		/// error and does not start the coroutine.
		/// </summary>
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Root = routine;
			co.m_MethodName = methodName;
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Step(co);
			return co;
		}

		// Advances the coroutine until it yields something to wait for, or ends.
		static void Step(Coroutine co)
		{
			co.m_Wait = Coroutine.Wait.None;
			co.m_WaitObject = null;
			while (!co.m_Done)
			{
				if (co.m_Owner == null || !co.m_Owner.m_GameObject.activeInHierarchy)
				{
					Finish(co);
					return;
				}
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.m_Done)
					return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				if (current is Coroutine other)
				{
					if (other.m_Done)
						continue;
					co.m_Wait = Coroutine.Wait.Coroutine;
					co.m_WaitObject = other;
					return;
				}
				if (current is WaitForSeconds wait)
				{
					co.m_Wait = Coroutine.Wait.Seconds;
					co.m_WaitUntil = Time.time + wait.m_Seconds;
					return;
				}
				if (current is WaitForEndOfFrame)
				{
					co.m_Wait = Coroutine.Wait.EndOfFrame;
					co.m_WaitFrame = Time.frameCount;
					return;
				}
				if (current is WaitForFixedUpdate)
				{
					co.m_Wait = Coroutine.Wait.FixedUpdate;
					return;
				}
				if (current is AsyncOperation || current is WWW)
				{
					co.m_Wait = Coroutine.Wait.AsyncOperation;
					co.m_WaitObject = current;
					return;
				}
				// null, numbers and anything else: the next frame.
				co.m_Wait = Coroutine.Wait.NextFrame;
				co.m_WaitFrame = Time.frameCount;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			if (co.m_Done)
				return;
			co.m_Done = true;
			s_Running.Remove(co);
			// Coroutines waiting for this one resume now.
			foreach (Coroutine waiter in new List<Coroutine>(s_Running))
			{
				if (!waiter.m_Done && waiter.m_Wait == Coroutine.Wait.Coroutine && ReferenceEquals(waiter.m_WaitObject, co))
					Step(waiter);
			}
		}

		static bool IsDone(object op)
		{
			AsyncOperation async = op as AsyncOperation;
			if (async != null)
				return async.isDone;
			WWW www = op as WWW;
			return www == null || www.isDone;
		}

		// After Update: yield null (from an earlier frame), WaitForSeconds, async operations.
		internal static void RunAfterUpdate()
		{
			int frame = Time.frameCount;
			float now = Time.time;
			foreach (Coroutine co in new List<Coroutine>(s_Running))
			{
				if (co.m_Done)
					continue;
				bool resume = false;
				switch (co.m_Wait)
				{
					case Coroutine.Wait.NextFrame:
						resume = co.m_WaitFrame < frame;
						break;
					case Coroutine.Wait.Seconds:
						resume = now >= co.m_WaitUntil;
						break;
					case Coroutine.Wait.AsyncOperation:
						resume = IsDone(co.m_WaitObject);
						break;
				}
				if (resume)
					Step(co);
			}
		}

		internal static void RunEndOfFrame()
		{
			int frame = Time.frameCount;
			foreach (Coroutine co in new List<Coroutine>(s_Running))
			{
				if (!co.m_Done && co.m_Wait == Coroutine.Wait.EndOfFrame && co.m_WaitFrame <= frame)
				{
					co.m_WaitFrame = int.MaxValue;
					Step(co);
				}
			}
		}

		internal static void RunAfterFixedUpdate()
		{
			foreach (Coroutine co in new List<Coroutine>(s_Running))
			{
				if (!co.m_Done && co.m_Wait == Coroutine.Wait.FixedUpdate)
					Step(co);
			}
		}

		internal static void Stop(Coroutine co)
		{
			if (co != null)
				Finish(co);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in new List<Coroutine>(s_Running))
			{
				if (ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Root, routine))
					Finish(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in new List<Coroutine>(s_Running))
			{
				if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName)
					Finish(co);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in new List<Coroutine>(s_Running))
			{
				if (ReferenceEquals(co.m_Owner, owner))
					Finish(co);
			}
		}
	}
}
