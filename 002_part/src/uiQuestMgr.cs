/*
 * Keeps the local player's quest state on the client and drives quest accept, progress and
 * completion requests to the server. A lazily created singleton reads the server's quest records
 * and the quest config table and sorts each quest into state lists (doing, completable, done,
 * can-accept) and tab lists (main, branch, daily). Init must run once the network player exists:
 * it clears state, groups daily quests by unlock level, subscribes progress handlers on
 * GameActionMgr, rebuilds the lists, registers for tab-unlock events and rechecks every doing
 * quest. Event handlers scan m_listDoingQuest and write progress through CommitQuestStep. The
 * lists only change on the next FillAllQuestList, such as the one run after a completion response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PNet;

/// <summary>
/// Plain class rather than a MonoBehaviour, reached through Instance, so every caller shares the
/// same lists; the coroutine in CompletedQuestCallback therefore has to be hosted on
/// GameController.
/// </summary>
public class uiQuestMgr :  IUnlockMoudleUnit
{
    #region public 变量

    /// <summary>
    /// 已经下载到的完成任务，value为quest_info对象
    /// </summary>
    public Dictionary<int, quest_info> m_listAllPnetQuest = new Dictionary<int, quest_info>(); 

    /// <summary>
    /// 可以接取的任务
    /// </summary>
    public List<ConfQuest> m_listCanAcceptQuest = new List<ConfQuest>();

    /// <summary>
    ///完成的任务
    /// </summary>
    public List<ConfQuest> m_listCompleteQuest = new List<ConfQuest>();

    /// <summary>
    /// 正在进行的任务，未接取，但满足任务条件可接取的任务不算在内
    /// </summary>
    public List<ConfQuest> m_listDoingQuest = new List<ConfQuest>();

    /// <summary>
    /// 已经完成的任务
    /// </summary>
    public List<ConfQuest> m_listDoneQuest = new List<ConfQuest>();

    /// <summary>
    /// 还不能接取的任务
    /// </summary>
    public List<ConfQuest> m_listCannotAcceptQuest = new List<ConfQuest>();

    /// <summary>
    /// 已经接取的主线任务
    /// </summary>
    public List<ConfQuest> m_listCurMainQuest = new List<ConfQuest>();

    /// <summary>
    /// 已经接取的每日任务
    /// </summary>
    public List<ConfQuest> m_listCurDailyQuest = new List<ConfQuest>();

    /// <summary>
    /// 已经结束的每日任务
    /// </summary>
    public List<ConfQuest> m_listCurDailyEndQuest = new List<ConfQuest>();

    /// <summary>
    /// 已经接取的支线任务
    /// </summary>
    public List<ConfQuest> m_listCurBranchQuest = new List<ConfQuest>();

    /// <summary>
    /// 包含了当前所有的父任务（DoingQuest中的前置任务）
    /// </summary>
    public List<int> m_listAllHadDoneQuest = new List<int>();

    /// <summary>
    /// Quest ids already sent to the server with AcceptQuest, checked before sending again so
    /// repeated FillAllQuestList passes do not re-request the same id; in this class ids are added
    /// by CheckDataIntegrity and AcceptQuest and only Init clears the set.
    /// </summary>
    public HashSet<int> m_listAcceptingQuest = new HashSet<int>();

    /// <summary>
    /// 主线、支线、每日任务是否解锁
    /// </summary>
    public bool[] m_isTagUnlock = new bool[] { true, true, true };

    /// <summary>
    /// Counts completion requests sent by CommitQuestForReward; this class only ever increments it
    /// and never resets it, not even in Init.
    /// </summary>
    public int commitCount;

    /// <summary>
    /// OnGetFriends casts its boxed int parameter to this enum: ACTIVE reads the confirmed friend
    /// list, PASSIVE the temporary list, and any other value leaves the friend count at 0.
    /// </summary>
    public enum ACTION_ADD_FRIEND
    {
        UNKNOWN = 0,
        ACTIVE = 1,
        PASSIVE = 2
    }

    /// <summary>
    /// Null until Init assigns it, and most methods call through it, so using the manager before
    /// Init throws a NullReferenceException.
    /// </summary>
    public PNet.IPNetPlayer m_pnetPlayer;
   
#endregion

    /// <summary>
    /// Paired by index with curQusetTypeOnSoldier: entry i holds a soldier config id and entry i of
    /// the other list holds the kind of unfinished goal on it; FillAllQuestList clears and refills
    /// both together.
    /// </summary>
    private List<int> curQuestSoldierID = new List<int>();

    /// <summary>
    /// Kept the same length as curQuestSoldierID, since each add in FillAllQuestList appends to
    /// both lists together.
    /// </summary>
    private List<eCompleteType> curQusetTypeOnSoldier = new List<eCompleteType>();

    /// <summary>
    /// The setter swaps in a whole new list; replacing only one of the pair breaks the index
    /// pairing with ListCurQuesetTypeOnSoldier.
    /// </summary>
    public List<int> ListCurQuestSoldierID
    {
        get { return curQuestSoldierID; }
        set { curQuestSoldierID = value; }
    }

    public List<eCompleteType> ListCurQuesetTypeOnSoldier
    {
        get { return curQusetTypeOnSoldier; }
        set { curQusetTypeOnSoldier = value; }
    }

    #region private

    /// <summary>
    /// Set from outside through Questscreen; ShowNotify and refrashQuestScreen check it for null,
    /// but HideItem does not.
    /// </summary>
    private QuestScreen m_questScreen;
    /// <summary>
    /// Created on first access to Instance and never cleared here, so Init on the same object is
    /// how state gets reset.
    /// </summary>
    private static uiQuestMgr m_instance = null;

    /// <summary>
    /// Maps an unlock level to the daily quests whose unlock condition is that library level;
    /// rebuilt from scratch by GetAllDailyQuest.
    /// </summary>
    private Dictionary<int, List<ConfQuest>> m_LeveledDailyQuest = null;
    /// <summary>
    /// Distinct unlock levels of the grouped daily quests, sorted ascending so AcceptQuest can stop
    /// at the first level above the player's.
    /// </summary>
    private List<int> m_DailyQuestLevels = null;
    /// <summary>
    /// Every daily quest in the config, whatever its unlock condition; GetAllDailyQuest appends to
    /// it, so Init clears it first to avoid doubling.
    /// </summary>
    private List<ConfQuest> m_listDailyQuestAll = new List<ConfQuest>();

    /// <summary>
    /// Guard for RegisterUnlockEvenListener; Init sets it back to false before registering, so each
    /// Init registers the three listeners again.
    /// </summary>
    private bool m_isUnlockRegistered;
    /// <summary>
    /// Set true when CommitQuestForReward sends a completion and false when CompletedQuest handles
    /// the response.
    /// </summary>
    public bool LOCKSUBMIT { get; set; }
    public bool HasNew { get; set; }

	#endregion

    /// <summary>
    /// Lazy creation with no lock: the first access builds the instance, and every later access
    /// returns that same object.
    /// </summary>
    public static uiQuestMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new uiQuestMgr();
            }
            return m_instance;
        }
    }

	#region 初始化
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Reset the guard so RegisterUnlockEvenListener below registers again on this Init.
        m_isUnlockRegistered = false;
        if (m_listAllPnetQuest != null)
        {
            m_listAllPnetQuest.Clear();
        }
        m_listCanAcceptQuest.Clear();
        m_listCompleteQuest.Clear();
        m_listDoingQuest.Clear();
        m_listDoneQuest.Clear();
        m_listCannotAcceptQuest.Clear();
        m_listCurMainQuest.Clear();
        m_listCurDailyQuest.Clear();
        m_listCurDailyEndQuest.Clear();
        m_listCurBranchQuest.Clear();
        if (m_listAllHadDoneQuest != null)
        {
            m_listAllHadDoneQuest.Clear();
        }
        m_listAcceptingQuest.Clear();
        if (m_listDailyQuestAll != null)
        {
            m_listDailyQuestAll.Clear();
        }


        // Cached here because the handlers, AcceptQuest and CheckDataIntegrity all call through
        // this player.
        m_pnetPlayer = pNet.Instance.GetLocalPlayer();

        // Must come before FillAllQuestList, whose final AcceptQuest call reads m_DailyQuestLevels
        // and m_LeveledDailyQuest; if run after, the daily grouping would be empty and no daily
        // quests would be issued.
        GetAllDailyQuest();
        // RegisterQuestEvent only adds handlers with +=; nothing in this class removes them, so
        // each later Init adds one more subscription per event.
        RegisterQuestEvent();
        // Passing true also rebuilds m_listAllHadDoneQuest. m_isTagUnlock is read here as it
        // stands, and the unlock listeners are registered only after this call.
        FillAllQuestList(true);
        RegisterUnlockEvenListener();

        // Runs last because it needs m_listDoingQuest and m_listAllPnetQuest already filled by
        // FillAllQuestList.
        StartGameCheckQuestState();
    }

    /// <summary>
    /// Recomputes state-based goals, such as player level or friend count, for each doing quest at
    /// startup, so progress reached offline gets sent. CommitQuestStep never edits
    /// m_listDoingQuest, so looping over it here is allowed.
    /// </summary>
    private void StartGameCheckQuestState()
    {
        foreach (ConfQuest quest in m_listDoingQuest)
        {
            CheckIsQuestComplete(quest.m_iQuestID);
        }
    }

    public QuestScreen Questscreen
    {
        get { return m_questScreen; }
        set { m_questScreen = value; }
    }

    /// <summary>
    /// Every handler here returns false and reads its boxed parameter with a direct cast, so an
    /// event raised with a parameter of another type throws InvalidCastException inside the
    /// handler.
    /// </summary>
    private void RegisterQuestEvent()
    {
        GameActionMgr.Instance.OnPopGoldHandler += OnPopGold;
        GameActionMgr.Instance.OnPopPowerHandler += OnPopPower;
        GameActionMgr.Instance.OnPopDiamondHandler += OnPopDiamond;
        GameActionMgr.Instance.OnPVPWinTimesHandler += OnPvpWinTimes;
        GameActionMgr.Instance.OnPVEWinTimesHandler += OnPveWinTimes;
        GameActionMgr.Instance.OnPlayerLevelHandler += OnPlayerLevel;
        GameActionMgr.Instance.OnSolderLevelHandler += OnSoldierLevel;
        GameActionMgr.Instance.OnCommitItemsHandle += OnCommitItems;
        GameActionMgr.Instance.OnGetItemsHandler += OnGetItems;
        GameActionMgr.Instance.OnGetFriendsHandler += OnGetFriends;
        GameActionMgr.Instance.OnHireFriendTrainerHandler += OnHireFriendTrainer;
        GameActionMgr.Instance.OnPowerSpringLevelHandler += OnPowerSpringLevel;
        GameActionMgr.Instance.OnVIPLevelHandler += OnVIPLevel;
        GameActionMgr.Instance.OnSoldierSkill1LevelHandler += OnSoldierSkill1Level;
        GameActionMgr.Instance.OnSoldierSkill2LevelHandler += OnSoldierSkill2Level;
        GameActionMgr.Instance.OnOffLineWinHandler += OnOffLineWin;
        GameActionMgr.Instance.OnPveRakeHandler += OnPveRake;
        GameActionMgr.Instance.OnJingyingWinHandler += OnJingYingWin;
        GameActionMgr.Instance.OnEquipEnhanceHandler += OnEquipEnhance;
        GameActionMgr.Instance.OnGetEquipHandler += OnGetEquips;
        GameActionMgr.Instance.OnBuyGoodsHandler +=OnBuyGoods;
        GameActionMgr.Instance.OnSummonTimesHandler += OnSummonTimes;
        GameActionMgr.Instance.OnQualifyingTimesHandler += OnQualifyingTimes;
        GameActionMgr.Instance.OnPve3StarsHandler += OnPve3Stars;
        GameActionMgr.Instance.OnGetRankSoldierHandler += OnGetRankSoldier;
        GameActionMgr.Instance.OnGetRankEquipmentHandler += OnGetRankEquipment;

        GameActionMgr.Instance.OnPlayEliteInstanceHandler += OnPlayEliteInstance;
        GameActionMgr.Instance.OnPlayBountyInstanceHandler += OnPlayBountyInstance;
        GameActionMgr.Instance.OnPlayHeroInstanceHandler += OnPlayHeroInstance;
        GameActionMgr.Instance.OnPlayWorldBossHandler += OnPlayWorldBoss;
       
        GameActionMgr.Instance.OnOpenTheChestHandler += OnOpenTheChest;
    }

    /// <summary>
    /// Registers one callback for the main, branch and daily quest modules. It returns true only
    /// when it registered, and false when the guard shows the listeners are already in place.
    /// </summary>
    public bool RegisterUnlockEvenListener()
    {
        if (!m_isUnlockRegistered)
        {
            UnlockMoudleManager.Instance.RegisterListener(eGameSystemType.eGST_Quest, eGameMoudleType.eGMT_Quest_Main, OnUnlockMoudleEvent);
            UnlockMoudleManager.Instance.RegisterListener(eGameSystemType.eGST_Quest, eGameMoudleType.eGMT_Quest_branch, OnUnlockMoudleEvent);
            UnlockMoudleManager.Instance.RegisterListener(eGameSystemType.eGST_Quest, eGameMoudleType.eGMT_Quest_Daily, OnUnlockMoudleEvent);
            m_isUnlockRegistered = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// One UnregisterListener call with the callback removes it; returns false when nothing was
    /// registered.
    /// </summary>
    public bool UnregisterUnlockEvenListener()
    {
        if (m_isUnlockRegistered)
        {
            UnlockMoudleManager.Instance.UnregisterListener(OnUnlockMoudleEvent);
            m_isUnlockRegistered = false;
            return true;
        }

        return false;
    }
    /// <summary>
    /// 任务开启响应
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="systemType"></param>
    /// <param name="moudleType"></param>
	/// <param name="islcok"></param>
    public void OnUnlockMoudleEvent(UnlockMoudleEventType eventType, eGameSystemType systemType, eGameMoudleType moudleType, bool islcok)
    {
        // islcok true means locked, so the stored flag is its inverse; eventType is ignored. The
        // new flag only takes effect on the next FillAllQuestList, since lists already built are
        // not touched here.
        if (systemType == eGameSystemType.eGST_Quest)
        {
            if (moudleType == eGameMoudleType.eGMT_Quest_Main)
            {
                m_isTagUnlock[0] = !islcok;
            }
            else if (moudleType == eGameMoudleType.eGMT_Quest_branch)
            {
                m_isTagUnlock[1] = !islcok;
            }
            else if (moudleType == eGameMoudleType.eGMT_Quest_Daily)
            {
                m_isTagUnlock[2] = !islcok;
            }
        }
    }

    // 获取所有配置好的每日任务  
    void GetAllDailyQuest()
    {
        // Fresh containers on every call. Example: daily quests A and B with library unlock 10 and
        // C with 20 give levels [10, 20] and map {10: [A, B], 20: [C]}.
        m_DailyQuestLevels = new List<int>();
        m_LeveledDailyQuest = new Dictionary<int, List<ConfQuest>>();
        for (int i = 0; i < GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate.Length; ++i)
        {
            ConfQuest quest = GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate[i];
            // Only daily quests are collected; those with a non-library unlock condition go into
            // m_listDailyQuestAll but not into the level groups.
            if (quest.m_eQuestType == (int)eTagType.eTT_DAILY)
            {
                m_listDailyQuestAll.Add(quest);

                // 按照等级分组
                if (quest.m_eUnLockCondition == (int)eUnlockCondition.eUCT_Library)
                {
                    List<ConfQuest> questList = null;
                    // The level list doubles as the set of map keys, so the first quest of a level
                    // creates the bucket and later ones append through TryGetValue.
                    if (!m_DailyQuestLevels.Contains(quest.m_iUnlockConditionValue))
                    {
                        questList = new List<ConfQuest>();
                        questList.Add(quest);
                        m_LeveledDailyQuest.Add(quest.m_iUnlockConditionValue, questList);

                        m_DailyQuestLevels.Add(quest.m_iUnlockConditionValue);
                    }
                    else
                    {
                        if (m_LeveledDailyQuest.TryGetValue(quest.m_iUnlockConditionValue, out questList))
                        {
                            questList.Add(quest);
                        }
                    }
                }

            }

        }

        // Sorted ascending so the scan in AcceptQuest can keep the last level that is not above
        // the player's and stop early.
        m_DailyQuestLevels.Sort();
    }

    /// <summary>
    /// 检查是否有等级任务未接取
    /// </summary>
    public void CheckDataIntegrity()
    {
        
        // Requests every root quest (no prerequisite) unlocked by a library level at or below the
        // player's, except daily quests, that has no server record and is not in the had-done set.
        // Unlike AcceptQuest it uses <= on the level, so quests unlocked at earlier levels are
        // also covered.
        for (int i = 0; i < GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate.Length; ++i)
        {
            ConfQuest quest = GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate[i];
            if (quest.m_iPreQuestID == 0 && quest.m_eUnLockCondition == (int)eUnlockCondition.eUCT_Library
                && quest.m_iUnlockConditionValue <= m_pnetPlayer.GetPlayerLevel() && quest.m_eQuestType != (int)eTagType.eTT_DAILY)
            {
                quest_info pnetQuest = null;
                //获取当前等级的所有任务

                if (!m_listAllPnetQuest.TryGetValue(quest.m_iQuestID, out pnetQuest) && !m_listAllHadDoneQuest.Contains(quest.m_iQuestID))
                {
                    //记录接取的任务，收到接取成功之后删除hashset中的任务 从hashset中删除。
                    m_listAcceptingQuest.Add(quest.m_iQuestID);
                    // Sent even if the id is already in m_listAcceptingQuest; adding to the
                    // HashSet again just leaves one entry.
                    m_pnetPlayer.AcceptQuest(quest.m_iQuestID);
                }
            }
        }
    }
    /// <summary>
    /// Clears the server map and all derived lists but keeps m_listAllHadDoneQuest,
    /// m_listAcceptingQuest and the daily grouping, which live across rebuilds.
    /// </summary>
    void releaseAllList()
    {
        m_listAllPnetQuest.Clear();
        m_listCanAcceptQuest.Clear();
        m_listCannotAcceptQuest.Clear();
        m_listCompleteQuest.Clear();
        m_listDoingQuest.Clear();
        m_listDoneQuest.Clear();
        m_listCurMainQuest.Clear();
        m_listCurDailyQuest.Clear();
        m_listCurDailyEndQuest.Clear();
        m_listCurBranchQuest.Clear();
    }

    /// <summary>
    /// Returns whether the closing AcceptQuest call sent any request. isFillAllDoneList controls
    /// whether prerequisite chains and story roots are added to m_listAllHadDoneQuest before
    /// can-accept candidates are chosen.
    /// </summary>
    public bool FillAllQuestList(bool isFillAllDoneList)
    {
        // Rebuilds every derived list from the server's current quest records.
        // m_listAllHadDoneQuest and m_listAcceptingQuest are not cleared here, so they keep
        // entries from earlier passes.
        releaseAllList();
        // Read straight from pNet rather than from m_pnetPlayer; the returned records are the only
        // source for the map and every list rebuilt below.
        List<quest_info> questList = PNet.pNet.Instance.GetLocalPlayer().GetCurrentQuestInfo();
        HLog.Log("547---------------questCount = " + questList.Count);
        // Rebuilt from nothing on each pass, so soldiers whose goals are met or whose quests have
        // left Doing drop out.
        ListCurQuestSoldierID.Clear();
        ListCurQuesetTypeOnSoldier.Clear();
        for (int i = 0; i < questList.Count; ++i)
        {
            ConfQuest confQuest = GameConf.Instance.GetQuestByID(questList[i].quest_id);
            // m_listAllPnetQuest holds every server record whatever its state, keyed by quest_id.
            // It was cleared just before, so Dictionary.Add only throws if the server list repeats
            // an id.
            m_listAllPnetQuest.Add(questList[i].quest_id, questList[i]);
            // Records with no config entry stay in the map for CommitQuestStep but go into no
            // list.
            if(confQuest!=null)
            {
                if (questList[i].quest_state == (int)eQuestState.eQST_Doing)
                {
                    // Goal slots are positional: server type and value at index j describe the
                    // config goal at index j. Example: config goal soldier level 30 on soldier 5
                    // with server value 20 adds 5 and eSoldierLevel to the paired lists.
                    for (int j = 0; j < confQuest.m_listCompleteQuest.Count; j++)
                    {
                        if (confQuest.m_listCompleteQuest[j].m_eCompleteType == (int)e_TAC.SOLDIER_LEVEL)
                        {
                            if (questList[i].quest_complete_type[j] == (int)e_TAC.SOLDIER_LEVEL && questList[i].quest_complete_value[j] < confQuest.m_listCompleteQuest[j].m_iCompleteValue)
                            {
                                ListCurQuestSoldierID.Add(confQuest.m_listCompleteQuest[j].m_iCompleteID);
                                ListCurQuesetTypeOnSoldier.Add(eCompleteType.eSoldierLevel);
                            }

                        }
                        else if (confQuest.m_listCompleteQuest[j].m_eCompleteType == (int)e_TAC.SOLDIER_SKILL_LEVLE_1)
                        {
                            if (questList[i].quest_complete_type[j] == (int)e_TAC.SOLDIER_SKILL_LEVLE_1 && questList[i].quest_complete_value[j] < confQuest.m_listCompleteQuest[j].m_iCompleteValue)
                            {
                                int currentSoldierID = confQuest.m_listCompleteQuest[j].m_iCompleteID;
                                // Skill goals add a soldier only if it is not listed yet, so its
                                // first listed goal type is the one kept; level goals are appended
                                // without this check.
                                if (!ListCurQuestSoldierID.Contains(currentSoldierID))
                                {
                                    ListCurQuestSoldierID.Add(confQuest.m_listCompleteQuest[j].m_iCompleteID);
                                    ListCurQuesetTypeOnSoldier.Add(eCompleteType.eSoldierSkillLevel_1);
                                }
                            }
                        }
                        else if (confQuest.m_listCompleteQuest[j].m_eCompleteType == (int)e_TAC.SOLDIER_SKILL_LEVLE_2)
                        {
                            if (questList[i].quest_complete_type[j] == (int)e_TAC.SOLDIER_SKILL_LEVLE_2 && questList[i].quest_complete_value[j] < confQuest.m_listCompleteQuest[j].m_iCompleteValue)
                            {
                                int currentSoldierID = confQuest.m_listCompleteQuest[j].m_iCompleteID;
                                if (!ListCurQuestSoldierID.Contains(currentSoldierID))
                                {
                                    ListCurQuestSoldierID.Add(confQuest.m_listCompleteQuest[j].m_iCompleteID);
                                    ListCurQuesetTypeOnSoldier.Add(eCompleteType.eSoldierSkillLevel_2);
                                }
                            }
                        }
                    }
                }
                // The else-if chain puts a quest in at most one tab list: undone main, undone
                // daily, done daily or undone branch. Done main and branch quests go to none of
                // them.
                if (confQuest.m_eQuestType == (int)eTagType.eTT_MAIN && questList[i].quest_state != (int)eQuestState.eQST_Done)
                {
                    // Instance is this same object; the check stops one quest id from entering the
                    // list twice within a pass.
                    if (!Instance.IsContainMain(confQuest.m_iQuestID))
                    {
                        m_listCurMainQuest.Add(confQuest);
                    }
                }
                else if (confQuest.m_eQuestType == (int)eTagType.eTT_DAILY && questList[i].quest_state != (int)eQuestState.eQST_Done)
                {
                    if (!Instance.IsContainDaily(confQuest.m_iQuestID))
                    {
                        m_listCurDailyQuest.Add(confQuest);
                    }
                }
                else if (confQuest.m_eQuestType == (int)eTagType.eTT_DAILY && questList[i].quest_state == (int)eQuestState.eQST_Done)
                {
                    m_listCurDailyEndQuest.Add(confQuest);
                }
                else if (confQuest.m_eQuestType == (int)eTagType.eTT_BRANCH && questList[i].quest_state != (int)eQuestState.eQST_Done)
                {
                    if (!Instance.IsContainBranch(confQuest.m_iQuestID))
                    {
                        m_listCurBranchQuest.Add(confQuest);
                    }
                }
                
                // States other than Doing, Finished and Done put the quest in no state list.
                switch (questList[i].quest_state)
                {
                    //已接取
                    case (int)eQuestState.eQST_Doing:
                        {
                            // m_isTagUnlock is indexed by the quest's m_eQuestType, matching slots
                            // 0/1/2 set by OnUnlockMoudleEvent for main/branch/daily; a type
                            // outside 0..2 throws. A submittable quest on a locked tab stays in
                            // the doing list.
                            if (IsCanSubmit(confQuest, questList[i]) && m_isTagUnlock[confQuest.m_eQuestType])
                            {
                                m_listCompleteQuest.Add(confQuest);
                            }
                            else
                            {
                                m_listDoingQuest.Add(confQuest);
                            }
                        }
                        break;

                    //完成
                    case (int)eQuestState.eQST_Finished:
                        {
                            // Finished quests on a locked tab go into no state list at all, so
                            // they are hidden until a later rebuild after unlock.
                            if (m_isTagUnlock[confQuest.m_eQuestType])
                            {
                                m_listCompleteQuest.Add(confQuest);
                            }
                        }
                        break;

                    // 结束
                    case (int)eQuestState.eQST_Done:
                        m_listDoneQuest.Add(confQuest);
                        break;

                }

            }
          
        }

        // Runs before the candidate step below because the check there reads
        // m_listAllHadDoneQuest.
        if (isFillAllDoneList)
        {
            fillAllDoneQuest();
        }

        if (m_listDoneQuest.Count > 0)
        {
            for (int i = 0; i < m_listDoneQuest.Count; ++i)
            {
                //拿配置表
                ConfQuest quest = GameConf.Instance.GetQuestFromIndex((int)eTagType.eTT_MAIN, m_listDoneQuest[i].m_iQuestID);
                // Each done quest id is passed with the main tag to GetQuestFromIndex; a returned
                // quest not in the had-done set and not waiting for acceptance becomes a candidate
                // for AcceptQuest.
                if (quest != null && !m_listAllHadDoneQuest.Contains(quest.m_iQuestID))
                {
                    HLog.Log("-----------add quest = " + quest.m_iQuestID + " --- = " + m_listDoneQuest[i].m_iQuestID);
                    if (!m_listAcceptingQuest.Contains(quest.m_iQuestID))
                    {
                        //添加后 可以接取哦。说明前置任务完成了
                        m_listCanAcceptQuest.Add(quest);
                    }
                }
            }
        }

        HLog.Log("547----------------canAccept = " + m_listCanAcceptQuest.Count + " allcount = " + GameConf.Instance.GetQuestCount());
        // Once any daily quest is in progress the flag is set true, which stops the daily issuing
        // branch in AcceptQuest; this method never sets it back to false.
        if (m_listCurDailyQuest.Count > 0)
        {
            uiAttachment.Instance.has_got_daily_quest = true;
        }
        // Candidates are only requested here; m_listCanAcceptQuest itself is rebuilt on the next
        // pass, so skipped ones are not kept for later.
        return AcceptQuest();
    }

    /// <summary>
    /// 填充所有完成的任务列表
    /// </summary>
    public void fillAllDoneQuest()
    {
        // Adds only and never removes. Sources are done quests, prerequisites of doing and
        // completable quests, and finished-story root quests. Example: doing quest 103 with
        // prerequisite 102, whose own prerequisite is 101, adds 102 and then 101.
        foreach (ConfQuest quest in m_listDoneQuest)
        {
            addQuestIDToAllDone(quest);
        }

        // The doing quest itself is not marked, only its prerequisite chain, since holding it
        // proves the earlier steps were done.
        foreach (ConfQuest quest in m_listDoingQuest)
        {
            if (quest != null)
            {
                if (quest.m_iPreQuestID != 0)
                {
                    ConfQuest preQuest = GameConf.Instance.GetQuestByID(quest.m_iPreQuestID);
                    addQuestIDToAllDone(preQuest);
                }
            }
        }

        foreach (ConfQuest quest in m_listCompleteQuest)
        {
            if (quest != null)
            {
                if (quest.m_iPreQuestID != 0)
                {
                    ConfQuest preQuest = GameConf.Instance.GetQuestByID(quest.m_iPreQuestID);
                    addQuestIDToAllDone(preQuest);
                }
            }
        }

        // A root quest unlocked by a finished story counts as done unless it is currently doing or
        // completable; this keeps CheckDataIntegrity and the candidate step from offering it
        // again.
        foreach (ConfQuest quest in GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate)
        {
            if (quest.m_iPreQuestID == 0 && quest.m_eUnLockCondition == (int)eUnlockCondition.eUCT_Stroy && StoryController.Instance.IsFinishedStory(quest.m_iUnlockConditionValue)
                 && !m_listDoingQuest.Contains(quest) && !m_listCompleteQuest.Contains(quest))
            {
                addQuestIDToAllDone(quest);
            }

        }

    }

    /// <summary>
    /// 递归添加所有已完成的任务（包括父任务）
    /// </summary>
    /// <param name="quest"></param>
    private void addQuestIDToAllDone(ConfQuest quest)
    {
        // Recursion stops at a quest with no prerequisite, a missing config, or an id already
        // present. That last check also ends a prerequisite cycle. Lookup is a linear List scan.
        if (quest != null && !m_listAllHadDoneQuest.Contains(quest.m_iQuestID))
        {
            HLog.Log("--------hadDone = " + quest.m_iQuestID);
            m_listAllHadDoneQuest.Add(quest.m_iQuestID);
            if (quest.m_iPreQuestID != 0)
            {
                ConfQuest preQuest = GameConf.Instance.GetQuestByID(quest.m_iPreQuestID);
                if (preQuest != null)
                {
                    addQuestIDToAllDone(preQuest);
                }
            }
        }
    }


    /// <summary>
    /// Linear scan by quest id, used while filling to keep one entry per id in the current main
    /// list.
    /// </summary>
    public bool IsContainMain(int questID)
    {
        foreach (ConfQuest quest in m_listCurMainQuest)
        {
            if (quest.m_iQuestID == questID)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsContainDaily(int questID)
    {
        foreach (ConfQuest quest in m_listCurDailyQuest)
        {
            if (quest.m_iQuestID == questID)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsContainBranch(int questID)
    {
        foreach (ConfQuest quest in m_listCurBranchQuest)
        {
            if (quest.m_iQuestID == questID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 玩家升级时，刷新可接取任务列表
    /// </summary>
    public void levelUpRefrashCanAccept()
    {
        // Appends root library-unlocked quests whose unlock level equals the player's level
        // exactly; nothing is sent, so AcceptQuest must run afterwards. Repeated calls append
        // duplicates, which AcceptQuest skips through the pending set once the first is sent.
        for (int i = 0; i < GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate.Length; ++i)
        {
            ConfQuest quest = GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate[i];
            HLog.LogWarning("-------------------------- quest = " + quest.m_iQuestID + " pre id -= " + quest.m_iPreQuestID + " unlockCondition = " + quest.m_eUnLockCondition + " value = " + quest.m_iUnlockConditionValue + "    cur level===" + m_pnetPlayer.GetPlayerLevel());
            if (quest.m_iPreQuestID == 0 && quest.m_eUnLockCondition == (int)eUnlockCondition.eUCT_Library
                && quest.m_iUnlockConditionValue == m_pnetPlayer.GetPlayerLevel())
            {
                HLog.LogWarning("------------ add" + quest.m_iQuestID);
                m_listCanAcceptQuest.Add(quest);
            }
        }
    }

    /// <summary>
    /// 剧情结束后，刷新可接取任务列表
    /// </summary>
    /// <param name="curStoryID"></param>
    public void storyEndRefrashCanAccept(int curStoryID)
    {
        // Appends root quests whose unlock story id equals curStoryID; like the level variant it
        // only queues candidates for AcceptQuest and does not deduplicate.
        for (int i = 0; i < GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate.Length; ++i)
        {
            ConfQuest quest = GameConf.Instance.m_confQuestTemplate.m_ConfQuestTemplate[i];
            if (quest.m_iPreQuestID == 0 && quest.m_eUnLockCondition == (int)eUnlockCondition.eUCT_Stroy
                && quest.m_iUnlockConditionValue == curStoryID)
            {
                m_listCanAcceptQuest.Add(quest);
            }
        }
    }

    /// <summary>
    /// 接取任务
    /// </summary>
    public bool AcceptQuest()
    {
        // Two phases: send accepts for eligible non-daily candidates, then, when fewer daily
        // quests are held than the daily cap, issue daily quests from the highest unlocked level
        // bracket. The return value is true if either phase sent a request.
        bool bValue = false;
        if (m_listCanAcceptQuest.Count > 0)
        {
            for (int i = 0; i < m_listCanAcceptQuest.Count; ++i)
            {
                if (m_listCanAcceptQuest[i] != null)
                {
                    HLog.Log("----curCanAccepte = " + m_listCanAcceptQuest[i].m_iQuestID);
                    // Skip when the player is below a library unlock level.
                    if (m_pnetPlayer.GetPlayerLevel() < m_listCanAcceptQuest[i].m_iUnlockConditionValue && m_listCanAcceptQuest[i].m_eUnLockCondition == (int)eUnlockCondition.eUCT_Library)
                        continue;
                    // Root library quests are also skipped once the player is above their unlock
                    // level. Example: unlock 10 with player level 12 is skipped here and left to
                    // CheckDataIntegrity, which accepts at or below the player level.
                    if (m_listCanAcceptQuest[i].m_iPreQuestID == 0 && m_pnetPlayer.GetPlayerLevel() > m_listCanAcceptQuest[i].m_iUnlockConditionValue && m_listCanAcceptQuest[i].m_eUnLockCondition == (int)eUnlockCondition.eUCT_Library)
                        continue;

                    // Story-unlocked quests wait until StoryController reports that story
                    // finished.
                    if (m_listCanAcceptQuest[i].m_eUnLockCondition == (int)eUnlockCondition.eUCT_Stroy && !StoryController.Instance.IsFinishedStory(m_listCanAcceptQuest[i].m_iUnlockConditionValue))
                        continue;

                    //每日任务等层重置的时候接取
                    if (m_listCanAcceptQuest[i].m_eQuestType == (int)eTagType.eTT_DAILY)
                        continue;

                    //因为QuestID是静态表的ID，只能根据QuestID来判断
                    if (m_listAcceptingQuest.Contains(m_listCanAcceptQuest[i].m_iQuestID))
                    {
                        //这里不能报错，因为可能会重复
                        continue;
                    }

                    HLog.Log("uiQuestMgr AcceptQuest, addccpet id = " + m_listCanAcceptQuest[i].m_iQuestID);
                    // The loading overlay is shown only while the quest screen is active;
                    // CompletedQuest is where it is hidden again.
                    if (LoadingNotify.Instance != null && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.QUEST_SCREEN)
                        LoadingNotify.Instance.Show(true);
                    
                    //记录接取的任务，收到接取成功之后删除hashset中的任务 从hashset中删除。
                    m_listAcceptingQuest.Add(m_listCanAcceptQuest[i].m_iQuestID);
                    // The id was added to m_listAcceptingQuest just before this send, so a rebuild
                    // during the request cannot send it twice.
                    m_pnetPlayer.AcceptQuest(m_listCanAcceptQuest[i].m_iQuestID);
                    bValue = true;
                }
            }
        }

        // 没有完成且未接取的每日任务数量
        int notGotDailyCount = 0;
        // Daily quests requested but not yet in the server list count toward the cap, so a pass
        // during a pending request does not issue extra ones.
        foreach(int acceptingQuest in m_listAcceptingQuest)
        {
            ConfQuest currentQuestTemplate = GameConf.Instance.GetQuestByID(acceptingQuest);
            if(currentQuestTemplate != null && currentQuestTemplate.m_eQuestType == (int)eTagType.eTT_DAILY)
            {
                ++notGotDailyCount;
            }
        }

        // 筛选允许发布的每日任务
        if (m_listCurDailyEndQuest.Count + m_listCurDailyQuest.Count + notGotDailyCount < GlobalDef.DAILYQUEST_PER_DAY)
        {

            // Ids of daily quests held today, ended or current, are excluded from new issues.
            List<int> hasList = new List<int>();
            foreach (ConfQuest curDailyEndQuest in m_listCurDailyEndQuest)
            {
                HLog.Log("-----------add" + curDailyEndQuest.m_iQuestID);
                hasList.Add(curDailyEndQuest.m_iQuestID);

            }
            foreach (ConfQuest curDailyQuest in m_listCurDailyQuest)
            {

                HLog.Log("-----------add" + curDailyQuest.m_iQuestID);
                hasList.Add(curDailyQuest.m_iQuestID);

            }
            HLog.Log("-------------" + (m_listCurDailyEndQuest.Count + m_listCurDailyQuest.Count + notGotDailyCount));
            // Open daily slots. Example: were the cap 5 with 1 ended, 2 current and 1 pending,
            // questCount would be 1.
            int questCount = GlobalDef.DAILYQUEST_PER_DAY - (m_listCurDailyEndQuest.Count + m_listCurDailyQuest.Count + notGotDailyCount);
            // 每日任务重置之后触发发布
            if(questCount > 0 && !uiAttachment.Instance.has_got_daily_quest)
            {
                // Level comes from GameController's player, not from m_pnetPlayer as in the rest
                // of the class.
                int playerLevel = GameController.Instance.GetLocalPlayer().Level;
                if (m_DailyQuestLevels != null && m_DailyQuestLevels.Count > 0)
                {
                    int acceptLevel = 0;
                    // Keeps the highest unlock level not above the player's. Example: levels [10,
                    // 20, 30] with player level 25 picks 20, and only that bracket's quests are
                    // offered.
                    foreach (int level in m_DailyQuestLevels)
                    {
                        if (level <= playerLevel)
                        {
                            acceptLevel = level;
                        }
                        else
                            break;
                    }
                    // acceptLevel stays 0 when every bracket is above the player, and then no
                    // daily quest is issued.
                    if (acceptLevel > 0)
                    {
                        List<ConfQuest> dailyQuest = null;
                        if (m_LeveledDailyQuest.TryGetValue(acceptLevel, out dailyQuest) && dailyQuest != null && dailyQuest.Count > 0)
                        {
                            // FindAll returns an empty list, not null, when all bracket quests are
                            // already held, which makes acceptCount 0.
                            List<ConfQuest> dailyGet = dailyQuest.FindAll(x => !hasList.Contains(x.m_iQuestID));
                            if (dailyGet != null)
                            {
                                // Takes the first free quests in config order. Example: 4 free
                                // quests and questCount 2 send the first two.
                                int acceptCount = System.Math.Min(dailyGet.Count, questCount);
                                if (acceptCount > 0)
                                {
                                    for (int i = 0; i < acceptCount; ++i)
                                    {
                                        ConfQuest item = dailyGet[i];
                                        // A quest already waiting for acceptance is logged and
                                        // skipped, and that slot is not filled by a later quest in
                                        // this pass.
                                        if (!m_listAcceptingQuest.Contains(item.m_iQuestID))
                                        {
                                            HLog.Log("[Quincy] quest accept " + item.m_iQuestID);
                                            if (LoadingNotify.Instance != null && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.QUEST_SCREEN)
                                                LoadingNotify.Instance.Show(true);
                                            bValue = true;
                                            // Here the request is sent before the id is recorded,
                                            // unlike the first phase; both happen before control
                                            // returns.
                                            m_pnetPlayer.AcceptQuest(item.m_iQuestID);
                                            m_listAcceptingQuest.Add(item.m_iQuestID);
                                            // Setting the flag blocks this branch on later passes
                                            // until something else clears it.
                                            uiAttachment.Instance.has_got_daily_quest = true;

                                        }
                                        else
                                        {
                                            HLog.LogError("[Quincy] quest has been accepted " + item.m_iQuestID);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return bValue;
        }

    /// <summary>
    /// 提交任务获取奖励
    /// </summary>
    /// <param name="questID"></param>
    public void CommitQuestForReward(int questID)
    {
        // Index of the quest in the completable list, or -1; that value alone would block the send
        // at the end of the method.
        int targetIndex = HasQuestInList(m_listCompleteQuest, questID);
        int soldierId = 0;
        // Cost entries are built from the config goals rather than from server progress, so the
        // server receives the configured amounts.
        ConfQuest curQuest = GameConf.Instance.GetQuestByID(questID);
        List<quest_cost> costList = new List<quest_cost>();
        for (int i = 0; i < curQuest.m_listCompleteQuest.Count; ++i)
        {
            // Diamond, gold, oil, item and soldier goals force targetIndex to 0, so such quests
            // are sent even when absent from m_listCompleteQuest; other goal types keep the
            // list-based index.
            if (curQuest.m_listCompleteQuest[i].m_eCompleteType == (int)e_TAC.GOLD || curQuest.m_listCompleteQuest[i].m_eCompleteType == (int)e_TAC.CREDIT 
                || curQuest.m_listCompleteQuest[i].m_eCompleteType == (int)e_TAC.ITEM || curQuest.m_listCompleteQuest[i].m_eCompleteType == (int)e_TAC.POWER  || curQuest.m_listCompleteQuest[i].m_eCompleteType == (int)e_TAC.SOLDER)
            {

                HLog.Log("---------- complete type = " + curQuest.m_listCompleteQuest[i].m_eCompleteType);

                //如果是金钱钻石，物品完成任务只需要查看数量，没有唯一ID;
                targetIndex = 0;
                //前端里的这个求值条件为或 =0
                quest_cost cost = new quest_cost();

                // isItem is true for every type but soldier; soldier goals add no cost entry and
                // instead supply soldierId.
                bool isItem = true;
                switch (curQuest.m_listCompleteQuest[i].m_eCompleteType)
                {
                    case (int)e_TAC.CREDIT:
                        cost.costType = PRODUCT_TYPE.PT_DIAMOND;
                        break;
                    case (int)e_TAC.GOLD:
                        cost.costType = PRODUCT_TYPE.PT_GOLD;
                        break;
                   
                    case (int)e_TAC.POWER:
                        cost.costType = PRODUCT_TYPE.PT_OIL;
                        break;
                    case (int)e_TAC.ITEM:
                        cost.costType = PRODUCT_TYPE.PT_ITEM;

                        //完成任务时判断这个物品够不够
                        ItemData itemVar = new ItemData();
                        // Item costs get the owned stack's position only when the count is
                        // positive; otherwise position keeps its default and the entry is still
                        // sent.
                        if (CompoundMgr.Instance.m_ItemDic.ContainsKey(curQuest.m_listCompleteQuest[i].m_iCompleteID) == true)
                        {
                            itemVar = CompoundMgr.Instance.m_ItemDic[curQuest.m_listCompleteQuest[i].m_iCompleteID];
                            if (itemVar.itemCount > 0)
                            {
                                cost.position = itemVar.itemPos;
                            }
                        }
                        else
                        {
                            HLog.LogError("item not exist!!");
                        }
                        break;
                    case (int)e_TAC.SOLDER:
                        isItem = false;
                        cost.costType = PRODUCT_TYPE.PT_SOLDIER;

                        //只判断配置表的英雄，防止作弊
                        {
                            // Uses the config soldier id checked against the barracks, then sends
                            // the owned soldier's user id.
                            if (GameController.Instance.HasSoldierInMyBarrack(curQuest.m_listCompleteQuest[i].m_iCompleteID) == true)
                            {
                                SoldierAttribute soldierVar = getSoldierAttrBysoldierID(curQuest.m_listCompleteQuest[i].m_iCompleteID);
                                if (soldierVar != null)
                                {
                                    soldierId = soldierVar.user_soldier_id;
                                }

                            }
                        }
                        break;

                }

                if (isItem)
                {
                    cost.id = curQuest.m_listCompleteQuest[i].m_iCompleteID;
                    cost.value = curQuest.m_listCompleteQuest[i].m_iCompleteValue;
                    HLog.Log("---value = " + cost.value + " id = " + cost.id);
                    // A goal with a zero or negative amount adds no cost entry.
                    if (cost.value > 0)
                    {
                        costList.Add(cost);
                    }
                }
            }
        }
        // Before sending it shows loading, bumps the tab notice, hides the submit item and locks
        // submission; HideItem requires m_questScreen to be set.
        if (targetIndex >= 0)
        {
            HLog.Log("--------------------complete id = " + questID + " count = " + costList.Count + " ==index = " + soldierId);
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(true);
            }
            ShowNotify();
            HideItem();
            Instance.LOCKSUBMIT = true;
            commitCount++;
            // The cost count is narrowed to short for the message; CompletedQuestCallback handles
            // the reply.
            m_pnetPlayer.CompleteQuest(questID, soldierId, (short)costList.Count, costList);
        }
    }

    /// <summary>
    /// Returns the first owned soldier whose config soldier_id matches, or a new default
    /// SoldierAttribute when none does; the result is never null.
    /// </summary>
    SoldierAttribute getSoldierAttrBysoldierID(int soldierID)
    {
        SoldierAttribute attr = new SoldierAttribute();
        foreach (SoldierAttribute soldier in GameController.Instance.LocalPlayer.Soldiers.Values)
        {
            if (soldier.soldier_id == soldierID)
            {
                attr = soldier;
                break;
            }
        }
        return attr;
    }

    /// <summary>
    /// 提交部分任务(一般都是这种)
    /// </summary>
    /// <param name="questID"></param>
    /// <param name="addType"></param>
    /// <param name="addValue"></param>
    /// <param name="isAdd"></param>
    public bool CommitQuestStep(int questID, int[] addType, int[] addValue, bool isAdd)
    {
        // Writes progress into the cached server record and sends the whole record with
        // UpdateQuest. Slots match by type only, so every slot of a matching type is written.
        // Example: types [GOLD, ITEM] with values [100, 2] and addType [GOLD], addValue [50] give
        // [150, 2] with isAdd and [50, 2] without.
        if (m_listAllPnetQuest.ContainsKey(questID))
        {
            quest_info pnetQuest = null;
            if (m_listAllPnetQuest.ContainsKey(questID))
            {
                pnetQuest = m_listAllPnetQuest[questID];
            }

            if (pnetQuest != null)
            {
                for (int i = 0; i < pnetQuest.quest_complete_type.Length; ++i)
                {
                    for (int j = 0; j < addType.Length; ++j)
                    {
                        if (addType[j] == pnetQuest.quest_complete_type[i])
                        {
                            // addValue is read at the same index as addType, so it must be at
                            // least as long.
                            int value = addValue[j];
                            if (isAdd)
                            {
                                value = value + pnetQuest.quest_complete_value[i];
                            }
                            pnetQuest.quest_complete_value[i] = value;
                        }
                    }
                }

                if (LoadingNotify.Instance != null && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.QUEST_SCREEN)
                    LoadingNotify.Instance.Show(true);
                
                // Lists are not regrouped here; a quest only moves from doing to completable on
                // the next FillAllQuestList.
                m_pnetPlayer.UpdateQuest(pnetQuest);
				// true means the record existed and was sent, not that the quest is now finished.
				return true;
            }
        }
		return false;
    }

   /// <summary>
   /// Linear scan by quest id: index of the first match, or -1 when absent.
   /// </summary>
   private int HasQuestInList(List<ConfQuest> list,int id )
    {
        for (int i = 0; i < list.Count; ++i)
        {
            HLog.Log("------------------ id  = " + list[i].m_iQuestID + "   id" + id);
            if (list[i].m_iQuestID == id)
                return i;
        }
        return -1;
    }

   #endregion

   #region  //任务类型判断

   /// <summary>
   /// For a doing quest, rebuilds state-based goals from current client data, not from counted
   /// events, and writes them as absolute values. It returns CommitQuestStep's result, or false
   /// when the quest is unknown, not doing or nothing was gathered. Counter goals such as gold,
   /// items or wins add nothing here.
   /// </summary>
   public bool CheckIsQuestComplete(int QuestID)
   {
       ConfQuest curQuest = GameConf.Instance.GetQuestByID(QuestID);
       quest_info pnetQuest = m_listAllPnetQuest.ContainsKey(QuestID) ? m_listAllPnetQuest[QuestID] : null;
       if (curQuest != null && pnetQuest != null)
       {
           HLog.Log("---------state = " + pnetQuest.quest_state);

           if (pnetQuest.quest_state == (int)eQuestState.eQST_Doing)
           {
               List<int> listArr = new List<int>();
               List<int> listParam = new List<int>();

               for (int i = 0; i < curQuest.m_listCompleteQuest.Count; ++i)
               {
                   switch (curQuest.m_listCompleteQuest[i].m_eCompleteType)
                   {
                       //玩家
                       case (int)e_TAC.PLAYER_LEVEL:
                           {
                               // Capped at the goal. Example: goal 20 with player level 25 writes
                               // 20.
                               int tempValue = m_pnetPlayer.GetPlayerLevel();
                               if (tempValue > curQuest.m_listCompleteQuest[i].m_iCompleteValue)
                               {
                                   tempValue = curQuest.m_listCompleteQuest[i].m_iCompleteValue;
                               }
                               listArr.Add((int)e_TAC.PLAYER_LEVEL);
                               listParam.Add(tempValue);
                           }
                           break;

                       //副本
                       case (int)e_TAC.PVE_STAR:
                           {
                               int levelID = 110100;
                               // The written value is the configured level id itself, and only
                               // when that id is a key of GetPVEDic; otherwise levelID keeps its
                               // starting value and nothing is added for this goal.
                               if (pNet.Instance.GetPVEDic().ContainsKey(curQuest.m_listCompleteQuest[i].m_iCompleteValue))
                               {
                                   levelID = curQuest.m_listCompleteQuest[i].m_iCompleteValue;
                               }
                               HLog.Log("--------------------" + pNet.Instance.GetPVEDic().Count + " level = " + levelID);

                               if (levelID != 110100)
                               {
                                   listArr.Add((int)e_TAC.PVE_STAR);
                                   listParam.Add(levelID);
                               }
                               else
                               {
                                   break;
                               }
                           }
                           break;

                       //剧情
                       case (int)e_TAC.PASS_STROY:
                           {
                               // Story goals write 1 once the story in m_iCompleteID is finished,
                               // and nothing before that.
                               int storyID = curQuest.m_listCompleteQuest[i].m_iCompleteID;
                               bool isFinish = StoryController.Instance.IsFinishedStory(storyID);
                               if (isFinish)
                               {
                                   listArr.Add((int)e_TAC.PASS_STROY);
                                   listParam.Add(1);
                               }
                           }
                           break;

                       //英雄
                       case (int)e_TAC.SOLDIER_LEVEL:
                           {

                               // Writes the highest level among owned soldiers whose config id is
                               // in SerialIds; it writes 0 when none are owned, and the goal is
                               // skipped when SerialIds is empty.
                               if (curQuest.m_listCompleteQuest[i].SerialIds != null && curQuest.m_listCompleteQuest[i].SerialIds.Count > 0)
                               {
                                   // 筛选配置表，筛选出等级，添加的时候添加等级
                                   HLog.Log("------------------check soldierLevel ");
                                   int level = 0;
                                   foreach (SoldierAttribute soldier in GameController.Instance.LocalPlayer.Soldiers.Values)
                                   {
                                       if (curQuest.m_listCompleteQuest[i].SerialIds.Contains(soldier.soldier_id) && soldier.SoldierLevel > level)
                                       {
                                           level = soldier.SoldierLevel;
                                       }
                                   }
                                   listArr.Add((int)e_TAC.SOLDIER_LEVEL);
                                   listParam.Add(level);
                                   HLog.Log("--------------------soldierLevel -= " + level);
                               }
                           }

                           break;

                       //好友
                       case (int)e_TAC.FRIEND:
                           // Friend count is written only when at least one friend exists.
                           int fCount = GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(SOCIAL_RELATION_TYPE._SR_FRIEND).Count;
                           if (fCount > 0)
                           {
                               listArr.Add((int)e_TAC.FRIEND);
                               listParam.Add(fCount);
                           }
                           break;
                       // Writes 1 as soon as any hired trainer is of friend type.
                       case (int)e_TAC.HIRE_FRIEND:
                           List<HireTrainerInfo> listFT = new List<HireTrainerInfo>();
                           listFT.AddRange(GameController.Instance.LocalPlayer.PNetPlayer.GetTrainerInfoList());
                           foreach (HireTrainerInfo info in listFT)
                           {
                               if (info.trainer_type == TrainerType.TT_FRIEND)
                               {
                                   listArr.Add((int)e_TAC.HIRE_FRIEND);
                                   listParam.Add(1);
                                   break;
                               }
                           }

                           break;

                       // m_iCompleteID is the star threshold; the written value is how many owned
                       // soldiers reach it. Example: threshold 3 with soldiers at 2, 3 and 5 stars
                       // writes 2.
                       case (int)e_TAC.SOLDIER_GET_N_STAR:
                           {
                               int tempValue = 0;

                               foreach (int key in GameController.Instance.LocalPlayer.Soldiers.Keys)
                               {
                                   SoldierAttribute soldierVar = GameController.Instance.LocalPlayer.Soldiers[key];
                                   if (soldierVar.base_attribute.star_count >= curQuest.m_listCompleteQuest[i].m_iCompleteID)
                                   {
                                       tempValue += 1;
                                   }
                               }
                               listArr.Add((int)e_TAC.SOLDIER_GET_N_STAR);
                               listParam.Add(tempValue);
                           }
                           break;
                       case (int)e_TAC.POWER_SPRING:
                           {
                               // Spring level is written only when above 1.
                               int powerLevel = GameController.Instance.LocalPlayer.PNetPlayer.GetPowerSpringLevel();
                               if (powerLevel > 1)
                               {
                                   listArr.Add((int)e_TAC.POWER_SPRING);
                                   listParam.Add(powerLevel);
                               }
                           }
                           break;
                       case (int)e_TAC.VIP_LEVEL:
                           {
                               // VIP rank is written only when at least 1.
                               int vipLevel = GameController.Instance.LocalPlayer.PNetPlayer.GetHonorRank();
                               if (vipLevel >= 1)
                               {
                                   listArr.Add((int)e_TAC.VIP_LEVEL);
                                   listParam.Add(vipLevel);
                               }
                           }
                           break;
                       case (int)e_TAC.SOLDIER_SKILL_LEVLE_1: //英雄被动最高等级
                           {
                               // Highest passive skill level among owned soldiers listed in
                               // SerialIds, written only when above 0; the active skill case below
                               // does the same with skill_template_2.
                               List<int> tempList1 = curQuest.m_listCompleteQuest[i].SerialIds;
                               if (tempList1 != null && tempList1.Count > 0)
                               {
                                   Dictionary<int, SoldierAttribute> dic = GameController.Instance.GetLocalPlayer().Soldiers;
                                   int level = 0;
                                   foreach (KeyValuePair<int, SoldierAttribute> pair in dic)
                                   {
                                       if (tempList1.Contains(pair.Value.soldier_id))
                                       {
                                           SoldierAttribute soldier = pair.Value;
                                           if (soldier != null && soldier.skill_template_1 != null && soldier.skill_template_1.skill_level > level)
                                           {
                                               level = soldier.skill_template_1.skill_level;
                                           }
                                       }
                                   }
                                   if (level > 0)
                                   {
                                       listArr.Add((int)e_TAC.SOLDIER_SKILL_LEVLE_1);
                                       listParam.Add(level);
                                   }
                               }
                           }
                           break;
                       case (int)e_TAC.SOLDIER_SKILL_LEVLE_2://英雄主动最高等级
                           {
                               List<int> tempList2 = curQuest.m_listCompleteQuest[i].SerialIds;
                               if (tempList2 != null && tempList2.Count > 0)
                               {
                                   Dictionary<int, SoldierAttribute> dic = GameController.Instance.GetLocalPlayer().Soldiers;
                                   int level = 0;
                                   foreach (KeyValuePair<int, SoldierAttribute> pair in dic)
                                   {
                                       if (tempList2.Contains(pair.Value.soldier_id))
                                       {
                                           SoldierAttribute soldier = pair.Value;
                                           if (soldier != null && soldier.skill_template_2 != null && soldier.skill_template_2.skill_level > level)
                                           {
                                               level = soldier.skill_template_2.skill_level;
                                           }
                                       }
                                   }
                                   if (level > 0)
                                   {
                                       listArr.Add((int)e_TAC.SOLDIER_SKILL_LEVLE_2);
                                       listParam.Add(level);
                                   }

                               }
                           }
                           break;
                       case (int)e_TAC.Equip_GET_N_LEVEL:
                           {
                               // Counts equipped items whose enhance level reaches m_iCompleteID;
                               // GetEquipMapByPos is dereferenced without a null check.
                               int enhanceLevel = 0;
                               List<UserEquipmentInfo> list = pNet.Instance.GetLocalPlayer().GetUserEquipmentList();
                               foreach (UserEquipmentInfo equip in list)
                               {
                                   EquipMapEnhanceTemplate equipEnhance = GameController.Instance.GetLocalPlayer().GetEquipMapByPos(equip.pos);
                                   if (equipEnhance.equip_enhance.equipLevel >= curQuest.m_listCompleteQuest[i].m_iCompleteID)
                                   {
                                       enhanceLevel++;
                                   }
                               }
                               listArr.Add((int)e_TAC.Equip_GET_N_LEVEL);
                               listParam.Add(enhanceLevel);
                           }
                           break;

                   }
               }

               // Type and value lists were filled in step, so their arrays stay paired for
               // CommitQuestStep; isAdd false makes each value overwrite.
               if (listArr.Count > 0)
               {
                   return CommitQuestStep(curQuest.m_iQuestID, listArr.ToArray(), listParam.ToArray(), false);

               }
           }
       }
       return false;
   }
   #endregion

    /// <summary>
    /// 设置奖励
    /// </summary>
    /// <param name="info"></param>
    public void setReward(quest_reward_info info)
    {
        // Maps each reward type to a player setter: gold, credits and oil go through SetMoney,
        // resource through SetPrestige with true, and diamond through SetMoney. Unknown types are
        // ignored.
        switch (info.reward_type)
        {
            case (int)e_QUEST_REWARD_TYPE.e_QUEST_REWARD_GOLD:
                HLog.Log("---------gold = " + info.reward_value);
                m_pnetPlayer.SetMoney(info.reward_value, PRODUCT_TYPE.PT_GOLD);
                break;
            case (int)e_QUEST_REWARD_TYPE.e_QUEST_REWARD_CREDIT:
                m_pnetPlayer.SetMoney(info.reward_value, PRODUCT_TYPE.PT_CREDITS);
                break;
            case (int)e_QUEST_REWARD_TYPE.e_QUEST_REWARD_OIL:
                m_pnetPlayer.SetMoney(info.reward_value, PRODUCT_TYPE.PT_OIL);
                break;
            case (int)e_QUEST_REWARD_TYPE.e_QUEST_REWARD_RESOURCE:
                m_pnetPlayer.SetPrestige(info.reward_value, true);
                break;
            case (int)e_QUEST_REWARD_TYPE.e_QUEST_REWARD_DIAMOND:
                HLog.Log("-------------dimonde = " + info.reward_value);
                m_pnetPlayer.SetMoney(info.reward_value, PRODUCT_TYPE.PT_DIAMOND);
                break;
        }
    }

    //注入到gameAction中增加完成数

    #region 注入（增加任务count）
    //金币
    public bool OnPopGold(object param)
    {
        // For every doing quest with a gold goal, adds the boxed int amount to its gold slots. The
        // break after the first matching goal avoids a second send, since CommitQuestStep already
        // updates every gold slot of that quest.
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.GOLD)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.GOLD }, new int[] { (int)param }, true);
                    break;
                }
            }
        }
        return false;
    }

    //能量
    public bool OnPopPower(object param)
    {
        // Same pattern as OnPopGold for power goals: the boxed int amount is added.
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.POWER)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.POWER }, new int[] { (int)param }, true);
                    break;
                }
            }
        }
        return false;
    }

    //钻石
    public bool OnPopDiamond(object param)
    {
        // Same pattern for diamond, which quests store under the CREDIT goal type; the amount is
        // added.
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.CREDIT)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.CREDIT }, new int[] { (int)param }, true);
                    break;
                }
            }
        }
        return false;
    }

    //提交物品
    public bool OnCommitItems(object param)
    {
        // Overwrites rather than adds: the item's current count becomes the slot value. Since
        // CommitQuestStep matches by type only, every ITEM slot of that quest receives this count.
        ItemData item = (ItemData)param;
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.ITEM && comp[i].m_iCompleteID == item.itemId)
                {
                    HLog.Log("------commit quest step " + m_listDoingQuest[j].m_iQuestID + " count = " + item.itemCount);
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.ITEM }, new int[] { item.itemCount }, false);
                    break;
                }
            }
        }
        return false;
    }

    //买东西
    public bool OnBuyGoods(object param)
    {
        // Adds 1 when the goal id equals the bought shop id.
        int id = (int)param;
        HLog.Log("------shopId " + id);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.BUY_STORE_GOOD && comp[i].m_iCompleteID == id)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.BUY_STORE_GOOD }, new int[] { 1 }, true);
                    break;
                }
            }
        }
        return false;
    }

    //召唤次数
    public bool OnSummonTimes(object param)
    {
        // x carries the summon id, compared as a float with the goal id; y is the count added
        // after truncation to int.
        Vector2 info = (Vector2)param;
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.SUMMON_TIMES && comp[i].m_iCompleteID == info.x)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.SUMMON_TIMES }, new int[] { (int)info.y }, true);
                    break;
                }
            }
        }
        return false;
    }

    //竞技场挑战次数
    public bool OnQualifyingTimes(object param)
    {
        // Each arena challenge adds 1 to every quest with a qualifying-times goal.
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.QUALIFYING_TIMES)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.QUALIFYING_TIMES }, new int[] { 1 }, true);
                    break;
                }
            }
        }
        return false;
    }

    //N星通关某个副本
    public bool OnPve3Stars(object param)
    {
        // Adds 1 when a three-star goal names exactly this level id.
        int levelId = (int)param;
        HLog.Log("------levelId " + levelId + "  m_listDoingQuest.Count :" + m_listDoingQuest.Count);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.INSTANCE_3STAR && comp[i].m_iCompleteID == levelId)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.INSTANCE_3STAR }, new int[] { 1 }, true);
                    break;
                }
            }
        }
        return false;
    }


    //英雄达到n星
    public bool OnGetRankSoldier(object param)
    {

        // Adds 1 when the goal's star threshold is at or below the reached star level. Example:
        // threshold 3 with param 4 adds 1, and param 2 adds nothing.
        int starLevel = (int)param;
        HLog.Log("------starLevel " + starLevel);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.SOLDIER_GET_N_STAR && comp[i].m_iCompleteID <= starLevel)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.SOLDIER_GET_N_STAR }, new int[] { 1 }, true);
                    break;
                }
            }
        }
        return false;
    }


    //装备部位达到n级
    public bool OnGetRankEquipment(object param)
    {
        // Same threshold rule as OnGetRankSoldier, applied to equipment goals and a reached level.
        int levelId = (int)param;
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.Equip_GET_N_LEVEL && comp[i].m_iCompleteID <= levelId)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.Equip_GET_N_LEVEL }, new int[] { 1 }, true);
                    break;
                }
            }
        }
        return false;
    }


    //进入过精英副本
    public bool OnPlayEliteInstance(object param)
    {
        // Adds 1 to every elite-instance goal whatever the level id; the id is only logged. The
        // bounty, hero-instance and world-boss handlers below follow the same pattern.
        int level_id = (int)param;
        HLog.LogError("------level_id " + level_id);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                HLog.LogError(" m_eCompleteType :" + comp[i].m_eCompleteType + "------m_iCompleteID " + comp[i].m_iCompleteID + "  level_id : " + level_id);
                if (comp[i].m_eCompleteType == (int)e_TAC.PLAY_ELITE_INSTANCE)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.PLAY_ELITE_INSTANCE }, new int[] { 1 }, true);
                    break;
                }
            }
        }
        return false;
    }

    //进入过赏金副本
    public bool OnPlayBountyInstance(object param)
    {
        int level_id = (int)param;
        HLog.LogError("------level_id " + level_id);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                HLog.LogError(" m_eCompleteType :" + comp[i].m_eCompleteType + "------m_iCompleteID " + comp[i].m_iCompleteID + "  level_id : " + level_id);
                if (comp[i].m_eCompleteType == (int)e_TAC.PLAY_BOUNTY_INSTANCE)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.PLAY_BOUNTY_INSTANCE }, new int[] { 1 }, true);
                    break;
                }
            }
        }

        return false;
    }

    //进入过英雄副本
    public bool OnPlayHeroInstance(object param)
    {
        int level_id = (int)param;
        HLog.LogError("------level_id " + level_id);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                HLog.LogError(" m_eCompleteType :" + comp[i].m_eCompleteType + "------m_iCompleteID " + comp[i].m_iCompleteID + "  level_id : " + level_id);
                if (comp[i].m_eCompleteType == (int)e_TAC.PLAY_HERO_INSTANCE)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.PLAY_HERO_INSTANCE }, new int[] { 1 }, true);
                    break;
                }
            }
        }

        return false;
    }

    //进入过世界BOSS
    public bool OnPlayWorldBoss(object param)
    {
        int level_id = (int)param;
        HLog.LogError("------level_id " + level_id);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                HLog.LogError(" m_eCompleteType :" + comp[i].m_eCompleteType + "------m_iCompleteID " + comp[i].m_iCompleteID + "  level_id : " + level_id);
                if (comp[i].m_eCompleteType == (int)e_TAC.PLAY_WORLD_BOSS)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.PLAY_WORLD_BOSS }, new int[] { 1 }, true);
                    break;
                }
            }
        }

        return false;
    }

    //打开过宝箱
    public bool OnOpenTheChest(object param)
    {
        // Unlike the instance handlers, the chest id must equal the goal id for the 1 to be added.
        int _id = (int)param;
        HLog.LogError("------_id " + _id);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                HLog.LogError(" m_eCompleteType :" + comp[i].m_eCompleteType + "------m_iCompleteID " + comp[i].m_iCompleteID + "  _id : " + _id);
                if (comp[i].m_eCompleteType == (int)e_TAC.CHEST_OPEN_NUM && comp[i].m_iCompleteID == _id)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.CHEST_OPEN_NUM }, new int[] { 1 }, true);
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Subscribed in RegisterQuestEvent but changes nothing and returns false.
    /// </summary>
    public bool OnGetItems(object param)
    {

        return false;
    }

    public bool OnGetEquips(object param)
    {
        return false;
    }

    /// <summary>
    /// 添加好友
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    bool OnGetFriends(object param)
    {
        // The boxed int is cast to ACTION_ADD_FRIEND, which picks the friend list to count; a
        // value other than 1 or 2 leaves the count at 0.
        ACTION_ADD_FRIEND actionType = (ACTION_ADD_FRIEND)((int)param);

        int friendCount = 0;
        if (actionType == ACTION_ADD_FRIEND.ACTIVE)// 主动加的好友
        {
            friendCount = GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(SOCIAL_RELATION_TYPE._SR_FRIEND).Count;//主动
        }
        else if(actionType == ACTION_ADD_FRIEND.PASSIVE)// 被申请加的好友
        {
            friendCount = GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationTempList(SOCIAL_RELATION_TYPE._SR_FRIEND).Count;//被动
        }
        else
        {
            HLog.LogWarning("uiQuestMgr OnGetFriend, no match action type for " + actionType);
        }
        
        HLog.LogWarning("===================OnGetFriends==================="+actionType +"    friendsCount= "+friendCount);
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.FRIEND)
                {
                    HLog.LogWarning("===================OnGetFriends==================="+comp[i].m_iCompleteValue+"    friendsCount= "+friendCount);
                    // Progress is written only once the count reaches the goal, and it overwrites
                    // the slot with the full count. Example: goal 3 with 2 friends writes nothing,
                    // and with 4 friends writes 4.
                    if (comp[i].m_iCompleteValue <= friendCount)
                    {
                        CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.FRIEND }, new int[] { friendCount }, false);
                        break;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Each hire adds 1 to every quest with a hire-friend goal.
    /// </summary>
    public bool OnHireFriendTrainer(object param)
    {
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.HIRE_FRIEND)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.HIRE_FRIEND }, new int[] { 1 }, true);
                    break;
                }
            }
        }

        return false;
    }

  
    /// <summary>
    /// Overwrites the HEROID slot with 1 when the goal names the received soldier id.
    /// </summary>
    public bool OnGetSoldier(object param)
    {
        int id = (int)param;        
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.HEROID && comp[i].m_iCompleteID == id)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.HEROID }, new int[] { 1 }, false);
                    break;
                }
            }
        }


        return false;
    }

    /// <summary>
    /// 能量泉等级
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool OnPowerSpringLevel(object param)
    {
        // The event parameter is ignored; the level is read from the player and written only when
        // above 1, matching the check in CheckIsQuestComplete.
        int value = GameController.Instance.LocalPlayer.PNetPlayer.GetPowerSpringLevel();

        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.POWER_SPRING && value > 1)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.POWER_SPRING }, new int[] { value }, false);
                    break;
                }
            }
        }


        return false;
    }

    /// <summary>
    /// VIP等级
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool OnVIPLevel(object param)
    {
        // Overwrites VIP goal slots with the boxed level.
        int vipLevel = (int)param;
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.VIP_LEVEL)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.VIP_LEVEL }, new int[] { vipLevel }, false);
                    break;
                }
            }
        }

        return false;
    }

    public bool OnSoldierSkill1Level(object param)
    {
        // Writes the passive skill level of this one soldier when it is listed in the goal's
        // SerialIds; OnSoldierSkill2Level does the same with the active skill.
        SoldierAttribute soldier = (SoldierAttribute)param;
        if (soldier != null)
        {
            for (int j = 0; j < m_listDoingQuest.Count; ++j)
            {
                ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
                for (int i = 0; i < comp.Length; ++i)
                {
                    if (comp[i].m_eCompleteType == (int)e_TAC.SOLDIER_SKILL_LEVLE_1 && comp[i].SerialIds != null && comp[i].SerialIds.Count > 0)
                    {
                        if (comp[i].SerialIds.Contains(soldier.soldier_id))
                        {
                            int value = soldier.skill_template_1.skill_level;
                            CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.SOLDIER_SKILL_LEVLE_1 }, new int[] { value }, false);
                            break;
                        }
                    }
                }
            }
        }

        return false;
    }

    public bool OnSoldierSkill2Level(object param)
    {
        SoldierAttribute soldier = (SoldierAttribute)param;
        if (soldier != null)
        {
            for (int j = 0; j < m_listDoingQuest.Count; ++j)
            {
                ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
                for (int i = 0; i < comp.Length; ++i)
                {
                    if (comp[i].m_eCompleteType == (int)e_TAC.SOLDIER_SKILL_LEVLE_2 && comp[i].SerialIds != null && comp[i].SerialIds.Count > 0)
                    {
                        if (comp[i].SerialIds.Contains(soldier.soldier_id))
                        {
                            int value = soldier.skill_template_2.skill_level;
                            CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.SOLDIER_SKILL_LEVLE_2 }, new int[] { value }, false);
                            break;
                        }
                    }
                }
            }
        }
       
        return false;
    }

    /// <summary>
    /// Each offline win adds 1 to every quest with an offline-battle goal.
    /// </summary>
    public bool OnOffLineWin(object param)
    {

        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.OFFLINE_BATTLE)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.OFFLINE_BATTLE }, new int[] { 1 }, true);
                    break;
                }
            }
        }


        return false;
    }

    /// <summary>
    /// Adds the boxed int count to PVE sweep goals.
    /// </summary>
    public bool OnPveRake(object param)
    {
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.PVE_RAKE)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.PVE_RAKE }, new int[] { (int)param }, true);
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Each elite win adds 1 to every quest with an ElITE_BATTLE goal.
    /// </summary>
    public bool OnJingYingWin(object param)
    {
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.ElITE_BATTLE)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.ElITE_BATTLE }, new int[] { 1 }, true);
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Each enhance adds 1 to every quest with an equip-class enhance goal.
    /// </summary>
    public bool OnEquipEnhance(object param)
    {

        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.EQUIP_CLASS_ENHANCE_LIFE)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.EQUIP_CLASS_ENHANCE_LIFE }, new int[] { 1 }, true);
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// pvp 胜利次数
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool OnPvpWinTimes(object param)
    {
        // Adds the boxed int count to the ElITE_BATTLE slot of matching doing quests.
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.ElITE_BATTLE)
                {
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.ElITE_BATTLE }, new int[] { (int)param }, true);
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// pve 胜利次数
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool OnPveWinTimes(object param)
    {
        // param is a level id: a goal qualifies when its configured level id is at or below it and
        // present in GetPVEDic, and that configured id is written as the absolute value. Example:
        // goal 1003 with param 1005 writes 1003.
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            HLog.Log("----------param = " + (int)param);
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.PVE_STAR && comp[i].m_iCompleteValue <= (int)param)
                {
                    HLog.Log("--------------------------comp[j].m_iCompleteValue = " + comp[i].m_iCompleteValue);
                    if (pNet.Instance.GetPVEDic().ContainsKey(comp[i].m_iCompleteValue))
                    {
                        CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.PVE_STAR }, new int[] { comp[i].m_iCompleteValue }, false);
                    }
                    break;
                }
            }
        }


        return false;
    }
    

    /// <summary>
    /// 指定英雄升级
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool OnSoldierLevel(object param)
    {

        // Overwrites the slot with this soldier's level when it is in SerialIds. There is no
        // break, so each matching goal of a quest sends its own update.
        SoldierBaseInfo info = (SoldierBaseInfo)param;
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.SOLDIER_LEVEL && comp[i].SerialIds != null && comp[i].SerialIds.Count > 0)
                {
                    if (comp[i].SerialIds.Contains(info.soldier_id))
                        CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.SOLDIER_LEVEL }, new int[] { info.SoldierLevel }, false);

                }
            }
        }
        return false;
    }

    /// <summary>
    /// 玩家升级
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool OnPlayerLevel(object param)
    {
        // Overwrites player-level slots with the current level from m_pnetPlayer; the event
        // parameter is not read.
        HLog.LogWarning("------level up");
        for (int j = 0; j < m_listDoingQuest.Count; ++j)
        {
            ConfQuest.QuestComplete[] comp = m_listDoingQuest[j].m_listCompleteQuest.ToArray();
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i].m_eCompleteType == (int)e_TAC.PLAYER_LEVEL)
                {
                    HLog.Log("---------------playerlevel = " + comp[i].m_iCompleteValue);
                    
                    CommitQuestStep(m_listDoingQuest[j].m_iQuestID, new int[] { (int)e_TAC.PLAYER_LEVEL }, new int[] { m_pnetPlayer.GetPlayerLevel() }, false);
                    break;
                }
            }
        }


        return false;
    }
    #endregion

    #region UI操作函数
    /// <summary>
    /// Re-inits the screen only when the quest's tab is the one shown; branch quests count as the
    /// main tab. Example: a branch completion while the main tab is open re-inits with the main
    /// type.
    /// </summary>
    public void refrashQuestScreen(int questID)
    {
        if(m_questScreen != null)
        {
            ConfQuest quest = GameConf.Instance.GetQuestByID(questID);
            if (quest == null)
            {
                return;
            }
            int questType = quest.m_eQuestType;
            // 支线刷新主线
            if (questType == (int)eTagType.eTT_BRANCH)
            {
                questType = (int)eTagType.eTT_MAIN;
            }
            if (quest != null && questType == (int)m_questScreen.CurType)
            {
                m_questScreen.Init(questType);
            }
        }
      
    }

    /// <summary>
    /// 试完成还是可以接
    /// </summary>
    /// <param name="curQuest"></param>
    /// <param name="quest"></param>
    /// <returns></returns>
    public bool IsCanSubmit(ConfQuest curQuest, quest_info quest)
    {
        // Finished returns true at once; Doing returns true only when every config goal is met;
        // any other state returns false.
        bool bValueReturn = false;
        //已完成
        if (quest != null && quest.quest_state == (int)eQuestState.eQST_Finished)
        {
            return true;
        }

        if (quest != null && quest.quest_state == (int)eQuestState.eQST_Doing)
        {
            int isCompleteNum = 0;
            for (int j = 0; j < curQuest.m_listCompleteQuest.Count; ++j)
            {
                ConfQuest.QuestComplete comp = curQuest.m_listCompleteQuest[j];
                if (comp != null)
                {
                    // If the server has fewer value slots than config goals, the loop stops early
                    // and the count cannot reach the total. Example: 3 goals with 2 server values
                    // gives at most 2, so false.
                    if (quest.quest_complete_value.Length <= j)
                    {
                        break;
                    }
                    switch (comp.m_eCompleteType)
                    {
                        // Gold, credit and power goals check the current wallet, not the stored
                        // slot value.
                        case (int)e_TAC.GOLD:
                            if (comp.m_iCompleteValue <= pNet.Instance.GetLocalPlayer().GetGolds())
                            {
                                isCompleteNum += 1;
                            }
                            break;
                        case (int)e_TAC.CREDIT:
                            if (comp.m_iCompleteValue <= pNet.Instance.GetLocalPlayer().GetCredits())
                            {
                                isCompleteNum += 1;
                            }
                            break;
                        case (int)e_TAC.POWER:
                            if (comp.m_iCompleteValue <= pNet.Instance.GetLocalPlayer().GetPower())
                            {
                                isCompleteNum += 1;
                            }
                            break;

                        //装备进阶CLASS ID
                        case (int)e_TAC.EVOLUTION_EQUIP: //装备进阶
                            // Met when any owned equipment's enhance template has the goal's class
                            // id; the search stops at the first match.
                            if (GameController.Instance.LocalPlayer.PNetPlayer.GetUserEquipmentList().Count>0)
                            {
                                List<UserEquipmentInfo> list = GameController.Instance.LocalPlayer.PNetPlayer.GetUserEquipmentList();
                               for (int k = 0; k < list.Count; k++)
                                {
                                    EquipEnhanceTemplate ee = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(list[k].equip_id);
                                    if(ee != null && ee.equipClassID == comp.m_iCompleteID)
                                    {
                                        isCompleteNum += 1;
                                        break;
                                    }

                                }
                            }
                            else
                            {
                                break;
                            }
                          
                            break;
                        //圣物
                        case (int)e_TAC.TOTEM:
                            // This case can add 2 for one goal: one for holding enough of the
                            // item, and one for owning the soldier bound to it in the totem
                            // template.
                            if (CompoundMgr.Instance.m_ItemDic.ContainsKey(comp.m_iCompleteID) == true)
                            {
                                ItemData itemVar = CompoundMgr.Instance.m_ItemDic[comp.m_iCompleteID];
                                if (itemVar.itemCount >= comp.m_iCompleteValue)
                                {
                                    isCompleteNum += 1;
                                }
                            }

                            // 配置表找到绑定的英雄
                            TotemInfoTemplate totemTemplate = GameConf.Instance.GetTotemInfoTemplateByID(comp.m_iCompleteID);
                            Dictionary<int, SoldierAttribute> soldiers = GameController.Instance.LocalPlayer.Soldiers;
                            if (totemTemplate != null)
                            {
                                foreach (SoldierAttribute s in soldiers.Values)
                                {
                                    if (s.soldier_id == totemTemplate.m_SoldierID)
                                    {
                                        isCompleteNum += 1;
                                        break;
                                    }
                                }
                            }
                            break;
                        case (int)e_TAC.ITEM:
                            if (CompoundMgr.Instance.m_ItemDic.ContainsKey(comp.m_iCompleteID) == true)
                            {
                                ItemData itemVar = CompoundMgr.Instance.m_ItemDic[comp.m_iCompleteID];
                                if (itemVar.itemCount >= comp.m_iCompleteValue)
                                {
                                    isCompleteNum += 1;
                                }
                            }
                            break;
                        // Met by owning the goal soldier or a soldier up to a few evolution steps
                        // later. Example: goal A evolving to B then C is met by owning A, B or C.
                        // The walk stops once EvolutionSoldierId yields 0.
                        case (int)e_TAC.SOLDER:

                            {
                                //因为英雄的数量比较少可以遍历做hashset，但是如果是道具或者装备就不行了，装备是有位置的。
                                int evoSoldierId = GameController.Instance.EvolutionSoldierId(comp.m_iCompleteID);
                                bool tags = GameController.Instance.HasSoldierInMyBarrack(evoSoldierId);

                                for (int i = 0; i < 4;i++ )
                                {
                                    if (!tags && evoSoldierId != 0)
                                    {
                                        evoSoldierId = GameController.Instance.EvolutionSoldierId(evoSoldierId);
                                        tags = GameController.Instance.HasSoldierInMyBarrack(evoSoldierId);

                                        HLog.LogError("     1    soldierID : " + evoSoldierId + "  bValue " + tags);
                                    }
                                    //进阶后的英雄也能完成任务。
                                    if (tags)
                                        break;
                                }
                                if (GameController.Instance.HasSoldierInMyBarrack(comp.m_iCompleteID) || tags)
                                {
                                    isCompleteNum += 1;
                                }
                            }
                            break;
                        // Other goal types compare the stored server value with the goal value.
                        // Example: stored 4 with goal 5 is not met.
                        default:
                            if (quest.quest_complete_value[j] >= curQuest.m_listCompleteQuest[j].m_iCompleteValue)
                            {
                                isCompleteNum += 1;
                            }
                            break;
                    }


                }
            }
            // Needs an exact match between met goals and config goals.
            if (isCompleteNum == curQuest.m_listCompleteQuest.Count)
            {
                bValueReturn = true;
            }
        }

        return bValueReturn;
    }

    /// <summary>
    /// 判断任务是否都完成
    /// </summary>
    /// <param name="quest_id"></param>
    /// <returns></returns>
    public bool IsFinishedQuest(int quest_id)
    {
        // Linear search of the had-done set, which also holds prerequisite chains and
        // finished-story roots added by fillAllDoneQuest.
        bool bFinished = false;
        foreach (int id in m_listAllHadDoneQuest)
        {
            if (id == quest_id)
            {
                bFinished = true;
                break;
            }
        }

        HLog.Log("uiQuestMgr  IsFinishedQuest, id " + quest_id + ", finished " + bFinished);
        return bFinished;
    }

    public void HideItem()
    {
        // Dereferences m_questScreen directly, so it throws when no screen is set.
        m_questScreen.HideSumitItem();
    }

    /// <summary>
    /// 完成任务回调
    /// </summary>
    /// <param name="msg"></param>
    public void CompletedQuestCallback(pNetMsgCompleteQuestRespone msg)
    {
        // StartCoroutine belongs to MonoBehaviour, so the wait runs on GameController's object
        // instead of on this plain class.
        GameController.Instance.StartCoroutine(CompletedQuest(msg));
    }

    IEnumerator CompletedQuest(pNetMsgCompleteQuestRespone msg)
    {
        // Waits half a second before rebuilding from the server list, so the records read by
        // FillAllQuestList already reflect the completion.
        yield return new WaitForSeconds(0.5f);
       
        LoadingNotify.Instance.Show(false);
        // The rebuild also runs AcceptQuest, so a completion can send accept requests for
        // follow-up quests right away.
        Instance.FillAllQuestList(true);
        Instance.refrashQuestScreen(msg.quest_id);

        // Unlocked only after the rebuild and screen refresh, so a new submit is not possible
        // while the lists are stale.
        Instance.LOCKSUBMIT = false;

        if (ResourceScript.Instance != null)
        {
            ResourceScript.Instance.Refresh();
        }

        ConfQuest myQuest = GameConf.Instance.GetQuestByID(msg.quest_id);
        // GetQuestByID's result is used without a null check. The branch-quest counter drops by
        // one and is kept from going below 0.
        if (myQuest.m_eQuestType == (int)eTagType.eTT_BRANCH)
        {
            GameController.Instance.NewBranchQuestCount -= 1;
            if (GameController.Instance.NewBranchQuestCount < 0)
            {
                GameController.Instance.NewBranchQuestCount = 0;
            }
        }
        GameActionMgr.Instance.PostTotemAction(eCompleteType.TASK_COMPLETE, msg.quest_id);

        // Sends an analytics completion event named "Quest_" followed by the quest id.
        TalkingDataController.OnTalkingDataComplete("Quest_" + msg.quest_id.ToString());
    }
    /// <summary>
    /// 添加任务红色显示
    /// </summary>
    public void ShowNotify()
    {
        // Bumps the screen's notice counter before showing it; skipped when no screen is set.
        if (null != m_questScreen)
        {
            m_questScreen.m_showTimes++;
            m_questScreen.ShowNotify();
        }
    }
    #endregion

}
