/*
 * Lists three bundle states numbered from zero, declared in the order Requested, Loaded,
 * PendingDeletion.
 */
namespace Game.Imp
{
	public enum eBundleStatus
	{
		Requested = 0,
		Loaded,
		PendingDeletion,
	}
}
