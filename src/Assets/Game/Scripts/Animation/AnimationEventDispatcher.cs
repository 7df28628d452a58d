/*
 * Routes animation events to C# events by name: an animation event that calls Dispatch puts a
 * handler name in its string parameter, and reflection looks up and invokes the matching private
 * method on this instance. Each handler then raises one public event. The events start with a
 * do-nothing delegate, so raising them needs no null check even with no subscribers.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Game
{
    public class AnimationEventDispatcher : MonoBehaviour
    {
        /// <summary>
        /// The empty lambda stays in the invocation list because outside code cannot remove it, so
        /// invoking the event never meets a null delegate.
        /// </summary>
        public event Action<AnimationEvent> OnEnableRootMotionAnimEvent = ((a) => { });

        public event Action<AnimationEvent> OnThrowSwitchHandsAnimEvent = ((a) => { });

        public event Action<AnimationEvent> OnCatchSwitchHandsAnimEvent = ((a) => { });

        public event Action<AnimationEvent> OnThrowballAnimEvent = ((a) => { });

        public event Action<AnimationEvent> OnThrowEndedAnimEvent = ((a) => { });

        private void Dispatch(AnimationEvent animEvent)
        {
            if(!string.IsNullOrEmpty(animEvent.stringParameter))
            {
                // The lookup needs an instance method, public or not, with exactly one
                // AnimationEvent parameter. An empty string, or a name that matches no such
                // method, is ignored silently.
                MethodInfo member = GetType().GetMethod(animEvent.stringParameter, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{ typeof(AnimationEvent) }, null);
                
                if(member != null)
                {
                    member.Invoke(this, new object[]{ animEvent });
                }
            }
        }

        private void root_motion_enable(AnimationEvent animEvent)
        {
            OnEnableRootMotionAnimEvent(animEvent);
        }

        private void switchhands_throw(AnimationEvent animEvent)
        {
            OnThrowSwitchHandsAnimEvent(animEvent);
        }

        private void switchhands_catch(AnimationEvent animEvent)
        {
            OnCatchSwitchHandsAnimEvent(animEvent);
        }

        private void throwball(AnimationEvent animEvent)
        {
            OnThrowballAnimEvent(animEvent);
        }

        private void throw_end(AnimationEvent animEvent)
        {
            OnThrowEndedAnimEvent(animEvent);
        }
    }
}
