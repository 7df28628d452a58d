using UnityEngine;

namespace Game
{

/// <summary>
/// A widget that shows one item of data (a row of a scroll list, a uniform, a player...).
/// </summary>
public abstract class UIRenderer<T> : MonoBehaviour
{
	public abstract void SetData( T obj );

	/// <summary>
	/// Told of each move of a finger dragged from the renderer.
	/// </summary>
	public System.Action<Vector2> onDrag;

	private void OnDrag( Vector2 delta )
	{
		if( onDrag != null )
		{
			onDrag( delta );
		}
	}
}

} // namespace Game
