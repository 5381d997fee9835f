/*
 * Closes the parent panel when clicked, first cancelling matchmaking through PNet if the matching
 * panel is active.
 */
using UnityEngine;
using PNet;

internal class PVPClose : EventMonoBehavior
{
    public GameObject matchingPanel = null;

    void OnClick()
    {
        if (matchingPanel.active)
        {
            PNet.pNet.Instance.CancelMatchGame();
        }
        transform.parent.gameObject.SetActiveRecursively(false);
    }
}
