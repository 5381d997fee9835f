using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PNet;

public class GameController : FixedUpdateLimitBehaviour
{
    public string player_name;
    public string player_password;
    /// <summary>
    /// Set to true by ExitGame when the play mode is none of Snipe, OfflineChallenge, Qualifying,
    /// FuBen or WorldBoss; this class only ever sets it.
    /// </summary>
    public bool is_need_show_pve_page = false;
    public bool is_local_player_win = false;
    /// <summary>
    /// Cleared when a local Qualifying surrender is reported and set when a robot game is
    /// surrendered after the grace period.
    /// </summary>
    public bool is_need_show_settle_page = false;
    public bool is_magicList_need_force_get = false;
    public bool is_wating_science_notify = false;
    private bool m_RaidedNewLevel = false;
    /// <summary>
    /// Backing value for LocalPlayerID, whose setter clamps into 0..4; the Prepare methods write 0
    /// here directly.
    /// </summary>
    private int m_iLocalPlayerID;
    public int m_later_seconds;
    /// <summary>
    /// Start of the match clock, taken in Init from BehaviourMgr.fixedTime in local games or from
    /// NetEventManager.curTime divided by 1000 in networked ones; TFixedUpdate and GameEnd subtract
    /// it using the same source, so both ends of the difference are seconds of one clock.
    /// </summary>
    private float m_fStartTime = 0.0f;
    /// <summary>
    /// Last BehaviourMgr.fixedTime at which the focused player pressed a key or moved the mouse;
    /// AFK measures idleness against it and Init reseeds it at game start.
    /// </summary>
    public float m_LastActTime = 0.0f;
    /// <summary>
    /// One-shot latches for AFK: m_FailAlarm stops the no-input warning from being shown again
    /// every tick and is cleared by fresh input, while m_FailAct limits the leave request to one
    /// per game because only Init clears it.
    /// </summary>
    public bool m_FailAlarm = false;
    public bool m_FailAct = false;
    /// <summary>
    /// Lifecycle state read by Update, TFixedUpdate, CanPlay, checkAllSoldier and
    /// OnGameEndConditionCheck, each of which does its per-frame game work only while it is
    /// eGS_Playing.
    /// </summary>
    private GameState m_state;
    public bool hasCreatedBoss;
    private bool m_bPaused;
    /// <summary>
    /// Pause length in milliseconds: Paused stores it when a pause ends, and with SkipPausedTime
    /// false TFixedUpdate drains it while time scale runs at 4, restoring 1 when it reaches zero.
    /// </summary>
    private int m_iPausedTime;
    private float m_fBeginPausedTime;
    private List<HeadquarterController> m_HQs;
    /// <summary>
    /// Elapsed match seconds, recomputed every TFixedUpdate while playing and once more in GameEnd;
    /// ShowGameTime and the eLimitTimeAlive check read it.
    /// </summary>
    private float m_gameDuration;
    /// <summary>
    /// True from the moment OnGameEndConditionCheck decides a winner until TFixedUpdate raises
    /// uiHud's game-over flag; while set, IsGameOver reports true, KeyboardAct reads no keys and
    /// further end checks return early.
    /// </summary>
    private bool m_gamePreEnd;
    /// <summary>
    /// Seconds to wait after pre-end before game over is raised: 3 in multiplayer and 2 in single
    /// player, counted down only once the camera has stopped moving.
    /// </summary>
    private float m_gameShowTimer;
    private HeadquarterController m_HQcur;
    /// <summary>
    /// isKuangbaoTishi turns true 120000 ms of network time before AddATTStartTime and isKuangbao
    /// once that time has passed; Init clears both for each game.
    /// </summary>
    public bool isKuangbaoTishi;
    public bool isKuangbao;
    public int m_mapLength;
    public int m_mapLeftPoint;
    private int m_signTagCount;
    /// <summary>
    /// HP of the local seat's headquarter, captured by GameEnd(bool) when its win test reaches that
    /// headquarter; exposed as LastHP.
    /// </summary>
    private float m_lastHp;
    /// <summary>
    /// Threshold for m_WinCondition taken from the level template: compared for equality with the
    /// reported value under eBeatBoss, against floored elapsed seconds under eLimitTimeAlive and as
    /// a minimum count under eKillSoldierMount; 0 for eDestroyCrystal.
    /// </summary>
    private int m_WinValue;
    public bool havedShow;
    public int iContinueAnims;
    private int m_signDiff;
    private bool m_bShowTodoList;
    private bool m_bPopupLevelupScreen;
    /// <summary>
    /// Streak counters updated in CalTodoListEvents and compared with assist template thresholds;
    /// Init does not reset them and the controller survives scene loads, so a streak carries from
    /// game to game.
    /// </summary>
    private int m_iMatchModeContinueWinCnt;
    private int m_iRoomModeContinueWinCnt;
    private int m_iSingleModeContinueWinCnt;
    private int m_iMatchModeContinueLoseCnt;
    private int m_iRoomModeContinueLoseCnt;
    private int m_iSingleModeContinueLoseCnt;
    /// <summary>
    /// m_is_interrupt and m_time_pause record an application pause from OnGamePause; CanResumeGame
    /// compares the real time since then against 120 seconds.
    /// </summary>
    private bool m_is_interrupt;
    private float m_time_pause;
    /// <summary>
    /// Seat of a robot opponent, or -1 when there is none; isRobotGame tests it for zero or above
    /// and every Prepare method resets it to -1.
    /// </summary>
    private int m_iRobotSeat = -1;
    /// <summary>
    /// Number of seats in the current game, set at the end of each Prepare method; it bounds
    /// getPlayerBySeat and the score and end loops, and splits seats into parties in the
    /// headquarters lookups, lower half left and upper half right.
    /// </summary>
    private int m_iMaxPlayer = 1;
    /// <summary>
    /// Level id read by CurrentSelectedLevel, CurrentSelectedMapID and the resource collection; it
    /// holds 2 until a Prepare method replaces it.
    /// </summary>
    private int m_iCurrentSelectedLevel = 2;
    private short m_curPveShakeFactor = 80;
    /// <summary>
    /// Per-party display switches, true by default and overwritten in Init from PlayerPreferences;
    /// setting an Xuetiao flag immediately refreshes that party's soldiers.
    /// </summary>
    private bool m_bMaoziCTL0 = true;
    private bool m_bMaoziCTL1 = true;
    private bool m_bXuetiaoCTL0 = true;
    private bool m_bXuetiaoCTL1 = true;
    public PVEEndInfo m_PVERewardInof = new PVEEndInfo();
    /// <summary>
    /// Win rule of the current level, reset by ResetWinCondition at the end of Init; only a
    /// single-player Normal game takes it from the level template, and every other game uses
    /// eDestroyCrystal.
    /// </summary>
    private NewAILevelTemplate.eWinCondition m_WinCondition = NewAILevelTemplate.eWinCondition.eDestroyCrystal;
    /// <summary>
    /// Party that lost through GameStopAction or SurrendAction; -1 means none recorded, and Init
    /// restores -1.
    /// </summary>
    public int FailedParty = -1;
    public float[] SecAnimTime = new float[2];
    public ACTIVITY_TYPE CurActivityType { get; set; }
    public int OpponetPlayerRank { get; set; }
    public int CompountCount { get; set; }

    //Mxd
    public  int AddATTStartTime = ADDATT_TIME;
    private bool m_bMXDEndFlag = false;
    public bool m_bMXDWin;

    public short iCurPveShakeFactor
    {
        get { return m_curPveShakeFactor; } 
        set { m_curPveShakeFactor = value; }
    }

    private bool m_is_player_levelup = false;
    private int m_first_new_player_level = 0;

    
    /// <summary>
    /// Latch that lets the soldier-count end checks in Update start OfflineEndGameAction once per
    /// game; m_bOfflineWin is the result that coroutine records, read by GameEnd(bool) for the
    /// offline-style modes. Init resets both.
    /// </summary>
    private bool m_bOfflineEndFlag = false;
    private bool m_bOfflineWin;


    public PNet.QualifyingPlayerInfo QualifyingPlayer
    {
        get { return m_curSelectQualifyingPlayerInfo; }
        set { m_curSelectQualifyingPlayerInfo = value; }
    }

    /// <summary>
    /// These three start as fresh instances, so their getters return an object until a caller
    /// assigns something else through the setters.
    /// </summary>
    private PNet.QualifyingPlayerInfo m_curSelectQualifyingPlayerInfo = new PNet.QualifyingPlayerInfo();
    private PNet.OfflineChallengePlayInfo m_offlinePlayerInfoFromRevenge = new PNet.OfflineChallengePlayInfo();
    private PNet.OfflineChallengePlayInfo m_snipePlayerInfoFromRevenge = new PNet.OfflineChallengePlayInfo();

    public PNet.OfflineChallengePlayInfo SnipePlayerInfoFromRevenge
    {
        get { return m_snipePlayerInfoFromRevenge; }
        set { m_snipePlayerInfoFromRevenge = value; }
    }
    public PNet.OfflineChallengePlayInfo OfflinePleyInfoFromRevenge
    {
        get { return m_offlinePlayerInfoFromRevenge; }
        set { m_offlinePlayerInfoFromRevenge = value; }
    }

    public bool IsAtHome { get; set; }

    public int CurrentFriendUserID { get; set; }

    /// <summary>
    /// A robot game is any game whose robot seat is set to zero or above.
    /// </summary>
    public bool isRobotGame
    {
        get { return m_iRobotSeat >= 0; }
    }

    public int Sign_Diff
    {
        get { return m_signDiff; }
        set { m_signDiff = value; }
    }

    public int RobotSeat
    {
        get { return m_iRobotSeat; }
        set { m_iRobotSeat = value; }
    }

    /// <summary>
    /// Seat-indexed players in six slots. Init and TFixedUpdate visit every non-null slot, while
    /// GameEnd, CalScore and CollectAllResInLevel walk only the first m_iMaxPlayer slots and read
    /// each of them.
    /// </summary>
    private HiccupPlayer[] m_players = new HiccupPlayer[6];
    /// <summary>
    /// The local player object; it sits in slot 0 for single-player and tutorial games, but the
    /// multiplayer branch of PreparePlayers fills every slot with new HiccupPlayer instances and
    /// does not place it in the array.
    /// </summary>
    private HiccupPlayer m_LocalPlayer = new HiccupPlayer();

    /// <summary>
    /// Seconds of DurationTime that must pass before a networked game acts on SurrendAndExitGame.
    /// </summary>
    public const int TIME_SURRENDER = 60;
    public const int SMALL_MAP_LENGTH = 300;

    /// <summary>
    /// Party numbers: left-party headquarters are looked up through HQEvilNames and right-party
    /// ones through HQJusticNames.
    /// </summary>
    private const int LeftParty = 0;
    private const int RightParty = 1;

    private static GameController m_Instance = null;

    /// <summary>
    /// Lazily creates the controller on its own GameObject at first access and marks it
    /// DontDestroyOnLoad, so one instance spans every scene. It puts m_LocalPlayer into slot 0 and
    /// binds it to the PNet local player. These defaults are filled only once, so each later game
    /// relies on the Prepare methods and Init to reset per-game state.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (null == m_Instance)
            {
                GameObject gameObj = new GameObject("GameController");
                m_Instance = gameObj.AddComponent<GameController>();
                // Creation defaults: single-player mode, pauses skipped without catch-up, and no
                // game-server connection or pending PVP result.
                m_Instance.IsSinglePlayer = true;
                m_Instance.SkipPausedTime = true;

                m_Instance.m_players[0] = m_Instance.m_LocalPlayer;
                m_Instance.m_LocalPlayer.IsLocalPlayer = true;
                m_Instance.LocalPlayer.PNetPlayer = PNet.pNet.Instance.GetLocalPlayer();
                GameObject.DontDestroyOnLoad(gameObj);
                m_Instance.HasConnectGameServer = false;
                m_Instance.m_is_interrupt = false;
                m_Instance.PvpOpponentLost = false;
                m_Instance.ReceivedPVPEndResult = false;
                m_Instance.IsLoadFromMainUI = true;
                
            }
            return m_Instance;
        }
    }
    
    public bool IsInGameScene { get; set; }
    public bool IsLogined
    {
        get 
        {
            return m_have_logined;
        }
        set
        {
            m_have_logined = value;
        }
    }

    public bool HasConnectGameServer { get; set; }


    /// <summary>
    /// Turns a zero-based train slot into its one-based id, so slot 0 gives id 1;
    /// GetSoldierTrainPosition is the inverse.
    /// </summary>
    public short GetSoldierTrainPositionID(int train_pos)
    {
        int trainPosId = train_pos + 1; 
        return (short)trainPosId;
    }

    /// <summary>
    /// Shows five star sprites named Start0 to Start4 under StarsLevel. Slot i is bright when
    /// star_count &gt; i, dark when only star_max &gt; i, and hidden otherwise. With star_count 2
    /// and star_max 4, slots 0 and 1 are bright, 2 and 3 dark and 4 hidden. A null sa hides every
    /// slot that exists, and missing slots are skipped.
    /// </summary>
    public void FillCardStar(GameObject newItem, SoldierBaseAttributeTemplate sa)
    {
        for (int i = 0; i < 5; i++)
        {
            string star = string.Format("StarsLevel/Start{0}", i);
            Transform star_grid = newItem.transform.Find(star);
            if (star_grid != null && sa != null)
            {
                // star_count val 表示该兵现在星数,
                // star_max val 表示该兵最大星数
                if (sa.star_count > i)
                {
                    star_grid.gameObject.SetActive(true);
                    star_grid.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallString;
                }
                else if (sa.star_max > i)
                {
                    star_grid.gameObject.SetActive(true);
                    star_grid.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallDarkString;
                }
                else
                {
                    star_grid.gameObject.SetActive(false);
                }
            }
            else if (star_grid != null)
            {
                star_grid.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Load callback for a sprite. It looks up the cached atlas object registered under item.m_id,
    /// zeroes the top and right padding of the atlas sprite with that same name, and switches the
    /// atlas material to the Unlit/Transparent Colored shader. It then assigns the atlas and
    /// selects the atlas's first sprite in list order. A null item skips the atlas work but the
    /// sprite is still made pixel-perfect; a null sprite argument does nothing.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            UISprite sprite = (UISprite)_sprite;

            if (item != null)
            {
                GameObject re_Ui = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (re_Ui != null)
                {
                    UIAtlas altas = re_Ui.GetComponent<UIAtlas>();
                    altas.GetSprite(item.m_id).paddingTop = 0;
                    altas.GetSprite(item.m_id).paddingRight = 0;                
                    altas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = altas;
                    // An atlas with an empty sprite list leaves the sprite's previous name in
                    // place.
                    if (altas.spriteList.Count > 0)
                    {
                        sprite.spriteName = altas.spriteList[0].name;
                    }
                    sprite.enabled = true;
                }
            }
            sprite.MakePixelPerfect();
        }
    }

    //player_position start from 1, but array is start from 0

    public int GetSoldierTrainPosition(int train_position_id)
    {
        // Id 1 maps back to index 0.
        int trainPos = train_position_id - 1;
        return trainPos;
    }

    /// <summary>
    /// Unity calls this after each scene load: scene index 1 is treated as outside the game and
    /// every other index as in-game, and a full garbage collection follows each load.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            IsInGameScene = false;
        }
        else
        {
            IsInGameScene = true;
        }
        System.GC.Collect();
    }

        
    /// <summary>
    /// Per-soldier hurt records created on demand by GetSoldierAttackStatistic and emptied by Init
    /// at the start of every game.
    /// </summary>
    private Dictionary<int, SoldierAttackStatistic> m_SoldierAttackStatistic = new Dictionary<int, SoldierAttackStatistic>();

    public SoldierAttackStatistic GetSoldierAttackStatistic(int soldierID)
    {
        // Ids of zero or below get null and create nothing; any positive id gets an entry on first
        // request, so callers do not add entries themselves.
        if (soldierID <= 0)
        {
            return null;
        }
        if (m_SoldierAttackStatistic.ContainsKey(soldierID))
        {
            return m_SoldierAttackStatistic[soldierID];
        }
        else
        {
            SoldierAttackStatistic ss = new SoldierAttackStatistic(soldierID);
            m_SoldierAttackStatistic.Add(soldierID, ss);
            return ss;
        }
    }

    /// <summary>
    /// XOR key for the hurt fields: GetHurt XORs each stored field with it before using it, so
    /// those fields are held in XORed form.
    /// </summary>
    private const int encryptInt = 140313;

    /// <summary>
    /// Sums one hurt kind over all soldiers, with unknown kinds falling back to total hurt. With
    /// encrypt false, each stored field is XORed back and summed plainly. With encrypt true, the
    /// running total itself is held XORed: it starts as 0 ^ key, and each step decodes it, adds the
    /// decoded field and XORs the result again. For decoded hurts 100 and 50, the plain call
    /// returns 150 and the encoded call returns 150 ^ key. Int addition is unchecked, so very large
    /// sums wrap.
    /// </summary>
    public int GetHurt(eHurtType type, bool encrypt = false)
    {
        int totalHurt = 0;
        if (encrypt)
        {
            totalHurt ^= encryptInt;
        }
        foreach (KeyValuePair<int, SoldierAttackStatistic> pair in m_SoldierAttackStatistic)
        {
            if (encrypt)
            {
                HLog.LogError("here " + encrypt);
                switch (type)
                {
                    case eHurtType.eBaseHurt:
                        totalHurt = ((totalHurt ^ encryptInt) + (pair.Value.m_BaseHurt ^ encryptInt)) ^ encryptInt;
                        break;
                    case eHurtType.eSpecialSolHurt:
                        totalHurt = ((totalHurt ^ encryptInt) + (pair.Value.m_SpecialSoldierHurt ^ encryptInt)) ^ encryptInt;
                        break;
                    case eHurtType.eHuiXinHurt:
                        totalHurt = ((totalHurt ^ encryptInt) + (pair.Value.m_HuiXinHurt ^ encryptInt)) ^ encryptInt;
                        break;
                    case eHurtType.eTotalHurt:
                        HLog.LogError(totalHurt);
                        totalHurt = ((totalHurt ^ encryptInt) + (pair.Value.m_TotalHurt ^ encryptInt)) ^ encryptInt;
                        HLog.LogError(pair.Value.m_TotalHurt + "   " + totalHurt);
                        break;
                    default:
                        totalHurt = ((totalHurt ^ encryptInt) + (pair.Value.m_TotalHurt ^ encryptInt)) ^ encryptInt;
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case eHurtType.eBaseHurt:
                        totalHurt += pair.Value.m_BaseHurt ^ encryptInt;
                        break;
                    case eHurtType.eSpecialSolHurt:
                        totalHurt += pair.Value.m_SpecialSoldierHurt ^ encryptInt;
                        break;
                    case eHurtType.eHuiXinHurt:
                        totalHurt += pair.Value.m_HuiXinHurt ^ encryptInt;
                        break;
                    case eHurtType.eTotalHurt:
                        totalHurt += pair.Value.m_TotalHurt ^ encryptInt;
                        break;
                    default:
                        totalHurt += pair.Value.m_TotalHurt ^ encryptInt;
                        break;
                }
            }
        }
        return totalHurt;
    }

    /// <summary>
    /// Removes multipliers from a dealt hurt: with bHuiXin it divides out AttackFactor as a
    /// percent, and for special soldiers it also divides out SolFactor. For realHurt 300,
    /// AttackFactor 150 and SolFactor 200, the result is 300*100/150 = 200, then 200*100/200 = 100.
    /// </summary>
    public float CalcBaseHurt(int soldierID, float realHurt)
    {
        float baseHurt = realHurt;
        if (uiAttachment.Instance.bHuiXin)
        {
            baseHurt = realHurt * (100f / uiAttachment.Instance.AttackFactor);
        }
        if (IsSpecialSoldier(soldierID))
        {
            baseHurt *= (100f / uiAttachment.Instance.SolFactor);
        }
        return baseHurt;
    }

    /// <summary>
    /// Share of a special soldier's hurt that comes from SolFactor: the hurt with the bHuiXin
    /// multiplier removed, times (SolFactor - 100) / SolFactor. The numbers used for CalcBaseHurt
    /// give 200 * 100/200 = 100, so base 100, special 100 and the remaining 100 add back to 300.
    /// Non-special soldiers and a SolFactor of 0 give 0.
    /// </summary>
    public float CalcSpecialSolHurt(int soldierID, float realHurt)
    {
        float specilHurt = 0;
        if (IsSpecialSoldier(soldierID))
        {
            if (uiAttachment.Instance.SolFactor != 0)
            {
                if (uiAttachment.Instance.bHuiXin)
                {
                    specilHurt = realHurt * (100f / uiAttachment.Instance.AttackFactor);
                }
                else
                {
                    specilHurt = realHurt;
                }
                specilHurt *= ((uiAttachment.Instance.SolFactor - 100f) / uiAttachment.Instance.SolFactor);
            }
        }
        return specilHurt;
    }


    public static readonly string[] EquipQualityName = {"", "frame_white", "frame_green", "frame_blue", "frame_pink", "frame_orange"};

    /// <summary>
    /// GetHeaderquarter indexes these with a seat index clamped to 0..1, so it looks up only the
    /// first two names.
    /// </summary>
    public static readonly string[] HQEvilNames = { "evil", "evil_a", "evil_b" };
    public static readonly string[] HQJusticNames = { "justice", "justice_a", "justice_b" };

    public static readonly string[] Nation = { " ¥ ", " $ ", " NT$","SGD$","₩"};

    #region skill statistics
    /// <summary>
    /// True when soldierID is one of the local player's recommended soldiers, or is reached from
    /// one by following NextSoldierId links. With a recommended 100 whose chain runs 100 to 101 to
    /// 102, both 101 and 102 count. An empty recommended list gives false.
    /// </summary>
    public bool IsSpecialSoldier(int soldierID)
    {
        bool isSpecialSoldier = false;
        List<WorldBossRecomendSoldierInfo> recomendSoldierIDs = PNet.pNet.Instance.GetLocalPlayer().GetRecomendSoldierList();
        for (int i=0; i<recomendSoldierIDs.Count; i++)
        {
            if (recomendSoldierIDs[i].id == soldierID)
            {
                return true;
            }
            isSpecialSoldier = IsProceedSoldier(soldierID, recomendSoldierIDs[i].id);
            if (isSpecialSoldier)
            {
                return isSpecialSoldier;
            }
        }
        return isSpecialSoldier;
    }

    /// <summary>
    /// Walks the evolution chain from preID one NextSoldierId at a time, returning true on reaching
    /// proceedID and false once a template lookup returns null.
    /// </summary>
    public bool IsProceedSoldier(int proceedID, int preID)
    {
        SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(preID);
        if (soldier != null)
        {
            if (soldier.NextSoldierId == proceedID)
            {
                return true;
            }
            return IsProceedSoldier(proceedID, soldier.NextSoldierId);
        }
        return false;
    }

    /// <summary>
    /// Next soldier id in the evolution chain, or 0 when preID has no template.
    /// </summary>
    public int EvolutionSoldierId(int preID)
    {
        SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(preID);
        if (soldier != null)
        {
            return soldier.NextSoldierId;
        }
        return 0;
    }


    /// <summary>
    /// Per-soldier skill statistics, created on demand, cleared by Init and
    /// Clear_SoldierStatisticsMap, and uploaded as bytes by the host in GameEnd.
    /// </summary>
    private Dictionary<int, SoldierStatisticItem> m_SoldierStatisticsMap = new Dictionary<int, SoldierStatisticItem>();

    public SoldierStatisticItem GetSoldierStatistics(int iID)
    {
        if (iID <= 0)
        {
            return null;
        }
        if (m_SoldierStatisticsMap.ContainsKey(iID))
        {
            return m_SoldierStatisticsMap[iID];
        }
        else
        {
            SoldierStatisticItem newSS = new SoldierStatisticItem(iID);
            m_SoldierStatisticsMap.Add(iID, newSS);
            return newSS;
        }
    }

    /// <summary>
    /// Goes through GetSoldierStatistics, so an id of zero or below yields null, and any other id
    /// creates its soldier entry before the skill is looked up.
    /// </summary>
    public SoldierSkillStatisticItem GetSoldierSkillStatistics(int iSolDierID, int iSkillID)
    {
        SoldierStatisticItem solDierStaItem = GetSoldierStatistics(iSolDierID);
        if (solDierStaItem != null)
        {
            return solDierStaItem.GetSkillStatistics(iSkillID);
        }
        return null;
    }
    #endregion

    #region level
    /// <summary>
    /// Level configuration for the selected level, or null when the id is zero or below or the play
    /// mode is outside the six listed modes.
    /// </summary>
    public ConfLogicLevel CurrentSelectedLevel
    {
        get
        {
            if (m_iCurrentSelectedLevel > 0)
            {
                if ((gamePlayMode == GamePlayMode.eGPM_Snipe) ||
                    (gamePlayMode == GamePlayMode.eGPM_Normal) ||
                    (gamePlayMode == GamePlayMode.eGPM_OfflineChallenge) ||
                    (gamePlayMode == GamePlayMode.eGPM_Qualifying)||
                    (gamePlayMode == GamePlayMode.eGPM_FuBen)||
                    (gamePlayMode==GamePlayMode.eGPM_WorldBoss))
                {
                    return GameConf.Instance.GetLevelConfByID(m_iCurrentSelectedLevel);
                }
            }
            return null;
        }
    }

    #endregion level

    public GameState GameState
    {
        get { return m_state; }
    }

    public GamePlayMode gamePlayMode
    {
        get { return m_GamePlayMode; }
        set { m_GamePlayMode = value; }
    }

    public bool CanPlay
    {
        get { return m_state == GameState.eGS_Playing; }
    }

    public bool IsAutofight { get; set; }
    public bool BAutoSoldierBattle { get; set; }
    public bool BAutoMagicBattle { get; set; }
    public int BattleSoldierIndex { get; set; }
    public int UnlockSoldierIndex { get; set; }
    public bool UnlockSoldierIndex1 { get; set; }
    public bool UnlockSoldierIndex2 { get; set; }
    public bool UnlockSoldierIndex3 { get; set; }
    public bool UnlockSoldierIndex4 { get; set; }
    public bool UnlockSoldierIndex5 { get; set; }
    public int BattleMagicIndex { get; set; }
    public int UnlockMagicIndex { get; set; }
    public bool UnlockMagicIndex1 { get; set; }
    public bool UnlockMagicIndex2 { get; set; }
    public bool UnlockMagicIndex3 { get; set; }

    /// <summary>
    /// Hands out the live list that TestTimeCounter reads, so entries added through it count as
    /// server-time samples; Init clears it.
    /// </summary>
    public List<int> TimesOfServer
    {
        get { return m_TestTimeServerTimes; }
    }

    /// <summary>
    /// The setter shares the backing field with CurrentSelectedLevel and logs every change.
    /// </summary>
    public int CurrentSelectedMapID
    {
        get { return m_iCurrentSelectedLevel; }
        set
        {
            HLog.LogWarning("CurrentSelectedMapID:" + value);
            m_iCurrentSelectedLevel = value;
        }
    }

    /// <summary>
    /// Acts only on a real change. Pausing stamps the real time and sets timeScale to 0. Resuming
    /// stores the pause length in ms (2.5 s becomes 2500) and sets timeScale back to 1. When
    /// SkipPausedTime is false it sets 4 instead, so TFixedUpdate can replay the lost time until
    /// m_iPausedTime drains and then restore 1.
    /// </summary>
    public bool Paused
    {
        get { return m_bPaused; }
        set
        {
            if (m_bPaused != value)
            {
                m_bPaused = value;
                if (m_bPaused)
                {
                    m_fBeginPausedTime = Time.realtimeSinceStartup;
                    Time.timeScale = 0;
                }
                else
                {
                    m_iPausedTime = Mathf.RoundToInt((Time.realtimeSinceStartup - m_fBeginPausedTime) * 1000);
                    Time.timeScale = 1;
                    if (!SkipPausedTime)
                    {
                        Time.timeScale = 4;
                    }
                }
            }
        }
    }

    /// <summary>
    /// While paused it reports the running pause length; afterwards it reports the stored value,
    /// which TFixedUpdate may be draining.
    /// </summary>
    public int PausedTime
    {
        get
        {
            if (m_bPaused)
            {
                return Mathf.RoundToInt((Time.realtimeSinceStartup - m_fBeginPausedTime) * 1000);
            }
            return m_iPausedTime;
        }
        set { m_iPausedTime = value; }
    }

    public bool SkipPausedTime { get; set; }

    /// <summary>
    /// Clamped into 0..4: -3 becomes 0 and 7 becomes 4.
    /// </summary>
    public int LocalPlayerID
    {
        get { return m_iLocalPlayerID; }
        set { m_iLocalPlayerID = Mathf.Min(Mathf.Max(value, 0), 4); }
    }

    public HiccupPlayer[] Players
    {
        get { return m_players; }
    }

    public HiccupPlayer LocalPlayer
    {
        get { return m_LocalPlayer; }
    }

    public bool IsPlayerLevelup
    {
        get { return m_is_player_levelup; }
        set { m_is_player_levelup = value; }
    }

    public int FirstNewPlayerLevel
    {
        get { return m_first_new_player_level; }
        set { m_first_new_player_level = value; }
    }

    /// <summary>
    /// Setting false leaves the mode unchanged; only true switches to single player. IsTutorial and
    /// IsTutorialMatch behave the same way, and CurGameMode sets any mode directly.
    /// </summary>
    public bool IsSinglePlayer
    {
        get { return m_GameMode == GameMode.eGM_SinglePlayer; }
        set
        {
            if (value)
            {
                m_GameMode = GameMode.eGM_SinglePlayer;
            }
        }
    }

    public int nPVEEndShowLoading { get; set; }

    /// <summary>
    /// Match and room modes count as online multiplayer; AFK and the reward-point branch of
    /// CalScoreForPlayer depend on this.
    /// </summary>
    public bool IsOnlineMultiPlayer
    {
        get { return m_GameMode == GameMode.eGM_MatchMode || m_GameMode == GameMode.eGM_RoomMode; }
    }

    public bool IsTutorial
    {
        get { return m_GameMode == GameMode.eGM_Tutorial; }
        set
        {
            if (value)
            {
                m_GameMode = GameMode.eGM_Tutorial;
            }
        }
    }

    public bool IsTutorialMatch
    {
        get { return m_GameMode == GameMode.eGM_TutorialMatchMode; }
        set
        {
            if (value)
            {
                m_GameMode = GameMode.eGM_TutorialMatchMode;
            }
        }
    }

    public bool IsJoingMatchGame { get; set; }

    public int MaxPlayers
    {
        get { return m_iMaxPlayer; }
    }

    public bool ShowTodoList
    {
        get { return m_bShowTodoList; }
        set { m_bShowTodoList = value; }
    }

    public bool MaoziCTL0
    {
        get { return m_bMaoziCTL0; }
        set { m_bMaoziCTL0 = value; }
    }

    public bool MaoziCTL1
    {
        get { return m_bMaoziCTL1; }
        set { m_bMaoziCTL1 = value; }
    }

    /// <summary>
    /// Each setter stores the flag and at once shows or hides the blood bars of every soldier in
    /// that party through BloodControlPartySoldiers.
    /// </summary>
    public bool XuetiaoCTL0
    {
        get { return m_bXuetiaoCTL0; }
        set
        {
            m_bXuetiaoCTL0 = value;
            BloodControlPartySoldiers(0);
        }
    }

    public bool XuetiaoCTL1
    {
        get { return m_bXuetiaoCTL1; }
        set
        {
            m_bXuetiaoCTL1 = value;
            BloodControlPartySoldiers(1);
        }
    }

    public bool PopupLevelUpScreen
    {
        get { return m_bPopupLevelupScreen; }
        set { m_bPopupLevelupScreen = value; }
    }

    public void ResetGameDuration()
    {
        m_gameDuration = 0;
    }

    /// <summary>
    /// Picks the win rule for the game. Only a single-player Normal game reads the level template
    /// for the local player's map and level. Under eBeatBoss, eLimitTimeAlive and
    /// eKillSoldierMount, the right party's headquarters lose collision and are removed from
    /// HCollisionManager. A missing template, like every other mode, falls back to eDestroyCrystal
    /// with value 0.
    /// </summary>
    public void ResetWinCondition()
    {
        if (m_GameMode == GameMode.eGM_SinglePlayer && m_GamePlayMode == GamePlayMode.eGPM_Normal)
        {
            NewAILevelTemplate aiLevel = GameConf.Instance.GetNewAILevelByLevelID(m_LocalPlayer.CurrentMapId, m_LocalPlayer.CurrentLevelId);
            if (aiLevel != null)
            {
                HLog.Log("PVE WinCondition:" + aiLevel.WinCondition + " value:" + aiLevel.WinValue);
                m_WinCondition = aiLevel.WinCondition;
                m_WinValue = aiLevel.WinValue;
                switch (m_WinCondition)
                {
                    case NewAILevelTemplate.eWinCondition.eBeatBoss:
                    case NewAILevelTemplate.eWinCondition.eLimitTimeAlive:
                    case NewAILevelTemplate.eWinCondition.eKillSoldierMount:
                        {
                            List<HeadquarterController> enemyHqs = GetHeaderquarters(1);
                            foreach (HeadquarterController hq in enemyHqs)
                            {
                                hq.HasCollision = false;
                                HCollisionManager.Instance.RemoveHeaderquarter(hq);
                            }
                        }
                        break;
                }
            }
            else
            {
                HLog.LogError(" Can not find the AILevel land:" + m_LocalPlayer.CurrentMapId + " levelID:" + m_LocalPlayer.CurrentLevelId);
                m_WinCondition = NewAILevelTemplate.eWinCondition.eDestroyCrystal;
                m_WinValue = 0;
            }
        }
        else
        {
            m_WinCondition = NewAILevelTemplate.eWinCondition.eDestroyCrystal;
            m_WinValue = 0;
        }
    }

    // Use this for initialization
    public void StartGame()
    {
        m_state = GameState.eGS_Playing;
        PVEScore = 0;
        Instance.EndType = GameEndType.NORMAL;
        Instance.HasPveEndReward = false;
        Instance.m_PVERewardInof = new PVEEndInfo();
        m_gameDuration = 0;
        Init();
        PopupLevelUpScreen = false;
        if ((gamePlayMode == GamePlayMode.eGPM_Snipe) || (gamePlayMode == GamePlayMode.eGPM_OfflineChallenge) ||
            gamePlayMode == GamePlayMode.eGPM_Qualifying || Instance.m_JuQingMode == JuQingMode.yes_JuQing || 
            gamePlayMode == GamePlayMode.eGPM_FuBen || (gamePlayMode == GamePlayMode.eGPM_WorldBoss))
        {
            uiAttachment.Instance.StartCoroutine(checkAllSoldier());
        }
        if (LocalPlayer != null &&  LocalPlayer.ScoreInfo != null)
        {
            LocalPlayer.ScoreInfo.Reset();
        }
        // Seats 0 and 1 are read here, which relies on a game with at least two seats.
        for (int i = 0;i < 2; i++)
        {
            HiccupPlayer player = getPlayerBySeat(i);
            player.m_iLoseSoldierStars = 0;
        }
        // Single-player Normal, FuBen and WorldBoss games subscribe to boss creation; GameEnd
        // removes this handler when the play mode is Normal.
        if (gamePlayMode == GamePlayMode.eGPM_Normal || (gamePlayMode == GamePlayMode.eGPM_FuBen) || (gamePlayMode == GamePlayMode.eGPM_WorldBoss))
        {
            if (m_GameMode == GameMode.eGM_SinglePlayer)
            {
                GameActionMgr.Instance.OnInGamePVECreateBossHandler += OnPVECreateBoss;
            }
        }
    }

    public float StartTime
    {
        get
        {
            return m_fStartTime;
        }
    }

    public float DurationTime
    {
        get
        {
            return m_gameDuration;
        }
    }

    public List<RoadSignController> RoadSigns
    {
        get
        {
            return m_RoadSigns;
        }
    }

    /// <summary>
    /// Builds a replacement slot-0 player carrying the local name and five preset soldier entries,
    /// each at level 10 with both skills at level 1, and puts it in slot 0 in place of
    /// m_LocalPlayer.
    /// </summary>
    public void initJuQingPlayer()
    {
        HiccupPlayer newplayer = new HiccupPlayer();
        newplayer.PlayerName = m_LocalPlayer.PlayerName;
        SoldierBaseInfo sol = new SoldierBaseInfo();
            sol.soldier_id = 110202;
            sol.SoldierLevel = 10;
            sol.skill1_lv = 1;
            sol.skill2_lv = 1;
            newplayer.SoldierBaseInfo_Array_Conf[0] = sol;
            sol.soldier_id = 110301;
            sol.SoldierLevel = 10;
            sol.skill1_lv = 1;
            sol.skill2_lv = 1;
            newplayer.SoldierBaseInfo_Array_Conf[1] = sol;
            sol.soldier_id = 140401;
            sol.SoldierLevel = 10;
            sol.skill1_lv = 1;
            sol.skill2_lv = 1;
            newplayer.SoldierBaseInfo_Array_Conf[2] = sol;
            sol.soldier_id = 110501;
            sol.SoldierLevel = 10;
            sol.skill1_lv = 1;
            sol.skill2_lv = 1;
            newplayer.SoldierBaseInfo_Array_Conf[3] = sol;
            sol.soldier_id = 160304;
            sol.SoldierLevel = 10;
            sol.skill1_lv = 1;
            sol.skill2_lv = 1;
            newplayer.SoldierBaseInfo_Array_Conf[4] = sol;
            m_players[0] = newplayer;

    }

    /// <summary>
    /// Fills the seats for a level. An unusable level logs and returns after only resetting the
    /// robot seat, leaving state and players as they were. Any play mode other than Snipe,
    /// OfflineChallenge, Qualifying, FuBen and WorldBoss becomes Normal. In single player, seat 0
    /// (party 0) holds the local or JuQing player. Normal fills seats 1 to max-1 with AI players;
    /// the other modes create one opponent at seat 1, party 1, set up for that mode. m_iMaxPlayer
    /// and eGS_PrepareStar are set only at the end.
    /// </summary>
    public void PreparePlayers(int iLevelID)
    {
        HLog.Log("4444 : iLevelID value is " + iLevelID);
        ConfLogicLevel info = GameConf.Instance.GetLevelConfByID(iLevelID);
        m_iRobotSeat = -1;
        if (!info.m_isCanUsing)
        {
            HLog.LogError("Error: Level [" + info.m_iLeveID + "] is not valid!");
            return;
        }
        CurrentSelectedMapID = iLevelID;
        HLog.Log("CurrentSelectedMapID:"+CurrentSelectedMapID);

        if (   m_GamePlayMode != GamePlayMode.eGPM_Snipe 
            && m_GamePlayMode != GamePlayMode.eGPM_OfflineChallenge 
            && m_GamePlayMode != GamePlayMode.eGPM_Qualifying
            && m_GamePlayMode != GamePlayMode.eGPM_FuBen
            && m_GamePlayMode != GamePlayMode.eGPM_WorldBoss)
        {
            m_GamePlayMode = GamePlayMode.eGPM_Normal;
        }
        HLog.Log("Hello!PreparePlayers!");
        if (IsSinglePlayer)
        {
            m_iLocalPlayerID = 0;
            if (Instance.m_JuQingMode == JuQingMode.yes_JuQing)
            {
                initJuQingPlayer();
                
            }
            else
            {
                m_players[0] = m_LocalPlayer;
                m_players[0].m_isLocalPlayer = true;
            }
            m_players[0].m_iParty = 0;
            m_players[0].Seat = 0;

            if (m_GamePlayMode == GamePlayMode.eGPM_Normal)
            {
                for (int i = 1; i < info.m_iMaxPlayer; i++)
                {
                    m_players[i] = new AIPlayerController(m_LocalPlayer.CurrentMapId, m_LocalPlayer.CurrentLevelId);
                    // A seat's party is 0 for the lower half of the seats and 1 for the upper
                    // half: with 4 seats, AI seat 1 is party 0 and seats 2 and 3 are party 1; with
                    // 2 seats, seat 1 is party 1.
                    m_players[i].m_iParty = (i < info.m_iMaxPlayer / 2 ? 0 : 1);
                    m_players[i].Seat = i;
                }
            }
            else if (m_GamePlayMode == GamePlayMode.eGPM_OfflineChallenge)
            {
                m_players[1] = new HiccupPlayer();
                m_players[1].Party = 1;
                m_players[1].Seat = 1;
                m_players[1].OfflineChallengeInit();
            }
            else if (m_GamePlayMode == GamePlayMode.eGPM_Snipe)
            {
                m_players[1] = new HiccupPlayer();
                m_players[1].Party = 1;
                m_players[1].Seat = 1;
                m_players[1].SnipeBattleInit();
            }
            else if (m_GamePlayMode == GamePlayMode.eGPM_FuBen)
            {
                m_players[1] = new HiccupPlayer();
                m_players[1].Party = 1;
                m_players[1].Seat = 1;
                m_players[1].FuBenInit(m_LocalPlayer.CurrentMapId, m_LocalPlayer.CurrentLevelId);
            }
            else if (m_GamePlayMode == GamePlayMode.eGPM_Qualifying)
            {
                m_players[1] = new HiccupPlayer();
                m_players[1].Party = 1;
                m_players[1].Seat = 1;
                m_players[1].QualifyingInit();
            }
            else if (m_GamePlayMode == GamePlayMode.eGPM_WorldBoss)
            {
                m_players[1] = new HiccupPlayer();
                m_players[1].Party = 1;
                m_players[1].Seat = 1;
                m_players[1].WorldBossInit(m_LocalPlayer.CurrentLevelId);
            }
            m_LocalPlayer.PNetPlayer = PNet.pNet.Instance.GetLocalPlayer();
        }
        else
        {
            // Multiplayer puts fresh HiccupPlayer objects in every seat with the same half split;
            // only m_LocalPlayer's PNet link is refreshed here.
            for (int i = 0; i < info.m_iMaxPlayer; i++)
            {
                m_players[i] = new HiccupPlayer();
                m_players[i].Party = (i < info.m_iMaxPlayer / 2 ? 0 : 1);
                m_players[i].Seat = i;
            }
            m_LocalPlayer.PNetPlayer = PNet.pNet.Instance.GetLocalPlayer();
            HLog.Log("Local player hero:" + m_LocalPlayer.PNetPlayer.GetHeroType());
            HLog.LogWarning("========== GameController localPlayer party " + m_LocalPlayer.Party + ", seat " + m_LocalPlayer.Seat);
        }

        m_iMaxPlayer = info.m_iMaxPlayer;
        m_state = GameState.eGS_PrepareStar;
    }
    /// <summary>
    /// Tutorial setup on fixed map id 7: the local player at seat 0, party 0, against a
    /// TutorialPlayerController at seat 1, party 1. When the mode is not the tutorial, the error is
    /// logged, but the seat count and eGS_PrepareStar are still set and the slots are left as
    /// before.
    /// </summary>
    public void PrepareTutorialPlayers()
    {
        m_iRobotSeat = -1;
        CurrentSelectedMapID = 7;
        HLog.Log("Hello!PrepareTutorialPlayers!");
        if (IsTutorial)
        {
            m_iLocalPlayerID = 0;
            m_players[0] = m_LocalPlayer; m_players[0].m_iParty = 0; m_players[0].Seat = 0; m_players[0].m_isLocalPlayer = true;
            for (int i = 1; i < 2; i++)
            {
                m_players[i] = new TutorialPlayerController();
                m_players[i].m_iParty = 1; m_players[i].Seat = 1;
            }
            m_LocalPlayer.PNetPlayer = PNet.pNet.Instance.GetLocalPlayer();

            HLog.Log("Hello!Come here! " + LocalPlayer.Seat);
        }
        else
        {
            HLog.LogError("PrepareTutorialPlayers but Game is not IsTutorial");
        }

        m_iMaxPlayer = 2;
        m_state = GameState.eGS_PrepareStar;
    }

    /// <summary>
    /// Same two-seat layout as PrepareTutorialPlayers for the tutorial match mode, with an
    /// AIPlayerController built from the arguments 999 and 999 as the opponent.
    /// </summary>
    public void PrepareTutorialMatchPlayers()
    {
        ConfLogicLevel info = GameConf.Instance.GetLevelConfByID(7);

        m_iRobotSeat = -1;
        CurrentSelectedMapID = 7;
        HLog.Log("Hello!PrepareTutorialPlayers!");
        if (m_GameMode == GameMode.eGM_TutorialMatchMode)
        {

            m_iLocalPlayerID = 0;
            m_players[0] = m_LocalPlayer; m_players[0].m_iParty = 0; m_players[0].Seat = 0; m_players[0].m_isLocalPlayer = true;
            for (int i = 1; i < 2; i++)
            {
                m_players[i] = new AIPlayerController(999,999);
                m_players[i].m_iParty = 1; m_players[i].Seat = 1;
            }
            m_LocalPlayer.PNetPlayer = PNet.pNet.Instance.GetLocalPlayer();

            HLog.Log("Hello!Come here! " + LocalPlayer.Seat);
        }
        else
        {
            HLog.LogError("PrepareTutorialPlayers but Game is not IsTutorial");
        }

        m_iMaxPlayer = 2;
        m_state = GameState.eGS_PrepareStar;
    }

    /// <summary>
    /// Bounded by MaxPlayers rather than the array length, so a seat beyond the current game's size
    /// returns null even if an earlier player still sits in that slot.
    /// </summary>
    public HiccupPlayer getPlayerBySeat(int iSeat)
    {
        if (iSeat < MaxPlayers && iSeat >= 0)
        {
            return m_players[iSeat];
        }

        return null;
    }

    /// <summary>
    /// Only moves the state to eGS_PrepareStar, since CreatePlayer has an empty body.
    /// </summary>
    public void PreparePlayers()
    {
        CreatePlayer();
        m_state = GameState.eGS_PrepareStar;
    }

    /// <summary>
    /// Resets per-game state once the seats are filled; StartGame calls it right after entering
    /// eGS_Playing. The headquarters lookups need m_iMaxPlayer from a Prepare method.
    /// ResetWinCondition runs last because it reads the headquarters and the local player's map and
    /// level.
    /// </summary>
    public void Init()
    {
        AutoSkillController.Instance.Init();
        MapOpentimer = 0.0f;
        // Tags the party headquarters; Unity requires both tag names to be defined in the project.
        List<HeadquarterController> tempHeadquarters = GetHeaderquarters(0);
        foreach (HeadquarterController headquarter in tempHeadquarters)
        {
            headquarter.gameObject.tag = "LeftHeaderQuarter";
        }
        tempHeadquarters = GetHeaderquarters(1);
        foreach (HeadquarterController headquarter in tempHeadquarters)
        {
            headquarter.gameObject.tag = "RightHeaderQuarter";
        }

        uiHud.Instance.bGameOver = false;
        // Same clock choice as TFixedUpdate and GameEnd, so the duration is measured against one
        // source at start and end.
        if(NetEventManager.Instance.IsLocal)
        {            
            m_fStartTime = BehaviourMgr.fixedTime;
        }
        else
        {
            m_fStartTime = NetEventManager.Instance.curTime/1000.0f;
        }
        m_LastActTime = BehaviourMgr.fixedTime;
        m_FailAlarm = false;
        m_FailAct = false;
        // Every non-null slot in the six-slot array gets Start followed by GameStart.
        foreach (HiccupPlayer player in m_players)
        {
            if (player != null)
            {
                player.Start();
                player.GameStart();
            }
        }
        // 建立镜头
        if (!IsTutorial)
        {
            CameraController gameCamera = Camera.mainCamera.gameObject.GetComponent<CameraController>();
        }
       
        GirdManager.m_instance.ColletSwitchNodes();
        ColletRoadSigns();
        uiHud.Instance.m_isShowBlood = false;
        // League settings go to the local party's flags and enemy settings to the other party's.
        // For a local party of 1, LeagueBlood drives XuetiaoCTL1 and EnemyBlood drives
        // XuetiaoCTL0. A local party other than 0 or 1, or a missing PlayerPreferences, keeps the
        // previous flags.
        if (PlayerPreferences.Instance != null && GetLocalPlayer().Party == 0)
        {
            HLog.Log("^^^^^^^^^^^^^^^^^^^^^^League Party:" + GetLocalPlayer().Party);
            XuetiaoCTL0 = PlayerPreferences.Instance.LeagueBlood == 1 ? true : false;
            XuetiaoCTL1 = PlayerPreferences.Instance.EnemyBlood == 1 ? true : false;
            MaoziCTL0 = PlayerPreferences.Instance.LeagueBubbling == 1 ? true : false;
            MaoziCTL1 = PlayerPreferences.Instance.EnemyBubbling == 1 ? true : false;
            HLog.Log("XuetiaoCTL0:" + XuetiaoCTL0);
            HLog.Log("XuetiaoCTL1:" + XuetiaoCTL1);
            HLog.Log("MaoziCTL0:" + MaoziCTL0);
            HLog.Log("MaoziCTL1:" + MaoziCTL1);
        }
        else if (PlayerPreferences.Instance != null && GetLocalPlayer().Party == 1)
        {
            HLog.Log("^^^^^^^^^^^^^^^^^^^^^^^League Party:" + GetLocalPlayer().Party);
            XuetiaoCTL1 = PlayerPreferences.Instance.LeagueBlood == 1 ? true : false;
            XuetiaoCTL0 = PlayerPreferences.Instance.EnemyBlood == 1 ? true : false;
            MaoziCTL1 = PlayerPreferences.Instance.LeagueBubbling == 1 ? true : false;
            MaoziCTL0 = PlayerPreferences.Instance.EnemyBubbling == 1 ? true : false;
            HLog.Log("XuetiaoCTL0:" + XuetiaoCTL0);
            HLog.Log("XuetiaoCTL1:" + XuetiaoCTL1);
            HLog.Log("MaoziCTL0:" + MaoziCTL0);
            HLog.Log("MaoziCTL1:" + MaoziCTL1);
        }
        // BloodCtrl then shows or hides every soldier's and headquarter's bar from m_isShowBlood
        // alone, which is now true.
        uiHud.Instance.m_isShowBlood = true;

        m_gamePreEnd = false;

        BloodCtrl();
        // Only non-tutorial Normal games run the headquarters' start actions.
        if (!IsTutorial && gamePlayMode == GamePlayMode.eGPM_Normal)
        {
            foreach (HeadquarterController headquarter in GetAllHeaderquarters())
            {
                headquarter.GameStartAction();
            }
        }
        NetEventManager.Instance.SumHp = 0;
        NetEventManager.Instance.SumX = 0;
        NetEventManager.Instance.SumY = 0;
        // Turns the 600000 ms offset into an absolute network-time deadline for the isKuangbao
        // flags.
        AddATTStartTime  = ADDATT_TIME;
        AddATTStartTime += NetEventManager.Instance.curTime;
        HLog.Log("AddATTStartTime:" + AddATTStartTime+ "  DurationTime:" + DurationTime + "NetEventManager.Instance.curTime:" + NetEventManager.Instance.curTime);
        isKuangbaoTishi = false;
        isKuangbao = false;
        FailedParty = -1;
        havedShow = false;
        iContinueAnims = 0;
        SecAnimTime[0] = 2.0f; SecAnimTime[1] = 2.0f;
        canFight = true;
        canCD = true;
        canAICreate = true;
        // Computed once per game from the grid's start nodes.
        IsSwitchMap = FindoutIsSwitchMap();
        HLog.Log("IsSwitchMap:" + IsSwitchMap);
        canSentDieMessage = true;
        // Statistics, server-time samples and the offline and MXD end latches start clean in each
        // game.
        m_SoldierStatisticsMap.Clear();
        m_SoldierAttackStatistic.Clear();

        m_TestTimeServerTimes.Clear();
        m_bTestTimeCounter = false;
        m_bMXDEndFlag = false;
        m_bMXDWin = false;
        m_bOfflineEndFlag = false;
        m_bOfflineWin = false;
        ResetWinCondition();
    }
    
    public bool FindoutIsSwitchMap()
    {
        foreach (PathNodeController node in GirdManager.m_instance.m_arrStartNodesController)
        {
            if (node == null)
                continue;
            if (node.IsSwitch())
                return true;
        }
        return false;
    }

    public void CreatePlayer()
    {

    }

    public HiccupPlayer GetLocalPlayer()
    {
        return m_LocalPlayer;
    }

    
    /// <summary>
    /// Records only the first level-up until IsPlayerLevelup is cleared: from old_level 5 it stores
    /// 6, and later calls in the same window change nothing.
    /// </summary>
    public void OnPlayerLevelup(int old_level)
    {
        if (!Instance.IsPlayerLevelup)
        {
            Instance.FirstNewPlayerLevel = old_level + 1;
            Instance.IsPlayerLevelup = true;
        }
    }

    /// <summary>
    /// Decides the local result and forwards it to the three-argument GameEnd. For HQ-based modes
    /// the local side has won if any of its headquarters still has HP, and along the way the HP of
    /// the local seat's headquarter is kept as m_lastHp. Offline-style modes use m_bOfflineWin
    /// instead.
    /// </summary>
    public void GameEnd(bool isForce)
    {          
		bool won=false;
        if (gamePlayMode != GamePlayMode.eGPM_Snipe 
            && gamePlayMode != GamePlayMode.eGPM_OfflineChallenge 
            && Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying
            && Instance.gamePlayMode != GamePlayMode.eGPM_FuBen
            && gamePlayMode != GamePlayMode.eGPM_WorldBoss)
        {
            List<HeadquarterController> hqs = GetHeaderquarters(LocalPlayer.Party);
            // The loop stops at the first missing headquarter or the first living one. If local
            // seat 0 has 0 HP and seat 1 has 50 HP, seat 0 records 0 and the game counts as won at
            // seat 1. If the local seat comes after a living headquarter, m_lastHp keeps its old
            // value.
            foreach (HeadquarterController hq in hqs)
            {
                if(hq==null)
                {
                    break;
                }
                if (hq.m_iSeat == LocalPlayer.Seat)
                {
                    m_lastHp = hq.Hp;
                }
                if (hq.Hp > 0)
                {
                    won = true;
                    break;
                }
            }
        }
        else
        {
            won = m_bOfflineWin;
        }


        HLog.Log("GameController --- GameEnd won:" + won + "  m_iMaxPlayer:" + m_iMaxPlayer);

        GameEnd(isForce, false, won);     

    }

	/// <summary>
	/// Ends the game with a caller-given result through the lost-player path, which stops the
	/// action and sends no end-of-game message.
	/// </summary>
	public void PlayerForceGameEnd(bool won)
	{
		GameEnd(false, true, won);     
	}

    /// <summary>
    /// Every 3 seconds while playing, pairs up the front soldiers of the two sides through
    /// GoBackTarget, using the headquarters at (0,0) and (1,1); it quits once either soldier list
    /// is empty. PosX becomes the largest x among the player's live soldiers. The scan of live
    /// enemies takes the first as the target, but drops it and stops if any enemy stands left of
    /// PosX. Otherwise it moves targetPos only to enemies whose x is below its current x, starting
    /// from 0.
    /// </summary>
    public System.Collections.IEnumerator checkAllSoldier()
    {
        while (m_state == GameState.eGS_Playing)
        {
            yield return new WaitForSeconds(3.0f);
            if (m_state == GameState.eGS_Playing)
            {
                HeadquarterController playerhq = GetHeaderquarter(0, 0);
                HeadquarterController enemyhq = GetHeaderquarter(1, 1);
                if (playerhq.Soldiers.Count <= 0 || enemyhq.Soldiers.Count <= 0)
                {
                    break;
                }
                float PosX = playerhq.Soldiers.Count > 0 ? playerhq.Soldiers[0].myTransform.position.x : 0.0f;
                bool posIsFind = false;
                foreach (SoldierController sol in playerhq.Soldiers)
                {
                    if (sol != null && !sol.IsDie)
                    {
                        if(enemyhq.Soldiers[0]!=null)
                        {
                            sol.myEyeController.GoBackTarget = enemyhq.Soldiers[0];
                        }
                        if (!posIsFind)
                        {
                            PosX = sol.myTransform.position.x;
                            posIsFind = true;
                        }
                        else if (sol.myTransform.position.x > PosX)
                        {
                            PosX = sol.myTransform.position.x;
                        }
                        
                    }
                }
                Vector3 targetPos = new Vector3(0.0f, 0.0f, 0.0f);
                SoldierController targetSol = null;
                bool isFind = false;
                {
                    foreach (SoldierController sol in enemyhq.Soldiers)
                    {
                        if (sol != null && !sol.IsDie)
                        {
                            if (playerhq.Soldiers[0] != null)
                            {
                                sol.myEyeController.GoBackTarget = playerhq.Soldiers[0];
                            }
                            if (!isFind)
                            {
                                isFind = true;
                                targetSol = sol;
                            }
                            if (sol.myTransform.position.x < PosX)
                            {
                                targetSol = null;
                                break;
                            }
                            if (sol.myTransform.position.x < targetPos.x)
                            {
                                targetPos = sol.myTransform.position;
                                targetSol = sol;
                            }
                        }
                    }
                    // Pairs only when the doubled gap is at least 25. Example: player front at x
                    // -20 and live enemies at 5 and 10. No enemy is left of -20 or below 0, so
                    // targetPos.x stays 0 and the target is the first live enemy, here the one at
                    // 5. (0 - (-20)) * 2 = 40 passes. Every player soldier then targets that
                    // enemy, and it ends up targeting the last player soldier visited.
                    if ((targetPos.x - PosX) * 2f >= 25.0f)
                    {
                        foreach (SoldierController sol in playerhq.Soldiers)
                        {
                            if (sol != null)
                            {
                                sol.myEyeController.GoBackTarget = targetSol;
                                if (targetSol != null && targetSol.myEyeController != null)
                                {
                                    targetSol.myEyeController.GoBackTarget = sol;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    private GameEndType m_game_end_type = GameEndType.NORMAL;
    /// <summary>
    /// Set to NORMAL by StartGame and to SURREND by a surrendered robot game.
    /// </summary>
    public GameEndType EndType
    {
        get
        {
            return m_game_end_type;
        }

        set
        {
            m_game_end_type = value;            
        }
    }
    

    /// <summary>
    /// PVP result fields; the Instance getter clears the two flags when it creates the controller.
    /// </summary>
    public bool ReceivedPVPEndResult { get; set; }
    public bool PvpOpponentLost { get; set; }
    public PVPGameRewardInfo PvpRewardInfo { get; set; }
    public List<Reward_info> PvpRewardList { get; set; }

    public void GameEnd(bool isForce,bool isLostPlayer,bool isLocalWin)
    {
        AutoSkillController.Instance.Stop();
        HLog.Log("[dev log]GameEnd" + isLocalWin);
        bool won = isLocalWin;
        if (NetEventManager.Instance.IsLocal)
        {
            m_gameDuration = BehaviourMgr.fixedTime - m_fStartTime;
        }
        else
        {
            m_gameDuration = NetEventManager.Instance.curTime/1000.0f - m_fStartTime;
        }
        if (isForce || isLostPlayer)
        {
            HLog.Log("Not normal end game, Action Stop");
			// The losing party is the other one. For example, local party 1 losing gives (1 + 1) %
			// 2 = 0 as the winner and 1 as the failed party... more plainly, won gives the other
			// party and lost gives the local party.
			int failparty = (won ? (LocalPlayer.Party + 1) % 2 : LocalPlayer.Party);
            GameStopAction(failparty);
            CameraController gameCamera = Camera.mainCamera.gameObject.GetComponent<CameraController>();
            gameCamera.Locked = true;
        }

        //pve
        if (gamePlayMode == GamePlayMode.eGPM_Normal || Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
        {
            if (m_GameMode == GameMode.eGM_SinglePlayer)
            {
                GameActionMgr.Instance.OnInGamePVECreateBossHandler -= OnPVECreateBoss;
            }
        }

        m_state = GameState.eGS_End;
        // Scores are computed only for HQ-based games outside JuQing; the offline-style modes skip
        // CalScore.
        if (gamePlayMode != GamePlayMode.eGPM_Snipe 
            && gamePlayMode != GamePlayMode.eGPM_OfflineChallenge 
            && Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying
            && Instance.m_JuQingMode != JuQingMode.yes_JuQing
            && Instance.gamePlayMode != GamePlayMode.eGPM_FuBen
            && gamePlayMode != GamePlayMode.eGPM_WorldBoss)
        {
            CalScore(won);
        }
        HLog.Log("Hello maxPlayers " + m_iMaxPlayer + " part" + LocalPlayer.Party);
        // Players in the local party receive won and the others !won; each of the first
        // m_iMaxPlayer slots must hold a player.
        for (int i = 0; i < m_iMaxPlayer; i++)
        {
            if (LocalPlayer.Party == m_players[i].Party)
            {
                m_players[i].GameEnd(won);
            }
            else
            {
                m_players[i].GameEnd(!won);
            }
        }

        // A forced end sends no network message and plays no end music.
        if (!isForce)
        {
            if (!IsSinglePlayer)
            {
                HLog.Log("NetEventManager.Instance.SendNetEvent(new NetEventEndPlaying())!!!");
                // The end message goes out only when the local player ended the game and
                // canSentDieMessage is set; a robot game sends it a second time with the extra
                // argument true.
                if (!isLostPlayer&&Instance.canSentDieMessage)
                {
                    NetEventManager.Instance.SendNetEvent(new NetEventEndPlaying());
                    if (Instance.isRobotGame)
                    {
                        NetEventManager.Instance.SendNetEvent(new NetEventEndPlaying(),true);
                    }
                }
                // Only the host uploads the per-soldier skill statistics, one serialized record
                // per soldier.
                if (PNet.pNet.Instance.IsHost())
                {
                    foreach (KeyValuePair<int, SoldierStatisticItem> pair in m_SoldierStatisticsMap)
                    {
                        PNet.pNet.Instance.LogInGameInfo(pair.Value.ToBytes());
                    }
                }
            }
            if (FollowCameraListener.Instance != null)
            {
                FollowCameraListener.Instance.PlayGameEndMusic(won);
            }
        }
        if (Application.isEditor)
        {
            LogSoldierStatistic();
        }

        m_gamePreEnd = false;
        m_gameShowTimer = 0.0f;

        Time.timeScale = 1; // restore time scale when game ended

        if (CursorInfo.Instance != null)
        {
            //discard the instance the player is holding
            CursorInfo.Instance.releasePickedSkill();
        }
        // Tells the collision manager the game is over, then stops every coroutine started on this
        // component, including OfflineEndGameAction; coroutines started on uiAttachment keep
        // running.
        HCollisionManager.Instance.OnEndGame();

        Instance.StopAllCoroutines();
        CalTodoListEvents( isForce, isLocalWin);
    }

    private void CalTodoListEvents( bool isForce, bool isLocalWin)
    {

        if (CurGameMode == GameMode.eGM_MatchMode && !isForce)
        {
            //PVP
            TodoListTemplate[] pvp_matching_events = GetTodolistEvents(TodoListEventType.EventType.PVP, TodoListEventType.EventParam1.JinxingPipeisai);
            foreach (TodoListTemplate pvp_matching_event in pvp_matching_events)
            {
                if( (pvp_matching_event.m_EventParam2 == "1v1" && m_iMaxPlayer == 2) ||
                    (pvp_matching_event.m_EventParam2 == "2v2" && m_iMaxPlayer == 4) ||
                    (pvp_matching_event.m_EventParam2  ==  "0"))
                {
                    // Passes when m_EventParam3 is "0", or is the marker this method pairs with
                    // isLocalWin and the local side won.
                    if (pvp_matching_event.m_EventParam3 == "0" || (pvp_matching_event.m_EventParam3 == "胜利" && isLocalWin))
                    {
                        CommitTodolistEventDelay(pvp_matching_event.m_Id, 1);
                    }
                }
            }
            pvp_matching_events = GetTodolistEvents(TodoListEventType.EventType.PVP, TodoListEventType.EventParam1.DaodaJifen);
            foreach (TodoListTemplate pvp_matching_event in pvp_matching_events)
            {
                // Score events fire when the player's score 0 has reached m_EventParam4, and the
                // committed value is the score itself rather than 1.
                if (pvp_matching_event.m_EventParam4 <= PNet.pNet.Instance.GetLocalPlayer().GetScore(0))
                {
                   CommitTodolistEventDelay(pvp_matching_event.m_Id, PNet.pNet.Instance.GetLocalPlayer().GetScore(0));
                }
            }
            if (isLocalWin)
            {
                //onlineHuoDong
                TodoListTemplate[] shousheng_events = GetTodolistEvents(TodoListEventType.EventType.HuoDong, TodoListEventType.EventParam1.ShouShen);
                foreach (TodoListTemplate shousheng_event in shousheng_events)
                {
                    CommitTodolistEventDelay(shousheng_event.m_Id, 1);
                }
            }


            // The streak counters update before the assist checks below, so a third straight win
            // is already counted as 3 when compared.
            if (isLocalWin)
            {
                m_iMatchModeContinueWinCnt ++;
                m_iMatchModeContinueLoseCnt = 0;
            }
            else
            {
                m_iMatchModeContinueWinCnt = 0; 
                m_iMatchModeContinueLoseCnt ++; 
            }


            
            List<AssistAttributeTemplate> list_pvp_matching_res = uiAttachment.Instance.GetAssistAttributeTemplate
                                                     (AssistEventType.PVP, AssistEventParam1.PiPeiSai);
            foreach (AssistAttributeTemplate it in list_pvp_matching_res)
            {
                if ((it.m_EventParam2 == "1v1" && m_iMaxPlayer == 2) ||
                    (it.m_EventParam2 == "2v2" && m_iMaxPlayer == 4) ||
                    (it.m_EventParam2 == "0"))
                {
                    // Each template's m_EventParam3 selects which test applies. "0" adds it for
                    // any result, the two result markers add it on a win or a loss, and the two
                    // streak markers compare the match-mode win or loss streak with m_EventParam4.
                    if (it.m_EventParam3 == "0" ||
                        (it.m_EventParam3 == "胜利" && isLocalWin) || (it.m_EventParam3 == "失败" && !isLocalWin))
                    {
                        uiAssistMgr.Instance.AddAssistEvent(it);
                    }
                    if (it.m_EventParam3 == "连胜" && m_iMatchModeContinueWinCnt >= it.m_EventParam4)
                    {
                        uiAssistMgr.Instance.AddAssistEvent(it);
                    }
                    if (it.m_EventParam3 == "连败" && m_iMatchModeContinueLoseCnt >= it.m_EventParam4)
                    {
                        uiAssistMgr.Instance.AddAssistEvent(it);
                    }

                }
            }
            list_pvp_matching_res = uiAttachment.Instance.GetAssistAttributeTemplate
                                                    (AssistEventType.PVP, AssistEventParam1.DaoDaJiFen);
            foreach (AssistAttributeTemplate it in list_pvp_matching_res) 
            {
                // With "0" or the greater-than marker, the template is added once the score
                // reaches m_EventParam4; with the less-than marker, it is added while the score is
                // below it.
                if (it.m_EventParam3 == "0" || it.m_EventParam3 == "大于")
                {

                    if (it.m_EventParam4 <= PNet.pNet.Instance.GetLocalPlayer().GetScore(0))
                    {
                        uiAssistMgr.Instance.AddAssistEvent(it);
                    }
                                    
                }
                if (it.m_EventParam3 == "小于")
                {
                    if (it.m_EventParam4 > PNet.pNet.Instance.GetLocalPlayer().GetScore(0))
                    {
                        uiAssistMgr.Instance.AddAssistEvent(it);
                    }
                }
            }
            if (isLocalWin)
            {
                list_pvp_matching_res = uiAttachment.Instance.GetAssistAttributeTemplate
                                                    (AssistEventType.HuoDong, AssistEventParam1.ShouSheng);
                foreach (AssistAttributeTemplate it in list_pvp_matching_res)
                {
                    uiAssistMgr.Instance.AddAssistEvent(it);
                }
            }
        }

        else if (CurGameMode == GameMode.eGM_RoomMode && !isForce)
        {
            //PVP
            TodoListTemplate[] pvp_room_events = GetTodolistEvents(TodoListEventType.EventType.PVP, TodoListEventType.EventParam1.JinxingFanjiansai);
            foreach (TodoListTemplate pvp_room_event in pvp_room_events)
            {
                // m_EventParam2 is parsed before the "0" test, so it must be a numeric string; "0"
                // parses to 0 and then also passes the second test.
                if (int.Parse(pvp_room_event.m_EventParam2) == CurrentSelectedMapID || pvp_room_event.m_EventParam2 == "0")
                {
                    if (pvp_room_event.m_EventParam3 == "0" || (pvp_room_event.m_EventParam3 == "胜利" && isLocalWin))
                    {
                        CommitTodolistEventDelay(pvp_room_event.m_Id, 1);
                    }
                }
            }

        }
        else if (CurGameMode == GameMode.eGM_SinglePlayer && !isForce)
        {
            TodoListTemplate[] pve_mizhongjing_events = GetTodolistEvents(TodoListEventType.EventType.FuBen, TodoListEventType.EventParam1.Mizhongjing);
            foreach (TodoListTemplate pve_mizhongjing_event in pve_mizhongjing_events)
            {
                // Here the "0" test runs first, so int.Parse runs only for other values, which
                // must be numeric.
                if (pve_mizhongjing_event.m_EventParam2 == "0" || int.Parse(pve_mizhongjing_event.m_EventParam2) == LocalPlayer.CurrentLevelId)
                {
                    if (pve_mizhongjing_event.m_EventParam3 == "0" || (pve_mizhongjing_event.m_EventParam3 == "胜利" && isLocalWin))
                    {
                        CommitTodolistEventDelay(pve_mizhongjing_event.m_Id, 1);
                    }
                }
            }


            if (isLocalWin)
            {
                m_iSingleModeContinueWinCnt ++;
                m_iSingleModeContinueLoseCnt = 0;
            }
            else
            {
                m_iSingleModeContinueWinCnt = 0;
                m_iSingleModeContinueLoseCnt ++;
            }
            
            List<AssistAttributeTemplate> list_pve_mizhongjing_res = uiAttachment.Instance.GetAssistAttributeTemplate
                                                         (AssistEventType.FuBen, AssistEventParam1.MiZhongJing);
            foreach (AssistAttributeTemplate it in list_pve_mizhongjing_res)
            {
                if (it.m_EventParam2 == "0" || (int.Parse(it.m_EventParam2) == LocalPlayer.CurrentLevelId))
                {
                    if (it.m_EventParam3 == "0" || (it.m_EventParam3 == "失败" && !isLocalWin))
                    {
                        uiAssistMgr.Instance.AddAssistEvent(it);
                    }
                    // A win adds the template only when the player's barrier level for the current
                    // map id equals m_EventParam2 parsed as a number.
                    if (it.m_EventParam3 == "胜利" && isLocalWin)
                    {
                        int mapType = Instance.LocalPlayer.CurrentMapId;
                        int barLevel = PNet.pNet.Instance.GetLocalPlayer().GetBarrierLevelByType(mapType);
                        HLog.Log("[dev log]: barrier level "+barLevel+", assist conf level "+it.m_EventParam2);
                        if (barLevel == int.Parse(it.m_EventParam2))
                        {
                            uiAssistMgr.Instance.AddAssistEvent(it);
                        }
                                

                    }
                    // Single-player streak templates use the counters updated just above, not the
                    // match-mode ones.
                    if (it.m_EventParam3 == "连胜" && m_iSingleModeContinueWinCnt >= it.m_EventParam4)
                    {
                        uiAssistMgr.Instance.AddAssistEvent(it);
                    }
                    if (it.m_EventParam3 == "连败" && m_iSingleModeContinueLoseCnt >= it.m_EventParam4)
                    {
                        uiAssistMgr.Instance.AddAssistEvent(it);
                    }

                }
            }
        }


    }

    /// <summary>
    /// Forces the end state without scoring: releases the held skill, sets eGS_End, ends collision
    /// handling and resets network events.
    /// </summary>
    public void EndGameStateClear()
    {
        CursorInfo.Instance.releasePickedSkill();
        m_state = GameState.eGS_End;
        HCollisionManager.Instance.OnEndGame();
        NetEventManager.Instance.ResetNetEvent();
    }

    /// <summary>
    /// In the invalid state, Update and TFixedUpdate do only their non-game work.
    /// </summary>
    public void BackToMainScreen()
    {
        m_state = GameState.eGS_Invalid;
    }

    /// <summary>
    /// Forced exit. It ends the game with the HQ- or offline-based result but sends no messages or
    /// music, then leaves the network game (and the match in match mode). It then flags the PVE
    /// page for HQ-based modes, resets network events and loads scene index 2.
    /// </summary>
    void ExitGame()
    {
        if (FollowCameraListener.Instance != null)
        {
            FollowCameraListener.Instance.EndAllMusic();
        }
        GameEnd(true);
        if (!IsSinglePlayer)
        {
            pNet.Instance.LeaveGame();
            if (CurGameMode == GameMode.eGM_MatchMode)
            {
                pNet.Instance.LeaveMatchGame();
            }
        }
        if (gamePlayMode != GamePlayMode.eGPM_Snipe 
            && gamePlayMode != GamePlayMode.eGPM_OfflineChallenge 
            && Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying
            && Instance.gamePlayMode != GamePlayMode.eGPM_FuBen
            && gamePlayMode != GamePlayMode.eGPM_WorldBoss)
        {
            Instance.is_need_show_pve_page = true;
        }
        NetEventManager.Instance.ResetNetEvent();
        Application.LoadLevel(2); 

    }

    /// <summary>
    /// Linear scan of the local player's soldier collection for a soldier id.
    /// </summary>
    public bool HasSoldierInMyBarrack(int soldierID)
    {
        foreach (SoldierAttribute soldierAttri in m_LocalPlayer.Soldiers.Values)
        {
            if (soldierAttri.soldier_id == soldierID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unloads the loaded item group and leaves the network game in every mode, clearing the
    /// matching flag first in match mode, then resets network events and loads scene index 2.
    /// </summary>
    public void ExitGameNormally()
    {
        ResManager.Instance.UnloadItemGroup();
        PNet.pNet.Instance.LeaveGame();
        if (Instance.CurGameMode == GameMode.eGM_MatchMode)
        {
            Instance.MatchInfo.m_bMatchingGame = false;
            PNet.pNet.Instance.LeaveMatchGame();
        }
        NetEventManager.Instance.ResetNetEvent();
        Application.LoadLevel(2);
    }

    /// <summary>
    /// Does nothing once the game is over or in pre-end. In a local, non-network game it reports
    /// the surrender to the server as each mode requires: FuBen reports nothing and WorldBoss
    /// reports the encoded total hurt. It then exits through ExitGame. In a networked game it acts
    /// only after TIME_SURRENDER seconds. A robot game exits at once as a surrender loss; any other
    /// game clears the team flag and sends a surrender request carrying the local seat and party.
    /// </summary>
    public void SurrendAndExitGame()
    {
        if (Instance.IsGameOver()) { return; }
        if (NetEventManager.Instance.IsLocal)
        {
            is_local_player_win = false;
            if (gamePlayMode == GamePlayMode.eGPM_OfflineChallenge)
            {
                PNet.pNet.Instance.EndOfflineChallenge(false, true);
            }
            else if (gamePlayMode == GamePlayMode.eGPM_Snipe)
            {
                PNet.pNet.Instance.EndSnipe(false, true);
            }
            else if (gamePlayMode == GamePlayMode.eGPM_Normal)
            {
                HLog.Log("~~~~~~~~~~~~~~~~GamePlayMode.eGPM_Normal~~~~~~lose~~~~~~~~");
                TalkingDataController.OnTalkingDataFailed("PVE_" + Instance.LocalPlayer.CurrentLevelId, (new TotemString(36000062)).GetSystemString());
                pNet.Instance.SendPVEEndGameRequest(LocalPlayer.CurrentLevelId, PNet.PVE_RESULT_TYPE.PVE_RESULT_TYPE_LOSE, 0, 0, 0);
            }
            else if (gamePlayMode == GamePlayMode.eGPM_FuBen)
            {

            }
            else if (gamePlayMode == GamePlayMode.eGPM_WorldBoss)
            {
                int mID = PNet.pNet.Instance.GetLocalPlayer().GetStarStoneId();
                int bossPos = PNet.pNet.Instance.GetLocalPlayer().GetUserItemById(mID).itemPos;
                // Uses the XOR-held form of the total hurt from GetHurt.
                int hurt = GameController.Instance.GetHurt(eHurtType.eTotalHurt, true);
                PNet.pNet.Instance.SendWorldBossResultRequest(bossPos, hurt);
                HLog.LogError("~~~~~~~~~~~~~~~~GamePlayMode.eGPM_WorldBoss~~~~~~lose~~~~~~~~"+"star_stone_id "+mID+ "  pos "+ bossPos+  "  damage "+ hurt);
            }
            else if (gamePlayMode == GamePlayMode.eGPM_Qualifying)
            {
                HLog.Log("~~~~~~~~~~~~~~~~GamePlayMode.eGPM_Qualifying~~~~~~lose~~~~~~~~");
                is_need_show_settle_page = false;
                PNet.pNet.Instance.SendQualifyingChallengeResultRequest(QualifyingPlayer.isRobot, QualifyingPlayer.iRank, QualifyingPlayer.iUserID, PNet.PVE_RESULT_TYPE.PVE_RESULT_TYPE_ESCAPE);
            }

            ResManager.Instance.UnloadItemGroup();
            Instance.ExitGame();
        }
        else if (Instance.DurationTime > TIME_SURRENDER)
        {
            ResManager.Instance.UnloadItemGroup();
            if (Instance.isRobotGame)
            {
                Instance.is_local_player_win = false;
                Instance.is_need_show_settle_page = true;
                Instance.EndType = GameEndType.SURREND;
                Instance.ExitGame();
                // Runs after ExitGame has already passed results to the players, so it overwrites
                // the robot seat's m_isWin with true.
                Instance.Players[Instance.RobotSeat].m_isWin = true;
            }
            else
            {
                if(PNet.pNet.Instance.GetLocalPlayer().GetTeam().bHasTeam)
                {
                    TeamInfo tempTeam  = PNet.pNet.Instance.GetLocalPlayer().GetTeam();
                    tempTeam.bHasTeam = false;
                    PNet.pNet.Instance.GetLocalPlayer().SetTeam(tempTeam);
                }
                NetEventSurrendRequestMessage surrendRequstMessage = (NetEventSurrendRequestMessage)NetEvent.CreateNetEvent(40020);
                surrendRequstMessage.m_iSeat = Instance.LocalPlayer.Seat;
                surrendRequstMessage.m_iParty = Instance.LocalPlayer.Party;
                NetEventManager.Instance.SendNetEvent(surrendRequstMessage);
            }
        }
    }

    /// <summary>
    /// Ends with the caller's result through the lost-player path. Multiplayer leaves the match (in
    /// match mode) and the game without loading a scene here; single player loads scene index 1.
    /// </summary>
    public void PlayerForceExitGame(bool won)
    {
        if (FollowCameraListener.Instance != null)
        {
            FollowCameraListener.Instance.EndAllMusic();
        }
        PlayerForceGameEnd(won);
        if (!IsSinglePlayer)
        {
            if (CurGameMode == GameMode.eGM_MatchMode)
            {
                pNet.Instance.LeaveMatchGame();
            }
            pNet.Instance.LeaveGame();
        }
        else
        {
            Application.LoadLevel(1);
        }
    }

    /// <summary>
    /// Fills score records. With two seats, each side's level is one player's, taken from the local
    /// player and from slot (party+1)%2. With more seats, each party's level is the integer average
    /// of its two seats, party*2 and party*2+1: with 4 seats and levels 8 and 6 in party 1, (8+6)/2
    /// = 7. Each player is then scored from its own side's viewpoint.
    /// </summary>
    private void CalScore(bool wonOrLose)
    {
        int selfLevel = LocalPlayer.Level;
        int otherLevel = m_players[(1 + LocalPlayer.Party) % 2].Level;
        if (m_iMaxPlayer > 2)
        {
            selfLevel = 0;
            for (int i = LocalPlayer.Party * 2; i < (LocalPlayer.Party + 1) * 2; i++)
            {
                selfLevel = selfLevel + m_players[i].Level;
            }
            selfLevel = selfLevel / (m_iMaxPlayer / 2);
            int otherParty = (1 + LocalPlayer.Party) % 2;
            otherLevel = 0;
            for (int i = otherParty * 2; i < (otherParty + 1) * 2; i++)
            {
                otherLevel = otherLevel + m_players[i].Level;
            }
            otherLevel = otherLevel / (m_iMaxPlayer / 2);
        }
        for (int i = 0; i < m_iMaxPlayer; i++)
        {
            HiccupPlayer player = m_players[i];
            if (player.Party == LocalPlayer.Party)
            {
                CalScoreForPlayer(player, wonOrLose, selfLevel, otherLevel);
            }
            else
            {
                CalScoreForPlayer(player, !wonOrLose, otherLevel, selfLevel);
            }
        }

        // Single player reports only its own entry. Multiplayer copies each seat's first entry
        // into the local record at that seat's index and reports m_iMaxPlayer entries.
        if (IsSinglePlayer)
        {
            LocalPlayer.ScoreInfo.userCount = 1;
            LocalPlayer.ScoreInfo.detailLength = 0;
        }
        else
        {
            LocalPlayer.ScoreInfo.scoreInfo[LocalPlayer.Seat].userId = m_players[LocalPlayer.Seat].ScoreInfo.scoreInfo[0].userId;
            LocalPlayer.ScoreInfo.scoreInfo[LocalPlayer.Seat].wonOrLose = m_players[LocalPlayer.Seat].ScoreInfo.scoreInfo[0].wonOrLose;
            LocalPlayer.ScoreInfo.scoreInfo[LocalPlayer.Seat].KillEnemyCount = m_players[LocalPlayer.Seat].ScoreInfo.scoreInfo[0].KillEnemyCount;
            LocalPlayer.ScoreInfo.scoreInfo[LocalPlayer.Seat].LoseSoldierCount = m_players[LocalPlayer.Seat].ScoreInfo.scoreInfo[0].LoseSoldierCount;
            LocalPlayer.ScoreInfo.scoreInfo[LocalPlayer.Seat].DestroyBuilding = m_players[LocalPlayer.Seat].ScoreInfo.scoreInfo[0].DestroyBuilding;
            LocalPlayer.ScoreInfo.scoreInfo[LocalPlayer.Seat].ProducSoldier = m_players[LocalPlayer.Seat].ScoreInfo.scoreInfo[0].ProducSoldier;
            LocalPlayer.ScoreInfo.scoreInfo[LocalPlayer.Seat].rewardID = m_players[LocalPlayer.Seat].ScoreInfo.scoreInfo[0].rewardID;
            for (int i = 0; i < m_iMaxPlayer; i++)
            {
                if (i != LocalPlayer.Seat)
                {
                    LocalPlayer.ScoreInfo.scoreInfo[i].userId = m_players[i].ScoreInfo.scoreInfo[0].userId;
                    LocalPlayer.ScoreInfo.scoreInfo[i].wonOrLose = m_players[i].ScoreInfo.scoreInfo[0].wonOrLose;
                    LocalPlayer.ScoreInfo.scoreInfo[i].KillEnemyCount = m_players[i].ScoreInfo.scoreInfo[0].KillEnemyCount;
                    LocalPlayer.ScoreInfo.scoreInfo[i].LoseSoldierCount = m_players[i].ScoreInfo.scoreInfo[0].LoseSoldierCount;
                    LocalPlayer.ScoreInfo.scoreInfo[i].DestroyBuilding = m_players[i].ScoreInfo.scoreInfo[0].DestroyBuilding;
                    LocalPlayer.ScoreInfo.scoreInfo[i].ProducSoldier = m_players[i].ScoreInfo.scoreInfo[0].ProducSoldier;
                    LocalPlayer.ScoreInfo.scoreInfo[i].rewardID = m_players[i].ScoreInfo.scoreInfo[0].rewardID;
                }
            }
            LocalPlayer.ScoreInfo.userCount = (short)m_iMaxPlayer;
        }
    }

    /// <summary>
    /// Sets one player's first score entry, with userId 0 for AI players. Equal levels pick a row
    /// by level band (1-3, 4-6, 7-10, 11-13, anything else), unequal levels by the gap (1, 2, 3, 4,
    /// 5 or more), and the other index stays 0. Reward points are written only outside online
    /// multiplayer; the kill, loss, building and production counters are copied in every case.
    /// </summary>
    private void CalScoreForPlayer(HiccupPlayer player, bool wonOrLose, int selfLevel, int otherLevel)
    {
        int[] equaledBonus = { 100, 95, 90, 85, 80 };
        int[] equaledPunishment = { 50, 55, 60, 65, 70 };

        int[] deltaBonus = { 15, 30, 45, 60, 75 };
        int[] deltaPunishment = { 10, 20, 30, 40, 50 };
        HLog.Log("Game Contronller CalScoreForPlayer, "+player.Seat+" "+wonOrLose);
        if (player.IsAIPlayer)
        {
            player.ScoreInfo.scoreInfo[0].userId = 0;
        }
        else
        {
            player.ScoreInfo.scoreInfo[0].userId = player.PNetPlayer.GetPlayerId();
        }
        player.ScoreInfo.scoreInfo[0].wonOrLose = wonOrLose;
        player.ScoreInfo.userCount = 1;

        int nSelfWhich = 0;
        int nDeltaWhich = 0;
        if (selfLevel == otherLevel)
        {
            if (selfLevel >= 1 && selfLevel <= 3)
            {
                nSelfWhich = 0;
            }
            else if (selfLevel >= 4 && selfLevel <= 6)
            {
                nSelfWhich = 1;
            }
            else if (selfLevel > 6 && selfLevel <= 10)
            {
                nSelfWhich = 2;
            }
            else if (selfLevel > 10 && selfLevel <= 13)
            {
                nSelfWhich = 3;
            }
            else
            {
                nSelfWhich = 4;
            }
        }
        else
        {
            int deltaLevel = Mathf.Abs(selfLevel - otherLevel);
            if (deltaLevel < 2.0f)
            {
                nDeltaWhich = 0;
            }
            else if (deltaLevel < 3.0f)
            {
                nDeltaWhich = 1;
            }
            else if (deltaLevel < 4.0f)
            {
                nDeltaWhich = 2;
            }
            else if (deltaLevel < 5.0f)
            {
                nDeltaWhich = 3;
            }
            else
            {
                nDeltaWhich = 4;
            }
        }

        int delta = selfLevel - otherLevel;
        if (!IsOnlineMultiPlayer)
        {
            // Win: equal levels give equaledBonus, a higher-level winner gets deltaBonus less than
            // 100, and a lower-level winner gets it added. Loss: equal levels give
            // -equaledPunishment, a higher-level loser loses deltaPunishment more, and a
            // lower-level loser loses it less. Level 5 against 8 gives 100 + 45 = 145 for a win
            // and -50 + 30 = -20 for a loss; 9 against 9 gives -60 for a loss.
            if (wonOrLose)
            {
                if (delta == 0)
                {
                    player.ScoreInfo.scoreInfo[0].rewardScore = equaledBonus[nSelfWhich];
                }
                else if (delta > 0)
                {
                    player.ScoreInfo.scoreInfo[0].rewardScore = equaledBonus[nSelfWhich] - deltaBonus[nDeltaWhich];
                }
                else
                {
                    player.ScoreInfo.scoreInfo[0].rewardScore = equaledBonus[nSelfWhich] + deltaBonus[nDeltaWhich];
                }
            }
            else
            {
                if (delta == 0)
                {
                    player.ScoreInfo.scoreInfo[0].rewardScore = -equaledPunishment[nSelfWhich];
                }
                else if (delta > 0)
                {
                    player.ScoreInfo.scoreInfo[0].rewardScore = -equaledPunishment[nSelfWhich] - deltaPunishment[nDeltaWhich];
                }
                else
                {
                    player.ScoreInfo.scoreInfo[0].rewardScore = -equaledPunishment[nSelfWhich] + deltaPunishment[nDeltaWhich];
                }
            }
        }
        // The counters come from the slot at the player's seat, read through getPlayerBySeat.
        player.ScoreInfo.scoreInfo[0].KillEnemyCount = Instance.getPlayerBySeat(player.Seat).m_iKillEnemyCount;
        player.ScoreInfo.scoreInfo[0].LoseSoldierCount = Instance.getPlayerBySeat(player.Seat).m_iLoseSoldierCount;
        player.ScoreInfo.scoreInfo[0].DestroyBuilding = Instance.getPlayerBySeat(player.Seat).m_iDestroyBuilding;
        player.ScoreInfo.scoreInfo[0].ProducSoldier = Instance.getPlayerBySeat(player.Seat).m_iProducSoldier;

        HLog.Log("Seat:" + player.Seat + "  m_iKillEnemyCount:" + Instance.getPlayerBySeat(player.Seat).m_iKillEnemyCount
                               + "  m_iLoseSoldierCount:" + Instance.getPlayerBySeat(player.Seat).m_iLoseSoldierCount
                               + "  m_iProducSoldier:" + Instance.getPlayerBySeat(player.Seat).m_iProducSoldier);

    }

    void Start()
    {
        
    }

    /// <summary>
    /// Handles road-sign picking under the mouse. A raycast on the "eyeview" layer highlights the
    /// hovered sign with emissive 1 and resets the previously hovered one to 0; when nothing is
    /// hit, the old highlight is cleared. On release of mouse button 0, the hovered sign reacts
    /// only if it belongs to the local party.
    /// </summary>
    public void RoadSignAction()
    {
        if (Camera.mainCamera == null)
        {
            return;
        }
        Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
        int RoadSignLayerMask = 1 << LayerMask.NameToLayer("eyeview");
        RaycastHit hitInfo = new RaycastHit();
        RoadSignController rsc = null;

        if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, RoadSignLayerMask) == true)
        {
            if (m_currentSelectRoadSignObj != hitInfo.collider.gameObject)
            {
                if (m_currentSelectRoadSignObj != null)
                {
                    rsc = m_currentSelectRoadSignObj.GetComponent<RoadSignController>();
                    if (rsc != null)
                    {
                        rsc.SetEmissive(0.0f);
                    }
                }
                
                m_currentSelectRoadSignObj = hitInfo.collider.gameObject;
                rsc = m_currentSelectRoadSignObj.GetComponent<RoadSignController>();
                if (rsc != null)
                {
                    rsc.SetEmissive(1.0f);
                }
                
            }
        }
        else
        {
            if (m_currentSelectRoadSignObj != null)
            {
                rsc = m_currentSelectRoadSignObj.GetComponent<RoadSignController>();
                if (rsc != null)
                {
                    rsc.SetEmissive(0.0f);
                }
				
                m_currentSelectRoadSignObj = null;
            }
        }
        if (m_currentSelectRoadSignObj != null && GInput.Instance.GetMouseButtonUp(0))
        {
            rsc = m_currentSelectRoadSignObj.GetComponent<RoadSignController>();
            if (rsc != null && rsc.m_iParty == LocalPlayer.Party)
            {
                rsc.Self_OnMouseUp();
            }
            else
            {
                HLog.Log("some thing unwill happen.");
            }
        }
    }

    /// <summary>
    /// Debug-only key handler that does nothing unless HLog.DebugVersion is set. Keys are read only
    /// during live play with no pre-end, no game-over and no input suppression, so every action
    /// below is skipped otherwise. L is read into two flags, so in single-player Normal games
    /// Ctrl+L both toggles canCD and logs statistics.
    /// </summary>
    public void KeyboardAct()
    {
        if (!HLog.DebugVersion)
        {
            return;
        }

        bool clickA = false;
        bool clickB = false;
        bool clickV = false;
        bool clickZ = false;

        bool clickY = false;
        bool clickO = false;
        bool clickStatistic = false;

        bool clickF = false;
        bool clickT = false;

        bool clickShift = false;
        bool clickCtrl = false;

        bool clickU = false;

        bool clickK = false;
        bool clickL = false;
        bool clickJ = false;
        bool clickI = false;

        if (!m_gamePreEnd
            && uiHud.Instance.m_bGameOver == false
            && this.GameState == GameState.eGS_Playing
            && uiAttachment.Instance.bSkipKeyBoardInputInGame == false)
        {

            clickStatistic = GInput.Instance.GetKeyUp(KeyCode.L);
            clickY = GInput.Instance.GetKeyUp(KeyCode.Y);
            clickO = GInput.Instance.GetKeyUp(KeyCode.O);
            clickF = GInput.Instance.GetKeyUp(KeyCode.F);
            clickT = GInput.Instance.GetKeyUp(KeyCode.T);
            clickCtrl = GInput.Instance.GetKey(KeyCode.LeftControl) || GInput.Instance.GetKey(KeyCode.RightControl);
            clickShift = GInput.Instance.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

            clickB = GInput.Instance.GetKeyUp(KeyCode.B);
            clickV = GInput.Instance.GetKeyUp(KeyCode.V);
            clickK = GInput.Instance.GetKeyUp(KeyCode.K);
            clickL = GInput.Instance.GetKeyUp(KeyCode.L);

            clickI = GInput.Instance.GetKeyUp(KeyCode.I);
            clickJ = GInput.Instance.GetKeyUp(KeyCode.J);
            clickU = GInput.Instance.GetKeyUp(KeyCode.U);
            clickA = GInput.Instance.GetKeyUp(KeyCode.A);
            clickZ = GInput.Instance.GetKeyUp(KeyCode.Z);
        }

        if (!IsSinglePlayer)
        {
            // Multiplayer only. F sends a sync event stamped with the current network time. U
            // flips canSentDieMessage, which GameEnd checks before sending its end message.
            if (clickF)
            {
                NetEventAsyncMessage syncMessage = (NetEventAsyncMessage)NetEvent.CreateNetEvent(40015);
                syncMessage.m_iTime = NetEventManager.Instance.curTime;
                NetEventManager.Instance.SendNetEvent(syncMessage);
                HLog.LogWarning("Key F：已经发送强制同步信息！CurrentNetTime:" + NetEventManager.Instance.curTime);
            }

            if (clickU)
            {
                HLog.LogWarning("Key U: canSentDieMessage:"+!canSentDieMessage);
                canSentDieMessage = !canSentDieMessage;
            }
        }
        if (clickI)
        {
            
            HeadquarterController hq = GetHeaderquarter(this.LocalPlayer.Party, this.LocalPlayer.Seat);
                hq.Coins += 1000;
                hq.RealCoin += 1000;
            HeadquarterController hqEnemy = GetHeaderquarter((LocalPlayer.Party + 1) % 2, (LocalPlayer.Seat + 1) % 2);
            hqEnemy.OnAttack(0f, 200000, null, null, 0, 0, false);

        }
        if (clickB)
        {
            HeadquarterController hq = GetHeaderquarter(this.LocalPlayer.Party, this.LocalPlayer.Seat);
            hq.OnAttack(0f, 200000, null, null, 0, 0, false);
        }
        if (clickK && IsSinglePlayer)
        {
            canFight = !canFight;
        }
        // A and Z kill every soldier of a headquarter, through OnHurt with the soldier's full HP
        // followed by OnKillDie credited to the local seat and party. A uses the indices one step
        // from the local seat and party; Z uses the local ones.
        if (clickA && HLog.DebugVersion)
        {
            int heroseat = (LocalPlayer.Seat + 1) % 2; int heroparty = (LocalPlayer.Party + 1) % 2;
            HeadquarterController hq = GetHeaderquarter(heroseat, heroparty);
            if (hq != null)
            {
                foreach (SoldierController sol in hq.Soldiers)
                {
                    sol.OnHurt(sol.HP, null, false, false);
                    sol.OnKillDie(LocalPlayer.Party, LocalPlayer.Seat, false, 0);
                }
            }
        }
        if (clickZ && HLog.DebugVersion)
        {
            HeadquarterController hq = GetHeaderquarter(LocalPlayer.Seat, LocalPlayer.Party);
            if (hq != null)
            {
                foreach (SoldierController sol in hq.Soldiers)
                {
                    sol.OnHurt(sol.HP, null, false, false);
                    sol.OnKillDie(LocalPlayer.Party, LocalPlayer.Seat, false, 0);
                }
            }
        }
        if (clickL && IsSinglePlayer && gamePlayMode == GamePlayMode.eGPM_Normal)
        {
            canCD = !canCD;
        }
        if (clickJ && IsSinglePlayer)
        {
            canAICreate = !canAICreate;
        }
        if (clickV && !IsTutorial)
        {
            HLog.Log("clickVdown@@@@@@@@@@@@@@@");
            BloodSwitch();
        }
        // Single-player or tutorial only. Shift+T switches time scale to 0.5 when it is 1 and back
        // to 1 otherwise. Shift+O sets MapOpentimer to the float maximum, so TFixedUpdate keeps
        // WarFogOpen false. Shift+Y flips LockUpdate on every soldier and LockCreateSoldier on
        // every headquarter of both parties.
        if (IsSinglePlayer || IsTutorial)
        {
            if (clickT && clickShift)
            {
                if (Time.timeScale == 1)
                {
                    Time.timeScale = 0.5f;
                }
                else
                {
                    Time.timeScale = 1;
                }

            }
            if (clickO && clickShift)
            {
                HLog.Log("WarFog Ctrl: " + GameConf.GlobalInstance.WarFogOpen);
                MapOpentimer = float.MaxValue;
            }
            
            if (clickShift && clickY)
            {
                HLog.Log("Shift + Y.");
                List<HeadquarterController> lefthqs = Instance.GetHeaderquarters(LeftParty);
                List<HeadquarterController> righthqs = Instance.GetHeaderquarters(RightParty);
                foreach (HeadquarterController lefthq in lefthqs)
                {
                    if (lefthq == null)
                        continue;
                    foreach (SoldierController lefthqsol in lefthq.Soldiers)
                    {
                        if (lefthqsol == null)
                            continue;
                        lefthqsol.LockUpdate = !lefthqsol.LockUpdate;
                    }
                    lefthq.LockCreateSoldier = !lefthq.LockCreateSoldier;
                }
                foreach (HeadquarterController righthq in righthqs)
                {
                    if (righthq == null)
                        continue;
                    foreach (SoldierController righthqsol in righthq.Soldiers)
                    {
                        if (righthqsol == null)
                            continue;
                        righthqsol.LockUpdate = !righthqsol.LockUpdate;
                    }
                    righthq.LockCreateSoldier = !righthq.LockCreateSoldier;
                }

            }
        }
        
        if (clickCtrl && clickStatistic)
        {
            LogSoldierStatistic();
        }
    }
    private Vector3 m_mousePosition = new Vector3(0, 0, 0);

    /// <summary>
    /// Idle watchdog for online multiplayer; input counts only while the application has focus.
    /// After AFKALARM_TIME seconds of BehaviourMgr.fixedTime without input, the warning is shown
    /// once, and fresh input hides it and re-arms it. After AFKLEAVE_TIME seconds the warning is
    /// hidden and a leave request goes out, at most once per game, since only Init clears
    /// m_FailAct.
    /// </summary>
    public void AFK()
    {
        if (IsOnlineMultiPlayer)
        {
            if (m_focus == true)
            {


                if (Input.anyKeyDown || Input.mousePosition != m_mousePosition)
                {
                    m_LastActTime = BehaviourMgr.fixedTime;
                    m_mousePosition = Input.mousePosition;

                    if (m_FailAlarm == true)
                    {
                        m_FailAlarm = false;
                        uiAttachment.Instance.HideNoInputsWarning();
                    }
                }

            }
            float currTime = BehaviourMgr.fixedTime;

            if (currTime - m_LastActTime >= AFKALARM_TIME && m_FailAlarm == false)
            {

                //ShowNoInputsWarning
                uiAttachment.Instance.ShowNoInputsWarning();
                m_FailAlarm = true;
            }

            if (currTime - m_LastActTime >= AFKLEAVE_TIME && m_FailAct == false)
            {

                //send leave
                m_FailAct = true;
                HLog.Log("HideNoInputsWarning!");
                uiAttachment.Instance.HideNoInputsWarning();
                pNet.Instance.NoInputLeave();
                HLog.Log("本机返回 -- 等待服务器返回");
            }
        }
    }

    //Update is called once per frame
    static int AFKALARM_TIME = 120;
    /// <summary>
    /// Idle thresholds in seconds for AFK: the warning at 120 and the leave request at 180.
    /// </summary>
    static int AFKLEAVE_TIME = 180;
    /// <summary>
    /// Escape is handled before the pause and state checks, so the exit dialog is called in any
    /// state. The rest runs only when unpaused and playing: debug keys, then the soldier-count end
    /// checks. Snipe, OfflineChallenge, Qualifying and WorldBoss games end once slots 0 and 1 have
    /// both spawned and one side is empty. JuQing games run the same check once slot 0 has spawned
    /// and hasCreatedBoss is set. Each start sets m_bOfflineEndFlag, so OfflineEndGameAction starts
    /// once.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            HLog.LogError("~~~~~~~~~~~~~~~~~~GetKeyUp~~~~~~~~~~~~~~~~~~");
            uiAttachment.Instance.CurrentActivity.Call("ExitDialog");
        }

        if (Paused) //  dont update the game
        {
            return;
        }
        if(m_state != GameState.eGS_Playing)
        {
            return;
        }

        KeyboardAct();

        if (gamePlayMode == GamePlayMode.eGPM_Snipe 
            || gamePlayMode == GamePlayMode.eGPM_OfflineChallenge 
            || gamePlayMode == GamePlayMode.eGPM_Qualifying
            || gamePlayMode == GamePlayMode.eGPM_WorldBoss)
        {
            if (!m_bOfflineEndFlag)
            {
                if ((m_players[0].HasCreateOfflineSoldiers && m_players[1].HasCreateOfflineSoldiers))
                {
                    int iendcheck = OfflineEndGameCheck();
                    if (iendcheck >= 0)
                    {
                        m_bOfflineEndFlag = true;
                        StartCoroutine(OfflineEndGameAction(3.0f, iendcheck));
                    }
                }

            }
        }
        if (Instance.m_JuQingMode == JuQingMode.yes_JuQing)//剧情战斗结束
        {
            if (!m_bOfflineEndFlag && m_players[0].HasCreateOfflineSoldiers && m_players[0].HasCreateOfflineSoldiers && hasCreatedBoss)
            {
                int iendcheck = OfflineEndGameCheck();
                if (iendcheck >= 0)
                {
                    m_bOfflineEndFlag = true;
                    StartCoroutine(OfflineEndGameAction(3.0f, iendcheck));
                }
                
            }
        }

        // FuBen fights in waves. When one side is empty and that side's CurBoCi is below 2, it is
        // marked as not spawned and its next wave is created; at 2 or above, the game ends. For a
        // side emptied at CurBoCi 0, wave 1 is created, and the outer test skips checks until that
        // side reports its soldiers created again.
        if (gamePlayMode == GamePlayMode.eGPM_FuBen && !m_bOfflineEndFlag)
        {
            if (m_players[0].HasCreateOfflineSoldiers && m_players[1].HasCreateOfflineSoldiers)
            {
                int iendcheck = OfflineEndGameCheck();
                if (iendcheck >= 0)
                {
                    HLog.LogError("[dev] m_players[iendcheck].CurBoCi = "+m_players[iendcheck].CurBoCi);
                    if (m_players[iendcheck].CurBoCi >= 2)
                    {
                        m_bOfflineEndFlag = true;
                        StartCoroutine(OfflineEndGameAction(3.0f, iendcheck));
                    }
                    else//末尾战败玩家的下一波敌军来袭
                    {
                        m_players[iendcheck].HasCreateOfflineSoldiers = false;
                        m_players[iendcheck].CreateFubenSoldier(m_players[iendcheck].CurBoCi + 1);
                    }
                }

            }
        }
    }



    /// <summary>
    /// Result of a soldier-count end: iendcheck 1 (enemy headquarter empty) means the local player
    /// won and sets m_bOfflineWin, while 0 means a loss. EndGameLock receives team 0 on a win and 1
    /// on a loss, which treats the local player as party 0. Time scale is reset to 1, so the
    /// WaitForSeconds delay runs at normal speed before game over is flagged.
    /// </summary>
    public IEnumerator OfflineEndGameAction(float fDelay, int iendcheck)
    {
        LocalPlayer.m_isWin = false;
        if (iendcheck == 1) { m_bOfflineWin = true; LocalPlayer.m_isWin = true; }
        EndGameLock(LocalPlayer.m_isWin ? 0 : 1);
        Time.timeScale = 1;
        HLog.Log("uiHud.Instance.bGameOver = true;    uiHud.Instance.bGameOver = true;");
        yield return new WaitForSeconds(fDelay);
        uiHud.Instance.bGameOver = true;
    }


    /// <summary>
    /// Unity message; the focus flag decides whether AFK counts input at all.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus == true)
        {
            m_focus = true;
        }
        else
        {
            m_focus = false;
        }
    }

    public string m_dataInfo = string.Empty;
    public bool m_focus = true;
    public short m_try_login_times = 1;
    private GameMode m_GameMode = GameMode.eGM_SinglePlayer;
    private GamePlayMode m_GamePlayMode = GamePlayMode.eGPM_Normal;
    public JuQingMode m_JuQingMode = JuQingMode.no_JuQing;

    public InstanceType m_InstanceType = InstanceType.ELITE;

    /// <summary>
    /// This nested enum is separate from PNet.PVE_RESULT_TYPE, which is the one passed in the PVE
    /// requests here.
    /// </summary>
    public enum PVE_RESULT_TYPE
    {
        PVE_RESULT_TYPE_LOSE = 0,
        PVE_RESULT_TYPE_VICTORY = 1,
    }

    public enum GAME_RESULT
    {
        GAME_RESULT_LOST = 0,
        GAME_RESULT_WIN = 1,
        GAME_RESULT_EVENEVED = 2,
    }

    private MatchGameInfo m_MatchGameInfo = new MatchGameInfo();

    public GameMode CurGameMode {
        get { return m_GameMode; }
        set { m_GameMode = value; }
    }

    [field: HideInInspector]
    public PNet.PVP_MATCH_TYPE PvpMatchType { get; set; }

    public MatchGameInfo MatchInfo {
        get { return m_MatchGameInfo; }
    }

    /// <summary>
    /// Seconds, accumulated from TFixedUpdate's delta, before chat messages may be fetched again.
    /// </summary>
    public const float CHAT_REFRESH_TIME = 600.0f;

    /// <summary>
    /// Under eLimitTimeAlive it counts down: WinValue 180 with 45.3 s elapsed shows 134.7, clamped
    /// at 0. Otherwise it is the elapsed time.
    /// </summary>
    public float ShowGameTime
    {
        get
        {
            if (m_WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
            {
                return Mathf.Max(0, m_WinValue - m_gameDuration);
            }
            return m_gameDuration;
        }
    }
    public bool bNewChat {
        get; set;
    }

    private float m_msgTime = 0.0f;
    private bool m_canGetMsg = true;
    /// <summary>
    /// Setting it false restarts the chat timer; TFixedUpdate sets it true again after 600 s and
    /// asks the chat box for messages.
    /// </summary>
    public bool CanGetChatMsg {
        get {
            return m_canGetMsg;
        }

        set {
            m_canGetMsg = value;
            if (!value)
            {
                m_msgTime = 0;
            }
        }
    }

    /// <summary>
    /// Headquarters caches that GetHeaderquarter indexes 0..1 (slot 2 stays empty there), filled by
    /// a scene name lookup on first use. Unity's null test treats a destroyed object as null, so
    /// after a scene change the next lookup finds the new scene's headquarters.
    /// </summary>
    HeadquarterController[] m_evilHQ = new HeadquarterController[3];
    HeadquarterController[] m_justiceHQ = new HeadquarterController[3];
    

    /// <summary>
    /// Fixed-step driver. The chat timer runs in every state; the rest runs only while playing. It
    /// updates the duration, tests the time-limit rule with whole seconds, and updates every player
    /// and the collision manager. It then counts down the map-open timer, runs auto skills, raises
    /// the isKuangbao flags, watches AFK, drains paused time and finishes the pre-end countdown.
    /// </summary>
    public override void TFixedUpdate(float delta)
    {
        if (!m_canGetMsg)
        {
            if (m_msgTime < CHAT_REFRESH_TIME)
            {
                m_msgTime += delta;
            }
            if (m_msgTime >= CHAT_REFRESH_TIME)
            {
                m_canGetMsg = true;
                //try to send message
                uiChatBoxMgr.Instance.SendGetChatMsgs();
            }
        }

        if(m_state != GameState.eGS_Playing) 
        {
            return;
        }
        float dt = delta;
        
        if(NetEventManager.Instance.IsLocal)
        {            
            m_gameDuration = BehaviourMgr.fixedTime - m_fStartTime;
        }
        else
        {
            m_gameDuration = NetEventManager.Instance.curTime/1000.0f - m_fStartTime;
        }
        // Called every step but ignored by OnGameEndConditionCheck unless the level's rule is
        // eLimitTimeAlive; flooring makes 179.9 s count as 179.
        OnGameEndConditionCheck(NewAILevelTemplate.eWinCondition.eLimitTimeAlive, 
            Mathf.FloorToInt(m_gameDuration), GetLocalPlayer().Party, GetLocalPlayer().Seat);

        TotemTools.ProfilerBeginSample("GameController player.Update;");
        foreach (HiccupPlayer player in m_players)
        {
            if (player != null)
            {
                player.Update(dt);
            }
        }
        TotemTools.ProfilerEndSample();
        HCollisionManager.Instance.FixedUpdate(dt);
        TotemTools.ProfilerBeginSample("GameController Timers");
        // While MapOpentimer is above epsilon it counts down and WarFogOpen is held false.
        if (MapOpentimer > float.Epsilon)
        {
            MapOpentimer -= dt;
            if (GameConf.GlobalInstance.WarFogOpen != false)
            {
                GameConf.GlobalInstance.WarFogOpen = false;
            }
        } else
        {
            if (GameConf.GlobalInstance.WarFogOpen == false)
            {
                GameConf.GlobalInstance.WarFogOpen = false;
            }
        }

        AutoSkillController.Instance.Update(delta);

        {
            // Both flags compare NetEventManager.curTime with the deadline, in local games too.
            if (!isKuangbaoTishi && NetEventManager.Instance.curTime > AddATTStartTime - 120 * 1000)
            {
                HLog.Log("isKuangbaoTishi at NetEventManager.Instance.curTime:" + NetEventManager.Instance.curTime + "  DurationTime:" + DurationTime);
                isKuangbaoTishi = true;
            }

            if (!isKuangbao && NetEventManager.Instance.curTime  > AddATTStartTime)
            {
                HLog.Log("isKuangbao at NetEventManager.Instance.curTime:" + NetEventManager.Instance.curTime + "  DurationTime:" + DurationTime);
                isKuangbao = true;
            }
        }
        
        AFK();

        // Replays pause time: with SkipPausedTime false, each step subtracts its length in ms (20
        // for a 0.02 s step) and restores time scale 1 once the remainder reaches 0.
        if (!Paused && !SkipPausedTime)
        {
            if (m_iPausedTime > 0)
            {
                m_iPausedTime -= Mathf.RoundToInt(dt*1000);
                if (m_iPausedTime <= 0)
                {
                    Time.timeScale = 1;
                }
            }
        }
        TotemTools.ProfilerEndSample();
        TotemTools.ProfilerBeginSample("GameController PreEndProcess");
        // Non-tutorial games wait for the camera to stop moving, then count m_gameShowTimer down
        // and raise game over; tutorial games raise it as soon as m_HQcur is set.
        if (m_gamePreEnd)
        {
            if (!Instance.IsTutorial)
            {
                CameraController gameCamera = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                
                if (!gameCamera.IsNeedMove)
                {
                    if (m_HQcur != null && havedShow == false)
                    {
                        havedShow = true;
                    }
                    if(m_gameShowTimer > TMath.Epsilon)
                    {
                        m_gameShowTimer -= dt;
                    }
                    else
                    {
                        uiHud.Instance.bGameOver = true;
                        m_gamePreEnd = false;
                        m_HQcur = null;
                    }
                }
                
            }
            else
            {
                if ((m_HQcur != null) )
                {
                    m_HQcur = null;
                    uiHud.Instance.bGameOver = true;
                    m_gamePreEnd = false;
                }
            }
            
        }
        TotemTools.ProfilerEndSample();

        
    }

    /// <summary>
    /// True during pre-end and after uiHud's game-over flag is up.
    /// </summary>
    public bool IsGameOver()
    {
        if (m_gamePreEnd == false && uiHud.Instance.m_bGameOver == false)
            return false;

        return true;
    }

    #region xuetiao
    /// <summary>
    /// Applies one party's flag to its soldiers' blood bars (XuetiaoCTL0 for party 0, XuetiaoCTL1
    /// for any other value); headquarters' bars are left alone.
    /// </summary>
    public void BloodControlPartySoldiers(int iParty)
    {
        List<HeadquarterController> hqs;
        hqs = GetHeaderquarters(iParty);
        bool isShow = true;
        if (iParty == 0)
        { isShow = XuetiaoCTL0; }
        else
        { isShow = XuetiaoCTL1; }
        foreach (HeadquarterController hq in hqs)
        {
            if (hq == null)
            { continue; }
            foreach (SoldierController sol in hq.Soldiers)
            {
                if (sol != null)
                {
                    if (isShow)
                    {
                        sol.startShowBloodBar();
                    }
                    else
                    {
                        sol.StopShowBloodBar();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows or hides the bars of every headquarter and its soldiers from the single uiHud flag,
    /// without reading the per-party flags.
    /// </summary>
    public void BloodCtrl()
    {
        HLog.Log("BloodCtrl()--uiHud.Instance.m_isShowBlood:" + uiHud.Instance.m_isShowBlood);
        List<HeadquarterController> hqs;
        {
            hqs = GetAllHeaderquarters();
            foreach (HeadquarterController hq in hqs)
            {
                if (hq == null)
                { continue; }
                foreach (SoldierController sol in hq.Soldiers)
                {
                    if (sol != null)
                    {
                        if (uiHud.Instance.m_isShowBlood)
                        {
                            sol.startShowBloodBar();
                        }
                        else
                        {
                            sol.StopShowBloodBar();
                        }
                    }
                }
                if (uiHud.Instance.m_isShowBlood)
                {
                    hq.startShowBloodBar();
                }
                else
                {
                    hq.StopShowBloodBar();
                }
            }
        }
    }

    public void BloodSwitch()
    {
        uiHud.Instance.m_isShowBlood = !uiHud.Instance.m_isShowBlood;
        BloodCtrl();
    }
    #endregion

    /// <summary>
    /// Rebuilds the road-sign list from objects tagged "RoadSign", keeping those owned by the local
    /// party whose path node is a switch node for that party.
    /// </summary>
    public void ColletRoadSigns()
    {
        m_RoadSigns = new List<RoadSignController>();
        GameObject[] roadSigns = GameObject.FindGameObjectsWithTag("RoadSign");
        foreach (GameObject roadSignObj in roadSigns)
        {
            RoadSignController rsc = roadSignObj.GetComponent<RoadSignController>();
            if(rsc!= null && rsc.m_iParty == LocalPlayer.Party && rsc.m_PathNode.IsSwitchNode(LocalPlayer.Party))
            {
                m_RoadSigns.Add(rsc);
            }
        }
        HLog.Log("m_RoadSigns.length:" + m_RoadSigns.Count);
    }

    private List<RoadSignController> m_RoadSigns;

    private GameObject m_currentSelectRoadSignObj;

    /// <summary>
    /// Left seats run from 0 to max/2-1 and right seats from max/2 to max-1, so 4 seats give (0,0),
    /// (0,1), (1,2), (1,3). Missing scene objects appear as null entries.
    /// </summary>
    public List<HeadquarterController> GetAllHeaderquarters()
    {
        List<HeadquarterController> hqs = new List<HeadquarterController>();
        int party = LeftParty;
        for (int i = 0; i < (MaxPlayers / 2); ++i)
        {
            hqs.Add(GetHeaderquarter(party, i));
        }
        party = RightParty;
        for (int i = (MaxPlayers / 2); i < (MaxPlayers); ++i)
        {
            hqs.Add(GetHeaderquarter(party, i));
        }
        return hqs;
    }

    /// <summary>
    /// Same seat split for one party; any party other than 0 or 1 gives an empty list.
    /// </summary>
    public List<HeadquarterController> GetHeaderquarters(int iParty)
    {
        List<HeadquarterController> hqs = new List<HeadquarterController>();
        if (iParty == LeftParty)
        {
            for (int iSeat = 0; iSeat < (MaxPlayers / 2) ; iSeat ++)
            {
                hqs.Add(GetHeaderquarter(iParty, iSeat));
            }
        }
        else if (iParty == RightParty)
        {
            for (int iSeat = (MaxPlayers / 2); iSeat < MaxPlayers; iSeat++)
            {
                hqs.Add(GetHeaderquarter(iParty, iSeat));
            }
        }
        return hqs;
    }

    //get upper left ,upper right, lower left ,lower right accordingly
    public HeadquarterController GetHeaderquarter(int iParty, int iSeat)
    {

        // Left party: the seat is clamped to 0..1 and indexes the evil cache. Right party: the
        // index is the seat minus half the seat count, clamped to 0..1, so with 4 seats seat 3
        // maps to 1 and with 2 seats seat 1 maps to 0. A cache slot is filled by GameObject.Find
        // on first use and stays null while the object is missing.
        if (iParty == LeftParty)
        {
            if (iSeat >= 1)
                iSeat = 1;
            if (iSeat < 0)
                iSeat = 0;
            if (m_evilHQ[iSeat] == null)
            {
                GameObject gameObj = GameObject.Find(HQEvilNames[iSeat]);
                if (gameObj != null)
                {
                    m_evilHQ[iSeat] = gameObj.GetComponent<HeadquarterController>();
                }
            }
            return m_evilHQ[iSeat];
        }
        else if (iParty == RightParty)
        {
            int index = iSeat - MaxPlayers / 2;
            if (index >= 1)
                index = 1;
            if (index < 0)
                index = 0;
            if (m_justiceHQ[index] == null)
            {
                GameObject gameObj = GameObject.Find(HQJusticNames[index]);
                if (gameObj != null)
                {
                    m_justiceHQ[index] = gameObj.GetComponent<HeadquarterController>();
                }
            }
            return m_justiceHQ[index];
        }
        HLog.LogError("GameController GetHeadquarter, not find match for party " + iParty + ", seat " + iSeat);
        return null;
    }

    /// <summary>
    /// Follows the path from this headquarter's born node to its end node and returns the enemy
    /// headquarters born on that end node; the list is empty when the headquarter has no born node.
    /// </summary>
    public List<HeadquarterController> GetPathEndHeadquarter(int iParty, int iSeat)
    {
        List<HeadquarterController> hqList = new List<HeadquarterController>();
        HeadquarterController hq = GetHeaderquarter(iParty, iSeat);
        if (hq.BornPathNode != null)
        {
            PathNodeController pathNode = GirdManager.Mgr.GetPathEndNode(iSeat, iParty, hq.BornPathNode.m_pathNodeData.m_iNodeID);
            int enemy = (int)((iParty==LeftParty)?(RightParty):(LeftParty));
            List<HeadquarterController> Enemy_HQs = GetHeaderquarters(enemy);
            foreach (HeadquarterController otherhq in Enemy_HQs)
            {
                if (otherhq.BornPathNode.m_pathNodeData.m_iNodeID == pathNode.m_pathNodeData.m_iNodeID)
                {
                    hqList.Add(otherhq);
                }
            }
            
            
        }
        return hqList;
    }
    #region start Local Game

    /// <summary>
    /// Single-step coroutine: editor games unlock the camera and start, tutorials only start, and
    /// other games unlock the camera and clear the loading flag without calling StartGame.
    /// </summary>
    public System.Collections.IEnumerator StartLocalGame()
    {
        if (Instance.isEditorGame)
        {
            //camera setting
            CameraController gameCamera = Camera.mainCamera.gameObject.GetComponent<CameraController>();
            gameCamera.Locked = false;
            StartGame();
        }
        else if (Instance.IsTutorial)
        {
            StartGame();
        }
        else
        {
            //camera setting
            CameraController gameCamera = Camera.mainCamera.gameObject.GetComponent<CameraController>();
            gameCamera.Locked = false;
            uiAttachment.Instance.m_bLoading = false;
        }

        yield break;
    }

    #endregion start Local Game

    //MXD
    #region MXDGAME

    public System.Collections.IEnumerator StartMxdLocalGame()
    {
        // Yielding a plain value waits one frame in Unity. After that frame, the player side's
        // soldier HP and max HP are recorded and the start animation begins.
        yield return 1; 

        MxdPlayingDataMgr.Instance.InitSoldierInfos();
        HeadquarterController playerhq = GetHeaderquarter(0, 0);
        foreach (SoldierController sol in playerhq.Soldiers)
        {
            MxdPlayingDataMgr.Instance.SetSoldierBlood(sol.SoldierInfo,sol.MaxHP,sol.HP);
        }
        HeadquarterController enemyhq = GetHeaderquarter(1, 1);
        
        uiAttachment.Instance.myStartCoroutine(uiHud.Instance.flushGameStartAnim());
        
    }

    /// <summary>
    /// Waits 3 seconds through myDelaySeconds, then raises game over.
    /// </summary>
    public System.Collections.IEnumerator MXDEndGameChat(bool bChat)
    {
        yield return new myDelaySeconds(3.0f);
        HLog.Log("uiHud.Instance.bGameOver = true;    uiHud.Instance.bGameOver = true;");
        uiHud.Instance.bGameOver = true;
    }

    /// <summary>
    /// Checks the enemy headquarter first: 1 when its soldier list is empty, 0 when only the
    /// player's is, and -1 while both have soldiers. If both are empty it reports 1, whereas
    /// OfflineEndGameCheck reports 0 for that case because it checks the player side first.
    /// </summary>
    public int MXDEndGameCheck()
    {
        HeadquarterController enemyhq = GetHeaderquarter(1, 1);
        if (enemyhq.Soldiers.Count <= 0)
        {
            return 1;
        }

        HeadquarterController playerhq = GetHeaderquarter(0, 0);
        if (playerhq.Soldiers.Count <= 0)
        {
            return 0;
        }

        return -1;
    }
    
    public int OfflineEndGameCheck()
    {
        HeadquarterController playerhq = GetHeaderquarter(0, 0);
        if (playerhq.Soldiers.Count <= 0)
        {
            return 0;
        }

        HeadquarterController enemyhq = GetHeaderquarter(1, 1);
        if (enemyhq.Soldiers.Count <= 0)
        {
            return 1;
        }

        return -1;
    }

//iWinTeam 0:left 1:right
    public void EndGameLock(int iWinTeam)
    {
        //hide blood
        uiHud.Instance.m_isShowBlood = false;
        BloodCtrl();

        // Locks every live soldier. Live soldiers of the winning team play Idle_2 and then queue
        // Idle_Weak, staggered by 0.2 s per soldier within each headquarter: delays 1.0, 1.2, 1.4
        // and so on, restarting at 1.0 for the next headquarter. Losing soldiers are only locked.
        float enemyFlag = 0.2f;
        int iBlooodCount = 0;
        foreach (HeadquarterController hq in m_evilHQ)
        {
            if (hq == null)
            {
                continue;
            }
            iBlooodCount = 0;
            foreach (SoldierController sol in hq.Soldiers)
            {
                if (sol == null)
                {
                    continue;
                }
                if (sol != null && sol.IsRealDie == false)
                {
                    sol.LockUpdate = true;
                    if (iWinTeam == LeftParty)
                    {
                        sol.myAnimationController.DelayPlay("Idle_2", 1.0f + enemyFlag * iBlooodCount);
                        sol.myAnimationController.DelayPlayQueued("Idle_Weak", 1.0f + enemyFlag * iBlooodCount);
                        ++iBlooodCount;
                    }
                }
            }
        }

        foreach (HeadquarterController hq in m_justiceHQ)
        {

            if (hq == null)
            {
                continue;
            }
            iBlooodCount = 0;
            foreach (SoldierController sol in hq.Soldiers)
            {
                if (sol == null)
                {
                    continue;
                }
                if (sol != null && sol.IsRealDie == false)
                {
                    sol.LockUpdate = true;
                    if (iWinTeam == RightParty)
                    {
                        sol.myAnimationController.DelayPlay("Idle_2", 1.0f + enemyFlag * iBlooodCount);
                        sol.myAnimationController.DelayPlayQueued("Idle_Weak", 1.0f + enemyFlag * iBlooodCount);
                        ++iBlooodCount;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts the delayed game-over coroutine on uiAttachment, so StopAllCoroutines on this
    /// component does not cancel it.
    /// </summary>
    public void MXDEndGameAction(bool bChat)
    {
        HLog.Log("MXDEndGameAction:bChat?" + bChat);
        uiAttachment.Instance.myStartCoroutine(MXDEndGameChat(bChat));
    }
    
#endregion start MXD Game Logic
    
    #region statistics
    public void Clear_SoldierStatisticsMap()
    {
        m_SoldierStatisticsMap.Clear();
    }

    /// <summary>
    /// Dumps each soldier's hurt record, then the plain, non-XOR totals of each hurt kind.
    /// </summary>
    public void LogSoldierStatistic()
    {
        HLog.Log("*****************SoldierStatistic Begin******************");
        foreach (KeyValuePair<int, SoldierAttackStatistic> pair in m_SoldierAttackStatistic)
        {
            HLog.LogError( pair.Value.Output());
        }
        HLog.Log("basehurt = " + GetHurt(eHurtType.eBaseHurt, false) + "  huixinHurt = " + GetHurt(eHurtType.eHuiXinHurt, false) +
                "   spehurt = " + GetHurt(eHurtType.eSpecialSolHurt, false) + "  total = " + GetHurt(eHurtType.eTotalHurt, false));
        HLog.Log("---***********---SoldierStatistic   End---************---");
    }
    #endregion statistics


    #region PvP

    #region SendSurrend

    public void LaunchSurrend()
    {
    }
    
    #endregion SendSurrend

    #region Surrend

    /// <summary>
    /// Records the losing party and does nothing more.
    /// </summary>
    public void SurrendAction(int iParty)
    {
        FailedParty = iParty;
    }
    
    #endregion Surrend

    #region SurrendWait

    public void RecieveSurrendVote()
    {
    }
    #endregion SurrendWait

    #region ReplySurrend

    public void SentSurrendVote(bool isSurrend)
    {
    }

    #endregion ReplySurrend

    #endregion PvP

    public void Offline()
    {
    }

    /// <summary>
    /// Freezes the match for a forced or lost-player end. It records the failed party, hides all
    /// bars and locks every soldier. Each headquarter is end-locked without a winner flag, and its
    /// self-add and soldier creation are stopped. Unlike SetHqsWin, it leaves the players' m_isWin
    /// untouched.
    /// </summary>
    public void GameStopAction(int failparty)
    {

        FailedParty = failparty;
        uiHud.Instance.m_isShowBlood = false;
        BloodCtrl();

        foreach (HeadquarterController hq in m_evilHQ)
        {
            if (hq == null)
            {
                continue;
            }
            foreach (SoldierController sol in hq.Soldiers)
            {
                if (sol == null)
                {
                    continue;
                }
                if (sol != null)
                {
                    sol.LockUpdate = true;
                }
            }
            hq.OnGameEndLock(false);
            hq.StopSelfAdd();
            hq.LockCreateSoldier = true;
        }

        foreach (HeadquarterController hq in m_justiceHQ)
        {
            if (hq == null)
            {
                continue;
            }
            foreach (SoldierController sol in hq.Soldiers)
            {
                if (sol == null)
                {
                    continue;
                }
                if (sol != null)
                {
                    sol.LockUpdate = true;
                }
            }
            hq.OnGameEndLock(false);
            hq.StopSelfAdd();
            hq.LockCreateSoldier = true;
        }
    }

    /// <summary>
    /// Entry point for win checks; it returns early unless the game is playing with no game-over
    /// and no pre-end. eDestroyCrystal is evaluated under any level rule, other conditions only
    /// when they match m_WinCondition. When a winner is found, it sets pre-end, hides bars, sets
    /// the countdown and marks both sides' headquarters as won or lost. Outside tutorials it also
    /// aims the camera and locks all soldiers.
    /// </summary>
    public void OnGameEndConditionCheck(NewAILevelTemplate.eWinCondition condition, int iValue, int iParty, int iSeat)
    {
        if (m_state != GameState.eGS_Playing)
        {
            return;
        }

        if (uiHud.Instance.m_bGameOver == true)
        {
            return;
        }

        if (m_gamePreEnd == true)
        {
            return;
        }
        if (m_WinCondition != condition && condition != NewAILevelTemplate.eWinCondition.eDestroyCrystal)
        {
            return;
        }
        // bPreEnd starts true and each case clears it when its test fails; iWinTeam starts at the
        // left party.
        bool bPreEnd = true;
        int iWinTeam = 0;
        switch (condition)
        {
            case NewAILevelTemplate.eWinCondition.eDestroyCrystal:
                {
                    bPreEnd = false;
                    // The left side is tested first, so when both sides are gone the right party
                    // is the winner; null cache slots count as dead.
                    bool hqsDieAll = IsHqsDieAll(m_evilHQ);
                    if (hqsDieAll)
                    {
                        iWinTeam = RightParty;
                        bPreEnd = true;
                    }
                    else
                    {
                        hqsDieAll = IsHqsDieAll(m_justiceHQ);
                        if (hqsDieAll)
                        {
                            iWinTeam = LeftParty;
                            bPreEnd = true;
                        }
                    }
                }
                break;
            case NewAILevelTemplate.eWinCondition.eBeatBoss:
                {
                    // iValue must equal m_WinValue exactly for the local party to win.
                    if (iValue == m_WinValue)
                    {
                        iWinTeam = GetLocalPlayer().Party;
                        HLog.Log("--------BeatBoss iWinTeam = " + iWinTeam + " myParty = " + GetLocalPlayer().Party);
                    }
                    else
                    {
                        bPreEnd = false;
                    }
                }
                break;

            case NewAILevelTemplate.eWinCondition.eLimitTimeAlive:
                {
                    // Wins once the floored elapsed seconds reach m_WinValue: with 180, a value of
                    // 179 leaves 1 and keeps playing, while 180 leaves 0 and wins.
                    if (((float)m_WinValue - (float)iValue) < TMath.Epsilon)
                    {

                        {
                            iWinTeam = GetLocalPlayer().Party;
                        }
                    }
                    else
                    {
                        bPreEnd = false;
                    }
                }
                break;
            case NewAILevelTemplate.eWinCondition.eKillSoldierMount:
                {
                    // Only counts reported for the local party are considered, and they must reach
                    // m_WinValue.
                    if (iParty == GetLocalPlayer().Party)
                    {
                        if (Mathf.RoundToInt(iValue) >= m_WinValue)
                        {
                            iWinTeam = GetLocalPlayer().Party;
                        }
                        else
                        {
                            bPreEnd = false;
                        }
                    }
                    else
                    {
                        bPreEnd = false;
                    }
                }
                break;
            // A condition with no case of its own keeps bPreEnd true and iWinTeam 0.
            default:
                break;
        }
        if (bPreEnd)
        {
            HLog.Log("m_gamePreEnd = true;");
            m_gamePreEnd = true;
            uiHud.Instance.m_isShowBlood = false;
            BloodCtrl();
            if (!IsSinglePlayer)
            {
                m_gameShowTimer = 3.0f;
            }
            else
            {
                m_gameShowTimer = 2.0f;
            }
            // Left headquarters win when iWinTeam is the left party, and right ones when it is the
            // right party.
            SetHqsWin(m_justiceHQ, false, (iWinTeam == RightParty));
            SetHqsWin(m_evilHQ, true, (iWinTeam == LeftParty));

            if (!IsTutorial)
            {
                CameraController gameCamera = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                // The camera moves only if a soldier of the right party's seat-1 headquarter has
                // NPCID equal to iValue. It is given that soldier's x and 60% of its y and z
                // offsets from the camera.
                HeadquarterController hq = GetHeaderquarter(RightParty, 1);
                foreach (SoldierController sol in hq.Soldiers)
                {
                    if (sol != null && sol.NPCID == iValue)
                    {
                        gameCamera.ForceMoveSetPosition(sol.transform.position.x, 0.6f * (sol.transform.position.y - gameCamera.transform.position.y), 0.6f * (sol.transform.position.z - gameCamera.transform.position.z));
                        break;
                    }
                }
                LockAllSoldier(m_justiceHQ);
                LockAllSoldier(m_evilHQ);
            }
        }
    }

    /// <summary>
    /// True when no entry is a live headquarter, so a null array or one holding only nulls also
    /// returns true.
    /// </summary>
    private bool IsHqsDieAll(HeadquarterController[] hqs)
    {
        if (hqs != null)
        {
            foreach (HeadquarterController hq in hqs)
            {
                if (hq != null && hq.IsRealDie == false)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Sets LockUpdate on every soldier of every headquarter in the array.
    /// </summary>
    private void LockAllSoldier(HeadquarterController[] hqs)
    {
        if (hqs != null)
        {
            foreach (HeadquarterController hq in hqs)
            {
                if (hq == null)
                {
                    continue;
                }
                foreach (SoldierController sol in hq.Soldiers)
                {
                    if (sol == null)
                    {
                        continue;
                    }
                    if (sol != null)
                    {
                        sol.LockUpdate = true;
                    }
                }
            }
        }
    }


    /// <summary>
    /// For each headquarter, writes the result to the player at its seat and end-locks it with that
    /// result, stopping self-add and soldier creation.
    /// </summary>
    private void SetHqsWin(HeadquarterController[] hqs, bool isGood, bool IsWin)
    {
        if (hqs != null)
        {
            foreach (HeadquarterController hq in hqs)
            {
                if (hq == null)
                {
                    continue;
                }
                GameController.Instance.getPlayerBySeat(hq.m_iSeat).m_isWin = IsWin;
                hq.OnGameEndLock(IsWin);
                hq.StopSelfAdd();
                hq.LockCreateSoldier = true;
            }
        }
    }

    /// <summary>
    /// Ten minutes in milliseconds, 600000; AddATTStartTime starts from it.
    /// </summary>
    private static int ADDATT_TIME = 10 * 60 * 1000;

    #region kscore statistics
    /// <summary>
    /// Reset to 0 by StartGame, together with HasPveEndReward.
    /// </summary>
    public short PVEScore { get; set; }
    public int OldPVECount { get; set; }
    public bool HasPveEndReward { get; set; }
    public float LastHP
    {
        get { return m_lastHp; }
    }
    public bool HadSelfOpenedSign { get; set; }
    #endregion

    public int CanSignCount
    {
        get
        {
            return m_signTagCount;
        }
        set
        {
            m_signTagCount = value;
        }
    }

    public int NewSoldierCount {get;set;}
    
    public int NewCanUnlockSoldierCount {get;set;}
    
    public int NewBranchQuestCount { get; set; }

    public bool IsRaidedNewLevel
    {
        get { return m_RaidedNewLevel; }
        set {m_RaidedNewLevel = value; }
    }

    public bool IsLoadFromMainUI { get; set; }

    public bool IsPreEnd
    {
        get { return m_gamePreEnd; }
    }

    /// <summary>
    /// Set true by Init and flipped by the U debug key.
    /// </summary>
    public bool canSentDieMessage { get; set; }

    /// <summary>
    /// Seconds left with WarFogOpen held false; Init sets it to 0 and Shift+O sets it to
    /// float.MaxValue.
    /// </summary>
    public float MapOpentimer { get; set; }

    /// <summary>
    /// canFight, canCD and canAICreate are set true by Init and flipped by debug keys.
    /// </summary>
    public bool canFight { get; set; }

    public bool canCD { get; set; }

    public bool canAICreate { get; set; }

    public bool IsSwitchMap { get; set; }

    public bool isEditorGame { get; set; }

    public StoryTemplate CurrentStory { get; set; }

    public NewAILevelTemplate.eWinCondition WinCondition
    {
        get { return m_WinCondition; }
    }

    /// <summary>
    /// Adds the bundles a level needs, as keys with null values: required names go into
    /// havetoResList and optional ones into selectableResList. Each required name is added only
    /// when it is not already present and, for level and scene bundles, not already cached. The
    /// Contains checks also keep Hashtable.Add from throwing on a duplicate key. The level
    /// configuration is taken for Snipe, Normal, OfflineChallenge, FuBen, WorldBoss and Qualifying,
    /// and levels with more than two seats also need "mlyl_guide".
    /// </summary>
    private void CollectLevelResNeedToDownload(ref System.Collections.Hashtable havetoResList, ref System.Collections.Hashtable selectableResList)
    {
        HLog.Log("+++++++++++++++++++++++++++Prepare Loading res 4-1-1");
        ConfLogicLevel mLogicLevelConf = null;
        if (Instance.gamePlayMode == GamePlayMode.eGPM_Snipe 
            || Instance.gamePlayMode == GamePlayMode.eGPM_Normal 
            || Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge 
            || Instance.gamePlayMode == GamePlayMode.eGPM_FuBen
            || gamePlayMode == GamePlayMode.eGPM_WorldBoss)
        {
            mLogicLevelConf = GameConf.Instance.GetLevelConfByID(m_iCurrentSelectedLevel);
        }
        else if (Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
        {
            mLogicLevelConf = GameConf.Instance.GetLevelConfByID(m_iCurrentSelectedLevel);
        }


        HLog.Log("+++++++++++++++++++++++++++Prepare Loading res 4-1-2");
        ConfLogicLevelRes mLogicLevelResConf = GameConf.Instance.GetLevelResConfByName(mLogicLevelConf.m_LevelLogicResName);
        HLog.Log("+++++++++++++++++++++++++++Prepare Loading res 4-1-3 " + mLogicLevelConf.m_LevelLogicResName);
        if (mLogicLevelConf != null)
        {
            HLog.Log("LogiclevelID:" + mLogicLevelConf.m_iLeveID + " LogicResName:" + mLogicLevelConf.m_LevelLogicResName);
            HLog.Log(" artLevel:" + mLogicLevelResConf.m_iArtLevel);
            ConfArtLevel mConfArtLevel = GameConf.Conf3Instance.GetArtLevelConfByID(mLogicLevelResConf.m_iArtLevel);
            
            if (mLogicLevelConf.m_LevelLogicResPak.Length > 0 && 
                !havetoResList.Contains(mLogicLevelConf.m_LevelLogicResPak) && !ResManager.Instance.HaveCachedObjectInAssetByItemName(mLogicLevelConf.m_LevelLogicResPak, mLogicLevelConf.m_LevelLogicResName))
            {
                havetoResList.Add(mLogicLevelConf.m_LevelLogicResPak, null);
            }
            if (mLogicLevelConf.m_iMaxPlayer > 2 && !havetoResList.Contains("mlyl_guide"))
            {
                    havetoResList.Add("mlyl_guide", null);
            }

            foreach (int mapObjectID in mLogicLevelResConf.m_MapObjectList)
            {
                MapObjectTemplate mMapObjectTemplate = GameConf.Conf3Instance.GetMapObjectTemplateByID(mapObjectID);
                if (mMapObjectTemplate != null && mMapObjectTemplate.m_res.Length > 0 && !havetoResList.Contains(mMapObjectTemplate.m_res))
                {
                    havetoResList.Add(mMapObjectTemplate.m_res, null);
                }
            }
            // Scene data, pure scene assets and scene settings come from the art level named by
            // the level's resource configuration; each is skipped when its name is empty.
            if (mConfArtLevel.m_SceneDataResName.Length > 0 &&
                !havetoResList.Contains(mConfArtLevel.m_SceneDataResName) && !ResManager.Instance.HaveCachedSceneObject(mConfArtLevel.m_iArtLeveID, mConfArtLevel.m_SceneDataResName, "TerrainData"))
            {
                havetoResList.Add(mConfArtLevel.m_SceneDataResName, null);
            }
            if (mConfArtLevel.m_ScencePureAssetsName.Length > 0 &&
                !havetoResList.Contains(mConfArtLevel.m_ScencePureAssetsName) && !ResManager.Instance.HaveCachedSceneObject(mConfArtLevel.m_iArtLeveID, mConfArtLevel.m_ScencePureAssetsName, mConfArtLevel.m_ScencePureName))
            {
                havetoResList.Add(mConfArtLevel.m_ScencePureAssetsName, null);
            }
            if (mConfArtLevel.m_SceneSettingName.Length > 0 &&
                !havetoResList.Contains(mConfArtLevel.m_SceneSettingName) && !ResManager.Instance.HaveCachedSceneObjectInMainAsset(mConfArtLevel.m_iArtLeveID, mConfArtLevel.m_SceneSettingName))
            {
                havetoResList.Add(mConfArtLevel.m_SceneSettingName, null);
            }
        }
        // These two bundles are required in every level unless already cached, and both sound
        // packages are listed as optional in every call.
        if (!havetoResList.Contains("boss_sign_00") && !ResManager.Instance.HaveCachedObjectInMainAsset("boss_sign_00"))
        {
            havetoResList.Add("boss_sign_00", null);
        }
        if (!havetoResList.Contains("shadow_plane") && !ResManager.Instance.HaveCachedObjectInMainAsset("shadow_plane"))
        {
            havetoResList.Add("shadow_plane", null);
        }
        if (!selectableResList.Contains("soundpackage"))
        {
            selectableResList.Add("soundpackage",null);
        }
        if (!selectableResList.Contains("soundpackage_1"))
        {
            selectableResList.Add("soundpackage_1", null);
        }
    }

    /// <summary>
    /// Three required UI sounds: the PVE set for single player and the PVP set otherwise.
    /// </summary>
    public List<string> CollectInGameUISoundHaveTo()
    {
        List<string> UISoundHaveTo = new List<string>();

        if (IsSinglePlayer)
        {
            UISoundHaveTo.Add(uiAttachment.Instance.GetUISoundRes(eUISoundType.eUIST_Event_PVELose));
            UISoundHaveTo.Add(uiAttachment.Instance.GetUISoundRes(eUISoundType.eUIST_Event_PVEWin));
            UISoundHaveTo.Add(uiAttachment.Instance.GetUISoundRes(eUISoundType.eUIST_Event_PVEReward));
        }
        else
        {
            UISoundHaveTo.Add(uiAttachment.Instance.GetUISoundRes(eUISoundType.eUIST_Event_PVPLose));
            UISoundHaveTo.Add(uiAttachment.Instance.GetUISoundRes(eUISoundType.eUIST_Event_PVPWin));
            UISoundHaveTo.Add(uiAttachment.Instance.GetUISoundRes(eUISoundType.eUIST_Event_PVPReward));
        }

        return UISoundHaveTo;
    }

    /// <summary>
    /// Rebuilds both tables from scratch and clears fxDict. It then collects the level's bundles,
    /// the bundles of each of the first m_iMaxPlayer players, and the effect packages for a fixed
    /// set of ids. Offline-style modes add one more id, and JuQing adds the skill's show effects.
    /// The players must already be prepared, since every one of those slots is read.
    /// </summary>
    public void CollectAllResInLevel(ref System.Collections.Hashtable havetoResList, ref System.Collections.Hashtable selectableResList,Dictionary<string, List<string>> fxDict)
    {
        fxDict.Clear();
        havetoResList = new System.Collections.Hashtable();
        selectableResList = new System.Collections.Hashtable();
        CollectLevelResNeedToDownload(ref havetoResList, ref selectableResList);
        for (int i = 0; i < m_iMaxPlayer; i++)
        {
            HiccupPlayer onePlayer = m_players[i];
            onePlayer.CollectResNeedToDownload(ref havetoResList, ref selectableResList, fxDict);
        }

        //收集剧情特而必需要加载的
        List<string> fxpackagemingcheng = GameConf.Conf2Instance.GetFXPackageMingcheng(10016, fxDict);
        foreach (string resname in fxpackagemingcheng)
        {
            if (!havetoResList.Contains(resname))
            {
                havetoResList.Add(resname, null);
            }
        }
        fxpackagemingcheng.Clear();
        fxpackagemingcheng = GameConf.Conf2Instance.GetFXPackageMingcheng(9999, fxDict);
        foreach (string resname in fxpackagemingcheng)
        {
            if (!havetoResList.Contains(resname))
            {
                havetoResList.Add(resname, null);
            }
        }

        fxpackagemingcheng.Clear();
        fxpackagemingcheng = GameConf.Conf2Instance.GetFXPackageMingcheng(50011, fxDict);
        foreach (string resname in fxpackagemingcheng)
        {
            if (!havetoResList.Contains(resname))
            {
                havetoResList.Add(resname, null);
            }
        }

        if (gamePlayMode == GamePlayMode.eGPM_Snipe 
            || gamePlayMode == GamePlayMode.eGPM_OfflineChallenge 
            || Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying
            || gamePlayMode == GamePlayMode.eGPM_FuBen
            || gamePlayMode == GamePlayMode.eGPM_WorldBoss)
        {
            fxpackagemingcheng.Clear();
            fxpackagemingcheng = GameConf.Conf2Instance.GetFXPackageMingcheng(1010, fxDict);
            foreach (string resname in fxpackagemingcheng)
            {
                if (!havetoResList.Contains(resname))
                {
                    havetoResList.Add(resname, null);
                }
            }
        }
        if (Instance.m_JuQingMode == JuQingMode.yes_JuQing)
        {
            PlayerJinengTemplate JinengTem = GameConf.Instance.GetPlayerJinengByID(10000301);
            if (JinengTem != null)
            {
                if (JinengTem.jinengShowID > 0)
                {
                    List<string> fxpacknamelist = GameConf.Conf2Instance.GetFXPackageMingcheng(JinengTem.jinengShowID, fxDict);
                    foreach (string resname in fxpacknamelist)
                    {
                        if (!havetoResList.Contains(resname))
                        {
                            havetoResList.Add(resname, null);
                        }
                    }
                }
                if(JinengTem.Showjibiaoxian>0){
                    List<string> fxpacknamelist = GameConf.Conf2Instance.GetFXPackageMingcheng(JinengTem.Showjibiaoxian, fxDict);
                    foreach (string resname in fxpacknamelist)
                    {
                        if (!havetoResList.Contains(resname))
                        {
                            havetoResList.Add(resname, null);
                        }
                    }
                }
            }


        }
       
    }

    /// <summary>
    /// Returns the daily and the one-time templates available at the player's level, minus
    /// completed ids, whose event type and first parameter match the requested pair; daily ones
    /// come first. An unknown pair gives an empty array.
    /// </summary>
    public TodoListTemplate[] GetTodolistEvents(TodoListEventType.EventType evtType1, TodoListEventType.EventParam1 evtType2)
    {
        List<TodoListTemplate> results = new List<TodoListTemplate>();
        TodoListEventType temp = GameConf.Conf3Instance.GetTodolistEventType((int)evtType1, (int)evtType2);
        if (temp != null)
        {
            PNet.IPNetPlayer pNetPlayer = PNet.pNet.Instance.GetLocalPlayer();
            TodoListTemplate[] AllDataTemp = GameConf.Conf3Instance.GetDateTodoListTemplateByLevel(pNetPlayer.GetPlayerLevel(), PNet.pNet.Instance.GetCompletedEventIds());
            TodoListTemplate[] AllOnceTemp = GameConf.Conf3Instance.GetLifeoneTodoListTemplateByLevel(pNetPlayer.GetPlayerLevel(), PNet.pNet.Instance.GetCompletedEventIds());
            foreach (TodoListTemplate dataTemp in AllDataTemp)
            {
                if (dataTemp.m_EventType == temp.m_EventType && dataTemp.m_EventParam1 == temp.m_EventParam1)
                {
                    results.Add(dataTemp);
                }
            }
            foreach (TodoListTemplate onceTemp in AllOnceTemp)
            {
                if (onceTemp.m_EventType == temp.m_EventType && onceTemp.m_EventParam1 == temp.m_EventParam1  )
                {
                    results.Add(onceTemp);
                }
            }
        }
        return results.ToArray();
    }

    /// <summary>
    /// Nothing is queued while the tutorial practice is running; otherwise the (id, value) pair is
    /// queued only for a known template whose level range contains the player's level.
    /// </summary>
    public void CommitTodolistEventDelay(int id, int value)
    {
        //当新手体验完毕，才开始执行以下操作
        if (uiNewTutorialPracticeMgr.Instance.IsDoingTutorial())
        { }
        else
        {
            HLog.Log("Hello Event Id " + id.ToString() + " Value " + value.ToString());
            TodoListTemplate temp = GameConf.Conf3Instance.GetTodoListTemplateByID(id);
            int playerLevel = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel();
            if (temp != null && temp.m_MinLevel <= playerLevel && playerLevel <= temp.m_MaxLevel)
            {
                m_delayTodoListEvents.Add(new KeyValuePair<int, int>(id, value));
            }
        }
    }
    private bool m_bIsFirstLogined = true;
    public List<int> TodoListCompletedIds = new List<int>();
    public List<int> TodoListOriginIds = new List<int>();
    private List<KeyValuePair<int, int>> m_delayTodoListEvents = new List<KeyValuePair<int, int>>();

    private bool m_have_logined = false;

    private bool m_bTestTimeCounter;
    private List<int> m_TestTimeServerTimes = new List<int>();

    private float m_TestTimeCounterTimer = 0.0f;

    /// <summary>
    /// Two-sample server clock check. The first call sends a server-time request and starts a
    /// real-time stopwatch; after 30 s a second request goes out and the stopwatch restarts. 15 s
    /// later, if exactly two server times were recorded, their integer difference in seconds is
    /// compared with 30, and a deviation of 10 or more calls LogHackReport(3). For 100000 and
    /// 131500 ms the difference is 31 s, off by 1, so nothing is reported; 145000 would be off by
    /// 15. The samples are then cleared and the next call starts over.
    /// </summary>
    private void TestTimeCounter()
    {
        if (m_bTestTimeCounter == false)
        {
            m_bTestTimeCounter = true;
            m_testTimeStarttime = UnityEngine.Time.realtimeSinceStartup;
            HLog.Log("TestTimeCounter send request");
            NetEventManager.Instance.SendRealNetEvent(new NetEventSecTimeOfServer());
            m_tryTestTimeCount = 1;
        }

        if (m_bTestTimeCounter == true)
        {
            if (UnityEngine.Time.realtimeSinceStartup - m_testTimeStarttime > 30.0f)
            {
                HLog.Log("TestTimeCounter send request");
                NetEventManager.Instance.SendRealNetEvent(new NetEventSecTimeOfServer());
                m_tryTestTimeCount = 2;
                m_testTimeStarttime = UnityEngine.Time.realtimeSinceStartup;
            }
            if ((m_tryTestTimeCount == 2) && (UnityEngine.Time.realtimeSinceStartup - m_testTimeStarttime > 15.0f))
            {
                if (m_TestTimeServerTimes.Count == 2)
                {
                    int deltaTime = Mathf.Abs((m_TestTimeServerTimes[1] - m_TestTimeServerTimes[0]) / 1000 - 30);
                    if (deltaTime >= 10)
                    {
                        HLog.Log("Hello TestTimeCounter 21001");
                        pNet.Instance.LogHackReport(3);
                    }
                }
                m_TestTimeServerTimes.Clear();
                m_bTestTimeCounter = false;
            }
        }

    }

    private float m_testTimeStarttime = 0.0f;
    private int m_tryTestTimeCount;


    /// <summary>
    /// Thin pass-throughs to pNet's three clocks.
    /// </summary>
    public int GetCurrentLocalTime()
    {
        return pNet.Instance.GetCurrentLocalTime();
    }

    public int GetCurrentGatewayServerTime()
    {
        return pNet.Instance.GetCurrentGatewayTime();
    }

    public int GetCurrentGameServerTime()
    {
        return pNet.Instance.GetCurrentGameServerTime();
    }

    /// <summary>
    /// Ids of 9000 and above get the "P" prefix and lower ids "H", so 9000 gives P9000 and 8999
    /// gives H8999.
    /// </summary>
    public string GetPlayerHeadIconName(int icon_id)
    {
        string strIcon = null;
        if (icon_id >= 9000)
        {
            strIcon = "P" + icon_id;
        }
        else
        {
            strIcon = "H" + icon_id;
        }
        return strIcon;
    }

    #region pvecameramove

    /// <summary>
    /// Boss-creation handler: when the argument is an NPC template, the camera moves to the x of
    /// the matching NPC among the soldiers of the right party's seat-1 headquarter. It returns true
    /// for any argument.
    /// </summary>
    public bool OnPVECreateBoss(object param)
    {
        NPCAttributeTemplate npcAttri = param as NPCAttributeTemplate;
        if (npcAttri != null)
        {
            CameraController gameCamera = Camera.mainCamera.GetComponent<CameraController>();

            HeadquarterController hq = GetHeaderquarter(RightParty, 1);
            foreach (SoldierController sol in hq.Soldiers)
            {
                if (sol != null && sol.NPCID == npcAttri.ID)
                {
                    gameCamera.ForceMoveSetPosition(sol.transform.position.x);
                    break;
                }
            }
        }
        return true;
    }

    #endregion pvecameramove

    /// <summary>
    /// A win marks the local player as winner and posts the eJingyingWin action; a loss or escape
    /// clears the flag, and other results leave it as it was. The global game server is
    /// disconnected in every case.
    /// </summary>
    public void OnPvpGameEnd(PVP_RESULT_TYPE result)
    {
        if (result == PVP_RESULT_TYPE.PVP_RESULT_TYPE_WIN)
        {
            Instance.LocalPlayer.IsWinner = true;
            GameActionMgr.Instance.PostTotemAction(eCompleteType.eJingyingWin, 1);
        }
        else if (result == PVP_RESULT_TYPE.PVP_RESULT_TYPE_LOSE || result == PVP_RESULT_TYPE.PVP_RESULT_TYPE_ESCAPE)
        {
            Instance.LocalPlayer.IsWinner = false;
        }

        DisConnectToGlobalGameServer();

    }

    #region xieyi
    public void ConnectToGlobalGameServer()
    {
        pNet.Instance.StartConnectToGlobalGameServer(0f);
    }

    public void DisConnectToGlobalGameServer()
    {
        HLog.LogWarning("GameController disconnect to global server ");
        pNet.Instance.DisconnectGlobalGameServer();
        HasConnectGameServer = false;
    }

    /// <summary>
    /// Marks the game as interrupted and stamps the real time; a match-mode multiplayer game also
    /// drops the global server connection and resets network events.
    /// </summary>
    public void OnGamePause()
    {
        m_is_interrupt = true;
        if (CurGameMode == GameMode.eGM_MatchMode && !IsSinglePlayer)
        {
            DisConnectToGlobalGameServer();
            NetEventManager.Instance.ResetNetEvent();
        }

        m_time_pause = Time.realtimeSinceStartup;

    }

    public bool IsInterrupt()
    {
        return m_is_interrupt;
    }
    
    /// <summary>
    /// Resumable only within 120 real seconds of OnGamePause, and success also clears the interrupt
    /// flag. Paused at 100 s, a call at 215 s succeeds, while one at 221 s fails and leaves the
    /// flag set.
    /// </summary>
    public bool CanResumeGame()
    {
        bool result = false;
        float time_now = Time.realtimeSinceStartup;
        if (time_now - m_time_pause > 120)
        {
            result = false;
        }
        else
        {
            m_is_interrupt = false;
            result = true;
        }

        return result;
        
    }

    #endregion
    
    /// <summary>
    /// Expands an int into 32 entries of 1 or 0, from the lowest bit up: 5 gives 1, 0, 1 followed
    /// by 29 zeros.
    /// </summary>
    private List<int> FindByteValue_1_InInt(int  variable)
    {
        List<int> intList = new List<int>();
        intList.Clear();
        for (int i = 0; i < 32; i++)
        {
            intList.Add(((variable & (1 << i)) > 0) ? 1 : 0);
        }
        return intList;
    }

    /// <summary>
    /// With isGetNew the cache is rebuilt from the player's sign tag; either way the caller gets a
    /// copy, so changing it does not touch the cache.
    /// </summary>
    public List<int> GetSignList(bool isGetNew)
    {
        List<int> result = new List<int>();

        if (isGetNew)
        {
            m_listSignGot.Clear();
            m_listSignGot.AddRange(FindByteValue_1_InInt(pNet.Instance.GetLocalPlayer().GetSignTag()));
            result.AddRange(m_listSignGot);
        }
        else
        {
            result.AddRange(m_listSignGot);
        }
        return result;
    }
    private List<int> m_listSignGot = new List<int>(); 


    #region mibao
    public UserInstanceInfo CurUserInstanceInfo
    {
        get { return m_crrUserInstanceInfo; }
        set { m_crrUserInstanceInfo = value; }
    }

    public UserInstanceInfo nextUserInstanceInfo
    {
        get { return m_nextUserInstanceInfo; }
        set {m_nextUserInstanceInfo = value;}
    }

    /// <summary>
    /// Advances an instance to its next layer. A known id takes the stored entry, adds one to its
    /// layer, and wraps to 1 when the layer passes the number of detail entries with that id: with
    /// 3 layers, a stored layer 3 becomes 1. An unknown id starts a new entry at layer 1.
    /// </summary>
    public UserInstanceInfo GetNextUserInstanceInfo(UserInstanceInfo info)
    {
        Dictionary<int, UserInstanceInfo> dir = PNet.pNet.Instance.GetLocalPlayer().GetUserInstanceInfoDir();
        List<InstanceDetialInfo> infoList = PNet.pNet.Instance.GetLocalPlayer().GetInstanceDetialInfoList();
        UserInstanceInfo userInfo = new UserInstanceInfo();
        if (dir.ContainsKey(info.id))
        {
            userInfo = dir[info.id];
            userInfo.layer++;
            int count = 0;
            for (int i = 0; i < infoList.Count; i++)
            {
                if(infoList[i].id == info.id)
                {
                    count++;
                }
            }
            if(userInfo.layer > count)
            {
                userInfo.layer = 1;
            }
        }
        else
        {
            userInfo.id = info.id;
            userInfo.layer = 1;
        }
        return userInfo;
    }

    public int GetInstanceLayerCount(int id)
    {
        List<InstanceDetialInfo> infoList = PNet.pNet.Instance.GetLocalPlayer().GetInstanceDetialInfoList();
        int count = 0;
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].id == id)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the entry matching both id and layer; when none matches it returns the last entry
    /// scanned, or a new empty one when the list is empty.
    /// </summary>
    public InstanceDetialInfo GetCurInstanceDetialInfo(int id , int layer)
    {
        InstanceDetialInfo info = new InstanceDetialInfo();
        List<InstanceDetialInfo> infoList = PNet.pNet.Instance.GetLocalPlayer().GetInstanceDetialInfoList();
        for (int i = 0; i < infoList.Count; i++)
        {
            info = infoList[i];
            if(info.id ==id && info.layer == layer)
            {
                return info;
            }
        }
        return info;
    }

    private UserInstanceInfo m_crrUserInstanceInfo;
    private UserInstanceInfo m_nextUserInstanceInfo;
    /// <summary>
    /// Moves the current instance to its next layer, then refreshes the soldiers' instance
    /// configuration and sends the start request with the id narrowed to short.
    /// </summary>
    public void SendInstanceStartRequest()
    {
        m_crrUserInstanceInfo = GetNextUserInstanceInfo(m_crrUserInstanceInfo);
        HLog.LogError(" id : " + Instance.CurUserInstanceInfo.id + "  layer : " + Instance.CurUserInstanceInfo.layer);
        LocalPlayer.RefreshSoldiersBaseInfoInstanceArrayConf();
        PNet.pNet.Instance.SendInstanceStartRequest((short)CurUserInstanceInfo.id, CurUserInstanceInfo.layer);
    }

    /// <summary>
    /// Posts the play action that fits the instance type (ELITE, BOUNTY or HERO) and opens the
    /// instance UI with the current layer and id.
    /// </summary>
    public void StartInstance()
    {
        if(Instance.m_InstanceType == InstanceType.ELITE)
        {
            GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayEliteInstance, 0);
        }
        else if(Instance.m_InstanceType == InstanceType.BOUNTY)
        {
            GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayBountyInstance, 0);    
        }
        else if (Instance.m_InstanceType == InstanceType.HERO)
        {
            GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayHeroInstance, 0);    
        }
        HLog.LogError( "  layer : " +m_crrUserInstanceInfo.layer + " id : " + m_crrUserInstanceInfo.id);
        uiAttachment.Instance.startFuben( m_crrUserInstanceInfo.layer,m_crrUserInstanceInfo.id);
    }

    #endregion mibao

    #region cadian
    /// <summary>
    /// Plays one of GlobalDef.randomSoundNum UI sounds, picked by a time-seeded random index and
    /// found as the child of AudioClipUIRes/RandomSound named by that index.
    /// </summary>
    public void PlayUISoundEnterBattle()
    {
        System.Random ro = new System.Random((int)DateTime.Now.Ticks);
        int iPara = ro.Next(GlobalDef.randomSoundNum);
        HLog.LogError("[dev]--------- PlayUISoundEnterBattle  " + iPara);
        TotemUISound tempAudio = GameObject.Find("AudioClipUIRes/RandomSound/" + iPara).GetComponent<TotemUISound>();
        if(null != tempAudio)
        {
            tempAudio.PlaySound();
        }
    }

    /// <summary>
    /// This and the following players each find a fixed child of AudioClipUIRes by path and play
    /// its TotemUISound when the component exists.
    /// </summary>
    public void PlayUISoundSelectItem()
    {
        TotemUISound tempAudio = GameObject.Find("AudioClipUIRes/menu_Select").GetComponent<TotemUISound>();
        if (null != tempAudio)
        {
            tempAudio.PlaySound();
        }
    }

    public void PlayUISoundReward()
    {
        TotemUISound tempAudio = GameObject.Find("AudioClipUIRes/ui_award").GetComponent<TotemUISound>();
        if (null != tempAudio)
        {
            tempAudio.PlaySound();
        }
    }

    public void PlayUISoundCardFly()
    {
        TotemUISound tempAudio = GameObject.Find("AudioClipUIRes/ui_flyCard").GetComponent<TotemUISound>();
        if (null != tempAudio)
        {
            tempAudio.PlaySound();
        }
    }

    public void PlayUISoundUpgrade()
    {
        TotemUISound tempAudio = GameObject.Find("AudioClipUIRes/ui_creep_upgrade").GetComponent<TotemUISound>();
        if (null != tempAudio)
        {
            tempAudio.PlaySound();
        }
    }
    #endregion cadian
}
