/*
 * Returns a Unity SystemLanguage value through a single Get method.
 */
using UnityEngine;

namespace Game
{
    public interface ILanguage
    {
        SystemLanguage Get();
    }
}
