using UnityEngine;
using GameFramework;
using GameFramework.debug;

namespace Game
{
    /// <summary>
    /// Controller for the ball's lateral movement from user input.
    /// </summary>
    public class UserBallController : BallController
    {
        /// <summary>
        /// Reads last lateral input value of the pitcher.
        /// </summary>
        /// <returns>The normalized input read axis.</returns>
        private float GetLateralFactor()
        {
            // Fires the read notification every time the ball asks for lateral input.
            InputManagerAbstractionLayer.Instance.OnUserBallControllerReadInput.Invoke();

            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Natural)
            {
                return InputUtils.GetInputDirection((int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device).x;
            }
            else
            {
                return InputUtils.GetInputDirection((int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device).x;
            }
        }
        protected override float GetLateralAcceleration(float deltaTime)
        {
            var lateralFactor = GetLateralFactor();
            // The stick's x value scales the pitch's acceleration, so its sign and size set the
            // curve, and a centred stick gives none. The glove and axis flags come from the same
            // value.
            return lateralFactor * Baseball.PitchData.GetLateralAcceleration(Baseball.CurvesTowardPitcherGlove(lateralFactor), Baseball.CurvesTowardOriginalPitchAxis(lateralFactor), ManagerSingleton<PitchCalculator>.Instance.PitchConstants);
        }
    }
}
