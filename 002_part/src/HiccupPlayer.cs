/*
 * Holds one player's match and lobby state: the soldier roster with computed attributes, battle
 * configurations, the magic dictionary, equipment lists and the in-game growth slots, with getters
 * that fall back from the networked player to offline-challenge or qualifying opponent data. A
 * mode-specific init (QualifyingInit, SnipeBattleInit, OfflineChallengeInit, FuBenInit or
 * WorldBossInit) fills the configuration arrays before Start, which runs the CreateOfflineSoldiers
 * coroutine on GameController to spawn those entries through the headquarters. GameStart builds
 * the growth configuration that the grow-up methods index, and GameEnd clears it again, so they
 * must bracket any grow-up call. The internal On...Respone handlers apply server results to the
 * Soldiers dictionary and conf arrays and then refresh whichever UI screen is open, and the nested
 * GameScore packs end-of-match results into bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// CollectResNeedToDownload tests this instance against TutorialPlayerController and
/// AIPlayerController, so derived players share these fields but take different resource-collection
/// paths.
/// </summary>
public class HiccupPlayer
{
    // last player state
    public int m_iKillEnemyCount;
    /// <summary>
    /// Start zeroes the kill, lose, destroy and produce counters and m_isWin, but it does not touch
    /// m_iLoseSoldierStars, which keeps its previous value across matches.
    /// </summary>
    public int m_iLoseSoldierCount;
    public int m_iLoseSoldierStars;
    public int m_iDestroyBuilding;
    public int m_iProducSoldier;
    public bool m_isWin;
    /// <summary>
    /// Hero HP is rebuilt by ComputeSelfHeroHPByScience or ComputeOtherHeroHPByScience as the level
    /// template's m_iHp plus the value_effect of one matching gift; HeroHP reads and writes it
    /// directly.
    /// </summary>
    private int m_hp_hero;
    private int m_mp_hero;

    //共用信息
    private int m_iScore;
    /// <summary>
    /// Holds 0 or 1; the PNetPlayer setter derives it from the seat, putting the lower half of the
    /// room's seats in party 0 and the upper half in party 1.
    /// </summary>
    public int m_iParty;
    /// <summary>
    /// Null for offline opponents, since SnipeBattleInit and OfflineChallengeInit clear it; Level,
    /// VipLevel, HeadPic and PlayerName then fall back to m_offlinePlayerInfo or
    /// m_qualifyingPlayerInfo.
    /// </summary>
    private PNet.IPNetPlayer m_netPlayer;
    /// <summary>
    /// Seat returns this stored value in single-player and tutorial modes, or whenever no net
    /// player is attached; otherwise the net player's own seat takes precedence.
    /// </summary>
    private int m_iSeat;
    public bool m_isLocalPlayer;
    public bool m_isRobot;
    /// <summary>
    /// Written by the PlayerName setter but returned by the getter only for an AI player that has
    /// no net player attached.
    /// </summary>
    private string m_HeroName;
    /// <summary>
    /// FuBenInit stores the lookup result here even when it is null, so FuBenLevel reports null for
    /// an unknown land or level.
    /// </summary>
    private FuBenLevelTemplate m_fubenLevel;

    /// <summary>
    /// WorldBossInit stores the lookup result here even when it is null, so WorldBossLevel reports
    /// null for an unknown boss id.
    /// </summary>
    private WorldBossTemplate m_bossLevel;
    /// <summary>
    /// Set to zero by GameStart and GameEnd and to the given value by ResetAllGrowUpSlot, which
    /// compares it with the morale thresholds to derive m_InGameLevel.
    /// </summary>
    private int m_InGameMorale;
    /// <summary>
    /// Created by CreateRobot; Update and GameStart forward to it only when it is non-null.
    /// </summary>
    private RobotPlayer m_robot;
    public bool m_bLeavingRoom;

    //botle 信息
    public int m_iCurrentLandId;
    /// <summary>
    /// Receives the battle conf stored under key 1 in ReGetSoldierFrompNet and
    /// RefreshDefaultBattleSoldierIds, or the default conf in ResetBattleConf.
    /// </summary>
    public PNet.BattleConf ingameSoldierConfig;

    //optimize memory allocating
    private SoldierBaseInfo[] m_soldiers_baseinfo_fuben_array_conf = new SoldierBaseInfo[15];
    /// <summary>
    /// Maps a soldier_id to the NPC template it came from; FuBenInit and WorldBossInit add only the
    /// first template seen for each soldier_id.
    /// </summary>
    private Dictionary<int, NPCAttributeTemplate> npc_att_array = new Dictionary<int, NPCAttributeTemplate>();
    /// <summary>
    /// The attribute dictionary exposed as Soldiers; most writers key it by user_soldier_id, but
    /// FuBenInit keys NPC entries by soldier_id, so NPCs sharing a soldier_id overwrite one
    /// another.
    /// </summary>
    private Dictionary<int, SoldierAttribute> m_final_attribute_all_soldiers_dict = new Dictionary<int, SoldierAttribute>();
    private SoldierLevelupAttributeTemplate[] m_soldier_levelup_attribute_template_array_conf = new SoldierLevelupAttributeTemplate[5];
    /// <summary>
    /// Six battle slots: ResetBattleConf and ResetBattleConfForEquip fill indices 0–4, while
    /// CreateOfflineSoldiers reads up to six entries outside FuBen mode.
    /// </summary>
    private SoldierBaseInfo[] m_soldier_base_info_array_conf = new SoldierBaseInfo[6];
    /// <summary>
    /// ResetBattleConf copies item1 and item2 into the first two entries; the third is left as it
    /// was.
    /// </summary>
    private int[] m_item_id_array_conf = new int[3];
    private PNet.ItemData[] m_item_data_array_conf = new PNet.ItemData[3];
    /// <summary>
    /// CollectResNeedToDownload reads index 2 as the selected horse id, treating 0 as horse 1.
    /// </summary>
    private int[] m_slotIds = new int[4];

    //量子贸易站信息
    private List<NetEventPlayerEquip> m_equiplist = new List<NetEventPlayerEquip>();

    /// <summary>
    /// 顶部分数区域
    /// </summary>
    private RoomData m_roomData = new RoomData();

    /// <summary>
    /// Filled elsewhere with NPC template ids; CollectResNeedToDownload walks it to gather model
    /// and AI resources for an AIPlayerController.
    /// </summary>
    private CustomPlayerData m_playerData = new CustomPlayerData();
    public HashSet<int> m_AISoldierIdList = new HashSet<int>();
    /// <summary>
    /// Rebuilt from the TutorialPlayerController step arrays on each CollectResNeedToDownload call
    /// in normal mode.
    /// </summary>
    public List<int> m_TutorialSoldierIdList = new List<int>();

    // temp code~!  AI TEST
    public int[] m_TutorialNPCSoldierIdList =
    {
        10001, 10002, 10003,                // speciall attack
        21001, 32001, 42001,
        5012, 5013, 5015,
    };

    /// <summary>
    /// End-of-match score block, exposed as ScoreInfo and serialised by GameScore.ToBytes and
    /// FillDetail.
    /// </summary>
    private HiccupPlayer.GameScore m_playerGameScore = new HiccupPlayer.GameScore();
    /// <summary>
    /// Five NPC ids written by ConfigTutorialPlayerSoldiers; entries past the supplied array keep
    /// their old values.
    /// </summary>
    private int[] m_TutorialNpcSoldierIds = new int[5];
    private int[] m_TutorialJinengIds = new int[2];
    /// <summary>
    /// A user_id above zero marks this record as set, which the Level, VipLevel, HeadPic and
    /// PlayerName getters use to choose it.
    /// </summary>
    private PNet.OfflineChallengePlayInfo m_offlinePlayerInfo = new PNet.OfflineChallengePlayInfo();
    /// <summary>
    /// An iUserID above zero marks this record as set; the getters consult it only after the
    /// offline-challenge record.
    /// </summary>
    private PNet.QualifyingPlayerInfo m_qualifyingPlayerInfo = new PNet.QualifyingPlayerInfo();

    //游戏内成长系统相关信息
    private List<List<InGameGrowUpTemplate>> m_InGameGrowUpConfig = new List<List<InGameGrowUpTemplate>>();
    /// <summary>
    /// The template currently taken in each of the five slots, null when none; slot 3 is the one
    /// TryGrowUpTianfu handles and slot 4 costs no growth point.
    /// </summary>
    private InGameGrowUpTemplate[] m_InGameGrowUpCurrentList = new InGameGrowUpTemplate[5];
    /// <summary>
    /// For each slot, -1 means nothing taken yet; otherwise the position of the taken template in
    /// that slot's config list.
    /// </summary>
    private int[] m_InGameGrowUpCurrentIndexList = new int[] { -1, -1, -1, -1, -1 };

	/// <summary>
	/// -1 before GameStart; afterwards the highest morale-threshold index reached, starting at 0.
	/// </summary>
	private int m_InGameLevel = -1;
	/// <summary>
	/// Growth points already spent; RemainTimes and CanClickGrowUpFromUI compare it with
	/// m_InGameLevel.
	/// </summary>
	private int m_InGameGrowUpTimes = -1;
    private int m_RemainTimes = -1;

    /// <summary>
    /// Buffs are appended by PushPlayerBuff and removed one match at a time by RemovePlayerBuff;
    /// Start clears the queue.
    /// </summary>
    private List<PlayerBuff> m_playerBuffQueue = new List<PlayerBuff>();
    private int m_iCurrentLandType = 1;          
    private int m_iCurrentPVELevel = 110101;  //《决战埃玛司》第一个难度

    // 玩家魔法库
    private Dictionary<int, PlayerJinengTemplate> m_player_magic_Dict = new Dictionary<int, PlayerJinengTemplate>();
    
    // crash optimize
    private List<int> m_UnCreateSIds = new List<int>();

    // crash optimize
    private List<PNet.UserEquipmentInfo> m_equip_list = new List<PNet.UserEquipmentInfo>();
    /// <summary>
    /// The equipment matching the soldier last passed to InitSoldierEquipList, sorted by
    /// SortEquipmentList before it is split into the three position lists below.
    /// </summary>
    private List<PNet.UserEquipmentInfo> m_soldier_equip_list = new List<PNet.UserEquipmentInfo>();
    private List<PNet.UserEquipmentInfo> equip_weapon_list = new List<PNet.UserEquipmentInfo>();
    private List<PNet.UserEquipmentInfo> equip_armor_list = new List<PNet.UserEquipmentInfo>();
    private List<PNet.UserEquipmentInfo> equip_ornament_list = new List<PNet.UserEquipmentInfo>();
    /// <summary>
    /// Keyed by the equipment's pos, pairing its enhance template with its base template.
    /// </summary>
    private Dictionary<int, EquipMapEnhanceTemplate> m_equip_map = new Dictionary<int, EquipMapEnhanceTemplate>();

    // ingame choice soldiers
    private List<SoldierId> m_ingameSoldiers = new List<SoldierId>();
    /// <summary>
    /// The capacity-3 list created here is replaced in the constructor by one holding three zeros.
    /// </summary>
    private List<int> m_ingameJinengs = new List<int>(3);
    /// <summary>
    /// Three instance confs of five slots each: entry k*5+j mirrors user_soldier_id_(j+1) of
    /// instance conf k.
    /// </summary>
    private SoldierId[] m_EIBattleSoldierIds = new SoldierId[15];

    /// <summary>
    /// Seeds three zero magic ids so callers can index 0–2 before any conf is loaded.
    /// </summary>
    public HiccupPlayer()
    {
        m_ingameJinengs = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            m_ingameJinengs.Add(0);
        }
    }

    /// <summary>
    /// Gets or sets the cur bo ci.
    /// </summary>
    /// <value>The cur bo ci.</value>
    public int CurBoCi { get; set; }

    /// <summary>
    /// Builds the dictionary on first read; if no gift resolves to a template it stays empty and is
    /// recomputed on every read.
    /// </summary>
    public Dictionary<int, PlayerJinengTemplate> PlayerMagicList           //玩家魔法库
    {
        get
        {
            if (m_player_magic_Dict.Count <= 0)
            {
                ComputeCurrentPlayerMagicList();
            }
            return m_player_magic_Dict;
        }
    }

    /// <summary>
    /// Groups the net player's gifts by template classID and keeps the highest template ID per
    /// class, so for two gifts of one class with IDs 3001 and 3003 the entry ends as 3003,
    /// whichever arrives first.
    /// </summary>
    public void ComputeCurrentPlayerMagicList()
    {
        m_player_magic_Dict.Clear();

        // Needs m_netPlayer set; gifts with no template are skipped.
        foreach (var item in m_netPlayer.GetPlayerGifts().Values)
        {
            PlayerJinengTemplate template = GameConf.Instance.GetPlayerJinengByID(item.id);
            if (template != null)
            {
                // A repeated class is logged, and the entry is replaced only when the new
                // template's ID is higher.
                if (m_player_magic_Dict.ContainsKey(template.classID))
                {
                    HLog.LogError("dupe magicId:" + template.classID);
                    PlayerJinengTemplate preMagicTemplate = m_player_magic_Dict[template.classID];

                    //make sure get max lv magic       keep a client-server same data
                    if (preMagicTemplate.ID < template.ID)
                        m_player_magic_Dict[template.classID] = template;

                    continue;
                }
                else
                {
                    m_player_magic_Dict.Add(template.classID, template);
                }
            }
        }
    }

    /// <summary>
    /// Rewrites each saved battle conf so every magic slot holds the best template of its class
    /// from m_player_magic_Dict; it depends on that dictionary being computed first.
    /// </summary>
    private void ResetPlayerConfMagics()
    {
        List<PNet.BattleConf> battle_conf_reset = new List<PNet.BattleConf>();
        foreach (var battle_conf in PNetPlayer.GetBattleConfDict().Values)
        {
            bool should_save_battle_conf = false;
            // Edits go into new_conf through the ref setters, and only confs flagged below are
            // sent.
            PNet.BattleConf new_conf = battle_conf;
            int[] battle_jineng_array =
            {
                battle_conf.jineng1 ,
                battle_conf.jineng2 ,
                battle_conf.jineng3,
            };

            for (int i = 0; i < battle_jineng_array.Length; i++)
            {
                int jineng_id = battle_jineng_array[i];
                // Slots holding 0 or a negative id are left untouched.
                if (jineng_id > 0)
                {
                    PlayerJinengTemplate template = GameConf.Instance.GetPlayerJinengByID(jineng_id);
                    if (template != null)
                    {
                        // A conf is flagged for saving whenever one of its magics has a class in
                        // the dictionary, even if the id written back is the same.
                        if (m_player_magic_Dict.ContainsKey(template.classID))
                        {
                            battle_jineng_array[i] = (m_player_magic_Dict[template.classID].ID);
                            SetBattleConfJinengId(ref new_conf, i, battle_jineng_array[i]);
                            should_save_battle_conf = true;
                        }
                    }
                }
            }

            if (should_save_battle_conf)
            {
                battle_conf_reset.Add(new_conf);
            }
        }

        // The save requests are sent after the loop so none runs while the conf dictionary's
        // Values are still being enumerated.
        for (int i = 0; i < battle_conf_reset.Count; i++)
        {
            PNetPlayer.SaveBattleConfRequest(battle_conf_reset[i]);
        }
    }

    private void SendUnlockTrainPositionMessage()
    {
    }

    /// <summary>
    /// The magic list must be recomputed before ResetPlayerConfMagics, which reads it to upgrade
    /// the saved confs; hero HP is then rebuilt for the new level.
    /// </summary>
    public void OnPlayerLevelUp()
    {
        ComputeCurrentPlayerMagicList();

        ResetPlayerConfMagics();

        ComputeSelfHeroHPByScience();

        SendUnlockTrainPositionMessage();
    }

    /// <summary>
    /// Computes the new soldier's attributes with the player's gifts, marks it as new, bumps the
    /// controller's new-soldier count and stores it under its user_soldier_id.
    /// </summary>
    public SoldierAttribute OnGetNewSoldier(SoldierBaseInfo new_soldier_info)
    {
        SoldierAttribute att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(new_soldier_info, PNetPlayer.GetPlayerGifts());
        att_temp.is_New = true;
        GameController.Instance.NewSoldierCount++;
        SetSoldierAttribute(att_temp.user_soldier_id,att_temp);

        return att_temp;
    }

    /// <summary>
    /// 创建机器人.
    /// </summary>
    public void CreateRobot()
    {
        // Replaces any existing robot; Update and GameStart then drive the new one.
        m_robot = new RobotPlayer(this);
    }

    public RobotPlayer Robot
    {
        get { return m_robot; }
    }

    public FuBenLevelTemplate FuBenLevel
    {
        get { return m_fubenLevel; }
    }

    public WorldBossTemplate WorldBossLevel
    {
        get { return m_bossLevel; }
    }

    public List<PlayerBuff> PlayerBuffQueue
    {
        get { return m_playerBuffQueue; }
    }

    /// <summary>
    /// Resets per-match counters and flags, then starts spawning configured soldiers for the
    /// offline-style modes or the first FuBen wave.
    /// </summary>
    public virtual void Start()
    {
        HasCreateOfflineSoldiers = false;

        IsAIPlayer = false;
        FillConfig = false;
        m_iKillEnemyCount = 0;
        m_iLoseSoldierCount = 0;
        m_iDestroyBuilding = 0;
        m_iProducSoldier = 0;
        m_isWin = false;

        m_playerBuffQueue.Clear();
        CurBoCi = 0;

        // Snipe, offline challenge, qualifying, JuQing and world-boss matches spawn from the
        // six-slot conf array immediately.
        if ((GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe) ||
    (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge) ||
            (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying) ||
            (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing) ||
            (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss))
        {
            // Waits 0.5 s, spaces units 0.2 s apart and groups 1.5 s apart; false selects the
            // six-entry window.
            GameController.Instance.StartCoroutine(CreateOfflineSoldiers(SoldierBaseInfo_Array_Conf, 0.5f, 1.5f, 0.2f, false));

            // World-boss matches skip registering the selected magics with AutoSkillController.
            if (GameController.Instance.gamePlayMode != GamePlayMode.eGPM_WorldBoss)
            {
                AutoSkillController.Instance.AddSide(m_iSeat, m_iParty, SelectedJinengs);
            }
        }

        // FuBen starts at wave 0 and spawns the first five entries of the fifteen-entry wave
        // array.
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
        {
            CurBoCi = 0;
            GameController.Instance.StartCoroutine(CreateOfflineSoldiers(FuBen_SoldierBaseInfo_Array_Conf, 0.5f, 1.5f, 0.2f, true));
        }
    }

    /// <summary>
    /// False at Start and set true by CreateOfflineSoldiers after its last spawn attempt.
    /// </summary>
    public bool HasCreateOfflineSoldiers
    {
        get;
        set;
    }

    // crash optimize
    public List<int> UnCreateSoldierIds
    {
        // The list is rebuilt by CollectResNeedToDownload in FuBen mode.
        get
        {
            return m_UnCreateSIds;
        }
    }

    public PNet.OfflineChallengePlayInfo OfflinePleyInfo
    {
        get { return m_offlinePlayerInfo; }
    }

    /// <summary>
    /// Coroutine that spawns one window of baseinfos, grouped near, then magic, then far, with
    /// retries. For example, two near and one magic soldier with (0.5, 1.5, 0.2) and no failures:
    /// 0.5 + 0.2 + 0.2×2 + 1.5 + 0.2 + 1.5 = 4.3 s before HasCreateOfflineSoldiers is set.
    /// </summary>
    public IEnumerator CreateOfflineSoldiers(SoldierBaseInfo[] baseinfos, float firstTime, float fTime, float fUnitTime, bool _fuben)
    {
        // Fetched once for the effect positions; each spawn call below fetches the headquarters
        // again.
        HeadquarterController hq = GameController.Instance.GetHeaderquarter(Party, Seat);

        // The initial firstTime wait is applied only when fTime is positive.
        if (fTime > 0.0f)
        {
            yield return new WaitForSeconds(firstTime);
        }
        List<int> lstNear = new List<int>();
        List<int> lstMagic = new List<int>();
        List<int> lstFar = new List<int>();
        int iTotal = 0;
        // FuBen windows cover five entries; other modes read six, the whole conf array when
        // CurBoCi is 0.
        int _maxcount = 5;
        if (!_fuben)
        {
            _maxcount = 6;
        }
        // The window starts at CurBoCi*5; with CurBoCi 2 it reads indices 10–14 and stops early if
        // the array is shorter.
        for (int i = 0; i < _maxcount && (i + CurBoCi * 5 < baseinfos.Length); i++)
        {
            if (baseinfos[i + CurBoCi * 5].soldier_id > 0)
            {
                // Plays effect 1010 at the headquarters' creation point once per non-empty entry.
                IndependentJnShow.CreateIndependetJnShow(1010, GirdManager.Mgr.GetCrossLinePos(hq.m_iCreateXPoint, hq.m_iCreateZPoint));
                // iTotal counts non-empty entries even when their template is missing, but such
                // entries join no spawn list.
                iTotal = iTotal + 1;
                SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(baseinfos[i + CurBoCi * 5].soldier_id);
                if (temp != null)
                {
                    switch (temp.attack_type)
                    {
                        case AttackType.FarAttack:
                            lstFar.Add(i + CurBoCi * 5);
                            break;
                        case AttackType.MagicAttack:
                            lstMagic.Add(i + CurBoCi * 5);
                            break;
                        case AttackType.NearAttack:
                            lstNear.Add(i + CurBoCi * 5);
                            break;
                    }
                }
                else
                {
                    HLog.LogError("4444 : Array Conf  soldier button idx vlaue is " + i + " temp is null, soldier id value is " + baseinfos[i + CurBoCi * 5].soldier_id);
                }
            }
            else
            {
                HLog.Log("i = " + (i + CurBoCi * 5) + "  Boci = " + CurBoCi + " baseinfos[i].soldier_id =   " + baseinfos[i + CurBoCi * 5].soldier_id);
            }
        }
        HLog.Log("[Tomlin] soldier count = " + iTotal);
        // In JuQing mode far-attack soldiers are moved into the magic list, so they spawn with
        // that group.
        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
        {
            for (int i = 0; i < lstFar.Count; i++)
            {
                lstMagic.Add(lstFar[i]);
            }
            lstFar.Clear();
        }
        // The wave tip appears only for later waves that have soldiers; the second argument is
        // true for the local player.
        if (iTotal > 0 && CurBoCi > 0)
        {
            if (IsLocalPlayer)
            {
                uiAttachment.Instance.getFightHUD().ShowTipsText(new TotemString(36000064).GetSystemString(), true);
            }
            else
            {
                uiAttachment.Instance.getFightHUD().ShowTipsText(new TotemString(36000065).GetSystemString(), false);
            }
        }
        // One unit gap before the first spawn, after the tip.
        yield return new WaitForSeconds(fUnitTime);
        if (lstNear.Count > 0)
        {
            foreach (int i in lstNear)
            {
                // The array index is passed for both index arguments; on failure the call is
                // retried once after fTime, and a second failure is only logged.
                bool isOK = GameController.Instance.GetHeaderquarter(Party, Seat).NetCreateSoldier(i, i, false);
                if (isOK == false)
                {
                    yield return new WaitForSeconds(fTime);
                    isOK = GameController.Instance.GetHeaderquarter(Party, Seat).NetCreateSoldier(i, i, false);
                    if (isOK == false)
                    {
                        HLog.LogError("Could Not Create Soldier For Party:" + Party + " sol Index:" + i +
                            " sol ID:" + baseinfos[i].soldier_id);
                    }
                }
                yield return new WaitForSeconds(fUnitTime);
            }
            // A full group gap follows the near group before magic soldiers start.
            yield return new WaitForSeconds(fTime);
        }
        if (lstMagic.Count > 0)
        {
            foreach (int i in lstMagic)
            {
                bool isOK = GameController.Instance.GetHeaderquarter(Party, Seat).NetCreateSoldier(i, i, false);
                if (isOK == false)
                {
                    yield return new WaitForSeconds(fTime);
                    isOK = GameController.Instance.GetHeaderquarter(Party, Seat).NetCreateSoldier(i, i, false);
                    if (isOK == false)
                    {
                        HLog.LogError("Could Not Create Soldier For Party:" + Party + " sol Index:" + i +
                            " sol ID:" + baseinfos[i].soldier_id);
                    }
                }
                yield return new WaitForSeconds(fUnitTime);
            }
            yield return new WaitForSeconds(fTime);
        }
        if (lstFar.Count > 0)
        {
            foreach (int i in lstFar)
            {
                bool isOK = GameController.Instance.GetHeaderquarter(Party, Seat).NetCreateSoldier(i, i, false);
                if (isOK == false)
                {
                    yield return new WaitForSeconds(fTime);
                    isOK = GameController.Instance.GetHeaderquarter(Party, Seat).NetCreateSoldier(i, i, false);
                    if (isOK == false)
                    {
                        HLog.LogError("Could Not Create Soldier For Party:" + Party + " sol Index:" + i +
                            " sol ID:" + baseinfos[i].soldier_id);
                    }
                }
                yield return new WaitForSeconds(fUnitTime);
            }
        }
        // FuBen waits about two frames' time before raising the flag; other modes raise it
        // immediately.
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
        {
            yield return new WaitForSeconds(2 * Time.deltaTime);
            HasCreateOfflineSoldiers = true;
        }
        else
            HasCreateOfflineSoldiers = true;
    }

    /// <summary>
    /// Updates the soldier skill.
    /// </summary>
    /// <returns><c>true</c>, if soldier skill was updated, <c>false</c> otherwise.</returns>
    /// <param name="user_soldier_id">User soldier identifier.</param>
    /// <param name="skill_id">Skill identifier.</param>
    public bool UpdateSoldierSkill(int user_soldier_id, int skill_id)
    {
        // Only checks whether the soldier's skill could be raised one level: it must be in skill
        // slot 1 or 2, the next level must exist, the soldier level must meet its requirement, and
        // the player's balance in the currency must cover the current level's cost. Nothing is
        // changed.
        bool result = false;
        if (Soldiers.ContainsKey(user_soldier_id))
        {
            SoldierAttribute attribute = Soldiers[user_soldier_id];
            SoldierSkillTemplate skillTemp = null;
            SoldierSkillTemplate skillNewTemp = null;

            // If both slots carry skill_id, the slot-2 template wins because it is checked last.
            if (attribute.skill_template_1 != null && attribute.skill_template_1.skill_id == skill_id)
                skillTemp = attribute.skill_template_1;

            if (attribute.skill_template_2 != null && attribute.skill_template_2.skill_id == skill_id)
                skillTemp = attribute.skill_template_2;

            if (skillTemp != null)
            {
                // A missing next-level template means the skill is at its cap, so the result is
                // false.
                skillNewTemp = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(skill_id, skillTemp.skill_level + 1);
                //test if we can upgrade this skill
                if (skillNewTemp != null)
                {
                    //can upgrade test required soldier level
                    int skilReqLevel = GameConf.GetRequiredSoldierLvBySkillLv(skillNewTemp.skill_level);
                    // The required soldier level comes from the next skill level, not the current
                    // one.
                    if (attribute.SoldierLevel >= skilReqLevel)
                    {
                        // Currencies other than coin, power and credit leave result false.
                        switch (skillTemp.money_type_levelup_needed)
                        {
                            case PRODUCT_TYPE.COIN:
                                if (skillTemp.money_levelup_needed <= PNet.pNet.Instance.GetLocalPlayer().GetGolds())
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                                break;
                            case PRODUCT_TYPE.POWER:
                                if (skillTemp.money_levelup_needed <= PNet.pNet.Instance.GetLocalPlayer().GetPower())
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                                break;
                            case PRODUCT_TYPE.CREDIT:
                                if (skillTemp.money_levelup_needed <= PNet.pNet.Instance.GetLocalPlayer().GetCredits())
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                                break;
                            default:
                                break;
                        }
                        if (result)
                            return true;
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        result = false;
        return result;
    }

    /// <summary>
    /// Checks whether the soldier skill can be upgraded.
    /// </summary>
    /// <returns><c>true</c>, if soldier skill can be upgraded, <c>false</c> otherwise.</returns>
    /// <param name="user_soldier_id">User soldier identifier.</param>
    /// <param name="skill_id">Skill identifier.</param>
    /// <param name="cost">price</param>
    public bool CheckSkillIsCanUpgrade(int user_soldier_id, int skill_id, int cost)
    {
        // Same checks as UpdateSoldierSkill, but a next level of 1 is rejected and the caller can
        // supply the price; a negative cost falls back to the current level's
        // money_levelup_needed.
        bool result = false;
        if (Soldiers.ContainsKey(user_soldier_id))
        {
            SoldierAttribute attribute = Soldiers[user_soldier_id];
            SoldierSkillTemplate skillTemp = null;
            SoldierSkillTemplate skillNewTemp = null;

            if (attribute.skill_template_1 != null && attribute.skill_template_1.skill_id == skill_id)
                skillTemp = attribute.skill_template_1;

            if (attribute.skill_template_2 != null && attribute.skill_template_2.skill_id == skill_id)
                skillTemp = attribute.skill_template_2;

            if (skillTemp != null)
            {
                // The next level must exist and must not be level 1 for an upgrade to be offered.
                skillNewTemp = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(skill_id, skillTemp.skill_level + 1);
                //test if we can upgrade this skill
                if (skillNewTemp != null && skillNewTemp.skill_level != 1)
                {
                    // For example, passing -1 makes a template cost of 500 the amount compared
                    // with the balance.
                    if (cost < 0)
                        cost = skillTemp.money_levelup_needed;

                    //can upgrade test required soldier level
                    int skilReqLevel = GameConf.GetRequiredSoldierLvBySkillLv(skillNewTemp.skill_level);
                    // The balance test below uses cost, which may differ from the template price
                    // when the caller passes one.
                    if (attribute.SoldierLevel >= skilReqLevel)
                    {
                        switch (skillTemp.money_type_levelup_needed)
                        {
                            case PRODUCT_TYPE.COIN:
                                if (cost <= PNet.pNet.Instance.GetLocalPlayer().GetGolds())
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                                break;
                            case PRODUCT_TYPE.POWER:
                                if (cost <= PNet.pNet.Instance.GetLocalPlayer().GetPower())
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                                break;
                            case PRODUCT_TYPE.CREDIT:
                                if (cost <= PNet.pNet.Instance.GetLocalPlayer().GetCredits())
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                                break;
                            default:
                                break;
                        }
                        if (result)
                            return true;
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        result = false;
        return result;
    }

    /// <summary>
    /// Loads the qualifying opponent from GameController when its iUserID is positive: robot
    /// opponents come from their QualifyingNPCTemplate, real ones from the stored info, then
    /// soldiers, equipment events and magics are copied.
    /// </summary>
    public void QualifyingInit()
    {
        if (GameController.Instance.QualifyingPlayer.iUserID > 0)
        {
            if (GameController.Instance.QualifyingPlayer.isRobot)
            {
                QualifyingNPCTemplate _qualifyingNPCTemplate = GameConf.Instance.GetQualifyingNPCTemplate(GameController.Instance.QualifyingPlayer.iUserID);
                if (_qualifyingNPCTemplate != null)
                {
                    // Parses the four characters after the first of playerHead as the head id, so
                    // a value like "x0012" yields 12.
                    m_qualifyingPlayerInfo.iPlayerHeadID = (short)int.Parse(_qualifyingNPCTemplate.playerHead.Substring(1, 4));
                    m_qualifyingPlayerInfo.iPlayerLevel = (short)_qualifyingNPCTemplate.playerLevel;
                    m_qualifyingPlayerInfo.iRank = _qualifyingNPCTemplate.iRanking;
                    m_qualifyingPlayerInfo.isRobot = true;
                    m_qualifyingPlayerInfo.iUserID = _qualifyingNPCTemplate.playerID;
                    m_qualifyingPlayerInfo.iVipLevel = (short)_qualifyingNPCTemplate.playerVIPLevel;
                    // The display name joins the two localized name parts with no separator.
                    m_qualifyingPlayerInfo.strUserName = new TotemString(_qualifyingNPCTemplate.firstName).GetSystemString() + new TotemString(_qualifyingNPCTemplate.secondName).GetSystemString();
                    PlayerId = _qualifyingNPCTemplate.playerID;
                }
            }
            else
            {
                // A real opponent's info is used as given, and PlayerId follows its iUserID.
                m_qualifyingPlayerInfo = GameController.Instance.QualifyingPlayer;
                PlayerId = GameController.Instance.QualifyingPlayer.iUserID;
            }

            // Equipment positions are numbered from 1 in the order weapon, armor, ornament,
            // soldier by soldier.
            int equipc = 1;
            if (GameController.Instance.QualifyingPlayer.isRobot == false)
            {
                for (int i = 0; i < GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo.Length; i++)
                {
                    HLog.LogWarning("---------------------- HiccupPlayer i=" + i);
                    // Only entries with a positive soldier_id and level overwrite the conf array;
                    // other slots keep their previous contents.
                    if (GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i].soldier_id > 0)
                    {
                        if (GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i].SoldierLevel > 0)
                        {
                            SoldierBaseInfo_Array_Conf[i] = GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i];

                        }
                    }

                    // A weapon, armor or ornament id of 0 or less adds no event.
                    NetEventPlayerEquip itemEvent = new NetEventPlayerEquip();
                    if (GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i].weaponuId > 0)
                    {
                        itemEvent.equipID = GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i].weaponuId;
                        itemEvent.pos = (equipc++);
                        m_equiplist.Add(itemEvent);
                    }
                    if (GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i].armoruId > 0)
                    {
                        itemEvent.equipID = GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i].armoruId;
                        itemEvent.pos = (equipc++);
                        m_equiplist.Add(itemEvent);
                    }
                    if (GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i].ornamentuId > 0)
                    {
                        itemEvent.equipID = GameController.Instance.QualifyingPlayer.arrSoldierBaseInfo[i].ornamentuId;
                        itemEvent.pos = (equipc++);
                        m_equiplist.Add(itemEvent);
                    }
                }

                // Exactly three magic ids are copied, so MagicIds must have at least three
                // entries.
                m_ingameJinengs.Clear();

                for (int i = 0; i < 3; i++)
                {
                    m_ingameJinengs.Add(GameController.Instance.QualifyingPlayer.MagicIds[i]);
                }
            }
            else
            {
                // Robot opponents are rebuilt from the NPC template's soldier list at its stated
                // levels.
                QualifyingNPCTemplate _qualifyingNPCTemplate = GameConf.Instance.GetQualifyingNPCTemplate(GameController.Instance.QualifyingPlayer.iUserID);
                if (_qualifyingNPCTemplate != null)
                {
                    for (int i = 0; i < _qualifyingNPCTemplate.arrSoldiers.Length; i++)
                    {
                        if (_qualifyingNPCTemplate.arrSoldiers[i].soldierID > 0)
                        {
                            SoldierAttribute attr = GameConf.Instance.GetSoldierAttributeByIDAndLevel(_qualifyingNPCTemplate.arrSoldiers[i].soldierID,
                                _qualifyingNPCTemplate.arrSoldiers[i].sodlierLevel);
                            // Soldiers whose id and level resolve to no attribute are skipped and
                            // leave their conf slot unchanged.
                            if (attr == null)
                            {
                                continue;
                            }

                            SoldierBaseInfo info = new SoldierBaseInfo();
                            info.soldier_id = attr.soldier_id;
                            info.SoldierLevel = (short)attr.SoldierLevel;
                            // Both skill levels are set equal to the soldier level.
                            info.skill1_lv = attr.SoldierLevel;
                            info.skill2_lv = attr.SoldierLevel;

                            SoldierBaseInfo_Array_Conf[i] = info;

                            NetEventPlayerEquip itemEvent = new NetEventPlayerEquip();

                            // The template's three equipment entries are added once for every
                            // valid soldier, so two soldiers with all three set produce positions
                            // 1–6.
                            if (_qualifyingNPCTemplate.arrEquips[0].equipID > 0)
                            {
                                itemEvent.equipID = _qualifyingNPCTemplate.arrEquips[0].equipID;
                                itemEvent.pos = (equipc++);
                                m_equiplist.Add(itemEvent);
                            }
                            if (_qualifyingNPCTemplate.arrEquips[1].equipID > 0)
                            {
                                itemEvent.equipID = _qualifyingNPCTemplate.arrEquips[1].equipID;
                                itemEvent.pos = (equipc++);
                                m_equiplist.Add(itemEvent);
                            }
                            if (_qualifyingNPCTemplate.arrEquips[2].equipID > 0)
                            {
                                itemEvent.equipID = _qualifyingNPCTemplate.arrEquips[2].equipID;
                                itemEvent.pos = (equipc++);
                                m_equiplist.Add(itemEvent);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets up a snipe opponent from the stored snipe player info; it clears the net player so the
    /// getters read the offline record instead.
    /// </summary>
    public void SnipeBattleInit()
    {
        IsAIPlayer = false;
        // Assigning null through the setter only stores null; the local flag and party stay as
        // they were.
        PNetPlayer = null;

        // Editor games, or a snipe that has not begun, stop here with PNetPlayer already cleared.
        if (GameController.Instance.isEditorGame || !PNet.pNet.Instance.IsSnipeBegin())
        {
            return;
        }

        PNet.OfflineChallengePlayInfo findPlayerInfo = new PNet.OfflineChallengePlayInfo();

        int target_user_id = PNet.pNet.Instance.GetCurrentSnipePlayerID();
        // With no target id, findPlayerInfo stays a fresh record whose user_id fails the check
        // below.
        if (target_user_id > 0)
        {
            findPlayerInfo = PNet.pNet.Instance.GetSnipePlayerInfo();
        }

        m_ingameJinengs.Clear();

        for (int i = 0; i < 3; i++)
        {
            m_ingameJinengs.Add(findPlayerInfo.magicIds[i]);
        }

        // Stored before validation, so a failed lookup still replaces the previous offline record.
        m_offlinePlayerInfo = findPlayerInfo;

        if (findPlayerInfo.user_id <= 0)
        {
            HLog.LogError("Got Error Offline Challenge player info!!!");
            return;
        }

        for (int i = 0; i < findPlayerInfo.soldier_id.Length; i++)
        {
            HLog.LogWarning("---------------------- HiccupPlayer i=" + i);
            // Only slots with a positive id and level are rebuilt; the rest of the conf array is
            // kept.
            if (findPlayerInfo.soldier_id[i] > 0 && findPlayerInfo.soldier_level[i] > 0)
            {
                SoldierBaseInfo_Array_Conf[i] = GameConf.Instance.GetSoldierBaseInfoFromIDAndLevel(findPlayerInfo.soldier_id[i], findPlayerInfo.soldier_level[i]);
            }
        }

        // Stored through the PlayerName setter into m_HeroName.
        PlayerName = findPlayerInfo.nick_name;
    }

    /// <summary>
    /// Builds the offline-challenge opponent for one of three challenge types (2: a friend's
    /// soldier list, 0: a match from the challenge list, 1: the stored revenge record), then fills
    /// the conf array as SnipeBattleInit does.
    /// </summary>
    public void OfflineChallengeInit()
    {
        IsAIPlayer = false;
        PNetPlayer = null;

        if (GameController.Instance.isEditorGame || !PNet.pNet.Instance.IsOfflineChallengeBegin())
        {
            return;
        }

        List<PNet.OfflineChallengePlayInfo> all_infos = new List<PNet.OfflineChallengePlayInfo>();

        PNet.OfflineChallengePlayInfo findPlayerInfo = new PNet.OfflineChallengePlayInfo();

        int target_user_id = PNet.pNet.Instance.CurrentOfflineChallengeTargetUserID();

        // Type 2 assembles the record from the friend's soldiers and the assistance relation list
        // rather than from a server record.
        if (PNet.pNet.Instance.GetOfflineChallengeType() == 2)
        {
            List<SoldierBaseInfo> infos = GameController.Instance.LocalPlayer.PNetPlayer.GetFriendSoldierList(target_user_id);
            List<PNet.SocialHumanInfo> friendInfos = GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.ASSISTANCE);
            // If the friend is not in the relation list, the default record leaves head, level and
            // nick at their defaults.
            PNet.SocialHumanInfo sInfo = new PNet.SocialHumanInfo();
            for (int i = 0; i < friendInfos.Count; i++)
            {
                if (friendInfos[i].user_id == target_user_id)
                {
                    sInfo = friendInfos[i];
                    break;
                }
            }
            findPlayerInfo.user_id = target_user_id;
            findPlayerInfo.head_pic = sInfo.head_icon_id;
            findPlayerInfo.hero_level = sInfo.user_level;
            findPlayerInfo.is_robot = 0;
            findPlayerInfo.nick_name = sInfo.nick;
            // All five soldier ids start at -1 so unfilled slots fail the positive-id check later.
            findPlayerInfo.soldier_id = new int[]{ -1, -1, -1, -1, -1 };
            findPlayerInfo.soldier_level = new int[5];
            findPlayerInfo.soldier_skill_level_1 =new  int[] { 1, 1, 1, 1, 1 } ;
            findPlayerInfo.soldier_skill_level_2 =new  int[] { 1, 1, 1, 1, 1 } ;
            findPlayerInfo.weapon_id = new int[5];
            findPlayerInfo.armor_id = new int[5];
            findPlayerInfo.ornament_id = new int[5];
            findPlayerInfo.icon_mask = new byte[5];

            if (infos != null)
            {
                int i = 0;
                int confIndex = 0;
                for (; i < infos.Count; i++)
                {
                    // Only soldiers with soldier_flag 0 are taken, in list order, until five slots
                    // are filled.
                    if (infos[i].soldier_flag == 0)
                    {
                        //get soldierbaseinfo
                        findPlayerInfo.soldier_id[confIndex] = (infos[i].soldier_id);
                        findPlayerInfo.soldier_level[confIndex] = (infos[i].SoldierLevel);
                        confIndex++;
                        if (confIndex >= 5)
                        {
                            HLog.LogWarning("------------------ HiccupPlayer OfflineChallengeInit, conf soldier count > 5");
                            break;
                        }
                    }
                }
            }
            else
            {
                HLog.LogWarning("----------------------- HiccupPlayer OfflineChallengeInit, friend " + target_user_id + " has no soldier list !!");
            }
        }
        else
        {
            if (PNet.pNet.Instance.GetOfflineChallengeType() == 0)
            {
                if (target_user_id > 0)
                {
                    // The challenge list is searched for the target; when none matches,
                    // findPlayerInfo stays empty and the method stops after storing it.
                    all_infos.AddRange(PNet.pNet.Instance.GetOfflineChallengeInfo());

                    for (int i = 0; i < all_infos.Count; i++)
                    {
                        if (all_infos[i].user_id > 0)
                        {
                            if (all_infos[i].user_id == target_user_id)
                            {
                                findPlayerInfo = all_infos[i];
                                m_ingameJinengs.Clear();
                                for (int j = 0; j < 3; j++)
                                {
                                    m_ingameJinengs.Add(all_infos[i].magicIds[j]);
                                }

                                HLog.LogWarning("OfflineChallengeInit Find playerinfo");
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                if (PNet.pNet.Instance.GetOfflineChallengeType() == 1)
                {
                    // Type 1 takes the record GameController kept for the revenge match.
                    findPlayerInfo = GameController.Instance.OfflinePleyInfoFromRevenge;
                    m_ingameJinengs.Clear();
                    for (int j = 0; j < 3; j++)
                    {
                        m_ingameJinengs.Add(findPlayerInfo.magicIds[j]);
                    }
                }
            }
        }

        // Stored before validation, so an empty lookup still replaces the previous offline record.
        m_offlinePlayerInfo = findPlayerInfo;

        // A user_id of 0 or less means no opponent was found, so the conf array is left untouched.
        if (findPlayerInfo.user_id <= 0)
        {
            HLog.LogError("Got Error Offline Challenge player info!!!");
            return;
        }

        // Each slot with a positive id and level gets a base info rebuilt from GameConf; other
        // slots keep their previous contents.
        for (int i = 0; i < findPlayerInfo.soldier_id.Length; i++)
        {
            HLog.LogWarning("---------------------- HiccupPlayer i=" + i);
            if (findPlayerInfo.soldier_id[i] > 0 && findPlayerInfo.soldier_level[i] > 0)
            {
                SoldierBaseInfo_Array_Conf[i] = GameConf.Instance.GetSoldierBaseInfoFromIDAndLevel(findPlayerInfo.soldier_id[i], findPlayerInfo.soldier_level[i]);
            }
        }

        PlayerName = findPlayerInfo.nick_name;
    }

    /// <summary>
    /// 副本
    /// </summary>
    /// <param name="landid">Landid.</param>
    /// <param name="level">Level.</param>
    public void FuBenInit(int landid, int level)
    {
        // Turns the level's NPC waves into base infos and attributes: wave i, slot j lands at
        // index i*5+j of the FuBen array, with attack, defence and HP percentages applied when any
        // is set.
        FuBenLevelTemplate fbLevel = GameConf.Instance.GetFuBenLevelByLevelID(landid, level);
        m_fubenLevel = fbLevel;
        if (fbLevel != null)
        {
            // Each wave carries five NPC ids; ids of 0 or less leave their slot unchanged.
            for (int i = 0; i < fbLevel.Soldiers_Info_Array.Length; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (fbLevel.Soldiers_Info_Array[i].NpcIds[j] > 0)
                    {
                        // create npc soldier base info
                        NPCAttributeTemplate _npcTemplate =
                            GameConf.Instance.GetNpcTemplateByID(fbLevel.Soldiers_Info_Array[i].NpcIds[j]);
                        if (_npcTemplate == null)
                        {
                            HLog.LogError("no this npcTemplate m_NewAILevel.SoldierIDs[i]: " +
                                fbLevel.Soldiers_Info_Array[i].NpcIds[j]);
                            // Unknown NPC ids are logged and skipped, leaving that slot's previous
                            // base info.
                            continue;
                        }

                        HLog.Log("[Tomlin] add soldier to fuben " + (i * 5 + j) + "  npcid = " + fbLevel.Soldiers_Info_Array[i].NpcIds[j]);
                        SoldierBaseInfo soldierBaseInfo = NPCAttributeTemplate
                                                                        .GetSoldierBaseInfoFormNpc(_npcTemplate);
                        // The array index doubles as the user_soldier_id, so wave 1 slot 2 becomes
                        // 7.
                        soldierBaseInfo.user_soldier_id = i * 5 + j;
                        FuBen_SoldierBaseInfo_Array_Conf[i * 5 + j] = soldierBaseInfo;

                        if (!npc_att_array.ContainsKey(soldierBaseInfo.soldier_id))
                        {
                            npc_att_array.Add(soldierBaseInfo.soldier_id, _npcTemplate);
                        }
                        // caculate soldier attribute
                        SoldierAttribute _att_temp = null;
                        // The factors are stored as percentages, so a GongjiXishu of 150 becomes
                        // 1.5.
                        float gongji = fbLevel.Soldiers_Info_Array[i].GongjiXishu / 100.0f;
                        float fangyu = fbLevel.Soldiers_Info_Array[i].FangyuXishu / 100.0f;
                        float hp = fbLevel.Soldiers_Info_Array[i].HPXishu / 100.0f;

                        // When all three factors are zero the NPC's own attributes are used
                        // unscaled.
                        if (fangyu + gongji + hp > float.Epsilon)
                        {
                            _att_temp = GameConf.Instance.GetSoldierAttributeByNPCAtt(_npcTemplate, 1.0f, gongji, fangyu, hp);
                        }
                        else
                        {
                            _att_temp = GameConf.Instance.GetSoldierAttributeByNPCAtt(_npcTemplate);
                        }
                        _att_temp.is_New = false;
                        _att_temp.is_conf = true;

                        // Keyed by soldier_id, so two NPCs sharing a soldier_id leave only the
                        // last attribute computed.
                        SetSoldierAttribute(soldierBaseInfo.soldier_id, _att_temp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 世界BOSS战
    /// </summary>
    /// <param name="id">World boss template ID.</param>
    public void WorldBossInit(int id)
    {
        // Fills the six-slot conf array from the boss's five NPC ids, applying the boss's
        // percentage factors, and passes its AttackFactor to uiAttachment.
        WorldBossTemplate bossLevel = GameConf.Instance.GetWorldBossInfoByID(id);
        m_bossLevel = bossLevel;
        if (bossLevel != null)
        {
            // Set before the NPC loop, and only when the boss template exists.
            uiAttachment.Instance.AttackFactor = bossLevel.AttackFactor;

            for (int i = 0; i < 5; i++)
            {
                if (bossLevel.Boss_Info.NpcIds[i] > 0)
                {
                    // create npc soldier base info
                    NPCAttributeTemplate _npcTemplate =
                        GameConf.Instance.GetNpcTemplateByID(bossLevel.Boss_Info.NpcIds[i]);
                    if (_npcTemplate == null)
                    {
                        HLog.LogError("no this npcTemplate m_NewAILevel.SoldierIDs[i]: " +
                            bossLevel.Boss_Info.NpcIds[i]);
                        continue;
                    }

                    HLog.Log("[Tomlin] add soldier to world boss " + i + "  npcid = " + bossLevel.Boss_Info.NpcIds[i]);
                    SoldierBaseInfo soldierBaseInfo = NPCAttributeTemplate
                                                                    .GetSoldierBaseInfoFormNpc(_npcTemplate);
                    // The NPC id doubles as the user_soldier_id, and the attribute below is stored
                    // under that key.
                    soldierBaseInfo.user_soldier_id = bossLevel.Boss_Info.NpcIds[i];
                    SoldierBaseInfo_Array_Conf[i] = soldierBaseInfo;

                    if (!npc_att_array.ContainsKey(soldierBaseInfo.soldier_id))
                    {
                        npc_att_array.Add(soldierBaseInfo.soldier_id, _npcTemplate);
                    }
                    // caculate soldier attribute
                    SoldierAttribute _att_temp = null;
                    // Percentages again, so an HPXishu of 200 doubles HP through the scaled
                    // overload.
                    float gongji = bossLevel.Boss_Info.GongjiXishu / 100.0f;
                    float fangyu = bossLevel.Boss_Info.FangyuXishu / 100.0f;
                    float hp = bossLevel.Boss_Info.HPXishu / 100.0f;

                    if (fangyu + gongji + hp > float.Epsilon)
                    {
                        _att_temp = GameConf.Instance.GetSoldierAttributeByNPCAtt(_npcTemplate, 1.0f, gongji, fangyu, hp);
                    }
                    else
                    {
                        _att_temp = GameConf.Instance.GetSoldierAttributeByNPCAtt(_npcTemplate);
                    }
                    _att_temp.is_New = false;
                    _att_temp.is_conf = true;

                    SetSoldierAttribute(soldierBaseInfo.user_soldier_id, _att_temp);
                }
            }
        }
    }

    /// <summary>
    /// Returns the raw attack percentage with no division by 100, unlike the scaling in
    /// WorldBossInit.
    /// </summary>
    private int GetRealBossGongjiFactor(WorldBossTemplate bossLevel)
    {
        return bossLevel.Boss_Info.GongjiXishu;
    }

    private int GetRealBossFangyuFactor(WorldBossTemplate bossLevel)
    {
        return bossLevel.Boss_Info.FangyuXishu;
    }

    private int GetRealBossHPFactor(WorldBossTemplate bossLevel)
    {
        return bossLevel.Boss_Info.HPXishu;
    }

    /// <summary>
    /// Creates the fubenSoldier.
    /// </summary>
    /// <param name="boci">Boci.</param>
    public void CreateFubenSoldier(int boci)
    {
        // Sets the wave before starting the coroutine, because CreateOfflineSoldiers reads CurBoCi
        // to choose its five-entry window.
        CurBoCi = boci;
        GameController.Instance.StartCoroutine(CreateOfflineSoldiers(FuBen_SoldierBaseInfo_Array_Conf, 0.5f, 1.5f, 0.2f, true));
    }

	/// <summary>
	/// Per-frame hook; it only forwards the delta to the robot when one exists.
	/// </summary>
	public virtual void Update(float fDelta)
    {
        if (m_robot != null)
        {
            m_robot.Update(fDelta);
        }
        if (m_isLocalPlayer)
        {

        }
	} 

    #region InGame Grow up
    /// <summary>
    /// Resets match flags and growth state, rebuilds the per-slot growth lists from GameConf, then
    /// starts the robot.
    /// </summary>
    public void GameStart()
    {
		HLog.Log ("Player :"+Seat+" GameStart!");

        IsWinner = false;

        m_InGameGrowUpConfig.Clear();

		m_InGameLevel = -1;
		m_InGameMorale = 0;

        m_InGameGrowUpCurrentList = new InGameGrowUpTemplate[5];
        m_InGameGrowUpCurrentIndexList = new int[] { -1, -1, -1, -1, -1 };
		m_InGameGrowUpTimes = -1;

        // Slot definitions are read by index; each becomes one list, so list k serves slot k only
        // while no earlier definition is null.
        for (int i = 0; i < GameConf.Instance.getInGameGrowUpSlotDefineCount(); i++ )
        {
            InGameGrowUpSlotDefine define = GameConf.Instance.getInGameGrowUpSlotDefineByIndex(i);
            if (define != null)
            {
                List<InGameGrowUpTemplate> lst = new List<InGameGrowUpTemplate>();
                for (int j = 0; j < define.m_GrowUpItemList.Count; j++ )
                {
                    InGameGrowUpTemplate item = GameConf.Instance.GetInGameGrowUpTemplateByID(define.m_GrowUpItemList[j]);
                    // Missing templates are skipped, which shifts later entries down and changes
                    // the positions stored in the index list.
                    if (item == null)
                    {
                        HLog.LogError("Error! GameConf.Instance.GetInGameGrowUpTemplateByID NULL--" + define.m_GrowUpItemList[j]);
                        continue;
                    }
                    lst.Add(item);
                }
                m_InGameGrowUpConfig.Add(lst);
            }
            else
            {
                HLog.LogError("Hello GameConf.Instance.getInGameGrowUpSlotDefineCount Error!" );
            }            
        }

		// Called with zero after the lists are built.
		AddInGameMorale (0);


        if (m_robot != null)
        {
            m_robot.Start();
        }

    }

    /// <summary>
    /// Rebuilds growth state from a morale value and one template id per slot, then recounts the
    /// points spent and pushes the templates to the headquarters.
    /// </summary>
    public void ResetAllGrowUpSlot(int iMorale, int[] growUpTemplateIDList)
    {
        m_InGameLevel = -1;
        m_InGameMorale = 0;
        m_InGameGrowUpCurrentList = new InGameGrowUpTemplate[5];
        m_InGameGrowUpCurrentIndexList = new int[] { -1, -1, -1, -1, -1 };
        m_InGameGrowUpTimes = -1;

        m_InGameMorale = iMorale;        
        // InGame Level
        while (true)
        {
            // Level climbs while the next threshold is met; index 0 is taken unconditionally. With
            // thresholds {0, 100, 300} and morale 150 the level ends at 1; an empty table leaves
            // level and times at -1.
            if(m_InGameLevel+1 < InGameGrowUpSlotDefine.m_InGameGrowUpiMorale.Length)
            {
                if (m_InGameLevel == -1 || m_InGameMorale >= InGameGrowUpSlotDefine.m_InGameGrowUpiMorale[m_InGameLevel+1])
                {
                    if(m_InGameLevel == -1)
                    {
                        // The first step also sets the spent count to 0, ready for the additions
                        // below.
                        m_InGameGrowUpTimes = 0;
                    }
                    m_InGameLevel ++;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        // Ids of 0 or less leave a slot empty; slots beyond the template list need a matching
        // config list.
        for (int i = 0; i < growUpTemplateIDList.Length; i ++ )
        {
            int growTemplateID = growUpTemplateIDList[i];
            if (growTemplateID > 0)
            {
                InGameGrowUpTemplate temp = GameConf.Instance.GetInGameGrowUpTemplateByID(growTemplateID);
                if (temp != null)
                {
                    m_InGameGrowUpCurrentList[i] = temp;

                    bool bFind = false;
                    int index = 0;
                    // index ends as the template's 1-based position, and the stored index is that
                    // position minus one.
                    for (int j = 0; j < m_InGameGrowUpConfig[i].Count; j++)
                    {
                        index ++;
                        if (m_InGameGrowUpConfig[i][j].m_iID == temp.m_iID)
                        {
                            m_InGameGrowUpCurrentIndexList[i] = index - 1;
                            bFind = true;
                            break;
                        }
                    }
                    // Slots 0–2 cost one point per step, so a template at 1-based position 3 adds
                    // 3; slot 3 adds 1 and slot 4 adds nothing, matching what the Try methods
                    // charge.
                    if (bFind)
                    {
                        if (i == 3)
                        {
                            m_InGameGrowUpTimes +=1;
                        }
                        else if(i == 4)
                        {
                            continue;
                        }
                        else
                        {
                            m_InGameGrowUpTimes +=  index;
                        }
                    }
                    else
                    {
                        HLog.LogError("Error! Cannot find GameGrowUpTemplate:" + temp.m_iID + " at slot:" + i);
                    }
                }
                else
                {
                    HLog.LogError("Can not find InGameGrowUpTemplateByID:" + growTemplateID);
                }

            }
        }
        // The headquarters receives the rebuilt slot templates so it can reapply them.
        HeadquarterController hc = GameController.Instance.GetHeaderquarter(Party, Seat);
        hc.ResetInGameGrowUp(m_InGameGrowUpCurrentList);
    }

    /// <summary>
    /// Returns the template a slot would take next: the first entry when nothing is taken, the
    /// following entry otherwise, or null at the end of the list, for slot 3, or for an index
    /// outside 0–4.
    /// </summary>
    public InGameGrowUpTemplate GetNextGrowUpTemplateBySlot(int  idx)
    {
        if (idx < 0 || idx > 4)
        {
            return null;
        }

        //第三重成长 直接返回空
        if (idx == 3)
        {
            return null;
        }
        else
        {
            // Guards against GameStart having built fewer lists than slots.
            if (idx >= m_InGameGrowUpCurrentIndexList.Length || idx >= m_InGameGrowUpConfig.Count)
                return null;

            if (m_InGameGrowUpCurrentIndexList[idx] < 0)
            {
                return m_InGameGrowUpConfig[idx][0];
            }
            else
            {
                if (m_InGameGrowUpCurrentIndexList[idx] + 1 < m_InGameGrowUpConfig[idx].Count)
                {
                    return m_InGameGrowUpConfig[idx][m_InGameGrowUpCurrentIndexList[idx] + 1];
                }
                else
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// idx must be 0–4; the array has five entries and other values throw.
    /// </summary>
    public InGameGrowUpTemplate GetCurrentGrowUpTemplateBySlot(int idx)
    {
        if (m_InGameGrowUpCurrentList[idx] != null)
        {
            return m_InGameGrowUpCurrentList[idx];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns -1 when the slot is empty, otherwise the 0-based position in its config list.
    /// </summary>
    public int GetCurrentGrowUpLevelBySlot(int idx)
    {
        int lv = m_InGameGrowUpCurrentIndexList[idx];
        return lv;
    }

    /// <summary>
    /// Falls back to the first config entry's picture when the slot has nothing taken yet.
    /// </summary>
    public string GetCurrentGrowUpPicBySlot(int idx)
    {
        InGameGrowUpTemplate temp = GetCurrentGrowUpTemplateBySlot(idx);
        if (temp != null)
        {
            return temp.m_PicRes;
        }
        else
        {
            if (idx >= m_InGameGrowUpConfig.Count)
            {
                HLog.LogError("Error! Out of Range :" + idx + " m_InGameGrowUpConfig.Count: " + m_InGameGrowUpConfig.Count);
            }
            temp = m_InGameGrowUpConfig[idx][0];
            return temp.m_PicRes;
        }
    }
    /// <summary>
    /// 判断能否升级成长技能
    /// </summary>
    /// <param name="current">Current.</param>
    /// <param name="next">Next.</param>
    /// <returns><c>true</c>, if grow up JN was caned, <c>false</c> otherwise.</returns>
    private bool CanGrowUpJN(InGameGrowUpTemplate current, InGameGrowUpTemplate next)
    {
        // next is allowed when it names no prerequisite or names current, and the growth level
        // reaches m_iNeedLevel - 1; a template needing level 3 therefore opens at growth level 2.
        if (next != null)
        {
            if (next.m_iNeedID == 0 || next.m_iNeedID == current.m_iID)
            {
                if (m_InGameLevel >= next.m_iNeedLevel-1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True while the growth level exceeds the points spent, that is, while at least one point is
    /// left.
    /// </summary>
    public bool CanClickGrowUpFromUI()	
    {
		if (m_InGameLevel <= m_InGameGrowUpTimes)
		{
			return false;
		}
		else 
		{
			return true;
		}
   
    }
    /// <summary>
    /// Checks whether a slot can advance: slots 0–3 need a free point, an empty slot tests its
    /// first entry, slots 0–2 and 4 test their next entry, and a filled slot 3 can't advance.
    /// </summary>
    public bool CanGrowUpBySlot(int idx)
    {
        if (idx < 0 || idx > 4)
        {
            return false;
        }

        // Slot 4 is checked without the point test, matching TryGrowUpBySlot, which charges no
        // point for it.
        if (idx != 4)
        {
            if (m_InGameLevel <= m_InGameGrowUpTimes)
            {
                return false;
            }
        }

        // An empty slot tests its first config entry with no current template.
        if (m_InGameGrowUpCurrentIndexList[idx] < 0)
        {
            return CanGrowUpJN(null, m_InGameGrowUpConfig[idx][0]);
        }

        if (idx != 3)
        {
            if (m_InGameGrowUpCurrentIndexList[idx] + 1 < m_InGameGrowUpConfig[idx].Count)
            {
                return CanGrowUpJN(m_InGameGrowUpCurrentList[idx], m_InGameGrowUpConfig[idx][m_InGameGrowUpCurrentIndexList[idx] + 1]);
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Advances slots 0–2 and 4 by one entry, charges a point except for slot 4, and applies the
    /// change through OnGrowUp.
    /// </summary>
    public void TryGrowUpBySlot(int idx)
    {
		if (CanGrowUpBySlot(idx) && idx != 3)
        {
            // An empty slot takes entry 0; otherwise the stored index moves one step forward.
            if (m_InGameGrowUpCurrentList[idx] == null)
            {
                m_InGameGrowUpCurrentList[idx] = m_InGameGrowUpConfig[idx][0];
                m_InGameGrowUpCurrentIndexList[idx] = 0;
            }
            else
            {
                m_InGameGrowUpCurrentList[idx] = m_InGameGrowUpConfig[idx][m_InGameGrowUpCurrentIndexList[idx] + 1];
                m_InGameGrowUpCurrentIndexList[idx] = m_InGameGrowUpCurrentIndexList[idx] + 1;
            }

            if(idx != 4)
            {

                m_InGameGrowUpTimes ++; 
                m_RemainTimes--;
            }

            // Called after the state is updated so the handler reads the new template.
            OnGrowUp(idx);            
        }
    }

    /// <summary>
    /// Applies the taken template locally in single-player and tutorial modes; online only the
    /// local player sends it as a network event, and for remote players nothing is sent from here.
    /// </summary>
    private void OnGrowUp(int idx)
    {
        InGameGrowUpTemplate temp = m_InGameGrowUpCurrentList[idx];

        if (GameController.Instance.IsSinglePlayer || GameController.Instance.IsTutorial
            || GameController.Instance.IsTutorialMatch)
        {
            HeadquarterController hc = GameController.Instance.GetHeaderquarter(Party, Seat);
            hc.OnInGameGrowUp(idx, temp);
        }
        else if (IsLocalPlayer)
        {
            // The event carries party, seat, slot index and template id.
            NetEventInGameGrowUpMessage evt = (NetEventInGameGrowUpMessage)NetEvent.CreateNetEvent((int)eNetEventType.eNET_INGAME_GROW_UP);
            evt.m_iParty = Party;
            evt.m_iSeat = Seat;
            evt.m_iIndex = idx;
            evt.m_iGrowUpTemplateID = temp.m_iID;
            NetEventManager.Instance.SendNetEvent(evt);
        }

    }

    /// <summary>
    /// Returns the slot-3 list itself, so changes made by callers affect the stored configuration.
    /// </summary>
    public List<InGameGrowUpTemplate> GetTianFuSelectableItems()
    {
        return m_InGameGrowUpConfig[3];
    }

    /// <summary>
    /// Slot 3 can be taken once, always with its first entry, and costs one point.
    /// </summary>
    public void TryGrowUpTianfu(int idx)
    {
        if (CanGrowUpBySlot(idx) && idx == 3)
        {
            if (m_InGameGrowUpCurrentList[idx] == null)
            {
                m_InGameGrowUpCurrentList[idx] = m_InGameGrowUpConfig[idx][0];
                m_InGameGrowUpCurrentIndexList[idx] = 0;
                m_InGameGrowUpTimes ++;
                m_RemainTimes--;

                OnGrowUp(idx);
            }
        }
    }

    public void AddInGameMorale(int iMorale)
    {
    }

    /// <summary>
    /// Moves iCoin between two headquarters in the same party: offline both sides change at once,
    /// online only the sender's Coins drop here and the rest travels as an event. Non-positive
    /// amounts, cross-party targets, a missing player or headquarters, or short funds return false.
    /// </summary>
    public bool ExchangeResource(int iSeatTo, int iCoin)
    {
        if (iCoin>0)
        {
            HiccupPlayer toPlayer = GameController.Instance.getPlayerBySeat(iSeatTo);          
            HeadquarterController hqFrom = GameController.Instance.GetHeaderquarter(Party, Seat);

            if (toPlayer != null)
            {
                // Transfers across parties are refused.
                if (toPlayer.Party != Party)
                {
                    HLog.LogError("ExchangeResource()  Can not exchange res between different party!");
                    return false;
                }                
                if (hqFrom != null)
                {
                    if (hqFrom.Coins >= iCoin)
                    {
                        // Offline modes move both RealCoin and Coins on each side immediately.
                        if (GameController.Instance.IsSinglePlayer || GameController.Instance.IsTutorial
                            || GameController.Instance.IsTutorialMatch)
                        {
                            HeadquarterController hc = GameController.Instance.GetHeaderquarter(Party, iSeatTo);
                            hqFrom.RealCoin -= iCoin;
                            hqFrom.Coins -= iCoin;
                            hc.RealCoin += iCoin;
                            hc.Coins += iCoin;                            
                        }
                        else
                        {
                            // Online, only the sender's Coins is reduced before the event is sent;
                            // RealCoin and the receiver are left to the event's handling.
                            hqFrom.Coins -= iCoin;

                            NetEventExchangeResourceMessage evt = (NetEventExchangeResourceMessage)NetEvent.CreateNetEvent((int)eNetEventType.eNET_EXCHANGE_RESOURCE);
                            evt.m_iParty = Party;
                            evt.m_iSeatFrom = Seat;
                            evt.m_iSeatTo = iSeatTo;
                            evt.m_iCoin = iCoin;
                            NetEventManager.Instance.SendNetEvent(evt);                            
                        }
						
						return true;
                    }
                    else 
                    {
                        HLog.LogError("ExchangeResource()  HQ haven't enough money: " + iCoin + " but need: " + hqFrom.Coins + " seat: " + Seat);
						return false;
                    }
                }
                else
                {
                    HLog.LogError("ExchangeResource()  Can not find From HQ by seat: " + Seat);			
					return false;
                }
            }
            else
            {
                HLog.LogError("ExchangeResource()  Can not find target player by seat: " + iSeatTo);
				return false;
            }
        }

        return false;
    }

	public int InGameMorale
	{
        set { m_InGameMorale = value; }
        get { return m_InGameMorale; }	
    }

    public int mInGameLevel
    {
        get
        {
            return m_InGameLevel;
        }
    }

    /// <summary>
    /// Growth points still unspent, computed from level and points spent rather than stored.
    /// </summary>
    public int RemainTimes
    {
        get
        {
            return m_InGameLevel - m_InGameGrowUpTimes;
        }
    }

    /// <summary>
    /// Records the result and clears growth state back to its pre-GameStart values, leaving nothing
    /// for the grow-up methods to index.
    /// </summary>
    public void GameEnd(bool wonOrLose)
    {
        IsWinner = wonOrLose;

        m_InGameGrowUpConfig.Clear();

        m_InGameLevel = -1;
        m_InGameMorale = 0;
        m_InGameGrowUpTimes = -1;

        m_InGameGrowUpCurrentList = new InGameGrowUpTemplate[5];
        m_InGameGrowUpCurrentIndexList = new int[] { -1, -1, -1, -1, -1 };
    }
    #endregion

    public bool IsWinner { get; set; }

    public void ResetDefaultConfItemInfo()
    {
        if (IsLocalPlayer == false)
            return;
    }

    #region Network Properties
    /// <summary>
    /// Setting a net player also refreshes the local flag, registers the local seat with
    /// GameController, derives the party from the seat and copies the player id; setting null
    /// stores null only.
    /// </summary>
    public PNet.IPNetPlayer PNetPlayer
    {
        get { return m_netPlayer; }
        set
        {
            m_netPlayer = value;
            if (value != null)
            {
                if (m_netPlayer.IsLocal())
                {
                    GameController.Instance.LocalPlayerID = m_netPlayer.GetSeat();
                    m_isLocalPlayer = true;
                }
                else
                {
                    m_isLocalPlayer = false;
                }

                // With four seats, seats 0–1 go to party 0 and seats 2–3 to party 1; without a
                // current room the party is left unchanged.
                if (PNet.pNet.Instance.GetCurrentRoom() != null)
                {
                    if (Seat < PNet.pNet.Instance.GetCurrentRoom().GetMaxPlayerCount() / 2)
                    {
                        m_iParty = 0;
                    }
                    else
                    {
                        m_iParty = 1;
                    }
                }

                PlayerId = m_netPlayer.GetPlayerId();
            }
        }
    }

    /// <summary>
    /// 玩家在房间的位置
    /// </summary>
    /// <value>The seat.</value>
    public int Seat
    {
        // Single-player and tutorial modes use the stored seat; other modes prefer the net
        // player's seat.
        get
        {
            if (GameController.Instance.IsSinglePlayer || GameController.Instance.IsTutorial
                || GameController.Instance.IsTutorialMatch)
            {
                return m_iSeat;
            }
            else
            {
                if (PNetPlayer != null)
                {
                    return PNetPlayer.GetSeat();
                }
                else
                {
                    return m_iSeat;
                }
            }
        }
        set { m_iSeat = value; }
    }

    /// <summary>
    /// 玩家ID
    /// </summary>
    /// <value>The player identifier.</value>
    public int PlayerId { get; set; }

    public int Party
    {
        get { return m_iParty; }
        set { m_iParty = value; }
    }

    /// <summary>
    /// Falls back from the net player to the offline record, then the qualifying record, then 1.
    /// </summary>
    public int Level
    {
        get
        {
            if (m_netPlayer != null)
            {
                return m_netPlayer.GetPlayerLevel();
            }
            else
            {
                if (m_offlinePlayerInfo.user_id > 0)
                {
                    return m_offlinePlayerInfo.hero_level;
                }
                else
                {
                    if (m_qualifyingPlayerInfo.iUserID > 0)
                    {
                        return m_qualifyingPlayerInfo.iPlayerLevel;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the net player's honor rank when attached, otherwise the offline or qualifying VIP
    /// level, else 1.
    /// </summary>
    public int VipLevel
    {
        get
        {
            if (m_netPlayer != null)
            {
                return m_netPlayer.GetHonorRank();
            }
            else
            {
                if(m_offlinePlayerInfo.user_id > 0)
                {
                    return m_offlinePlayerInfo.vip_level;
                }
                else
                {
                    if (m_qualifyingPlayerInfo.iUserID > 0)
                    {
                        return m_qualifyingPlayerInfo.iVipLevel;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }
    }

    public bool IsAIPlayer
    {
        get;
        set;
    }

    /// <summary>
    /// Asks the net player when one is attached; the setter writes only the stored flag, which is
    /// read when no net player is set.
    /// </summary>
    public bool IsLocalPlayer
    {
        get
        {
            if (PNetPlayer != null)
            {
                return PNetPlayer.IsLocal();
            }
            else
            {
                return m_isLocalPlayer;
            }
        }
        set { m_isLocalPlayer = value; }
    }

    /// <summary>
    /// The net player's name first; for AI players the stored name or a tutorial or default label;
    /// for others the offline, then qualifying name, then a fixed label.
    /// </summary>
    public string PlayerName
    {
        get
        {
            if (PNetPlayer != null)
            {
                return PNetPlayer.GetPlayerName();
            }
            else
            {
                if (IsAIPlayer)
                {
                    if (m_HeroName != null)
                    {
                        return m_HeroName;
                    }
                    else
                    {
                        if (GameController.Instance.CurGameMode == GameMode.eGM_Tutorial)
						{
							return new TotemString(36000066).GetSystemString();
						}
						else
						{
							if (uiNewTutorialPracticeMgr.Instance.IsDoingTutorial())
							{
								return new TotemString(36000066).GetSystemString();
							}
							else
							{
								return "AI Player";
							}
						}
						
                    }
                }
                else
                {
                    if (m_offlinePlayerInfo.user_id > 0)
                    {
                        return m_offlinePlayerInfo.nick_name;
                    }
                    else
                    {
                        if (m_qualifyingPlayerInfo.iUserID > 0)
                        {
                            return m_qualifyingPlayerInfo.strUserName;
                        }
                        else
                        {
                            return "Local Player";
                        }
                    }
                }
            }
        }
        // Only AI players without a net player ever read this stored name back.
        set { m_HeroName = value; }
    }

    public SoldierLevelupAttributeTemplate[] SoldierTemplates
    {
        get { return m_soldier_levelup_attribute_template_array_conf; }
    }

    /// <summary>
    /// The fifteen-entry wave array read by CreateOfflineSoldiers in FuBen mode.
    /// </summary>
    public SoldierBaseInfo[] FuBen_SoldierBaseInfo_Array_Conf
    {
        get
        {
            return m_soldiers_baseinfo_fuben_array_conf;
        }
        set
        {
            m_soldiers_baseinfo_fuben_array_conf = value;
        }
    }
    /// <summary>
    /// SoldierBaseInfo(Conf) : 用于配置战斗。
    /// </summary>
    /// <value>The array conf.</value>
    public SoldierBaseInfo[] SoldierBaseInfo_Array_Conf
    {
        // The setter swaps the whole array, so code holding the old reference keeps seeing the old
        // entries.
        get { return m_soldier_base_info_array_conf; }
        set
        {
            m_soldier_base_info_array_conf = value;
        }
    }

    /// <summary>
    /// Replaces the first conf entry with the same user_soldier_id; a soldier not in the conf
    /// leaves the array unchanged.
    /// </summary>
    public void UpdateSoldierBaseinfo(SoldierBaseInfo info)
    {
        for (int i = 0; i < m_soldier_base_info_array_conf.Length; i++)
        {
            if (m_soldier_base_info_array_conf[i].user_soldier_id == info.user_soldier_id)
            {
                m_soldier_base_info_array_conf[i] = info;
                break;
            }
        }
    }

    /// <summary>
    /// No bounds check; index must be 0–5 for the six-slot array.
    /// </summary>
    public void SoldierBaseinfo(int index, SoldierBaseInfo info)
    {
        m_soldier_base_info_array_conf[index] = info;
    }

    public int[] ItemID_Array_Conf
    {
        get { return m_item_id_array_conf; }
    }

    public PNet.ItemData[] ItemData_Array_Conf
    {
        get
        {
            return m_item_data_array_conf;
        }
    }

    public int[] TutorialSoldierIDs
    {
        get
        {
            return m_TutorialNpcSoldierIds;
        }
    }

    public int[] TutorialJinengIDs
    {
        get
        {
            return m_TutorialJinengIds;
        }
    }

    public int[] SlotIds
    {
        get
        {
            return m_slotIds;
        }
    }

    public List<NetEventPlayerEquip> EquipList
    {
        get { return m_equiplist; }
        set { m_equiplist = value; }
    }

    public bool FillConfig
    {
        get;
        set;
    }

    #endregion

    public RoomData CustomRoomData { get { return m_roomData; } }

    public CustomPlayerData CustomPlayerData { get { return m_playerData; } }

    public HiccupPlayer.GameScore ScoreInfo { get { return m_playerGameScore; } }

    public Dictionary<int, SoldierAttribute> Soldiers
    {
        get { return m_final_attribute_all_soldiers_dict; }
    }

    /// <summary>
    /// Returns a new list of the items matching the predicate, in the input's order.
    /// </summary>
    public ICollection<SoldierAttribute> GetPickedSoldiers(ICollection<SoldierAttribute> _list, System.Predicate<SoldierAttribute> _p)
    {
        var new_list = new List<SoldierAttribute>();
        foreach (var att in _list)
        {
            if (_p(att))
            {
                new_list.Add(att);
            }
        }
        return new_list;
    }

    /// <summary>
    /// Collects every stored attribute whose attack type is FarAttack.
    /// </summary>
    public List<SoldierAttribute> GetAllRangedSolider()
    {
        var range_attack_list = new List<SoldierAttribute>();
        foreach (var att in m_final_attribute_all_soldiers_dict.Values)
        {
            if (att.attack_type == AttackType.FarAttack)
            {
                range_attack_list.Add(att);
            }
        }
        return range_attack_list;
    }

    /// <summary>
    /// Inserts or overwrites, so repeated calls with the same id keep only the latest attribute.
    /// </summary>
    public void SetSoldierAttribute(int id, SoldierAttribute att)
    {
        if (m_final_attribute_all_soldiers_dict.ContainsKey(id))
        {
            m_final_attribute_all_soldiers_dict[id] = att;
        }
        else
        {
            m_final_attribute_all_soldiers_dict.Add(id, att);
        }
    }

    /// <summary>
    /// Removing an id that isn't stored does nothing.
    /// </summary>
    public void RemoveSoldierAttribute(int id)
    {
        m_final_attribute_all_soldiers_dict.Remove(id);
    }

    public Dictionary<int, NPCAttributeTemplate> NpcAttArray
    {
        get { return npc_att_array; }
    }

    /// <summary>
    /// Net player first, then offline, then qualifying head id, else 1.
    /// </summary>
    public int HeadPic
    {
        get {
            if (m_netPlayer != null)
            {
                return m_netPlayer.GetHeadPic();
            }

            if (m_offlinePlayerInfo.user_id > 0)
            {
                return m_offlinePlayerInfo.head_pic;
            }

            if (m_qualifyingPlayerInfo.iUserID > 0)
            {
                return m_qualifyingPlayerInfo.iPlayerHeadID;
            }

            return 1;
        }
    }

    /// <summary>
    /// The local player's score is read from the network layer's score 0, and the setter writes
    /// only the stored value, so setting it has no visible effect for the local player.
    /// </summary>
    public int Score
    {
        get
        {
            if (IsLocalPlayer)
            {
                return PNet.pNet.Instance.GetLocalPlayer().GetScore(0);
            }
            else
            {
                return m_iScore;
            }
        }
        set
        {
            m_iScore = value;
        }
    }

    public int CurrentMapId
    {
        get { return m_iCurrentLandId; }
        set {
            m_iCurrentLandId = value;
            HLog.Log(">>>>>>>>>>>>landID = " + value);
        }
    }

    public int CurrentLevelId
    {
        get { return m_iCurrentPVELevel; }
        set { m_iCurrentPVELevel = value; }
    }

    public NewAILevelTemplate.eLevelType1 LevelType
    {
        get;
        set;
    }

    /// <summary>
    /// Rebuilds the attribute dictionary from every soldier the net player owns using its gifts,
    /// then marks conf members; soldiers whose attribute can't be computed are skipped.
    /// </summary>
    public void ResetAllSoldierAttribute()
    {
        Dictionary<int, PNet.PlayerGiftInfo> science_list = PNetPlayer.GetPlayerGifts();
        m_final_attribute_all_soldiers_dict.Clear();

        foreach (var soldier_info in m_netPlayer.GetSoldierBaseInfo().Keys)
        {
			SoldierBaseInfo info = m_netPlayer.GetSoldierBaseInfo()[soldier_info];
            var att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(info, science_list);

            if (att_temp == null)
            {
                continue;
            }
            att_temp.is_New = false;
            // Add throws on a repeated user_soldier_id, so the source must hold each one once.
            m_final_attribute_all_soldiers_dict.Add(info.user_soldier_id, att_temp);
            HLog.Log("===================m_final_attribute_all_soldiers_dict============add" + info.user_soldier_id+"    "+info.soldier_id);
        }

        // A user_soldier_id of 0 marks an empty conf slot and is skipped.
        for (int i = 0; i < m_soldier_base_info_array_conf.Length; i++)
        {
            int user_soldier_id = m_soldier_base_info_array_conf[i].user_soldier_id;
            if (user_soldier_id != 0)
            {
                if (m_final_attribute_all_soldiers_dict.ContainsKey(user_soldier_id))
                {
                    m_final_attribute_all_soldiers_dict[user_soldier_id].is_conf = true;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the dictionary from the conf array alone; two conf entries with the same
    /// user_soldier_id would make Add throw.
    /// </summary>
    public void ComputeConfSoldierAttribute()
    {
        Dictionary<int, PNet.PlayerGiftInfo> science_list = PNetPlayer.GetPlayerGifts();

        m_final_attribute_all_soldiers_dict.Clear();
        for (int i = 0; i < SoldierBaseInfo_Array_Conf.Length; i++)
        {
            SoldierBaseInfo soldier_info = SoldierBaseInfo_Array_Conf[i];

            if (soldier_info.soldier_id > 0)
            {
                SoldierAttribute att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(soldier_info, science_list);
                m_final_attribute_all_soldiers_dict.Add(soldier_info.user_soldier_id, att_temp);
            }
        }
    }

    #region new botle conf
    /// <summary>
    /// Writes the user soldier id into field idx+1 of the conf; an idx outside 0–4 is ignored.
    /// </summary>
    public static void SetBattleConfSoldierId(ref PNet.BattleConf conf, int idx, int user_soldier_id)
    {
        if (idx == 0)
        {
            conf.user_soldier_id_1 = user_soldier_id;
        }
        else
        {
            if (idx == 1)
            {
                conf.user_soldier_id_2 = user_soldier_id;
            }
            else
            {
                if (idx == 2)
                {
                    conf.user_soldier_id_3 = user_soldier_id;
                }
                else if (idx == 3)
                {
                    conf.user_soldier_id_4 = user_soldier_id;
                }
                else if (idx == 4)
                {
                    conf.user_soldier_id_5 = user_soldier_id;
                }
            }
        }
    }

    /// <summary>
    /// Writes jineng idx+1; an idx outside 0–2 is ignored.
    /// </summary>
    public static void SetBattleConfJinengId(ref PNet.BattleConf conf, int idx, int jineng_id)
    {
        if (idx == 0)
        {
            conf.jineng1 = jineng_id;
        }
        else
        {
            if (idx == 1)
            {
                conf.jineng2 = jineng_id;
            }
            else
            {
                if (idx == 2)
                {
                    conf.jineng3 = jineng_id;
                }
            }
        }
    }

    /// <summary>
    /// Writes item idx+1; an idx outside 0–2 is ignored.
    /// </summary>
    public static void SetBattleConfItemId(ref PNet.BattleConf conf, int idx, int item_id)
    {
        if (idx == 0)
        {
            conf.item1 = item_id;
        }
        else
        {
            if (idx == 1)
            {
                conf.item2 = item_id;
            }
            else
            {
                if (idx == 2)
                {
                    conf.item3 = item_id;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Adds the resource names this player's match needs to havetoResList, keyed by name with null
    /// values, choosing the sources by play mode and player type. Each Add is guarded with Contains
    /// because Hashtable.Add throws on a repeated key.
    /// </summary>
    public void CollectResNeedToDownload(ref Hashtable havetoResList, ref Hashtable selectableResList, Dictionary<string, List<string>> fxDict)
    {
        //new function to get remain AI model res
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
        {
            // Tutorial players take their soldier list from the current tutorial step.
            if (this is TutorialPlayerController)
            {
                List<string> npcResName = new List<string>();
                List<string> skinResName = new List<string>();

                m_TutorialSoldierIdList.Clear();

                // Steps other than 1, 2 and 11 add no soldiers, leaving only the horse resources.
                switch (uiNewTutorialPracticeMgr.Instance.TutorialStep)
                {
                    case 1:
                        {
                            if (uiNewTutorialPracticeMgr.Instance.bIsDoingTraining == true)
                            {
                                m_TutorialSoldierIdList.AddRange(TutorialPlayerController.step_1_soldiers);
                            }
                            else
                            {
                                m_TutorialSoldierIdList.AddRange(TutorialPlayerController.step_100_soldiers);
                            }
                            break;
                        }
                    case 2:
                        {
                            m_TutorialSoldierIdList.AddRange(TutorialPlayerController.step_2_soldiers);
                            break;
                        }
                    case 11:
                        {
                            m_TutorialSoldierIdList.AddRange(TutorialPlayerController.step_11_soldiers);
                            break;
                        }
                }

                foreach (int ids in m_TutorialSoldierIdList)
                {
                    var com_npc_att = GameConf.Instance.GetNpcTemplateByID(ids);
                    //如果报错，跳过，继续执行
                    var SoldierInformation = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(com_npc_att.soldier_id);
                    if (SoldierInformation == null)
                    {
                        continue;
                    }
                    HLog.Log("Find Ai SoldierLevelupAttributeTemplate" + SoldierInformation.ID + "npc ID :" + ids);
                    // Tutorial players always add the skin resources, with no cache check.
                    skinResName = SoldierModelHelper.GetResListFromSkinID_CombineRes(SoldierInformation.id_3d_model);
                    //加个foreach，加入skinResName
                    foreach (string res in skinResName)
                    {
                        if (havetoResList.Contains(res) == false)
                            havetoResList.Add(res, null);
                    }

                    npcResName.Clear();
                    // AI-driven resources come from the NPC's aiID and soldier_id.
                    npcResName.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(com_npc_att.aiID, fxDict, com_npc_att.soldier_id));
                    foreach (string res in npcResName)
                    {
                        if (havetoResList.Contains(res) == false)
                            havetoResList.Add(res, null);
                    }
                }

                // Tutorial and AI players always use horse 1.
                int selectedHorseId = 1;
                HeroHorseTemplate horseTemplate = GameConf.Instance.GetHeroHorseTemplateByID(selectedHorseId);
                HLog.LogError("ResManager.NAME_HERO_HORSE_CRASH[0] " + horseTemplate.m_iID);
                if (horseTemplate != null)
                {
                    // Each horse and horse-crash resource is added only if it is neither listed
                    // already nor cached in the main asset.
                    if (havetoResList.Contains(ResManager.NAME_HERO_HORSE[0]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE[0]) == false)
                        havetoResList.Add(ResManager.NAME_HERO_HORSE[0], null);

                    if (havetoResList.Contains(ResManager.NAME_HERO_HORSE[1]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE[1]) == false)
                        havetoResList.Add(ResManager.NAME_HERO_HORSE[1], null);

                    if (havetoResList.Contains(ResManager.NAME_HERO_HORSE_CRASH[0]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE_CRASH[0]) == false)
                    {
                        HLog.LogError("ResManager.NAME_HERO_HORSE_CRASH[0] ");
                        havetoResList.Add(ResManager.NAME_HERO_HORSE_CRASH[0], null);
                    }

                    if (havetoResList.Contains(ResManager.NAME_HERO_HORSE_CRASH[1]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE_CRASH[1]) == false)
                        havetoResList.Add(ResManager.NAME_HERO_HORSE_CRASH[1], null);
                }
            }
            else if (this is AIPlayerController)
            {
                // AI players walk m_AISoldierIdList, skipping NPC ids or soldier ids with no
                // template.
                HLog.Log("HiccupPlayer CollectResNeedToDownload, This Player is AI.");
                List<string> npcResName = new List<string>();
                List<string> skinResName = new List<string>();

                foreach (int ids in m_AISoldierIdList)
                {
                    var com_npc_att = GameConf.Instance.GetNpcTemplateByID(ids);
                    if (com_npc_att == null)
                    {
                        continue;
                    }

                    var SoldierInformation = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(com_npc_att.soldier_id);
                    if (SoldierInformation == null)
                    {
                        continue;
                    }

                    // Skins already cached as soldier game objects are not requested again.
                    if (ResManager.Instance.HaveCachedSoldierGameObject(SoldierInformation.id_3d_model)==false)
                    {
                        skinResName = SoldierModelHelper.GetResListFromSkinID_CombineRes(SoldierInformation.id_3d_model);
                        //加个foreach，加入skinResName
                        foreach (string res in skinResName)
                        {
                            if (havetoResList.Contains(res) == false)
                                havetoResList.Add(res, null);
                        }
                    }


                    npcResName.Clear();
                    npcResName.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(com_npc_att.aiID, fxDict, SoldierInformation.ID));
                    foreach (string res in npcResName)
                    {
                        if (havetoResList.Contains(res) == false)
                            havetoResList.Add(res, null);
                    }
                }

                int selectedHorseId = 1;
                HeroHorseTemplate horseTemplate = GameConf.Instance.GetHeroHorseTemplateByID(selectedHorseId);
                if (horseTemplate != null)
                {
                    if (havetoResList.Contains(ResManager.NAME_HERO_HORSE[0]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE[0]) == false)
                        havetoResList.Add(ResManager.NAME_HERO_HORSE[0], null);

                    if (havetoResList.Contains(ResManager.NAME_HERO_HORSE[1]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE[1]) == false)
                        havetoResList.Add(ResManager.NAME_HERO_HORSE[1], null);

                    if (havetoResList.Contains(ResManager.NAME_HERO_HORSE_CRASH[0]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE_CRASH[0]) == false)
                        havetoResList.Add(ResManager.NAME_HERO_HORSE_CRASH[0], null);

                    if (havetoResList.Contains(ResManager.NAME_HERO_HORSE_CRASH[1]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE_CRASH[1]) == false)
                        havetoResList.Add(ResManager.NAME_HERO_HORSE_CRASH[1], null);
                }
            }
            else
            {
                // Other players in normal mode collect soldier resources from the conf array,
                // horse resources from the selected horse, and the selected magics' effect
                // packages.
                List<string> resList = new List<string>();
                // In tutorial game mode conf soldiers are skipped here.
                if (GameController.Instance.CurGameMode != GameMode.eGM_Tutorial)
                {
                    foreach (SoldierBaseInfo info in SoldierBaseInfo_Array_Conf)
                    {
                        resList.AddRange(GameConf.Instance.CollectResourceByBaseInfo(info, true, fxDict));
                    }

                    foreach (string res in resList)
                    {
                        if (havetoResList.Contains(res) == false)
                            havetoResList.Add(res, null);
                    }
                }

                if (m_netPlayer != null)
                {

                    // The horse comes from slot 2 and defaults to 1 when empty, and only players
                    // with a net player collect horse resources.
                    int selectedHorseId = SlotIds[2];
                    if (selectedHorseId == 0)
                    {
                        selectedHorseId = 1;
                    }
                    HeroHorseTemplate horseTemplate = GameConf.Instance.GetHeroHorseTemplateByID(selectedHorseId);
                    HLog.LogError("SearchRes Horse ID:" + selectedHorseId);
                    //fix 马BUG
                    if (horseTemplate != null)
                    {
                        HLog.LogError("SearchRes Horse Res:" + horseTemplate.m_ShowName);
                        if (havetoResList.Contains(ResManager.NAME_HERO_HORSE[0]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE[0]) == false)
                            havetoResList.Add(ResManager.NAME_HERO_HORSE[0], null);

                        if (havetoResList.Contains(ResManager.NAME_HERO_HORSE[1]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE[1]) == false)
                            havetoResList.Add(ResManager.NAME_HERO_HORSE[1], null);

                        if (havetoResList.Contains(ResManager.NAME_HERO_HORSE_CRASH[0]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE_CRASH[0]) == false)
                            havetoResList.Add(ResManager.NAME_HERO_HORSE_CRASH[0], null);

                        if (havetoResList.Contains(ResManager.NAME_HERO_HORSE_CRASH[1]) == false && ResManager.Instance.HaveCachedObjectInMainAsset(ResManager.NAME_HERO_HORSE_CRASH[1]) == false)
                            havetoResList.Add(ResManager.NAME_HERO_HORSE_CRASH[1], null);
                    }

                }

                // The list is reused to hold magic effect packages, de-duplicated before they are
                // merged.
                resList.Clear();

                // Tutorial game mode uses the full tutorial skill list instead of the player's
                // selection.
                if (GameController.Instance.CurGameMode == GameMode.eGM_Tutorial)
                {
                    for (int i = 0; i < TutorialPlayerController.step_all_skill.Length; i++)
                    {
                        PlayerJinengTemplate league = GameConf.Instance.GetPlayerJinengByID(TutorialPlayerController.step_all_skill[i]);
                        if (league != null)
                        {
                            if (league.jinengShowID > 0)
                            {
                                // Both the display effect (jinengShowID) and the secondary effect
                                // (Showjibiaoxian) are added when their ids are positive.
                                List<string> resSkill = GameConf.Conf2Instance.GetFXPackageMingcheng(league.jinengShowID, fxDict);
                                foreach (string res in resSkill)
                                {
                                    if (resList.Contains(res) == false)
                                    {
                                        resList.Add(res);
                                    }
                                }
                            }

                            if (league.Showjibiaoxian > 0)
                            {
                                List<string> resSkill = GameConf.Conf2Instance.GetFXPackageMingcheng(league.Showjibiaoxian, fxDict);
                                foreach (string res in resSkill)
                                {
                                    if (resList.Contains(res) == false)
                                    {
                                        resList.Add(res);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < SelectedJinengs.Count; i++)
                    {
                        PlayerJinengTemplate league = GameConf.Instance.GetPlayerJinengByID(SelectedJinengs[i]);
                        if (league != null)
                        {
                            if (league.jinengShowID > 0)
                            {
                                List<string> resSkill = GameConf.Conf2Instance.GetFXPackageMingcheng(league.jinengShowID, fxDict);
                                foreach (string res in resSkill)
                                {
                                    if (resList.Contains(res) == false)
                                    {
                                        resList.Add(res);
                                    }
                                }
                            }

                            if (league.Showjibiaoxian > 0)
                            {
                                List<string> resSkill = GameConf.Conf2Instance.GetFXPackageMingcheng(league.Showjibiaoxian, fxDict);
                                foreach (string res in resSkill)
                                {
                                    if (resList.Contains(res) == false)
                                    {
                                        resList.Add(res);
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (string res in resList)
                {
                    if (havetoResList.Contains(res) == false)
                    {
                        havetoResList.Add(res, null);
                    }
                }
            }
        }
        else if(GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe||
    GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying||
            GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
        {
            // Snipe, offline, qualifying and world-boss matches collect the selected magics'
            // effects, then per-soldier skins and AI resources from the conf array.
            List<string> resList = new List<string>();

            for (int i = 0; i < SelectedJinengs.Count; i++)
            {
                PlayerJinengTemplate league = GameConf.Instance.GetPlayerJinengByID(SelectedJinengs[i]);
                if (league != null)
                {
                    if (league.jinengShowID > 0)
                    {
                        List<string> resSkill = GameConf.Conf2Instance.GetFXPackageMingcheng(league.jinengShowID, fxDict);
                        foreach (string res in resSkill)
                        {
                            if (resList.Contains(res) == false)
                            {
                                resList.Add(res);
                            }
                        }
                    }

                    if (league.Showjibiaoxian > 0)
                    {
                        List<string> resSkill = GameConf.Conf2Instance.GetFXPackageMingcheng(league.Showjibiaoxian, fxDict);
                        foreach (string res in resSkill)
                        {
                            if (resList.Contains(res) == false)
                            {
                                resList.Add(res);
                            }
                        }
                    }
                }
            }

            foreach (string res in resList)
            {
                if (havetoResList.Contains(res) == false)
                {
                    havetoResList.Add(res, null);
                }
            }

            foreach (SoldierBaseInfo info in SoldierBaseInfo_Array_Conf)
            {
                // Cleared per soldier so each entry's resources are merged right after they are
                // gathered.
                resList.Clear();

                // Empty slots skip the model and strategy lookup but still pass their skill fields
                // to the AI resource lookup.
                if (info.soldier_id != 0)
                {
                    SoldierBaseAttributeTemplate _temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);
                    if (_temp == null)
                    {
                        continue;
                    }

                    if (ResManager.Instance.HaveCachedSoldierGameObject(_temp.id_3d_model) == false)
                    {
                        List<string> skinResName = SoldierModelHelper.GetResListFromSkinID_CombineRes(_temp.id_3d_model);
                        //加个foreach，加入skinResName
                        foreach (string res in skinResName)
                        {
                            if (havetoResList.Contains(res) == false)
                            {
                                havetoResList.Add(res, null);
                            }
                        }
                    }

                    resList.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(_temp.general_strategy_id, fxDict, info.soldier_id));
                }
                resList.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(info.skill1_lv, fxDict, info.soldier_id));
                resList.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(info.skill2_lv, fxDict, info.soldier_id));
                foreach (string res in resList)
                {
                    if (havetoResList.Contains(res) == false)
                    {
                        havetoResList.Add(res, null);
                    }
                }
            }

            foreach (string res in resList)
            {
                if (havetoResList.Contains(res) == false)
                {
                    havetoResList.Add(res, null);
                }
            }

            // Here the horse is only looked up and logged; no horse resources are added in these
            // modes.
            if (m_netPlayer != null)
            {
                int selectedHorseId = SlotIds[2];
                if (selectedHorseId == 0)
                {
                    selectedHorseId = 1;
                }

                HeroHorseTemplate horseTemplate = GameConf.Instance.GetHeroHorseTemplateByID(selectedHorseId);
                HLog.Log("SearchRes Horse ID:" + selectedHorseId);
                //fix 马BUG
                if (horseTemplate != null)
                {
                    HLog.Log("SearchRes Horse Res:" + horseTemplate.m_ShowName);
                }
            }
        }
        else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
        {
            // FuBen collects resources for every wave entry and records the soldier ids in
            // m_UnCreateSIds.
            List<string> resList = new List<string>();
            m_UnCreateSIds.Clear();
            foreach (SoldierBaseInfo info in m_soldiers_baseinfo_fuben_array_conf)
            {
                resList.Clear();
                if (info.soldier_id != 0)
                {
                    // The id is recorded before the template lookup, so it is listed even when the
                    // template is missing.
                    m_UnCreateSIds.Add(info.soldier_id);
                    HLog.LogError("soldier id = " + info.soldier_id);

                    SoldierBaseAttributeTemplate _temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);
                    if (_temp == null)
                    {
                        continue;
                    }
                    if (ResManager.Instance.HaveCachedSoldierGameObject(_temp.id_3d_model) == false)
                    {
                        List<string> skinResName = SoldierModelHelper.GetResListFromSkinID_CombineRes(_temp.id_3d_model);
                        //加个foreach，加入skinResName
                        foreach (string res in skinResName)
                        {
                            if (havetoResList.Contains(res) == false)
                            {
                                havetoResList.Add(res, null);
                            }
                        }
                    }
                    resList.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(_temp.general_strategy_id, fxDict, info.soldier_id));
                }

                resList.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(info.skill1_lv, fxDict, info.soldier_id));
                resList.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(info.skill2_lv, fxDict, info.soldier_id));
                foreach (string res in resList)
                {
                    if (havetoResList.Contains(res) == false)
                    {
                        havetoResList.Add(res, null);
                    }
                }
            }

            foreach (string res in resList)
            {
                if (havetoResList.Contains(res) == false)
                {
                    havetoResList.Add(res, null);
                }
            }
        }
    }

    /// <summary>
    /// Copies up to two skill ids and up to five NPC ids; shorter arrays leave the remaining
    /// entries unchanged, and the magic list must already hold at least two entries.
    /// </summary>
    public void ConfigTutorialPlayerSoldiers(int[] npcIds, int[] skillIds)
    {
        for (int i = 0; i < 2; i++)
        {
            if (i >= skillIds.Length)
                break;

            m_ingameJinengs[i] = skillIds[i];
        }

        for (int i = 0; i < 5; i++)
        {
            if (i >= npcIds.Length)
                break;

            m_TutorialNpcSoldierIds[i] = npcIds[i];
        }
    }

    /// <summary>
    /// Null buffs are ignored; duplicates are allowed.
    /// </summary>
    public void PushPlayerBuff(PlayerBuff buff)
    {
        if (buff != null)
            m_playerBuffQueue.Add(buff);

    }

    /// <summary>
    /// Removes the first queued buff whose type, jineng template and WeiShengji template compare
    /// equal with ==.
    /// </summary>
    public void RemovePlayerBuff(PlayerBuff buff)
    {
        if (buff != null)
        {
            for (int i = 0; i < m_playerBuffQueue.Count; i++)
            {
                if (m_playerBuffQueue[i].m_Type == buff.m_Type && m_playerBuffQueue[i].m_JinengTemplate == buff.m_JinengTemplate && m_playerBuffQueue[i].m_WeiShengjiTemplate == buff.m_WeiShengjiTemplate)
                {
                    m_playerBuffQueue.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void RefreshHudShowPlayerBuff()
    {

    }

    /// <summary>
    /// Sets hero HP to the level template's m_iHp, then adds the truncated value_effect of the
    /// first gift whose template classID is 5003; a base of 1000 and an effect of 150.7 give 1150.
    /// </summary>
    public void ComputeSelfHeroHPByScience()
    {
        PlayerHeroGrowUpTemplate hero_grow_up_temp = GameConf.Instance.GetHeroGrowUpTemplateByLevel(this.Level);
        // Without a level template the previous HP is kept and the gift bonus is still added to
        // it.
        if (hero_grow_up_temp != null)
        {
            m_hp_hero = hero_grow_up_temp.m_iHp;
        }

        Dictionary<int, PNet.PlayerGiftInfo> science_list = m_netPlayer.GetPlayerGifts();

        foreach (int science_id in science_list.Keys)
        {
            PlayerJinengTemplate science_template = GameConf.Instance.GetPlayerJinengByID(science_id);
            if (science_template != null && science_template.classID == 5003)
            {
                m_hp_hero += (int)science_template.value_effect;
                break;
            }
        }
    }

    /// <summary>
    /// Same calculation as ComputeSelfHeroHPByScience but over the supplied gift dictionary; it
    /// needs a template for the current Level.
    /// </summary>
    public void ComputeOtherHeroHPByScience(Dictionary<int, PNet.PlayerGiftInfo> science_info_dict)
    {
        PlayerHeroGrowUpTemplate hero_grow_up_temp = GameConf.Instance.GetHeroGrowUpTemplateByLevel(this.Level);
        m_hp_hero = hero_grow_up_temp.m_iHp;

        foreach (int science_id in science_info_dict.Keys)
        {
            PlayerJinengTemplate science_template = GameConf.Instance.GetPlayerJinengByID(science_id);
            if (science_template != null && science_template.classID == 5003)
            {
                m_hp_hero += (int)science_template.value_effect;
                break;
            }
        }
    }

    public int HeroHP
    {
        get { return m_hp_hero; }
        set { m_hp_hero = value; }
    }

    public int HeroMP
    {
        get { return m_mp_hero; }
        set { m_mp_hero = value; }
    }

    /// <summary>
    /// Returns the template's CDTime unchanged.
    /// </summary>
    public float GetMagicCoolDownTime(PlayerJinengTemplate magic_template)
    {
        float init_cd = magic_template.CDTime;

        return init_cd;
    }

    /// <summary>
    /// 恢复默认的备战配置
    /// </summary>
    /// <param name="userSoldierID"></param>
    public void ResetBattleConfForEquip(int userSoldierID)
    {
        // Only when the soldier sits in the local player's conf are slots 0–4 reloaded from the
        // default battle conf.
        if (GameController.Instance.LocalPlayer.Soldiers.ContainsKey(userSoldierID))
        {
            HLog.LogWarning("Contain" + GameController.Instance.LocalPlayer.Soldiers[userSoldierID].is_conf);
            if (GameController.Instance.LocalPlayer.Soldiers[userSoldierID].is_conf)
            {
                PNet.BattleConf conf = GetDefaultBattleConf();
                m_soldier_base_info_array_conf[0] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_1);
                m_soldier_base_info_array_conf[1] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_2);
                m_soldier_base_info_array_conf[2] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_3);
                m_soldier_base_info_array_conf[3] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_4);
                m_soldier_base_info_array_conf[4] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_5);
            }
        }

    }

    /// <summary>
    /// Reloads the conf array, items and magics from the default battle conf, rebuilds the is_conf
    /// marks and remembers the conf as ingameSoldierConfig.
    /// </summary>
    public void ResetBattleConf()
    {
        PNet.BattleConf conf = GetDefaultBattleConf();

        m_soldier_base_info_array_conf[0] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_1);
        m_soldier_base_info_array_conf[1] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_2);
        m_soldier_base_info_array_conf[2] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_3);
        m_soldier_base_info_array_conf[3] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_4);
        m_soldier_base_info_array_conf[4] = m_netPlayer.GetSoldierInfoById(conf.user_soldier_id_5);

        // Only the first two item ids are copied.
        m_item_id_array_conf[0] = conf.item1;
        m_item_id_array_conf[1] = conf.item2;

        // Item data for every slot is zeroed.
        for (int i = 0; i < m_item_data_array_conf.Length; i++)
        {
            m_item_data_array_conf[i].itemId = 0;
            m_item_data_array_conf[i].itemCount = 0;
        }

        // SelectedJinengs needs at least three entries, which the constructor provides.
        SelectedJinengs[0] = conf.jineng1;
        SelectedJinengs[1] = conf.jineng2;
        SelectedJinengs[2] = conf.jineng3;

        // Marks are cleared first so soldiers dropped from the conf lose theirs.
        foreach (var attri in m_final_attribute_all_soldiers_dict.Values)
        {
            attri.is_conf = false;
        }

        // All six slots are marked, including slot 5, which this method does not reload.
        for (int i = 0; i < 6; i++)
        {
            if (m_final_attribute_all_soldiers_dict.ContainsKey(m_soldier_base_info_array_conf[i].user_soldier_id))
            {
                m_final_attribute_all_soldiers_dict[m_soldier_base_info_array_conf[i].user_soldier_id].is_conf = true;
            }
        }

        ingameSoldierConfig = conf;
    }

    public PNet.BattleConf GetDefaultBattleConf()
    {
        return PNetPlayer.GetDefaultBattleConf();
    }

    /// <summary>
    /// Full only when all five soldier slots of the default conf are non-zero.
    /// </summary>
    public bool IsFullBattleConf()
    {
        PNet.BattleConf defaultBattleConf = PNetPlayer.GetDefaultBattleConf();

        bool isFull = true;
        if (defaultBattleConf.user_soldier_id_1 == 0)
            isFull = false;

        if (defaultBattleConf.user_soldier_id_2 == 0)
            isFull = false;

        if (defaultBattleConf.user_soldier_id_3 == 0)
            isFull = false;

        if (defaultBattleConf.user_soldier_id_4 == 0)
            isFull = false;

        if (defaultBattleConf.user_soldier_id_5 == 0)
            isFull = false;

        return isFull;
    }

    public int GetPvpRank()
    {
        return PNetPlayer.GetHonorRank();
    }

    /// <summary>
    /// Looks up the rank template for the current honor rank and returns a random text for its
    /// title id; a missing template throws.
    /// </summary>
    public string GetPvpRankTitle()
    {
        string title = string.Empty;

        PvpRankTemplate template = GameConf.Instance.GetPvpRankTemplateByHonorLV(this.PNetPlayer.GetHonorRank());
        int titleID = template.title_id;
        title = GameConf.Instance.GetRandomTextByID(titleID);

        return title;
    }

    #region  equip Conf initialization
    //to init equip list for every soldier and static equip list
    public void GetAllEquipListFromPNet()
    {
        // Rebuilds the pos-keyed equipment map from the local player's list; a missing template
        // stops the build at that item, leaving the map partial.
        m_equip_map.Clear();
        m_equip_list = PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList();
        EquipEnhanceTemplate equip_enhance_template = null;
        EquipTemplate equip_template = null;
        //create equip map
        for (int i = 0; i < m_equip_list.Count; i++)
        {
            equip_enhance_template = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(m_equip_list[i].equip_id);
            if (equip_enhance_template == null)
            {
                HLog.LogError("Not find out equip Enhance template ----equip_id : " + m_equip_list[i].equip_id);
                return;
            }
            equip_template = GameConf.Instance.GetEquipTemplateByEquipClassID(equip_enhance_template.equipClassID);
            if (equip_template == null)
            {
                HLog.LogError("Use equip classId not to find out equip template -----equipClassID : " + equip_enhance_template.equipClassID);
                return;
            }

            // Add throws if two items share a pos.
            m_equip_map.Add(m_equip_list[i].pos, new EquipMapEnhanceTemplate() { equip_enhance = equip_enhance_template, equip_template = equip_template });
        }
    }

    /// <summary>
    /// Returns null for a pos with no entry.
    /// </summary>
    public EquipMapEnhanceTemplate GetEquipMapByPos(int pos)
    {
        EquipMapEnhanceTemplate value = null;

        m_equip_map.TryGetValue(pos, out value);

        return value;
    }

    /// <summary>
    /// Removes the map entry whose key equals euId; the map is keyed by pos.
    /// </summary>
    public void RemoveFromEquipMapById(int euId)
    {
        m_equip_map.Remove(euId);
    }

    /// <summary>
    /// Refreshes the list and rebuilds the map entry for one pos; a pos of 0, or one missing from
    /// the list, changes nothing.
    /// </summary>
    public void ModifyEquipMapByPos(int pos)
    {
        if (pos == 0)
        {
            return;
        }

        m_equip_list = PNet.pNet.Instance.GetLocalPlayer().GetUserEquipmentList();
        for (int i = 0; i < m_equip_list.Count; i++)
        {
            if (pos == m_equip_list[i].pos)
            {
                EquipEnhanceTemplate equip_enhance_temp = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(m_equip_list[i].equip_id);
                if (equip_enhance_temp == null)
                {
                    HLog.LogError("Not find out equip Enhance template ----equip_id : " + m_equip_list[i].equip_id);
                    return;
                }
                EquipTemplate equip_temp = GameConf.Instance.GetEquipTemplateByEquipClassID(equip_enhance_temp.equipClassID);
                if (equip_temp == null)
                {
                    HLog.LogError("Use equip classId not to find out equip template -----equipClassID : " + equip_enhance_temp.equipClassID);
                    return;
                }

                if (m_equip_map.ContainsKey(pos))
                {
                    m_equip_map[pos] = new EquipMapEnhanceTemplate() { equip_enhance = equip_enhance_temp, equip_template = equip_temp };
                }
                else
                {
                    m_equip_map.Add(pos, new EquipMapEnhanceTemplate() { equip_enhance = equip_enhance_temp, equip_template = equip_temp });
                }

                break;
            }
        }
    }

    public void InitSoldierEquipList(int user_soldier_id)
    {
        // Rebuilds the soldier's equipment list and its weapon, armor and ornament buckets;
        // user_soldier_id must be in Soldiers or the lookup throws.
        equip_weapon_list.Clear();
        equip_armor_list.Clear();
        equip_ornament_list.Clear();
        m_soldier_equip_list.Clear();
        //get current attribute.att_type
        SoldierBaseAttributeTemplate current_attribute = this.Soldiers[user_soldier_id].base_attribute;
        if (current_attribute == null)
        {
            HLog.LogError("Not find out Soldier Attribute template------soldier_id： " + user_soldier_id);
            return;
        }


        //create soldier current equip list
        for (int i = 0; i < m_equip_list.Count; i++)
        {
            //为了兼容旧存档
            if (m_equip_list[i].user_soldier_id != 0)
            {
                // Items tied to another soldier are skipped.
                if (user_soldier_id != m_equip_list[i].user_soldier_id)
                    continue;
            }

            int pos = m_equip_list[i].pos;
            if (m_equip_map.ContainsKey(pos))
            {
                // An item fits when its equipLimit is 0, equals the soldier's attack type, or
                // equals its defense type plus 3, so a defense type of 1 accepts limit 4.
                EquipTemplate equip_temp = m_equip_map[pos].equip_template;
                if ((int)equip_temp.equipLimit == (int)current_attribute.attack_type || (int)equip_temp.equipLimit == (int)(current_attribute.defense_type + 3) || (int)equip_temp.equipLimit == 0)
                {
                    m_soldier_equip_list.Add(m_equip_list[i]);
                }
            }
            else
            {
                HLog.LogWarning(" No find  equip_id" + m_equip_list[i].equip_id + "  pos :" + m_equip_list[i].pos);
            }
        }
        #region sort m_soldier_equip_list
        // Sorted before bucketing so each bucket keeps the sorted order.
        SortEquipmentList();
        #endregion
        for (int i = 0; i < m_soldier_equip_list.Count; i++)
        {
            int pos = m_soldier_equip_list[i].pos;
            if (m_equip_map.ContainsKey(pos))
            {
                EquipTemplate equip_temp = m_equip_map[pos].equip_template;
                if (equip_temp == null)
                {
                    HLog.LogError("Use equip classId not to find out equip template !");
                    return;
                }

                // Other positions are left out of all three buckets.
                switch (equip_temp.equipPosition)
                {
                    case EQUIP_POSITION.POS_WEAPON:
                        equip_weapon_list.Add(m_soldier_equip_list[i]);
                        break;
                    case EQUIP_POSITION.POS_ARMOR:
                        equip_armor_list.Add(m_soldier_equip_list[i]);
                        break;
                    case EQUIP_POSITION.POS_ACCESSORIES:
                        equip_ornament_list.Add(m_soldier_equip_list[i]);
                        break;
                }
            }

        }

    }

    //出售武器排序：武器、护具和饰品全按： 1、品阶从高到低 2、强化等级从高到低
    void SortEquipmentList()
    {
        // Exchange sort in place, highest equipQuality first and, within equal quality, highest
        // first property value first; items whose pos is missing from the map are skipped.
        EquipTemplate cur_equiptemplate = null;
        EquipTemplate sec_equiptemplate = null;
        EquipEnhanceTemplate cur_equip_enhance_template = null;
        List<EquipEnhanceTemplate.EquipProperty> cur_equipproperty = null;
        List<EquipEnhanceTemplate.EquipProperty> sec_equipproperty = null;
        EquipMapEnhanceTemplate temp_equip = null;
        for (int i = 0; i < m_soldier_equip_list.Count; i++)
        {
            for (int j = i + 1; j < m_soldier_equip_list.Count; j++)
            {
                // The i entry is read again on each pass so a swap is seen by the next comparison.
                int key_pos = m_soldier_equip_list[i].pos;
                if (m_equip_map.ContainsKey(key_pos) == false)
                {
                    continue;
                }
                temp_equip = m_equip_map[key_pos];
                cur_equip_enhance_template = temp_equip.equip_enhance;
                cur_equipproperty = cur_equip_enhance_template.listProperty;
                cur_equiptemplate = temp_equip.equip_template;

                key_pos = m_soldier_equip_list[j].pos;
                if (m_equip_map.ContainsKey(key_pos) == false)
                {
                    continue;
                }
                temp_equip = m_equip_map[key_pos];
                cur_equip_enhance_template = temp_equip.equip_enhance;
                sec_equipproperty = cur_equip_enhance_template.listProperty;
                sec_equiptemplate = temp_equip.equip_template;
                //品阶优先
                if (cur_equiptemplate.equipQuality < sec_equiptemplate.equipQuality)
                {
                    PNet.UserEquipmentInfo temp = m_soldier_equip_list[i];
                    m_soldier_equip_list[i] = m_soldier_equip_list[j];
                    m_soldier_equip_list[j] = temp;
                }
                else
                {
                    // Ties on quality compare listProperty[0], which must exist for both items.
                    if (cur_equiptemplate.equipQuality == sec_equiptemplate.equipQuality && cur_equipproperty[0].PropertyValue < sec_equipproperty[0].PropertyValue)
                    {
                        PNet.UserEquipmentInfo temp = m_soldier_equip_list[i];
                        m_soldier_equip_list[i] = m_soldier_equip_list[j];
                        m_soldier_equip_list[j] = temp;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, so callers see later rebuilds.
    /// </summary>
    public List<PNet.UserEquipmentInfo> GetCurSoldierEquipList()
    {
        return m_soldier_equip_list;
    }


    /// <summary>
    /// Returns a new list copied from the bucket InitSoldierEquipList last built; other positions
    /// give an empty list.
    /// </summary>
    public List<PNet.UserEquipmentInfo> GetEquipmentTypeList(int user_soldier_id, EQUIP_POSITION eType)
    {
        List<PNet.UserEquipmentInfo> list = new List<PNet.UserEquipmentInfo>();

        switch (eType)
        {
            case EQUIP_POSITION.POS_WEAPON:
                list.AddRange(equip_weapon_list);
                break;
            case EQUIP_POSITION.POS_ARMOR:
                list.AddRange(equip_armor_list);
                break;
            case EQUIP_POSITION.POS_ACCESSORIES:
                list.AddRange(equip_ornament_list);
                break;
            default:
                break;
        }

        return list;
    }

    /// <summary>
    /// Removes the first entry with that pos from the matching bucket only.
    /// </summary>
    public void DeleteEquipmentInTypeList(EQUIP_POSITION eType, int pos)
    {
        switch (eType)
        {
            case EQUIP_POSITION.POS_WEAPON:
                for (int i = 0; i < equip_weapon_list.Count; i++)
                {
                    if (pos == equip_weapon_list[i].pos)
                    {
                        equip_weapon_list.RemoveAt(i);
                        break;
                    }
                }
                break;
            case EQUIP_POSITION.POS_ARMOR:
                for (int i = 0; i < equip_armor_list.Count; i++)
                {
                    if (pos == equip_armor_list[i].pos)
                    {
                        equip_armor_list.RemoveAt(i);
                        break;
                    }
                }
                break;
            case EQUIP_POSITION.POS_ACCESSORIES:
                for (int i = 0; i < equip_ornament_list.Count; i++)
                {
                    if (pos == equip_ornament_list[i].pos)
                    {
                        equip_ornament_list.RemoveAt(i);
                        break;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Gets the player model identifier.
    /// </summary>
    /// <returns>The player model identifier.</returns>
    public int get_player_model_id()
    {
        // Chooses the model by the gender of the net player's head picture, with a default when it
        // is neither.
        var git = GameConf.Instance.get_player_gender_type_by_head_id(this.PNetPlayer.GetHeadPic());
        if (git == Gender_Type.Gender_Male)
        {
            return (int)HERO_MODEL_ID.MALE_MODEL_ID;
        }
        else if (git == Gender_Type.Gender_Female)
        {
            return (int)HERO_MODEL_ID.FEMALE_MODEL_ID;
        }
        else
        {
            return (int)HERO_MODEL_ID.DEFAULT_MODEL_ID;
        }
    }
    #endregion

    /// <summary>
    /// The summed money_create_soldier of the five selected soldiers, set by RecalSoul.
    /// </summary>
    public int m_confSoul
    {
        get;
        set;
    }

    /// <summary>
    /// for encounter instance
    /// </summary>
    /// <value>The selected soldiers.</value>
    public List<SoldierId> SelectedSoldiers
    {
        // Returns the stored list, so edits by callers change the selection.
        get
        {
            return m_ingameSoldiers;
        }
    }

    public List<int> SelectedJinengs
    {
        get
        {
            return m_ingameJinengs;
        }
    }

    private enum HERO_MODEL_ID
    {
        DEFAULT_MODEL_ID = 18,
        MALE_MODEL_ID = 45,
        FEMALE_MODEL_ID = 29,
    }

    /// <summary>
    /// Reloads the five selected soldiers and three magics from the saved battle conf under key 1,
    /// then recomputes m_confSoul.
    /// </summary>
    internal void ReGetSoldierFrompNet()
    {
        m_ingameSoldiers.Clear();
        var soldier_dict = m_netPlayer.GetSoldierBaseInfo();//(userSoldierId) => soldier id
        var gifts = m_netPlayer.GetPlayerGifts();
        // Throws if no battle conf is stored under key 1.
        ingameSoldierConfig = m_netPlayer.GetBattleConfDict()[1];
        SoldierBaseInfo sbi;

        int[] ids = ingameSoldierConfig.SoldierIds();
        for (int i = 0; i < 5; i++)
        {
            // Ids the player no longer owns become an empty SoldierId with both fields 0.
            if (soldier_dict.TryGetValue(ids[i], out sbi))
            {
                m_ingameSoldiers.Add(new SoldierId() { soldierId = sbi.soldier_id, userSoldierId = sbi.user_soldier_id });
            }
            else
            {
                m_ingameSoldiers.Add(new SoldierId());
            }
        }

        m_ingameJinengs.Clear();

        int[] jis = ingameSoldierConfig.JinengIds();
        for (int i = 0; i < 3; i++)
        {
            m_ingameJinengs.Add(jis[i]);

        }
        //ingame soul limit
        RecalSoul();
    }

    /// <summary>
    /// Finds the first selected slot with a soldier and returns the first stored attribute with
    /// that base soldier_id; when no slot has one, find_id stays 0 and only an attribute with
    /// soldier_id 0 would match.
    /// </summary>
    internal SoldierAttribute GetFirstSelectedSoldierAttr()
    {
        SoldierAttribute soldierAttr = null;
        int find_id = 0;
        for (int i = 0; i < SelectedSoldiers.Count; i++)//start to do show UI jobs
        {
            int baseSoldierId = SelectedSoldiers[i].soldierId;
            if (baseSoldierId > 0)
            {
                find_id = baseSoldierId;
                break;
            }
        }
        // Matching is by base soldier_id, so with several copies of one type whichever the
        // dictionary yields first is returned.
        foreach (var item in this.Soldiers.Values)
        {
            if (find_id == item.soldier_id)
            {
                HLog.Log("----soldier_id : " + item.soldier_id + "-----soldier_level : " + item.SoldierLevel);
                soldierAttr = item;
                break;
            }
        }

        return soldierAttr;
    }

    /// <summary>
    /// Sums money_create_soldier over the five selected user ids; ids missing from the dictionary
    /// add nothing.
    /// </summary>
    internal void RecalSoul()
    {

        m_confSoul = 0;

        for (int i = 0; i < 5; i++)//start to do show UI jobs
        {
            SoldierAttribute sa;
            if (m_final_attribute_all_soldiers_dict.TryGetValue(m_ingameSoldiers[i].userSoldierId, out sa))
            {
                m_confSoul += sa.money_create_soldier;
            }
        }
    }

    /// <summary>
    /// Same walk as RecalSoul, summing Power instead.
    /// </summary>
    public int AllPowerInGameSoldiers()
    {
        int ret = 0;
        for (int i = 0; i < 5; i++)//start to do show UI jobs
        {
            SoldierAttribute sa;
            if (m_final_attribute_all_soldiers_dict.TryGetValue(m_ingameSoldiers[i].userSoldierId, out sa))
            {
                ret += sa.Power;
            }
        }
        return ret;
    }

    /// <summary>
    /// Sets the soldier identifier.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="index">Index.</param>
    public void SetSoldierId(int id, int index)
    {
        // Puts user soldier id into slot index, clamped to 0–4, clearing any other slot that held
        // it so a soldier is never in two slots, then refreshes the conf array and m_confSoul.
        // With slots [7, 9, 0, 0, 0], SetSoldierId(9, 0) gives [9, 0, 0, 0, 0].
        if (id < 0)
            id = 0;

        if (index < 0)
            index = 0;

        if (index > 4)
            index = 4;

        // Re-setting the same id is a no-op.
        if (m_ingameSoldiers[index].userSoldierId == id)
        {
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            if (i == index)
            {
                continue;
            }
            if (m_ingameSoldiers[i].userSoldierId == id)
            {
                m_ingameSoldiers[i] = new SoldierId();
                break;
            }
        }

        // The base soldier id is derived from the user id through DataSaver.
        m_ingameSoldiers[index] = new SoldierId() { soldierId = DataSaver.FromUserToSoldierID(id), userSoldierId = id };

        // Keeps the six-slot conf array in step with the selection.
        m_soldier_base_info_array_conf[index] = DataSaver.GetSoldierBaseInfo(id);

        RecalSoul();
    }

    /// <summary>
    /// Sets the magic identifier.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="index">Index.</param>
    public void SetMagicId(int id, int index)
    {
        // Pads with zeros up to index, so a three-entry list set at index 5 grows to six entries.
        if (m_ingameJinengs.Count <= index)
        {
            int cnt = m_ingameJinengs.Count;
            for (int i = cnt; i <= index; i++)
            {
                m_ingameJinengs.Add(0);
            }
        }

        m_ingameJinengs[index] = id;
    }

    /// <summary>
    /// find soldier id in in game conf
    /// </summary>
    /// <returns>The conf index.</returns>
    /// <param name="_id">soldier id</param>
    public int GetConfIndex(int _id)
    {
        // Returns -1 for an id of 0 or one not selected; matches by base soldier id.
        return m_ingameSoldiers.FindIndex((SoldierId _sid) => { return _id != 0 && _sid.soldierId == _id; });
    }

    /// <summary>
    /// Same reload of the five selected soldiers as ReGetSoldierFrompNet, leaving magics and
    /// m_confSoul untouched.
    /// </summary>
    public void RefreshDefaultBattleSoldierIds()
    {
        m_ingameSoldiers.Clear();
        var soldier_dict = m_netPlayer.GetSoldierBaseInfo();//(userSoldierId) => soldier id        
        SoldierBaseInfo sbi;

        ingameSoldierConfig = m_netPlayer.GetBattleConfDict()[1];

        int[] ids = ingameSoldierConfig.SoldierIds();
        for (int i = 0; i < 5; i++)
        {
            if (soldier_dict.TryGetValue(ids[i], out sbi))
            {
                m_ingameSoldiers.Add(new SoldierId() { soldierId = sbi.soldier_id, userSoldierId = sbi.user_soldier_id });
            }
            else
            {
                m_ingameSoldiers.Add(new SoldierId());
            }
        }
    }
    #region soldier config in ei instance
    public SoldierId[] EIBattleSoldierIds
    {
        get
        {
            return m_EIBattleSoldierIds;
        }
    }

    public void SetEISelectedSoldierId(int idx, int userSoldierId)
    {
        // Only the upper bound is clamped; a negative idx throws.
        if (idx >= m_EIBattleSoldierIds.Length)
        {
            idx = m_EIBattleSoldierIds.Length - 1;
        }

        m_EIBattleSoldierIds[idx] = new SoldierId() { soldierId = DataSaver.FromUserToSoldierID(userSoldierId), userSoldierId = userSoldierId };
    }

    /// <summary>
    /// Copies the fifteen instance slots into the FuBen wave array from the net player's soldiers.
    /// </summary>
    public void RefreshSoldiersBaseInfoInstanceArrayConf()
    {
        for (int i = 0; i < m_EIBattleSoldierIds.Length; i++)
        {
            m_soldiers_baseinfo_fuben_array_conf[i] = m_netPlayer.GetSoldierInfoById(m_EIBattleSoldierIds[i].userSoldierId);
        }
    }

    /// <summary>
    /// Compares the first three instance confs with the fifteen slots, conf k slot j against entry
    /// k*5+j; true if any differs.
    /// </summary>
    public bool IsInstanceBattleConfChange()
    {
        List<PNet.BattleConf> instance_confs = PNetPlayer.GetInstanceBattleConf();
        bool ischange = false;

        if (instance_confs[0].user_soldier_id_1 != m_EIBattleSoldierIds[0].userSoldierId)
            ischange = true;
        if (instance_confs[0].user_soldier_id_2 != m_EIBattleSoldierIds[1].userSoldierId)
            ischange = true;
        if (instance_confs[0].user_soldier_id_3 != m_EIBattleSoldierIds[2].userSoldierId)
            ischange = true;
        if (instance_confs[0].user_soldier_id_4 != m_EIBattleSoldierIds[3].userSoldierId)
            ischange = true;
        if (instance_confs[0].user_soldier_id_5 != m_EIBattleSoldierIds[4].userSoldierId)
            ischange = true;

        if (instance_confs[1].user_soldier_id_1 != m_EIBattleSoldierIds[5].userSoldierId)
            ischange = true;
        if (instance_confs[1].user_soldier_id_2 != m_EIBattleSoldierIds[6].userSoldierId)
            ischange = true;
        if (instance_confs[1].user_soldier_id_3 != m_EIBattleSoldierIds[7].userSoldierId)
            ischange = true;
        if (instance_confs[1].user_soldier_id_4 != m_EIBattleSoldierIds[8].userSoldierId)
            ischange = true;
        if (instance_confs[1].user_soldier_id_5 != m_EIBattleSoldierIds[9].userSoldierId)
            ischange = true;

        if (instance_confs[2].user_soldier_id_1 != m_EIBattleSoldierIds[10].userSoldierId)
            ischange = true;
        if (instance_confs[2].user_soldier_id_2 != m_EIBattleSoldierIds[11].userSoldierId)
            ischange = true;
        if (instance_confs[2].user_soldier_id_3 != m_EIBattleSoldierIds[12].userSoldierId)
            ischange = true;
        if (instance_confs[2].user_soldier_id_4 != m_EIBattleSoldierIds[13].userSoldierId)
            ischange = true;
        if (instance_confs[2].user_soldier_id_5 != m_EIBattleSoldierIds[14].userSoldierId)
            ischange = true;

        return ischange;
    }

    /// <summary>
    /// Rebuilds the fifteen slots from the instance confs, writing 0 for soldiers the local player
    /// no longer owns, and returns the array.
    /// </summary>
    public SoldierId[] RefreshEIBattleSoldierIdsParam()
    {
        int indexBattleConf = 0;
        // SoldierId is a struct, so each assignment into the array stores a copy and reusing this
        // local is harmless.
        SoldierId _SoldierId = new SoldierId();
        List<PNet.BattleConf> instance_confs = PNetPlayer.GetInstanceBattleConf();
        for (int i = 0; i < instance_confs.Count; i++)
        {
            PNet.BattleConf conf = instance_confs[i];
            if (GameController.Instance.GetLocalPlayer().Soldiers.ContainsKey(conf.user_soldier_id_1) == false)
            {
                conf.user_soldier_id_1 = 0;
            }
            _SoldierId.userSoldierId = conf.user_soldier_id_1;
            _SoldierId.soldierId = DataSaver.FromUserToSoldierID(conf.user_soldier_id_1);
            indexBattleConf = i * 5;
            EIBattleSoldierIds[indexBattleConf] = _SoldierId;
            //test
            HLog.LogError(" conf_id:  " + conf.conf_id + "  soldier_id : " + _SoldierId.soldierId + "  userSoldierId : " + _SoldierId.userSoldierId);

            if (GameController.Instance.GetLocalPlayer().Soldiers.ContainsKey(conf.user_soldier_id_2) == false)
            {
                conf.user_soldier_id_2 = 0;
            }
            _SoldierId.userSoldierId = conf.user_soldier_id_2;
            _SoldierId.soldierId = DataSaver.FromUserToSoldierID(conf.user_soldier_id_2);
            indexBattleConf = i * 5 + 1;
            EIBattleSoldierIds[indexBattleConf] = _SoldierId;
            //test
            HLog.LogError("  soldier_id : " + _SoldierId.soldierId + "  userSoldierId : " + _SoldierId.userSoldierId);


            if (GameController.Instance.GetLocalPlayer().Soldiers.ContainsKey(conf.user_soldier_id_3) == false)
            {
                conf.user_soldier_id_3 = 0;
            }
            _SoldierId.userSoldierId = conf.user_soldier_id_3;
            _SoldierId.soldierId = DataSaver.FromUserToSoldierID(conf.user_soldier_id_3);
            indexBattleConf = i * 5 + 2;
            EIBattleSoldierIds[indexBattleConf] = _SoldierId;
            //test
            HLog.LogError("  soldier_id : " + _SoldierId.soldierId + "  userSoldierId : " + _SoldierId.userSoldierId);

            if (GameController.Instance.GetLocalPlayer().Soldiers.ContainsKey(conf.user_soldier_id_4) == false)
            {
                conf.user_soldier_id_4 = 0;
            }
            _SoldierId.userSoldierId = conf.user_soldier_id_4;
            _SoldierId.soldierId = DataSaver.FromUserToSoldierID(conf.user_soldier_id_4);
            indexBattleConf = i * 5 + 3;
            EIBattleSoldierIds[indexBattleConf] = _SoldierId;
            //test
            HLog.LogError("  soldier_id : " + _SoldierId.soldierId + "  userSoldierId : " + _SoldierId.userSoldierId);

            if (GameController.Instance.GetLocalPlayer().Soldiers.ContainsKey(conf.user_soldier_id_5) == false)
            {
                conf.user_soldier_id_5 = 0;
            }
            _SoldierId.userSoldierId = conf.user_soldier_id_5;
            _SoldierId.soldierId = DataSaver.FromUserToSoldierID(conf.user_soldier_id_5);
            indexBattleConf = i * 5 + 4;
            EIBattleSoldierIds[indexBattleConf] = _SoldierId;
            //test
            HLog.LogError("  soldier_id : " + _SoldierId.soldierId + "  userSoldierId : " + _SoldierId.userSoldierId);
        }
        return EIBattleSoldierIds;
    }

    /// <summary>
    /// Writes the fifteen slots back as three confs with ids 10, 11 and 12, five slots each,
    /// through the local player's ModifyInstanceBattleConf.
    /// </summary>
    public void ResetInstanceBattleConf()
    {
        PNet.BattleConf conf_order_1 = new PNet.BattleConf();
        conf_order_1.conf_id = 10;
        conf_order_1.soldierID1 = (EIBattleSoldierIds[0].soldierId);
        conf_order_1.user_soldier_id_1 = (EIBattleSoldierIds[0].userSoldierId);
        conf_order_1.soldierID2 = (EIBattleSoldierIds[1].soldierId);
        conf_order_1.user_soldier_id_2 = (EIBattleSoldierIds[1].userSoldierId);
        conf_order_1.soldierID3 = (EIBattleSoldierIds[2].soldierId);
        conf_order_1.user_soldier_id_3 = (EIBattleSoldierIds[2].userSoldierId);
        conf_order_1.soldierID4 = (EIBattleSoldierIds[3].soldierId);
        conf_order_1.user_soldier_id_4 = (EIBattleSoldierIds[3].userSoldierId);
        conf_order_1.soldierID5 = (EIBattleSoldierIds[4].soldierId);
        conf_order_1.user_soldier_id_5 = (EIBattleSoldierIds[4].userSoldierId);
        PNet.pNet.Instance.GetLocalPlayer().ModifyInstanceBattleConf(conf_order_1);

        PNet.BattleConf conf_order_2 = new PNet.BattleConf();
        conf_order_2.conf_id = 11;
        conf_order_2.soldierID1 = (EIBattleSoldierIds[5].soldierId);
        conf_order_2.user_soldier_id_1 = (EIBattleSoldierIds[5].userSoldierId);
        conf_order_2.soldierID2 = (EIBattleSoldierIds[6].soldierId);
        conf_order_2.user_soldier_id_2 = (EIBattleSoldierIds[6].userSoldierId);
        conf_order_2.soldierID3 = (EIBattleSoldierIds[7].soldierId);
        conf_order_2.user_soldier_id_3 = (EIBattleSoldierIds[7].userSoldierId);
        conf_order_2.soldierID4 = (EIBattleSoldierIds[8].soldierId);
        conf_order_2.user_soldier_id_4 = (EIBattleSoldierIds[8].userSoldierId);
        conf_order_2.soldierID5 = (EIBattleSoldierIds[9].soldierId);
        conf_order_2.user_soldier_id_5 = (EIBattleSoldierIds[9].userSoldierId);
        PNet.pNet.Instance.GetLocalPlayer().ModifyInstanceBattleConf(conf_order_2);

        PNet.BattleConf conf_order_3 = new PNet.BattleConf();
        conf_order_3.conf_id = 12;
        conf_order_3.soldierID1 = (EIBattleSoldierIds[10].soldierId);
        conf_order_3.user_soldier_id_1 = (EIBattleSoldierIds[10].userSoldierId);
        conf_order_3.soldierID2 = (EIBattleSoldierIds[11].soldierId);
        conf_order_3.user_soldier_id_2 = (EIBattleSoldierIds[11].userSoldierId);
        conf_order_3.soldierID3 = (EIBattleSoldierIds[12].soldierId);
        conf_order_3.user_soldier_id_3 = (EIBattleSoldierIds[12].userSoldierId);
        conf_order_3.soldierID4 = (EIBattleSoldierIds[13].soldierId);
        conf_order_3.user_soldier_id_4 = (EIBattleSoldierIds[13].userSoldierId);
        conf_order_3.soldierID5 = (EIBattleSoldierIds[14].soldierId);
        conf_order_3.user_soldier_id_5 = (EIBattleSoldierIds[14].userSoldierId);
        PNet.pNet.Instance.GetLocalPlayer().ModifyInstanceBattleConf(conf_order_3);
    }
    #endregion

    #region proxy network respond

    /// <summary>
    /// On success recomputes the upgraded soldier, keeps its conf mark, posts level actions,
    /// removes consumed soldiers and refreshes an open detail screen; on failure shows the matching
    /// reason text.
    /// </summary>
    internal void OnUpgradeSoldierRespone(PNet.pNetMsgSoldierUpgradeRespone msg, int oldlv)
    {
        if (msg.result == 0)
        {
            //treasure box sound
            GameController.Instance.PlayUISoundUpgrade();

            SoldierBaseInfo info = PNetPlayer.GetSoldierInfoById(msg.user_soldier_id);
            SoldierAttribute oldatt;
            // The old attribute, if any, is read only to carry its is_conf mark over.
            Soldiers.TryGetValue(msg.user_soldier_id, out oldatt);
            var att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(info, PNetPlayer.GetPlayerGifts());
            att_temp.Exp = msg.exp;

            Dictionary<string, object> talkingData = new Dictionary<string, object>();
            talkingData.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
            talkingData.Add("SoldierID", info.soldier_id.ToString());
            talkingData.Add("SoldierLevel", att_temp.SoldierLevel.ToString());
            talkingData.Add("CostType", "TotemCoins");
            talkingData.Add("CostValue", "1");
            TalkingDataController.OnTalkingDataEvent(new TotemString(36000067).GetSystemString(), talkingData);

            if (oldatt != null)
            {
                att_temp.is_conf = oldatt.is_conf;
            }
            att_temp.is_training = false;

            // Stored before the conf array update so both hold the new level.
            SetSoldierAttribute(msg.user_soldier_id, att_temp);

            UpdateSoldierBaseinfo(info);

            // Level actions are posted only when the level actually changed, with soldier_id
            // swapped for the evolution template's SoldierId.
            if (oldlv != info.SoldierLevel)
            {
                SoldierEvolutionTemplate evotemp = GameConf.Instance.GetSoldierEvolutionTemplateByEvolutionId(info.soldier_id);
                HLog.LogError(" info.soldier_id :  " + info.soldier_id);
                if (evotemp != null)
                {
                    //Total AddSoldierLevel
                    SoldierBaseInfo soldierinfo = info;
                    soldierinfo.soldier_id = evotemp.SoldierId;
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.eSoldierLevel, soldierinfo);
                }
            }

            string s = new TotemString(10000644).GetSystemString();

            uiAttachment.Instance.ShowSuccessUpgradeFX(s);

            // Soldiers eaten by the upgrade are dropped from the attribute dictionary.
            foreach (int id in msg.EatList)
            {
                Soldiers.Remove(id);
            }

            GameObject _popups = GameObject.Find("View Popup");
            if (_popups != null)
            {
                Transform _sold_det_scr = _popups.transform.Find("SoldierDetailScreen");

                if (_sold_det_scr != null && _sold_det_scr.gameObject.activeSelf == true)
                {
                    var _pick_sort = GameUISettings.Instance.DataPickAndSort();

                    // The detail screen is re-initialised only if its current pick-and-sort list
                    // contains the upgraded soldier.
                    var matchObj = _pick_sort.Exists((int x) =>
                        {
                            SoldierAttribute _attr = DataSaver.GetSoldierAttribute(x);
                            if (_attr != null && _attr.user_soldier_id == msg.user_soldier_id)
                                return true;
                            else
                                return false;
                        }
                    );
                    if (matchObj == true)
                    {
                        SoldierDetailScreen sds = _sold_det_scr.GetComponent<SoldierDetailScreen>();
                        if (sds != null)
                        {
                            sds.PlayUpgradeSoldierParticles();
                            sds.Init(msg.user_soldier_id, _pick_sort);
                            sds.SelectTag(TAG_TYPE.UPGRADE);
                        }
                    }

                }
            }

        }
        else
        {
            // Codes inside the reason table show that text; others format a generic message with
            // the code.
            if (msg.result < GlobalDef.TempSoldierUpdateFailReasons.Length && msg.result >= 0)
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempSoldierUpdateFailReasons[msg.result]).GetSystemString());
            else
                NotifyScreen.Instance.ShowMessage(string.Format(new TotemString(36000068).GetSystemString(), msg.result));
        }
    }

    /// <summary>
    /// On success rebuilds the soldier's attribute from DataSaver's base info, updates the conf
    /// array, refreshes resources, plays feedback, notifies an open detail screen and posts both
    /// skill-level actions.
    /// </summary>
    internal void OnUpgradeSoldierSkillRespone(PNet.pNetMsgSoldierSkillUpgradeRespone msg)
    {
        if (msg.result == 0)
        {
            if (Soldiers.ContainsKey(msg.user_soldier_id) == true)
            {
                SoldierBaseInfo info = DataSaver.GetSoldierBaseInfo(msg.user_soldier_id);

                // Here null is passed for the gifts argument, unlike the other handlers, which
                // pass the player's gifts.
                SoldierAttribute att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(info, null);
                SetSoldierAttribute(info.user_soldier_id, att_temp);
                UpdateSoldierBaseinfo(info);

                if (ResourceScript.Instance != null)
                    ResourceScript.Instance.Refresh();

                string s = new TotemString(10000644).GetSystemString();
                uiAttachment.Instance.ShowSuccessUpgradeFX(s);
                GameController.Instance.PlayUISoundUpgrade();

                GameObject _popups = GameObject.Find("View Popup");
                if (_popups != null)
                {
                    Transform _sold_det_scr = _popups.transform.Find("SoldierDetailScreen");

                    if (_sold_det_scr != null && _sold_det_scr.gameObject.activeSelf == true)
                    {
                        SoldierDetailScreen sds = _sold_det_scr.GetComponent<SoldierDetailScreen>();
                        if (sds != null)
                        {
                            sds.OnSkillUpgrade(msg.user_soldier_id, msg.skillId);
                        }
                    }
                }

                GameActionMgr.Instance.PostTotemAction(eCompleteType.eSoldierSkillLevel_1, att_temp);
                GameActionMgr.Instance.PostTotemAction(eCompleteType.eSoldierSkillLevel_2, att_temp);
            }
        }
        else
        {
            if (msg.result < GlobalDef.TempSoldierSkillUpdateFailReasons.Length && msg.result >= 0)
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempSoldierSkillUpdateFailReasons[msg.result]).GetSystemString());
            else
                NotifyScreen.Instance.ShowMessage(string.Format(new TotemString(36000069).GetSystemString(), msg.result));
        }
    }

    /// <summary>
    /// On success replaces the old soldier with the evolved one in the attribute dictionary, the
    /// selected slots and the instance slots, then posts the level action and refreshes an open
    /// detail screen.
    /// </summary>
    internal void OnSoldierEvolutionRespone(PNet.pNetMsgSoldierEvolutionRespone msg)
    {
        if (msg.result == 0)
        {
            GameController.Instance.PlayUISoundUpgrade();
            string s = new TotemString(10000805).GetSystemString();
            uiAttachment.Instance.ShowSuccessUpgradeFX(s);

            SoldierBaseInfo info = PNetPlayer.GetSoldierInfoById(msg.user_soldier_id);

            UpdateSoldierBaseinfo(info);

            // The old id and every consumed soldier are removed; the evolved soldier's attribute
            // is not recomputed in this handler.
            Soldiers.Remove(msg.old_user_soldier_id);
            foreach (int id in msg.UsedSoldiers)
            {
                Soldiers.Remove(id);
            }

            // If the old soldier was selected, SetSoldierId moves the new id into the same slot.
            int confIndex = SelectedSoldiers.FindIndex((SoldierId x) => { return x.userSoldierId == msg.old_user_soldier_id; });
            if (confIndex >= 0)
            {
                //enter to child soldier info
                SetSoldierId(msg.user_soldier_id, confIndex);
            }


            // Only the first instance slot holding the old id is updated.
            int index = Array.FindIndex<SoldierId>(m_EIBattleSoldierIds, x => x.userSoldierId == msg.old_user_soldier_id);
            if (index >= 0)
            {
                m_EIBattleSoldierIds[index] = new SoldierId { userSoldierId = msg.user_soldier_id, soldierId = DataSaver.FromUserToSoldierID(msg.user_soldier_id) };
            }
            SoldierEvolutionTemplate evotemp = GameConf.Instance.GetSoldierEvolutionTemplateByEvolutionId(info.soldier_id);
            HLog.LogError(" info.soldier_id :  " + info.soldier_id);
            if (evotemp != null)
            {
                //Total AddSoldierLevel
                SoldierBaseInfo soldierinfo = info;
                soldierinfo.soldier_id = evotemp.SoldierId;
                GameActionMgr.Instance.PostTotemAction(eCompleteType.eSoldierLevel, soldierinfo);
            }

            ResourceScript.Instance.Refresh();

            GameObject _popups = GameObject.Find("View Popup");
            if (_popups != null)
            {
                Transform _sold_det_scr = _popups.transform.Find("SoldierDetailScreen");

                if (_sold_det_scr != null && _sold_det_scr.gameObject.activeSelf == true)
                {
                    var _pick_sort = GameUISettings.Instance.DataPickAndSort();

                    var matchObj = _pick_sort.Exists((int x) =>
                        {
                            SoldierAttribute _attr = DataSaver.GetSoldierAttribute(x);
                            if (_attr != null && _attr.user_soldier_id == msg.user_soldier_id)
                                return true;
                            else
                                return false;
                        }
                    );
                    if (matchObj == true)
                    {
                        SoldierDetailScreen sds = _sold_det_scr.GetComponent<SoldierDetailScreen>();
                        if (sds != null)
                        {
                            sds.Init(msg.user_soldier_id, _pick_sort);
                            sds.SelectTag(TAG_TYPE.EVOLUTION);
                            sds.PlayEvolutionSoldierParticles(msg.user_soldier_id);
                        }
                    }

                }
            }
        }
        else
        {
            if (msg.result < GlobalDef.TempEvolutionFailReasons.Length && msg.result >= 0)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempEvolutionFailReasons[msg.result]).GetSystemString());
            }
            else
            {
                NotifyScreen.Instance.ShowMessage(String.Format(new TotemString(36000070).GetSystemString(), msg.result));
            }
        }
    }

    /// <summary>
    /// On success recomputes the soldier with its new equipment, updates the conf array and tells
    /// an open detail screen which item replaced which.
    /// </summary>
    internal void OnEquipItemRespone(PNet.pNetMsgInstallEquipmentRespone msg)
    {
        if (msg.result == (0))
        {
            SoldierBaseInfo info = PNetPlayer.GetSoldierInfoById(msg.user_soldier_id);

            SoldierAttribute att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(info, PNetPlayer.GetPlayerGifts());

            SetSoldierAttribute(msg.user_soldier_id, att_temp);

            UpdateSoldierBaseinfo(info);

            GameObject _popups = GameObject.Find("View Popup");
            if (_popups != null)
            {
                Transform _sold_det_scr = _popups.transform.Find("SoldierDetailScreen");

                if (_sold_det_scr != null && _sold_det_scr.gameObject.activeSelf == true)
                {
                    SoldierDetailScreen sds = _sold_det_scr.GetComponent<SoldierDetailScreen>();
                    if (sds != null)
                    {
                        sds.OnEquipItem(msg.user_soldier_id, msg.EquipuId, msg.olduId);
                    }
                }
            }
        }
        else
        {
            if (msg.result < GlobalDef.TempEquipItemFailReasons.Length && msg.result >= 0)
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempEquipItemFailReasons[msg.result]).GetSystemString());
            else
                NotifyScreen.Instance.ShowMessage(String.Format(new TotemString(36000071).GetSystemString(), msg.result));
        }
    }

    /// <summary>
    /// Recomputes and stores a soldier from the supplied base info; a soldier_id of 0 or less is
    /// ignored.
    /// </summary>
    internal void OnModifySoldierAttrRespone(SoldierBaseInfo info)
    {
        if (info.soldier_id > 0)
        {
            SoldierAttribute att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(info, PNetPlayer.GetPlayerGifts());

            SetSoldierAttribute(info.user_soldier_id, att_temp);

            UpdateSoldierBaseinfo(info);
        }
    }

    /// <summary>
    /// Mirrors OnEquipItemRespone for removal: recompute, update the conf array, notify the screen.
    /// </summary>
    internal void OnUnequipItemRespone(PNet.pNetMsgUnloadEquipmentRespone msg)
    {
        if (msg.result == 0)
        {
            SoldierBaseInfo info = PNetPlayer.GetSoldierInfoById(msg.user_soldier_id);

            SoldierAttribute att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(info, PNetPlayer.GetPlayerGifts());

            SetSoldierAttribute(msg.user_soldier_id, att_temp);

            UpdateSoldierBaseinfo(info);

            GameObject _popups = GameObject.Find("View Popup");
            if (_popups != null)
            {
                Transform _sold_det_scr = _popups.transform.Find("SoldierDetailScreen");

                if (_sold_det_scr != null && _sold_det_scr.gameObject.activeSelf == true)
                {
                    SoldierDetailScreen sds = _sold_det_scr.GetComponent<SoldierDetailScreen>();
                    if (sds != null)
                    {
                        sds.OnUnequipItem(msg.user_soldier_id, msg.uId);
                    }
                }
            }
        }
        else
        {
            if (msg.result < GlobalDef.TempUnequipItemFailReasons.Length && msg.result >= 0)
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempUnequipItemFailReasons[msg.result]).GetSystemString());
            else
                NotifyScreen.Instance.ShowMessage(String.Format(new TotemString(36000072).GetSystemString(), msg.result));
        }
    }

    /// <summary>
    /// On success refreshes the equipment map, recomputes the owning soldier if any, posts the
    /// enhance action and notifies the screen; result 4 also tells the screen the enhancement
    /// failed.
    /// </summary>
    internal void OnImproveEquipRespone(PNet.pNetMsgStrengthenEquipmentRespone msg)
    {
        if (msg.result == (0))
        {
            PNet.UserEquipmentInfo usrEquipInfo = DataSaver.GetEquipInfo(msg.uId);

            // The message's uId is passed as the map's pos key.
            ModifyEquipMapByPos(msg.uId);

            GameController.Instance.PlayUISoundUpgrade();

            if (usrEquipInfo.user_soldier_id > 0)
            {
                SoldierBaseInfo info = PNetPlayer.GetSoldierInfoById((int)usrEquipInfo.user_soldier_id);

                SoldierAttribute att_temp = SoldierAttribute.ComputeSoldierFinalAttribute(info, PNetPlayer.GetPlayerGifts());

                SetSoldierAttribute(usrEquipInfo.user_soldier_id, att_temp);

                UpdateSoldierBaseinfo(info);
            }

            // Integer division drops the last two digits, so an equip_id of 12345 posts 123 with
            // the equip level.
            GameActionMgr.Instance.PostTotemAction(eCompleteType.eEquipEnhance, new UnityEngine.Vector2(usrEquipInfo.equip_id / 100, usrEquipInfo.equip_level));

            GameObject _popups = GameObject.Find("View Popup");
            if (_popups != null)
            {
                Transform _sold_det_scr = _popups.transform.Find("SoldierDetailScreen");

                if (_sold_det_scr != null && _sold_det_scr.gameObject.activeSelf == true)
                {
                    SoldierDetailScreen sds = _sold_det_scr.GetComponent<SoldierDetailScreen>();
                    if (sds != null)
                    {
                        sds.OnImproveItem(usrEquipInfo.user_soldier_id, msg.uId);
                    }
                }
            }
        }
        else
        {
            // Result 4 notifies the screen and then falls through to the generic failure message
            // below.
            if (msg.result == (4))
            {
                PNet.UserEquipmentInfo usrEquipInfo = DataSaver.GetEquipInfo(msg.uId);

                GameObject _popups = GameObject.Find("View Popup");
                if (_popups != null)
                {
                    Transform _sold_det_scr = _popups.transform.Find("SoldierDetailScreen");

                    if (_sold_det_scr != null && _sold_det_scr.gameObject.activeSelf == true)
                    {
                        SoldierDetailScreen sds = _sold_det_scr.GetComponent<SoldierDetailScreen>();
                        if (sds != null)
                        {
                            sds.OnImproveItemFail(usrEquipInfo.user_soldier_id, msg.uId);
                        }
                    }
                }
            }

            if (msg.result < GlobalDef.TempEnhanceEquipFailReasons.Length && msg.result >= 0)
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempEnhanceEquipFailReasons[msg.result]).GetSystemString());
            else
                NotifyScreen.Instance.ShowMessage(String.Format(new TotemString(36000073).GetSystemString(), msg.result));
        }
    }

    /// <summary>
    /// On success drops the sold item's map entry and returns an open detail screen to its
    /// equipment tag.
    /// </summary>
    internal void OnSellEquipRespone(PNet.pNetMsgSellEquipmentRespone msg)
    {
        if (msg.result == 0)
        {
            RemoveFromEquipMapById(msg.euId);

            GameObject _popups = GameObject.Find("View Popup");
            if (_popups != null)
            {
                Transform _sold_det_scr = _popups.transform.Find("SoldierDetailScreen");

                if (_sold_det_scr != null && _sold_det_scr.gameObject.activeSelf == true)
                {
                    SoldierDetailScreen sds = _sold_det_scr.GetComponent<SoldierDetailScreen>();
                    if (sds != null)
                    {
                        sds.OnSellEquip(msg.euId);
                        sds.SelectTag(TAG_TYPE.EQUIPMENT);
                    }
                }
            }
        }
        else
        {
            if (msg.result < GlobalDef.TempSellEquipFailReasons.Length && msg.result >= 0)
                NotifyScreen.Instance.ShowMessage(new TotemString(GlobalDef.TempSellEquipFailReasons[msg.result]).GetSystemString());
            else
                NotifyScreen.Instance.ShowMessage(String.Format(new TotemString(36000074).GetSystemString(), msg.result));
        }
    }

    internal void OnRefreshFriendList()
    {
        return;
    }

    /// <summary>
    /// Refreshes the friend screen only while it is active: result 0 refreshes the interaction
    /// item, results 1–6 show their message and refresh the friend UI.
    /// </summary>
    internal void OnRefreshCurrInteractionItem(PNet.pNetMsgFriendInterRespone msg)
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform friendScreen = _lobbyUIRoot1.transform.Find("FriendScreenUI");
            if (null != friendScreen && friendScreen.gameObject.activeSelf)
            {
                FriendScreenUI friendScreenScript = friendScreen.GetComponent<FriendScreenUI>();
                if (null != friendScreenScript)
                {
                    if (msg.result == 0)
                    {
                        friendScreenScript.RefreshCurrInteractionItem((eStrengthType)msg.type);
                    }
                    else if (msg.result == 1)
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            string message = new TotemString(10001059).GetSystemString();
                            NotifyScreen.Instance.ShowMessage(message);
                            friendScreenScript.RefreshCurrFriendUI();
                        }
                    }
                    else if (msg.result == 2)
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            string message = new TotemString(10001060).GetSystemString();
                            NotifyScreen.Instance.ShowMessage(message);
                            friendScreenScript.RefreshCurrFriendUI();
                        }
                    }
                    else if (msg.result == 3)
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            string message = new TotemString(10000292).GetSystemString();
                            NotifyScreen.Instance.ShowMessage(message);
                            friendScreenScript.RefreshCurrFriendUI();
                        }
                    }
                    else if (msg.result == 4)
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            string message = new TotemString(10001040).GetSystemString();
                            NotifyScreen.Instance.ShowMessage(message);
                            friendScreenScript.RefreshCurrFriendUI();
                        }
                    }
                    else if (msg.result == 5)
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            string message = new TotemString(10001057).GetSystemString();
                            NotifyScreen.Instance.ShowMessage(message);
                            friendScreenScript.RefreshCurrFriendUI();
                        }
                    }
                    else if (msg.result == 6)
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            string message = new TotemString(10001058).GetSystemString();
                            NotifyScreen.Instance.ShowMessage(message);
                            friendScreenScript.RefreshCurrFriendUI();
                        }
                    }
                }
            }
        }
        return;
    }

    /// <summary>
    /// Results 0, 2 and 3 are all handled as started compounds; any other code logs and hides the
    /// loading notice.
    /// </summary>
    internal void OnStartMultyCompountRespone(PNet.pNetMsgStartMultyCompoundRespone msg)
    {
        if (msg.result == 0 || msg.result == 2 || msg.result == 3)
        {
            GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
            if (null != _lobbyUIRoot1)
            {
                GameObject compoundScreen = _lobbyUIRoot1.transform.Find("CompoundUI").gameObject;
                if (null != compoundScreen)
                {
                    CompoundScreen compoundScreenScript = compoundScreen.GetComponent<CompoundScreen>();
                    if (null != compoundScreenScript)
                    {
                        for (int i = 0; i < msg.item_list.Count; i++)
                        {
                            var item = msg.item_list[i];

                            //Equipment
                            if (item.itemType == 3)
                            {
                                // Equipment items have their itemId replaced by the equipment
                                // class id before the action is posted and the purchase reported.
                                item.itemId = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(item.itemId).equipClassID;
                                UnityEngine.Vector3 conmpunds = new UnityEngine.Vector3(0, 0, 0);
                                conmpunds.x = 1;
                                conmpunds.y = item.itemPos;
                                conmpunds.z = item.itemId;
                                GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetEquip, conmpunds);
                            }

                            // Only the first item is reported as a purchase, and only results 0
                            // and 2 also report the compound event.
                            if (i == 0)
                            {
                                TalkingDataController.OnTalkingDataPurchase(new TotemString(36000075).GetSystemString(), item.itemId, CompoundMgr.Instance.CompoundUseCredit);

                                if (msg.result == 0 || msg.result == 2)
                                {
                                    Dictionary<string, object> talkingData = new Dictionary<string, object>();
                                    talkingData.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
                                    talkingData.Add("CompoundItem", item.itemId.ToString());
                                    talkingData.Add("CompoundCount", msg.item_list.Count.ToString());
                                    TalkingDataController.OnTalkingDataEvent(new TotemString(36000075).GetSystemString(), talkingData);
                                }
                            }
                        }

                        // The manager is updated and its pending flag cleared before the screen
                        // shows the new items.
                        CompoundMgr.Instance.OnStartedMultyCompound(msg);
                        CompoundMgr.Instance.IsServerPending = false;
                        compoundScreenScript.OnStartMultyCompound(msg.item_list);

                        uiQuestMgr.Instance.FillAllQuestList(false);
                    }
                }
            }
        }
        else
        {
            HLog.LogError("CompoundScreenCallback start compound failed. Result: " + msg.result);
            if (LoadingNotify.Instance != null)
                LoadingNotify.Instance.Show(false);
        }
    }

    internal void OpenSoulShopPage()
    {
    }

    /// <summary>
    /// Acts only while the elite instance screen is active: 0 resets its times, 2 opens the mall, 3
    /// and 4 show their messages.
    /// </summary>
    internal void ResetInstanceTimes(PNet.pNetMsgResetInstanceTimesResponse msg)
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform sEiScreen = _lobbyUIRoot1.transform.Find("EliteInstanceScreen");
            if (null != sEiScreen && sEiScreen.gameObject.activeSelf)
            {
                EliteInstanceUIScreen sScreen = sEiScreen.GetComponent<EliteInstanceUIScreen>();
                if (null != sScreen)
                {
                    if (msg.result == 0)
                    {
                        string s = new TotemString(10000842).GetSystemString();
                        uiAttachment.Instance.ShowSuccessUpgradeFX(s);
                        sScreen.ResetHeroInstanceTimes();
                    }
                    else
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            if (msg.result == 2)
                            {
                                uiAttachment.Instance.ToMall();
                            }
                            else if (msg.result == 3)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001088));
                            }
                            else if (msg.result == 4)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001089));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the feedback and refreshes the cost display only while the elite instance screen is
    /// active.
    /// </summary>
    internal void RefreshInstanceStrength()
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform sEiScreen = _lobbyUIRoot1.transform.Find("EliteInstanceScreen");
            if (null != sEiScreen && sEiScreen.gameObject.activeSelf)
            {
                EliteInstanceUIScreen sScreen = sEiScreen.GetComponent<EliteInstanceUIScreen>();
                if (null != sScreen)
                {
                    string s = new TotemString(10000673).GetSystemString();
                    uiAttachment.Instance.ShowSuccessUpgradeFX(s);
                    sScreen.RefreshCostItemValue();
                }
            }
        }
    }

    /// <summary>
    /// While the exchange screen is active: 0 refreshes values and items, 1 opens the mall, 2 and 3
    /// show messages.
    /// </summary>
    internal void ShowExchangeItemList(PNet.pNetMsgRefreshSoulShopRespone msg)
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform sExchnagerItemScreen = _lobbyUIRoot1.transform.Find("ExchangeItemScreen");
            if (null != sExchnagerItemScreen && sExchnagerItemScreen.gameObject.activeSelf)
            {
                ExchangeItemScreen sScreen = sExchnagerItemScreen.GetComponent<ExchangeItemScreen>();
                if (null != sScreen)
                {
                    if (msg.result == 0)
                    {
                        sScreen.RefreshResourceValue();
                        sScreen.InitItemList();
                    }
                    else
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            if (msg.result == 1)
                            {
                                uiAttachment.Instance.ToMall();
                            }
                            else if (msg.result == 2)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001080));
                            }
                            else if (msg.result == 3)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001081));
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// While the exchange screen is active: 0 plays the reward feedback and refreshes the item, 1–3
    /// show their messages.
    /// </summary>
    internal void RefreshExchangeItem(PNet.pNetMsgSoulRecruitRespone msg)
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform sExchnagerItemScreen = _lobbyUIRoot1.transform.Find("ExchangeItemScreen");
            if (null != sExchnagerItemScreen && sExchnagerItemScreen.gameObject.activeSelf)
            {
                ExchangeItemScreen sScreen = sExchnagerItemScreen.GetComponent<ExchangeItemScreen>();
                if (null != sScreen)
                {
                    if (msg.result == 0)
                    {
                        string s = new TotemString(10001083).GetSystemString();
                        GameController.Instance.PlayUISoundReward();
                        uiAttachment.Instance.ShowSuccessUpgradeFX(s);
                        sScreen.RefreshExchangeItem();
                    }
                    else
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            if (msg.result == 1)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001084));
                            }
                            else if (msg.result == 2)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001085));
                            }
                            else if (msg.result == 3)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001086));
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the qualifying screen only when its prefab is ready and the screen is already
    /// active.
    /// </summary>
    internal void OpenQualifyingScreen()
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1 && RootScript.Instance.SetQualifyingScreenPrefab())
        {
            Transform tNoticeScreen = _lobbyUIRoot1.transform.Find("QualifyingScreen");
            if (null != tNoticeScreen && tNoticeScreen.gameObject.activeSelf)
            {
                tNoticeScreen.gameObject.SetActive(true);
                QualifyingScreen sScreen = tNoticeScreen.GetComponent<QualifyingScreen>();
                if (null != sScreen)
                {
                    sScreen.RefreshQualifyingScreen();
                }
            }
        }
    }

    /// <summary>
    /// While the star stone shop is open: success refreshes its count and an active activities
    /// screen; result 1 opens the mall.
    /// </summary>
    internal void BuyStarStoneRespone(PNet.pNetMsgBuyStarStoneRespone msg)
    {
        GameObject _popups = GameObject.Find("View Popup");
        if (null != _popups)
        {
            Transform starStoneShopScreen = _popups.transform.Find("StarStoneShopScreen");
            if (null != starStoneShopScreen && starStoneShopScreen.gameObject.activeSelf)
            {
                StarStoneShop sScreen = starStoneShopScreen.GetComponent<StarStoneShop>();
                if (null != sScreen)
                {
                    if (msg.result == 0)
                    {
                        string s = new TotemString(10001198).GetSystemString();
                        uiAttachment.Instance.ShowSuccessUpgradeFX(s);
                        sScreen.ShowStarStoneCount();
                        GameObject _lobbyUIRoot = GameObject.Find("UI Root (2D)");
                        if (null != _lobbyUIRoot)
                        {
                            Transform activitiesScreen = _lobbyUIRoot.transform.Find("ActivitiesScreen");
                            if (null != activitiesScreen && activitiesScreen.gameObject.activeSelf)
                            {
                                ActivitiesScreen sActivitiesScreen = activitiesScreen.GetComponent<ActivitiesScreen>();
                                if (null != sActivitiesScreen)
                                {
                                    sActivitiesScreen.RefreshResourceValue(sActivitiesScreen.CurType);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            if (msg.result == 1)
                            {
                                uiAttachment.Instance.ToMall();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// While the world-boss rewards popup is open: success refreshes the list and the activities
    /// exchange button; 1 and 2 show their messages.
    /// </summary>
    internal void GetDamageRewardRespone(PNet.pNetMsgGetDamageRewardRespone msg)
    {
        GameObject _popups = GameObject.Find("View Popup");
        if (null != _popups)
        {
            Transform sWorldBossRewards = _popups.transform.Find("WorldBossRewards");
            if (null != sWorldBossRewards && sWorldBossRewards.gameObject.activeSelf)
            {
                WorldBossRewards sScreen = sWorldBossRewards.GetComponent<WorldBossRewards>();
                if (null != sScreen)
                {
                    if (msg.result == 0)
                    {
                        string sMessage = new TotemString(10001197).GetSystemString();
                        uiAttachment.Instance.ShowSuccessUpgradeFX(sMessage);
                        GameController.Instance.PlayUISoundReward();
                        sScreen.InitItemList();

                        GameObject _lobbyUIRoot = GameObject.Find("UI Root (2D)");
                        if (null != _lobbyUIRoot)
                        {
                            Transform activitiesScreen = _lobbyUIRoot.transform.Find("ActivitiesScreen");
                            if (null != activitiesScreen && activitiesScreen.gameObject.activeSelf)
                            {
                                ActivitiesScreen sActivitiesScreen = activitiesScreen.GetComponent<ActivitiesScreen>();
                                if (null != sActivitiesScreen)
                                {
                                    sActivitiesScreen.InitExcahngeShopBtn();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            if (msg.result == 1)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001142));
                            }
                            else if (msg.result == 2)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000376));
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Forwards to the activities screen's InitCallback only while it is active.
    /// </summary>
    internal void InitActivitiesScreenCallback()
    {
        GameObject _lobbyUIRoot = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot)
        {
            Transform activitiesScreen = _lobbyUIRoot.transform.Find("ActivitiesScreen");
            if (null != activitiesScreen && activitiesScreen.gameObject.activeSelf)
            {
                ActivitiesScreen sActivitiesScreen = activitiesScreen.GetComponent<ActivitiesScreen>();
                if (null != sActivitiesScreen)
                {
                    sActivitiesScreen.InitCallback();
                }
            }
        }
    }

    /// <summary>
    /// Selects the tab before activating the rank list screen so it opens on that type.
    /// </summary>
    internal void OpenRankListScreen(RANK_TYPE _type)
    {
        if (null != RootScript.Instance && null != RootScript.Instance.RankListScreen)
        {
            var rl = RootScript.Instance.RankListScreen.GetComponent<RankListScreen>();
            if (null != rl)
            {
                rl.SetCurrentSelectedType(_type);
                RootScript.Instance.RankListScreen.SetActive(true);
            }
        }
    }

    internal void CloseRankListScreen()
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform rankListScreen = _lobbyUIRoot1.transform.Find("RankListScreen");
            if (null != rankListScreen)
            {
                rankListScreen.gameObject.SetActive(false);
            }
        }
    }

    internal void CloseActivityScreen()
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform activityScreen = _lobbyUIRoot1.transform.Find("ActivityScreen");
            if (null != activityScreen)
            {
                activityScreen.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Passes the reward list to the activities screen only while it is active.
    /// </summary>
    internal void SetDailyRechargeRewardList(List<PNet.ItemInfo> item_list)
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform tActivitiesScreen = _lobbyUIRoot1.transform.Find("ActivitiesScreen");
            if (null != tActivitiesScreen && tActivitiesScreen.gameObject.activeSelf)
            {
                ActivitiesScreen sActivitiesScreen = tActivitiesScreen.GetComponent<ActivitiesScreen>();
                if (null != sActivitiesScreen)
                {
                    sActivitiesScreen.InitRechargeRewardList(item_list);
                }
            }
        }
    }

    /// <summary>
    /// While the activities screen is active: success shows feedback and refreshes the daily first
    /// recharge state; 1 and 2 show their messages.
    /// </summary>
    internal void ShowDailyRechargeReward(PNet.pNetMsgDailyFirstRechargeRewardRespone msg)
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform tActivitiesScreen = _lobbyUIRoot1.transform.Find("ActivitiesScreen");
            if (null != tActivitiesScreen && tActivitiesScreen.gameObject.activeSelf)
            {
                ActivitiesScreen sActivitiesScreen = tActivitiesScreen.GetComponent<ActivitiesScreen>();
                if (null != sActivitiesScreen)
                {
                    if (msg.result == 0)
                    {
                        string sMessage = new TotemString(10001197).GetSystemString();
                        uiAttachment.Instance.ShowSuccessUpgradeFX(sMessage);
                        NotifyScreen.Instance.ShowMessage(sMessage);
                        sActivitiesScreen.SetGetRechargeRewardBtnState();
                        sActivitiesScreen.RefreshResourceValue(ACTIVITY_TYPE.DAILY_FIRST_RECHARGE);
                    }
                    else
                    {
                        if (null != NotifyScreen.Instance)
                        {
                            if (msg.result == 1)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001200));
                            }
                            else if (msg.result == 2)
                            {
                                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000376));
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the mall on the given tab and returns true only when the screen and its component
    /// exist and the mall is unlocked.
    /// </summary>
    internal bool OnOpenMallScreen(int mall_type)
    {
        GameObject _lobbyUIRoot1 = GameObject.Find("UI Root (2D)");
        if (null != _lobbyUIRoot1)
        {
            Transform mallScreen = _lobbyUIRoot1.transform.Find("MallScreen");
            if (null != mallScreen)
            {
                MallScreen sMallScreen = mallScreen.GetComponent<MallScreen>();
                if (null != sMallScreen && UnlockMoudleManager.Instance.isMallUnlock())
                {
                    sMallScreen.CurTagType = mall_type;
                    uiAttachment.Instance.cur_mall_screen_tagIndex = mall_type;
                    mallScreen.gameObject.SetActive(true);
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Match results for up to six users: ToBytes packs a fixed header per user followed by an
    /// opaque detail block that FillDetail builds with a pNetStream.
    /// </summary>
    public class GameScore
    {
        public short userCount;
        public int detailLength;
        /// <summary>
        /// Six slots; userCount must not exceed this or the loops index past the end.
        /// </summary>
        public ScoreInfo[] scoreInfo = new ScoreInfo[6];
        public byte[] detail = new byte[0];

        public struct ScoreInfo
        {
            public int userId;
            public bool wonOrLose;
            public int rewardScore;
            public int rewardExp;
            public int rewardGold;
            public int rewardID;
            public int endState; ///<2=RestBegin, 3=RestEnd, 5、6是原来的4=playerlost    7=掉线

            public int KillEnemyCount; ///< 击杀角色数
            public int LoseSoldierCount; ///< 己方阵亡数
            public int DestroyBuilding; ///< 摧毁建筑数
            public int ProducSoldier; ///< 建造了多少士兵
        }

        public GameScore()
        {

        }

        public void Reset()
        {
            userCount = 0;
            scoreInfo = new ScoreInfo[6];
            detailLength = 0;
            detail = new byte[0];
        }

        /// <summary>
        /// Two bytes for the count, 17 per user (4 id, 1 flag, 3×4 rewards), 4 for the detail
        /// length, then the detail; two users with 10 detail bytes give 50.
        /// </summary>
        public int Length()
        {
            return
                2 + userCount * (4 + 1 + 4 * 3)
                + 4 + detailLength;
        }

        /// <summary>
        /// Writes fields in the order Length counts them, using BitConverter's machine byte order;
        /// rewardID and the kill counters are left to the detail block.
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] data = new byte[Length()];
            int index = 0;

            BitConverter.GetBytes(userCount).CopyTo(data, index);
            index += sizeof(short);

            for (int i = 0; i < userCount; i++)
            {
                BitConverter.GetBytes(scoreInfo[i].userId).CopyTo(data, index);
                index += sizeof(int);

                // The bool is written as one byte, 1 for won and 0 for lost.
                data[index] = (byte)(scoreInfo[i].wonOrLose ? 1 : 0);
                index += sizeof(bool);

                BitConverter.GetBytes(scoreInfo[i].rewardScore).CopyTo(data, index);
                index += sizeof(int);

                BitConverter.GetBytes(scoreInfo[i].rewardExp).CopyTo(data, index);
                index += sizeof(int);

                BitConverter.GetBytes(scoreInfo[i].rewardGold).CopyTo(data, index);
                index += sizeof(int);
            }

            // The detail length is written even when it is 0, so the trailing block is always
            // preceded by its size.
            BitConverter.GetBytes(detailLength).CopyTo(data, index);
            index += sizeof(int);

            if (detailLength > 0)
            {
                Array.Copy(detail, 0, data, index, detailLength);
            }

            return data;
        }

        /// <summary>
        /// Writes every user's ten score fields, then the three selected magic ids of each player,
        /// and copies the written bytes into detail.
        /// </summary>
        public void FillDetail()
        {
            PNet.pNetStream writer = new PNet.pNetStream();
            //info first
            for (int i = 0; i < userCount; i++)
            {
                writer.Write(scoreInfo[i].userId);
                writer.Write(scoreInfo[i].wonOrLose);
                writer.Write(scoreInfo[i].rewardScore);
                writer.Write(scoreInfo[i].rewardExp);
                writer.Write(scoreInfo[i].rewardGold);
                writer.Write(scoreInfo[i].rewardID);


                writer.Write(scoreInfo[i].KillEnemyCount);
                writer.Write(scoreInfo[i].LoseSoldierCount);
                writer.Write(scoreInfo[i].DestroyBuilding);
                writer.Write(scoreInfo[i].ProducSoldier);
            }

            // Players are read by position 0 to userCount-1, so the player order must match
            // scoreInfo and each player needs three magic ids.
            for (int i = 0; i < userCount; i++)
            {
                HiccupPlayer player = GameController.Instance.Players[i];
                writer.Write(player.SelectedJinengs[0]);
                writer.Write(player.SelectedJinengs[1]);
                writer.Write(player.SelectedJinengs[2]);
            }
            //send to Server
            detail = new byte[writer.Position];
            detailLength = (int)writer.Position;

            // Rewinds to the start so Read copies exactly the bytes written.
            writer.Seek(0, SeekOrigin.Begin);
            writer.Read(detail, 0, detailLength);
            writer = null;

            HLog.Log("detail length " + detailLength);
        }
    }

    /// <summary>
    /// Pairs a base soldier id with the player's own user soldier id; both are 0 for an empty slot.
    /// </summary>
    public struct SoldierId
    {
        public int soldierId;
        public int userSoldierId;
    }

    public struct SoldierValue
    {
        public int attVaule;
        public int userSoldierId;
    }
}
