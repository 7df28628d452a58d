/*
 * Camera modes with None at -1, so Count equals the four real modes.
 */
namespace Game
{
	public enum CameraMode
	{
        None = -1,
		Fielding,
		Bat,
		Scoreboard,
        Cutscene,
		Count,
	}
}
