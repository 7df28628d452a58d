/*
 * Plays an inspector-configured sound through the shared AudioScripts manager and raises its pitch
 * as the baseball climbs. Play keeps the returned AudioObject, and Playing reports whether it is
 * held. UpdatePitch writes to that object, so it is meant for calls between Play and Stop; Stop
 * clears it.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_Gameplay_FlyBall : MonoBehaviour 
    {
        [SerializeField]
        private string audioID;
        [SerializeField]
        private float minHeight;
        private AudioObject audioObject;

        [SerializeField]
        private float minPitch = 1f;
        [SerializeField]
        private float pitchSlope = 0.05f;
        public float MinHeight 
        { 
            get { return minHeight; }
        }

        public void Play()
        {
            audioObject = ManagerSingleton<AudioScripts>.Instance.PlayAudioScript( audioID, this.GetType().Name);
        }

        public bool Playing 
        {  
            get { return audioObject != null; }
        }
        public void UpdatePitch()
        {
            // Negative heights clamp to 0, so pitch never falls below minPitch. With the defaults,
            // a ball at y = 10 gives 1 + 0.05 × 10 = 1.5.
            float ballHeight = Mathf.Max(0f, ManagerSingleton<BallGameModel>.Instance.Baseball.transform.position.y);
            audioObject.pitch = minPitch + pitchSlope * ballHeight;
        }

        public void Stop()
        {
            ManagerSingleton<AudioScripts>.Instance.StopAudioScript( audioID, this.GetType().Name);
            audioObject = null;
        }
    }
}
