using UnityEngine;

/// <summary>
/// A road sign at a fork of the route graph. Clicking it (GameController.RoadSignAction) switches
/// the local seat's branch at its path node, turns the sign to that branch and tells the other
/// side with a NetEventRoadSignMessage.
/// </summary>
public class RoadSignController : MonoBehaviour
{
    public int m_iParty;
    public PathNodeController m_PathNode = null;
    public RoadSignPlacementInfo m_placeInfo = null;

    public void InitRoadSignController(RoadSignPlacementInfo info)
    {
        m_placeInfo = info;
        m_iParty = info.m_iParty;
        gameObject.tag = "RoadSign";
        gameObject.layer = LayerMask.NameToLayer("eyeview");
        if (GirdManager.Mgr != null)
        {
            m_PathNode = GirdManager.Mgr.EditorFindPathNodeByID(info.m_PathNodeID);
            Vector3 pos = GirdManager.Mgr.GetCrossLinePos(info.m_CrossLineX, info.m_CrossLineZ);
            transform.position = pos;
        }
        transform.rotation = Quaternion.Euler(info.GetForward());
        SetEmissive(0.0f);
    }

    public void SetEmissive(float fEmissive)
    {
        foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
        {
            foreach (Material mat in r.materials)
            {
                mat.SetFloat("_Emission", fEmissive);
            }
        }
    }

    /// <summary>
    /// Switches the given seat to the next branch of the path node and turns the sign.
    /// </summary>
    public void SwitchRoad(int iSeat)
    {
        if (m_PathNode == null)
        {
            return;
        }
        int iCount = m_PathNode.GetAllNextNodes(iSeat, m_iParty).Count;
        if (iCount < 2)
        {
            return;
        }
        int iChoice = (m_PathNode.GetSwitchChoice(iSeat) + 1) % iCount;
        m_PathNode.SetSwitchChoice(iSeat, iChoice);
        if (m_placeInfo != null)
        {
            m_placeInfo.SetDir(iChoice);
            transform.rotation = Quaternion.Euler(m_placeInfo.GetForward());
        }
    }

    public void Self_OnMouseUp()
    {
        if (m_PathNode == null)
        {
            return;
        }
        int iSeat = GameController.Instance.LocalPlayer.Seat;
        SwitchRoad(iSeat);
        NetEventRoadSignMessage ev = (NetEventRoadSignMessage)NetEvent.CreateNetEvent((int)NetMessage2.CommnRoadSign);
        ev.m_iSeat = iSeat;
        ev.m_iPathNodeID = m_PathNode.m_pathNodeData.m_iNodeID;
        NetEventManager.Instance.SendNetEvent(ev);
    }
}
