namespace GameFramework.VideoPlayer
{
    /// <summary>
    /// Prototype indicating that the video player finished running the video
    /// </summary>
    public delegate void PlayCompleted();

    /// <summary>
    /// Interface representing a VideoPlayer class
    /// </summary>
    public interface IVideoPlayer
    {
        /// <summary>
        /// Event called when the video was fully played
        /// </summary>
        event PlayCompleted OnPlayCompleted;

        /// <summary>
        /// Method to make the video player to stop playing the video
        /// </summary>
        void Stop();

        /// <summary>
        /// Method to let the video be played
        /// </summary>
        /// <param name="path">
        /// property indicating the path of the video
        /// </param>
        void Play(string path);
        
        /// <summary>
        /// Method that execute a regular update.
        /// </summary>
        void Execute(float deltaTime);
    }
}
