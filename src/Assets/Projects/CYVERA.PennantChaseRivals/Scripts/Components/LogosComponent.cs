/*
 * Plays the boot videos one after another, then requests the transition to the legal screen. Each
 * completion event advances the index and plays the next entry. When the list is missing or used
 * up, the transition is requested instead; with no videos, this happens during Enter itself. Run
 * forwards the frame delta to the player.
 */
using UnityEngine;
using GameFramework.VideoPlayer;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class LogosComponent : GFContextComponent
    {
        public bool isVideoFinished = true;
        private IVideoPlayer _videoPlayer;
        private int _currentVideoIndex;

        public LogosComponent() :
                base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenEntered )
        {
            // One player is made per component and reused on every entry.
            _videoPlayer = VideoPlayerFactory.CreateVideoPlayer();
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            _currentVideoIndex = 0;
            // Subscribed in Enter and removed in Leave, so repeated entries do not stack handlers.
            _videoPlayer.OnPlayCompleted += OnPlayVideoCompleted;
            PlayCurrentIndex();
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            _videoPlayer.OnPlayCompleted -= OnPlayVideoCompleted;
            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run( float aDeltaTime )
        {
            _videoPlayer.Execute( aDeltaTime );
        }

        private void PlayCurrentIndex()
        {
            string[] videoList = null;
            // A null BootVideos, or a null list from Get, goes straight to the transition.
            if (Game.GlobalData.Instance.BootVideos != null) {
                videoList = Game.GlobalData.Instance.BootVideos.Get();
            }
            if( videoList != null && _currentVideoIndex < videoList.Length )
            {
                _videoPlayer.Play( videoList[_currentVideoIndex] );
                // A zero-delta Execute right after Play advances the player once within the same
                // call.
                _videoPlayer.Execute(0);
            }
            else
            {
                OnVideoSequenceCompleted();
            }
        }

        #region Flow
        private void OnPlayVideoCompleted()
        {
            _currentVideoIndex += 1;
            PlayCurrentIndex();
        }

        private void OnVideoSequenceCompleted()
        {
            ContextMgr.RequestContextTransition( (uint)BootContext.eType.Legal, 0, null, true );
        }
        #endregion
    }

}
