/*
 * Plays a 3D sound at the baseball, with a volume that scales with the ball's speed.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_Gameplay_BallBounceFence : MonoBehaviour
    {
        [SerializeField] private string audioID;
        [SerializeField] private float _bounceVolumeIntensityFactor = 0.1f;

        public void Play(float ballSpeed)
        {
            // Volume is speed times the factor, capped at 1. With the default 0.1, speed 5 gives
            // 0.5 and speed 20 gives 1.
            float volume = Mathf.Min(1f, ballSpeed * _bounceVolumeIntensityFactor);
        
            ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioID
                , nameof(AudioScript_Gameplay_BallBounceFence)
                , ManagerSingleton<BallGameModel>.Instance.Baseball.transform
                , volume);
        }
    }
}
