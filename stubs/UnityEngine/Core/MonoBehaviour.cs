// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines, Invoke, print.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		internal bool m_StartQueued;

		public bool useGUILayout { get; set; } = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// ---- Coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return CoroutineScheduler.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return null;
			}
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator routine = method.Invoke(this, args) as IEnumerator;
			if (routine == null)
				return null;
			return CoroutineScheduler.Start(this, routine, methodName);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			CoroutineScheduler.Stop(routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			CoroutineScheduler.Stop(this, routine);
		}

		public void StopCoroutine(string methodName)
		{
			CoroutineScheduler.Stop(this, methodName);
		}

		public void StopAllCoroutines()
		{
			CoroutineScheduler.StopAll(this);
		}

		// ---- Invoke ----

		public void Invoke(string methodName, float time)
		{
			InvokeScheduler.Add(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			InvokeScheduler.Add(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			InvokeScheduler.Cancel(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			InvokeScheduler.Cancel(this, methodName);
		}

		public bool IsInvoking()
		{
			return InvokeScheduler.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return InvokeScheduler.IsInvoking(this, methodName);
		}
	}
}
