/// <summary>
/// Easing equations: the value at time af_Time of a change of af_Change from af_Begin over af_Duration.
/// </summary>
public static class Equations
{
	public static float EaseNone(float af_Time, float af_Begin, float af_Change, float af_Duration)
	{
		return af_Change * af_Time / af_Duration + af_Begin;
	}

	public static float EaseInOutQuad(float af_Time, float af_Begin, float af_Change, float af_Duration)
	{
		af_Time /= af_Duration * 0.5F;
		if (af_Time < 1F)
		{
			return af_Change * 0.5F * af_Time * af_Time + af_Begin;
		}

		af_Time -= 1F;
		return -af_Change * 0.5F * (af_Time * (af_Time - 2F) - 1F) + af_Begin;
	}
}
