namespace GFContextLib
{
	/// <summary>
	/// Transitions of a context manager that holds a single context: forward enters it.
	/// </summary>
	public enum Transitions : uint
	{
		eForward = 1,
	}
}
