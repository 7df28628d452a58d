/*
 * Exposes a world position and a validity flag for something a camera can track.
 */
using UnityEngine;

namespace Game
{
    public interface ICameraTarget
    {
        Vector3 Position { get; }
        bool Valid { get; }
    }
}
