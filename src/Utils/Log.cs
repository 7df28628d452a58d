using UnityEngine;

namespace GameFramework.debug
{
    /// <summary>
    /// Log channels: each message is written to the Unity log with the name of its channel.
    /// </summary>
    public static class Log
    {
        public static void Trace(string message)
        {
            UnityEngine.Debug.Log("[Trace] " + message);
        }

        public static void Network(string message)
        {
            UnityEngine.Debug.Log("[Network] " + message);
        }

        public static void Bundles(string message)
        {
            UnityEngine.Debug.Log("[Bundles] " + message);
        }

        public static void Error(string message)
        {
            UnityEngine.Debug.LogError("[Error] " + message);
        }
    }
}
