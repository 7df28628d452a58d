/*
 * Plays a movie by passing it to the shared SellariaMoviePlayer and relays that player's finish
 * event as OnPlayCompleted; Stop and Execute do nothing.
 */
using UnityEngine;

using GameFramework;

namespace GameFramework.VideoPlayer
{
    public class VideoPlayer : IVideoPlayer
    {
		public VideoPlayer()
        {
        }

		public event PlayCompleted OnPlayCompleted = delegate() {};

        public void Play(string path)
        {
			// Subscribes before playing because a failed extraction raises the finish event
			// synchronously inside PlayMovie.
			SellariaMoviePlayer.Instance.OnMovieDidFinished += OnMovieDidFinished;
			SellariaMoviePlayer.Instance.PlayMovie("jar:" + path, 1);
        }

        public void Stop()
        {
        }

		public void Execute(float deltaTime)
		{
		}
		
		public void OnMovieDidFinished()
		{
			// Unsubscribing here stops handlers from building up over repeated plays.
			SellariaMoviePlayer.Instance.OnMovieDidFinished -= OnMovieDidFinished;
			OnPlayCompleted();
		}
	}
}
