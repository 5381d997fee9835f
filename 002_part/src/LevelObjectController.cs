/*
 * Keeps a level object's placement data in step with a grid manager. Setting ObjectType creates
 * the placement-info object for that type. InitInfoData copies a source info into it, checks that
 * the target cross-line is free, registers the footprint on the grid, and snaps rotation and
 * position. While isSelected is true, Update works out the nearest cross-line from the transform
 * each frame, moves the footprint there if it fits, and snaps the transform to it.
 * m_castedGridInfo records whether a footprint is registered, so OnDestroy and RefreshGridPosition
 * know to lift it off the grid first.
 */
using UnityEngine;

public class LevelObjectController : MonoBehaviour {
    /// <summary>
    /// Null until ObjectType is set to a known type; Rot, CastInfoToGird, RemoveInfoFromGird and
    /// RefreshGridPosition dereference it without a check, so the type must be set before they run.
    /// </summary>
    private IPlacementInfo m_placeInfo = null;

    private LevelObjectType m_type = LevelObjectType.eLOT_unknown;

    /// <summary>
    /// Set by CastInfoToGird and not cleared anywhere in this class, so once an object has been
    /// placed, every later refresh and its destruction remove the footprint before recasting.
    /// </summary>
    private bool m_castedGridInfo = false;
    public PathNodeController m_connectNode = null;
    /// <summary>
    /// Mirrors the last cross-line that passed canMoveOnCrossLine, kept as a separate copy of x and
    /// y.
    /// </summary>
    public Point m_tempPos = new Point(0, 0);

    public bool isSelected
    {
        get;
        set;
    }

    public bool Casted
    {
        get
        {
            return m_castedGridInfo;
        }
    }

    public IPlacementInfo PlacementInfo
    {
        get
        {
            return m_placeInfo;
        }
    }

    public void OnDestroy()
    {
        // Only lifts the footprint when one was cast, so an object that never found a free spot
        // does not clear cells it never claimed.
        if (m_castedGridInfo)
        {
            RemoveInfoFromGird();
        }
    }
	
	void Awake () 
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Grid snapping follows the transform only while the object is selected; otherwise the
        // transform is left where it is.
        if (isSelected)
        {
            RefreshGridPosition();
        }
    }

    public LevelObjectType ObjectType
    {
        get
        {
            return m_type;
        }
        set
        {
            m_type = value;
            // Each known type replaces m_placeInfo with a fresh default info, which discards any
            // earlier placement data; eLOT_unknown keeps whatever info was there before.
            switch (m_type)
            {
                case LevelObjectType.eLOT_HQ:
                    m_placeInfo = new HeadQuarterPlacementInfo();
                    break;
                case LevelObjectType.eLOT_Object:
                    m_placeInfo = new MapObjectPlacementInfo();
                    break;
                case LevelObjectType.eLOT_ResTower:
                    m_placeInfo = new SourcePointPlacementInfo();
                    break;
                case LevelObjectType.eLOT_RoadSign:
                    m_placeInfo = new RoadSignPlacementInfo();
                    break;
                case LevelObjectType.eLOT_MxdNPC:
                    m_placeInfo = new MxdNPCPlacementInfo();
                    break;
                case LevelObjectType.eLOT_unknown:
                    break;
            }
        }
    }

    public void RemoveInfoFromGird()
    {
        // Without a grid manager this is a silent no-op.
        if (GirdManager.Mgr == null)
        {
            return;
        }
        // The footprint is found by cross-line centre and half width, so both must still match the
        // values used when it was cast. RefreshGridPosition removes it before calling SetCrossLine
        // for this reason.
        GirdManager.Mgr.RemoveInfoFormGird(m_placeInfo.GetCrossLine(),m_placeInfo.GetHalfWidth());
    }

    public void CastInfoToGird()
    {
        if (GirdManager.Mgr == null)
        {
            return;
        }
        GirdManager.Mgr.CastInfoToGird(m_placeInfo.GetCrossLine(), m_placeInfo.GetHalfWidth());
        // The flag only goes from false to true here.
        if (m_castedGridInfo == false)
        {
            m_castedGridInfo = true;
        }
    }

    public void Rot()
    { 
        int iDir = m_placeInfo.GetDir();
        iDir += 1;

        // Road signs take the raw incremented index with no wrap, and their forward vector is
        // applied as Euler angles, not as a direction.
        if(m_type == LevelObjectType.eLOT_RoadSign)
        {
            m_placeInfo.SetDir(iDir);
            Vector3 vTemp = m_placeInfo.GetForward();
            gameObject.transform.rotation = Quaternion.Euler( vTemp);
        }
        else
        {
            // Other types cycle through four directions, 0 to 3; for example, 3 becomes 4 and
            // wraps to 0.
            if (iDir > 3)
            {
                iDir = 0;
            }
            m_placeInfo.SetDir(iDir);
            transform.forward = (m_placeInfo.GetForward());
        }

       
        // NPC objects also turn the soldier body, which needs a SoldierController on the same
        // GameObject.
        if (m_type == LevelObjectType.eLOT_MxdNPC)
        {
            SoldierController npcSoldier = gameObject.GetComponent<SoldierController>();
            npcSoldier.myBodyTransform.forward = m_placeInfo.GetForward();
        }
    }

    /// <summary>
    /// Re-applies the stored direction without changing it, using the same road-sign and NPC cases
    /// as Rot; it does nothing while no info exists.
    /// </summary>
    public void RefrashRot()
    {
        if (m_placeInfo != null)
        {
            if(m_type == LevelObjectType.eLOT_RoadSign)
            {
                Vector3 vTemp = m_placeInfo.GetForward();
                gameObject.transform.rotation = Quaternion.Euler(vTemp);
            }
            else
            {
                transform.forward = (m_placeInfo.GetForward());
            }
            if (m_type == LevelObjectType.eLOT_MxdNPC)
            {
                SoldierController npcSoldier = gameObject.GetComponent<SoldierController>();
                npcSoldier.myBodyTransform.forward = m_placeInfo.GetForward();
            }
        }
    }



    public bool InitInfoData(LevelObjectType type, IPlacementInfo info)
    {
        // Works only when a type is set, a grid manager exists and nothing is cast yet; otherwise
        // it returns false. The type argument picks which extra fields are copied, but the `as`
        // casts below rely on it matching the class chosen by ObjectType.
        if (m_placeInfo != null && GirdManager.Mgr != null && m_castedGridInfo == false)
        {
            // The base fields are copied before the placement check, so a false return below still
            // leaves them overwritten, with nothing cast.
            m_placeInfo.SetCrossLine(info.GetCrossLine());
            m_placeInfo.SetDir(info.GetDir());
            m_placeInfo.SetHalfWidth(info.GetHalfWidth());
            m_tempPos.x = info.GetCrossLine().x;
            m_tempPos.y = info.GetCrossLine().y;
            Point psCrossLine = m_placeInfo.GetCrossLine();
            if (GirdManager.Mgr.canMoveOnCrossLine(psCrossLine.x, psCrossLine.y,m_placeInfo.GetHalfWidth()))
            {
                // Casting happens before the transform moves, so the cells are claimed before the
                // object is positioned.
                CastInfoToGird();
                RefrashRot();
                transform.position = GirdManager.Mgr.GetCrossLinePos(psCrossLine.x, psCrossLine.y);
            }
            else
            {
                return false;
            }
            switch (type)
            {
                case LevelObjectType.eLOT_HQ:
                    HeadQuarterPlacementInfo headInfo = (info as HeadQuarterPlacementInfo);
                    HeadQuarterPlacementInfo myHeadInfo = (m_placeInfo as HeadQuarterPlacementInfo);
                    myHeadInfo.m_iParty = headInfo.m_iParty;
                    myHeadInfo.m_iSeat = headInfo.m_iSeat;
                    myHeadInfo.m_iID = headInfo.m_iID;
                    myHeadInfo.m_iCreateXPoint = headInfo.m_iCreateXPoint;
                    myHeadInfo.m_iCreateZPoint = headInfo.m_iCreateZPoint;
                    myHeadInfo.m_iCreateHalfWidth = headInfo.m_iCreateHalfWidth;
                    break;
                case LevelObjectType.eLOT_Object:
                    (m_placeInfo as MapObjectPlacementInfo).m_ID = (info as MapObjectPlacementInfo).m_ID;
                    break;
                case LevelObjectType.eLOT_ResTower:
                    {
                        SourcePointPlacementInfo Info = (info as SourcePointPlacementInfo);
                        SourcePointPlacementInfo MyMapObjInfo = (m_placeInfo as SourcePointPlacementInfo);
                        MyMapObjInfo.m_ID = Info.m_ID;
                        MyMapObjInfo.m_iTriggerHalfWidth = Info.m_iTriggerHalfWidth;
                        MyMapObjInfo.m_vecOffset = new Vector3(Info.m_vecOffset.x, Info.m_vecOffset.y, Info.m_vecOffset.z);
                    }
                    break;
                case LevelObjectType.eLOT_RoadSign:
                    {
                        RoadSignPlacementInfo Info = (info as RoadSignPlacementInfo);
                        RoadSignPlacementInfo MyMapObjInfo = (m_placeInfo as RoadSignPlacementInfo);
                        MyMapObjInfo.m_iParty = Info.m_iParty;
                        MyMapObjInfo.m_PathNodeID = Info.m_PathNodeID;
                        MyMapObjInfo.m_RotationNum = Info.m_RotationNum;
                        MyMapObjInfo.m_Rotation[0] = new Vector3(Info.m_Rotation[0].x, Info.m_Rotation[0].y, Info.m_Rotation[0].z);
                        MyMapObjInfo.m_Rotation[1] = new Vector3(Info.m_Rotation[1].x, Info.m_Rotation[1].y, Info.m_Rotation[1].z);
                        MyMapObjInfo.m_Rotation[2] = new Vector3(Info.m_Rotation[2].x, Info.m_Rotation[2].y, Info.m_Rotation[2].z);
                        // Resolves the connected path node from the copied ID; the result may be
                        // null if no node matches.
                        m_connectNode = GirdManager.Mgr.EditorFindPathNodeByID(MyMapObjInfo.m_PathNodeID);
                       
                    }
                    break;
                case LevelObjectType.eLOT_MxdNPC:
                    {
                        MxdNPCPlacementInfo Info = (info as MxdNPCPlacementInfo);
                        MxdNPCPlacementInfo MyMapObjInfo = (m_placeInfo as MxdNPCPlacementInfo);
                        MyMapObjInfo.m_iID = Info.m_iID;
                        MyMapObjInfo.m_isSolidPos = Info.m_isSolidPos;
                        // The body is moved to the root position that was just set from the
                        // cross-line.
                        SoldierController npcSoldier = gameObject.GetComponent<SoldierController>();
                        if (npcSoldier != null)
                        {
                            npcSoldier.myTransform.forward = Info.GetForward();
                            npcSoldier.myBodyTransform.position = gameObject.transform.position;
                            npcSoldier.myBodyTransform.forward = Info.GetForward();
                        }
                    }
                    break;
            }
            return true;

        }
        return false;
    }


    void RefreshGridPosition()
    {
        if (GirdManager.Mgr != null)
        {
            // Offset from the grid's corner: x indices grow with +x and y indices grow with -z.
            // With cellWidth 2 and offset (5, 0, -7), x = RoundToInt(2.5) = 2 (Unity rounds halves
            // to even) and y = RoundToInt(3.5) = 4.
            Vector3 vPos = transform.position - GirdManager.Mgr.mLeftUpConer;
            Point psTargenPos = new Point(m_placeInfo.GetCrossLine().x, m_placeInfo.GetCrossLine().y);
            // Left of the corner, the previous x index is kept instead of a negative one.
            if (vPos.x >= -TMath.Epsilon)
            {
                psTargenPos.x = Mathf.RoundToInt(vPos.x / GirdManager.Mgr.cellWidth);
            }

            // Past the corner on +z, the previous y index is kept.
            if (vPos.z < TMath.Epsilon)
            {
                psTargenPos.y = Mathf.RoundToInt(-vPos.z / GirdManager.Mgr.cellWidth);
            }

            // Clamps the centre so the footprint stays on the grid: with half width 1 and XCount
            // 10, x stays within 1 to 9.
            psTargenPos.x = Mathf.Min(Mathf.Max(psTargenPos.x, m_placeInfo.GetHalfWidth()), GirdManager.Mgr.XCount - m_placeInfo.GetHalfWidth());
            psTargenPos.y = Mathf.Min(Mathf.Max(psTargenPos.y, m_placeInfo.GetHalfWidth()), GirdManager.Mgr.ZCount - m_placeInfo.GetHalfWidth());

            // An uncast object is cast only if the target is free; otherwise it stays uncast and
            // its transform is not snapped below.
            if (!m_castedGridInfo)
            {
                if (GirdManager.Mgr.canMoveOnCrossLine(psTargenPos.x, psTargenPos.y, m_placeInfo.GetHalfWidth()))
                {
                    m_placeInfo.SetCrossLine(psTargenPos);
                    CastInfoToGird();
                    m_tempPos.x = psTargenPos.x;
                    m_tempPos.y = psTargenPos.y;
                }
            }
            else
            {
                // The object's own footprint is removed first so that canMoveOnCrossLine does not
                // see its own cells as blocking. It is then recast at the new spot, or at the old
                // one if the new spot is taken.
                RemoveInfoFromGird();
                if (GirdManager.Mgr.canMoveOnCrossLine(psTargenPos.x, psTargenPos.y, m_placeInfo.GetHalfWidth()))
                {
                    m_placeInfo.SetCrossLine(psTargenPos);
                    m_tempPos.x = psTargenPos.x;
                    m_tempPos.y = psTargenPos.y;
                }
                CastInfoToGird();
            }
            if (m_castedGridInfo)
            {
                // Snaps the transform onto the accepted cross-line, pulling a dragged object back
                // whenever the move was refused.
                transform.position = GirdManager.Mgr.GetCrossLinePos(m_placeInfo.GetCrossLine().x, m_placeInfo.GetCrossLine().y);
            }

            if (m_type == LevelObjectType.eLOT_MxdNPC)
            {
                SoldierController npcSoldier = gameObject.GetComponent<SoldierController>();
                // Keeps the NPC body on the snapped root position.
                npcSoldier.myBodyTransform.position = gameObject.transform.position;
            }
        }
        
    }
}
