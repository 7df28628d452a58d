using UnityEngine;

namespace Game
{
    /// <summary>
    /// A spectator's animation as a sequence of meshes (one a frame) played at a given rate, once or in a loop.
    /// </summary>
    public class StopMotionAnimation : ScriptableObject
    {
        [SerializeField]
        Mesh[] _frames;

        [SerializeField]
        float _framesPerSecond = 12f;

        [SerializeField]
        bool _loop = true;

        public int FrameCount { get { return _frames.Length; } }
        public float FrameLength { get { return 1f / _framesPerSecond; } }
        public bool Loop { get { return _loop; } }

        public Mesh GetFrame(int frameIndex)
        {
            return _frames[frameIndex];
        }

        // Spectators start their animations on different frames so that the crowd does not move as one
        public int GetRandomFrameIndex()
        {
            return Random.Range(0, FrameCount);
        }
    }
}
