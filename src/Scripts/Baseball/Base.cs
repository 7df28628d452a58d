/*
 * Places a base and the point where a fielder stands to take a throw there. Init moves the object
 * and copies the position, then shifts the fielding point by offsetFielderPosition, with signs
 * chosen per base type. For that reason the offset has to be set before Init runs.
 */
namespace Game
{
    using UnityEngine;

    public class Base : ThrowLocation
    {
        public enum eBallArrivalType
        {
            Throw = 0,
            Run   = 1
        }

        public eBallArrivalType BallArrivalType;

        public float BallArrivalTime;

        public float MinAnticipatedBallArrivalTime;

        private Vector3 _throwFielderPosition;

        public eBaseType BaseType
        {
            get
            {
                return Type.GetBase();
            }
        }

        public Vector3 offsetFielderPosition = Vector3.zero;

        public override Vector3 FieldingPosition
        {
            get
            {
                return _throwFielderPosition;
            }
        }

        public void Init(Vector3 position)
        {
            gameObject.transform.position = position;
            _throwFielderPosition = position;

            InitOffsetThrowFielderPosition();
        }

        protected override void OnDestroy()
        {
            // Skipped when the PlayerFactory singleton is not valid.
            if (ManagerSingleton<PlayerFactory>.IsValid())
            {
                ManagerSingleton<PlayerFactory>.Instance.OnInstanceDestroyed(this);
            }
        }

        private void InitOffsetThrowFielderPosition()
        {
            // Example with position (10,0,10) and offset (1,0,2): first base gives (9,0,12), third
            // base gives (11,0,8), second base and home plate give (9,0,8), and any other type
            // keeps (10,0,10).
            switch (BaseType)
            {
            case eBaseType.ke_FirstBase:
                _throwFielderPosition.x -= offsetFielderPosition.x;
                _throwFielderPosition.z += offsetFielderPosition.z;
                break;
            case eBaseType.ke_ThirdBase:
                _throwFielderPosition.x += offsetFielderPosition.x;
                _throwFielderPosition.z -= offsetFielderPosition.z;
                break;
            case eBaseType.ke_SecondBase:
            case eBaseType.ke_HomePlate:
                _throwFielderPosition.x -= offsetFielderPosition.x;
                _throwFielderPosition.z -= offsetFielderPosition.z;
                break;
            default:
                break;
            }
        }
    }
}
