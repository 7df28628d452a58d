/// <summary>
/// Counts down a duration as it is updated.
/// </summary>
public class Timer
{
	float mf_TimeLeft;

	public Timer() : this(0F)
	{
	}

	public Timer(float af_Duration)
	{
		Start(af_Duration);
	}

	public void Start(float af_Duration)
	{
		mf_TimeLeft = af_Duration;
	}

	public void Update(float af_DeltaTime)
	{
		if (mf_TimeLeft > 0F)
		{
			mf_TimeLeft -= af_DeltaTime;
		}
	}

	public bool IsDone()
	{
		return mf_TimeLeft <= 0F;
	}
}
