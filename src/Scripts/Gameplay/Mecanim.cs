/*
 * Wraps a Unity Animator for a character and, in online games, mirrors writes to other peers. Each
 * mirrored setter first applies its guards, then sends a matching RPC when this peer owns the
 * network view, then changes the local animator. The [RPC] handlers apply the value straight to
 * the animator with only a null check. Most reads return defaults when no animator is assigned,
 * but state info, clip state, controller reads, component lookups and the applyRootMotion read go
 * straight to it.
 */
using UnityEngine;

namespace Game
{
    public class Mecanim : MonoBehaviour
    {
        private Animator _animator;

        private bool SendRPC
        {
            get
            {
                // RPCs go out only in a connected online game, with networking enabled on this
                // component and a network view owned by this peer.
                return MultiplayerManager.IsOnlineGame && MultiplayerManager.IsConnected && networkEnabled && null != networkView && networkView.isMine;
            }
        }

        private bool IsNetworkObserver
        {
            get
            {
                return BallGameModel.Instance.IsNetworkObserver;
            }
        }

        public bool networkEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false when no animator is assigned.
        /// </summary>
        public bool GetBool(int id)
        {
            return null != Animator && Animator.GetBool(id);
        }

        public float GetFloat(int id)
        {
            return null != Animator ? Animator.GetFloat(id) : 0.0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return Animator.GetCurrentAnimatorStateInfo(layerIndex);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return Animator.GetNextAnimatorStateInfo(layerIndex);
        }

        public AnimationInfo GetCurrentAnimationClipState(int layerIndex)
        {
            return Animator.GetCurrentAnimationClipState(layerIndex)[0];
        }

        public static int StringToHash(string name)
        {
            return Animator.StringToHash(name);
        }

        /// <summary>
        /// Hides MonoBehaviour.transform, returning the animator's transform, or null when there is
        /// none.
        /// </summary>
        public new Transform transform
        {
            get
            {
                return null != Animator ? Animator.transform : null;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                return Animator.runtimeAnimatorController;
            }

            set
            {
                if(Animator != null)
                {
                    Animator.runtimeAnimatorController = value;
                }
            }
        }

        public new T[] GetComponentsInChildren<T>() where T : Component
        {
            return Animator.GetComponentsInChildren<T>();
        }

        public new T GetComponent<T>() where T : Component
        {
            return Animator.GetComponent<T>();
        }

        public Animator Animator
        {
            get
            {
                return _animator;
            }

            set
            {
                // Assigning a new animator immediately syncs it with the simulation's pause state
                // and root-motion setting.
                _animator = value;

                if(Animator != null)
                {
                    // Apply pause state
                    Animator.speed = SimulationManager.Instance.IsPaused ? 0 : 1;

                    // Disable root motion on the animator, as we dictate player movement with our own pathing, or snapping
                    Animator.applyRootMotion = false;
                }
            }
        }

        public void SetFloat(int id, float value)
        {
            // Unchanged values are skipped so no redundant RPC is sent; network observers neither
            // write locally nor send.
            if(null == Animator || GetFloat(id) == value || IsNetworkObserver)
            {
                return;
            }

            if(SendRPC)
            {
                networkView.RPC("RPC_SetFloat", RPCMode.Others, id, value);
            }

            Animator.SetFloat(id, value);
        }

        /// <summary>
        /// Applies a SetFloat from the owning peer without the change or observer checks, so
        /// observers still follow remote animation.
        /// </summary>
        [RPC]
        void RPC_SetFloat(int id, float value)
        {
            if(null != Animator)
            {
                Animator.SetFloat(id, value);
            }
        }

        /// <summary>
        /// Triggers have no change check, so every call is sent and applied.
        /// </summary>
        public void SetTrigger(int id)
        {
            if(null == Animator || IsNetworkObserver)
            {
                return;
            }

            if(SendRPC)
            {
                networkView.RPC("RPC_SetTrigger", RPCMode.Others, id);
            }

            Animator.SetTrigger(id);
        }

        [RPC]
        void RPC_SetTrigger(int id)
        {
            if(null != Animator)
            {
                Animator.SetTrigger(id);
            }
        }

        public void SetBool(int id, bool value)
        {
            // Skipped only when there is no animator or the value is already set.
            if(null == Animator || GetBool(id) == value)
            {
                return;
            }

            if(SendRPC)
            {
                networkView.RPC("RPC_SetBool", RPCMode.Others, id, value);
            }

            Animator.SetBool(id, value);
        }

        [RPC]
        void RPC_SetBool(int id, bool value)
        {
            if(null != Animator)
            {
                Animator.SetBool(id, value);
            }
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
            if(null != Animator)
            {
                Animator.SetLookAtPosition(lookAtPosition);
            }
        }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
            if(null != Animator)
            {
                Animator.SetLookAtWeight(weight, bodyWeight, headWeight, eyesWeight, clampWeight);
            }
        }

        public float speed
        {
            get
            {
                float speed = 0.0f;

                if(Animator != null)
                {
                    speed = Animator.speed;
                }

                return speed;
            }

            set
            {
                // Compared with the getter, which reports 0 without an animator, so setting 0 then
                // does nothing.
                if(value == speed || IsNetworkObserver)
                {
                    return;
                }

                if(SendRPC)
                {
                    networkView.RPC("RPC_speed", RPCMode.Others, value);
                }

                SetSpeed(value);
            }
        }

        private void SetSpeed(float value)
        {
            if(null != Animator)
            {
                Animator.speed = value;
            }
        }

        [RPC]
        void RPC_speed(float value)
        {
            SetSpeed(value);
        }

        public bool applyRootMotion
        {
            get
            {
                return Animator.applyRootMotion;
            }

            set
            {
                if(null == Animator || value == applyRootMotion || IsNetworkObserver)
                {
                    return;
                }

                if(SendRPC)
                {
                    networkView.RPC("RPC_applyRootMotion", RPCMode.Others, value);
                }

                Animator.applyRootMotion = value;
            }
        }

        [RPC]
        void RPC_applyRootMotion(bool value)
        {
            if(null != Animator)
            {
                Animator.applyRootMotion = value;
            }
        }

        /// <summary>
        /// Cross-fades on layer 0 only; the RPC carries the same hash, duration and normalized time
        /// so peers start the same transition.
        /// </summary>
        public void Crossfade(int stateNameHash, float duration, float normalizedTime)
        {
            if(IsNetworkObserver)
            {
                return;
            }

            if(SendRPC)
            {
                networkView.RPC("RPC_Crossfade", RPCMode.Others, stateNameHash, duration, normalizedTime);
            }

            CrossFadeInternal(stateNameHash, duration, normalizedTime);
        }

        void CrossFadeInternal(int stateNameHash, float duration, float normalizedTime)
        {
            if(null != Animator)
            {
                Animator.CrossFade(stateNameHash, duration, 0, normalizedTime);
            }
        }

        [RPC]
        void RPC_Crossfade(int stateNameHash, float duration, float normalizedTime)
        {
            CrossFadeInternal(stateNameHash, duration, normalizedTime);
        }
    }
}
