/*
 * Drives a computer-controlled opponent that spawns soldiers for its headquarters, mostly by
 * sending produce-soldier net events. The two-argument constructor loads a level template. Init
 * turns that template into two lists: a pool of soldier IDs the AI draws from at random, and a
 * wider list of every soldier it may spawn. Start may launch a coroutine that plays a wave
 * strategy table on a timed loop, while Update fires the level's wave events by elapsed time or by
 * headquarters health. Random waves are filled up to a combat-power budget and reordered to mix
 * near and far attackers in blocks of five; scheduled wave blocks are released by
 * LevelCreateSoldierWave once their time passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
///  AI 控制器
/// </summary>
public class AIPlayerController : HiccupPlayer
{
    /// <summary>
    /// Checked by the CreateWaveSoldiers coroutine, which holds its current wave in place while
    /// this is true, both before and after the wave's delay.
    /// </summary>
    public bool Pause { get; set; }
    /// <summary>
    /// Builds an AI player without a level lookup: nothing here assigns m_NewAILevel or AILevel
    /// before Init runs, and m_waveStrategyTemplate stays unset, so CreateWaveSoldiers ends at once
    /// if Start launches it.
    /// </summary>
    public AIPlayerController(int iID)
    {
        HLog.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>AIPlayerController---int iID:" + iID);
        IsAIPlayer = true;
        Init();
    }
    /// <summary>
    /// Loads the AI template for land LandID and level iID. Its percentage coefficients become
    /// multipliers, so an AttackXiShu of 120 gives 1.2, and its hero data and wave strategy table
    /// are copied before Init reads them.
    /// </summary>
    public AIPlayerController(int LandID,  int iID)
    {
        HLog.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>AIPlayerController---LandID:" + LandID +"iID:"+ iID);
        IsAIPlayer = true;
        HLog.Log("AIPlayerController LandID:" + LandID + " iID:" + iID);
        m_NewAILevel = GameConf.Instance.GetNewAILevelByLevelID(LandID, iID);
        if (m_NewAILevel != null)
        {
            // These multipliers are passed to GetSoldierAttributeByNPCAtt whenever MakeWaveList
            // and NewLevelCreateSoldierWave price a soldier; without a template they stay 0.
            m_Liliangxishu = m_NewAILevel.AttackXiShu/100.0f;
            m_Zhilixishu = m_NewAILevel.DefenseXiShu/100.0f;
            m_Tizhixishu = m_NewAILevel.Tizhixishu / 100.0f;            
        }
        else
        {
            HLog.Log(" Can not find the AILevel");
        }
        
        // The same null check is repeated, so the hero fields, HeroHP and the strategy table are
        // filled only when the template exists; otherwise they keep their defaults and Init finds
        // no template to read.
        if (m_NewAILevel != null)
        {
            m_LevelHero.LandID = LandID;
            m_LevelHero.LevelID = iID;           
            m_LevelHero.HeroID = m_NewAILevel.HeroID;
            m_LevelHero.HeroLevel = m_NewAILevel.HeroLevel;
            HeroHP =  m_NewAILevel.hero_hp;
            // The strategy table is looked up by the level ID alone, not by LandID, and is later
            // played by CreateWaveSoldiers.
            m_waveStrategyTemplate = GameConf.Instance.GetAILevelWaveStrategyTemplateByID(iID);
        }
        else
        {
            HLog.LogError("[CTX]--------- AIPlayerController  m_NewAILevel is null!");
        }
        Init();
    }
    #region Init var

    /// <summary>
    /// Position in GameConf.Instance.AIPlayerActions for the scripted branch of
    /// ConfSoldierBigWaves; it wraps back to 0 after the last action.
    /// </summary>
    private int m_iActionIdx = 0;
    /// <summary>
    /// Countdown in seconds shared by two branches of ConfSoldierBigWaves: the AILevel branch sets
    /// it to 25 after each round, and the scripted branch sets it from a Sleep action or to 0.5
    /// when a spawn is blocked.
    /// </summary>
    private float m_fCurrentTimer = 0f;

    /// <summary>
    /// 创建AILevel怪的下一个时间点
    /// </summary>
    private float m_fNewCurrentTimer = 0f;

    /// <summary>
    /// AI数据
    /// </summary>
    private AIData m_AIData;

    /// <summary>
    /// 当前关卡的模板数据
    /// </summary>
    public AILevelTemplate AILevel;
    /// <summary>
    /// One flag per entry in m_NewAILevel.WaveEvents marks an event that has already fired, so that
    /// it fires only once. The array starts with 10 entries and grows when a level has more wave
    /// events.
    /// </summary>
    public bool[] AILevelActFlag = new bool[10];

    /// <summary>
    /// 当前关卡的模板数据 new数据格式
    /// </summary>
    public NewAILevelTemplate m_NewAILevel;

    /// <summary>
    /// 当前关卡AI可以出兵的列表
    /// </summary>
    private List<int> m_AILevelSoldiersList;

    /// <summary>
    /// 当前关卡的英雄模板数据
    /// </summary>
    public LevelHeroTemplate m_LevelHero = new LevelHeroTemplate();

    /// <summary>
    /// 当前第几波，从第一波开始！
    /// </summary>
    private int m_iCurrentWave = 1;
    /// <summary>
    /// 当前部队总排数
    /// </summary>
    private List<int> m_SumSoldiersList = new List<int>();

    /// <summary>
    /// 当前波的容量
    /// </summary>
    private int m_iCurrentWaveCapacity = 0;
    /// <summary>
    /// 教学关的时候固定12个小兵
    /// </summary>
    private int TutorialsoldierNum=12;
    
    #endregion
    /// <summary>
    /// 小兵战斗力参数
    /// </summary>
    public float m_XiaobingBeilv;
    /// <summary>
    /// Attack coefficient from the level template, as a percent divided by 100; it stays 0 unless
    /// the two-argument constructor found a template.
    /// </summary>
    public float m_Liliangxishu; 
    /// <summary>
    /// Defense coefficient, converted from a percent in the same way.
    /// </summary>
    public float m_Zhilixishu;
    /// <summary>
    /// Tizhixishu from the level template divided by 100, passed to GetSoldierAttributeByNPCAtt
    /// alongside the other two.
    /// </summary>
    public float m_Tizhixishu;
    /// <summary>
    /// True once the first tutorial popup has been shown and the player has not yet created a
    /// soldier; Start clears it.
    /// </summary>
    bool PopupTutorialMatched = false;
    /// <summary>
    /// 进攻节奏时间控制
    /// </summary>
    private List<SoldierWave> SoldierWavesList = new List<SoldierWave>();
    /// <summary>
    /// Wave strategy table for the level ID; null when no level template was found, in which case
    /// CreateWaveSoldiers ends straight away.
    /// </summary>
    AILevelWaveStrategyTemplate m_waveStrategyTemplate;
    /// <summary>
    /// Boss speech records added alongside boss waves in the AILevel branch, each stamped with the
    /// release time of its wave.
    /// </summary>
    private List<BossSpeak> m_BossSpeakList = new List<BossSpeak>();
    /// <summary>
    /// Lets TutorialMatchUpdate run its popup steps; it is cleared once the player has created a
    /// soldier and reset by Start.
    /// </summary>
    bool ActPopup = true;

    /// <summary>
    /// Resets per-match state, then reads whichever template is set, checking m_NewAILevel first
    /// and AILevel second. m_AILevelSoldiersList receives only the level's positive soldier IDs,
    /// which form the random draw pool. m_AISoldierIdList is appended to, never cleared here, and
    /// also gains event or boss IDs plus every extra ID that CollectExtraSoldierByNpcId reports for
    /// them. In an editor game it stops after the reset, leaving the new draw pool empty.
    /// </summary>
    public void Init()
    {
        m_fCurrentTimer = 0f;
        IsAIPlayer = true;
        PNetPlayer = null;
        m_AILevelSoldiersList = new List<int>();
        if (GameController.Instance.isEditorGame)
        {
            return;
        }
        if (m_NewAILevel != null)
        {
            // Only the first five soldier slots receive base info in SoldierBaseInfo_Array_Conf,
            // and the Length bound also covers templates with fewer than five. A missing NPC
            // template logs an error and leaves that slot as it was.
            for (int i = 0; i < 5 && i < m_NewAILevel.SoldierIDs.Length; ++i)
            {
                if (m_NewAILevel.SoldierIDs[i] > 0)
                {
                    NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(m_NewAILevel.SoldierIDs[i]);
                    if (t_NpcTemp == null)
                    {
                        HLog.LogError("no this npcTemplate m_NewAILevel.SoldierIDs[i]: " + m_NewAILevel.SoldierIDs[i]);
                    }
                    else
                    {
                        SoldierBaseInfo_Array_Conf[i] = NPCAttributeTemplate.GetSoldierBaseInfoFormNpc(t_NpcTemp);
                    }
                }
            }
            // Unlike the loop above, this loop covers every slot, so IDs past the fifth still join
            // the random draw pool.
            for (int i = 0; i < m_NewAILevel.SoldierIDs.Length; ++i)
            {
                if (m_NewAILevel.SoldierIDs[i] > 0)
                {
                    m_AILevelSoldiersList.Add(m_NewAILevel.SoldierIDs[i]);
                    m_AISoldierIdList.Add(m_NewAILevel.SoldierIDs[i]);
                }
            }
            // Any wave event with a positive m_EventPara1 adds that ID to the spawnable list.
            // These IDs never enter the random draw pool.
            for (int i = 0; i < m_NewAILevel.WaveEvents.Length; ++i)
            {
                if (m_NewAILevel.WaveEvents[i].m_EventPara1 > 0)
                {
                    m_AISoldierIdList.Add(m_NewAILevel.WaveEvents[i].m_EventPara1);
                }
            }
            // Extras are gathered into a HashSet first, so repeats among them collapse. They are
            // appended only after the loop, because adding to m_AISoldierIdList while enumerating
            // it with foreach would throw.
            HashSet<int> t_ExtraSoldiers = new HashSet<int>();
            foreach (int iSoldierID in m_AISoldierIdList)
            {
                HashSet<int> t_Collected = GameConf.Instance.CollectExtraSoldierByNpcId(iSoldierID, 0);
                foreach (int iExtraID in t_Collected)
                {
                    t_ExtraSoldiers.Add(iExtraID);
                }
            }
            if (t_ExtraSoldiers.Count > 0)
            {
                foreach (int iExtraID in t_ExtraSoldiers)
                {
                    m_AISoldierIdList.Add(iExtraID);
                }
            }
            // This default name is kept when the hero template cannot be found; otherwise it is
            // replaced by the string TotemString resolves from the hero's name ID.
            PlayerName = "LevelHero";
            if (m_LevelHero != null)
            {
                int iHeroID = m_LevelHero.HeroID;
                NPCHeroTemplate t_HeroTemp = GameConf.Instance.GetNPCHeroTemplateByID(iHeroID);
                if (t_HeroTemp != null)
                {
                    TotemString t_HeroName = new TotemString(t_HeroTemp.m_HeroName_ID);
                    PlayerName = t_HeroName.GetSystemString();
                    HLog.Log("((((((((((((((((((((((Hello player:" + Seat + " name:" + t_HeroName.GetSystemString() + " ID:" + iHeroID);
                }
            }
        }
        else if (AILevel != null)
        {
            // Older template path with the same steps as above, except that boss wave IDs take the
            // place of wave event IDs in the spawnable list.
            for (int i = 0; i < 5 && i < AILevel.SoldierIDs.Length; ++i)
            {
                if (AILevel.SoldierIDs[i] > 0)
                {
                    NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(AILevel.SoldierIDs[i]);
                    SoldierBaseInfo_Array_Conf[i] = NPCAttributeTemplate.GetSoldierBaseInfoFormNpc(t_NpcTemp);
                    HLog.Log(">>>push npc :" + AILevel.SoldierIDs[i]);
                }
            }
            for (int i = 0; i < AILevel.SoldierIDs.Length; ++i)
            {
                if (AILevel.SoldierIDs[i] > 0)
                {
                    m_AILevelSoldiersList.Add(AILevel.SoldierIDs[i]);
                    m_AISoldierIdList.Add(AILevel.SoldierIDs[i]);
                }
            }
            for (int i = 0; i < AILevel.BossWaves.Length; ++i)
            {
                if (AILevel.BossWaves[i].BossID > 0)
                {
                    m_AISoldierIdList.Add(AILevel.BossWaves[i].BossID);
                }
            }
            HashSet<int> t_ExtraSoldiers = new HashSet<int>();
            foreach (int iSoldierID in m_AISoldierIdList)
            {
                HashSet<int> t_Collected = GameConf.Instance.CollectExtraSoldierByNpcId(iSoldierID, 0);
                foreach (int iExtraID in t_Collected)
                {
                    t_ExtraSoldiers.Add(iExtraID);
                }
            }
            if (t_ExtraSoldiers.Count > 0)
            {
                foreach (int iExtraID in t_ExtraSoldiers)
                {
                    m_AISoldierIdList.Add(iExtraID);
                }
            }
            PlayerName = "LevelHero";
            if (m_LevelHero != null)
            {
                int iHeroID = m_LevelHero.HeroID;
                NPCHeroTemplate t_HeroTemp = GameConf.Instance.GetNPCHeroTemplateByID(iHeroID);
                if (t_HeroTemp != null)
                {
                    TotemString t_HeroName = new TotemString(t_HeroTemp.m_HeroName_ID);
                    PlayerName = t_HeroName.GetSystemString();
                    HLog.Log("((((((((((((((((((((((Hello player:" + Seat + " name:" + t_HeroName.GetSystemString() + " ID:" + iHeroID);
                }
            }
        }
    }

    /// <summary>
    /// Resets the timer and tutorial flags for a new match. Unless an AILevel with a non-empty pool
    /// is set or this is an editor game, it records the ID from every "Soldier &lt;id&gt;" entry of
    /// GameConf.Instance.AIPlayerActions in m_AISoldierIdList. It then starts CreateWaveSoldiers as
    /// a coroutine on GameController.
    /// </summary>
    public override void Start()
    {
        m_fCurrentTimer = 0f;
        IsAIPlayer = true;
        PNetPlayer = null;
        PopupTutorialMatched = false;
        ActPopup = true;
        // In this case nothing happens here and no coroutine is started.
        if ((this.AILevel != null && this.m_AILevelSoldiersList.Count > 0) 
            ||GameController.Instance.isEditorGame)
        {
        }
        else
        {
            for (int i = 0; i < GameConf.Instance.AIPlayerActions.Length; ++i)
            {
                string t_ActionParams = GameConf.Instance.AIPlayerActions[i];

                // Entries are space-separated, so "Soldier 12" splits into "Soldier" and "12";
                // int.Parse throws if the second token is not a number.
                string[] t_aParams = t_ActionParams.Split(' ');
                if (t_aParams[0] == "Soldier")
                {
                    // 生产兵符
                    int iSoldierID = int.Parse(t_aParams[1]);
                    m_AISoldierIdList.Add(iSoldierID);
                }
            }

            GameController.Instance.StartCoroutine(CreateWaveSoldiers());
        }
    }
    /// <summary>
    /// Takes the block of five that belongs to wave number seq out of the ordered list and pairs it
    /// with its release time. With 12 IDs, seq 2 takes indices 10 and 11, and seq 3 would give an
    /// empty wave. The IDs are copied into a new list, so later changes to the source do not alter
    /// the wave.
    /// </summary>
    public SoldierWave MakeWave(List<int> m_WaveSoldiersList,int seq,float acttime)
    {
        List<int> tmpSoldierList = new List<int>();
        for (int j = seq * 5; j < (seq + 1) * 5; j++)
        {
            if (m_WaveSoldiersList.Count > j)
            {
                tmpSoldierList.Add(m_WaveSoldiersList[j]);
            }
        }
        SoldierWave Wave = new SoldierWave(acttime, tmpSoldierList);
        return Wave;

    }
    /// <summary>
    /// Does nothing until GameController allows both play and AI creation, and does nothing in a
    /// normal-mode editor game. Otherwise it hands fDelta to NewLevelCreateSoldierWave, which does
    /// not use it.
    /// </summary>
    public override void Update(float fDelta)
    {
        if (!GameController.Instance.CanPlay || !GameController.Instance.canAICreate)
            return;
        if (GameController.Instance.isEditorGame && GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
        {
            return;
        }
        NewLevelCreateSoldierWave(fDelta);
    }
    /// <summary>
    /// Tutorial match: each soldier recorded by the player's headquarters prompts one AI spawn,
    /// until the TutorialsoldierNum quota of 12 is used up. Seats are fixed here: the player's
    /// headquarters is party 0 seat 0, and the AI's is party 1 seat 1. After 10 seconds of play it
    /// shows the first tutorial step once, then hides it when the player first creates a soldier.
    /// </summary>
    public void TutorialMatchUpdate(float fDelta)
    {
        // On every call, any MapOpentimer below 100 is replaced by float.MaxValue.
        if (GameController.Instance.MapOpentimer < 100)
        {
            GameController.Instance.MapOpentimer = float.MaxValue;
        }
        HeadquarterController t_MyHeadquarterController = GameController.Instance.GetHeaderquarter(0, 0);
        HeadquarterController t_AIHeadquarterController = GameController.Instance.GetHeaderquarter(1, 1);
        // The popup shows once DurationTime passes 10 and is hidden through ScreenHide(false) when
        // the first record appears. If the player creates a soldier before the popup, the block
        // below clears both flags and the popup never shows.
        if (ActPopup) 
        {
            if (GameController.Instance.DurationTime > 10 && !PopupTutorialMatched)
            {
                PopupTutorialMatched = true;
                uiNewTutorialPracticeMgr.Instance.ShowTutorialStep(100, 0);//弹出第一波教学                
            }
            if (PopupTutorialMatched && t_MyHeadquarterController.CreateRecord.Count > 0)
            {
                PopupTutorialMatched = false;
                ActPopup = false;
                uiNewTutorialPracticeMgr.Instance.ScreenHide(false); //刷新战场取消布兵的木偶颜色
            }
        }
        if (t_MyHeadquarterController.CreateRecord.Count>0) 
        {
            PopupTutorialMatched = false;
            ActPopup = false;
        }
        // Each successful spawn consumes the oldest record and one unit of quota, so the AI
        // answers soldier for soldier. While the AI headquarters already lists 12 soldiers,
        // records stay queued and are answered on later calls.
        if (t_MyHeadquarterController.CreateRecord.Count > 0 && TutorialsoldierNum>0)
        {
            // Fixed fallback NPC ID, replaced by a random pick from the level pool when an AILevel
            // with soldiers is set.
            int t_NPCid = 5015;
            if (this.AILevel != null && this.m_AILevelSoldiersList.Count > 0)
            {
                int t_ramdIndex = InGameTools.SelfRandomRange(0, (m_AILevelSoldiersList.Count-1));
                t_NPCid = m_AILevelSoldiersList[t_ramdIndex];
            }
            if (t_AIHeadquarterController.Soldiers.Count < 12)
            {
                // Only a successful CreateSoldier consumes the record, so a failed attempt is
                // tried again on a later call.
                if (t_AIHeadquarterController.CreateSoldier(t_NPCid, true, true))
                {
                    t_MyHeadquarterController.CreateRecord.RemoveAt(0);
                    TutorialsoldierNum--;
                }
            }             
        }
                
    }
    /// <summary>
    /// Schedules soldiers in one of three modes, chosen by which template is set. With m_NewAILevel
    /// or AILevel, it builds a power-budgeted wave list that mixes near and far soldiers. It then
    /// splits that list into SoldierWave blocks of five with release times, which
    /// LevelCreateSoldierWave sends later; the AILevel mode also adds a boss and waits 25 seconds
    /// between rounds. With neither template, it steps through the text script in
    /// GameConf.Instance.AIPlayerActions.
    /// </summary>
    public void ConfSoldierBigWaves(float fDelta)
    {
        if (m_NewAILevel != null)
        {
            if (m_fNewCurrentTimer <= GameController.Instance.DurationTime)
            {
                TotemTools.ProfilerBeginSample("AI player 1");
                if (m_AILevelSoldiersList.Count > 0)
                {
                    int iSoldierWave = 0;
                    m_SumSoldiersList.Clear();
                    // The parameterless MakeWaveList uses m_iCurrentWaveCapacity as its budget;
                    // the list is cleared and then replaced, so the field holds the latest round.
                    m_SumSoldiersList = MakeWaveList();
                    if (m_SumSoldiersList.Count > 0)
                    {
                        // Number of five-soldier blocks, rounded up: 7 IDs give 1 + 6/5 = 2, 10
                        // IDs give 2, and 11 IDs give 3.
                        iSoldierWave = 1 + (m_SumSoldiersList.Count - 1) / 5;
                    }

                    //创建士兵以及延时开始    
                    float actTime = Time.time;
                    int WaveSeq = 0;
                    // Release times count from Time.time. A single block goes out after 15 s; two
                    // blocks go out at +5 s and +20 s; three or more go out one after another at
                    // +5, +10, +15 s and so on. A count of 0 falls to the default case and
                    // schedules nothing.
                    switch (iSoldierWave)
                    {
                        case 1:
                            actTime += 15f;
                            SoldierWave Wave1 = MakeWave(m_SumSoldiersList, WaveSeq, actTime);
                            SoldierWavesList.Add(Wave1);
                            break;
                        case 2:
                            actTime += 5f;
                            SoldierWave Wave = MakeWave(m_SumSoldiersList, WaveSeq, actTime);
                            SoldierWavesList.Add(Wave);
                            WaveSeq++;
                            actTime += 15f;
                            Wave = MakeWave(m_SumSoldiersList, WaveSeq, actTime);
                            SoldierWavesList.Add(Wave);
                            break;
                        default:                                                                                 //创建现在写死 多于二波一起上
                            for (; WaveSeq * 5 < m_SumSoldiersList.Count; WaveSeq++)
                            {
                                actTime += 5f;
                                Wave = MakeWave(m_SumSoldiersList, WaveSeq, actTime);
                                SoldierWavesList.Add(Wave);
                            }
                            break;
                    }
                    m_iCurrentWave++;
                }
                TotemTools.ProfilerEndSample();
            }
        }
        else if (this.AILevel != null)
        {
            // A round starts when the countdown is at or below zero; otherwise the else branch
            // counts it down by fDelta.
            if (m_fCurrentTimer <= 0)
            {

                TotemTools.ProfilerBeginSample("AI player 1");

                if (this.AILevel != null && this.m_AILevelSoldiersList.Count > 0)
                {
                    int iSoldierWave = 0;
                    m_SumSoldiersList.Clear();
                    // A special wave scales the base capacity by a percent parameter, which is
                    // treated as 100 when it falls below TMath.Epsilon. For example, WaveCapacity
                    // 200 with parameter 150 gives (int)(200 * 150 / 100) = 300.
                    if (GameConf.Instance.isSpecialWave(m_iCurrentWave, AILevel))
                    {
                        int iAppearWavePara = GameConf.Instance.GetSpecialWavePara(m_iCurrentWave, AILevel);
                        if (iAppearWavePara < TMath.Epsilon)
                        {
                            iAppearWavePara = 100;
                        }
                        m_iCurrentWaveCapacity = (int)(AILevel.WaveCapacity * (float)iAppearWavePara / 100.0f);
                    }
                    else
                    {
                        m_iCurrentWaveCapacity = AILevel.WaveCapacity;
                    }
                    int iCurWavePowerCount = 0;
                    // Random draws, with replacement, add soldiers until their summed combat power
                    // reaches the capacity, capped at 21 draws because the counter runs from 20
                    // down to 0 inclusive. A draw whose NPC or attribute data is missing is still
                    // added to the list but adds no power.
                    int iLoopCount = 20;//从算法上可以死循环的问题，防止编辑器卡死
                    while (iCurWavePowerCount < m_iCurrentWaveCapacity && iLoopCount >= 0)
                    {
                        --iLoopCount;

                        int index = InGameTools.SelfRandomRange(0, m_AILevelSoldiersList.Count - 1);
                        int iSoldierID = m_AILevelSoldiersList[index];
                        m_SumSoldiersList.Add(iSoldierID);
                        NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(iSoldierID);
                        float fXiaobingXishu = AILevel.XiaobingXishu / 100.0f;
                        SoldierAttribute t_SoldierAtt = GameConf.Instance.GetSoldierAttributeByNPCAtt(t_NpcTemp, fXiaobingXishu);
                        if (t_NpcTemp != null && t_SoldierAtt != null)
                        {
                            iCurWavePowerCount += uiAttachment.GetXiaobingZhandouli(t_SoldierAtt);
                        }
                        else
                        {
                            HLog.LogWarning("Can not find GetNpcTemplateByID(SoldierID):" + iSoldierID);
                            continue;
                        }
                    }
                    if (m_SumSoldiersList.Count > 0)
                    {
                        iSoldierWave = 1 + (m_SumSoldiersList.Count - 1) / 5;
                    }

                    //对产出排序分类
                    List<int> Way0SoldierList = new List<int>();
                    // Split by attack type: NearAttack soldiers go to Way0 and every other type to
                    // Way1. IDs that lack an NPC or base attribute template are dropped here.
                    List<int> Way1SoldierList = new List<int>();                    
                    foreach (int i in m_SumSoldiersList)
                    {
                        NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(i);
                        if (t_NpcTemp == null)
                        {
                            continue;
                        }
                        SoldierBaseAttributeTemplate t_SoldierBaseAttributeTemplate = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(t_NpcTemp.soldier_id);
                        if (t_SoldierBaseAttributeTemplate == null)
                        {
                            continue;
                        }
                        if (t_SoldierBaseAttributeTemplate.attack_type == AttackType.NearAttack)
                        {
                            Way0SoldierList.Add(i);
                        }
                        else
                        {
                            Way1SoldierList.Add(i);
                        }
                    }
                    m_SumSoldiersList.Clear();
                    // Interleaves in blocks of five: up to 2 near soldiers, then up to 3 far,
                    // falling back to whichever side still has soldiers, so each pass takes
                    // exactly one ID. For example, near N1 N2 N3 with far F1 F2 F3 gives N1 N2 F1
                    // F2 F3 N3.
                    int NearChoose = 2, FarChoose = 3;
                    int Sum = 5;
                    while (Way0SoldierList.Count > 0 || Way1SoldierList.Count > 0)
                    {
                        bool bNearChosen = false;
                        if (NearChoose > 0 || Way1SoldierList.Count <= 0)//若另外一路空 但是这一路不空 还是选上去
                        {
                            if (Way0SoldierList.Count > 0)
                            {
                                NearChoose--;
                                m_SumSoldiersList.Add(Way0SoldierList[0]);
                                Way0SoldierList.RemoveAt(0);
                                bNearChosen = true;
                            }
                        }
                        if (!bNearChosen && (FarChoose > 0 || Way0SoldierList.Count <= 0))
                        {
                            if (Way1SoldierList.Count > 0)
                            {
                                FarChoose--;
                                m_SumSoldiersList.Add(Way1SoldierList[0]);
                                Way1SoldierList.RemoveAt(0);
                            }
                        }
                        // After five picks the quotas reset for the next block, which lines up
                        // with the five-per-wave slices MakeWave takes.
                        --Sum;
                        if (Sum <= 0)
                        {
                            Sum = 5;
                            NearChoose = 2;
                            FarChoose = 3;
                        }
                    }

                    int iBossID = -1;
                    // A boss defined for this wave number joins only the first block released this
                    // round. Its speech goes into m_BossSpeakList, stamped with that block's
                    // release time.
                    BossWave t_Bossemp = GameConf.Instance.TryGetBossWave(m_iCurrentWave, AILevel);
                    BossSpeak ch = new BossSpeak();
                    if (t_Bossemp != null)
                    {
                        iBossID = t_Bossemp.BossID;
                        ch.iBossID = iBossID;
                        ch.strBossSpeak = t_Bossemp.BossSpeak;
                    }


                    //创建士兵以及延时开始    
                    float actTime = Time.time;
                    int WaveSeq = 0;
                    // Same release schedule as the m_NewAILevel branch above.
                    switch (iSoldierWave)
                    {
                        case 1:
                            actTime += 15f;
                            SoldierWave Wave1 = MakeWave(m_SumSoldiersList, WaveSeq, actTime);
                            if (iBossID > 0)
                            {
                                Wave1.SoldierList.Add(iBossID);
                                ch.fTime = actTime;
                                m_BossSpeakList.Add(ch);
                            }
                            SoldierWavesList.Add(Wave1);
                            break;
                        case 2:
                            actTime += 5f;
                            SoldierWave Wave = MakeWave(m_SumSoldiersList, WaveSeq, actTime);
                            if (iBossID > 0)
                            {
                                Wave.SoldierList.Add(iBossID);
                                ch.fTime = actTime;
                                m_BossSpeakList.Add(ch);
                            }
                            SoldierWavesList.Add(Wave);
                            WaveSeq++;
                            actTime += 15f;
                            Wave = MakeWave(m_SumSoldiersList, WaveSeq, actTime);
                            SoldierWavesList.Add(Wave);
                            break;
                        default:                                                                                     //创建现在写死 多于二波一起上
                            for (; WaveSeq * 5 < m_SumSoldiersList.Count; WaveSeq++)
                            {
                                actTime += 5f;
                                Wave = MakeWave(m_SumSoldiersList, WaveSeq, actTime);
                                if (WaveSeq == 0 && iBossID > 0)
                                {
                                    Wave.SoldierList.Add(iBossID);
                                    ch.fTime = actTime;
                                    m_BossSpeakList.Add(ch);
                                }
                                    
                                SoldierWavesList.Add(Wave);
                            }
                            break;
                    }
                    //创建士兵以及延时结束
                    m_iCurrentWave++;//下一波
                    // The next round starts 25 seconds later, as counted down by fDelta. A round
                    // with an empty pool resets neither this timer nor m_iCurrentWave, so it is
                    // tried again on the next call.
                    m_fCurrentTimer = 25.0f;
                }
                TotemTools.ProfilerEndSample();
            }
            else
            {
                m_fCurrentTimer -= fDelta;
            }
        }
        else
        {
            // Scripted mode needs the timer below zero, so starting from 0 the first action runs
            // only after one decrement, on the second call.
            if (m_fCurrentTimer < 0f)
            {
                TotemTools.ProfilerBeginSample("AI player 2");
                // 某个行为已经结束，重新载入一个行为！！！
                string t_AIAction = GameConf.Instance.AIPlayerActions[m_iActionIdx];
                HLog.Log("Hello action is " + t_AIAction);
                // Only Soldier and Sleep actions advance m_iActionIdx, wrapping to 0 after the
                // last entry.
                string[] t_aParams = t_AIAction.Split(' ');

                if (t_aParams[0] == "Soldier")
                {
                    HeadquarterController t_TargetHeadquarterController = GameController.Instance.GetHeaderquarter(this.m_iParty, this.Seat);
                    if ((bool)t_TargetHeadquarterController)
                    {
                        int iSoldierID = int.Parse(t_aParams[1]);
                        NPCAttributeTemplate t_NpcTemplate = GameConf.Instance.GetNpcTemplateByID(iSoldierID);
                        // A soldier that cannot be created yet is tried again after 0.5 s with the
                        // same action index.
                        if (!t_TargetHeadquarterController.CanCreatemonster(t_NpcTemplate.soldier_id, iSoldierID))
                        {
                            m_fCurrentTimer = 0.5f;
                            TotemTools.ProfilerEndSample();
                            return;
                        }
						// Spawning goes through the net event system; the event carries the seat,
						// the party and the soldier ID.
						NetEventGameProduceSoldier t_NetEvent =
						(NetEventGameProduceSoldier)NetEvent.CreateNetEvent(40008);
                        t_NetEvent.m_iSeat = Seat;
                        t_NetEvent.m_iParty = Party;
                        t_NetEvent.m_iSoldierID = int.Parse(t_aParams[1]);
                        NetEventManager.Instance.SendNetEvent(t_NetEvent);

                        // The timer is not reset after a Soldier action, so it stays below zero
                        // and the next action runs on the following call.
                        ++m_iActionIdx;
                        if (m_iActionIdx == GameConf.Instance.AIPlayerActions.Length)
                        {
                            // 从头开始
                            m_iActionIdx = 0;
                        }
                    }
                }
                else if (t_aParams[0] == "Sleep")
                {
                    // Sleep takes milliseconds, so "Sleep 1500" waits 1.5 s.
                    m_fCurrentTimer = float.Parse(t_aParams[1]) / 1000.0f;
                    
                    ++m_iActionIdx;
                    if (m_iActionIdx == GameConf.Instance.AIPlayerActions.Length)
                    {
                        // 从头开始
                        m_iActionIdx = 0;
                    }
                    TotemTools.ProfilerEndSample();
                    return;

                }
                else
                {
                    // 调用函数
                    MethodInfo t_MethodInfo = this.GetType().GetMethod(t_aParams[0]);
                    // Any other first token is looked up by name with Type.GetMethod(string),
                    // which searches public methods only. The method is invoked with no arguments,
                    // or with the second token as a single string argument; an unknown name does
                    // nothing.
                    if (t_MethodInfo != null)
                    {
                        if (t_aParams.Length == 1)
                        {
                            t_MethodInfo.Invoke(this, null);
                        }
                        else
                        {
                            t_MethodInfo.Invoke(this, new object[] { t_aParams[1] });
                        }
                    }


                }

                TotemTools.ProfilerEndSample();
            }
            else
            {
                m_fCurrentTimer -= fDelta;
            }
        }
    }

    /// <summary>
    /// Releases scheduled waves: each SoldierWave whose ActTime is earlier than Time.time sends one
    /// queued produce event per soldier the headquarters can create. The wave is then removed
    /// whether or not anything was sent, so blocked soldiers are dropped, not retried. j advances
    /// only past waves still waiting, because RemoveAt shifts the next wave into slot j. The same
    /// pass runs for m_NewAILevel and for AILevel, so with both set the second pass finds only
    /// waves still pending.
    /// </summary>
    public void LevelCreateSoldierWave(float fDelta)
    {
        if(m_NewAILevel != null && SoldierWavesList.Count > 0)
        {
            for (int j = 0; j < SoldierWavesList.Count;)
            {
                if (SoldierWavesList[j].ActTime < Time.time)
                {
                    HeadquarterController t_TargetHeadquarterController = GameController.Instance.GetHeaderquarter(m_iParty, Seat);
                    if ((bool)t_TargetHeadquarterController)
                    {
                        foreach (int SoldierID in SoldierWavesList[j].SoldierList)
                        {
                            NPCAttributeTemplate t_NpcTemplate = GameConf.Instance.GetNpcTemplateByID(SoldierID);
                            // SoldierID > 0 is tested first, so soldier_id is read from the
                            // template only for positive IDs; boss IDs appended to a wave go
                            // through the same check.
                            if (
                            !(SoldierID > 0 && t_TargetHeadquarterController.CanCreatemonster(t_NpcTemplate.soldier_id, SoldierID))
                            )
                            {
                                continue;
                            }
                            NetEventGameProduceSoldier t_NetEvent =
                            (NetEventGameProduceSoldier)NetEvent.CreateNetEvent(40008);
                            t_NetEvent.m_iSeat = Seat;
                            t_NetEvent.m_iParty = Party;
                            t_NetEvent.m_iSoldierID = SoldierID;
                            // This path sets m_isQueued to 1, while the scripted Soldier action in
                            // ConfSoldierBigWaves leaves it at its default.
                            t_NetEvent.m_isQueued = 1;
                            NetEventManager.Instance.SendNetEvent(t_NetEvent);
                        }
                    }
                    SoldierWavesList.RemoveAt(j);
                }
                else j++;
            }
        }
        if(AILevel!= null && SoldierWavesList.Count > 0)
        {
            for (int j = 0; j < SoldierWavesList.Count;)
            {
                if (SoldierWavesList[j].ActTime < Time.time)
                {
                    HeadquarterController t_TargetHeadquarterController = GameController.Instance.GetHeaderquarter(m_iParty, Seat);
                    if ((bool)t_TargetHeadquarterController)
                    {
                        foreach (int SoldierID in SoldierWavesList[j].SoldierList)
                        {
                            NPCAttributeTemplate t_NpcTemplate = GameConf.Instance.GetNpcTemplateByID(SoldierID);
                            if(
                            !(SoldierID > 0  && t_TargetHeadquarterController.CanCreatemonster(t_NpcTemplate.soldier_id, SoldierID))
                            )
                            {
                                continue;
                            }
                            NetEventGameProduceSoldier t_NetEvent =
                            (NetEventGameProduceSoldier)NetEvent.CreateNetEvent(40008);
                            t_NetEvent.m_iSeat = Seat;
                            t_NetEvent.m_iParty = Party;
                            t_NetEvent.m_iSoldierID = SoldierID;
                            t_NetEvent.m_isQueued = 1;
                            NetEventManager.Instance.SendNetEvent(t_NetEvent);
                        }
                    }
                    SoldierWavesList.RemoveAt(j);
                }
                else j++;
            }
        }
    }

    /// <summary>
    /// 构建一波士兵列表:攻击方式交叉排列
    /// </summary>
    /// <param name="iCurrentWaveCapacity"></param>
    /// <returns></returns>
    public List<int> MakeWaveList(int iCurrentWaveCapacity)
    {
        // Same draw, split and interleave as the AILevel round in ConfSoldierBigWaves, but the
        // budget is passed in and soldiers are priced with m_XiaobingBeilv and the three level
        // coefficients. Callers check that m_AILevelSoldiersList is non-empty before calling, and
        // a budget of 0 or less returns an empty list.
        List<int> l_AllSoldierWave = new List<int>();
        int iCurWavePowerCount = 0;
        int iLoopCount = 20;//从算法上可以死循环的问题，防止编辑器卡死
        // For example, a budget of 300 with soldiers worth 120 each stops after three draws, at
        // totals of 120, 240 and 360.
        while (iCurWavePowerCount < iCurrentWaveCapacity && iLoopCount >= 0)
        {
            --iLoopCount;

            int index = InGameTools.SelfRandomRange(0, m_AILevelSoldiersList.Count - 1);
            int iSoldierID = m_AILevelSoldiersList[index];
            l_AllSoldierWave.Add(iSoldierID);
            NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(iSoldierID);
            SoldierAttribute t_SoldierAtt = GameConf.Instance.GetSoldierAttributeByNPCAtt(t_NpcTemp, m_XiaobingBeilv,m_Liliangxishu, m_Zhilixishu, m_Tizhixishu);
            if (t_NpcTemp != null&& t_SoldierAtt!=null)
            {
                iCurWavePowerCount += uiAttachment.GetXiaobingZhandouli(t_SoldierAtt);
            }
            else
            {
                HLog.LogWarning("Can not find GetNpcTemplateByID(SoldierID):" + iSoldierID);
                continue;
            }
        }

        //对产出排序分类
        List<int> Way0SoldierList = new List<int>();
        List<int> Way1SoldierList = new List<int>();
        foreach (int i in l_AllSoldierWave)
        {
            NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(i);
            if (t_NpcTemp == null)
            {
                continue;
            }
            SoldierBaseAttributeTemplate t_SoldierBaseAttributeTemplate = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(t_NpcTemp.soldier_id);
            if (t_SoldierBaseAttributeTemplate == null)
            {
                continue;
            }
            if (t_SoldierBaseAttributeTemplate.attack_type == AttackType.NearAttack)
            {
                Way0SoldierList.Add(i);
            }
            else
            {
                Way1SoldierList.Add(i);
            }
        }
        l_AllSoldierWave.Clear();
        int NearChoose = 2, FarChoose = 3;
        int Sum = 5;
        // Same two-near, three-far interleave per block of five as in ConfSoldierBigWaves.
        while (Way0SoldierList.Count > 0 || Way1SoldierList.Count > 0)
        {
            bool bNearChosen = false;
            if (NearChoose > 0 || Way1SoldierList.Count <= 0)//若另外一路空 但是这一路不空 还是选上去
            {
                if (Way0SoldierList.Count > 0)
                {
                    NearChoose--;
                    l_AllSoldierWave.Add(Way0SoldierList[0]);
                    Way0SoldierList.RemoveAt(0);
                    bNearChosen = true;
                }
            }
            if (!bNearChosen && (FarChoose > 0 || Way0SoldierList.Count <= 0))
            {
                if (Way1SoldierList.Count > 0)
                {
                    FarChoose--;
                    l_AllSoldierWave.Add(Way1SoldierList[0]);
                    Way1SoldierList.RemoveAt(0);
                }
            }
            --Sum;
            if (Sum <= 0)
            {
                Sum = 5;
                NearChoose = 2;
                FarChoose = 3;
            }
        }

        return l_AllSoldierWave;
    }

    /// <summary>
    /// 构建一波士兵列表:攻击方式交叉排列，关卡关卡的方式
    /// </summary>
    /// <returns></returns>
    public List<int> MakeWaveList()
    {
        // Same as the overload above, except that the budget is the m_iCurrentWaveCapacity field;
        // ConfSoldierBigWaves uses this version for m_NewAILevel.
        List<int> l_AllSoldierWave = new List<int>();
        int iCurWavePowerCount = 0;

        int iLoopCount = 20;//从算法上可以死循环的问题，防止编辑器卡死
        while (iCurWavePowerCount < m_iCurrentWaveCapacity && iLoopCount >= 0)
        {
            --iLoopCount;

            int index = InGameTools.SelfRandomRange(0, m_AILevelSoldiersList.Count - 1);
            int iSoldierID = m_AILevelSoldiersList[index];
            l_AllSoldierWave.Add(iSoldierID);
            NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(iSoldierID);
            SoldierAttribute t_SoldierAtt = GameConf.Instance.GetSoldierAttributeByNPCAtt(t_NpcTemp, m_XiaobingBeilv, m_Liliangxishu, m_Zhilixishu, m_Tizhixishu);
            if (t_NpcTemp != null && t_SoldierAtt != null)
            {
                iCurWavePowerCount += uiAttachment.GetXiaobingZhandouli(t_SoldierAtt);
            }
            else
            {
                HLog.LogWarning("Can not find GetNpcTemplateByID(SoldierID):" + iSoldierID);
                continue;
            }
        }

        //对产出排序分类
        List<int> Way0SoldierList = new List<int>();
        List<int> Way1SoldierList = new List<int>();
        foreach (int i in l_AllSoldierWave)
        {
            NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(i);
            if (t_NpcTemp == null)
            {
                continue;
            }
            SoldierBaseAttributeTemplate t_SoldierBaseAttributeTemplate = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(t_NpcTemp.soldier_id);
            if (t_SoldierBaseAttributeTemplate == null)
            {
                continue;
            }
            if (t_SoldierBaseAttributeTemplate.attack_type == AttackType.NearAttack)
            {
                Way0SoldierList.Add(i);
            }
            else
            {
                Way1SoldierList.Add(i);
            }
        }
        l_AllSoldierWave.Clear();
        int NearChoose = 2, FarChoose = 3;
        int Sum = 5;
        while (Way0SoldierList.Count > 0 || Way1SoldierList.Count > 0)
        {
            bool bNearChosen = false;
            if (NearChoose > 0 || Way1SoldierList.Count <= 0)//若另外一路空 但是这一路不空 还是选上去
            {
                if (Way0SoldierList.Count > 0)
                {
                    NearChoose--;
                    l_AllSoldierWave.Add(Way0SoldierList[0]);
                    Way0SoldierList.RemoveAt(0);
                    bNearChosen = true;
                }
            }
            if (!bNearChosen && (FarChoose > 0 || Way0SoldierList.Count <= 0))
            {
                if (Way1SoldierList.Count > 0)
                {
                    FarChoose--;
                    l_AllSoldierWave.Add(Way1SoldierList[0]);
                    Way1SoldierList.RemoveAt(0);
                }
            }
            --Sum;
            if (Sum <= 0)
            {
                Sum = 5;
                NearChoose = 2;
                FarChoose = 3;
            }
        }

        return l_AllSoldierWave;
    }
    /// <summary>
    /// 按照节奏创建小兵的列表；
    /// </summary>
    public IEnumerator CreateWaveSoldiers()
    {
        // Plays m_waveStrategyTemplate until the game ends. For each entry it waits out any Pause,
        // waits time_piece seconds, then waits again in 0.5 s steps while paused. It then sends
        // soldierNum queued produce events for each of the entry's first length pairs.
        // soldierIndex is 1-based into m_AILevelSoldiersList, so 1 means the first pool soldier,
        // and an out-of-range value only logs a warning.
        int wave_index = 0;
        if (m_waveStrategyTemplate == null)
        {
            HLog.LogWarning("AIPlayerController CreateWaveSoldiers wave strategy template is null");
            yield break;
        }
        while (!GameController.Instance.IsGameOver())
        {
            // Ends the coroutine if the index leaves wave_array, which can happen when length or
            // index_loop_start disagree with the array's size.
            if (wave_index < 0 || wave_index >= m_waveStrategyTemplate.wave_array.Count)
            {
                HLog.LogWarning("AIPlayerController CreateWaveSoldiers wave_index is out of range, " + wave_index + ", wave count "+ m_waveStrategyTemplate.wave_array.Count);
                break;
            }
            WaveInfo info = m_waveStrategyTemplate.wave_array[wave_index];
            while (Pause)
            {
                // In a Unity coroutine, yield return 1 waits one frame.
                yield return 1;
            }
            yield return new WaitForSeconds(info.time_piece);
            while (Pause)
            {
                yield return new WaitForSeconds(0.5f);
            }
			
            for (int i = 0; i < info.length; i++)
            {
                Pair pairInfo = info.soldier_info[i];
                for (int j = 0; j < pairInfo.soldierNum; j++)
                {
					NetEventGameProduceSoldier t_NetEvent =
					(NetEventGameProduceSoldier)NetEvent.CreateNetEvent(40008);
                    t_NetEvent.m_iSeat = Seat;
                    t_NetEvent.m_iParty = Party;
                    if (pairInfo.soldierIndex - 1 >= 0 && pairInfo.soldierIndex - 1 < m_AILevelSoldiersList.Count)
                    {
                        t_NetEvent.m_iSoldierID = m_AILevelSoldiersList[pairInfo.soldierIndex - 1];
                        t_NetEvent.m_isQueued = 1;
                        NetEventManager.Instance.SendNetEvent(t_NetEvent);
                    }
                    else
                        HLog.LogWarning("info.soldierIndex:" + pairInfo.soldierIndex
                            + " NOT Correct! info Index:" + i + " wave_index:" + wave_index
                            + " iID:" + m_waveStrategyTemplate.ID);
                }
            }
            // After the last of length entries, an index_loop_start of 0 ends the coroutine. Any
            // other value is 1-based, so length 5 with index_loop_start 3 replays entries 3 to 5
            // (indices 2 to 4) until the game ends.
            wave_index++;
            if (wave_index >= m_waveStrategyTemplate.length)
            {
                if (m_waveStrategyTemplate.index_loop_start == 0)
                    break;

                wave_index = m_waveStrategyTemplate.index_loop_start - 1;
            }
        }
    }

    /// <summary>
    /// 根据新的节奏表创建小兵
    /// </summary>
    /// <param name="fDelta"></param>
    public void NewLevelCreateSoldierWave(float fDelta)
    {
        // On each call, checks every wave event of m_NewAILevel and fires each at most once. Time
        // events fire when DurationTime passes m_TriggerPara1; Hprate events fire when the AI
        // headquarters is alive and at or below that percent of its original HP. Firing sends
        // produce events at once instead of scheduling SoldierWave entries.
        if(m_NewAILevel != null)
        {
            // Array.Resize keeps the flags already set and adds false entries, so a level with 14
            // events grows the array from 10 to 14 without re-firing earlier events.
            if (AILevelActFlag.Length < m_NewAILevel.WaveEvents.Length)
            {
                System.Array.Resize(ref AILevelActFlag, m_NewAILevel.WaveEvents.Length);
            }
            for(int i = 0; i < m_NewAILevel.WaveEvents.Length; ++i)
            {
                WaveEvent t_waveEvent = m_NewAILevel.WaveEvents[i];

                if (t_waveEvent.m_TriggerCondition == TriggerConditionType.unknown) continue;
                bool bAct = false;
                // 关卡行为
                if (!AILevelActFlag[i])
                {
                    // The flag is set as soon as the trigger matches, before the headquarters
                    // check below, so an event that finds the headquarters gone is used up without
                    // spawning.
                    if (t_waveEvent.m_TriggerCondition == TriggerConditionType.time && (t_waveEvent.m_TriggerPara1 < GameController.Instance.DurationTime))
                    {
                        // 如果到时间先判断主基地是否存在！！！
                        bAct = true;
                        AILevelActFlag[i] = true;
                    }
                    else if(t_waveEvent.m_TriggerCondition == TriggerConditionType.Hprate)
                    {
                        HeadquarterController t_TargetHeadquarterController = GameController.Instance.GetHeaderquarter(m_iParty, Seat);
                        // For example, OriHp 1000 with m_TriggerPara1 50 fires once Hp is 500 or
                        // less.
                        if ((bool)t_TargetHeadquarterController && !t_TargetHeadquarterController.IsDie &&
                            t_TargetHeadquarterController.Hp <= t_TargetHeadquarterController.OriHp*t_waveEvent.m_TriggerPara1/100.0f)
                        {
                            bAct = true;
                            AILevelActFlag[i] = true;
                        }
                    }
                }

                if(bAct)
                {
                    // Fetched again here because time events do not fetch the headquarters during
                    // the trigger check.
                    HeadquarterController t_TargetHeadquarterController = GameController.Instance.GetHeaderquarter(m_iParty, Seat);
                    if (!(bool)t_TargetHeadquarterController || t_TargetHeadquarterController.IsDie)
                    {
                        continue;
                    }

                    if (t_waveEvent.m_WaveEventType == WaveEventType.Soldier)
                    {
                        // A positive m_EventPara1 names one soldier to repeat, and m_EventPara2 is
                        // then a combat-power budget, not a count. Power is added before each send
                        // and checked only afterwards, so a budget of 300 with a soldier worth 120
                        // sends three soldiers (120, 240, 360). A missing template stops the loop
                        // before anything more is sent.
                        if (t_waveEvent.m_EventPara1 > 0)
                        {
                            int SoldierID = t_waveEvent.m_EventPara1;
                            if (SoldierID <= 0)
                            {
                                continue;
                            }
                            int iDeltaNumber = 0;
                            while (iDeltaNumber < t_waveEvent.m_EventPara2)
                            {
                                NPCAttributeTemplate t_NpcTemp = GameConf.Instance.GetNpcTemplateByID(SoldierID);
                                // Priced with a multiplier of 1 in place of m_XiaobingBeilv.
                                SoldierAttribute t_SoldierAtt = GameConf.Instance.GetSoldierAttributeByNPCAtt(t_NpcTemp, 1, m_Liliangxishu, m_Zhilixishu, m_Tizhixishu);
                                if (t_NpcTemp != null && t_SoldierAtt != null)
                                {
                                    iDeltaNumber += uiAttachment.GetXiaobingZhandouli(t_SoldierAtt);
                                }
                                else
                                {
                                    HLog.LogWarning("Can not find GetNpcTemplateByID(SoldierID):" + SoldierID);
                                    break;
                                }

                                NetEventGameProduceSoldier t_NetEvent =
                                (NetEventGameProduceSoldier)NetEvent.CreateNetEvent(40008);
                                t_NetEvent.m_iSeat = Seat;
                                t_NetEvent.m_iParty = Party;
                                t_NetEvent.m_iSoldierID = SoldierID;
                                t_NetEvent.m_isQueued = 1;
                                NetEventManager.Instance.SendNetEvent(t_NetEvent);
                            }
                        }
                        else
                        {
                            // Otherwise a mixed wave is drawn from the level pool with
                            // m_EventPara2 as its budget, and its IDs are sent in interleaved
                            // order.
                            if (m_AILevelSoldiersList.Count > 0)
                            {
                                m_SumSoldiersList.Clear();
                                int t_WaveCapacity = t_waveEvent.m_EventPara2;
                                m_SumSoldiersList = MakeWaveList(t_WaveCapacity);
                            }
                            for (int ii = 0; ii < m_SumSoldiersList.Count; ii++)
                            {
                                int SoldierID = m_SumSoldiersList[ii];
                                NetEventGameProduceSoldier t_NetEvent =
                                (NetEventGameProduceSoldier)NetEvent.CreateNetEvent(40008);
                                t_NetEvent.m_iSeat = Seat;
                                t_NetEvent.m_iParty = Party;
                                t_NetEvent.m_iSoldierID = SoldierID;
                                t_NetEvent.m_isQueued = 1;
                                NetEventManager.Instance.SendNetEvent(t_NetEvent);
                            }
                        }
                    }
                    else if (t_waveEvent.m_WaveEventType == WaveEventType.Boss)
                    {
                        // Boss events send m_EventPara2 copies of the boss ID in m_EventPara1, so
                        // a count of 2 sends it twice; a non-positive ID only uses up the count.
                        int iBossID = t_waveEvent.m_EventPara1;
                        int iCount = 0;
                        while (iCount < t_waveEvent.m_EventPara2)
                        {
                            iCount++;
                            if (iBossID > 0)
                            {
                                NetEventGameProduceSoldier t_NetEvent =
                                (NetEventGameProduceSoldier)NetEvent.CreateNetEvent(40008);
                                t_NetEvent.m_iSeat = Seat;
                                t_NetEvent.m_iParty = Party;
                                t_NetEvent.m_iSoldierID = iBossID;
                                t_NetEvent.m_isQueued = 1;
                                NetEventManager.Instance.SendNetEvent(t_NetEvent);
                            }
                        }
                    }
                }
            }
        }

    }
}
