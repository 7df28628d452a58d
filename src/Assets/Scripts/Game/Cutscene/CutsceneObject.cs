/*
 * One participant in a cutscene sequence (camera, ball, player, background, firework effect or
 * game event), configured in the inspector and bound at runtime to a GameObject, Animator and
 * effect list. Init places the object relative to a reference transform and, by type, starts its
 * animation, restarts its particles or dispatches an event to the ball game model. UpdateAnim is
 * polled to detect when a camera or ball animation has played through. While registered, the
 * object listens for pause changes from the simulation manager to freeze and resume its animator;
 * registration ends when the animation completes or Dispose runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class CutsceneObject : IDisposable
    {
        [SerializeField]
        ObjectType _objectType = ObjectType.None;
        public ObjectType ObjectType { get { return _objectType; } }
        
        
        [SerializeField]
        string _animToPlay = string.Empty;

        [SerializeField]
        bool _isTriggerCondition = false;


        [SerializeField]
        eCutsceneEvent _cutsceneEvent = eCutsceneEvent.None;
        [SerializeField]
        float _cutsceneEventLengh = 1;

        [SerializeField]
        Vector3 _positionOffset = Vector3.zero;

        GameObject _GO;
        public GameObject GO { set { _GO = value; } get { return _GO; } }

        Animator _objectAnimator;
        public Animator ObjectAnimator { set { _objectAnimator = value; } get { return _objectAnimator; } }

        AnimatorStateInfo _animatorStateInfo;

        List<GameObject> _fxGOList;
        public List<GameObject> FxGOList { set { _fxGOList = value; } get { return _fxGOList; } }


        bool _isRightSideAnim = false;
        public string AnimToPlay { get { return _animToPlay; } }

        /// <summary>
        /// Starts true, so an object that was never played counts as complete.
        /// </summary>
        bool _isAnimCompleted = true;
        public bool IsAnimCompleted { get { return _isAnimCompleted; } }

        /// <summary>
        /// Guards against subscribing to OnPauseChanged twice.
        /// </summary>
        bool _isRegistered = false;

        public bool IsRightSideAnim { set { _isRightSideAnim = value; } get { return _isRightSideAnim; } }


        public void Init(Transform objectTranform)
        {
            // Subscribes once; Animationcompleted and Dispose clear the flag, so a later Init
            // subscribes again.
            if (_isRegistered == false)
            {
                ManagerSingleton<SimulationManager>.Instance.OnPauseChanged += OnPauseChanged;
                _isRegistered = true;
            }

            switch (_objectType)
            {
                case ObjectType.Cam:
                case ObjectType.Ball:
                    AffectTransform(objectTranform, _positionOffset);
                    PlayAnim();
                    break;

                case ObjectType.Player:
                    Vector3 positionOffset = _positionOffset;
                    // Example: an offset of (2, 0, 1) on a left-side animation becomes (-2, 0, 1);
                    // the offset is added in world space and is not rotated with the reference
                    // transform.
                    if (_isRightSideAnim == false)
                    {
                        positionOffset.x = -_positionOffset.x;
                    }
                    AffectTransform(objectTranform, positionOffset);
                    PlayAnim();
                    break;

				case ObjectType.Background:
					break;

                case ObjectType.FX_Firework:
                    PlayFX();
                    break;

                case ObjectType.Cutscene_Event:
                    // The Gran Slam state is read from the cutscene manager at dispatch time,
                    // together with the configured event and length.
                    ManagerSingleton<Game.BallGameModel>.Instance.DispatchCutsceneEvent(_cutsceneEvent, _cutsceneEventLengh, ManagerSingleton<CutsceneManager>.Instance.IsGranSlam);
                    break;
            }
        }

        public void Dispose()
        {
            if (_isRegistered && ManagerSingleton<SimulationManager>.IsValid())
            {
                ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;
                _isRegistered = false;
            }
        }

        void AffectTransform(Transform transfo, Vector3 offset)
        {
            _GO.transform.position = transfo.position + offset;
            _GO.transform.rotation = transfo.rotation;
        }

        public void PlayAnim()
        {
            _isAnimCompleted = false;
            _GO.SetActive(true);
            
            // The animator's isRightHanded float is set to 1 for right-side animations and to 0
            // otherwise.
            SetAnimSide();

            // Trigger mode fires once; bool mode sets the parameter to true and nothing in this
            // class sets it back.
            if (_isTriggerCondition)
            {
                _objectAnimator.SetTrigger(Mecanim.StringToHash(_animToPlay));
            }
            else
            {
                _objectAnimator.SetBool(Mecanim.StringToHash(_animToPlay), true);
            }
        }

        public void PlayFX()
        {
            foreach(GameObject obj in _fxGOList)
            {
                ParticleSystem particleSystem = obj.GetComponent<ParticleSystem>();
                if (particleSystem != null)
                {
                    // Stopping before playing restarts an effect from the beginning even if it is
                    // still running.
                    particleSystem.Stop();
                    particleSystem.Play();
                }
            }
        }

        void SetAnimSide()
        {
            float animSide = 0;
            if (_isRightSideAnim)
            {
                animSide = 1;
            }

            _objectAnimator.SetFloat(Mecanim.StringToHash("isRightHanded"), animSide);
        }

        public void UpdateAnim()
        {
            // A player counts as complete on the first poll, without checking its animator.
            if( _objectType == ObjectType.Player )
            {
                _isAnimCompleted = true;
            }

            if (_objectType == ObjectType.Cam ||
                _objectType == ObjectType.Ball )
            {
                if (_isAnimCompleted == false)
                {
                    _animatorStateInfo = _objectAnimator.GetCurrentAnimatorStateInfo(0);
                    // Completion needs layer 0's current state to be named _animToPlay and its
                    // normalizedTime to reach 1, meaning one full play; while the previous state
                    // is still current, the name check fails.
                    if (_animatorStateInfo.IsName(_animToPlay) && _animatorStateInfo.normalizedTime >= 1)
                    {
                        _isAnimCompleted = true;
                        Animationcompleted();
                    }
                }
            }
        }

        void Animationcompleted()
        {
            // Unsubscribes directly, and a finished ball is hidden.
            ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;
            _isRegistered = false;

            switch (_objectType)
            {
                case ObjectType.Ball:
                    _GO.SetActive(false);
                    break;
            }
        }

        public void ClearAnimFlag()
        {
        }

        void OnPauseChanged(bool paused, bool comeFromPauseMenu)
        {
            // Pause changes that do not come from the pause menu leave the animator speed
            // untouched.
            if (comeFromPauseMenu)
            {
                UpdateAnimatorSpeed(paused);
            }
        }

        void UpdateAnimatorSpeed(bool paused)
        {
            if (_objectAnimator != null)
            {
                _objectAnimator.speed = paused ? 0 : 1;
            }
        }
    }
}
