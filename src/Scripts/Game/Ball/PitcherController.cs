/*
 * Base for pitcher controllers. It holds the controlled fielder and a ground-plane position taken
 * from the game model's default pitcher spot at construction. Subclasses supply the per-frame
 * displacement and the pitch data. Execute does nothing here, so subclasses put their per-frame
 * logic in overrides that call it.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A pitcher controller is in charge of managing the motion of a fielder, and issue the pitch.
    /// </summary>	
    public abstract class PitcherController : Controller
    {
        #region Public abstract methods        
        public abstract Vector2 CalculatePitcherDisplacement(float deltaTime);
        protected abstract PitchData CreatePitchData();
        #endregion

        #region Constructors
        public PitcherController(Fielder pitcher)
        {
            Pitcher = pitcher;
            // Stored as XZ only, so the default position's height is dropped.
            PitcherPosition = ManagerSingleton<BallGameModel>.Instance.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position.ToVector2XZ();
        }
        #endregion

        #region Properties

        public enum PitcherStates
        {
            Idle,
            Pitching,
            Other
        }

        Vector2 _pitcherPosition;
        public Vector2 PitcherPosition { get { return _pitcherPosition; } set { _pitcherPosition = value; } }

        public Fielder Pitcher { get; private set; }

        /// <summary>
        /// Read through the game model on every access rather than cached.
        /// </summary>
        public Baseball Baseball { get { return ManagerSingleton<BallGameModel>.Instance.Baseball; } }
        #endregion

        #region Implementation of the interface Controller
        public virtual void Execute(float deltaTime)
        {
        }

        #endregion
    }
}
