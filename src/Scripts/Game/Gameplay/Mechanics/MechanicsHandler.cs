/*
 * Runs a group of mechanics as if they were one: the handler is itself a BaseMechanic, so an owner
 * calls its Execute each frame and that call is passed on to every mechanic whose status is
 * activated. Mechanics are added once, switched on or off singly by type or all together, and
 * looked up by their type tag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class MechanicsHandler : BaseMechanic
    {
		//--------------------------------------------------------------------------
		// Member Variables
		//--------------------------------------------------------------------------

		List<BaseMechanic> MechanicsList;
		
		public MechanicsHandler()
		{
			MechanicsList = new List<BaseMechanic>();
		}

		/// <summary>
		/// Mechanics run in the order they were added, and ones that are not activated are skipped.
		/// An empty list does nothing.
		/// </summary>
		public override void Execute (float deltaTime)
		{
			foreach (BaseMechanic mechanic in MechanicsList)
			{
				if (mechanic.Status == MechanicsDefinition.MechanicStatus.eMechanic_Activated)
				{
					mechanic.Execute(deltaTime);
				}
			}
		}

        /// <summary>
        /// Duplicates are not rejected. If two mechanics share a type, lookups and ActivateMechanic
        /// only ever reach the one added first.
        /// </summary>
        public void AddMechanic(BaseMechanic mechanic)
        {
            MechanicsList.Add(mechanic);
        }

        /// <summary>
        /// Does nothing when no mechanic of the given type was added.
        /// </summary>
        public void ActivateMechanic(MechanicsDefinition.MechanicType type, bool activate)
        {
            BaseMechanic mechanic = GetMechanic(type);
            if (mechanic != null)
            {
                mechanic.Activate(activate);
            }
        }
    
        public void ActivateAllMechanics(bool activate)
        {
            foreach (BaseMechanic mechanic in MechanicsList)
            {
                mechanic.Activate(activate);
            }
        }
    
        public void DoDrawGizmosOnAllMechanics()
        {
            foreach (BaseMechanic mechanic in MechanicsList)
            {
                mechanic.DoDrawGizmos();
            }
        }

        /// <summary>
        /// Linear search that returns the first mechanic whose Type matches. Returns null when none
        /// does.
        /// </summary>
        public BaseMechanic GetMechanic(MechanicsDefinition.MechanicType type)
        {
            foreach (BaseMechanic mechanic in MechanicsList)
            {
                if (mechanic.Type == type)
                {
                    return mechanic;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Matches on the type tag and then casts with "as". The result is null when no mechanic
        /// has the tag, and also when the matching mechanic is not actually a
        /// MechanicMoveToPositionAndOrientation.
        /// </summary>
        public MechanicMoveToPositionAndOrientation GetMechanicMoveToPositionAndOrientation ()
        {
            foreach (BaseMechanic mechanic in MechanicsList)
            {
                if (mechanic.Type == MechanicsDefinition.MechanicType.eMechanic_MoveToPositionAndOrientation)
                {
                    return mechanic as MechanicMoveToPositionAndOrientation;
                }
            }
            return null;
        }
    }
}
