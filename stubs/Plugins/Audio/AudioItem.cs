// Stands in for the Audio Toolkit's AudioItem: one playable sound of a category (no clip here, only its length).
using System;

[Serializable]
public class AudioItem
{
	/// <summary>The audio ID the sound is played by.</summary>
	public string Name;

	/// <summary>A looping item plays until stopped.</summary>
	public bool Loop = false;

	/// <summary>How long one play lasts, in seconds (the length its clip would have).</summary>
	public float Length = 1f;

	public float Volume = 1f;

	/// <summary>The category holding the item, set when the controller starts.</summary>
	[NonSerialized] public AudioCategory category;
}
