/*
 * Debug helpers that check how many handlers a delegate has and pass its invocation list on for
 * logging.
 */
using System;
using UnityEngine;

namespace Game
{
    public static class DebugUtilities
    {
        public static void ValidateDelegateRegistrationCount(Delegate[] invocationList, int maxRegistration, string name)
        {
            // Only a list longer than maxRegistration is passed on, indented with four spaces; a
            // list of exactly that length is not.
            if (invocationList.Length > maxRegistration)
            {
                LogInvocationList(invocationList, "    ");
            }
        }

        public static void LogInvocationList(Delegate[] delegates, string tab = "")
        {
            foreach (Delegate d in delegates)
            {
                
            }
        }
    }
}
