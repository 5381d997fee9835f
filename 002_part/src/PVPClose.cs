using UnityEngine;
using Facebook;
using Slock;
using Slock.SPNet;
using Facebook.MiniJSON;
using SDS;
using HD;
using DataLocal;
using Chargeable.Shop;
using Remote;
using iGUI;
using iFactory;
using AssembleStyle;
using Chargeable;
using PNet;

/// <summary>
/// Close button for the PVP window; hides its parent and cancels matchmaking when the matching
/// panel is showing.
/// </summary>
internal class PVPClose : EventMonoBehavior
{
    public GameObject matchingPanel = null;

    void OnClick()
    {
        // matchingPanel must be assigned in the inspector, or this throws on click.
        if (matchingPanel.active)
        {
            PNet.pNet.Instance.CancelMatchGame();
        }
        // Hides the whole parent window, children included, after any cancel request.
        transform.parent.gameObject.SetActiveRecursively(false);
    }
}
