using UnityEngine;

namespace Game
{
    public static class FielderDispatchTypeExt
    {
        /// <summary>
        /// Only the user's own fielder in charge of a hit gets a grace period. AI fielders, backups
        /// and non-hit dispatches all get zero.
        /// </summary>
        public static float GetCatchGracePeriod(this eFielderDispatchType dispatchType, bool userControlledFielding, bool backup)
        {
            if(dispatchType == eFielderDispatchType.Hit)
            {
                if(userControlledFielding && !backup)
                {
                    return BallGameModel.Instance.FielderConstants.UserGracePeriod;
                }
            }

            return 0.0f;
        }
        
		/// <summary>
		/// For hits, AI fielders wait a difficulty-scaled delay, user backups a fixed delay, and
		/// the user's fielder in charge none of its own. All three then add the batting-to-fielding
		/// camera delay. Non-hit dispatches wait zero.
		/// </summary>
		public static float GetCatchReactionDelay(this eFielderDispatchType dispatchType, bool userControlledFielding, bool backup)
        {
            float reactionDelay = 0.0f;

            if(dispatchType == eFielderDispatchType.Hit)
            {
				if(userControlledFielding)
				{
					if(backup) // anyone else in position on the field other than the fielder in charge
					{
						reactionDelay = BallGameModel.Instance.FielderConstants.UserCatchBackupReactionDelay;
					}
				}
				else
				{
					reactionDelay = BallGameModel.Instance.FielderConstants.AiCatchReactionDelay * BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiFieldingReactionDelayFactor);;
				}

				reactionDelay += CameraManager.Instance.CameraConstants.BattingToFieldingDelay; 
            }

            return reactionDelay;
        }

        /// <summary>
        /// Base coverage on a hit waits only for the camera switch. Any other dispatch reacts at
        /// once.
        /// </summary>
        public static float GetBaseCoverageReactionDelay(this eFielderDispatchType dispatchType)
        {
            float reactionDelay = 0.0f;

            if(dispatchType == eFielderDispatchType.Hit)
            {
                reactionDelay = CameraManager.Instance.CameraConstants.BattingToFieldingDelay;
            }
            
			return reactionDelay;
		}

        /// <summary>
        /// Only a failed catch under user control returns false.
        /// </summary>
        public static bool AllowActiveFielderChange(this eFielderDispatchType dispatchType, bool userControlledFielding)
        {
            // if the ball got picked up by a ball boy, it's not the actual end of the play.
			// the player can still change fielders and still end up with a corect catch
			// this function is used to avoid dispatching "BallPickedUpUncaughtEvent"
			return !userControlledFielding || dispatchType != eFielderDispatchType.FailedCatch;
        }
    }
}
