/*
 * Static front for platform services used by game code. Sign-in checks and requests go to
 * GamePlatformServicesManager. The parental check always reports no restriction, message boxes
 * only log the message, and Update and MessageBoxYesNo do nothing.
 */
using System;
using System.Xml.Serialization;
using GameFramework;

namespace Game
{
    public class Core
    {
        public static Action OnInviteAccepted = () => { };

        public static bool IsUserSignedIn(uint user, bool online)
        {
            // The user and online arguments are ignored; being logged in or authenticated is
            // enough.
            return GamePlatformServicesManager.Instance.IsLogged
                || GamePlatformServicesManager.Instance.IsPlayerAuthenticated;
        }

        public static bool IsRestrictedByParentalControl(int minimalAgeRequirement)
        {
            return false;
        }
        
        public static void Update()
        {
        }

        public static void RequestSignIn(bool online)
        {
            GamePlatformServicesManager.Instance.AuthenticatePlayer();
        }
        
        public static void MessageBox(string title, string message)
        {
			UnityEngine.Debug.Log(message);
        }

        public static void MessageBoxYesNo(string title, string message, Action<bool> callback)
        {
        }

        public static void Initialize()
        {
			GamePlatformServicesManager service = GamePlatformServicesManager.Instance;
        }
    }
}
