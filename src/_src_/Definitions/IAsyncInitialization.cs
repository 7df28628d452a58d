/*
 * Lets an object announce completion through an Initialized event whose handlers receive the
 * announcing object.
 */
namespace Game
{	
	public delegate void OnInitialized(IAsyncInitialization caller);		
	public interface IAsyncInitialization
	{
		event OnInitialized Initialized;
	}
}
