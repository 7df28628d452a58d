using System;

namespace Game
{
	/// <summary>
	/// Completion is reported through the inherited Initialized event; InitializeLevel is called
	/// separately.
	/// </summary>
	public interface ISceneInitialization : IDisposable, IAsyncInitialization
	{
        // Temporary Fix to allow to sequentially instantiate objects instead of in one frame
        void InitializeLevel();
	}
}
