using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A way point of the battle map's route graph. The routes form a tree from the start nodes
/// (party 1's birth side) to the end nodes (party 0's birth side): party 1 walks to the children,
/// party 0 to the parents. Where a node has more than one next node, each seat keeps its own
/// choice, which the road signs switch.
/// </summary>
public class PathNodeController : MonoBehaviour
{
    public GirdManager m_girdMgr = null;
    public PathNode m_pathNodeData = new PathNode();
    public List<PathNodeController> m_arrChildren = new List<PathNodeController>();
    public List<PathNodeController> m_arrParents = new List<PathNodeController>();
    public List<PathBSpline> BSplineList = new List<PathBSpline>();

    private Dictionary<int, int> m_dicSeatChoice = new Dictionary<int, int>();   //座位 -> 岔路选择

    /// <summary>
    /// A node saved without entrances gets one gate on its own cross line, open over the whole
    /// height of the map.
    /// </summary>
    public void Init(PathNodeCTlPlacementInfo info)
    {
        m_pathNodeData = info.m_pathNodeDate;
        transform.position = info.m_pos;
        m_arrChildren.Clear();
        m_arrParents.Clear();
        m_dicSeatChoice.Clear();
        if ((m_pathNodeData.m_arrEntrances == null || m_pathNodeData.m_arrEntrances.Length == 0) && m_girdMgr != null)
        {
            Point crossLine = m_girdMgr.GetCrossLineByPos(info.m_pos);
            PathEntrance entrance = new PathEntrance();
            entrance.m_XPoint = crossLine.x;
            entrance.m_ZPoint = m_girdMgr.ZCount / 2;
            entrance.m_ZHalfHeight = m_girdMgr.ZCount;
            m_pathNodeData.m_arrEntrances = new PathEntrance[] { entrance };
        }
    }

    public void ClearParents()
    {
        m_arrParents.Clear();
        foreach (PathNodeController child in m_arrChildren)
        {
            if (child != null)
            {
                child.ClearParents();
            }
        }
    }

    public void CreateDoubleLinkedList(PathNodeController parent)
    {
        if (parent != null && !m_arrParents.Contains(parent))
        {
            m_arrParents.Add(parent);
        }
        BSplineList.Clear();
        foreach (PathNodeController child in m_arrChildren)
        {
            if (child == null)
            {
                BSplineList.Add(null);
                continue;
            }
            child.CreateDoubleLinkedList(this);
            Vector3 before = (parent != null) ? parent.transform.position : transform.position;
            Vector3 after = (child.m_arrChildren.Count > 0 && child.m_arrChildren[0] != null) ? child.m_arrChildren[0].transform.position : child.transform.position;
            BSplineList.Add(new PathBSpline(before, transform.position, child.transform.position, after));
        }
    }

    public void GetEndNode(ref List<PathNodeController> endNodes)
    {
        if (m_arrChildren.Count == 0)
        {
            if (!endNodes.Contains(this))
            {
                endNodes.Add(this);
            }
            return;
        }
        foreach (PathNodeController child in m_arrChildren)
        {
            if (child != null)
            {
                child.GetEndNode(ref endNodes);
            }
        }
    }

    public PathNodeController SearchNodeFromParentToChildren(int iID)
    {
        if (m_pathNodeData != null && m_pathNodeData.m_iNodeID == iID)
        {
            return this;
        }
        foreach (PathNodeController child in m_arrChildren)
        {
            if (child == null)
            {
                continue;
            }
            PathNodeController node = child.SearchNodeFromParentToChildren(iID);
            if (node != null)
            {
                return node;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects the fork nodes below this one into the grid manager's switch list.
    /// </summary>
    public void AddNodeListFromParentNode()
    {
        foreach (PathNodeController child in m_arrChildren)
        {
            if (child == null)
            {
                continue;
            }
            if ((child.IsSwitchNode(0) || child.IsSwitchNode(1)) && m_girdMgr != null && !m_girdMgr.m_arrSwitchNodeControllers.Contains(child))
            {
                m_girdMgr.m_arrSwitchNodeControllers.Add(child);
            }
            child.m_girdMgr = m_girdMgr;
            child.AddNodeListFromParentNode();
        }
    }

    /// <summary>
    /// Whether there is a fork anywhere on the routes from this node on.
    /// </summary>
    public bool IsSwitch()
    {
        if (m_arrChildren.Count > 1 || m_arrParents.Count > 1)
        {
            return true;
        }
        foreach (PathNodeController child in m_arrChildren)
        {
            if (child != null && child.IsSwitch())
            {
                return true;
            }
        }
        return false;
    }

    public bool IsSwitchNode(int iParty)
    {
        return GetAllNextNodes(0, iParty).Count > 1;
    }

    public List<PathNodeController> GetAllNextNodes(int iSeat, int iParty)
    {
        List<PathNodeController> nodes = new List<PathNodeController>();
        foreach (PathNodeController node in (iParty == 1) ? m_arrChildren : m_arrParents)
        {
            if (node != null)
            {
                nodes.Add(node);
            }
        }
        return nodes;
    }

    public int GetSwitchChoice(int iSeat)
    {
        int iChoice = 0;
        m_dicSeatChoice.TryGetValue(iSeat, out iChoice);
        return iChoice;
    }

    public void SetSwitchChoice(int iSeat, int iChoice)
    {
        m_dicSeatChoice[iSeat] = iChoice;
    }

    /// <summary>
    /// The next node on the seat's chosen branch, or null at the end of the route.
    /// </summary>
    public PathNodeController GetNextNode(int iSeat, int iParty)
    {
        List<PathNodeController> nodes = GetAllNextNodes(iSeat, iParty);
        if (nodes.Count == 0)
        {
            return null;
        }
        return nodes[Mathf.Clamp(GetSwitchChoice(iSeat), 0, nodes.Count - 1)];
    }

    public PathNodeController GetPathEndNode(int iSeat, int iParty)
    {
        PathNodeController node = this;
        PathNodeController next = node.GetNextNode(iSeat, iParty);
        while (next != null)
        {
            node = next;
            next = node.GetNextNode(iSeat, iParty);
        }
        return node;
    }

    /// <summary>
    /// Whether the node of the given ID is this one or lies on any branch ahead.
    /// </summary>
    public bool CanMoveToNode(int iParty, int iSeat, int iTargetNodeID)
    {
        if (m_pathNodeData.m_iNodeID == iTargetNodeID)
        {
            return true;
        }
        foreach (PathNodeController node in GetAllNextNodes(iSeat, iParty))
        {
            if (node.CanMoveToNode(iParty, iSeat, iTargetNodeID))
            {
                return true;
            }
        }
        return false;
    }

    public ePathForkDir GetNodeToNodeDir(int iParty, PathNodeController nextNode)
    {
        int index = GetAllNextNodes(0, iParty).IndexOf(nextNode);
        return (ePathForkDir)Mathf.Max(index, 0);
    }

    /// <summary>
    /// The entrances of this node through which a unit coming from fromNode can enter.
    /// </summary>
    public List<PathEntrance> GetAllCanInEntrancesList(int iSeat, int iParty, PathNodeController fromNode)
    {
        List<PathEntrance> list = new List<PathEntrance>();
        int iFromID = (fromNode != null) ? fromNode.m_pathNodeData.m_iNodeID : -1;
        foreach (PathEntrance entrance in m_pathNodeData.m_arrEntrances)
        {
            if (entrance == null)
            {
                continue;
            }
            int iEntranceFrom = entrance.FromNodeID(iParty);
            if (iEntranceFrom == -1 || iFromID == -1 || iEntranceFrom == iFromID)
            {
                list.Add(entrance);
            }
        }
        return list;
    }

    /// <summary>
    /// The node a unit goes on to after passing the entrance; null when the entrance leads nowhere
    /// further.
    /// </summary>
    public PathNodeController GetNextNodeByEntrance(int iParty, PathEntrance entrance)
    {
        List<PathNodeController> nodes = GetAllNextNodes(0, iParty);
        int iToID = entrance.ToNodeID(iParty);
        if (iToID == -1)
        {
            return (nodes.Count > 0) ? nodes[0] : null;
        }
        foreach (PathNodeController node in nodes)
        {
            if (node.m_pathNodeData.m_iNodeID == iToID)
            {
                return node;
            }
        }
        return null;
    }

    public PathEntrance GetEntrance(int iSeat, int iParty, PathNodeController fromNode)
    {
        int dir = (fromNode != null) ? (int)fromNode.GetNodeToNodeDir(iParty, this) : 0;
        return GetEntrance(iSeat, iParty, fromNode, dir);
    }

    /// <summary>
    /// The entrance for a unit coming from fromNode along branch dir: the one that leads on to
    /// the seat's next node, else the dir-th one that can be entered, else the first.
    /// </summary>
    public PathEntrance GetEntrance(int iSeat, int iParty, PathNodeController fromNode, int dir)
    {
        List<PathEntrance> list = GetAllCanInEntrancesList(iSeat, iParty, fromNode);
        PathNodeController next = GetNextNode(iSeat, iParty);
        if (next != null)
        {
            foreach (PathEntrance entrance in list)
            {
                if (entrance.ToNodeID(iParty) == next.m_pathNodeData.m_iNodeID)
                {
                    return entrance;
                }
            }
        }
        if (list.Count > 0)
        {
            return list[Mathf.Clamp(dir, 0, list.Count - 1)];
        }
        if (m_pathNodeData.m_arrEntrances.Length > 0)
        {
            return m_pathNodeData.m_arrEntrances[0];
        }
        return null;
    }
}
