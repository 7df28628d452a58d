/*
 * Declares the mechanic types and the status values that BaseMechanic moves through.
 */
namespace Game
{
    public class MechanicsDefinition
    {
        #region MechanicDefinition Classes

        public enum MechanicType
        {
            eMechanic_NoType = 0,
            eMechanic_MoveToPositionAndOrientation,
            /// <summary>
            /// Counts the entries before it, so its value is 2 here.
            /// </summary>
            eGameObject_Mechanic_Count
        }

        public enum MechanicStatus
        {
            eMechanic_NotCreated = 0,
            eMechanic_Activated,
            eMechanic_Deactivated,
            eMechanic_WaitingToBeRemoved
        }

        #endregion
    }
}
