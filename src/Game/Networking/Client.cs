/*
 * Guest-side connection that keeps all of Connection's no-op defaults.
 */
using UnityEngine;
using GameFramework.debug;
using Game;

namespace Game.Networking
{
    public class Client : Connection
    {
    }
}
