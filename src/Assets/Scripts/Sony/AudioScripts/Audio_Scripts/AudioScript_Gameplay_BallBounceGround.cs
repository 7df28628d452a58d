/*
 * Plays a 3D sound at the baseball, with a volume taken from the bounce height.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_Gameplay_BallBounceGround : MonoBehaviour
    {
        [SerializeField] private string audioID;
        [SerializeField] private float _bounceVolumeIntensityFactor = 10f;

        public void Play(float bounceHeight)
        {
            // With the factor 10, height 0.05 gives volume 0.5, and 0.2 gives 2, capped to 1.
            float volume = Mathf.Min(1f, bounceHeight * _bounceVolumeIntensityFactor);
        
            // Volumes at or below 0.001, such as from height 0.0001, play nothing at all.
            if (volume > 0.001f)
            {
                ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioID
                    , nameof(AudioScript_Gameplay_BallBounceGround)
                    , ManagerSingleton<BallGameModel>.Instance.Baseball.transform
                    , volume);
            }
        }
    }
}
