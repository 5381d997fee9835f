/*
 * Moves one battlefield unit across a grid of cross-line points. It reserves the unit's footprint
 * in the shared GirdManager, builds short lists of grid points toward a gate, a headquarter or an
 * enemy, and hands them out one step at a time as a walking direction. Two points drive the
 * motion: m_currentCrossLine is the cell the unit stands on, and m_preCrossLine is the cell it is
 * heading to, which is also where its footprint is reserved. The search methods fill
 * m_currentCrossLinePath; RefreshCurrentMoveDirection2 and the AtCross setter take its head, check
 * that the cell is still free, move the footprint there and ask the SoldierController to time the
 * step. A chain of path nodes (current, next, after-next) and the next PathEntrance tracks
 * progress through the map, and reaching a gate shifts that chain forward.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


/// <summary>
/// Unity adds an ActorController to the object if one is missing when this component is added.
/// </summary>
[RequireComponent(typeof(ActorController))]
public class SeekPathController : MonoBehaviour
{
    /// <summary>
    /// Cells returned by GirdManager.CastInfoToGird for the current footprint; emptied whenever the
    /// footprint is released.
    /// </summary>
    private ArrayList m_currentMoveOnGirds = new ArrayList();		//角色當前站立的所有Gird
    /// <summary>
    /// Party 1 walks toward +x in the searches and any other value toward −x, except in
    /// AStarSearchPathToEnemy, which flips the sign of its own local direction.
    /// </summary>
    private int m_iParty;                                           //角色隊伍
    private int m_iSeat; //角色隊伍中座位						 
    private int m_iWayChoose;                                       //走哪個路
    private SoldierAttribute m_Attribute;                           //角色屬性
    private GirdManager m_girdMgr = null;                           //格子系統
	/// <summary>
	/// Cell the unit stands on; within this class it changes only through CastToCrossLine or the
	/// CurrentCrossLine setter.
	/// </summary>
	private Point m_currentCrossLine;                                //角色當前所處的軸上座標
	/// <summary>
	/// Cell the unit is walking to, and where its footprint is reserved. (-1,-1) means not yet
	/// placed, and CastToCrossLine then seeds it with the first position.
	/// </summary>
	private Point m_preCrossLine = new Point(-1, -1);
	private int m_iArriveTime;                                      //到達時間
	private float m_fBodyArriveTime;	//本體的
	private float m_fBodyStartMoveTime;	//本體行走的時間

    /// <summary>
    /// True while the unit stands on a cell with no step in progress; assigning true through
    /// AtCross also advances the path.
    /// </summary>
    private bool m_bAtCross = true;                                 //是否在軸線處
    private bool m_bBackward = false;
    private bool m_bTurnFlag = false;
    /// <summary>
    /// Pending grid points, whose head is the step in progress or the next step to take. Most
    /// search methods replace this list, while AStarSeekPath appends to it.
    /// </summary>
    private ArrayList m_currentCrossLinePath = new ArrayList();     //當前要行走的路徑
    private ArrayList m_usingCrossLinePath = new ArrayList();


    /// <summary>
    /// Straight-line cap for searchPathToEnemyHeaderquarter. A point is still added while the count
    /// is at most this value, so the default yields up to eleven points.
    /// </summary>
    public int m_iMaxStaightPath = 10;
    /// <summary>
    /// Count at which searchPathToEntrance, searchPathToEnemyHeaderquarter2/3 and searchPathToEnemy
    /// stop adding straight steps and return.
    /// </summary>
    public int m_iMaxDynamicStaightPath = 2;

    /// <summary>
    /// Path-node chain: the node being left, the node whose gate is targeted, and the one after it.
    /// ArriveEntranceAction shifts it forward by one.
    /// </summary>
    public PathNodeController m_currentPathNode = null;
    public PathNodeController m_nextPathNode = null;
    public PathNodeController m_afterNextPathNode = null;

    /// <summary>
    /// IDs of the current and next path node, or (-1,-1) when either is missing; CanSeeRoadSoldier
    /// compares it with an enemy's pair.
    /// </summary>
    public KeyValuePair<int, int> m_currentPathNodePair = new KeyValuePair<int, int>(-1,-1);
    /// <summary>
    /// Gate of m_nextPathNode that the entrance tests and searches aim at; its x, its z and its z
    /// half height define the gate window.
    /// </summary>
    public PathEntrance m_nextPathEntrance = null;
    public int m_iCurrentDir;

    private AIController m_ComonentAI;
    private EyeController m_ComonentEye;
    private SoldierController m_ComonentSoldier;
	/////getter and setter/////
    public AIController myAIController
    {
        get { return m_ComonentAI; }
        set { this.m_ComonentAI = value; }
    }
    public EyeController myEyeController
    {
        get { return m_ComonentEye; }
        set { this.m_ComonentEye = value; }
    }
    public SoldierController mySoldierController
    {
        get { return m_ComonentSoldier; }
        set { this.m_ComonentSoldier = value; }
    }
    public int ArriveTime
    {
        get { return m_iArriveTime; }
        set { m_iArriveTime = value; }
    }
    public float BodyArriveTime
    {
        get { return m_fBodyArriveTime; }
        set { m_fBodyArriveTime = value; }
    }
    public float BodyStartTime
    {
        get { return m_fBodyStartMoveTime; }
        set { m_fBodyStartMoveTime = value; }
    }
    public int Party
    {
        set { this.m_iParty = value; }
    }
    public int iSeat
    {
        get { return this.m_iSeat; }
        set { this.m_iSeat = value; }
    }
    public int WayChoose
    {
        get { return m_iWayChoose; }
        set { m_iWayChoose = value; }
    }
    public Point CurrentCrossLine
    {
        get { return m_currentCrossLine; }
        set { m_currentCrossLine = value; }
    }
    public Point PreCrossLine
    {
        get { return m_preCrossLine; }
        set { m_preCrossLine = value; }
    }
	public GirdManager GirdMgr
	{
		get {return m_girdMgr;}
	}
	public bool m_lockUpdate = false;
	public bool LockUpdate
	{
		get{return m_lockUpdate;} set{m_lockUpdate = value;}
	}


    void Start()
    {
    }

    void Awake()
    {
        m_iWayChoose = 1;
    }

    public void RefreshSoliderAtt(SoldierAttribute att)
    {
        // Keeps a copy built from att. Its width_body / 2 is the footprint half width read by the
        // footprint and search methods, so this must run before them. Division is integer: a width
        // of 3 gives a half width of 1.
        m_Attribute = new SoldierAttribute(att);
    }

    /*************************行走相關函數*****************************/
    public bool AtCross
    {
        get { return this.m_bAtCross; }
        set
        {
            // Assigning true runs the arrival logic below; assigning false only stores the flag,
            // which is why the nested AtCross = false further down does not recurse.
            m_bAtCross = value;
            if (AtCross)
            {
				// An arrival may put the reserved cell at the next gate, so the node chain is
				// advanced before the path is looked at.
				AtCrossCheckEntrance ();

                if (m_currentCrossLinePath != null && m_currentCrossLinePath.Count > 0)
                {
					Point point = (Point)(m_currentCrossLinePath[0]);
                    // Only a head equal to the reserved cell counts as the step just finished; any
                    // other head is left for RefreshCurrentMoveDirection2.
                    if (point == m_preCrossLine)
                    {
						CastToCrossLine (point);
						m_currentCrossLinePath.RemoveAt (0);
						if (m_currentCrossLinePath.Count > 0) {
							point = ((Point)(m_currentCrossLinePath [0]));
							// The next cell is tested with the unit's own footprint lifted, so the
							// unit does not block itself; a blocked cell drops the whole remaining
							// path.
							if (canMoveOnCrossLine (point.x, point.y, m_Attribute.width_body / 2) == false) {
								m_currentCrossLinePath.Clear ();
							} else {
								
								// RemoveInfoFromGird2 reads m_preCrossLine, so it has to run
								// before m_preCrossLine moves on; otherwise the cell just reached
								// would stay reserved.
								RemoveInfoFromGird2 ();
								m_preCrossLine = point;							
								AtCross = false;
								CastInfoToGird2 ();
								SoldierController _SC = this.gameObject.GetComponent<SoldierController> ();
								// SoldierController.RefreshMoveTime is called for each new step
								// that begins.
								_SC.RefreshMoveTime ();
							}



						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances the node chain when the reserved cell has reached the next gate column.
    /// </summary>
    public void AtCrossCheckEntrance()
	{
		if (isArriveEntrance ()) {
			ArriveEntranceAction ();
		}
	}

    /// <summary>
    /// The walking direction for this tick and, in target, the point walked to. Between cells it
    /// is the way from the current cell to the reserved one. At a cell it starts the next step of
    /// the path: the head point is reserved (footprint moved to it) and the step timed. With no
    /// step to take it returns a direction with negative y, the "no path" signal.
    /// </summary>
    public Vector3 RefreshCurrentMoveDirection2(out Vector3 target)
    {
        // GirdManager.Mgr is fetched lazily, as in the footprint methods.
        if (m_girdMgr == null)
        {
            m_girdMgr = GirdManager.Mgr;
        }
        // Locked, no grid, or a null current cell: the unit stays put and the negative-y no-path
        // signal is returned.
        if (m_girdMgr == null || object.ReferenceEquals(m_currentCrossLine, null) || m_lockUpdate)
        {
            target = this.transform.position;
            return new Vector3(0, -1, 0);
        }
        if (AtCross)
        {
            // The reserved cell was reached, so it becomes the current one.
            if (m_currentCrossLine != m_preCrossLine)
            {
                CastToCrossLine(m_preCrossLine);
            }
            // Drops every head equal to the reserved cell, so the cell just reached is not taken
            // again as the next step.
            while (m_currentCrossLinePath.Count > 0 && (Point)m_currentCrossLinePath[0] == m_preCrossLine)
            {
                m_currentCrossLinePath.RemoveAt(0);
            }
            if (m_currentCrossLinePath.Count > 0)
            {
                Point next = (Point)m_currentCrossLinePath[0];
                // Checked with the unit's own footprint lifted. If the cell is blocked, the rest
                // of the path is dropped and the unit waits on its cell.
                if (canMoveOnCrossLine(next.x, next.y, m_Attribute.width_body / 2))
                {
                    // The footprint is released before m_preCrossLine changes so that the old
                    // reservation is the one removed. Setting AtCross to false here only stores
                    // the flag.
                    RemoveInfoFromGird2();
                    m_preCrossLine = next;
                    AtCross = false;
                    CastInfoToGird2();
                    SoldierController _SC = this.gameObject.GetComponent<SoldierController>();
                    _SC.RefreshMoveTime();
                }
                else
                {
                    m_currentCrossLinePath.Clear();
                }
            }
            // No step could start: the target is the current cell's position and the no-path
            // signal is returned.
            if (AtCross)
            {
                target = m_girdMgr.GetCrossLinePos(m_currentCrossLine.x, m_currentCrossLine.y);
                return new Vector3(0, -1, 0);
            }
        }
        // Example: a current cell (3,5) and a reserved cell (4,5) give the flat unit vector
        // between their world positions. y is zeroed so height differences do not tilt it, and two
        // equal cells give the zero vector.
        Vector3 from = m_girdMgr.GetCrossLinePos(m_currentCrossLine.x, m_currentCrossLine.y);
        target = m_girdMgr.GetCrossLinePos(m_preCrossLine.x, m_preCrossLine.y);
        Vector3 direction = target - from;
        direction.y = 0;
        return direction.normalized;
    }

    /// <summary>
    /// Asks GirdManager whether a footprint of the given half width fits at (iXIdx, iZIdx). The
    /// unit's own reservation is lifted first and restored afterwards, so the unit never counts as
    /// its own obstacle.
    /// </summary>
    public bool canMoveOnCrossLine(int iXIdx, int iZIdx, int iUnitHalfWidth)
    {
        RemoveInfoFromGird2();
        bool bResult = GirdMgr.canMoveOnCrossLine(iXIdx, iZIdx, iUnitHalfWidth);
        CastInfoToGird2();
        return bResult;
    }

    /// <summary>
    /// Scans along x in steps of dir, from farthest down to nearest + 1, and returns the first free
    /// cell, so the farthest free cell wins; (-1,-1) if none fits. Example: from x = 10 with dir 1,
    /// nearest 0 and farthest 3, it tries 13, 12 and 11, never 10.
    /// </summary>
    public Point ImpactWay(Point CurrentCrossLine, int iUnitHalfWidth, int dir,int nearest,int farthest)
    {
        Point NewPos = new Point(-1, -1);
        
        RemoveInfoFromGird2();
        for (int i = farthest; i > nearest; i--)
        {
            bool bResult = GirdMgr.canMoveOnCrossLine(CurrentCrossLine.x + i * dir, CurrentCrossLine.y, iUnitHalfWidth);
            if (bResult)
            {
                NewPos.x = CurrentCrossLine.x + i * dir;
                NewPos.y = CurrentCrossLine.y;
                break;
            }
        }
        CastInfoToGird2();
        return NewPos;
    }

    /// <summary>
    /// True when the unit is within 0.1 units of the cell's world position. The cell's y is
    /// replaced by the unit's own, so only horizontal distance counts.
    /// </summary>
    public bool IsArriveTo(Point newPos)
    {
        Vector3 crossPos = m_girdMgr.GetCrossLinePos(newPos.x, newPos.y);
        crossPos.y = this.transform.position.y;
        if (Vector3.Distance(this.transform.position, crossPos) < 0.1f) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 改变角色所处的当前轴线座标
    /// </summary>
    /// <param name="newPos">新位置</param>
    public void CastToCrossLine(Point newPos)
    {
        m_currentCrossLine = newPos;
        // When no reserved cell exists yet, it is set to the same cell, so the first placement
        // leaves the unit standing with no step in progress.
        if (m_preCrossLine.x == -1 && m_preCrossLine.y == -1)
		{
		    m_preCrossLine = newPos;
		}

    }

    /// <summary>
    /// 在当前轴线座标处通知Gird，该格子被占
    /// </summary>
    public void CastInfoToGird()
    {
        if (m_girdMgr == null && GirdManager.Mgr != null)
        {
            m_girdMgr = GirdManager.Mgr;
        }
        if (m_girdMgr != null)
        {
            // Reserves around m_currentCrossLine, unlike CastInfoToGird2, which uses
            // m_preCrossLine; the returned cells replace m_currentMoveOnGirds.
            m_currentMoveOnGirds = m_girdMgr.CastInfoToGird( m_currentCrossLine, m_Attribute.width_body / 2);
        }
    }

    /// <summary>
    /// Reserves the footprint around m_preCrossLine, the cell being walked to. RemoveInfoFromGird2
    /// releases it, and only matches while m_preCrossLine is unchanged.
    /// </summary>
    public void CastInfoToGird2()
    {
        if (m_girdMgr == null)
        {
            m_girdMgr = GirdManager.Mgr;
        }
        if (m_girdMgr != null)
        {
			m_currentMoveOnGirds = m_girdMgr.CastInfoToGird(m_preCrossLine, m_Attribute.width_body / 2);
        }
    }

    /// <summary>
    /// 在当前轴线座标处通知Gird，该位置不再被占，并且请处理过期角色列表
    /// </summary>
    public void RemoveInfoFromGird()
    {
        if (m_girdMgr == null)
        {
            m_girdMgr = GirdManager.Mgr;
        }
        if (m_girdMgr != null)
        {
            // Releases around m_currentCrossLine; the cell list is only cleared when a manager
            // exists.
            m_girdMgr.RemoveInfoFormGird(m_currentCrossLine, m_Attribute.width_body / 2);
            m_currentMoveOnGirds.Clear();
        }
    }
    /// <summary>
    /// Releases the footprint around m_preCrossLine; the AtCross setter and
    /// RefreshCurrentMoveDirection2 run it before changing m_preCrossLine.
    /// </summary>
    public void RemoveInfoFromGird2()
    {
        if (m_girdMgr == null)
        {
            m_girdMgr = GirdManager.Mgr;
        }
        if (m_girdMgr != null)
        {
            m_girdMgr.RemoveInfoFormGird(m_preCrossLine, m_Attribute.width_body / 2);
            m_currentMoveOnGirds.Clear();
        }
    }


    /// <summary>
    /// Walks along z one row at a time (isDown true means +z). At each row it first tests the cell
    /// one step along x in iDir, and the first such free cell ends the path, which then holds the
    /// straight z cells plus that offset cell. A blocked z cell, or leaving the rows from half
    /// width to ZCount − half width, yields null. Example: half width 1 and ZCount 20 allow rows 1
    /// to 19.
    /// </summary>
    private ArrayList searchPathToNick(int iStartX, int iStartZ, bool isDown, int iDir)
    {
        ArrayList path = new ArrayList();

        int iDy = (isDown) ? 1 : -1;

        int iNickX = iStartX;
        int iNickY = iStartZ + iDy;

        while ((iNickY < GirdMgr.ZCount + 1 - m_Attribute.width_body / 2) && (iNickY > m_Attribute.width_body / 2 - 1))
        {
            if (GirdMgr.canMoveOnCrossLine(iNickX + iDir, iNickY, m_Attribute.width_body / 2))
            {
                path.Add(new Point(iNickX + iDir, iNickY));
                return path;
            }
            else if (GirdMgr.canMoveOnCrossLine(iNickX, iNickY, m_Attribute.width_body / 2))
            {
                path.Add(new Point(iNickX, iNickY));
            }
            else
            {
                return null;
            }
            iNickY += iDy;
        }

        return null;
    }

    /// <summary>
    /// Runs the +z and −z searches and returns the shorter path, the only one found, or null; on
    /// equal length the −z path wins.
    /// </summary>
    private ArrayList searchPathToNearestNick(int iStartX, int iStartZ, int iDir)
    {
        ArrayList upPath = searchPathToNick(iStartX, iStartZ, true, iDir);
        ArrayList downPath = searchPathToNick(iStartX, iStartZ, false, iDir);
        if (upPath == null && downPath != null)
        {
            return downPath;
        }
        if (upPath != null && downPath == null)
        {
            return upPath;
        }
        if (upPath == null && downPath == null)
        {
            return null;
        }
        if (upPath.Count < downPath.Count)
        {
            return upPath;
        }
        return downPath;
    }

    /// <summary>
    /// Searches only toward iMid: +z when iMid is greater than iStartZ, otherwise −z, including
    /// when the two are equal.
    /// </summary>
    private ArrayList searchPathToNearestNick4(int iStartX, int iStartZ, int iDir,int iMid)
    {
		if (iMid - iStartZ > 0) {
			return searchPathToNick (iStartX, iStartZ, true, iDir);
		} else {
			return searchPathToNick (iStartX, iStartZ, false, iDir);
		}

    }

    /// <summary>
    /// Like searchPathToNearestNick, but when both paths exist it keeps the one whose last cell's z
    /// is closer to iMid, with ties going to the −z path. Example: iMid 8, with ends at z 10 and 5,
    /// picks the +z path (distance 2 against 3).
    /// </summary>
    private ArrayList searchPathToNearestNick2(int iStartX, int iStartZ, int iDir, int iMid)
    {
        ArrayList upPath = searchPathToNick(iStartX, iStartZ, true, iDir);
        ArrayList downPath = searchPathToNick(iStartX, iStartZ, false, iDir);
        if (upPath == null && downPath != null)
        {
            return downPath;
        }
        if (upPath != null && downPath == null)
        {
            return upPath;
        }
        if (upPath == null && downPath == null)
        {
            return null;
        }
        Point upPos = (Point)upPath[upPath.Count-1];
        Point downPos = (Point)downPath[downPath.Count - 1];
        if (Mathf.Abs(upPos.y - iMid) < Mathf.Abs(downPos.y - iMid))
        {
            return upPath;
        }
        return downPath;
    }

    /// <summary>
    /// Builds a straight path along x in the party direction from the current cell, overwriting
    /// m_currentCrossLinePath. It returns at the edge column or when the straight cap is exceeded.
    /// At the first blocked cell it appends the nearest side path and returns; with no side path it
    /// returns the points so far, or null if there are none.
    /// </summary>
    public ArrayList searchPathToEnemyHeaderquarter()
    {
        m_currentCrossLinePath = new ArrayList();
        Point curpos = m_currentCrossLine;

        int iCurrentX = curpos.x;
        int iCurrentZ = curpos.y;

        int dir = (m_iParty == 1) ? 1 : -1;

        while ((iCurrentX < GirdMgr.XCount + 1 - m_Attribute.width_body / 2) && (iCurrentX > m_Attribute.width_body / 2 - 1))
        {
            // Edge columns: XCount − half width for party 1 and half width for party 0.
            if ((m_iParty == 1) && (iCurrentX == GirdMgr.XCount - m_Attribute.width_body / 2) ||
                (m_iParty == 0) && (iCurrentX == m_Attribute.width_body / 2))
            {
                return m_currentCrossLinePath;
            }
            if (GirdMgr.canMoveOnCrossLine(iCurrentX + dir, iCurrentZ, m_Attribute.width_body / 2))
            {
                iCurrentX += dir;
                // Adding while the count is at most the cap lets one extra point in: with a cap of
                // 10, the eleventh point is added and the next pass returns.
                if (m_currentCrossLinePath.Count <= m_iMaxStaightPath)
                {
                    m_currentCrossLinePath.Add(new Point(iCurrentX, iCurrentZ));
                }
                else
                {
                    return m_currentCrossLinePath;
                }
            }
            else
            {
                ArrayList tempPath = searchPathToNearestNick(iCurrentX, iCurrentZ, dir);
                if (tempPath != null)
                {
                    m_currentCrossLinePath.AddRange(tempPath);
                    return m_currentCrossLinePath;
                }
                else
                {
                    if (m_currentCrossLinePath.Count > 0)
                        return m_currentCrossLinePath;
                    else
                        return null;
                }
            }
        }
        return null;
    }

	/// <summary>
	/// Only checks whether a side path exists from the current cell toward the headquarter's z (+z
	/// when the unit's z is below it) that ends at a free cell one step along iDir.
	/// </summary>
	public bool canSimpleFindRoad(GameObject HeadQuarterObj,int iDir)
	{
		HeadquarterController hqCtrl = (HeadquarterController)HeadQuarterObj.GetComponent (typeof(HeadquarterController));

		bool isDown = false;
		if (this.m_currentCrossLine.y < hqCtrl.CurrentCrossLineZ)
			isDown = true;
		ArrayList rhythm = searchPathToNick (m_currentCrossLine.x, m_currentCrossLine.y, isDown, iDir);

		if (rhythm != null && rhythm.Count > 0) {
			return true;
		}
		return false;
	}

	//**探路點對
	public bool CanSeeRoadSoldier(SoldierController enemySol)
	{
		// The enemy's node pair is only read. GirdManager decides from both pairs plus this unit's
		// party and seat.
		SeekPathController enemyPortal = enemySol.mySeekPathController;
		if(GirdManager.Mgr!=null)
			return GirdManager.Mgr.CanSeeRoadPair(m_iParty,m_iSeat,m_currentPathNodePair,enemyPortal.m_currentPathNodePair);

		return false;
	}

	/// <summary>
	/// Probes cells in a square spiral around targetpoint until one fits myhalfwidth, and gives up
	/// after 100 probes with (-1,-1); iXDir 0 is replaced by the party direction. Example from
	/// (10,5) with direction 1: (10,5), (11,5), (11,6), (10,6), (9,6), (9,5), (9,4), (10,4) and so
	/// on. The side length grows by one after each x-then-z pair, and the sign flips.
	/// </summary>
	public Point GetValidPosition(Point targetpoint,int myhalfwidth,int iXDir){

		if(iXDir==0){
			int dir = (m_iParty == 1) ? 1 : -1;
			iXDir = dir;
		}

		int px = targetpoint.x;
		int py = targetpoint.y;
		int antiinfinitesign = 0;
		int level=1;
		bool layer=true;
		int more = iXDir;
		int markup=0;
		while(antiinfinitesign<100){
			antiinfinitesign++;
			bool queryr = GirdManager.Mgr.canMoveOnCrossLine(px,py,myhalfwidth);
			if(queryr){
				return new Point(px,py);
			}
			if(layer)
				px+=more;
			else
				py+=more;
			markup++;
			if(layer){
				if(markup==level){
					layer=false;
					markup=0;
				}
			}
			else{
				if(markup==level){
					layer=true;
					markup=0;
					level++;
					more *=-1;
				}
			}
		}
		return new Point(-1,-1);
	}

	/// <summary>
	/// Aims 10 columns ahead of the reserved cell in the party direction, snaps that point to a
	/// free cell with GetValidPosition, and runs AStarSeekPath to it with a reach of 2. A snapped
	/// point with x or z of 0 or less returns null. On success, m_currentCrossLinePath becomes a
	/// new list holding the full A* path, replacing the list AStarSeekPath appended to.
	/// </summary>
	public ArrayList searchPathToFakePoint()
	{
		ArrayList path = new ArrayList();
		int myhalfwidth = m_Attribute.width_body /2;	

		int currentX = m_preCrossLine.x;
		int currentZ = m_preCrossLine.y;
		int range = 2;
		int offset = 10;
		int dir = (m_iParty == 1) ? 1 : -1;

		Point targetpoint =new Point(currentX + offset * dir,currentZ);
		targetpoint = GetValidPosition(targetpoint,myhalfwidth,0);

		if(targetpoint.x>0 && targetpoint.y>0){
			path = AStarSeekPath(m_preCrossLine,targetpoint,range);
		}else{
			return null;
		}

		if(path!=null){
			this.m_currentCrossLinePath = new ArrayList();
			this.m_currentCrossLinePath.AddRange(path);
		}
		return path;
	}


	public void ArriveEntranceAction()
	{
		// With no node beyond the next one there is nothing to shift into.
		if (m_afterNextPathNode == null) {
			HLog.Log ("at the end of map");
			return;
		}
		Point entrancepoint = new Point (m_nextPathEntrance.m_XPoint, m_nextPathEntrance.m_ZPoint);
		int entranceHalfHeight = m_nextPathEntrance.m_ZHalfHeight;

		int myhalfwidth = m_Attribute.width_body / 2;

		int currentX = m_preCrossLine.x;
		int currentZ = m_preCrossLine.y;

		int gateX = entrancepoint.x;
		int gateZ = entrancepoint.y;

		int dir = (m_iParty == 1) ? 1 : -1;
		int dy = gateZ - currentZ > 0 ? 1 : -1;

		// Still short of the gate, that is, more than half width − 1 columns before the gate's x
		// in the party direction. Example: half width 1, gate x 20, party 1: it returns while x is
		// below 20.
		if (dir*(gateX - currentX) > myhalfwidth -1) {
			return;
		}

		List<PathEntrance> queryentranceList = m_nextPathNode.GetAllCanInEntrancesList (m_iSeat,m_iParty,m_currentPathNode);

		bool found = false;
		foreach (var item in queryentranceList) {
			if (item != null) {

				entrancepoint = new Point (item.m_XPoint, item.m_ZPoint);
				int entranceZ = entrancepoint.y;
				// The window uses the current gate's half height: a candidate matches when the
				// unit's z is within that half height minus its own half width of the candidate's
				// z, so half height 4 and half width 1 accept |dz| ≤ 3. A matching candidate with
				// no following node stops the scan.
				if (Mathf.Abs (currentZ - entranceZ) <= entranceHalfHeight - myhalfwidth) {
					PathNodeController candidatenode = this.m_nextPathNode.GetNextNodeByEntrance (m_iParty, item);
					if (candidatenode == null) {
						break;
					}

					HLog.Log ("CanEntrance a Door!");
					found = true;
					m_afterNextPathNode = candidatenode;
					m_nextPathEntrance = item;
					break;
				}
			}
		}
		// Shift forward: next becomes current and after-next becomes next.
		m_currentPathNode = m_nextPathNode;
		m_nextPathNode = m_afterNextPathNode;
		// Both nodes are needed for the ID pair; otherwise the pair becomes (-1,-1) and the
		// reserved cell is logged.
		if(m_currentPathNode !=null && m_nextPathNode !=null){
			m_currentPathNodePair = new KeyValuePair<int,int>(m_currentPathNode.m_pathNodeData.m_iNodeID,m_nextPathNode.m_pathNodeData.m_iNodeID);
		}
		else{
			HLog.LogError("PathNodePair == (-1,-1) !!! Pos:"+m_preCrossLine);
			m_currentPathNodePair = new KeyValuePair<int,int>(-1,-1);
		}

		m_afterNextPathNode = m_nextPathNode.GetNextNode (m_iSeat,m_iParty);

		// The entrance picked in the loop only decides the new next node; the gate is looked up
		// again here for the new node pair.
		m_nextPathEntrance = GirdManager.Mgr.GetNextEnterance (m_iSeat,m_iParty,m_currentPathNode,m_nextPathNode);
	}


	/// <summary>
	/// True when nextPoint is at or past the gate column (within half width − 1 in the party
	/// direction) and its z lies inside the gate window. Example: half width 1, gate (20,10), half
	/// height 3, party 1: x of 20 or more and z from 8 to 12.
	/// </summary>
	public bool isArriveEntrance(Point nextPoint)
	{
		Point entrancepoint = new Point (m_nextPathEntrance.m_XPoint, m_nextPathEntrance.m_ZPoint);
		int entranceHalfHeight = m_nextPathEntrance.m_ZHalfHeight;

		int myhalfwidth = m_Attribute.width_body / 2;

		int currentX = nextPoint.x;
		int currentZ = nextPoint.y;

		int gateX = entrancepoint.x;
		int gateZ = entrancepoint.y;

		int dir = (m_iParty == 1) ? 1 : -1;
		int dy = gateZ - currentZ > 0 ? 1 : -1;

		if (dir * (gateX - currentX) <= myhalfwidth - 1 && Mathf.Abs (currentZ - gateZ) <= entranceHalfHeight - myhalfwidth) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// Column-only test on the reserved cell; false while no after-next node or no gate is set.
	/// </summary>
	public bool isArriveEntrance()
	{
		if (m_afterNextPathNode == null || m_nextPathEntrance == null) {
			return false;
		}

		Point entrancepoint = new Point (m_nextPathEntrance.m_XPoint, m_nextPathEntrance.m_ZPoint);
		int entranceHalfHeight = m_nextPathEntrance.m_ZHalfHeight;

		int myhalfwidth = m_Attribute.width_body / 2;

		int currentX = m_preCrossLine.x;
		int currentZ = m_preCrossLine.y;

		int gateX = entrancepoint.x;
		int gateZ = entrancepoint.y;

		int dir = (m_iParty == 1) ? 1 : -1;
		int dy = gateZ - currentZ > 0 ? 1 : -1;

		if (dir * (gateX - currentX) <= myhalfwidth -1) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// 战斗中的行走轨迹 guipath nextNodeEntrance
	/// </summary>
	public ArrayList searchPathToEntrance()
	{
		// Rebuilt from the reserved cell on every call.
		m_currentCrossLinePath = new ArrayList();

		Point entrancepoint = new Point (m_nextPathEntrance.m_XPoint, m_nextPathEntrance.m_ZPoint);
		int entranceHalfHeight = m_nextPathEntrance.m_ZHalfHeight;

		int myhalfwidth = m_Attribute.width_body /2;

		int currentX = m_preCrossLine.x;
		int currentZ = m_preCrossLine.y;

		int gateX = entrancepoint.x;
		int gateZ = entrancepoint.y;

		int dir = (m_iParty == 1) ? 1 : -1;
		int dy = gateZ-currentZ > 0 ? 1 : -1;

		// pass
		if (dir*(gateX - currentX) > myhalfwidth ) {
			m_afterNextPathNode = this.m_nextPathNode.GetNextNode (m_iSeat,m_iParty);
			m_nextPathEntrance = GirdManager.Mgr.GetNextEnterance (m_iSeat,m_iParty,m_currentPathNode,m_nextPathNode);

			entrancepoint = new Point (m_nextPathEntrance.m_XPoint, m_nextPathEntrance.m_ZPoint);
			gateX = entrancepoint.x;
			gateZ = entrancepoint.y;
			dy = gateZ - currentZ > 0 ? 1 : -1;
		}
		// 入口處判斷 是否可以直接進入下個入口 否則走向下個入口
		else if(dir*(gateX - currentX) == myhalfwidth )
		{
			List<PathEntrance> queryentranceList = m_nextPathNode.GetAllCanInEntrancesList (m_iSeat,m_iParty,m_currentPathNode);

			bool found = false;
			foreach (var item in queryentranceList) {
				if (item != null) {

					entrancepoint = new Point (item.m_XPoint, item.m_ZPoint);
					int entranceZ = entrancepoint.y;
					if (Mathf.Abs (currentZ - entranceZ) <= entranceHalfHeight - myhalfwidth) {
						PathNodeController candidatenode = this.m_nextPathNode.GetNextNodeByEntrance (m_iParty, item);
						if (candidatenode == null) {
							break;
						}

						found = true;
						m_afterNextPathNode = candidatenode;
						m_nextPathEntrance = item;

						gateX = entrancepoint.x;
						gateZ = entrancepoint.y;

						dy = gateZ - currentZ > 0 ? 1 : -1;
						break;
					}
				}
			}
			if (found == false) {
				PathNodeController candidatenode = this.m_nextPathNode.GetNextNode (m_iSeat,m_iParty);
				if (candidatenode != null) {
					
					m_afterNextPathNode = candidatenode;
					m_nextPathEntrance = GirdManager.Mgr.GetNextEnterance (m_iSeat, m_iParty, m_currentPathNode, m_nextPathNode);
					entrancepoint = new Point (m_nextPathEntrance.m_XPoint, m_nextPathEntrance.m_ZPoint);
					gateX = entrancepoint.x;
					gateZ = entrancepoint.y;

					dy = gateZ - currentZ > 0 ? 1 : -1;
				}
			}
		}


		// Runs while z stays between half width and ZCount − half width; each pass adds at most
		// one point or returns.
		while ((currentZ < GirdMgr.ZCount + 1 - m_Attribute.width_body / 2) && (currentZ > m_Attribute.width_body / 2 - 1))
		{
			if (m_currentCrossLinePath.Count >= m_iMaxDynamicStaightPath) {
				return m_currentCrossLinePath;
			}

			// Within reach of the gate column: enter when z fits the window, otherwise step along
			// z toward the gate first.
			if (dir*(gateX - currentX) <= myhalfwidth) {
				if (Mathf.Abs (currentZ - gateZ) <= entranceHalfHeight - myhalfwidth) {
					//can pass entrance
					if (dir * (gateX - currentX) <= myhalfwidth - 1) {
						return m_currentCrossLinePath;
						//return to arrive
					} else if (GirdMgr.canMoveOnCrossLine (currentX + dir, currentZ, myhalfwidth)) {
						currentX += dir;
						m_currentCrossLinePath.Add (new Point (currentX, currentZ));
					} else {
						ArrayList sidePath = null;
						// Blocked in front: the side path is searched only toward the gate's z and
						// is kept only if it ends inside the gate; the list is returned either
						// way, and null only when no side path exists.
						sidePath = searchPathToNearestNick4 (currentX, currentZ, dir,gateZ);
						if (sidePath != null) {
							
							Point tmp = (Point)sidePath [sidePath.Count-1];
							int tmpx = tmp.x;
							int tmpz = tmp.y;
							if(Mathf.Abs (tmpz - gateZ) <= entranceHalfHeight - myhalfwidth &&
								dir*(gateX - tmpx) <= myhalfwidth - 1)
							{
								m_currentCrossLinePath.AddRange(sidePath.GetRange(0,Mathf.Min(m_iMaxDynamicStaightPath,sidePath.Count)));
							}

							return m_currentCrossLinePath;

						}
						return null;

					}
					// Returns after the single forward step taken above.
					return m_currentCrossLinePath;

				} else {
					// Outside the window: step along z toward gateZ; a blocked step returns the
					// points so far.
					if (GirdMgr.canMoveOnCrossLine (currentX, currentZ + dy, myhalfwidth)) {
						currentZ += dy;
						m_currentCrossLinePath.Add (new Point (currentX, currentZ));
					} else {
						return m_currentCrossLinePath;
					}
				}
			} else {
				// Far from the gate. In four-player games the straight-ahead band uses half the
				// gate's half height (integer division), so diagonal steps toward gateZ start
				// earlier. Example: half height 5 gives 2, and with half width 1 the band is |dz|
				// ≤ 1.
				int halfH = entranceHalfHeight;
				if (GameController.Instance.MaxPlayers == 4) {
					halfH = entranceHalfHeight / 2;
				}

				if (Mathf.Abs (currentZ - gateZ) <= halfH-myhalfwidth
					&& GirdMgr.canMoveOnCrossLine (currentX + dir, currentZ, myhalfwidth)) {
					
					currentX += dir;
					m_currentCrossLinePath.Add (new Point (currentX, currentZ));
				} else if (GirdMgr.canMoveOnCrossLine (currentX + dir, currentZ + dy, myhalfwidth)) {
					currentX += dir;
					currentZ += dy;
					m_currentCrossLinePath.Add (new Point (currentX, currentZ));
				} else if (GirdMgr.canMoveOnCrossLine (currentX + dir, currentZ, myhalfwidth)) {
					currentX += dir;
					m_currentCrossLinePath.Add (new Point (currentX, currentZ));
				} else {
					ArrayList sidePath = null;

					sidePath = searchPathToNearestNick2 (currentX, currentZ, dir,gateZ);
					if (sidePath != null) {
						m_currentCrossLinePath.AddRange (sidePath.GetRange(0,Mathf.Min(m_iMaxDynamicStaightPath,sidePath.Count)));
						return m_currentCrossLinePath;
					}

					return null;

				}
			}
		}
		// Reached only when z leaves the allowed rows.
		if (m_currentCrossLinePath.Count > 0) {
			return m_currentCrossLinePath;

		} else {
			return null;

		}
	}


    /// <summary>
    /// 建附近直线走向基地路径
    /// </summary>
    /// <param name="HeadQuarterObj"></param>
    /// <returns></returns>
    public ArrayList searchPathToEnemyHeaderquarter3(GameObject HeadQuarterObj)
    {
        m_currentCrossLinePath = new ArrayList();

        HeadquarterController hqCtrl = (HeadquarterController)HeadQuarterObj.GetComponent(typeof(HeadquarterController));

        int divide = m_Attribute.width_body / 2;
        int HQhalfsize = hqCtrl.width / 2;
        int currentX = m_preCrossLine.x;
        int currentZ = m_preCrossLine.y;
        int dir = (m_iParty == 1) ? 1 : -1;
        // Extra columns the unit may pass the headquarter by before it turns back.
        int range = 4;

        // Being more than divide + HQhalfsize + range columns past the headquarter in the party
        // direction sets m_bBackward. No other line here clears it, so later calls keep walking
        // back. Example: divide 1, HQhalfsize 2, range 4: more than 7 columns past.
        if (dir*(hqCtrl.m_CrossLineX - currentX) < -(divide + HQhalfsize + range))
        {
            m_bBackward = true;
        }

        // While walking back, being more than divide + HQhalfsize columns short of the headquarter
        // ends the search with null.
        if (m_bBackward == true && dir * (hqCtrl.m_CrossLineX - currentX) > (divide + HQhalfsize))
        {
            return null;
        }

        if (m_bBackward)
        {
            // Walking back points the x direction at the headquarter instead of along the party
            // direction.
            dir = (hqCtrl.m_CrossLineX - currentX) > 0 ? 1 : -1;
        }

        // Continues until the walked point overshoots by more than the same margin; each pass
        // returns on arrival or at the dynamic cap.
        while (dir * (hqCtrl.m_CrossLineX - currentX) >= -(divide + HQhalfsize + range))
        {
            if (IsArriveSolidier(currentX, currentZ, hqCtrl.m_CrossLineX, hqCtrl.m_CrossLineZ, HQhalfsize)== true)
            {
                return m_currentCrossLinePath;
            }

            if (m_currentCrossLinePath.Count >= m_iMaxDynamicStaightPath)
            {
                return m_currentCrossLinePath;
            }
            int heightdir = (hqCtrl.m_CrossLineZ - currentZ) > 0 ? 1:-1;

            // Step order: straight x when z already overlaps the headquarter band, straight z when
            // x overlaps it, diagonal toward it, straight x, then an untrimmed side path toward
            // the headquarter's z; with no side path, null.
            if (Mathf.Abs(currentZ - hqCtrl.m_CrossLineZ) <= divide + HQhalfsize
                && GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ, m_Attribute.width_body / 2))
            {
                currentX += dir;
                m_currentCrossLinePath.Add(new Point(currentX, currentZ));
            }
            else if (Mathf.Abs(currentX - hqCtrl.m_CrossLineX) <= divide + HQhalfsize
                && GirdMgr.canMoveOnCrossLine(currentX, currentZ + heightdir , m_Attribute.width_body / 2))
            {
                currentZ += heightdir;
                m_currentCrossLinePath.Add(new Point(currentX, currentZ));
            }
            else if (GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ + heightdir, m_Attribute.width_body / 2))
            {
                currentX += dir;
                currentZ += heightdir;
                m_currentCrossLinePath.Add(new Point(currentX, currentZ));
            }
            else if (GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ, m_Attribute.width_body / 2))
            {
                currentX += dir;
                m_currentCrossLinePath.Add(new Point(currentX, currentZ));
            }
            else
            {
                ArrayList sidePath = null;

                sidePath = searchPathToNearestNick2(currentX, currentZ, dir, hqCtrl.m_CrossLineZ);
                if (sidePath != null)
                {
                    m_currentCrossLinePath.AddRange(sidePath);
                    return m_currentCrossLinePath;
                }
                return null;

            }
        }
        if (m_currentCrossLinePath.Count > 0)
        {
            return m_currentCrossLinePath;

        }
        else
        {
            return null;

        }
    }

    public ArrayList searchPathToEnemyHeaderquarter2(GameObject HeadQuarterObj)
    {
        m_currentCrossLinePath = new ArrayList();

        HeadquarterController hqCtrl = (HeadquarterController)HeadQuarterObj.GetComponent(typeof(HeadquarterController));

        int divide = m_Attribute.width_body / 2;
        int HQhalfsize = hqCtrl.width / 2;
        int currentX = m_preCrossLine.x;
        int currentZ = m_preCrossLine.y;
        // Same step rules as searchPathToEnemyHeaderquarter3, but without the backward latch or
        // the range margin. dir points at the headquarter's x (+x when level), and the plain
        // forward fallback returns right after one step.
        int dir = (hqCtrl.m_CrossLineX - currentX) >= 0 ? 1 : -1;


        while (dir * (hqCtrl.m_CrossLineX - currentX) >= -(divide + HQhalfsize))
        {
            if (IsArriveSolidier(currentX, currentZ, hqCtrl.m_CrossLineX, hqCtrl.m_CrossLineZ, HQhalfsize)==true)
            {
                return m_currentCrossLinePath;
            }

            if (m_currentCrossLinePath.Count >= m_iMaxDynamicStaightPath)
            {
                return m_currentCrossLinePath;
            }
            int heightdir = (hqCtrl.m_CrossLineZ - currentZ) > 0 ? 1 : -1;

            if (Mathf.Abs(currentZ - hqCtrl.m_CrossLineZ) <= divide + HQhalfsize
                && GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ, m_Attribute.width_body / 2))
            {
                currentX += dir;
                m_currentCrossLinePath.Add(new Point(currentX, currentZ));
            }
            else if (Mathf.Abs(currentX - hqCtrl.m_CrossLineX) <= divide + HQhalfsize
                && GirdMgr.canMoveOnCrossLine(currentX, currentZ + heightdir, m_Attribute.width_body / 2))
            {
                currentZ += heightdir;
                m_currentCrossLinePath.Add(new Point(currentX, currentZ));
            }
            else if(GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ + heightdir, m_Attribute.width_body / 2))
            {
                currentX += dir;
                currentZ += heightdir;
                m_currentCrossLinePath.Add(new Point(currentX, currentZ));
            }
			else if (GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ, m_Attribute.width_body / 2))
			{
				currentX += dir;
				m_currentCrossLinePath.Add(new Point(currentX, currentZ));
				return m_currentCrossLinePath;
			}
			else {
				ArrayList sidePath = null;

				sidePath = searchPathToNearestNick2 (currentX, currentZ, dir,hqCtrl.m_CrossLineZ);
				if (sidePath != null) {
					m_currentCrossLinePath.AddRange (sidePath);
					return m_currentCrossLinePath;
				}
				return null;

			}
		}
		if (m_currentCrossLinePath.Count > 0) {
			return m_currentCrossLinePath;

        }
        else
        {
			return null;

		}
	}

    /// <summary>
    /// 是否靠近目标
    /// </summary>
    /// <param name="iCurrentXPos"></param>
    /// <param name="iCurrentZPos"></param>
    /// <param name="iTargetXPos"></param>
    /// <param name="iTargetZPos"></param>
    /// <param name="targetHalfWidth">目标占的半格宽</param>
    /// <returns></returns>
    public bool IsArriveSolidier(int iCurrentXPos, int iCurrentZPos, int iTargetXPos, int iTargetZPos,int targetHalfWidth)
    {
        int divide = m_Attribute.width_body / 2;

        // Overlap test on both axes, with reach equal to the two half widths summed. Example: own
        // half width 1, target half width 2: within 3 cells in x and in z.
        if ((Mathf.Abs(iCurrentXPos - iTargetXPos)) <= divide+ targetHalfWidth && Mathf.Abs(iCurrentZPos - iTargetZPos) <= divide + targetHalfWidth)
        {
            return true;
        }
        return false;
    }

    public bool IsArriveSolidier(Point currentPos,Point targetPos, int targetHalfWidth)
    {
        return IsArriveSolidier(currentPos.x, currentPos.y, targetPos.x, targetPos.y, targetHalfWidth);
    }
    public bool IsArriveSolidier( Point targetPos,int targetHalfWidth)
    {
        // Uses the cell the unit stands on, not the reserved one.
        return IsArriveSolidier(m_currentCrossLine, targetPos, targetHalfWidth);
    }
	/// <summary>
	/// 是否有在安全距离内
	/// </summary>
	/// <param name="iCurrentXPos"></param>
	/// <param name="iCurrentZPos"></param>
	/// <param name="iTargetXPos"></param>
	/// <param name="iTargetZPos"></param>
	/// <param name="targetHalfWidth">目标占的半格宽</param>
	/// <returns></returns>
    public bool IsArriveSolidierSecure(int iCurrentXPos, int iCurrentZPos, int iTargetXPos, int iTargetZPos, int targetHalfWidth)
    {
        int divide = m_Attribute.width_body / 2;
        int dir = (m_iParty == 1) ? 1 : -1;

        // Twice the reach, and the x test is one-sided: a target behind the unit in the party
        // direction always passes it. Example: half widths 1 and 1, party 1: target x at most 4
        // ahead and |dz| ≤ 4.
        if (dir * (iTargetXPos - iCurrentXPos) <= (divide + targetHalfWidth) * 2
            && (Mathf.Abs(iCurrentZPos - iTargetZPos)) <= (divide + targetHalfWidth) * 2) {
            return true;
        }
        return false;
    }
    public bool IsArriveSolidierSecure(Point currentPos, Point targetPos, int targetHalfWidth)
    {
        return IsArriveSolidierSecure(currentPos.x, currentPos.y, targetPos.x, targetPos.y, targetHalfWidth);
    }
    public bool IsArriveSolidierSecure(Point targetPos, int targetHalfWidth)
    {
        return IsArriveSolidierSecure(m_currentCrossLine, targetPos, targetHalfWidth);
    }

	public bool IsOnTheRightWay(Point nextP)
	{
		Point entrancepoint = new Point (m_nextPathEntrance.m_XPoint, m_nextPathEntrance.m_ZPoint);
		int gateX = entrancepoint.x;
		int gateZ = entrancepoint.y;

		int myhalfwidth = m_Attribute.width_body / 2;
		int entranceHalfHeight = m_nextPathEntrance.m_ZHalfHeight;

		int nextX = nextP.x;
		int nextZ = nextP.y;

		int dir = (m_iParty == 1) ? 1 : -1;
		int dy = gateZ - nextZ > 0 ? 1 : -1;

		// Rejects a point only when it has reached the gate column (within half width − 1 in the
		// party direction) while its z lies outside the gate window; any point still short of the
		// gate passes.
		if (dir*(gateX-nextX) <= myhalfwidth -1&&
			Mathf.Abs(nextZ - gateZ) > entranceHalfHeight - myhalfwidth) {
			return false;
		}



		return true;
	}



    /// <summary>
    /// 查找攻击附近战士的路线
    /// </summary>
    /// <param name="enemyObj"></param> 
    /// <returns></returns>
    public ArrayList searchPathToEnemy(GameObject enemyObj)
    {
        // Greedy path toward the enemy's reserved cell. Every step must pass IsOnTheRightWay, and
        // a forward or diagonal step that enters the gate ends the search.
        m_currentCrossLinePath = new ArrayList();
        SoldierController scCtrl = (SoldierController)enemyObj.GetComponent(typeof(SoldierController));
        SeekPathController spcCtrl = scCtrl.mySeekPathController;

        int myhalfwidth = m_Attribute.width_body / 2;
        Point entrancepoint1  = spcCtrl.PreCrossLine;
        int enemyhalfwidth = scCtrl.Attribute.width_body / 2;


        int currentX = m_preCrossLine.x;
        int currentZ = m_preCrossLine.y;
        int targetX = entrancepoint1.x;
        int targetZ = entrancepoint1.y;

        int dir = (m_iParty == 1) ? 1 : -1;


		Point entrancepoint = new Point(m_nextPathEntrance.m_XPoint,m_nextPathEntrance.m_ZPoint);
		// Once the reserved cell is half width or more past the gate column, the after-next node
		// and the gate are fetched again.
		if(dir * (entrancepoint.x- currentX)>= myhalfwidth)
		{
			
			m_afterNextPathNode = this.m_nextPathNode.GetNextNode (m_iSeat,m_iParty);
			m_nextPathEntrance = GirdManager.Mgr.GetNextEnterance (m_iSeat,m_iParty,m_currentPathNode,m_nextPathNode);


		}

		int nextX = targetX;
		int nextZ = targetZ;


		// In these play modes the unit chases the enemy along x in either direction; in the others
		// it only advances in the party direction.
		if (GameController.Instance.gamePlayMode==GamePlayMode.eGPM_MaoXianDao
			||GameController.Instance.gamePlayMode==GamePlayMode.eGPM_Snipe
			||GameController.Instance.gamePlayMode==GamePlayMode.eGPM_OfflineChallenge
			||GameController.Instance.gamePlayMode==GamePlayMode.eGPM_FuBen
			||GameController.Instance.gamePlayMode==GamePlayMode.eGPM_Qualifying
			||GameController.Instance.gamePlayMode==GamePlayMode.eGPM_WorldBoss) {
			dir = nextX >= currentX ? 1 : -1;
		} else {
			dir = (m_iParty == 1) ? 1 : -1;

		}
		while (m_currentCrossLinePath.Count < 10)
		{

			if (IsArriveSolidier(currentX, currentZ, nextX, nextZ, enemyhalfwidth)==true)
			{
				return m_currentCrossLinePath;
			}
			if (m_currentCrossLinePath.Count >= m_iMaxDynamicStaightPath)
			{
				return m_currentCrossLinePath;
			}
			int heightdir = (nextZ - currentZ) > 0 ? 1 : -1;

			// Same step order as the headquarter searches, with the band set by the two half
			// widths summed.
			if (Mathf.Abs(currentZ - nextZ) <= (myhalfwidth + enemyhalfwidth)
				&& GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ, m_Attribute.width_body / 2)
				&& IsOnTheRightWay(new Point(currentX + dir, currentZ)))
			{
				
				currentX += dir;
				m_currentCrossLinePath.Add(new Point(currentX, currentZ));

				if( isArriveEntrance(new Point(currentX,currentZ)))
				{
					return m_currentCrossLinePath;
				}

			}
			else if (Mathf.Abs(currentX - nextX) <= (myhalfwidth + enemyhalfwidth)
				&& GirdMgr.canMoveOnCrossLine(currentX, currentZ + heightdir, m_Attribute.width_body / 2) 
				&& IsOnTheRightWay(new Point(currentX, currentZ + heightdir)))
			{
				currentZ += heightdir;
				m_currentCrossLinePath.Add(new Point(currentX, currentZ));
				

			}
			else if(GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ + heightdir, m_Attribute.width_body / 2) 
				&& IsOnTheRightWay(new Point(currentX + dir, currentZ + heightdir)))
			{
				currentX += dir;
				currentZ += heightdir;
				m_currentCrossLinePath.Add(new Point(currentX, currentZ));
				if( isArriveEntrance(new Point(currentX,currentZ)))
				{
					return m_currentCrossLinePath;
				}

			}
			else if (GirdMgr.canMoveOnCrossLine(currentX + dir, currentZ, m_Attribute.width_body / 2) 
				&& IsOnTheRightWay(new Point(currentX + dir, currentZ)))
			{
				currentX += dir;
				m_currentCrossLinePath.Add(new Point(currentX, currentZ));
				if( isArriveEntrance(new Point(currentX,currentZ)))
				{
					return m_currentCrossLinePath;
				}

			}
			else
			{
				ArrayList sidePath = null;

				sidePath = searchPathToNearestNick2(currentX, currentZ, dir,targetZ);
				// The side path is accepted only if its last cell passes IsOnTheRightWay;
				// otherwise null.
				if (sidePath != null && IsOnTheRightWay(((Point)sidePath[sidePath.Count-1])) ) {
					
					m_currentCrossLinePath.AddRange(sidePath);
					return m_currentCrossLinePath;
				}
				return null;

			}
		}
		if (m_currentCrossLinePath.Count > 0) {
			return m_currentCrossLinePath;

		} else {
			return null;

		}
	}

	/// <summary>
	/// Searchs the path to enemy header quarter.
	/// </summary>
	/// <returns>The path to enemy header quarter.</returns>
	/// <param name="HeadQuarterObj">Head quarter object.</param>
    public ArrayList AStarSearchPathToEnemyHeaderquarter(GameObject HeadQuarterObj)
    {
        HeadquarterController hqCtrl = (HeadquarterController)HeadQuarterObj.GetComponent(typeof(HeadquarterController));

        // A* from the reserved cell to the headquarter, with the headquarter's half width as
        // reach.
        return AStarSeekPath(m_preCrossLine.x, m_preCrossLine.y, hqCtrl.m_CrossLineX, hqCtrl.m_CrossLineZ, hqCtrl.width / 2);
    }

    public ArrayList AStarSearchPathToEnemy(GameObject EnemyObj)
    {
        m_currentCrossLinePath = new ArrayList();
        SoldierController scCtrl = (SoldierController)EnemyObj.GetComponent(typeof(SoldierController));
        SeekPathController spcCtrl = (SeekPathController)EnemyObj.GetComponent(typeof(SeekPathController));

        Point entrancepoint1 = spcCtrl.PreCrossLine;

        int myhalfwidth = m_Attribute.width_body / 2;
        int enemyhalfwidth = scCtrl.Attribute.width_body / 2;


        int currentX = m_preCrossLine.x;
        int currentZ = m_preCrossLine.y;
        int targetX = entrancepoint1.x;
        int targetZ = entrancepoint1.y;

        // Here party 0 gives +1, so the test below holds when the enemy lies at least the summed
        // half widths ahead in the unit's marching direction. Example: party 1, x 10, enemy at 14,
        // half widths 1 and 1: (10 − 14) × −1 = 4, which is at least 2, so the greedy search runs.
        int dir = (m_iParty == 0) ? 1 : -1;

        if ((currentX - targetX)*dir >=  (myhalfwidth + enemyhalfwidth))
        {
            m_currentCrossLinePath = searchPathToEnemy(EnemyObj);
        }


        // Falls back to A* when the greedy search found nothing or the enemy is not far enough
        // ahead. A* appends to m_currentCrossLinePath, so a null greedy result is replaced by an
        // empty list first.
        if (m_currentCrossLinePath == null || m_currentCrossLinePath.Count <= 0|| (currentX - targetX) * dir < (myhalfwidth + enemyhalfwidth))
        {
            if (m_currentCrossLinePath == null)
                m_currentCrossLinePath = new ArrayList();

            return AStarSeekPath(m_preCrossLine.x, m_preCrossLine.y, entrancepoint1.x, entrancepoint1.y, enemyhalfwidth);
        }


        return m_currentCrossLinePath;
    }

    public ArrayList AStarSeekPath(int startX, int startZ, int endX, int endZ,int targetHalfWidth)
    {
        // A* over the 8-neighbour grid: orthogonal moves cost 10, diagonal ones 14, and the
        // estimate is 10 times the Manhattan distance to the end. The goal is any cell within the
        // two half widths summed of the end on both axes. It returns the steps after the start
        // cell, or null when the goal is not reached or the start already meets it.
        ArrayList bestSeekPath = new ArrayList();

        List<AStarCube> openlist = new List<AStarCube>();
        List<AStarCube> closelist = new List<AStarCube>();

        AStarCube startCube = new AStarCube(startX, startZ, 0, 0, 0, null);
        AStarCube currentCube = startCube;
        int myhalfwidth = m_Attribute.width_body / 2;

        openlist.Add(startCube);

        // Stops at the goal, after 1000 expanded cells, or when the open list is empty; the open
        // list's first entry, after sorting with DisComparerCube, is expanded next.
        while (!(Mathf.Abs(currentCube.mCrossX - endX) <= (myhalfwidth + targetHalfWidth) && Mathf.Abs(currentCube.mCrossZ - endZ) <= (myhalfwidth + targetHalfWidth)) && 
            closelist.Count < 1000 &&
            openlist.Count > 0)
        {
            currentCube = openlist[0];
            openlist.Remove(currentCube);
            closelist.Add(currentCube);
            for(int dx = -1; dx <2;dx++)
            {
                for(int dz = -1;dz<2;dz++)
                {
                    int x = currentCube.mCrossX + dx;
                    int z = currentCube.mCrossZ + dz;

                    if(dx==0&&dz==0)
                    {
                        continue; 
                    }
                    // Neighbours must fit the footprint, must not be expanded yet, and must stay
                    // within |startX − endX| + 8 columns of both start and end; z has no such
                    // limit. Example: start x 10 and end x 20 allow x from 2 to 28.
                    if (!(GirdMgr.canMoveOnCrossLine(x, z, m_Attribute.width_body / 2)) || InCloselist(x, z, closelist) ||
                        Mathf.Abs(x - startX) > Mathf.Abs(startX - endX) + 8 ||
                        Mathf.Abs(x - endX) > Mathf.Abs(startX - endX) + 8)
                    {
                        continue;
                    }
                    bool inOpenList = false;
                    for (int j = 0; j < openlist.Count; j++)
                    {
                        if (openlist[j].mCrossX == x && openlist[j].mCrossZ == z)
                        {
                            int gScore = 0;
                            if (dx == 0 || dz == 0)
                                gScore = currentCube.mGScore + 10;
                            else
                                gScore = currentCube.mGScore + 14;

                            // A cheaper route to a cell already in the open list replaces its cost
                            // and parent.
                            if (gScore < openlist[j].mGScore)
                            {
                                openlist[j].mGScore = gScore;
                                openlist[j].mFScore = openlist[j].mGScore + openlist[j].mHScore;
                                openlist[j].mParentCube = currentCube;
                                openlist.Sort(new DisComparerCube());
                            }
                            inOpenList = true;
                            break;
                        }
                    }
                    if (!inOpenList)
                    {
                        
                        AStarCube newCube = new AStarCube();
                        newCube.mCrossX = x;
                        newCube.mCrossZ = z;
                        if (dx == 0 || dz == 0)
                            newCube.mGScore = currentCube.mGScore + 10;
                        else
                            newCube.mGScore = currentCube.mGScore + 14;
                        newCube.mHScore = 10 * (Mathf.Abs(x - endX) + Mathf.Abs(z - endZ));
                        newCube.mFScore = newCube.mGScore + newCube.mHScore;
                        newCube.mParentCube = currentCube;
                        openlist.Add(newCube);
                        openlist.Sort(new DisComparerCube());
                    }
                    

                }
            }
        }
        if (Mathf.Abs(currentCube.mCrossX - endX) <= (myhalfwidth + targetHalfWidth) && Mathf.Abs(currentCube.mCrossZ - endZ) <= (myhalfwidth + targetHalfWidth))
        {
            AStarCube tmp = currentCube;
            ArrayList bestPath = new ArrayList();
            // Parent links run from the goal back to the start, so the list is reversed and its
            // last entry, the start cell, is skipped. Example: [goal, a, start] gives [a, goal].
            while (tmp != null)
            {
                bestPath.Add(new Point(tmp.mCrossX, tmp.mCrossZ));
                tmp = tmp.mParentCube;
            }
            if (bestPath.Count >= 2)
            {
                for (int i = bestPath.Count - 2; i >= 0; i--)
                {
                    bestSeekPath.Add(bestPath[i]);
                }
            }
            if (bestSeekPath.Count > 0)
            {
                // The break after index 9 copies at most ten steps into m_currentCrossLinePath;
                // the full path is still returned.
                for (int step = 0;step < bestSeekPath.Count;step++)
                {
                    m_currentCrossLinePath.Add(bestSeekPath[step]);
                    if(step > 8)
                    {
                        break;
                    }
                }
                return bestSeekPath;
            }
            else
                return null;
        }
        else
            return null;
    }

    public ArrayList AStarSeekPath(Point startPoint, Point endPoint, int targetHalfWidth)
    {
        return AStarSeekPath(startPoint.x, startPoint.y, endPoint.x, endPoint.y,targetHalfWidth);
    }

    public bool InCloselist(int CrossX, int CrossZ, List<AStarCube> closelist)
    {
        // A null list counts as empty; otherwise a linear scan for the coordinates.
        if (closelist == null)
        {
            return false;
        }
        foreach(AStarCube tmp in closelist)
        {
            if(tmp.mCrossX == CrossX && tmp.mCrossZ == CrossZ)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 強制回收移動路線，無視箭身間其他操作
    /// </summary>
    public void ForceClearMovePath()
    {
        m_currentCrossLinePath.Clear();
		m_usingCrossLinePath.Clear ();
        // Setting AtCross to true runs the setter, which still checks the gate but finds no path
        // to advance.
        AtCross = true;
    }

    /// <summary>
    /// 回收移動路線，只留單行
    /// </summary>
    public void ClearMovePath()
    {
        if (m_currentCrossLinePath.Count > 0)
        {
            // Between cells the head is the step in progress, so it is kept and only the rest is
            // dropped; on a cell the whole list goes.
            if (AtCross)
                m_currentCrossLinePath.Clear();
            else
				m_currentCrossLinePath.RemoveRange (1, m_currentCrossLinePath.Count - 1 );
        }
        else
        {
            m_currentCrossLinePath.Clear();
        }
    }

    /// <summary>
    /// 回傳目前路線數量
    /// </summary>
    public int PathCount
    {
        get { return m_currentCrossLinePath.Count; }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void OnPreDieMessage()
    {
    }

    public string CurrentPosString
    {
        get{
            // Reports the reserved cell, not the one the unit stands on.
            string retMsg = "Pos: [" + m_preCrossLine.ToString () +"]";
            return retMsg;
        }
    }

    public string ActorIDString
    {
        get
        {
            string retMsg = " Actor ID: [" + ActorID + "]";
            return retMsg;
        }
    }

    public int ActorID
    {
        get{
            // −1 when no SoldierController is linked.
            if (mySoldierController != null) {
                return mySoldierController.ActorID;
            }
            return -1;
        }
    }

    /// <summary>
    /// 重設所有路点與出入口
    /// </summary>
    /// <param name="CurrentNodeID"></param>
    /// <param name="NextNodeID"></param>
    /// <param name="AfterNextNodeID"></param>
    public void ResetAll(int CurrentNodeID,int NextNodeID,int AfterNextNodeID)
    {
        // Rebuilds the node chain from IDs; an unknown ID gives a null node and the (-1,-1) pair.
        // The gate is chosen from the direction between the current and next node and needs both.
        // Unlike the two-argument version, the after-next node comes from its ID and no entrance
        // check follows.
        m_currentPathNode = GirdManager.m_instance.GetNodeByID(CurrentNodeID);
        m_nextPathNode = GirdManager.m_instance.GetNodeByID(NextNodeID);
        if (m_currentPathNode != null && m_nextPathNode != null)
        {
            m_currentPathNodePair = new KeyValuePair<int, int>(m_currentPathNode.m_pathNodeData.m_iNodeID, m_nextPathNode.m_pathNodeData.m_iNodeID);
        }
        else
        {
            HLog.LogError("PathNodePair == (-1,-1) !!!");
            m_currentPathNodePair = new KeyValuePair<int, int>(-1, -1);
        }
        m_afterNextPathNode = GirdManager.m_instance.GetNodeByID(AfterNextNodeID);
        if (m_currentPathNode != null && m_nextPathNode != null)
        {
		int dir = (int)m_currentPathNode.GetNodeToNodeDir(m_iParty,m_nextPathNode);
        m_nextPathEntrance = m_nextPathNode.GetEntrance (m_iSeat,m_iParty,m_currentPathNode,dir);
        }
    }

    public void ResetAll(int CurrentNodeID, int NextNodeID)
	{
		// Like the three-argument version, but the after-next node is asked of the next node, and
		// missing nodes are logged as warnings with the map ID.
		m_currentPathNode = GirdManager.m_instance.GetNodeByID(CurrentNodeID);
		m_nextPathNode = GirdManager.m_instance.GetNodeByID(NextNodeID);
        if (m_currentPathNode != null && m_nextPathNode != null)
        {
            m_currentPathNodePair = new KeyValuePair<int, int>(m_currentPathNode.m_pathNodeData.m_iNodeID, m_nextPathNode.m_pathNodeData.m_iNodeID);
        }
        else
        {
            HLog.LogError("PathNodePair == (-1,-1) !!!");
            m_currentPathNodePair = new KeyValuePair<int, int>(-1, -1);
        }
		if (m_nextPathNode != null)
		{
			m_afterNextPathNode = m_nextPathNode.GetNextNode (m_iSeat,m_iParty);
            // 当前路口不为null即不是起点处时，计算出入口
			if (m_currentPathNode != null)
			{
				int dir = (int)m_currentPathNode.GetNodeToNodeDir(m_iParty,m_nextPathNode);
                m_nextPathEntrance = m_nextPathNode.GetEntrance (m_iSeat,m_iParty,m_currentPathNode,dir);
			}
			else
			{
				HLog.LogWarning("NullReference ResetAll m_currentPathNode == NULL " + "CurrentNodeID: " + CurrentNodeID + " NextNodeID:" + NextNodeID + " mapID:" + GameController.Instance.CurrentSelectedMapID);
			}
		}
		else
		{
			HLog.LogWarning("NullReference ResetAll m_nextPathNode == NULL " + "CurrentNodeID: " + CurrentNodeID + " NextNodeID:" + NextNodeID + " mapID:" + GameController.Instance.CurrentSelectedMapID);
		}

		// Can advance the chain at once if the reserved cell already stands at the new gate.
		AtCrossCheckEntrance ();
	}
}
