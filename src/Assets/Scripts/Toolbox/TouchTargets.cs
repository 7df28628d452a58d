/*
 * Double-buffers touch targets: SendTouchTarget writes into the received arrays, and Update copies
 * them into the arrays that HasTouchTarget and GetTouchTarget read, then clears the received
 * flags, so readers see one stable set between two Update calls.
 */
using UnityEngine;

// World positions the player touched, one per target id (see TouchTargetSetter).  A target sent during a frame is
// seen for the whole next frame, from the InputController's Update on.
public class TouchTargets
{
    public enum eTouchTargetID
    {
        ke_None = -1,

        ke_A = 0,
        ke_B,
        ke_C,
        ke_Count,
    }

    /// <summary>
    /// The received pair collects sends until the next Update; the other pair is the only one the
    /// queries read.
    /// </summary>
    private bool[] mtb_ReceivedTargets;
    private Vector3[] mtv3_ReceivedTargets;
    private bool[] mtb_Targets;
    private Vector3[] mtv3_Targets;

    public TouchTargets()
    {
        mtb_ReceivedTargets = new bool[(int)eTouchTargetID.ke_Count];
        mtv3_ReceivedTargets = new Vector3[(int)eTouchTargetID.ke_Count];
        mtb_Targets = new bool[(int)eTouchTargetID.ke_Count];
        mtv3_Targets = new Vector3[(int)eTouchTargetID.ke_Count];
    }

    public void Update()
    {
        for (int i = 0; i < (int)eTouchTargetID.ke_Count; ++i)
        {
            mtb_Targets[i] = mtb_ReceivedTargets[i];
            mtv3_Targets[i] = mtv3_ReceivedTargets[i];
            // Only the flag is cleared; the old position stays but is hidden, because
            // HasTouchTarget checks the flag.
            mtb_ReceivedTargets[i] = false;
        }
    }

    public void Reset()
    {
        for (int i = 0; i < (int)eTouchTargetID.ke_Count; ++i)
        {
            // Positions are left as they are; with every flag false they cannot be reported.
            mtb_Targets[i] = false;
            mtb_ReceivedTargets[i] = false;
        }
    }

    public void SendTouchTarget(eTouchTargetID ae_Target, Vector3 av3_Target)
    {
        // ke_None (-1) has no slot, so sending it does nothing.
        if (ae_Target != eTouchTargetID.ke_None)
        {
            mtb_ReceivedTargets[(int)ae_Target] = true;
            mtv3_ReceivedTargets[(int)ae_Target] = av3_Target;
        }
    }

    public bool HasTouchTarget(eTouchTargetID ae_Target)
    {
        return ae_Target != eTouchTargetID.ke_None && mtb_Targets[(int)ae_Target];
    }

    public Vector3 GetTouchTarget(eTouchTargetID ae_Target)
    {
        // ke_None is not checked here and indexing with -1 throws IndexOutOfRangeException, so
        // test HasTouchTarget first.
        return mtv3_Targets[(int)ae_Target];
    }
}
