/*
 * Plays the pitcher's throw as 3D audio attached to the baseball's transform. It picks one of
 * three inspector-configured audio IDs from the speed type of the ball's current pitch data.
 * Because the shared BallGameModel is read on every call, the sound matches whatever pitch the
 * ball holds at that moment.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_Gameplay_PitcherThrow : MonoBehaviour 
	{	
        [SerializeField]
        string audioIDThrowSlow;
        [SerializeField]
        string audioIDThrowMedium;
        [SerializeField]
        string audioIDThrowFast;
        
        public void Play()
        {
            // A speed type other than Slow, Medium or Fast matches no case, so nothing plays.
            switch (ManagerSingleton<BallGameModel>.Instance.Baseball.PitchData.Type)
            {
                case PitchSpeedType.Slow:
                    ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioIDThrowSlow, "AudioScript_Gameplay_PitcherThrow", ManagerSingleton<BallGameModel>.Instance.Baseball.transform);

                    break;
                case PitchSpeedType.Medium:
                    ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioIDThrowMedium, "AudioScript_Gameplay_PitcherThrow", ManagerSingleton<BallGameModel>.Instance.Baseball.transform);

                    break;
                case PitchSpeedType.Fast:
                    ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioIDThrowFast, "AudioScript_Gameplay_PitcherThrow", ManagerSingleton<BallGameModel>.Instance.Baseball.transform);

                    break;
            }
        }
    }
}
