/*
 * Runs a test scene in which soldiers are spawned from editable attribute data: SoldierJnData
 * wraps an NPCAttributeTemplate, and SoldierJnDataController keeps two sides' lists of them,
 * capped at ten, with parallel name and ID lists that serve as selection buttons. Awake sets the
 * singleton and keeps the object across scene loads; Start resets preferences and builds the
 * labels; Update keeps the labels in step with edited data and ticks BehaviourMgr. After LoadLevel
 * sets up a single-player editor game, OnGUI draws one window per side, and picking an entry asks
 * that side's headquarters to create a soldier from the chosen attributes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



using Random = UnityEngine.Random;

//战士技能数据
public class SoldierJnData:ScriptableObject
{
	//角色属性数据
	public NPCAttributeTemplate m_npcAtt;

	public bool m_isPrefab = false;

	public int m_selectInt = 10001;

	public SoldierJnData ()
	{
		m_npcAtt = new NPCAttributeTemplate();
	}

	/// <summary>
	/// Builds a new NPCAttributeTemplate from the source's; m_isPrefab and m_selectInt keep their
	/// defaults rather than the source's values.
	/// </summary>
	public SoldierJnData (SoldierJnData data)
	{
		m_npcAtt = new NPCAttributeTemplate(data.m_npcAtt);
	}
}

/// <summary>
/// 战士数据编辑器 主控制类
/// </summary>
public class SoldierJnDataController : MonoBehaviour
{
	public bool m_isLoaded = false;

	/// <summary>
	/// Entries may be null; the soldierCount setters pad with nulls when growing.
	/// </summary>
	public List<SoldierJnData> m_listSoldier_1 = new List<SoldierJnData>();
	public List<SoldierJnData> m_listSoldier_0 = new List<SoldierJnData>();

	/// <summary>
	/// The name and ID lists run parallel to the soldier lists, but index 0 holds a side header
	/// with ID -1, so soldier i sits at index i+1.
	/// </summary>
	public List<string> m_soldierName_0 = new List<string>();
	public List<string> m_soldierName_1 = new List<string>();
	public List<int> m_soldierID_0 = new List<int>();
	public List<int> m_soldierID_1 = new List<int>();

	#region Instance

	private static SoldierJnDataController m_instance = null;

	public static SoldierJnDataController Instance
	{
		get{
			return m_instance;
		}
	}

	void Awake()
	{
		// The object survives scene loads, such as the one started by LoadLevel; if several
		// instances wake, the last Awake becomes Instance.
		gameObject.name = "SoldierJnDataEditor";
		DontDestroyOnLoad(gameObject);

		m_instance = this;
	}

	void Start()
	{
		PlayerPreferences.Instance.ResetAllSettings();

		RefreshSoldierList();
	}
	#endregion

	public void RefreshSoldierList()
	{
		m_soldierName_0.Clear();
		m_soldierID_0.Clear();

		m_soldierName_0.Add("玩家0");
		m_soldierID_0.Add(-1);

		m_soldierName_1.Clear();
		m_soldierID_1.Clear();

		m_soldierName_1.Add("玩家1");
		m_soldierID_1.Add(-1);

		foreach(SoldierJnData sd in m_listSoldier_0)
		{
			if(sd!=null)
			{
				// Labels are the name, a newline, then the ID, so a name "A" with ID 7 becomes
				// "A\n7"; null entries get a placeholder label and ID 0.
				m_soldierName_0.Add(sd.m_npcAtt.npc_name+"\n"+sd.m_npcAtt.ID);
				m_soldierID_0.Add(sd.m_npcAtt.ID);
			}
			else
			{
				m_soldierName_0.Add("无效数据");
				m_soldierID_0.Add(0);
			}
		}

		foreach(SoldierJnData sd in m_listSoldier_1)
		{
			if(sd!=null)
			{
				m_soldierName_1.Add(sd.m_npcAtt.npc_name+"\n"+sd.m_npcAtt.ID);
				m_soldierID_1.Add(sd.m_npcAtt.ID);
			}
			else
			{
				m_soldierName_1.Add("无效数据");
				m_soldierID_1.Add(0);
			}
		}
	}

	public void Update()
	{
		for (int i = 0; i < m_listSoldier_0.Count; i++)
		{
			SoldierJnData sd = m_listSoldier_0[i];
			// Relies on the name lists being one longer than the soldier lists, which the count
			// setters keep by rebuilding on every change; a null slot later filled with data
			// differs from its placeholder and is relabelled here.
			if (sd != null && m_soldierName_0[i + 1] != sd.m_npcAtt.npc_name + "\n" + sd.m_npcAtt.ID)
			{
				m_soldierName_0[i + 1] = sd.m_npcAtt.npc_name + "\n" + sd.m_npcAtt.ID;
				m_soldierID_0[i + 1] = sd.m_npcAtt.ID;
			}
		}

		for (int i = 0; i < m_listSoldier_1.Count; i++)
		{
			SoldierJnData sd = m_listSoldier_1[i];
			if (sd != null && m_soldierName_1[i + 1] != sd.m_npcAtt.npc_name + "\n" + sd.m_npcAtt.ID)
			{
				m_soldierName_1[i + 1] = sd.m_npcAtt.npc_name + "\n" + sd.m_npcAtt.ID;
				m_soldierID_1[i + 1] = sd.m_npcAtt.ID;
			} 
		}

		BehaviourMgr.Instance.Update();
	}

	#region SoldierJN

	/// <summary>
	/// Coroutine that waits for the download and, on success and only when uiAttachment.Instance
	/// exists, loads four config assets by lower-case name, sets them, and reinitialises GameConf,
	/// NetController and ResManager in that order before unloading the bundle with false, which
	/// keeps the loaded assets, and then reading and applying preferences.
	/// </summary>
	IEnumerator StartConfigDownload(string config_name)
	{
		//从AssetBundle下载配置表
		WWW www = VersionManager.Instance.InstanceWWW(config_name);

		yield return www;

		if (www.isDone && www.error == null)
		{
			if (uiAttachment.Instance != null)
			{
				Conf conf = (Conf)www.assetBundle.Load("GameConf".ToLower(), typeof(Conf));
				Conf2 conf2 = (Conf2)www.assetBundle.Load("GameConf2".ToLower(), typeof(Conf2));
				Conf3 conf3 = (Conf3)www.assetBundle.Load("GameConf3".ToLower(), typeof(Conf3));
				Conf4 conf4 = (Conf4)www.assetBundle.Load("GameConf4".ToLower(), typeof(Conf4));

				GameConf.SetEditorConf(conf, conf2, conf3,conf4);
				
				//重新初始化游戏配置
				GameConf.Instance.Init();
				NetController.Init();
				//完成后  先初始化ResCache;
				ResManager.Instance.Init(true, true);
				
				//卸载AssetBundle
				www.assetBundle.Unload(false);
				
				//读取本地持久化系统
				PlayerPreferences.Instance.ReadData();
				
				//核对应用游戏中重要数据
				PlayerPreferences.Instance.ApplySetting();
			}
		}
		else
		{
			HLog.LogError("Download Game Config Error!!! From:" + www.url + " Error: " + www.error);
		}
	}

	public int soldierCount_0
	{
		get { return m_listSoldier_0.Count; }
		set
		{
			// Example: setting 15 gives 10; going from 2 to 5 appends three nulls; going from 5 to
			// 3 removes indices 3 and 4; a negative value leaves the list unchanged but still
			// triggers a rebuild because it differs from Count.
			if(  value > 10)
			{
				value = 10;
			}

			int newCount = value;
			bool isRefresh = false;
			if(newCount != m_listSoldier_0.Count)
			{
				isRefresh = true;
			}

			if (newCount > m_listSoldier_0.Count)
			{
				for(int i = newCount - m_listSoldier_0.Count; i > 0 ; i --)
				{
					m_listSoldier_0.Add(null);
				}
			}
			else if(newCount >= 0 && newCount < m_listSoldier_0.Count)
			{
				int removeCount = m_listSoldier_0.Count - newCount;
				m_listSoldier_0.RemoveRange(newCount, removeCount);
			}

			if(isRefresh)
			{
				RefreshSoldierList();
			}
		}
	}

	public int soldierCount_1
	{
		get { return m_listSoldier_1.Count; }
		set
		{
			// Same clamping, padding and trimming rules as soldierCount_0, applied to side 1.
			if(  value>10)
			{
				value = 10;
			}

			int newCount = value;
			bool isRefresh = false;
			if(newCount != m_listSoldier_1.Count)
			{
				isRefresh = true;
			}

			if (newCount > m_listSoldier_1.Count)
			{
				for(int i = newCount-m_listSoldier_1.Count; i > 0 ; i --)
				{
					m_listSoldier_1.Add(null);
				}
			}
			else if(newCount >= 0 && newCount < m_listSoldier_1.Count)
			{
				int removeCount = m_listSoldier_1.Count - newCount;
				m_listSoldier_1.RemoveRange(newCount, removeCount);
			}

			if(isRefresh)
			{
				RefreshSoldierList();
			}
		}
	}
	#endregion

	public void LoadLevel()
	{
		// Fog, editor mode, level and map ids and single-player mode are all set before
		// PreparePlayers and PreStartGame; m_isLoaded is set last, which enables the OnGUI
		// windows.
		GameConf.GlobalInstance.WarFogOpen = false;

		//设置战斗控制器
		GameController.Instance.isEditorGame = true;

		//设置游戏数据
		GameController.Instance.LocalPlayer.CurrentLevelId = 110101;
		GameController.Instance.LocalPlayer.CurrentMapId = 1101;

		GameController.Instance.IsSinglePlayer = true;
		//初始化双方战斗参数
		GameController.Instance.PreparePlayers(1);
		
		//开始游戏
		uiAttachment.Instance.PreStartGame(true);
		m_isLoaded = true;

	}
		
	void OnGUI()
	{
		// Each window is 50 pixels tall per label, so a header plus three soldiers gives 200.
		if(m_isLoaded)
		{
			//左侧窗口
			GUI.Window(0,new Rect(10, 100,130,50*m_soldierName_0.Count),DrawSoldierSelectWindow,new TotemString(36000081).GetSystemString());
			//右侧窗口
			GUI.Window(1,new Rect(Screen.width - 140, 100,130,50*m_soldierName_1.Count),DrawSoldierSelectWindow,new TotemString(36000081).GetSystemString());
		}
	}

	public void DrawSoldierSelectWindow(int id)
	{
		if(id == 0)
		{
			GUILayout.Label(new TotemString(36000079).GetSystemString());
			//左侧
			int index = GUILayout.SelectionGrid(0,m_soldierName_0.ToArray(),1);
			if(index > 0)
			{
				HLog.Log(new TotemString(36000080).GetSystemString()+index);

				// Null entries spawn nothing; side 0 logs the click before this check, whereas
				// side 1 logs only after it.
				if (m_listSoldier_0[index - 1] != null)
				{
					// Side 0 spawns through headquarters (0, 0) and side 1 through (1, 1).
					HeadquarterController hq = GameController.Instance.GetHeaderquarter(0, 0);
					hq.CreateSoldier_SoldierJn(m_listSoldier_0[index - 1].m_npcAtt, true);
				}
			}
		}
		else
		{
			GUILayout.Label(new TotemString(36000079).GetSystemString());
			//右侧
			int index = GUILayout.SelectionGrid(0,m_soldierName_1.ToArray(),1);
			if(index > 0)
			{
				if (m_listSoldier_1[index - 1] != null)
				{
					HLog.Log(new TotemString(36000080).GetSystemString()+index);
					HeadquarterController hq = GameController.Instance.GetHeaderquarter(1, 1);
					hq.CreateSoldier_SoldierJn(m_listSoldier_1[index - 1].m_npcAtt, true);
				}
			}
		}
	}
}
