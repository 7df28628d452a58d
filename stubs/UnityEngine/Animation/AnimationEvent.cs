// Stand-in for Unity's AnimationEvent (UnityEngine): a function call fired when an animation passes a time.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName = "";
		public float time;
		public float floatParameter;
		public int intParameter;
		public string stringParameter = "";
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;

		public AnimationState animationState { get; internal set; }
		public AnimatorStateInfo animatorStateInfo { get; internal set; }
		public AnimationInfo animatorClipInfo { get; internal set; }
		public bool isFiredByAnimator { get; internal set; }
		public bool isFiredByLegacy { get; internal set; }

		public AnimationEvent Copy()
		{
			return (AnimationEvent)MemberwiseClone();
		}

		// Sends the event to the scripts on target the way Unity does: the method named functionName gets the event
		// itself, or the float/int/string/object parameter its signature asks for, or nothing.
		internal void Fire(GameObject target)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
			{
				for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					MethodInfo method = FindMethod(type);
					if (method == null)
						continue;
					ParameterInfo[] parameters = method.GetParameters();
					// What the script throws is logged with its stack, as Unity does; the other scripts still get the event.
					Messages.Call(behaviour, method, parameters.Length == 1 ? ArgumentFor(parameters[0].ParameterType) : null);
					received = true;
					break;
				}
			}
			if (!received && messageOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("'" + target.name + "' AnimationEvent '" + functionName + "' has no receiver! Are you missing a component?");
		}

		private MethodInfo FindMethod(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (MethodInfo method in type.GetMethods(flags))
				if (method.Name == functionName && method.GetParameters().Length <= 1)
					return method;
			return null;
		}

		private object ArgumentFor(Type parameterType)
		{
			if (parameterType == typeof(AnimationEvent))
				return this;
			if (parameterType == typeof(float))
				return floatParameter;
			if (parameterType == typeof(int) || parameterType.IsEnum)
				return parameterType.IsEnum ? Enum.ToObject(parameterType, intParameter) : (object)intParameter;
			if (parameterType == typeof(string))
				return stringParameter;
			if (objectReferenceParameter != null && parameterType.IsInstanceOfType(objectReferenceParameter))
				return objectReferenceParameter;
			return null;
		}
	}
}
