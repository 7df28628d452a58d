/*
 * A serializable amplitude and wavelength pair describing a pitch wobble; the values are set in
 * the inspector or the constructor and are read-only afterwards, and NoWobble is a shared instance
 * with both values zero.
 */
using System;
using UnityEngine;

[Serializable]
public class PitchWobble
{
    public static readonly PitchWobble NoWobble = new PitchWobble(0, 0);
    
    [SerializeField]
    private float _amplitude;
    [SerializeField]
    private float _wavelength;

    public float Amplitude
    {
        get { return _amplitude; }
    }

    public float Wavelength
    {
        get { return _wavelength; }
    }
    
    public PitchWobble(float amplitude, float wavelength)
    {
        _amplitude = amplitude;
        _wavelength = wavelength;
    }
}
