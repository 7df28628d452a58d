using UnityEngine;
using GameFramework.debug;
using Game;

#if !UNITY_EDITOR && UNITY_IPHONE
using IDK;
using IDKProud;
#endif // !UNITY_EDITOR && UNITY_IPHONE
#if !UNITY_EDITOR && UNITY_ANDROID
using IDKAndroid;
#endif

namespace Game.Networking
{
    public class Server : Connection
    {
        public void Init(ushort unityPort, ushort proxyPort, uint userIndex, bool ranked, long sendRate)
        {
            Init(unityPort, proxyPort);
            var result = Network.InitializeServer(1, unityPort, false);
            if (result != NetworkConnectionError.NoError)
            {
                return;
            }
            UnityEngine.Debug.Log("Server started on port " + unityPort);

        }
    }
}
