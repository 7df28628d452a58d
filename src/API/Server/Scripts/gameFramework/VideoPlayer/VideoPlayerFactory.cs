/*
 * Creates a new VideoPlayer on each call and returns it as an IVideoPlayer.
 */
using UnityEngine;

namespace GameFramework.VideoPlayer
{
    public static class VideoPlayerFactory
    {
		public static IVideoPlayer CreateVideoPlayer()
		{
			return new VideoPlayer();
		}
	}
}
