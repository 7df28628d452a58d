/*
 * Base component for states run by a StateMachine on the same GameObject, which calls ResetState
 * then In on entry, Execute on each step and Out on exit; the base In returns false, so a state's
 * first Execute waits for the next step.
 */
using UnityEngine;

public abstract class State : MonoBehaviour
{
    protected State() {}
    private StateMachine _SM;
    protected Flags mo_stateFlags = new Flags();

    public virtual bool In()
    {
        return false;
    }

    public virtual bool Execute()
    {
        return true;
    }

    public virtual void Out()
    {

    }

    public string GetStateName()
    {
        return  GetType().ToString();
    }

    private StateMachine SM
    {
        get
        {
            return GetSM();
        }
    }

    protected StateMachine GetSM()
    {
        if (_SM == null)
        {
            _SM = (StateMachine)GetComponent(typeof(StateMachine));
        }

        return _SM;
    }

    public virtual void ResetState()
    {
        mo_stateFlags.ClearAllFlags();
    }
}
