/*
 * Turns off shadows for the one camera it is attached to by zeroing the global shadow settings
 * before that camera renders and restoring the saved values afterwards.
 */
using UnityEngine;

public class NoShadow : MonoBehaviour
{
    private float _previousShadowDistance;
    private int _previousShadowCascades;

	void OnPreRender ()
	{
        _previousShadowDistance = QualitySettings.shadowDistance;
        _previousShadowCascades = QualitySettings.shadowCascades;
        QualitySettings.shadowDistance = 0f;
        QualitySettings.shadowCascades = 0;
	}

	void OnPostRender ()
	{
        QualitySettings.shadowDistance = _previousShadowDistance;
        QualitySettings.shadowCascades = _previousShadowCascades;
	}
}
