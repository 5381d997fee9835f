/*
 * Keeps a level object aligned to the grid held by GirdManager.Mgr. While the object is selected,
 * each frame converts its world position to a grid cross line, registers its footprint there if
 * the grid allows, and snaps the transform onto that cross line. The footprint is removed again on
 * destroy. Objects of type eMLOT_unknown also move and turn the body of their SoldierController.
 */
using UnityEngine;



public class MxdLevelObjectController:MonoBehaviour 
{
	
	private MxdLeveObjectPlacementInfo m_placeInfo = new MxdLeveObjectPlacementInfo();
	
	/// <summary>
	/// True once the footprint has been registered with the grid. It decides whether a refresh must
	/// remove the footprint first and whether OnDestroy removes it.
	/// </summary>
	private bool m_castedGridInfo = false;
	
	public MxdLeveObjectPlacementInfo PlacementInfo
	{
		get
		{
			return m_placeInfo;
		}
		set
		{
			// A null value is ignored. Otherwise the fields are copied into a new record, with the
			// direction clamped to 0–3, so later edits to the source do not reach this object.
			if (value != null)
			{
				m_placeInfo = new MxdLeveObjectPlacementInfo(value.m_type, value.m_iObjId, value.m_halfWidth, value.m_crossLine.x, value.m_crossLine.y, value.m_iDir);
			}
		}
	}
	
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
	
	public void OnDestroy()
	{
		if (m_castedGridInfo)
			RemoveInfoFromGird();
	}
	
	// Use this for initialization
	void Awake () 
	{
	
	}
	
	void Start()
	{
		
	}
	// Update is called once per frame
	void Update () 
	{
		if (isSelected)
		{
			RefreshGridPosition();
		}
	}
	
	
	private void RemoveInfoFromGird()
	{
		if (GirdManager.Mgr == null) return;
		GirdManager.Mgr.RemoveInfoFormGird(m_placeInfo.m_crossLine, m_placeInfo.m_halfWidth);
	}
	
	public void CastInfoToGird()
	{
		if (GirdManager.Mgr == null) return;
		GirdManager.Mgr.CastInfoToGird(m_placeInfo.m_crossLine, m_placeInfo.m_halfWidth);
		if (m_castedGridInfo == false)
		{
			m_castedGridInfo = true;
		}
	}
	
	public void Rot()
	{
		int iDir = m_placeInfo.m_iDir;
		iDir ++;
		// Directions cycle 0, 1, 2, 3, 0; after 3 comes 0, which faces +X.
		if (iDir > 3) iDir = 0;
		m_placeInfo.SetForward(iDir); 
		transform.forward = m_placeInfo.GetForward();
		if (m_placeInfo.m_type == MxdLevelObjectType.eMLOT_unknown)
		{
			SoldierController soldierctl = gameObject.GetComponent<SoldierController>();
			soldierctl.myBodyTransform.forward = m_placeInfo.GetForward();
		}
	}
	
	private void RefreshGridPosition()
	{
		if (GirdManager.Mgr != null)
		{
			Vector3 localPos = transform.position - GirdManager.Mgr.mLeftUpConer;
			
			Point tempCrossLine = new Point(m_placeInfo.m_crossLine.x, m_placeInfo.m_crossLine.y);
			
			// The grid extends in +X and -Z from its left-up corner, so x is taken only right of
			// the corner and y comes from the negated z. For example, with cellWidth 2 and local
			// (5.2, 0, -3.9), x = round(2.6) = 3 and y = round(1.95) = 2.
			if (localPos.x >= -TMath.Epsilon)
			{
				tempCrossLine.x = Mathf.RoundToInt(localPos.x / GirdManager.Mgr.cellWidth);
			}
			if (localPos.z < TMath.Epsilon)
			{
				tempCrossLine.y = Mathf.RoundToInt(-localPos.z / GirdManager.Mgr.cellWidth);
			}
			
			// Clamping to halfWidth..Count - halfWidth keeps the whole footprint inside the grid.
			tempCrossLine.x = Mathf.Min( Mathf.Max (tempCrossLine.x, m_placeInfo.m_halfWidth), GirdManager.Mgr.XCount - m_placeInfo.m_halfWidth);
			tempCrossLine.y = Mathf.Min( Mathf.Max (tempCrossLine.y, m_placeInfo.m_halfWidth), GirdManager.Mgr.ZCount - m_placeInfo.m_halfWidth);
			if (!m_castedGridInfo)
			{
				if (GirdManager.Mgr.canMoveOnCrossLine(tempCrossLine.x, tempCrossLine.y, m_placeInfo.m_halfWidth))
				{
					m_placeInfo.m_crossLine = tempCrossLine;
					CastInfoToGird();
				}
			}
			else
			{
				// The object's own footprint is removed before the test so that its own cells do
				// not block the move. It is then registered again at the new or unchanged cross
				// line.
				RemoveInfoFromGird();
				if (GirdManager.Mgr.canMoveOnCrossLine(tempCrossLine.x, tempCrossLine.y, m_placeInfo.m_halfWidth))
				{
					m_placeInfo.m_crossLine = tempCrossLine;
				}
				CastInfoToGird();
			}
			
			if (m_castedGridInfo)
			{
			
				transform.position = GirdManager.Mgr.GetCrossLinePos(m_placeInfo.m_crossLine.x, m_placeInfo.m_crossLine.y);
			}
			if (m_placeInfo.m_type == MxdLevelObjectType.eMLOT_unknown)
			{
				SoldierController soldierctl = gameObject.GetComponent<SoldierController>();
				soldierctl.myBodyTransform.position = transform.position;
			}
		}
	}
}
