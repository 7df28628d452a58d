// Part of the Unity stand-in (UnityEngine): the frame loop the host drives (Unity's player loop), plus Reset for tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		sealed class PendingDestroy
		{
			internal Object Target;
			internal float Time;
		}

		static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		static bool s_QuitHandled;

		// Engine-side steps other stand-in parts hook into (physics after FixedUpdate, animators before LateUpdate).
		internal static event Action PhysicsStep;
		internal static event Action AnimationStep;
		// Called by Reset so other stand-in parts clear their static state.
		internal static event Action Resetting;

		public static int FrameCount
		{
			get { return Time.frameCount; }
		}

		// True once the game called Application.Quit.
		public static bool QuitRequested
		{
			get { return Application.s_QuitRequested; }
		}

		// Runs one frame: input edges, Start, FixedUpdate steps, Update, Invoke, coroutines, animation, LateUpdate,
		// end-of-frame coroutines, destroys and pending level loads.
		public static void RunFrame(float deltaTime)
		{
			if (deltaTime < 0f)
				deltaTime = 0f;
			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = deltaTime;
			Time.s_UnscaledTime += deltaTime;
			float scaled = Math.Min(deltaTime, Time.maximumDeltaTime) * Time.timeScale;
			Time.s_DeltaTime = scaled;
			Time.s_Time += scaled;
			Time.s_SmoothDeltaTime = Time.s_FrameCount == 1 ? scaled : Time.s_SmoothDeltaTime + (scaled - Time.s_SmoothDeltaTime) * 0.2f;

			EngineInput.BeginFrame();
			Lifecycle.RunPendingStarts();

			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedStep = true;
				try
				{
					Lifecycle.RunPendingStarts();
					Lifecycle.RunUpdatePhase("FixedUpdate");
					if (PhysicsStep != null)
						Guarded(PhysicsStep);
					CoroutineScheduler.RunAfterFixedUpdate();
				}
				finally
				{
					Time.s_InFixedStep = false;
				}
			}

			Lifecycle.RunPendingStarts();
			Lifecycle.RunUpdatePhase("Update");
			InvokeScheduler.Run();
			CoroutineScheduler.RunAfterUpdate();
			if (AnimationStep != null)
				Guarded(AnimationStep);
			foreach (GameObject go in SceneRegistry.All())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (!c.m_Destroyed && c.IsEnabledFlag)
							Guarded(c.EngineUpdate);
			Lifecycle.RunUpdatePhase("LateUpdate");
			CoroutineScheduler.RunEndOfFrame();

			RunDestroys();
			LevelLoading.RunPending();
			RunDestroys();

			// RunFrame keeps running frames after a quit request, unlike a Unity player, which
			// shuts down after OnApplicationQuit.
			if (Application.s_QuitRequested && !s_QuitHandled)
			{
				s_QuitHandled = true;
				Messages.SendToAll("OnApplicationQuit", null);
			}
		}

		// An engine step or update that may call scripts (an animation event, a message): what a script throws is logged with its
		// stack, as Unity does, and the frame goes on.
		static void Guarded(Action step)
		{
			try
			{
				step();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// Loads a level at once (Awake/OnEnable run now), as the boot scene of a player is; false if its file is missing.
		public static bool LoadLevel(string name, bool additive)
		{
			return LevelLoading.LoadNow(name, additive);
		}

		// Runs frames of the given length until the given time has passed.
		public static void RunFor(float seconds, float deltaTime)
		{
			for (float t = 0f; t < seconds - 1e-6f; t += deltaTime)
				RunFrame(deltaTime);
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			PendingDestroy d = new PendingDestroy();
			d.Target = obj;
			d.Time = Time.time + (delay > 0f ? delay : 0f);
			if (delay <= 0f)
				obj.m_DestroyQueued = true;
			s_Destroys.Add(d);
		}

		static void RunDestroys()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (PendingDestroy d in s_Destroys.ToArray())
				{
					if (d.Time > Time.time)
						continue;
					s_Destroys.Remove(d);
					if (!d.Target.m_Destroyed)
					{
						d.Target.DestroyNow();
						any = true;
					}
				}
			}
		}

		// Clears every object, script, timer, input and level state (for tests).
		public static void Reset()
		{
			foreach (GameObject go in SceneRegistry.All())
			{
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
				go.m_Destroyed = true;
			}
			foreach (Object o in SceneRegistry.LiveObjectsOfType(typeof(ScriptableObject)))
				o.m_Destroyed = true;
			SceneRegistry.Reset();
			Lifecycle.Reset();
			CoroutineScheduler.Reset();
			InvokeScheduler.Reset();
			s_Destroys.Clear();
			s_QuitHandled = false;
			Time.Reset();
			EngineInput.Reset();
			Application.ResetState();
			Screen.Reset();
			LevelLoading.Reset();
			Resources.ResetCache();
			PlayerPrefs.Unload();
			AssetPaths.Reset();
			if (Resetting != null)
				Resetting();
		}
	}
}
