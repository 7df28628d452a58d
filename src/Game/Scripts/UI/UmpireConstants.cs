using UnityEngine;

/// <summary>
/// Umpire tuning values, set in the asset and exposed only through getters, so the shown code never
/// changes them at runtime.
/// </summary>
public class UmpireConstants : ScriptableObject
{
    [SerializeField]
    private float _movementRadius;

    [SerializeField]
    private float _avoidStartDistance;
    [SerializeField]
    private float _avoidStopDistance;

    [SerializeField]
    private float _fairCallMaxBaseLineDistance; //Where within the line the umpire can safely call a foul or worse, spin on the ball

    public float MovementRadius
    {
        get { return _movementRadius; }
    }

    public float AvoidStartDistance
    {
        get { return _avoidStartDistance; }
    }

    public float AvoidStopDistance
    {
        get { return _avoidStopDistance; }
    }

    public float FairCallMaxBaseLineDistance
    {
        get { return _fairCallMaxBaseLineDistance; }
    }
}
