/*
 * Gives MultiplayerManager's network view this object's network-assigned ID on each peer, then
 * parents under it.
 */
using UnityEngine;

public class MultiplayerManagerNV : MonoBehaviour
{
    void OnNetworkInstantiate(NetworkMessageInfo info)
    {
        MultiplayerManager.Instance.networkView.viewID = networkView.viewID;
        transform.parent = MultiplayerManager.Instance.transform;
    }
}
