using System;

/// <summary>
/// Object containing score data given to the plugin for the callback upon retrieving.
/// </summary>
public class GamePlatformScore
{
	public string Category = string.Empty;
	public string FormattedValue = string.Empty;
	public DateTime Date = new DateTime();
	public int Rank;
	public string Alias = string.Empty;
	public long Value;

#if ENABLE_GC || ENABLE_GPGS || ENABLE_AGC
	public int MaxRange;
#endif

#if ENABLE_GC || ENABLE_GPGS || ENABLE_AGC
	public string PlayerId;
	public bool IsFriend;
#endif

#if ENABLE_GC || ENABLE_GPGS || ENABLE_AGC
	public long Context;
#endif

	public override string ToString()
	{
#if ENABLE_GC || ENABLE_AGC
		return string.Format("<Score> category: {0}, formattedValue: {1}, date: {2}, rank: {3}, alias: {4}, maxRange: {5}, value: {6}, context: {7}",
			Category, FormattedValue, Date, Rank, Alias, MaxRange, Value, Context);
#else
		return string.Format("<Score> category: {0}, formattedValue: {1}, date: {2}, rank: {3}, alias: {4}, value: {5}",
			Category, FormattedValue, Date, Rank, Alias, Value);
#endif
	}
}
