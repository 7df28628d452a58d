/*
 * Drives one spectator's stop-motion animation. The constructor builds a child object under the
 * chair with a mesh filter and a renderer. Execute, called each tick, first counts down any queued
 * animation change, then advances frames by whole frame lengths, and finally shows the mesh of the
 * current frame. An animation that does not loop falls back to the idle animation, which a queued
 * change may replace. Culling hides the renderer and skips the mesh and scale update, but the
 * frame timing still advances.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Plays stop-motion animations on one spectator: the spectator is drawn on its chair with its material, showing
    /// the mesh of the current frame. An animation that does not loop returns to the idle animation when it ends.
    /// Culled spectators are not drawn and keep counting their frames.
    /// </summary>
    public class StopMotion : ICullable
    {
        Transform _transform;
        MeshFilter _meshFilter;
        Renderer _renderer;

        StopMotionAnimation _idleAnimation;
        StopMotionAnimation _playingAnimation;
        StopMotionAnimation _pendingAnimation;
        /// <summary>
        /// The idle animation to adopt when the pending animation starts; null keeps the current
        /// idle animation.
        /// </summary>
        StopMotionAnimation _pendingIdleAnimation;
        float _pendingDelay;

        /// <summary>
        /// This indexes into the playing animation's frames, while _frameTime is the time spent in
        /// that frame; Execute keeps _frameTime below one frame length.
        /// </summary>
        int _frameIndex;
        float _frameTime;
        bool _culled;

        public StopMotionAnimation PlayingAnimation { get { return _playingAnimation; } }

        public bool Culled
        {
            get { return _culled; }
            set
            {
                _culled = value;
                _renderer.enabled = !_culled;
            }
        }

        /// <summary>
        /// frameIndex lets the idle animation start partway through, so spectators built together
        /// need not move in step.
        /// </summary>
        public StopMotion(Transform chair, Material material, StopMotionAnimation idleAnimation, int frameIndex)
        {
            GameObject spectator = new GameObject("Spectator");
            _transform = spectator.transform;
            _transform.parent = chair;
            _transform.localPosition = Vector3.zero;
            _transform.localRotation = Quaternion.identity;

            _meshFilter = spectator.AddComponent<MeshFilter>();
            _renderer = spectator.AddComponent<MeshRenderer>();
            _renderer.sharedMaterial = material;

            _idleAnimation = idleAnimation;
            Play(idleAnimation, frameIndex);
        }

        /// <summary>
        /// Queues an animation to start from frame 0 after delay seconds. A second call before it
        /// starts replaces the queued animation and its delay. Passing null as animation drops the
        /// queued change.
        /// </summary>
        public void ChangeAnimation(StopMotionAnimation animation, StopMotionAnimation overrideIdle, float delay)
        {
            _pendingAnimation = animation;
            _pendingIdleAnimation = overrideIdle;
            _pendingDelay = delay;
        }

        public void Execute(float deltaTime, ref Vector3 scale)
        {
            if (_pendingAnimation != null)
            {
                _pendingDelay -= deltaTime;
                // A zero or negative delay starts the animation on the next Execute call. The new
                // animation still receives this tick's full deltaTime below, because Play resets
                // the frame time first.
                if (_pendingDelay <= 0f)
                {
                    if (_pendingIdleAnimation != null)
                    {
                        _idleAnimation = _pendingIdleAnimation;
                    }

                    Play(_pendingAnimation, 0);
                    _pendingAnimation = null;
                    _pendingIdleAnimation = null;
                }
            }

            _frameTime += deltaTime;
            float frameLength = _playingAnimation.FrameLength;
            // This is a loop rather than a single step, so a long tick can skip several frames: at
            // 12 fps (about 0.0833 s a frame), a 0.2 s tick advances two frames and leaves about
            // 0.033 s. frameLength is read before the loop, so it stays that of the animation
            // playing when the tick began.
            while (_frameTime >= frameLength)
            {
                _frameTime -= frameLength;
                ++_frameIndex;

                if (_frameIndex >= _playingAnimation.FrameCount)
                {
                    if (_playingAnimation.Loop)
                    {
                        _frameIndex = 0;
                    }
                    else
                    {
                        // The idle animation restarts at frame 0. Play resets _frameTime, which
                        // ends the loop and drops any time left in this tick.
                        Play(_idleAnimation, 0);
                    }
                }
            }

            if (!_culled)
            {
                // An animation with no frames shows no mesh instead of indexing an empty array.
                _meshFilter.sharedMesh = (_playingAnimation.FrameCount > 0) ? _playingAnimation.GetFrame(_frameIndex) : null;
                // The scale is applied only while the spectator is visible, so a culled spectator
                // keeps its last scale until it is shown again.
                _transform.localScale = scale;
            }
        }

        /// <summary>
        /// Switches the animation without touching the idle or pending fields; callers choose the
        /// starting frame.
        /// </summary>
        void Play(StopMotionAnimation animation, int frameIndex)
        {
            _playingAnimation = animation;
            _frameIndex = frameIndex;
            _frameTime = 0f;
        }
    }
}
