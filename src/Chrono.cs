/// <summary>
/// Counts the time that passes while it runs, as it is updated.
/// </summary>
public class Chrono
{
	float mf_Time;
	bool mb_Running;

	public Chrono()
	{
		Reset();
	}

	public void Reset()
	{
		mf_Time = 0F;
		mb_Running = false;
	}

	public void Start()
	{
		mb_Running = true;
	}

	public void Update(float af_DeltaTime)
	{
		if (mb_Running)
		{
			mf_Time += af_DeltaTime;
		}
	}

	public float GetTime()
	{
		return mf_Time;
	}
}
