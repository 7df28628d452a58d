// Stand-in for Unity's Social (UnityEngine): the platform's social service. No user is signed in here.
namespace UnityEngine
{
	public static class Social
	{
		// Shows the platform's achievements screen; with nobody signed in there is nothing to show.
		public static void ShowAchievementsUI()
		{
		}
	}
}
