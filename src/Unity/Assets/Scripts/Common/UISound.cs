/*
 * Static front end that sends UI sound requests to one of four sound objects on the AudioScripts
 * singleton, chosen by SoundType, and passes the SoundEvent through unchanged. Play, Stop and
 * IsPlaying share the same type-to-object mapping, so adding a SoundType needs a matching case in
 * all three.
 */
using UnityEngine;

namespace Game
{
public class UISound
{
	/// <summary>
	/// Passed untouched to the chosen sound object, which decides what each value means.
	/// </summary>
	public enum SoundEvent
	{
	    eGeneric,
	    eStartMenu,
	    eStartGame,
	    ePause,
	    eUnpause,
	    eIncrease,
	    eDecrease,
	    eSwapHome,
	    eReady,
	    eUnready,
	    eRandom,
	    eVolume,
	    eNone
	}
	
	public enum SoundType
	{
		eSelect,
		eBack,
		eHighlight,
		eError
	}
	
	/// <summary>
	/// A SoundType outside the four named cases matches no case and plays nothing.
	/// </summary>
	public static void Play( SoundType soundType, SoundEvent soundEvent )
	{
		switch ( soundType )
		{
			case SoundType.eSelect:
			    ManagerSingleton<AudioScripts>.Instance.UiSelectSound.Play( soundEvent );
				break ;
				
			case SoundType.eBack:
			    ManagerSingleton<AudioScripts>.Instance.UiBackSound.Play( soundEvent );
				break ;
				
			case SoundType.eHighlight:
			    ManagerSingleton<AudioScripts>.Instance.UiHighlightSound.Play( soundEvent );
				break ;
				
			case SoundType.eError:
			    ManagerSingleton<AudioScripts>.Instance.UiErrorSound.Play( soundEvent );
				break ;
		}
	}
	
	/// <summary>
	/// Stops only the sound object mapped to soundType; the other three are not touched.
	/// </summary>
	public static void Stop( SoundType soundType, SoundEvent soundEvent )
	{
		switch ( soundType )
		{
			case SoundType.eSelect:
			    ManagerSingleton<AudioScripts>.Instance.UiSelectSound.Stop( soundEvent );
				break ;
				
			case SoundType.eBack:
			    ManagerSingleton<AudioScripts>.Instance.UiBackSound.Stop( soundEvent );
				break ;
				
			case SoundType.eHighlight:
			    ManagerSingleton<AudioScripts>.Instance.UiHighlightSound.Stop( soundEvent );
				break ;
				
			case SoundType.eError:
			    ManagerSingleton<AudioScripts>.Instance.UiErrorSound.Stop( soundEvent );
				break ;
		}
	}
	
	public static bool IsPlaying( SoundType soundType, SoundEvent soundEvent )
	{
		switch ( soundType )
		{
			case SoundType.eSelect:
				return ManagerSingleton<AudioScripts>.Instance.UiSelectSound.IsPlaying( soundEvent );
				
			case SoundType.eBack:
				return ManagerSingleton<AudioScripts>.Instance.UiBackSound.IsPlaying( soundEvent );
				
			case SoundType.eHighlight:
				return ManagerSingleton<AudioScripts>.Instance.UiHighlightSound.IsPlaying( soundEvent );
			
			case SoundType.eError:
				return ManagerSingleton<AudioScripts>.Instance.UiErrorSound.IsPlaying( soundEvent );
		}
		
		// Reached only for a SoundType outside the four named cases, such as one cast from an
		// out-of-range integer.
		return false;
	}
}

} // namespace Game
