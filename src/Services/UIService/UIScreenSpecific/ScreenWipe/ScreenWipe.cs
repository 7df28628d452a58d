/*
 * Runs a full-screen wipe overlay through intro and outro animations. PlayScreenWipeAnim(Intro)
 * instantiates the tagged prefab under the menu layer, stores it in the statics uiObject and
 * screenWipeComp, and triggers the intro; Outro reuses that stored instance. An OnPlayReset from
 * the model during the intro starts a 0.5 second wait, after which Update asks the model to enable
 * the outro. Once the animator reaches the empty state during Outro, the model is notified, the
 * state becomes Empty and the object is destroyed.
 */
using System;
using System.Collections.ObjectModel;
using UnityEngine;


namespace Game
{
    public class ScreenWipe : MonoBehaviour
    {
        /// <summary>
        /// This is the single live wipe, or null when none exists; an Outro request does nothing
        /// while it is null.
        /// </summary>
        public static ScreenWipe screenWipeComp = null;
        private const string EmptyStateName = "RBILogo_ScreenWipeEmpty";
    
        [SerializeField]
        private String _introAnimToPlay = String.Empty;
        [SerializeField]
        private String _outroAnimToPlay = String.Empty;
        [SerializeField]
		protected Animator _animator;
        public Animator Animator { get { return _animator; } }
        public String IntroAnimToPlay { get { return _introAnimToPlay; } }
        public String OutroAnimToPlay { get { return _outroAnimToPlay; } }
	
        private bool _dispatchEndCallbackOnce = true;
        private eWipeState _currentState;
        public eWipeState CurrentState
        {
            get { return _currentState; }
            set { _currentState = value; }
        }

        private bool _startWaitTimer = true;
        private float _currentWaitTimer = 0.0f;

        public bool DispatchEndCallbackOnce
        {
            get { return _dispatchEndCallbackOnce; }
            set { _dispatchEndCallbackOnce = value; }
        }

        public static GameObject uiObject = null;

        protected void Awake()
        {
            // Awake clears the timer, so the outro countdown starts only from an OnPlayReset
            // received during the intro.
            _startWaitTimer = false;
            _currentWaitTimer = 0.0f;
            // This subscription is paired with the removal in OnDestroy, where the model may
            // already be gone.
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
        }

        // Destroy model reference to avoid null reference when unloading
        protected void OnDestroy()
        {
            if (ManagerSingleton<BallGameModel>.Instance != null)
            {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            }
        }

        protected void Update()
        {
	        // While the countdown runs, the outro-finished check below is skipped for that frame.
	        if(_startWaitTimer) {
		        _currentWaitTimer += Time.deltaTime;
				// Make sure the OutroScreenAnimation doesn't get called too soon.
				if(_currentWaitTimer >= 0.5f) 
				{
					_startWaitTimer = false;
					ManagerSingleton<BallGameModel>.Instance.DispatchEnableScreenWipeCB(true, eWipeState.Outro, true);
				}
			}
	        else if(_currentState == eWipeState.Outro) {
		        // Reaching the named empty state on layer 0 counts as the outro having finished.
		        if(_animator.GetCurrentAnimatorStateInfo(0).IsName(EmptyStateName)) {
			        ManagerSingleton<BallGameModel>.Instance.DispatchScreenWipeAnimationCB(true);
			        ManagerSingleton<BallGameModel>.Instance.DispatchEnableScreenWipeCB(false, eWipeState.Empty, true);
			        _currentState = eWipeState.Empty;
			        // This destroys uiObject, which contains this component, and clears both
			        // statics, so the next Intro creates a fresh object.
			        DestroyWipeScreenObject();
		        }
	        }
        }
	
        public static void CreateScreenWipeObject()
        {
            UnityEngine.Object targetPrefab = null;
            ReadOnlyCollection<UnityEngine.Object> collection = ManagerSingleton<PrefabCollection>.Instance.FindAllWithTag("UIScreenWipeMenu");
                        
            GameObject uiLayer = GameObject.FindGameObjectWithTag("UIMenuLayer0");
            // With no tagged prefab, the method returns before touching the statics, and
            // PlayScreenWipeAnim then sees whatever screenWipeComp already held.
            if ( collection.Count > 0 )
            {
                targetPrefab = collection[0];
            }
            else
            {
                // we couldn't find the screen wipe that's okay, move on...
                return;
            }
            
            Vector3 screenwipePos = uiLayer.transform.position;
            // Keeps the menu layer's x and y but sets a fixed z depth.
            screenwipePos.z = -4.709f;
                                    
            uiObject = GameObject.Instantiate(targetPrefab,screenwipePos, Quaternion.identity) as GameObject;
            uiObject.transform.parent = uiLayer.transform;
            uiObject.transform.localScale = new Vector3(1f,1f,1f);
            uiObject.SetActive(true);
            // The result is null if the prefab has no ScreenWipe, and PlayScreenWipeAnim checks
            // for that before triggering.
            screenWipeComp = uiObject.GetComponentInChildren<ScreenWipe>();
        }
	
        /// <summary>
        /// Reports false to the model, whereas the end of the outro reports true.
        /// </summary>
        public void OnScreenWipeAnim()
        {
            ManagerSingleton<BallGameModel>.Instance.DispatchScreenWipeAnimationCB(false);
        }
	
        public static void PlayScreenWipeAnim(eWipeState aState)
        {
            if (aState == eWipeState.Intro)
            {
                // Each Intro instantiates a new object and overwrites both statics with it.
                CreateScreenWipeObject();
                if (screenWipeComp == null)
                {
                    return;
                }
                screenWipeComp.CurrentState = eWipeState.Intro;
                screenWipeComp.Animator.SetTrigger(Mecanim.StringToHash(screenWipeComp.IntroAnimToPlay));
            }
            else if (aState == eWipeState.Outro && screenWipeComp != null)
            {
                screenWipeComp.DispatchEndCallbackOnce = true;
                screenWipeComp.CurrentState = eWipeState.Outro;
                screenWipeComp.Animator.SetTrigger(Mecanim.StringToHash(screenWipeComp.OutroAnimToPlay));	   
            }
        }
	
        public static void DestroyWipeScreenObject()
        {
            if (uiObject != null)
            {
                GameObject.Destroy(uiObject);
                uiObject = null;
                screenWipeComp = null;
            }
        }
	
        public void OnPlayReset(bool newHalfInning, bool newBatter)
        {
	        // Only a reset during the intro starts the countdown; resets in the Outro or Empty
	        // state are ignored.
	        if(_currentState == eWipeState.Intro) {
		        _startWaitTimer = true;
		        _currentWaitTimer = 0.0f;
	        }
        }
    }
}
