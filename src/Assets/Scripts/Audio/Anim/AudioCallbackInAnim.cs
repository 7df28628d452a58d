/*
 * Plays the audio item whose ID an animation event supplies, at this transform, and skips any ID
 * that AudioController does not know.
 */
using UnityEngine;

public class AudioCallbackInAnim : MonoBehaviour 
{
	private void SoundEventCallback (string soundId) 
	{
		if (AudioController.GetAudioItem(soundId) != null)
		{
			AudioController.Play(soundId, transform);
		}
	}
}
