using UnityEngine;

namespace Game
{

/// <summary>
/// A widget that shows one item of data (a row of a scroll list, a uniform, a player...).
/// </summary>
public abstract class UIRenderer<T> : MonoBehaviour
{
	public abstract void SetData( T obj );
}

} // namespace Game
