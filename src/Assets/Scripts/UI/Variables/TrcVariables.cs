/*
 * Empty component that TrcView fetches from its screen object in ResolveAssets.
 */
using UnityEngine;

namespace Game
{
    public class TrcVariables : MonoBehaviour
    {

    }
}
