/*
 * Tracks which game systems and modules the local player has opened, from a configured list of
 * unlock entries. Each entry's condition is a player level, a finished story or a manual unlock.
 * Init copies the configured entries into m_UnlockMoudleInfos, records each one's current state in
 * the parallel m_Unlocked list, and builds a table of what opens at each player level. Level-up,
 * story-end and manual-unlock game actions flip entries from locked to unlocked and fire a change
 * event to every registered listener; story ends can also queue unlock notices that ProcessNotify
 * shows one at a time. The many Is...Unlock queries evaluate an entry's condition live rather than
 * reading m_Unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Signature for unlock listeners; isLcok is true while the module is locked. The manager passes
/// false with every change event, and !m_Unlocked for the single eUMET_Init call made by
/// RegisterListener.
/// </summary>
public delegate void UnlockMoudleHandler(UnlockMoudleEventType eventType, eGameSystemType systemType, eGameMoudleType moudleType, bool isLcok);

public class UnlockMoudleManager
{
	// Privates
	private static UnlockMoudleManager m_instance = null;
    /// <summary>
    /// False while Init is filling the lists. The action handlers, RegisterListener and
    /// UnregisterListener do nothing until it turns true.
    /// </summary>
    private bool m_Inited = false;
	/// <summary>
	/// Configured entries in config order; an entry's index here is also its index in m_Unlocked.
	/// </summary>
	private List<UnlockMoudleInfo> m_UnlockMoudleInfos = new List<UnlockMoudleInfo>();
	/// <summary>
	/// Latched state per entry. It starts as the condition's result at Init and is afterwards only
	/// ever set from false to true.
	/// </summary>
	private List<bool> m_Unlocked = new List<bool>();
	/// <summary>
	/// Entries waiting to be shown as unlock notices; RefreshUnlockInfo fills it and ProcessNotify
	/// drains it.
	/// </summary>
	public Queue<UnlockMoudleInfo> m_NotifyMessageQueue = new Queue<UnlockMoudleInfo>();
	
	
	private UnlockMoudleManager() { }

    public static UnlockMoudleManager Instance
    {
		get
		{
			if(m_instance == null)
			{
				m_instance = new UnlockMoudleManager();
			}
			return m_instance;
		}
	}

    /// <summary>
    /// Multicast event: every registered handler receives every change for every module, so
    /// listeners must filter by system and module type themselves.
    /// </summary>
    private event UnlockMoudleHandler m_eventUnlockMoudleHandler;

    private int GetPlayerLevel()
    {
            return PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel();
    }
	
	private bool IsStoryPassed(int iStoryID)
    {
        bool result = StoryController.Instance.IsFinishedStory(iStoryID);

        return result;
	}

    #region PVEIsUnlock
    public bool isPaiWeiSaiUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_PaiWeiSai, eGameMoudleType.eGMT_PaiWeiSai));
    }

    public bool isMallUnlock()
    {
        HLog.Log("[Ralberen] uiAttachment.Instance.m_buttonStoreActiveState = " + uiAttachment.Instance.m_buttonStoreActiveState);
        // Requires both the configured mall entry and the store button's active flag on
        // uiAttachment.
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Mall, eGameMoudleType.eGMT_Mall_Lable_1))
            && uiAttachment.Instance.m_buttonStoreActiveState;
    }

    public bool isSpringUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_PowerSpring, eGameMoudleType.eGMT_PowerSpring_3D));
    }

    public bool isSoldierSkillUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_SoldierDetail, eGameMoudleType.eGMT_SolderSkill));
    }

    public bool isSoldierDetailUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_SoldierDetail, eGameMoudleType.eGMT_SoldierDetail));
    }

    public bool isSoldierImmoUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_SoldierDetail, eGameMoudleType.eGMT_SoldierImmo));
    }

    /// <summary>
    /// Indexes 2 and 3 check the matching instance slot entries; any other index, such as 1,
    /// reports unlocked.
    /// </summary>
    public bool IsFuBenPeiZhiUnlockBySlot(int index)
    {
        if (index == 2)
        {
            return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Instance, eGameMoudleType.eGMT_FuBen_PeiZhi_Slot2));
        }
        else if (index == 3)
        {
            return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Instance, eGameMoudleType.eGMT_FuBen_PeiZhi_Slot3));
        }
        return true;
    }

    /// <summary>
    /// The index is one below the entry names: 2 checks Slot3, 3 checks Slot4 and 4 checks Slot5.
    /// Any other index reports unlocked.
    /// </summary>
    public bool IsBarrackPeiZhiUnlockBySlot(int index)
    {
        if (index == 2)
        {
            return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot3));
        }
        else if (index == 3)
        {
            return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot4));
        }
        else if (index == 4)
        {
            return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot5));
        }
        return true;
    }

    public bool IsPveUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_PVE, eGameMoudleType.eGMT_PVE_Title));
    }

    public bool IsEquipStrengthenUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Equipment, eGameMoudleType.eGMT_EquipStrengthen));
    }

    public bool IsEquipUpgradeUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Equipment, eGameMoudleType.eGMT_EquipUpgrade));
    }

    public bool isEquipmentUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Equipment, eGameMoudleType.eGMT_Equipment));
    }

    public bool IsActivityStrengthUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Activity, eGameMoudleType.eGMT_Activity_Strength));
    }

    /// <summary>
    /// 日充值
    /// </summary>
    /// <returns></returns>
    public bool IsActivityDailyRechargeUnlock()
    {
      return  IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Activity, eGameMoudleType.eGMT_Activity_Daily_Recharge));
    }

    /// <summary>
    /// BOSS活动
    /// </summary>
    /// <returns></returns>
    public bool IsActivityBOSSUnlock()
    {
       return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Activity, eGameMoudleType.eGMT_Activity_BOSS));
    }

    //活动解锁
    public bool IsActivityUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Activity, eGameMoudleType.eGMT_Activity));
    }
    //自动战斗
    public bool IsAutoFightUnlock()
    {
		HLog.LogError("-------------------- isUnlcok = " + IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_AutoFight, eGameMoudleType.eGMT_AutoFight)));	
		
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_AutoFight, eGameMoudleType.eGMT_AutoFight));
    }

    //随身仓库解锁
    public bool IsPackageUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Package, eGameMoudleType.eGMT_Package));
    }
    ///<summary>
    ///首冲解锁
    ///</summary>
    public bool isFirstRechargeUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_FirstRecharge, eGameMoudleType.eGMT_FirstRecharge));
    }

    ///<summary>
    ///魔法解锁
    ///</summary>
    public bool isMagicPageUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_Magic));
    }

    ///<summary>
    ///排位赛
    ///</summary>
    public bool isQualifyingUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_PaiWeiSai, eGameMoudleType.eGMT_PaiWeiSai));
    }
    /// <summary>
    /// 联盟的合成装备
    /// </summary>
    /// <returns></returns>
    public bool isCompoudEquipmentUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Compound, eGameMoudleType.eGMT_Compound_Equip));
    }
    /// <summary>
    /// 联盟的合成
    /// </summary>
    /// <returns></returns>
    public bool isCompoudUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Compound, eGameMoudleType.eGMT_Compound_Title));
    }

    public bool IsTrainerUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Trainer, eGameMoudleType.eGMT_Trainer));
    }

    ///<summary>
    /// 设置
    ///</summary>
    public bool IsSettingUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Option, eGameMoudleType.eGMT_Option));
    }

    ///<summary>
    /// 排行榜
    ///</summary>
    public bool IsLeadBoardUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_LeadBoard, eGameMoudleType.eGMT_Leadboard));
    }

    ///<summary>
    ///社交
    ///</summary>
    public bool IsSocialUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Social, eGameMoudleType.eGMT_Social));
    }

    ///<summary>
    ///召唤
    ///</summary>
    public bool Is_SummonUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Summon, eGameMoudleType.eGMT_Summon));
    }

    //副本解锁
    public bool IsInstacneUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Instance, eGameMoudleType.eGMT_Instance));
    }

   public  bool IsChatUnlock()
   {
       return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Chat, eGameMoudleType.eGMT_Chat));
   }

    //单机PVP解锁
    public bool isPVPOfflineUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_PowerSpring, eGameMoudleType.eGMT_PoweSpring_Duel));
    }

    //联网PVP解锁
    public bool isPVPUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Arena, eGameMoudleType.eGMT_Arane));
    }

    //进化解锁
    public bool isEvolutionUnlock()
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(eGameSystemType.eGST_Hero, eGameMoudleType.eGMT_Evolution));
    }
    #endregion

    /// <summary>
    /// Public form of the lookup-and-check used by the named queries; a pair that is not configured
    /// returns false.
    /// </summary>
    public bool IsMoudleUnlocked(eGameSystemType systemType, eGameMoudleType moudleType)
    {
        return IsMoudleUnlocked(FindUnlockMoudleInfoByID(systemType, moudleType));
    }

    /// <summary>
    /// Evaluates the configured condition live. A Manual entry reads the stored m_Unlocked flag,
    /// so it opens after ManualUnlock, and an unknown condition type counts as unlocked. A
    /// null info (id not configured) counts as locked.
    /// </summary>
    private bool IsMoudleUnlocked(UnlockMoudleInfo info)
    {
        if(info == null)
        {
            return false;
        }
        switch(info.m_Condition)
        {
            case eUnlockConditionType.eUCT_PlayerLevel:
                if (GetPlayerLevel() >= info.m_ConditionParam)
                {
                    return true;
                }
                break;
            case eUnlockConditionType.eUCT_StoryEnd:
                if (IsStoryPassed(info.m_ConditionParam))
                {
                    return true;
                }
                break;
            case eUnlockConditionType.eUCT_Manual:
                // When Init evaluates a newly added entry, its index equals m_Unlocked.Count, so
                // this range check makes a Manual entry start locked.
                int manualIndex = m_UnlockMoudleInfos.IndexOf(info);
                return manualIndex >= 0 && manualIndex < m_Unlocked.Count && m_Unlocked[manualIndex];
            default:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Orders entries by system type first and then by module type, returning -1, 0 or 1. For
    /// example, an entry with system 3 and module 5 compared with ids (3, 7) gives -1.
    /// </summary>
    protected int compareUnlockMoudleInfo(UnlockMoudleInfo temp, int iSystemType, int iMoudleType)
    {
        if ((int)temp.m_GameSystem < iSystemType)
        {
            return -1;
        }
        else if ((int)temp.m_GameSystem > iSystemType)
        {
            return 1;
        }

        if ((int)temp.m_GameMoudle < iMoudleType)
        {
            return -1;
        }
        else if ((int)temp.m_GameMoudle > iMoudleType)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Hands TemplateFinder a copy of the list as an array together with the comparer. A negative
    /// result means no entry matched.
    /// </summary>
    protected int FindUnlockMoudleInfoIndexByID(eGameSystemType systemType, eGameMoudleType moudleType)
    {
        return TemplateFinder.FindItemBy2ID<UnlockMoudleInfo>(m_UnlockMoudleInfos.ToArray(), compareUnlockMoudleInfo,
                                                              (int)systemType, (int)moudleType);
    }

    /// <summary>
    /// Returns null for a pair that is not configured. IsMoudleUnlocked treats null as locked, and
    /// the unit scripts skip their effects for it.
    /// </summary>
    public UnlockMoudleInfo FindUnlockMoudleInfoByID(eGameSystemType systemType, eGameMoudleType moudleType)
    {
        int index = FindUnlockMoudleInfoIndexByID(systemType, moudleType);
        if (index < 0)
        {
            return null;
        }
        else
        {
            return m_UnlockMoudleInfos[index];
        }
    }

    /// <summary>
    /// Refreshes states but passes false, so a level-up fires change events without queueing or
    /// showing unlock notices.
    /// </summary>
    protected bool OnLevelUp(object param)
    {
		if(!m_Inited)
			return false;
		
        HLog.Log("[Ellator Log] UnlockMoudleManager: OnLevelUp event!");
        RefreshUnlockInfo(false);
        return false;
    }

    /// <summary>
    /// A story end refreshes with notices enabled, so newly opened entries that qualify for a
    /// notice are queued and the first one is shown.
    /// </summary>
    protected bool OnStoryEnd(object param)
    {
		if(!m_Inited)
			return false;
		
        RefreshUnlockInfo(true);
        return false;
    }

    /// <summary>
    /// Expects a List&lt;int&gt; holding the system type at index 0 and the module type at index 1;
    /// any other payload is ignored.
    /// </summary>
    protected bool OnManualUnlock(object paramArray)
    {
		if(!m_Inited)
			return false;
		
        List<int> parameters = paramArray as List<int>;
        if (parameters != null)
        {
            eGameSystemType systemType = (eGameSystemType)parameters[0];
            eGameMoudleType moudleType = (eGameMoudleType)parameters[1];
            HLog.Log("[Ellator Log] UnlockMoudleManager: OnManualUnlock event:" + systemType + " / " + moudleType);
            ManualUnlock(true, systemType, moudleType);
        }
        return false;
    }

    /// <summary>
    /// Marks every still-locked entry matching the pair as unlocked, whatever its condition, and
    /// fires a change event for each. Nothing is queued here; with isNeedNotify set it only starts
    /// showing notices already waiting.
    /// </summary>
    protected void ManualUnlock(bool isNeedNotify, eGameSystemType systemType, eGameMoudleType moudleType)
    {
        for (int i = 0; i < m_UnlockMoudleInfos.Count; i++)
        {
            if (m_Unlocked[i] == false
                && m_UnlockMoudleInfos[i].m_GameSystem == systemType
                && m_UnlockMoudleInfos[i].m_GameMoudle == moudleType)
            {
                HLog.Log("[Ellator Log] UnlockMoudleManager: ManualUnlock:" + (m_UnlockMoudleInfos[i].m_GameSystem) + " / " + (m_UnlockMoudleInfos[i].m_GameMoudle));
                m_Unlocked[i] = true;
                if (m_eventUnlockMoudleHandler != null)
                {
                    m_eventUnlockMoudleHandler(UnlockMoudleEventType.eUMET_Change, m_UnlockMoudleInfos[i].m_GameSystem, m_UnlockMoudleInfos[i].m_GameMoudle, false);
                }
            }
        }

        if (isNeedNotify)
        {
            ProcessNotify();
        }
    }

    /// <summary>
    /// Re-evaluates each still-locked entry and latches those whose condition now holds. Entries
    /// already unlocked are skipped, so nothing is relocked and each entry fires its change event
    /// once.
    /// </summary>
    protected void RefreshUnlockInfo(bool isNeedNotify)
    {
        for (int i = 0; i < m_UnlockMoudleInfos.Count; i++)
        {
            if (m_Unlocked[i] == false && IsMoudleUnlocked(m_UnlockMoudleInfos[i]) == true)
            {
                HLog.Log("[Ellator Log] UnlockMoudleManager: MoudleUnlocked:" + (m_UnlockMoudleInfos[i].m_GameSystem) + " / " + (m_UnlockMoudleInfos[i].m_GameMoudle));
                m_Unlocked[i] = true;
                if (m_eventUnlockMoudleHandler != null)
                {
                    m_eventUnlockMoudleHandler(UnlockMoudleEventType.eUMET_Change, m_UnlockMoudleInfos[i].m_GameSystem, m_UnlockMoudleInfos[i].m_GameMoudle, false);
                }
                if (isNeedNotify)
                {
                    // This amounts to queueing when the entry asks for a notice or has a positive
                    // icon id. For example, m_isNeedNotify false with icon 0 is not queued.
                    if (m_UnlockMoudleInfos[i].m_isNeedNotify == true
                        || (m_UnlockMoudleInfos[i].m_isNeedNotify == false && m_UnlockMoudleInfos[i].m_NotifyIconID > 0))
                    {
                        m_NotifyMessageQueue.Enqueue(m_UnlockMoudleInfos[i]);
                    }
                }
            }
        }

        // Called after the loop so that every newly opened entry is queued before the first notice
        // is shown.
        if (isNeedNotify)
        {
            ProcessNotify();
        }
    }

    /// <summary>
    /// Subscribes to the level-up, story-end and manual-unlock actions, then rebuilds all state
    /// from config. m_Inited stays false during the rebuild, so the handlers ignore actions that
    /// arrive in the meantime.
    /// </summary>
    public void Init()
    {
        GameActionMgr.Instance.OnPlayerLevelHandler += OnLevelUp;
		GameActionMgr.Instance.OnStoryEndHandle += OnStoryEnd;
        GameActionMgr.Instance.OnManualUnlockMoudleHandle += OnManualUnlock;
		m_Inited = false;
		
		m_UnlockMoudleInfos.Clear(); 
		m_Unlocked.Clear();
		m_NotifyMessageQueue.Clear(); 
		m_levelup_unlock_contents.Clear();
        foreach (UnlockMoudleInfo tmp in GameConf.Instance.m_ConfUnlockMoudleTemplate.m_UnlockMoudleInfoTemplate)
        {
            m_UnlockMoudleInfos.Add(tmp);
            // The live condition result at this moment becomes the entry's starting latch.
            m_Unlocked.Add(IsMoudleUnlocked(tmp));
		
			// Records in PlayerPrefs, keyed by player id and system type, that the system was
			// already open at load. UnlockMoudleUnit shows its halo only when this key is missing.
			// Entries of the arena module are not recorded.
			if( IsMoudleUnlocked(tmp) &&  tmp.m_GameMoudle != eGameMoudleType.eGMT_Arane )
			{
				PlayerPrefs.SetInt(PNet.pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_UnlockSystem " + tmp.m_GameSystem,1);				
			}
			
            HLog.Log("[Ellator Log] Init systemType:" + tmp.m_GameSystem + " moudleType:" + tmp.m_GameMoudle + " islocked:" + !IsMoudleUnlocked(tmp));
        }
        m_Inited = true;

        InitLevelupUnlockContent();
    }

    /// <summary>
    /// Returns without subscribing before Init finishes. The handler is subscribed even for a pair
    /// that is not configured, but the immediate eUMET_Init call with the current locked state is
    /// made only for a configured pair.
    /// </summary>
    public void RegisterListener(eGameSystemType systemType, eGameMoudleType moudleType, UnlockMoudleHandler handler)
    {
		if(!m_Inited)
			return;
		
        if (handler != null)
        {
            m_eventUnlockMoudleHandler += handler;
        }
		
        int index = FindUnlockMoudleInfoIndexByID(systemType, moudleType);
        if (index < 0)
        {
            HLog.LogWarning("Cannot Find UnlockMoudleInfo's Index By ID! systemType:" + systemType
                              + " moudleType:" + moudleType);
            return;
        }
        
        if (handler != null)
        {
		    handler(UnlockMoudleEventType.eUMET_Init, systemType, moudleType, !m_Unlocked[index]);	
        }
    }

	/// <summary>
	/// Does nothing before Init finishes.
	/// </summary>
	public void UnregisterListener(UnlockMoudleHandler handler)
	{
		if(!m_Inited)
			return;

        if (handler != null)
        {
            m_eventUnlockMoudleHandler -= handler;
        }
	}

    /// <summary>
    /// Shows one notice and passes itself as the end callback, so each finished notice triggers the
    /// next until the queue is empty.
    /// </summary>
    protected void ProcessNotify()
    {
        if (m_NotifyMessageQueue.Count > 0)
        {
            UnlockMoudleInfo info = m_NotifyMessageQueue.Dequeue();
            NotifyScreen.Instance.ShowUnlockMoudleMessage(info, new OnMessageEndHandler(this.ProcessNotify));
        }
    }

    /// <summary>
    /// Builds a map from player level to what opens at that level: configured entries gated by
    /// player level, then level-1 player skills keyed by their required player level. For example,
    /// two level-10 module entries with icons and names plus one skill needing level 10 give a list
    /// of three at key 10.
    /// </summary>
    private void InitLevelupUnlockContent()
    {
        m_levelup_unlock_contents.Clear();
        for (int i = 0; i < GameConf.Instance.m_ConfUnlockMoudleTemplate.m_UnlockMoudleInfoTemplate.Length; ++i)
        {
            UnlockMoudleInfo t = GameConf.Instance.m_ConfUnlockMoudleTemplate.m_UnlockMoudleInfoTemplate[i];
            if (t.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
            {
                int level = t.m_ConditionParam;
                LevelupUnlockContent c = new LevelupUnlockContent();
                c.type = UNLOCK_TYPE.SYSTEM_MODULE;
                c.icon = t.m_NotifyIconID.ToString();
                c.name = GameConf.Instance.GetRandomTextByID(t.m_name_ID);

                // Module entries without an icon or a display name are left out of the table.
                if (t.m_NotifyIconID == 0 || c.name == null || c.name.Length <= 0)
                {
                    HLog.Log("UnlockModuleManager InitLevelupUnlockContent, ignore the unlock_module " + t.m_GameSystem);
                    continue;
                }

                if (!m_levelup_unlock_contents.ContainsKey(level))
                {
                    List<LevelupUnlockContent> new_list = new List<LevelupUnlockContent>();
                    m_levelup_unlock_contents.Add(level, new_list);
                }
                m_levelup_unlock_contents[level].Add(c);
            }
        }

        for (int i = 0; i < GameConf.Instance.m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length; ++i)
        {
            PlayerJinengTemplate t = GameConf.Instance.m_ConfPlayerSkillTemplate.m_PlayerJinengTems[i];
            // Level不为1的应该在索引表里有其他Level为1的重复项
            if (t.Level == 1)
            {
                int level = t.player_level_needed;

                if (!m_levelup_unlock_contents.ContainsKey(level))
                {
                    List<LevelupUnlockContent> new_list = new List<LevelupUnlockContent>();
                    m_levelup_unlock_contents.Add(level, new_list);
                }

                LevelupUnlockContent c = new LevelupUnlockContent();
                c.type = UNLOCK_TYPE.PLAYER_MAGIC;
                c.icon = t.strIcon;
                c.name = new TotemString(t.Name_ID).GetSystemString();
                m_levelup_unlock_contents[level].Add(c);
            }
        }
    }
    
    /// <summary>
    /// Keyed by player level. Each list keeps config order, with module entries ahead of skills.
    /// </summary>
    private Dictionary<int, List<LevelupUnlockContent>> m_levelup_unlock_contents = new Dictionary<int, List<LevelupUnlockContent>>();
    /// <summary>
    /// Returns null, not an empty list, for a level with nothing to show.
    /// </summary>
    public List<LevelupUnlockContent> GetLevelupUnlockContent(int player_level)
    {
        if (m_levelup_unlock_contents.ContainsKey(player_level))
        {
            return m_levelup_unlock_contents[player_level];
        }
        else
        {
            return null;
        }
    }
}
