namespace Game
{
    using GameFramework;
    using UnityEngine;

    /// <summary>
    /// A location of the field a ball can be thrown to (the bases, the cutoff and the pitch out locations),
    /// and the time from which a fielder covers it.
    /// </summary>
    public class ThrowLocation : MonoBehaviour
    {
        public eThrowLocation Type;

        public float CoverageStartTime { get; set; }

        public virtual Vector3 FieldingPosition
        {
            get
            {
                return transform.position;
            }
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public Vector2 GetXZPosition()
        {
            return transform.position.ToVector2XZ();
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
