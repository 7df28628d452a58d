/*
 * Drives the State components of one GameObject. A change is only requested, by storing a pending
 * next state through ChangeState, Transition, Reset or StartStateMachine. HandleStateChange, run
 * by Execute from Update or manually, applies it: Out on the current state, then ResetState and In
 * on the new one, then the current state's Execute, repeating while a further change was
 * requested. Subclasses fill the transitions table in CreateTransitions, called from Awake, and
 * decide in CheckAndExecuteTransition whether an id fires. The ExecuteTransitions overloads try
 * ids from that table or from a bitmask and stop at the first that fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class StateMachine : MonoBehaviour
{
    protected StateMachine() { }
    public delegate void OnTransition(int transitionId, State previousState, State nextState);
    protected OnTransition onTransition;

	private State _currentState;
	private State _nextState;
	private State _lastState;
	
	[SerializeField]
	private State mb_startState;
	[SerializeField] 
	private bool mb_ManualMode;

	[SerializeField] 
	private bool mb_Debug;
    [SerializeField]
    private bool mb_DebugStateChanges;

	/// <summary>
	/// Gates Execute together with _pauseUpdate; IsStarted reports this flag, so it is true as soon
	/// as StartStateMachine runs.
	/// </summary>
	private bool _enableUpdate;
	private bool _isStarted;
	private bool _isStarting;
	private bool _pauseUpdate;

    /// <summary>
    /// Maps an exact state type to the transition ids that CheckForTransition tries, in stored
    /// order.
    /// </summary>
    protected Dictionary<Type, int[]> transitions = new Dictionary<Type, int[]>();

	protected abstract void CreateTransitions();
    public abstract bool CheckAndExecuteTransition(int au16_TransitionID);

    [SerializeField] 
    private bool mb_AutoStartStateMachine = true;
    [SerializeField]
    private bool mb_EnableStateChange = true;
    /// <summary>
    /// All 32 bits are set, so the bitmask overload of ExecuteTransitions checks every bit until a
    /// subclass narrows it.
    /// </summary>
    protected uint mu32_AvailableAction =0xffffffff;
    private float _deltaTime;

    public float DeltaTime
    {
        get { return _deltaTime; }
    }
	
	// Use this for initialization
	protected virtual void Awake () 
	{
		_isStarted = false;
		
		CreateTransitions ();
	}

    protected void SetTransitions<StateT>(params int[] transitionEnums) where StateT : State
    {
        int[] transitionValues = new int[transitionEnums.Length];
        for (int i = 0; i < transitionEnums.Length; i++)
        {
            transitionValues[i] = (int)transitionEnums[i];
        }
        // Assigning through the indexer replaces an earlier list for the same state type.
        transitions[typeof(StateT)] = transitionValues;
    }
		
	protected virtual void Start () 
    {
		if (mb_AutoStartStateMachine)
        {
			StartStateMachine();
		}
	}
	
	protected virtual void OnDestroy () 
    {

	}
	
	public bool IsStarted()
	{
		return _enableUpdate;
	}
	
	
	/// <summary>
	/// Nothing is entered here; the start state's In runs on the next Execute.
	/// </summary>
	public virtual void StartStateMachine()
	{
		_enableUpdate = true;
		
		_currentState = null;
		_lastState = null;
		_nextState = mb_startState; 
		
		_isStarted = false;
		_isStarting = true;
	}
	
	public virtual void StopStateMachine()
	{
		_enableUpdate = false;
		
		_isStarted = false;
		_isStarting = false;
		
		
		if (_currentState != null)
		{
			State state = _currentState;

			_currentState = null;
			_nextState = null;
			_lastState = null;
			
			state.Out ();
		}
	}
	
	public void RestartStateMachine()
	{
		StopStateMachine ();
		StartStateMachine ();
	}
	
	public void SetStartState(Type type)
    {
		mb_startState = (State)GetComponent(type);
	}

    public void SetStartState<StateT>() where StateT : State
    {
        SetStartState(typeof(StateT));
    }
	
	// Update is called once per frame
	protected virtual void Update () 
    {
	    if (!mb_ManualMode)
	    {
		    Execute(Time.deltaTime);
	    }
	}
	
	public virtual void Execute(float deltaTime) 
    {
        // A paused or disabled machine does not even record the delta.
        if (_pauseUpdate || !_enableUpdate)
        {
            return;            
        }
        _deltaTime = deltaTime;

		HandleStateChange();
	} 
	
	private void HandleStateChange()
    {
		// The first step after StartStateMachine requests the start state again through
		// ChangeState, so mb_EnableStateChange applies to it.
		if (_isStarting)
        {
			ChangeState(mb_startState);
			_isStarting = false;
			_isStarted = true;
		}

        // Example: if A.Execute calls ChangeState<B>(), the loop repeats in the same frame with
        // A.Out, B.ResetState, B.In and B.Execute.
        do
        {
            if (_nextState != null)
            {
                if (_currentState != null)
                {
                    _currentState.Out();
                }

                if (mb_DebugStateChanges)
                {
                    Debug.Log(string.Format("{0} -> {1} \n", _currentState, _nextState));
                }

                _lastState = _currentState;
                _currentState = _nextState;
                _nextState = null;
                _currentState.ResetState();
                bool success = _currentState.In();

                // The continue jumps to the while test, which sees the new request, so the state
                // entered here gets Out without ever running Execute.
                if (_nextState != null)
                {
                    // State changed in 'in'
                    continue;
                }

                // When In returns false the state stays current, but its Execute waits for the
                // next step, which goes straight to ExecuteCurrentState.
                if (false == success)
                {
                    return;
                }
            }

            if (_currentState != null)
            {
                ExecuteCurrentState();
            }
        }
        while (_nextState != null);
	}
	
	private void ExecuteCurrentState()
    {
        // The bool returned by Execute is ignored.
        _currentState.Execute();
	}	
		
	public void EnableUpdate(bool enable)
	{
		_enableUpdate = enable;
	}
		
	public void PauseUpdate(bool pause)
	{
		_pauseUpdate = pause;
	}

	private bool CheckForTransition()
	{
		bool hasTransitioned = false;

	    if (GetCurrentState() != null)
	    {
		    // The lookup uses the exact runtime type, so a derived state needs its own entry.
		    Type currentType = GetCurrentState().GetType();
		    int[] transitionsInState;
		    if (transitions.TryGetValue(currentType, out transitionsInState))
		    {
			    foreach (int val in transitionsInState)
			    {
			        if (CheckAndExecuteTransition(val))
					{
						hasTransitioned = true;
						break;
					}
			    }
		    }
	    }

		return hasTransitioned;
	}

	public bool ExecuteTransitions()
    {
		return CheckForTransition ();
	}

    public bool ExecuteTransitions(uint au32_transitionsToCheck)
    {
        // Force the mask to use available action only
        au32_transitionsToCheck &= mu32_AvailableAction;

        // Bits are tried lowest first and the id passed is the bit value; for a mask of 0b0110 the
        // ids tried are 2, then 4.
        for (int i = 0; i < 32; ++i)
        {
            if (Convert.ToBoolean(au32_transitionsToCheck & ((uint)1 << i)))
            {
                if (CheckAndExecuteTransition(1 << i))
                {
                    return true;
                }
            }
        }
        return false;
    }

	protected bool Transition<StateT>(int transitionId) where StateT : State
    {
		State previousState = GetCurrentState();
        bool pb_Success = ChangeState<StateT>();
        if (pb_Success)
        {
            State nextState = GetCurrentState();
            if (onTransition != null)
            {
                onTransition(transitionId, previousState, nextState);
            }
        }
        return pb_Success;
	}

	public bool ChangeState<StateT>() where StateT : State
	{
		return ChangeState (typeof(StateT));
	}
	
	public bool ChangeState(Type type)
    {
        if (mb_EnableStateChange)
        {
            State statechangeState = (State)GetComponent(type);
            if (statechangeState != null)
            {
                // A later request made before the next step overwrites this one.
                _nextState = statechangeState;
                return true;
            }
        }
		return false;
	}
	
	public bool ChangeState(State state)
    {
        if (mb_EnableStateChange && state != null)
        {
            _nextState = state;
            return (true);
        }
		return false;
	}
	

	
	public State GetCurrentState()
	{
		return _currentState;
	}
	
	public State GetNextState()
	{
		return _nextState;
	}
	
	public State GetLastState()
	{
		return _lastState;
	}
	
	public virtual void Reset()
	{
		// Reset leaves _lastState untouched and only requests the start state; its In runs on the
		// next Execute.
		if (_currentState != null)
        {
			_currentState.Out ();
			_currentState = null;
		}
		
		ChangeState (mb_startState);
	}
	
	public void SMDebug(string asz_debugString)
    {
		if (mb_Debug)
        {
			Debug.Log(string.Format("{0}\n", asz_debugString));
		}
	}

    public void AddOnTransition(OnTransition onTransition)
    {
        // Handlers are combined as a multicast delegate and invoked by Transition only when the
        // change request succeeds.
        this.onTransition += onTransition;
    }

    public void RemoveOnTransition(OnTransition onTransition)
    {
        this.onTransition -= onTransition;
    }
}
