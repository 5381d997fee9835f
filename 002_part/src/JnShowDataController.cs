/*
 * Drives an in-scene preview of skill shows. It creates the soldier being viewed, or a grid of
 * soldiers, plus a target cube and a JnShow built from m_JnShowData. StartJnShow rebuilds the show
 * around the current soldier and target and computes m_totalTime; FixedUpdate then advances the
 * show and counts m_Playtime until it stops. Run and Update walk the soldier to the target, which
 * Start creates. Reset and the SoldierObject setter destroy the current soldiers and show, so
 * assigning a soldier also ends any running show.
 */
using UnityEngine;
using System.Collections.Generic;

public class JnShowDataController : MonoBehaviour 
{
	public JnShowData m_JnShowData;
	private JnShowData m_endJnShow;
	private int m_EndShowID;
	private GameObject m_SoldierObject;
	private GameObject m_targetObject;
	private JnShow m_show;
	//临时创建官兵
	public bool m_isUsingTempSoldier = false;
	public int m_iSoldierView = 0; //角色id
	
	public float m_Playtime = 0.0f;

	private float m_fRunTotalTime;
	private float m_fRunCurrntTime;
	private bool m_isRunning;
	
	/// <summary>
	/// The earliest start time among Close event layers, set by StartJnShow; it stays
	/// float.MaxValue when there is none.
	/// </summary>
	public float m_totalTime = float.MaxValue;
	List<GameObject> m_Sols = new List<GameObject>();

	/// <summary>
	/// Destroys the previous grid and lays the ids out on a square grid 10 units apart, with a side
	/// of ceil(sqrt(count)). For example, 5 ids give a 3-by-3 grid filled row by row up to 5
	/// soldiers: the first stands at (3,0,-9) and the one at i=1, j=1 at (-7,0,1).
	/// </summary>
	public void CreatAllSols(List<int> SolIDs)
	{
		int nowSolId = -1;
		float nLenOfSides = 0.0f;
		int nPerLine = 0;
		
		int diff = 10;
		
		foreach(GameObject item in m_Sols)
		{
			SoldierController sol = item.GetComponent<SoldierController>();
			if(sol != null)
			{
				Object.Destroy(sol.myBodyGameObject);
			}
			Object.Destroy(item);
		}
		m_Sols.Clear();
		
		nLenOfSides = Mathf.Sqrt((float)SolIDs.Count);
		
		nPerLine = Mathf.CeilToInt(nLenOfSides);
		
		GameObject creatObj = null;
		for (int i = 0; i < nPerLine; i++) 
		{
			for(int j = 0; j < nPerLine; j++)
			{
				// The counter is incremented before use, so ids are created in order from index 0
				// to Count - 1.
				if(++nowSolId >= SolIDs.Count) 
					break ;
				
				creatObj = null;
				if(SolIDs[nowSolId] > 0)
				{
					creatObj = HeadquarterController.CreateSoldierForEditorView(SolIDs[nowSolId], false);
				}
				
				// creatObj is reset for each spot, so an id of zero or below leaves the spot
				// empty.
				if (null != creatObj) 
				{
					m_Sols.Add(creatObj);
					creatObj.transform.position = new Vector3(3 - i * diff , 0, j * diff - 9);
				}
			}
		}
	}

	/// <summary>
	/// Assigns through the SoldierObject setter, which places and turns the soldier. If the id is
	/// zero or below, or creation fails, an empty GameObject is used instead and the view id
	/// becomes 0.
	/// </summary>
	public void SetSoldierView(int iSoldierId, int iSkinID)
	{
		this.Reset();
		if(iSoldierId > 0)
		{
			GameObject temp = HeadquarterController.CreateSoldierForEditorView(iSoldierId, iSkinID );
			if(temp != null)
			{
				SoldierObject = temp;
				m_iSoldierView = iSoldierId;
			}
			else
			{
				SoldierObject = new GameObject();
				m_iSoldierView = 0;
			}
		}
		else
		{
			SoldierObject = new GameObject();
			m_iSoldierView = 0;
		}
	}

	public int GetSoldierView()
	{
		return m_iSoldierView;
	}
	
	//是否需要演出展示
	public bool NeedEndShow
	{
		// The getter has side effects. It records the first effect layer's positive ending-show id
		// in m_EndShowID. It returns true when no end show is cached, or when the cached one has
		// another id, in which case the cache is cleared. Later layers are not checked.
		get
		{
			if(m_JnShowData != null)
			{
				foreach(JnShowDataLayer layer in m_JnShowData.m_layers)
				{
					if(layer.m_layerType == JnShowLayerType.eJSLT_Effect
						&& layer.m_EndingShow > 0)
					{
						m_EndShowID = layer.m_EndingShow;
						
						if(m_endJnShow == null)
							return true;
						
						if(m_endJnShow.m_id != layer.m_EndingShow)
						{
							m_endJnShow = null;
							return true;
						}
						break;//找到有就够了
					}
				}
			}
			return false;
		}
	}
	
	public int EndShowID
	{
		get
		{
			return m_EndShowID;
		}
	}
	
	public JnShowData EndShow
	{
		get
		{
			return m_endJnShow;
		}
		set
		{
			m_endJnShow = value;
		}
	}
	
	public GameObject SoldierObject
	{
		get
		{
			return m_SoldierObject;	
		}
		// Resets first, then puts the soldier at the origin and turns it 45 degrees about Y. The
		// turn is applied to the body transform when a SoldierController exists; a null value
		// becomes an empty GameObject.
		set
		{
			this.Reset();
			if(value != null)
				m_SoldierObject = value;
			else
				m_SoldierObject = new GameObject();
			//重新设定位置
			m_SoldierObject.transform.position = Vector3.zero;

			SoldierController sol = m_SoldierObject.GetComponent<SoldierController>();
			if(sol != null)
			{
				sol.myBodyTransform.Rotate(new Vector3(0,45,0));
			}
			else
			{
				m_SoldierObject.transform.Rotate(new Vector3(0,45,0));
			}
		}
	}

	/// <summary>
	/// Needs both a soldier with a SoldierController and a target. The run lasts distance divided
	/// by walk speed: from the origin to the default target at (6,0,6) is about 8.49 units, so a
	/// walk speed of 2 gives about 4.24 seconds.
	/// </summary>
	public void Run()
	{
		if(m_SoldierObject == null || m_targetObject == null)
			return;
		SoldierController sol = m_SoldierObject.GetComponent<SoldierController>();
		if(sol == null)
			return;

		m_fRunCurrntTime = m_fRunTotalTime = 0.0f;
		m_isRunning = true;

		sol.myTransform.position = Vector3.zero;
		sol.myTransform.forward = m_targetObject.transform.position - m_SoldierObject.transform.position;
		sol.myBodyTransform.position = sol.myTransform.position;
		sol.myBodyTransform.forward = sol.myTransform.forward;

		float dist= Vector3.Distance(m_SoldierObject.transform.position, m_targetObject.transform.position);
		m_fRunTotalTime = dist/sol.Movement.walkSpeed;
		
		sol.RealSpeed = sol.Movement.walkSpeed;
		sol.myAnimationController.CrossFade(sol.m_moveAnimName);
	}
	
	void OnDisable() 
	{
		if(m_SoldierObject != null)
		{
			GameObject.Destroy(m_SoldierObject);
			
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		
	}
	
	void Start()
	{
		ResManager.Instance.Init();
		if(m_targetObject == null)
		{
			m_targetObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
			m_targetObject.transform.position = new Vector3(6,0,6);
		}
		if(m_SoldierObject == null)
		{
			m_SoldierObject = new GameObject();
			//重新设定位置
			m_SoldierObject.transform.position = Vector3.zero;
			m_SoldierObject.transform.Rotate(new Vector3(0,45,0));
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_isRunning && m_SoldierObject != null && m_targetObject != null)
		{
			// Clamping the elapsed time to the total keeps the lerp fraction at or below 1, so the
			// last frame lands exactly on the target.
			m_fRunCurrntTime += Time.deltaTime;
			if(m_fRunCurrntTime >= m_fRunTotalTime)
			{
				m_isRunning = false;
				m_fRunCurrntTime = m_fRunTotalTime;
			}
			
			SoldierController sol = m_SoldierObject.GetComponent<SoldierController>();
			sol.myTransform.position = Vector3.Lerp(Vector3.zero, m_targetObject.transform.position, m_fRunCurrntTime/m_fRunTotalTime);
			sol.myTransform.LookAt(m_targetObject.transform.position);
			sol.myBodyTransform.position = sol.myTransform.position;
			sol.myBodyTransform.forward = sol.myTransform.forward;
			
			sol.myAnimationController.CrossFade(sol.m_moveAnimName);
		}
	}
	
	/// <summary>
	/// Uses DestroyImmediate, so the grid soldiers, the viewed soldier and their separate body
	/// objects are gone before the show is stopped.
	/// </summary>
	public void Reset()
	{
		foreach(GameObject item in m_Sols)
		{
			SoldierController sol = item.GetComponent<SoldierController>();
			if(sol != null)
			{
				Object.DestroyImmediate(sol.myBodyGameObject);
			}
			Object.DestroyImmediate(item);
		}
		m_Sols.Clear();
		
		if(m_SoldierObject != null)
		{
			SoldierController sol = m_SoldierObject.GetComponent<SoldierController>();
			if(sol != null)
			{
				Object.DestroyImmediate(sol.myBodyGameObject);
			}
			Object.DestroyImmediate(m_SoldierObject);
			m_SoldierObject = null;
		}

		RestShow();
		m_Playtime = 0.0f;
	}
	
	public void RestShow()
	{
		if(m_show != null)
		{
			m_show.Stop();
			m_show.Destroy();
			m_show = null;
		}
	}

	public void StartJnShow()
	{
		if(m_show != null)
		{
			m_show.Stop();
			m_show.Destroy();
			m_show = null;
		}
		
		if(m_JnShowData == null)
			return;
		
		
		if(SoldierObject == null)
		{
			SoldierObject = new GameObject();
			m_iSoldierView = 0;
		}
		m_show = new JnShow();
		
		m_show.IsEditorView = true;
		m_show.Initialize(m_JnShowData);
		// The show animates the soldier's body object when it has a SoldierController, and
		// otherwise the object itself; its only target is m_targetObject.
		m_show.soldierController = m_SoldierObject.GetComponent<SoldierController>();
		if(m_show.soldierController != null)
		{
			m_show.gameobject = m_show.soldierController.myBodyGameObject;
		}
		else
		{
			m_show.gameobject = m_SoldierObject;
		}
	    
	    m_show.TargetPosition = m_show.gameobject.transform.position;
	    m_show.AttackTrick = null;
		
		List<GameObject> targetList =  new List<GameObject>();
		targetList.Add(m_targetObject);
		m_show.TargetObjectList = targetList;
		
		m_show.Start();

		m_Playtime = 0.0f;

		//计算所有演出最小的时间
		m_totalTime = float.MaxValue;
		// For example, Close events starting at 2.0 and 1.2 give a total time of 1.2.
		for(int i = 0;i < m_JnShowData.m_layers.Count; i ++)
		{
			JnShowDataLayer layer = m_JnShowData.m_layers[i];
			if(layer.m_layerType != JnShowLayerType.eJSLT_Event)
				continue;
			
			if(layer.m_EventType == JnShowEventType.Close)
			{
				if(layer.StartTime < m_totalTime)
					m_totalTime = layer.StartTime;
			}
		}
	}
	
	void FixedUpdate()
	{
		if(m_show != null)
		{
			m_show.FixedUpdate();

			if(m_show.Stopped)
			{
				m_show.Destroy();
				m_show = null;
			}
			else
			{
				// Play time advances by the fixed step only while the show runs, and the show is
				// destroyed once it reports stopped.
				m_Playtime += GlobalDef.UerFixedDeltaTime;
			}
		}
	}
}
