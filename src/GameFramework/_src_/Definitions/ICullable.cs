/*
 * Exposes a Culled flag that outside code can both read and set on an implementer.
 */
namespace GameFramework
{
	public interface ICullable
	{
		bool Culled
		{
			get;
			set;
		}
	}
}
