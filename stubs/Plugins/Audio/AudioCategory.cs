// Stands in for the Audio Toolkit's AudioCategory: a named group of audio items sharing a volume.
using System;

[Serializable]
public class AudioCategory
{
	public string Name;

	public float Volume = 1f;

	public AudioItem[] AudioItems;
}
