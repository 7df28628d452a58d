using UnityEngine;

namespace Game
{
	/// <summary>
	/// Debug view of the main camera: draws the foul lines the foul detection uses, from home plate (the field's origin)
	/// along the first and third base lines.
	/// </summary>
	public class FoulBallLinesRenderer : MonoBehaviour
	{
		[SerializeField]
		private float _lineLength = 150f;

		[SerializeField]
		private Color _lineColor = Color.yellow;

		private void Update()
		{
			DrawBaseLine(eBaseLine.FirstBase);
			DrawBaseLine(eBaseLine.ThirdBase);
		}

		private void DrawBaseLine(eBaseLine baseLine)
		{
			Vector2 direction = FoulDetector.GetBaseLine(baseLine);
			Debug.DrawLine(Vector3.zero, new Vector3(direction.x, 0f, direction.y) * _lineLength, _lineColor);
		}
	}
}
