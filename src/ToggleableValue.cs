using UnityEngine;

/// <summary>
/// A value that a toggle button steps through: one of a list of named states, in turn.
/// </summary>
public class ToggleableValue : MonoBehaviour
{
	public string[] mtsz_StateNames;

	public int mi_CurrentState = 0;

	// Moves to the next state (back to the first after the last). Returns whether the value changed.
	public bool ToggleValue()
	{
		// With fewer than two names there is nothing to step to.
		if (mtsz_StateNames == null || mtsz_StateNames.Length < 2)
		{
			return false;
		}

		// With 3 names, state 2 steps to 0.
		mi_CurrentState = (mi_CurrentState + 1) % mtsz_StateNames.Length;
		return true;
	}

	public string GetCurrentToggleStateName()
	{
		if (mtsz_StateNames == null || mtsz_StateNames.Length == 0)
		{
			return string.Empty;
		}

		// mi_CurrentState is not range-checked here, so it must stay below the array length.
		return mtsz_StateNames[mi_CurrentState];
	}
}
