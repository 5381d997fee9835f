/*
 * Runs one side's headquarters on the grid battlefield. It holds the base's hit points, two coin
 * counters, two mana counters and the list of soldiers it has spawned. InitHQ copies placement
 * data, TStart and Init load level-based stats and models, and GameStartAction or resetDie start
 * the AddMoney and AddMofazhi coroutines, keeping their ids so StopSelfAdd can end them. Spawn
 * requests either leave as network events (NetCreateSoldier) or build a soldier directly; most
 * direct paths first call CanCreatemonster, which refills m_SpwanLineCrossList, and then read a
 * point from it, so those two calls must stay paired. TFixedUpdate prunes dead soldiers, runs hero
 * actions and retries queued spawns, while Update keeps the grid footprint, fog-of-war view spans
 * and screen labels current; OnAttack lowers Hp and hands off to OnDie at zero.
 */
using PNet;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class HeadquarterController : LordarixBehaviour
{
    GameObject m_mapPoint;
    /// <summary>
    /// Found by scene path on the first income tick, in AddMoney or SourceAddMoney (each uses a
    /// different path), and then used as the template that FillLabel clones for every "+n" income
    /// popup.
    /// </summary>
    GameObject m_resourceAddLabel;
    /// <summary>
    /// Gold popup template, looked up by scene path the first time OnReceiveMoney pays out and
    /// cloned by FillLabel on each payout.
    /// </summary>
    GameObject m_goldAddLabel;
    /// <summary>
    /// Damage popup template, looked up on the first OnAttack. Update moves its parent to follow
    /// the base on screen, and every hit instantiates a copy of it.
    /// </summary>
    GameObject m_label;

    /// <summary>
    /// Assigned only during the tutorial step handled in OnAttack. Update keeps it positioned under
    /// the base while it is enabled, and DisableTutorialSprite later hides its parent.
    /// </summary>
    UISprite m_tutorialSprite;
    /// <summary>
    /// Wreck model for this party. InitHomeGameObject loads it only on devices reporting more than
    /// 512 MB and leaves it inactive until OnAttack brings the base down.
    /// </summary>
    GameObject m_crashGameObject;

    Transform m_transform;
    /// <summary>
    /// The party also sets the direction of the spawn column search, the
    /// "LeftMonster"/"RightMonster" soldier tags, and which side's fog views this base updates.
    /// </summary>
    public int m_iParty;//0, left, 1, right
    /// <summary>
    /// Used to find the owning HiccupPlayer, to choose a team colour when more than two players are
    /// seated, and as the low part of spawn serial ids.
    /// </summary>
    public int m_iSeat;
    /// <summary>
    /// Grid column of the base. Writing through CurrentCrossLineX also moves the transform; writing
    /// this field directly does not.
    /// </summary>
    public int m_CrossLineX = 0;
    /// <summary>
    /// Grid row of the base. CurrentCrossLineZ moves the transform as it writes; direct writes to
    /// this field leave the transform where it is.
    /// </summary>
    public int m_CrossLineZ = 0;
    /// <summary>
    /// Story-mode spawn counter. CreateSoldier uses values 0 to 4 to choose the next of five fixed
    /// spawn spots and adds one each time; from 5 on no case matches and the last spot is reused.
    /// </summary>
    public int soliderNum;
    /// <summary>
    /// Set to the placement half-width in InitHQ and then overwritten with 8 in Init. Update passes
    /// m_width / 2 to the grid as the footprint radius, so 8 gives 4.
    /// </summary>
    public int m_width;
    /// <summary>
    /// Column of the spawn area. FindPlaceToCreatemonster and the CanCreatemonster overloads offset
    /// it by half a soldier's width toward the enemy side.
    /// </summary>
    public int m_iCreateXPoint;
    /// <summary>
    /// Centre row of the spawn band that the spawn searches scan.
    /// </summary>
    public int m_iCreateZPoint;
    /// <summary>
    /// Half-height of the spawn band: rows from m_iCreateZPoint minus this to m_iCreateZPoint plus
    /// this are checked.
    /// </summary>
    public int m_iCreateHalfWidth;

    /// <summary>
    /// Story-mode spawn position in world units. CreateSoldier writes it and the placement step
    /// reads it back when the story mode is active.
    /// </summary>
    UnityEngine.Vector3 juqingbornPos;
    /// <summary>
    /// Grid crossing derived from juqingbornPos through GetCrossLineByPos. In story mode it
    /// replaces the random spawn point when the path controller is cast onto the grid.
    /// </summary>
    Point seekPathPoint;


    /// <summary>
    /// When it is set and its UseTimes is above zero, both CanCreatemonster overloads search
    /// outward from its m_GridPos instead of the normal band. CreateSoldier(SoldierBaseInfo) lowers
    /// UseTimes by one per spawn.
    /// </summary>
    PlayerSkillController m_SetCreatePointSkill = null;

    /// <summary>
    /// Largest distance value found among this base's soldiers. TFixedUpdate resets it to 0 and
    /// recomputes it every tick.
    /// </summary>
    int m_FirstCrossLineXLong = 0;

    /// <summary>
    /// Set by InitMapInfo. Every create method calls InitMapInfo while this is still false, so the
    /// grid reference is bound before m_girdMgr is used.
    /// </summary>
    bool m_girdInfoLoaded = false;
    GirdManager m_girdMgr = null;

    /// <summary>
    /// Holds the encoded form of RealCoin; read and write it only through the property. Init
    /// overwrites the 4000 start value.
    /// </summary>
    int m_iRealCoin = 4000;
    /// <summary>
    /// Holds the encoded form of Coins, capped for human players at m_soul_top by the property
    /// setter. The 4000 start value is overwritten in Init.
    /// </summary>
    int m_iCoin = 4000;
    /// <summary>
    /// Damage summed across hits whose popup copy already carried a HUD_LabelFlash. The next shown
    /// popup includes it, then it is reset to 0.
    /// </summary>
    int m_hurt = 0;
    /// <summary>
    /// Coin cap for non-AI players, loaded from the level template in Init. Until then it is 0, so
    /// any Coins write before that point stores 0 for such players.
    /// </summary>
    int m_soul_top = 0;
    /// <summary>
    /// Soldiers spawned by this base. TFixedUpdate drops null and really-dead entries each tick,
    /// and other bases read this list when they draw fog.
    /// </summary>
    List<SoldierController> m_SoldierList = new List<SoldierController>();
    /// <summary>
    /// Candidate spawn crossings stored as boxed Point values and cast back on read.
    /// CanCreatemonster clears and refills it, InitMapInfo clears it, and the create methods read
    /// it right after a successful check.
    /// </summary>
    ArrayList m_SpwanLineCrossList = new ArrayList();


    /// <summary>
    /// Hero model. While it is null, the fog check in Update leaves the base hidden, and effects
    /// and head positions fall back to this object.
    /// </summary>
    GameObject m_Hero;
    GameObject m_HeroHorse;
    Animation m_home_animation;

    public NPCHeroTemplate m_HeroTemplate;
    AnimationController m_HeroAnim;
    /// <summary>
    /// Encoded storage behind Hp; the value is meaningful only after IntDecrypt.
    /// </summary>
    int m_iHp = 0;
    /// <summary>
    /// Encoded storage behind OriHp, the full health that resetDie restores.
    /// </summary>
    int m_iOriHp = 0;

    /// <summary>
    /// Set by OnDie as soon as Hp reaches zero. It stops income, blocks every create path and
    /// doubles mana regeneration until resetDie clears it.
    /// </summary>
    bool m_isDie = false;
    /// <summary>
    /// Set in OnDie only for single-player and tutorial games, where the end of the game is checked
    /// locally. resetDie clears it.
    /// </summary>
    bool m_isRealDie = false;
    /// <summary>
    /// Guards the one-time grid registration in Update, which runs on the first frame in which
    /// GirdManager.Mgr exists.
    /// </summary>
    bool m_isGridOK = false;

    /// <summary>
    /// Latched to true once NetEventManager's current time reaches m_fAddATTStartTime, and never
    /// cleared afterwards.
    /// </summary>
    bool m_isAddAttac = false;

    int m_iHurtCount = 0;
    /// <summary>
    /// Running total of health values passed to addFlushGetBlood while the side's toggle is on.
    /// </summary>
    int m_iGetHealthCount = 0;
    /// <summary>
    /// Latched to true on the first addStatusFx(string) call that passes the side check.
    /// </summary>
    bool m_bShanbiAnim = false;
    /// <summary>
    /// Number of addStatusFx(string) calls that passed the side check.
    /// </summary>
    int m_bShanbiTimes = 0;

    /// <summary>
    /// Seconds between coin payouts. Init sets it to 5, and it is handed to AddMoney whenever
    /// income starts or restarts.
    /// </summary>
    float m_fPertime = 10.0f;
    /// <summary>
    /// Coins paid per tick, taken from the level template's m_soul_grow in Init. With 100 here and
    /// a 5 s period a live base gains 100 every 5 s, plus any in-game bonus.
    /// </summary>
    int m_iPermoney = 100;
    /// <summary>
    /// Ceiling for both mana counters; resetDie refills both counters to it.
    /// </summary>
    int m_iMaxMofazhi = 300;
    int m_iMofazhi = 300;
    int m_iRealMofazhi = 300;
    /// <summary>
    /// Mana added per AddMofazhi tick. With 10 every 5 s a live base goes from 0 to the 300 cap in
    /// 150 s, or 75 s while dead, because dead bases regenerate double.
    /// </summary>
    int m_iPermofazhi = 10;
    float m_iPertimemofa = 5.0f;

    /// <summary>
    /// When true, every create method except the forced and info-based Spesic ones refuses to
    /// spawn. resetDie clears it.
    /// </summary>
    bool m_lockCreateSoldier = false;

    /// <summary>
    /// Threshold compared with NetEventManager.Instance.curTime in TFixedUpdate to latch
    /// m_isAddAttac.
    /// </summary>
    int m_fAddATTStartTime = 600000;
    /// <summary>
    /// Soldier multiplier copied from the AI level as XiaobingXishu / 100, so 150 gives 1.5. When
    /// it is above epsilon it takes priority over the three coefficients below when soldier
    /// attributes are built.
    /// </summary>
    public float m_XiaobingBeilv = 0;
    /// <summary>
    /// The next three coefficients come from the new AI level divided by 100. Human players keep
    /// them at 0, which makes the create methods use the base NPC attributes.
    /// </summary>
    public float m_Liliangxishu = 0;
    public float m_Zhilixishu = 0; 
    public float m_Tizhixishu = 0;

    /// <summary>
    /// Coroutine id returned by myStartCoroutine for AddMoney; -1 means none was started.
    /// StopSelfAdd and CtrlHQMoney stop it by this id.
    /// </summary>
    int m_iAddMoneyCoroutineID = -1;
    /// <summary>
    /// Coroutine id of AddMofazhi, stopped by StopSelfAdd before any restart so two regenerators
    /// never run at once.
    /// </summary>
    int m_iAddMofazhiCoroutineID = -1;

    bool m_bShowingBloodBar;//防止疯狂刷开启关闭血条功能。本帧开启血条之后下一帧不在开启。。
    /// <summary>
    /// Set by startShowBloodBar and cleared by StopShowBloodBar.
    /// </summary>
    bool m_bShowingBloodBarByMouseMoving = false;

    /// <summary>
    /// Offset from the base to the hero's head, plus (1.5, 0.5, 0), computed once in Init.
    /// ShowBloodBar adds it to the base position before projecting to the screen.
    /// </summary>
    Vector3 m_BloodPositionOffSet = new Vector3();

    /// <summary>
    /// Text offset that sits 2.4 units below the blood bar offset; only y is used.
    /// </summary>
    Vector3 m_WordOffset = new Vector3();

    /// <summary>
    /// Ids of spawned units, recorded by the create methods only in tutorial game modes.
    /// </summary>
    List<int> m_CreateRecord = new List<int>();

    GUICamera m_GUICamera;

    /// <summary>
    /// Backing field of Visable. The setter reacts only when the value changes, so repeated writes
    /// from Update do not restart the blood bar.
    /// </summary>
    bool m_canViewByWarfog = true;

    /// <summary>
    /// The hero action now running. TFixedUpdate drives it each tick and destroys it once IsEnd
    /// reports true.
    /// </summary>
    HeroAction m_currentHeroAction = null;

    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    int m_iLastInRangeEnemy = 0;

    /// <summary>
    /// Read once in TStart: only a base with collision on is registered with HCollisionManager, so
    /// set it before TStart runs.
    /// </summary>
    bool m_HasCollision = true;
    public Transform myTransform
    {
        get { return m_transform; }
    }

    //动态成长
    InGameGrowUpTemplate[] m_InGameGrowUpList = new InGameGrowUpTemplate[5];
    /// <summary>
    /// RecalculateInGameGrowUpValue rebuilds this array from the slots by summing each template's
    /// m_iValue into the slot for its type.
    /// </summary>
    float[] m_InGameGrowUpValueList = new float[4]; //index是成长值type枚举的值，-1位置是加速产兵，他合并在attack里。
    /// <summary>
    /// Caps per growth type, where 0 means no cap. A later template with a positive maximum
    /// overwrites an earlier one rather than keeping the larger.
    /// </summary>
    float[] m_InGameGrowUpMaxValueList = new float[4];

    public InGameGrowUpTemplate[] InGameGrowUpList
    {
        get { return m_InGameGrowUpList; }
    }

    /// <summary>
    /// Hero actions waiting to run, one at a time in FIFO order. OnAttack clears the queue when the
    /// base is destroyed.
    /// </summary>
    Queue<HeroAction> m_HeroActionQueue = new Queue<HeroAction>();
    /// <summary>
    /// Fog render target, fetched from Factory in InitHQ. UpdateSoldierViewTexture clears it and
    /// redraws it every call.
    /// </summary>
    public RenderTexture m_CurrentSoldierViewTexture;
    /// <summary>
    /// Last call's fog texture, blended into the new one for a gradual fade and then overwritten
    /// with the new result.
    /// </summary>
    public RenderTexture m_PreSoldierViewTexture;
    public Shader m_warfogInflunceShader;
    /// <summary>
    /// Created on first use by the warfogInflunceMaterial property.
    /// </summary>
    protected Material m_warfogInflunceMaterial;

    public Shader m_warfogTimeBlendShader;
    /// <summary>
    /// Created on first use by the warfogTimeBlendMaterial property.
    /// </summary>
    protected Material m_warfogTimeBlendMaterial;
    /// <summary>
    /// Material used to clear the fog target to opaque black before the view circles are drawn.
    /// </summary>
    public Material m_warfogClearColor;

    //一级视野区域
    Rect m_rectHqViewArea = new Rect();
    //视野区域
    List<Rect> m_rectViews = new List<Rect>();
    //技能视野区域，技能不能独立放大，只在我方视野上额外制造视野区域。
    List<Rect> m_rectSkillViews = new List<Rect>();

    public List<Rect> rectViewList
    {
        get { return m_rectViews; }
    }

    /// <summary>
    /// Skill objects that reveal fog for this base. OnUsingPlayerJiNengForView adds or removes
    /// them, and UpdateViewArea and UpdateSoldierViewTexture read them.
    /// </summary>
    List<PlayerSkillController> m_PlayerJinengList = new List<PlayerSkillController>();

    /// <summary>
    /// Path node where soldiers start. It is fetched from the grid the first time Update or
    /// RegisterPathInfo needs it and then reused.
    /// </summary>
    PathNodeController m_SoldierBornNode;

    public PathNodeController BornPathNode
    {
        get { return m_SoldierBornNode; }
    }

    public int FirstCrossLineXLong
    {
        get { return m_FirstCrossLineXLong; }
    }

    public Vector3 FirstSoldierPos
    {
        get { return m_FirstSoldierPos; }
    }

    public bool LockCreateSoldier
    {
        get { return m_lockCreateSoldier; }
        set { m_lockCreateSoldier = value; }
    }

    /// <summary>
    /// NPC ids whose spawn failed for a non-local seat with queuing on. TFixedUpdate pulls one per
    /// tick and retries, and a retry that fails again is queued again.
    /// </summary>
    Queue<int> m_NpcProduceQueue = new Queue<int>();
    /// <summary>
    /// Info-based spawn requests that found no free crossing. TFixedUpdate peeks at the head and
    /// dequeues it only when the retry returns a soldier, so a blocked request waits at the front.
    /// </summary>
    Queue<CreateSoldierUnit> m_BaseInfoProduceQueue = new Queue<CreateSoldierUnit>();

    public int Mofazhi
    {
        get { return m_iMofazhi; }
        set { m_iMofazhi = value; }
    }
    public int RealMofazhi
    {
        get { return m_iRealMofazhi; }
        set { m_iRealMofazhi = value; }
    }
    public int MaxMofazhi
    {
        get { return m_iMaxMofazhi; }
    }
    public List<SoldierController> Soldiers
    {
        get
        {
            return m_SoldierList;
        }
    }
    public List<PlayerSkillController> PlayerJinengList
    {
        get
        {
            return m_PlayerJinengList;
        }
    }

    public bool IsDie
    {
        get
        {
            return m_isDie;
        }
        set
        {
            m_isDie = value;
        }
    }
    public bool IsRealDie
    {
        get
        {
            return m_isRealDie;
        }
        set
        {
            m_isRealDie = value;
        }
    }
    public int Hp
    {
        // The stored value is encoded; the getter decodes and the setter encodes through
        // PNet.SecurityLayer, so reading m_iHp directly gives the encoded form.
        get { return PNet.SecurityLayer.Instance.IntDecrypt(m_iHp); }
        set { m_iHp = PNet.SecurityLayer.Instance.IntEncrypt(value); }
    }
    public int OriHp
    {
        get { return PNet.SecurityLayer.Instance.IntDecrypt(m_iOriHp); }
        set { m_iOriHp = PNet.SecurityLayer.Instance.IntEncrypt(value); }
    }

    public int RealCoin
    {
        get { return PNet.SecurityLayer.Instance.IntDecrypt(m_iRealCoin); }
        set { m_iRealCoin = PNet.SecurityLayer.Instance.IntEncrypt(value); }
    }
    public int Coins
    {
        get
        {
            return PNet.SecurityLayer.Instance.IntDecrypt(m_iCoin);
        }
        set
        {
            // The cap applies only when a player is bound and is not AI. With m_soul_top 500,
            // assigning 620 stores 500, while RealCoin, which has no cap, can keep 620.
            if (m_hiccup_player != null)
            {
                if (!m_hiccup_player.IsAIPlayer)
                {
                    if (value > m_soul_top) value = m_soul_top;
                }
            }
           
            m_iCoin = PNet.SecurityLayer.Instance.IntEncrypt(value);
        }
    }

    public int CurrentCrossLineX
    {
        get {
            return m_CrossLineX;
        }
        set
        {
            m_CrossLineX = value;
            // The x position is rebuilt from the grid: with mLeftUpConer.x -30, cellWidth 0.5 and
            // column 10 the base moves to x -25, and y and z are kept.
            gameObject.transform.position = new Vector3(
           GirdManager.Mgr.mLeftUpConer.x + m_CrossLineX * GirdManager.Mgr.cellWidth,
           gameObject.transform.position.y,
           gameObject.transform.position.z
            );
        }
    }
    public int CurrentCrossLineZ
    {
        get {
            return m_CrossLineZ;
        }
        set
        {
            m_CrossLineZ = value;
            // Rows run toward smaller z: with mLeftUpConer.z 20, cellWidth 0.5 and row 8 the base
            // moves to z 16.
            gameObject.transform.position = new Vector3(
           gameObject.transform.position.x,
           gameObject.transform.position.y,
            GirdManager.Mgr.mLeftUpConer.z - m_CrossLineZ * GirdManager.Mgr.cellWidth
            );
        }
    }
    public int width
    {
        get { return m_width; }
        set { m_width = value; }
    }

    public List<int> CreateRecord { get { return m_CreateRecord; } set { m_CreateRecord = value; } }
    public PlayerSkillController SetCreatePointSkill
    {
        get { return m_SetCreatePointSkill; }
        set { m_SetCreatePointSkill = value; }
    }
    /// <summary>
    /// 因为再开视野外自动拉战后 还需要知道谁被看见 并且知道即时消失
    /// </summary>
    private List<int>[] m_HaveSeenEnemySoldierIDList = new List<int>[] { new List<int>(),
                                                                        new List<int>(),
                                                                        new List<int>(),
                                                                        new List<int>(),
                                                                        new List<int>(),
                                                                        new List<int>()};

    public List<int>[] HaveSeenEnemySoldierIDList
    {
        get { return m_HaveSeenEnemySoldierIDList; }
    }

    public bool Visable
    {
        get { return m_canViewByWarfog; }
        set
        {

            // Only a real change of visibility starts or stops the blood bar; writing the same
            // value does nothing.
            if (value != m_canViewByWarfog)
            {
                m_canViewByWarfog = value;
                if (m_canViewByWarfog)
                {
                    startShowBloodBar();
                }
                else
                {
                    StopShowBloodBar();
                }
            }
        }
    }
    public bool HasCollision
    {
        get { return m_HasCollision; }
        set { m_HasCollision = value; }
    }

    /// <summary>
    /// Copies seat, party, position and spawn-area data from the placement record and snaps the
    /// transform to the grid crossing. TStart looks up the player by m_iSeat, so this must run
    /// first.
    /// </summary>
    public void InitHQ(HeadQuarterPlacementInfo info)
    {
        if (info == null)
        {
            HLog.LogWarning("Error! Init HQ Failed!");
        }
        m_iParty = info.m_iParty;
        m_iSeat = info.m_iSeat;
        m_CrossLineX = info.m_CrossLineX;
        m_CrossLineZ = info.m_CrossLineZ;
        m_width = info.GetHalfWidth();
        m_iCreateXPoint = info.m_iCreateXPoint;
        m_iCreateZPoint = info.m_iCreateZPoint;
        m_iCreateHalfWidth = info.m_iCreateHalfWidth;

        if (GirdManager.Mgr != null)
        {
            // Without a grid manager the transform keeps its current position; Refresh or the
            // CurrentCrossLine setters can place it later.
            transform.position = GirdManager.Mgr.GetCrossLinePos(m_CrossLineX, m_CrossLineZ);
        }
        m_transform = transform;

        // Fog shaders, the clear material and both fog render textures are shared assets taken
        // from the Factory singleton, not created per base.
        m_warfogInflunceShader = Factory.Instance.m_warfogInflunceShader;
        m_warfogTimeBlendShader = Factory.Instance.m_warfogTimeBlendShader;
        m_warfogClearColor = Factory.Instance.m_warfogClearColor;

        m_CurrentSoldierViewTexture = Factory.Instance.m_WarFogInflunce;
        m_PreSoldierViewTexture = Factory.Instance.m_WarFogInfluncePre;
    }

    HiccupPlayer m_hiccup_player;
    /// <summary>
    /// Binds the owning player by seat, then runs Init and collision registration except in the
    /// five listed modes. The soldier mesh pool is filled in every game mode except the tutorial.
    /// </summary>
    public override void TStart()
    {
        m_transform = transform;


        m_hiccup_player = GameController.Instance.getPlayerBySeat(m_iSeat);
        // In the Snipe, OfflineChallenge, Qualifying, FuBen and WorldBoss modes Init is skipped,
        // so the home model, level-based coins and Hp are not loaded here.
        if (GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Snipe &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_OfflineChallenge &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_WorldBoss)
        {
            Init();
            if (HasCollision)
            {
                HCollisionManager.Instance.AddHeaderQuarter(this);
            }
        }
        // Preloads soldier models so the first spawns can take them from the pool instead of
        // building new dolls.
        if(GameController.Instance.CurGameMode != GameMode.eGM_Tutorial)InitSoldierMeshPool();

    }

    /// <summary>
    /// Loads the home model and fills coins, Hp and income from the player's level template.
    /// </summary>
    private void Init()
    {
        InitHomeGameObject();

        m_fPertime = 5f;
        
        
        // For a bound non-AI player these first writes pass through the Coins cap while m_soul_top
        // is still 0, so Coins holds 0 until it is reset from the level data below.
        Coins = 1000;
        RealCoin = 1000;
        Hp = 1500;
        OriHp = 1500;
        m_width = 8;


        if (null == m_girdMgr && GirdManager.Mgr != null)
        {
            m_girdMgr = GirdManager.Mgr;
        }

        //Lv和相关数据填充
        int iNPCLv = 1;
        // An AI owner takes its level from m_LevelHero (1 in editor games) and its soldier
        // multipliers from its AI level tables.
        if (m_hiccup_player is AIPlayerController)
        {
            AIPlayerController aiPlayer = (AIPlayerController)m_hiccup_player;
            if (aiPlayer != null)
            {
                if (aiPlayer.m_LevelHero != null)
                {
                    if (GameController.Instance.isEditorGame)
                    {
                        iNPCLv = 1;
                    }
                    else
                    {
                        iNPCLv = aiPlayer.m_LevelHero.HeroLevel;
                    }
                }
                if (aiPlayer.AILevel != null)
                {
                    // Integer table values become fractions: XiaobingXishu 120 gives 1.2.
                    m_XiaobingBeilv = aiPlayer.AILevel.XiaobingXishu/100.0f;
                }

                if (aiPlayer.m_NewAILevel != null)
                {
                    m_Liliangxishu = aiPlayer.m_NewAILevel.AttackXiShu / 100.0f;
                    m_Zhilixishu = aiPlayer.m_NewAILevel.DefenseXiShu / 100.0f;
                    m_Tizhixishu = aiPlayer.m_NewAILevel.Tizhixishu / 100.0f;
                }
            }
        }
        else
        {
            // A human owner uses the PNet player's level outside editor games. Without a PNet
            // player iNPCLv stays 1 either way.
            if (GameController.Instance.getPlayerBySeat(m_iSeat).PNetPlayer == null)
            {
                if (GameController.Instance.isEditorGame)
                {
                    iNPCLv = 1;
                }
            }
            else
            {
                if (GameController.Instance.isEditorGame)
                {
                    iNPCLv = 1;
                }
                else
                {
                    iNPCLv = GameController.Instance.getPlayerBySeat(m_iSeat).PNetPlayer.GetPlayerLevel();
                }
            }
        }
        // The level template supplies both the coin cap and the per-tick income.
        PlayerHeroGrowUpTemplate levelData = GameConf.Instance.GetHeroGrowUpTemplateByLevel(iNPCLv);



        // The player's HeroHP replaces the 1500 default set above, and current Hp starts full.
        OriHp = m_hiccup_player.HeroHP;

        Hp = OriHp;
        //填充灵魂成长相关的数据
        m_soul_top = levelData.m_iSoul;
        //2次重置为自己的初始灵魂值
        Coins = m_soul_top;
        // Coins was just set to the cap, so both counters start at m_soul_top; for example a cap
        // of 300 gives 300 and 300.
        RealCoin = m_soul_top;
        // Per-tick income comes from the level template and is picked up when GameStartAction or
        // ResetAdd starts AddMoney.
        m_iPermoney = levelData.m_soul_grow;
        HLog.LogWarning("~~~~~~~~~~~ Headquarter hp " + OriHp + ", " + Hp + ", TopSoul " + Coins + ", soul_grow " + levelData.m_soul_grow);
        // Marks that no income coroutine is running yet; GameStartAction starts them.
        m_iAddMoneyCoroutineID = -1;
        m_iAddMofazhiCoroutineID = -1;

        // Needs the transform already on its grid crossing, since the offset is taken relative to
        // the current position.
        m_BloodPositionOffSet = getHeroHeadScreenPos() - gameObject.transform.position + new Vector3(1.5F, 0.5F, 0.0F);
        m_WordOffset = new Vector3(0, m_BloodPositionOffSet.y - 2.4F, 0);
    }
    private void InitHomeGameObject()
    {
        GameObject go = null;
        if (this.m_iParty == EnumPartyType.ePT_Left || this.m_iParty == EnumPartyType.ePT_Right)
        {    // load  body effect
            HLog.Log("HeadquarterController start, loadMainAssets " + ResManager.NAME_HERO_HORSE[m_iParty]);
            string assetName = ResManager.NAME_HERO_HORSE[m_iParty];
            // On devices under 512 MB the prefab is loaded directly; otherwise a cached instance
            // from the main asset is used.
            if (Math.Abs(SystemInfo.systemMemorySize) < 512)
            {
                go = ResManager.Instance.LoadPrefab(assetName, string.Empty);
            }
            else
            {
                go = ResManager.Instance.GetCachedGameObjectInMainAsset(assetName);
            }

            // A primitive cube keeps the base visible and keeps m_HeroHorse non-null when the
            // asset cannot be loaded.
            if (go == null)
            {
                go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            }
            go.SetActiveRecursively(true);


            assetName = ResManager.NAME_HERO_HORSE_CRASH[m_iParty];
            // The wreck model is loaded only above 512 MB, so at exactly 512 MB neither the direct
            // load nor the wreck load happens.
            if (Math.Abs(SystemInfo.systemMemorySize) > 512)
            {
                m_crashGameObject = ResManager.Instance.LoadPrefab(assetName, string.Empty);
            }
            if (m_crashGameObject != null)
            {
                m_crashGameObject.SetActive(false);
            }
        }
        if (go != null)
        {
            go.transform.position = gameObject.transform.position;
            // The right party's model is turned to face -z.
            if (m_iParty == EnumPartyType.ePT_Right)
            {
                go.transform.forward = new Vector3(0, 0, -1);
            }
            // Fixed non-uniform scale: half size on x and z and 0.6 on y.
            go.transform.localScale = new Vector3(0.5f, 0.6f, 0.5f);
            m_HeroHorse = go;
        }
        else
        {
            HLog.LogError("HeadquarterController InitHomeGameObject can not load asset: " + ResManager.NAME_HERO_HORSE[m_iParty]);
        }
    }

    public static int MAX_MESH_POOL_SIZE = 20;
    public static int INIT_MESH_POOL_SIZE = 10;
    /// <summary>
    /// Maps a model id to a list whose last entry is the pooled template. TryGetSoldierMeshFormPool
    /// takes entries only while more than one remain, so the template stays for
    /// TryGetSoldierMeshModel to clone.
    /// </summary>
    private Dictionary<int, List<GameObject>> m_SoldierMeshPool = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// Puts one inactive model per soldier type into the pool: the player's configured soldiers
    /// and, if present, the AI's NPC soldier list. FuBen mode skips all of this.
    /// </summary>
    void InitSoldierMeshPool()
    {
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("InitSoldierPool begin");
        }
        if (GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen)
        {
            foreach (SoldierBaseInfo info in m_hiccup_player.SoldierBaseInfo_Array_Conf)
            {
                LoadMeshIntoPool(info.soldier_id);
            }

            if(m_hiccup_player.m_AISoldierIdList != null)
            {
                foreach (int id in m_hiccup_player.m_AISoldierIdList)
                {
                    NPCAttributeTemplate temp = GameConf.Instance.GetNpcTemplateByID(id);
                    if (temp != null)
                    {
                        LoadMeshIntoPool(temp.soldier_id);
                    }
                }
            }
        }
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString("InitSoldierPool end");
        }
    }

    /// <summary>
    /// Adds the model for a soldier base id to the pool once. Unknown ids and ids whose model id is
    /// 0 or less are ignored.
    /// </summary>
    void LoadMeshIntoPool(int Id)
    {
        SoldierBaseAttributeTemplate template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(Id);
        if (template == null)
        {
            return;
        }
        // A model id already in the pool is skipped, so duplicate soldier types load only one
        // template.
        if (template.id_3d_model > 0
            && m_SoldierMeshPool.ContainsKey(template.id_3d_model) == false)
        {
            List<GameObject> SoldierMeshList = new List<GameObject>();

            GameObject go = null;

            // A model already cached in ResManager is reused directly, so the pool and the cache
            // share the same object; otherwise a new doll is built and cached.
            if (ResManager.Instance.HaveCachedSoldierGameObject(template.id_3d_model))
            {
                go = ResManager.Instance.GetCachedSoldierGameObject(template.id_3d_model);
                go.SetActiveRecursively(true);
            }
            else
            {
                go = SoldierDoll.CreateSoldierDollById_CombineRes(template.id_3d_model);
                ResManager.Instance.AddCacheSoldierGameObject(template.id_3d_model, go);
                if (go == null)
                {
                    HLog.LogError(string.Format("Create monster fail,ModelId:{0}", template.id_3d_model));
                }
            }

            if (go != null)
            {
                // Pooled templates are kept inactive; the create methods activate or clone them
                // when a soldier spawns.
                go.SetActiveRecursively(false);
                SoldierMeshList.Add(go);


            }
            else
            {
                HLog.LogError(" Error SkinID: " + template.id_3d_model);
            }
            // The key is added even when loading failed, leaving an empty list, so the same model
            // id is not attempted again.
            m_SoldierMeshPool.Add(template.id_3d_model, SoldierMeshList);
        }
    }

    /// <summary>
    /// Each entry pairs an idle clip with the seconds RandomPlayHeroIdle waits before choosing the
    /// next one.
    /// </summary>
    public static HeroIdleDefine[] m_HeroIdleGroup = new HeroIdleDefine[]{
        new HeroIdleDefine(10f, "Idle"),
        new HeroIdleDefine(3f, "Idle_1"),
        new HeroIdleDefine(5f, "Idle_2")
    };

    public static string[] m_baseIdleGroup = new string[]{
        "base_idle",
        "base_damaging",
        "base_damaged"
    };



    /// <summary>
    /// Starts the coin and mana regeneration coroutines and stores their ids for StopSelfAdd.
    /// Calling it again without stopping first would run a second pair.
    /// </summary>
    public void GameStartAction()
    {
        m_iAddMoneyCoroutineID = myStartCoroutine(AddMoney(m_fPertime, m_iPermoney));
        m_iAddMofazhiCoroutineID = myStartCoroutine(AddMofazhi(m_iPertimemofa, m_iPermofazhi));
    }
    /// <summary>
    /// Stops income, destroys the active pooled objects, asks for other soldier resources to be
    /// unloaded when this base belongs to the local player, and drops references before stopping
    /// all coroutines.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

         StopSelfAdd();
        
        foreach (List<GameObject> l in m_SoldierMeshPool.Values)
        {
            foreach (GameObject go in l)
            {
                // Only active pooled objects are destroyed; inactive entries are simply dropped
                // from the lists when they are cleared.
                if (go != null && go.active)
                {
                    Destroy(go);
                }
            }
            l.Clear();
        }
        m_SoldierMeshPool.Clear();
        if (m_hiccup_player.IsLocalPlayer)
        {
            ResManager.Instance.UnloadOthersSoldierResources();
        }
        if (m_PreSoldierViewTexture != null) m_PreSoldierViewTexture = null;
        if (m_CurrentSoldierViewTexture != null) m_CurrentSoldierViewTexture = null;

        m_transform = null;
        m_girdMgr = null;
        m_SetCreatePointSkill = null;

        m_SoldierBornNode = null;
        for (int i = 0; i < m_SoldierList.Count; i++)
        {
            m_SoldierList[i] = null;
        }
        m_SoldierList.Clear();

        myStopAllCoroutine();
    }

    /// <summary>
    /// Waits, then crossfades into a random idle clip and schedules itself again after that clip's
    /// duration. It stops once the hero is gone or the base is dead.
    /// </summary>
    public IEnumerator RandomPlayHeroIdle(float waitTime)
    {

        yield return new myDelaySeconds(waitTime);
        int i = m_HeroIdleGroup.Length;
        // The integer overload of Random.Range excludes its upper bound, so i is 0, 1 or 2; the
        // length assigned just before is overwritten.
        i = UnityEngine.Random.Range(0, m_HeroIdleGroup.Length);
        if (m_Hero == null)
            yield break;
        AnimationController anim = m_Hero.GetComponent<AnimationController>();
        if (!IsDie)
        {
            if (anim.HasAnim(m_HeroIdleGroup[i].m_AnimName))
            {
                anim.CrossFade(m_HeroIdleGroup[i].m_AnimName);
                myStartCoroutine(RandomPlayHeroIdle(m_HeroIdleGroup[i].m_fLastTime));
            }
            else
            {
                // When the chosen clip is missing, the next pick comes after 0.01 s instead of
                // that clip's duration.
                myStartCoroutine(RandomPlayHeroIdle(0.01f));
            }

        }
    }

    /// <summary>
    /// Sets _TeamColor on a material. Two-colour mode picks by party, and four-colour mode picks by
    /// seat.
    /// </summary>
    public void SetTeamColor(Material mat, int iSeat, int iParty)
    {
        Color myCyan = new Color(0, 0.447058824f, 0.898039216f, 1);
        Color myRed = new Color(0.901960814f, 0, 0, 1);
        Color myPurple = new Color(0.82222223f, 0, 0.68f, 1);
        Color myLime = new Color(0.00444444455f, 0.8488889f, 0.29777777f, 1);

        // With team colours enabled or a two-player game, the right party is red and all others
        // cyan.
        if (GameConf.GlobalInstance.UsingTeamColor || GameController.Instance.MaxPlayers == 2)
        {
            if (iParty == EnumPartyType.ePT_Right)
            {
                mat.SetColor("_TeamColor", myRed);
            }
            else
            {
                mat.SetColor("_TeamColor", myCyan);
            }
        }
        else
        {
            // Seats 0 to 3 map to cyan, lime, red and purple; any other seat leaves the material's
            // colour unchanged.
            switch (iSeat)
            {
                case EnumSeatType.eST_0:
                    mat.SetColor("_TeamColor", myCyan);
                    break;
                case EnumSeatType.eST_1:
                    mat.SetColor("_TeamColor", myLime);
                    break;
                case EnumSeatType.eST_2:
                    mat.SetColor("_TeamColor", myRed);
                    break;
                case EnumSeatType.eST_3:
                    mat.SetColor("_TeamColor", myPurple);
                    break;
            }
        }


    }


    /// <summary>
    /// Applies team colour, emission and the map's environment colour to every mesh and skinned
    /// mesh renderer under the hero. Without a grid manager, emission 0.8 and white are used.
    /// </summary>
    public void RefreshColor(GameObject hero)
    {
        Component[] render = hero.GetComponentsInChildren(typeof(MeshRenderer));
        float emissive = 0.8f;
        Color environmentColor = Color.white;
        if (GirdManager.Mgr != null)
        {
            emissive = GirdManager.Mgr.InitMapInfoObj.mSoldierEmissive;
            environmentColor = GirdManager.Mgr.InitMapInfoObj.mEnvironmentColor;
        }
        foreach (MeshRenderer r in render)
        {
            // Renderer.materials returns this renderer's own material instances, so these changes
            // do not reach other objects sharing the original material.
            foreach (Material mat in r.renderer.materials)
            {
                SetTeamColor(mat, m_iSeat, m_iParty);
                mat.SetFloat("_Emission", emissive);
                mat.SetColor("_Color", environmentColor);
            }
        }
        render = hero.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        foreach (SkinnedMeshRenderer r in render)
        {
            foreach (Material mat in r.renderer.materials)
            {
                SetTeamColor(mat, m_iSeat, m_iParty);
                mat.SetFloat("_Emission", emissive);
                mat.SetColor("_Color", environmentColor);
            }
        }
    }

    private IEnumerator SetupGuiCamera()
    {
        yield return new WaitForSeconds(5);
    }
    /// <summary>
    /// Each fixed tick: prunes soldiers, latches the attack flag, advances the hero action queue,
    /// recomputes the leading soldier, and, while alive, retries at most one queued NPC spawn and
    /// one queued info spawn.
    /// </summary>
    public override void TFixedUpdate(float delta)
    {
        base.TFixedUpdate(delta);
        // The index advances only when nothing was removed, so the element shifted into slot i is
        // still checked.
        for (int i = 0; i < Soldiers.Count; )
        {
            SoldierController soldier = Soldiers[i];
            if (soldier == null || soldier.IsRealDie)
            {
                Soldiers.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        int time = NetEventManager.Instance.curTime;
        // Latches once; later ticks skip the comparison.
        if (!m_isAddAttac && time >= m_fAddATTStartTime)
        {
            m_isAddAttac = true;
        }


        // A finished action is destroyed and cleared on the same tick, which lets the next queued
        // action start immediately below.
        if (m_currentHeroAction != null)
        {
            if (m_currentHeroAction.IsEnd)
            {
                m_currentHeroAction.Destroy();
                m_currentHeroAction = null;
            }
            else
            {
                m_currentHeroAction.FixedUpdate();
            }
        }
        // A new action starts only when none is running, so queued actions never overlap.
        if (m_HeroActionQueue.Count > 0 && m_currentHeroAction == null)
        {
            m_currentHeroAction = m_HeroActionQueue.Dequeue();
            m_currentHeroAction.Start();
        }

        // Keeps the largest distance value among soldiers and the position of the soldier that
        // produced it; an empty list leaves 0 and the previous position.
        m_FirstCrossLineXLong = 0;
        int tempBetweenDistance = 0;
        foreach (SoldierController s in m_SoldierList)
        {
            SeekPathController seek = s.mySeekPathController;
            if (m_iParty == 0)
            {
                // Party 0 measures each column against the grid's XCount and the other party
                // against column 0; with XCount 100, a party 0 soldier on column 30 gives 70.
                tempBetweenDistance = Mathf.Abs(GirdManager.Mgr.XCount - seek.CurrentCrossLine.x);
            }
            else
            {
                tempBetweenDistance = Mathf.Abs(0 - seek.CurrentCrossLine.x);
            }
            if (tempBetweenDistance > m_FirstCrossLineXLong)
            {
                m_FirstCrossLineXLong = tempBetweenDistance;
                m_FirstSoldierPos = s.myBodyTransform.position;
            }
        }

        // Queued spawns are retried only while the base is alive; a dead base leaves both queues
        // untouched.
        if (!m_isDie)
        {
            if (m_NpcProduceQueue.Count > 0)
            {
                int iNpcId = m_NpcProduceQueue.Dequeue();
                CreateSoldier(iNpcId, false, true);
            }

            if (m_BaseInfoProduceQueue.Count > 0)
            {
                // The head is only peeked, so it is removed only when the internal CreateSoldier
                // returns a soldier. That call passes isEnqueue false, which stops the retry from
                // refunding or queuing again.
                CreateSoldierUnit unit = m_BaseInfoProduceQueue.Peek();
                if (CreateSoldier(unit.m_baseInfo, unit.m_index, unit.m_isFree, false, 0) != null)
                {
                    m_BaseInfoProduceQueue.Dequeue();
                }
            }
        }
    }
    /// <summary>
    /// Redraws the fog texture: clear to black, stamp a circle for every soldier, every revealing
    /// skill and every base of this party, blend with the previous result, then keep a copy for the
    /// next call.
    /// </summary>
    public void UpdateSoldierViewTexture()
    {
        if (m_CurrentSoldierViewTexture == null)
            return;

        // Clearing first means every call rebuilds visibility from scratch instead of adding to
        // the last frame.
        m_warfogClearColor.SetColor("_Color", new Vector4(0, 0, 0, 1));
        Graphics.Blit(null, m_CurrentSoldierViewTexture, m_warfogClearColor);

        // Radii are in UV units of the map height and ratio corrects circles for the map's aspect:
        // with mWidth 100 and mHeight 40 the ratio is 2.5 and a soldier's radius 22/40 is 0.55.
        float ratio = GirdManager.Mgr.mWidth / GirdManager.Mgr.mHeight;
        float radius = 22f / GirdManager.Mgr.mHeight;
        // Every base of the same party contributes, so allied soldiers also clear fog.
        List<HeadquarterController> headerquarters = GameController.Instance.GetHeaderquarters(m_iParty);
        foreach (HeadquarterController headerquarter in headerquarters)
        {
            foreach (SoldierController Soldier in headerquarter.Soldiers)
            {
                if (Soldier == null)//战争迷雾对我｛死亡又不操作了就不存在｝方是不需要影响
                {
                    continue;
                }
                Vector2 position = new Vector2(Soldier.myTransform.position.x, Soldier.myTransform.position.z);
                // UV x is flipped: with Max_X 50 and mWidth 100 a soldier at x 30 maps to u 0.2,
                // and with Min_Z -20 and mHeight 40, z 0 maps to v 0.5.
                position.x = (GirdManager.Mgr.Max_X - position.x) / GirdManager.Mgr.mWidth;
                position.y = (position.y - GirdManager.Mgr.Min_Z) / GirdManager.Mgr.mHeight;
                warfogInflunceMaterial.SetTexture("_MainTex", m_CurrentSoldierViewTexture);
                warfogInflunceMaterial.SetVector("_CenterUV", new Vector4(position.x, position.y, 0, 0));
                warfogInflunceMaterial.SetVector("_InflunceParams", new Vector4(radius, ratio, 0, 0));
                Graphics.Blit(null, m_CurrentSoldierViewTexture, warfogInflunceMaterial);

            }
            // 技能 技能攻击范围
            foreach (PlayerSkillController skill in headerquarter.PlayerJinengList)
            {
                if (skill == null || skill.JnTemplate == null)//特殊结构的技能 不允许考虑
                {
                    continue;
                }
                // Skill radius is AMParam percent of a cell, then scaled to map height: AMParam
                // 400 with cellWidth 0.5 gives 2 world units, and 2/40 is 0.05.
                float r = skill.JnTemplate.AMParam * GirdManager.Mgr.cellWidth / 100;
                r = r / GirdManager.Mgr.mHeight;
                Vector2 position = new Vector2(skill.transform.position.x, skill.transform.position.z);
                position.x = (GirdManager.Mgr.Max_X - position.x) / GirdManager.Mgr.mWidth;
                position.y = (position.y - GirdManager.Mgr.Min_Z) / GirdManager.Mgr.mHeight;
                warfogInflunceMaterial.SetTexture("_MainTex", m_CurrentSoldierViewTexture);
                warfogInflunceMaterial.SetVector("_CenterUV", new Vector4(position.x, position.y, 0, 0));
                warfogInflunceMaterial.SetVector("_InflunceParams", new Vector4(r, ratio, 0, 0));
                Graphics.Blit(null, m_CurrentSoldierViewTexture, warfogInflunceMaterial);
            }
            //水晶 保持视野
            Vector2 pos2 = new Vector2(headerquarter.gameObject.transform.position.x, headerquarter.gameObject.transform.position.z);
            pos2.x = (GirdManager.Mgr.Max_X - pos2.x) / GirdManager.Mgr.mWidth;
            pos2.y = (pos2.y - GirdManager.Mgr.Min_Z) / GirdManager.Mgr.mHeight;
            warfogInflunceMaterial.SetTexture("_MainTex", m_CurrentSoldierViewTexture);
            warfogInflunceMaterial.SetVector("_CenterUV", new Vector4(pos2.x, pos2.y, 0, 0));
            // Every base always clears a fixed 1.2 radius in UV units around itself.
            warfogInflunceMaterial.SetVector("_InflunceParams", new Vector4(1.2f, ratio, 0, 0));
            Graphics.Blit(null, m_CurrentSoldierViewTexture, warfogInflunceMaterial);
        }

        // Blends the fresh result with the previous one using the 0.5 factor and this frame's
        // delta time, so fog changes gradually.
        if (m_PreSoldierViewTexture != null)
        {
            warfogTimeBlendMaterial.SetTexture("_CurrentTex", m_CurrentSoldierViewTexture);
            warfogTimeBlendMaterial.SetTexture("_PreTex", m_PreSoldierViewTexture);
            warfogTimeBlendMaterial.SetVector("_TimeParams",new Vector4(0.5f,Time.deltaTime,0,0));
            Graphics.Blit(null, m_CurrentSoldierViewTexture, warfogTimeBlendMaterial);
        }
        // Saves the finished texture as the previous state for the next call's blend.
        Graphics.Blit(m_CurrentSoldierViewTexture, m_PreSoldierViewTexture);
    }
    /// <summary>
    /// Per frame: a one-time grid setup, fog view spans for the local party, visibility of enemy
    /// bases, and screen positions for the damage and tutorial labels. Nothing runs while play is
    /// paused.
    /// </summary>
    void Update()
    {
        if (FixedUpdateLimitBehaviour.Paused)
        {
            return;
        }
        // Runs on the first frame in which the grid manager exists and never again for this
        // instance.
        if (!m_isGridOK && GirdManager.Mgr != null)
        {
            if (GameController.Instance.gamePlayMode != GamePlayMode.eGPM_MaoXianDao
                && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Snipe
                && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_OfflineChallenge
                && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying
                && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen
                && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_WorldBoss)
            {
                // Marks the base footprint on the grid around its crossing, with radius m_width /
                // 2 (4 for the default 8). The six listed modes skip it.
                GirdManager.Mgr.CastInfoToGird(new Point(
                    m_CrossLineX, m_CrossLineZ), m_width / 2);
            }
            if (m_SoldierBornNode == null)
            {
                m_SoldierBornNode = GirdManager.Mgr.GetBornNode(GameController.Instance.MaxPlayers, m_iSeat, m_iParty);
                HLog.Log("HQ GetBornNode GameController.Instance.MaxPlayers:" + GameController.Instance.MaxPlayers + " m_iSeat:" + m_iSeat + " m_iParty:" + m_iParty + " m_SoldierBornNode:" + m_SoldierBornNode);
            }
            m_isGridOK = true;
        }

        // Only bases of the local player's party compute view spans, which are the spans the enemy
        // bases test against below.
        if (GameConf.GlobalInstance.WarFogOpen && m_iParty == GameController.Instance.GetLocalPlayer().Party)
        {
            UpdateViewArea();
        }

        // With fog on, bases of the local party return here, so the blood bar and label code below
        // runs only for enemy bases.
        if (GameConf.GlobalInstance.WarFogOpen)
        {
            //我方不操作可视化
            if (m_iParty == GameController.Instance.GetLocalPlayer().Party)
            {
                return;
            }

            GameController gc = GameController.Instance;
            // Party ids are treated as 0 and 1: any party other than 0 checks the bases of party
            // 0.
            int party = m_iParty == 0 ? 1 : 0;
            List<HeadquarterController> pList = gc.GetHeaderquarters(party);
            bool can = false;
            foreach (HeadquarterController h in pList)
            {
                // A null hero makes every check skip, so can stays false and the base turns
                // invisible.
                if (h == null || m_Hero == null)
                {
                    continue;
                }
                else if (h.isOutWarfog(m_Hero))
                {
                    can = true;
                    Visable = true;
                    break;
                }
            }
            if (!can)
            {
                Visable = false;
            }
        }

        // With fog off, a base left hidden earlier is made visible again.
        if (!GameConf.GlobalInstance.WarFogOpen && !Visable)
        {
            Visable = true;
        }



        ///////////////////////////////////////////////
        //位置修正  使其移动
        if (null != m_label)
        {
            // Converts to UI coordinates centred on x. On screens wider than 1024 it divides by
            // the whole-number factor: at 2048 wide the position is halved, while at 1500 the
            // factor is 1 and nothing changes.
            Vector3 pos = Camera.mainCamera.WorldToScreenPoint(transform.position);

            pos.x -= Screen.width / 2;
            if (Screen.width > 1024)
            {
                int index = (int)(Screen.width / 1024);
                pos = pos / index;
            }

            if (m_iParty == 0)
            {
                // The label is pushed 20 units right for party 0 and 20 left for the other party.
                pos.x += 20;
            }
            else
            {
                pos.x -= 20;
            }

            // Keeps the parent's current height so only x follows the base, and places it at z -2.
            pos.y = m_label.transform.parent.localPosition.y;
            pos.z = -2.0f;
            m_label.transform.parent.localPosition = pos;
        }
        ///////////////////////////////////////////////

        if (null != m_tutorialSprite)
        {

            // Follows the base with the tutorial pointer, 100 units below, while the sprite is
            // enabled.
            Vector3 pos = Camera.mainCamera.WorldToScreenPoint(transform.position);
            pos.x -= Screen.width / 2;

            if (null != m_tutorialSprite && m_tutorialSprite.enabled)
            {
                m_tutorialSprite.transform.localPosition = new Vector3(pos.x, -pos.y - 100f, 0);
            }
        }
    }


    /// <summary>
    /// Built once from the shader taken in InitHQ, so InitHQ must run before
    /// UpdateSoldierViewTexture first needs it.
    /// </summary>
    protected Material warfogInflunceMaterial
    {
        get
        {
            if (m_warfogInflunceMaterial == null)
            {
                m_warfogInflunceMaterial = new Material(m_warfogInflunceShader);
                // HideAndDontSave keeps the generated material out of saved scenes and out of
                // Resources.UnloadUnusedAssets, so it lives until destroyed.
                m_warfogInflunceMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_warfogInflunceMaterial;
        }
    }

    protected Material warfogTimeBlendMaterial
    {
        get
        {
            if (m_warfogTimeBlendMaterial == null)
            {
                // Same lazy creation and lifetime as the influence material, from the time-blend
                // shader.
                m_warfogTimeBlendMaterial = new Material(m_warfogTimeBlendShader);
                m_warfogTimeBlendMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_warfogTimeBlendMaterial;
        }
    }
    /// <summary>
    ///没有使用和丢弃的可视化技能  使用和丢弃需要HQ来维护
    /// </summary>
    public void OnUsingPlayerJiNengForView(PlayerSkillController skill, bool isAdd)
    {
        // Skills whose iSearchParty equals this base's party are ignored; only the others are
        // added to or removed from the view list.
        if (skill != null)
        {
            if (skill.iSearchParty != m_iParty)
            {
                if (isAdd)
                {
                    m_PlayerJinengList.Add(skill);
                }
                else
                {
                    m_PlayerJinengList.Remove(skill);
                }
            }
        }
    }
    /// <summary>
    /// 更新视野区域
    /// </summary>
    public void UpdateViewArea()
    {
        // Rebuilds both span lists from scratch each call. Rects use x only: y is the map's centre
        // z and height 0, and membership tests compare x alone.
        m_rectSkillViews.Clear();

        float center_z = (GirdManager.Mgr.Max_Z + GirdManager.Mgr.Min_Z) / 2;

        float center_x = (GirdManager.Mgr.Max_X + GirdManager.Mgr.Min_X) / 2;

        // The base's own crossing fixes which half of the map it is on, and that side decides
        // which edge the views start from.
        Vector3 heroPos = GirdManager.Mgr.GetCrossLinePos(m_CrossLineX, m_CrossLineZ);
        //计算英雄的前向视野

        float currentX = 0;
        bool isLeft = false;
        if (heroPos.x < center_x)//在地图左边
        {
            currentX = GirdManager.Mgr.Min_X;
            isLeft = true;
        }
        else
        {
            currentX = GirdManager.Mgr.Max_X;
        }
        int HeroViewDistenceCell = 30;
        Rect herorect = new Rect();
        if (isLeft)
        {
            // Left-side view runs from the left map edge to 30 cells past the base: with Min_X
            // -50, cellWidth 1 and the base at -40 it spans -50 to -10. The right side mirrors
            // this from the base minus 30 cells to Max_X.
            herorect = new Rect(GirdManager.Mgr.Min_X, center_z, heroPos.x + GirdManager.Mgr.cellWidth * HeroViewDistenceCell - GirdManager.Mgr.Min_X, 0);
        }
        else
        {
            herorect = new Rect(heroPos.x - GirdManager.Mgr.cellWidth * HeroViewDistenceCell, center_z, GirdManager.Mgr.Max_X - (heroPos.x - GirdManager.Mgr.cellWidth * HeroViewDistenceCell), 0);
        }

        m_rectHqViewArea = herorect;
        // Only in Normal play mode does the base's own view also join the skill span list, which
        // isOutWarfogForPlayerSkill tests.
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
        {
            m_rectSkillViews.Add(m_rectHqViewArea);
        }
        // Finds the soldier furthest toward the enemy: the largest x on the left side, the
        // smallest on the right, starting from the base's own x.
        float fMinX = heroPos.x;
        foreach (SoldierController sol in m_SoldierList)
        {
            if (sol == null)
            {
                continue;
            }
            if (isLeft)
            {
                if (sol.transform.position.x > fMinX)
                {
                    fMinX = sol.transform.position.x;
                }
            }
            else
            {
                if (sol.transform.position.x < fMinX)
                {
                    fMinX = sol.transform.position.x;
                }
            }
        }
        // Stays a default empty rect outside Normal mode; in Normal mode it is built from the
        // leading soldier when the Contains check fails, reaching 30 cells past that soldier.
        Rect rectSoldier = new Rect();
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
        {
            if (!m_rectHqViewArea.Contains(new Vector2(fMinX, center_z)))
            {
                if (isLeft)
                {
                    rectSoldier = new Rect(m_rectHqViewArea.xMin, center_z, fMinX + GirdManager.Mgr.cellWidth * HeroViewDistenceCell - GirdManager.Mgr.Min_X, 0);

                }
                else
                {
                    rectSoldier = new Rect(fMinX - GirdManager.Mgr.cellWidth * HeroViewDistenceCell, center_z, GirdManager.Mgr.Max_X - (fMinX - GirdManager.Mgr.cellWidth * HeroViewDistenceCell), 0);

                }
            }
        }
        // The view list always starts with this single soldier span, even when it is empty, before
        // the skill spans are merged in.
        m_rectViews.Clear();
        m_rectViews.Add(rectSoldier);
        //以上是一级视野 最基本的区域
        //以下开始计算 技能的额外视野区域
        foreach (PlayerSkillController skill in m_PlayerJinengList)
        {
            if (skill == null || skill.JnTemplate == null)
            {
                continue;
            }
            // Reveal radius is AMParam percent of a cell. The rect starts r before the skill and
            // is 4r wide, so r 2 at x 10 covers 8 to 16.
            float r = skill.JnTemplate.AMParam * GirdManager.Mgr.cellWidth / 100;

            float skillposX = skill.transform.position.x;

            Rect skillRect = new Rect(skillposX - r, center_z, r * 4, 0);
            List<int> removeIDs = new List<int>();
            // Collects every existing skill span that touches the new one; spans that merely share
            // an edge count as touching.
            for (int i = 0; i < m_rectSkillViews.Count; ++i)
            {
                Rect combineRect = m_rectSkillViews[i];
                if (skillRect.xMax < combineRect.xMin || skillRect.xMin > combineRect.xMax)
                {
                    continue;
                }
                removeIDs.Add(i);
            }
            if (removeIDs.Count == 0)
            {
                m_rectSkillViews.Add(skillRect);


            }
            else
            {
                // Touching spans are replaced by one covering them all: [0,5] plus a new [4,12]
                // becomes [0,12].
                float maxX = skillRect.xMax;
                float minX = skillRect.xMin;
                foreach (int id in removeIDs)
                {
                    Rect combR = m_rectSkillViews[id];
                    maxX = Mathf.Max(combR.xMax, maxX);
                    minX = Mathf.Min(combR.xMin, minX);
                }
                // Removes from the highest index down so the lower indices still point at the
                // right rects.
                for (int k = removeIDs.Count - 1; k >= 0; k--)
                {
                    m_rectSkillViews.RemoveAt(removeIDs[k]);
                }
                m_rectSkillViews.Add(new Rect(minX, center_z, maxX - minX, 0));
            }
        }

        // Merges each skill span into the view list by the same overlap-and-replace rule, so the
        // views end up as the base's soldier span plus all skill spans.
        foreach (Rect skill in m_rectSkillViews)
        {
            List<int> removeIDs = new List<int>();
            for (int i = 0; i < m_rectViews.Count; ++i)
            {
                Rect combineRect = m_rectViews[i];
                if (skill.xMax < combineRect.xMin || skill.xMin > combineRect.xMax)
                {
                    continue;
                }
                removeIDs.Add(i);
            }
            if (removeIDs.Count == 0)
            {
                m_rectViews.Add(skill);
            }
            else
            {
                float maxX = skill.xMax;
                float minX = skill.xMin;
                foreach (int id in removeIDs)
                {
                    Rect combR = m_rectViews[id];
                    maxX = Mathf.Max(combR.xMax, maxX);
                    minX = Mathf.Min(combR.xMin, minX);
                }
                for (int k = removeIDs.Count - 1; k >= 0; k--)
                {
                    m_rectViews.RemoveAt(removeIDs[k]);
                }
                m_rectViews.Add(new Rect(minX, center_z, maxX - minX, 0));
            }
        }
        // Both lists are sorted with ViewComparerRect after merging.
        ViewComparerRect vc = new ViewComparerRect();
        m_rectSkillViews.Sort(vc);
        m_rectViews.Sort(vc);
    }
    /// <summary>
    /// 针对玩家技能是否可以生成（水晶和小兵的规则一样）
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public bool isOutWarfogForPlayerSkill(Transform trans)
    {
        // True when the object's x lies strictly inside any skill span; an x exactly on an edge
        // counts as hidden.
        foreach (Rect r in m_rectSkillViews)
        {
            if (trans.position.x > r.xMin && trans.position.x < r.xMax)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 是否在已视野中
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool isOutWarfog(GameObject obj)
    {
        // True when the object's x lies strictly inside any view span; y and z are ignored.
        foreach (Rect r in m_rectViews)
        {
            if (obj.transform.position.x > r.xMin && obj.transform.position.x < r.xMax)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Same strict test as above for a raw x coordinate.
    /// </summary>
    public bool isOutWarfog(float x)
    {
        foreach (Rect r in m_rectViews)
        {
            if (x > r.xMin && x < r.xMax)
            {
                return true;
            }
        }
        return false;
    }

    
    /// <summary>
    /// Position of the soldier chosen in TFixedUpdate; it keeps its last value while no soldiers
    /// exist.
    /// </summary>
    Vector3 m_FirstSoldierPos = Vector3.zero;
    /// <summary>
    /// Re-finds the grid manager by object name and snaps the base to its crossing on both axes,
    /// keeping y.
    /// </summary>
    public void Refresh()
    {
        m_girdMgr = GameObject.Find("GirdMgr").GetComponent<GirdManager>();
        gameObject.transform.position = new Vector3(
            m_girdMgr.mLeftUpConer.x + m_CrossLineX * m_girdMgr.cellWidth,
            gameObject.transform.position.y,
            m_girdMgr.mLeftUpConer.z - m_CrossLineZ * m_girdMgr.cellWidth
            );
    }

    /// <summary>
    /// Hides the hero and drops a goldbox instance at the hero's position; a missing prefab is only
    /// logged.
    /// </summary>
    public void PlayGetBox()
    {
        if (m_Hero != null)
        {
            m_Hero.SetActiveRecursively(false);
        }
        UnityEngine.Object prefab = ResManager.Instance.LoadMainAsset("goldbox");
        if (prefab != null)
        {
            GameObject go = Instantiate(prefab) as GameObject;
            if (null != go)
            {
                go.transform.position = m_Hero.transform.position;
            }
        }
        else
        {
            HLog.LogError("PlayGetBox: NULL!");
        }
    }
    
    /// <summary>
    /// Clones a label template under the same parent, writes "+amount" into it and starts a tween
    /// that floats it up and fades it. The template itself never changes; a null template does
    /// nothing.
    /// </summary>
    private void FillLabel(GameObject go, int iCion)
    {
        if (null == go)
            return;

        GameObject goClone = Instantiate(go) as GameObject;
        goClone.transform.parent = go.transform.parent;
        goClone.transform.localPosition = go.transform.localPosition;
        goClone.transform.localRotation = UnityEngine.Quaternion.identity;

        TotemUILabel label = goClone.GetComponent<TotemUILabel>();
        label.SetText(new TotemString("+" + iCion));
        label.MakePixelPerfect();

        StartCoroutine(TweenLabel(goClone));
    }
        
    /// <summary>
    /// Moves the clone 80 units up and fades its alpha to 0 over 1.5 s, then destroys it.
    /// </summary>
    private IEnumerator TweenLabel(GameObject clone)
    {
        TotemUILabel label = clone.GetComponent<TotemUILabel>();

        Vector3 v = clone.transform.localPosition;
        v.y += 80;

        Color c = label.color;
        c.a = 0;

        TweenPosition tween = TweenPosition.Begin(clone, 1.5f, v);
        TweenColor.Begin(clone, 1.5f, c);

        yield return new WaitForSeconds(1.5f);

        Destroy(clone);
    }

    /// <summary>
    /// Pays iCount plus the capped growth bonus into both coin counters every tick while the base
    /// lives, and ends the loop at the first tick after death. resetDie or ResetAdd start it again.
    /// </summary>
    public IEnumerator AddMoney(float waitTime, int iCount)
    {
        // In a networked match without robots the period is measured on the server time slice so
        // all clients pay on the same schedule; otherwise local delays are used.
        bool isMulgame = !GameController.Instance.isRobotGame && GameController.Instance.CurGameMode == GameMode.eGM_MatchMode;
        int lastadd = 0;
        if(isMulgame)
        {
            lastadd = NetEventManager.ServerTimePiece;
        }
        while (true)
        {
            if (isMulgame)
            {
                // The cast applies before the multiply, so a period of 5.5 becomes 5000 units. The
                // loop polls every 0.4 s until that much server time has passed since the last
                // payout.
                while (NetEventManager.ServerTimePiece - lastadd < ((int)waitTime * 1000))
                {
                    yield return new myDelaySeconds(0.4f);
                }
                lastadd = NetEventManager.ServerTimePiece;
            }
            else
            {
                yield return new myDelaySeconds(waitTime);
            }
           // The growth bonus is capped only when a positive maximum exists: bonus 30 with maximum
           // 20 adds 20, so iCount 100 pays 120.
           int  ExCoin = (int)GetInGameGrowUpValue(eIGGJiNengType.eIGGJT_AddIncoming);
           int maxExCoin = (int)GetInGameGrowUpMaxValue(eIGGJiNengType.eIGGJT_AddIncoming);
            if (maxExCoin > 0)
            {
                ExCoin = Mathf.Min(maxExCoin, ExCoin);
            }

            if (!m_isDie)
            {
                // Coins goes through its cap while RealCoin does not, so after the cap is reached
                // the two counters drift apart.
                Coins += iCount + ExCoin;
                RealCoin += iCount + ExCoin;

                if (m_iSeat == GameController.Instance.LocalPlayer.Seat)
                {
                    if (null == m_resourceAddLabel)
                    {
                        m_resourceAddLabel = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/BottomLeft/Resource_Add");
                    }

                    // The popup shows only the base amount, not the growth bonus.
                    FillLabel(m_resourceAddLabel, iCount);
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Returns one tick's coin income with the same capped growth bonus AddMoney pays, without
    /// paying it.
    /// </summary>
    public int GetFixedMoneyIncoming()
    {
        int ExCoin = (int)GetInGameGrowUpValue(eIGGJiNengType.eIGGJT_AddIncoming);
        int maxExCoin = (int)GetInGameGrowUpMaxValue(eIGGJiNengType.eIGGJT_AddIncoming);
        if (maxExCoin > 0)
        {
            ExCoin = Mathf.Min(maxExCoin, ExCoin);
        }
        return (m_iPermoney + ExCoin);
    }
    /// <summary>
    /// A second income stream that ignores the base's death and stops only when the HUD reports
    /// game over. SourceStartAddMoney returns its id for StopAddMoney.
    /// </summary>
    public IEnumerator SourceAddMoney(float waitTime, int iCount)
    {
        while (true)
        {
            yield return new myDelaySeconds(waitTime);


            if (!uiHud.Instance.m_bGameOver)
            {
                Coins += iCount;
                RealCoin += iCount;

                if (m_iSeat == GameController.Instance.LocalPlayer.Seat)
                {
                    if (null == m_resourceAddLabel)
                    {
                        m_resourceAddLabel = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/Resource_Add");
                    }
                    FillLabel(m_resourceAddLabel, iCount);
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Adds mana to both counters every tick, capped at the maximum; it keeps running after death
    /// and exits once the game can no longer be played.
    /// </summary>
    public IEnumerator AddMofazhi(float waitTime, int iCount)
    {
        while (true)
        {
            yield return new myDelaySeconds(waitTime);

            if (GameController.Instance.CanPlay)
            {
                if (!m_isDie)
                {
                    // Each add is clamped at the cap: at 295 with +10 and cap 300 the result is
                    // 300, not 305.
                    m_iMofazhi = Mathf.Min(m_iMofazhi + iCount, m_iMaxMofazhi);
                    m_iRealMofazhi = Mathf.Min(m_iRealMofazhi + iCount, m_iMaxMofazhi);
                }
                else
                {
                    // A dead base regenerates twice as fast: +20 per tick for the default 10.
                    m_iMofazhi = Mathf.Min(m_iMofazhi + 2 * iCount, m_iMaxMofazhi);
                    m_iRealMofazhi = Mathf.Min(m_iRealMofazhi + 2 * iCount, m_iMaxMofazhi);
                }
            }
            else
            {
                break;
            }
        }
    }
    /// <summary>
    /// Clears the spawn list and binds the grid manager; the flag is set only when a grid manager
    /// exists, so later calls retry until it does.
    /// </summary>
    public void InitMapInfo()
    {
        m_SpwanLineCrossList.Clear();

        if (GirdManager.Mgr != null)
        {
            m_girdMgr = GirdManager.Mgr;
            if (m_girdMgr != null)
            {
                m_girdInfoLoaded = true;
            }
        }
    }

    

    /// <summary>
    /// Called through Invoke from OnAttack's tutorial step; it hides the sprite's whole parent
    /// subtree.
    /// </summary>
    private void DisableTutorialSprite()
    {
        m_tutorialSprite.transform.parent.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Applies one hit to the base. Returns true when this hit destroyed it or when damage was
    /// ignored because the base was already at zero, dead or the game already had a losing party;
    /// returns false when the base survives and in editor games.
    /// </summary>
    public bool OnAttack(float fAttackValue, float iHurt, GameObject attacker, SoldierSkillTemplate jiNeng, int iOwnerParty, int iOwnerSeat, bool isBaoji)
    {
        // The damage popup template is looked up on the first hit, and its trail renderer is
        // switched off once.
        if (null == m_label)
        {
            m_label = GameObject.Find("UI Root (2D)/HeadquarterAttack/fly");
            m_label.GetComponentInChildren<TrailRenderer>().enabled = false;
        }

        // Editor games ignore damage entirely.
        if (!GameController.Instance.isEditorGame)
        {
            // The raw damage is recomputed from the attack value before use; everything below uses
            // the returned amount.
            iHurt = GameConf.Instance.CalculateHQHurtWithXiangKe(fAttackValue, iHurt);

            if (jiNeng != null)
            {
                if (jiNeng.iTargetShowID > 0)
                {
                    PlayOnJnAttackedEffect(jiNeng.iTargetShowID);
                }
            }

            int iHp = Hp;

            // Damage applies only to a living base with Hp above 0 while no party has lost yet.
            if (iHp > 0 && false == m_isDie && GameController.Instance.FailedParty < 0)
            {
                int iHpPre = iHp;
                iHp -= (int)iHurt;

                // Screen x is centred here; y is centred only after the tutorial block, which
                // needs the uncentred y.
                Vector3 pos = Camera.mainCamera.WorldToScreenPoint(transform.position);
                pos.x -= Screen.width / 2;
                
                // During tutorial step 1600, the first hit on an enemy base shows a pointer at the
                // base, and the pointer is hidden after the step's duration divided by 1000.
                if (TutorialManager.Instance.IsDoingTutorial &&
                    TutorialManager.Instance.CurrentStep.StepID == 1600 &&
                    m_iParty != GameController.Instance.GetLocalPlayer().m_iParty)
                {
                    HLog.LogWarning("打敌方老家");
                    TutorialManager.Instance.FinshCurrentStep();

                    m_tutorialSprite = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/Top/Tutorial/Tutorial_click_3").GetComponent<UISprite>();
                    m_tutorialSprite.transform.localPosition = new Vector3(pos.x, -pos.y - 100f, 0);
                    m_tutorialSprite.enabled = true;
                    Transform parent = m_tutorialSprite.transform.parent;
                    parent.FindChild("Tutorial_black").GetComponent<UISprite>().enabled = true;
                    parent.FindChild("Tutorial_label").GetComponent<TotemUILabel>().SetText(new TotemString(TutorialManager.Instance.CurrentStep.Description));
                    Invoke("DisableTutorialSprite", TutorialManager.Instance.CurrentStep.Duration / 1000);

                    TutorialManager.Instance.FinshCurrentStep();
                }

                // Centres y as well, giving coordinates around the screen middle for the popup
                // parent.
                pos.y -= Screen.height / 2;

                // Every hit creates a new popup instance from the template under the same parent.
                GameObject fly = GameObject.Instantiate(m_label) as GameObject;
                fly.transform.parent = m_label.transform.parent;
                fly.transform.localPosition = Vector3.zero;
                fly.transform.localScale = Vector3.one;

                // A copy carries HUD_LabelFlash only when the template does. Without it, this hit
                // plus any stored damage is shown and the store is reset; with it, the damage is
                // only stored for a later popup.
                if (null == fly.GetComponent<HUD_LabelFlash>())
                {
                    if (Screen.width > 1024)
                    {
                        // Same whole-number scaling as Update: 2048 wide halves the position, and
                        // 1500 leaves it unchanged.
                        int index = (int)(Screen.width / 1024);
                        pos = pos / index;
                    }
                    if (m_iParty == 0)
                    {
                        pos.x -= 20;
                    }
                    else
                    {
                        pos.x += 20;
                    }
                    pos.z = -2.0f;
                    m_label.transform.parent.localPosition = pos;
                    m_hurt = m_hurt + (int)iHurt;
                    fly.transform.FindChild("code").GetComponent<TotemUILabel>().SetText(new TotemString("-" + m_hurt, Color.red));
                    m_hurt = 0;
                    HUD_LabelFlash hFlash = fly.AddComponent<HUD_LabelFlash>();
                    if (m_iParty == 0)
                    {
                        hFlash.flyHud(fly.transform.FindChild("code").GetComponent<TotemUILabel>(), false, "boom_02");
                    }
                    else
                    {
                        hFlash.flyHud(fly.transform.FindChild("code").GetComponent<TotemUILabel>(), false, "boom_01");
                    }
                }
                else
                {
                    m_hurt = m_hurt + (int)iHurt;
                }
                // Critical hits also start the status coroutine, which only checks the side's
                // toggle.
                if (isBaoji)
                {
                    StartCoroutine(addStatusFx(new TotemString(36000063).GetSystemString(), (int)iHurt));
                }
                // Hp never goes below 0: 200 Hp hit for 350 stores 0.
                iHp = Mathf.Max(iHp, 0);
                Hp = iHp;

                // A robot defender is pushed a state-change signal built with eHoldMoney and
                // eAttack.
                HiccupPlayer defender = GameController.Instance.getPlayerBySeat(m_iSeat);
                if (defender != null && defender.m_isRobot)
                {
                    defender.Robot.pushSignal(new RobotStatechangeSignal(0, eRobotStateType.eHoldMoney,
                    eRobotStateType.eAttack));
                }

                // The defeat path runs only on the hit that takes Hp to exactly 0; later hits hit
                // the guard above and return true.
                if (Hp == 0)    //水晶死亡判定
                {
                    PlayUISoundBrokenCrystal();
                    bool isfinal = true;
                    // The party loses only when every base of that party is at 0; with two bases
                    // of one party, the first to fall does not end the game.
                    List<HeadquarterController> hqlist = GameController.Instance.GetHeaderquarters(m_iParty);
                    foreach (HeadquarterController hq in hqlist)
                    {
                        if (hq.Hp > 0)
                        {
                            isfinal = false;
                            break;
                        }
                    }
                    if (isfinal)
                    {
                        GameController.Instance.FailedParty = m_iParty;
                    }
                    // Pending hero actions are dropped before death handling so none start on a
                    // destroyed base.
                    m_HeroActionQueue.Clear();
                    OnDie(attacker);
                    GameObject crash = null;
                    if (m_crashGameObject != null)
                    {
                        crash = ResManager.Instance.GetCachedGameObjectInMainAsset(ResManager.NAME_HERO_HORSE_CRASH[m_iParty]);
                    }
                    else
                    {
                        crash = m_crashGameObject;
                    }
                    if (null != crash)
                    {
                        crash.SetActiveRecursively(true);
                        crash.transform.position = gameObject.transform.position;
                        if (m_iParty == EnumPartyType.ePT_Right)
                        {
                            crash.transform.forward = new Vector3(0, 0, -1);
                        }
                        m_HeroHorse.SetActiveRecursively(false);
                    }
                    else
                    {
                        HLog.LogError("crash gameobject is null");
                    }
                    // The fight HUD mask turns on whenever a base is destroyed, not only on the
                    // final one.
                    uiAttachment.Instance.getFightHUD().SetMaskActive(true);
                    return true;
                }
                else
                {

                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        else
        {

            return false;
        }
    }

    /// <summary>
    /// Marks the base dead and credits the attacker's seat with a destroyed building. Single-player
    /// and tutorial games then end the match locally; other games send a death event instead.
    /// </summary>
    public void OnDie(GameObject attacker)
    {
        IsDie = true;
        // A non-null attacker must carry a SoldierController, because its Seat picks the player to
        // credit.
        if (attacker != null)
        {
            SoldierController ctrl = attacker.GetComponent<SoldierController>();
            GameController.Instance.getPlayerBySeat(ctrl.Seat).m_iDestroyBuilding++;
        }

        // Local games mark the real death at once and ask GameController to check the
        // crystal-destroyed win condition.
        if (GameController.Instance.IsSinglePlayer || GameController.Instance.IsTutorial || GameController.Instance.IsTutorialMatch)
        {
            IsRealDie = true;
            GameController.Instance.OnGameEndConditionCheck(
                NewAILevelTemplate.eWinCondition.eDestroyCrystal, 0, m_iParty, m_iSeat);

            CursorInfo.Instance.releasePickedSkill();
        }
        else
        {
            // Networked games return early when death messages are disabled; IsDie stays set
            // either way.
            if (!GameController.Instance.canSentDieMessage)
            {
                return;
            }
            NetEventHQDieMessage ev = (NetEventHQDieMessage)NetEvent.CreateNetEvent(NetEventID.ID_HQDIE);
            ev.m_iSeat = m_iSeat;
            ev.m_iParty = m_iParty;
            ev.m_iNetTime = NetEventManager.Instance.curTime;
            HLog.Log("SendNetEvent ID_HQDIE:" + m_iSeat + "AT:" + NetEventManager.Instance.curTime);
            NetEventManager.Instance.SendNetEvent(ev);
            // Robot games send a second copy of the event with the extra true flag passed to
            // SendNetEvent.
            if (GameController.Instance.isRobotGame)
            {
                NetEventHQDieMessage robotEv = (NetEventHQDieMessage)NetEvent.CreateNetEvent(NetEventID.ID_HQDIE);
                robotEv.m_iSeat = m_iSeat;
                robotEv.m_iParty = m_iParty;
                robotEv.m_iNetTime = NetEventManager.Instance.curTime;
                NetEventManager.Instance.SendNetEvent(robotEv, null, true);
            }

            // Only the local player's own base releases the skill held on the cursor.
            if (m_iSeat == GameController.Instance.GetLocalPlayer().Seat)
            {
                CursorInfo.Instance.releasePickedSkill();
            }
        }
    }
    /// <summary>
    /// Revives the base: clears the death flags, resets the seat's destroy count, plays an idle
    /// clip, refills health and mana, restarts income and unlocks spawning.
    /// </summary>
    public void resetDie()
    {
        if (m_isDie)
        {
            IsDie = false;
            // The destroy count of this base's own seat is reset, not the count of whoever
            // destroyed it.
            GameController.Instance.getPlayerBySeat(m_iSeat).m_iDestroyBuilding = 0;
        }

        if (m_HeroAnim != null)
        {
            if (m_HeroAnim.HasAnim("Idle"))
            {
                // Plays "Idle" when the hero has it, otherwise "Idle_1".
                m_HeroAnim.Play("Idle");
            }
            else
            {
                m_HeroAnim.Play("Idle_1");
            }
        }

        Hp = OriHp;

        Mofazhi = MaxMofazhi;
        RealMofazhi = MaxMofazhi;

        // Stops the old coroutines before starting new ones so income is never paid twice per
        // period.
        StopSelfAdd();
        m_iAddMoneyCoroutineID = myStartCoroutine(AddMoney(m_fPertime, m_iPermoney));
        m_iAddMofazhiCoroutineID = myStartCoroutine(AddMofazhi(m_iPertimemofa, m_iPermofazhi));

        LockCreateSoldier = false;

        IsRealDie = false;
    }
    /// <summary>
    /// Validates a spawn button press and sends it as a network event instead of building the
    /// soldier. Returns false for an empty slot or when no spawn crossing is free.
    /// </summary>
    public bool NetCreateSoldier(int iButtonID, int iSoldierIdx, bool isRobot)
    {

        if (!m_girdInfoLoaded)
        {
            InitMapInfo();
        }
        SoldierBaseInfo info = new SoldierBaseInfo();
        int tutorial_npcid = 0;
        // Offline single player outside the special modes, and the tutorial match mode, read the
        // local player's soldier list regardless of seat.
        if ((GameController.Instance.IsSinglePlayer &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Snipe &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_OfflineChallenge &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying &&
            GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen &&
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_WorldBoss) ||
            GameController.Instance.CurGameMode == GameMode.eGM_TutorialMatchMode)
        {
            info = GameController.Instance.GetLocalPlayer().SoldierBaseInfo_Array_Conf[iSoldierIdx];
        }
        else if (GameController.Instance.IsTutorial)
        {
            // Tutorial games use NPC ids instead of soldier infos, so info stays a blank instance
            // with soldier_id 0.
            tutorial_npcid = GameController.Instance.GetLocalPlayer().TutorialSoldierIDs[iSoldierIdx];
        }
        else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
        {
            info = GameController.Instance.getPlayerBySeat(m_iSeat).FuBen_SoldierBaseInfo_Array_Conf[iSoldierIdx];
        }
        else
        {
            info = GameController.Instance.getPlayerBySeat(m_iSeat).SoldierBaseInfo_Array_Conf[iSoldierIdx];
        }
        // Slot 0 means empty outside tutorials, and the request is rejected before any event is
        // sent.
        if (info.soldier_id == 0 && !GameController.Instance.IsTutorial)
        {
            return false;
        }

        if (GameController.Instance.IsTutorial)
        {
            NPCAttributeTemplate t = null;
            t = GameConf.Instance.GetNpcTemplateByID(tutorial_npcid);
            // Tutorial spawns are checked by NPC id, so CanCreatemonster reads width from the NPC
            // template.
            if (!CanCreatemonster(t.soldier_id, tutorial_npcid))
            {
                return false;
            }
        }
        else if (!CanCreatemonster(info.soldier_id, 0))
        {
            return false;
        }
        NetEventGameProduceSoldier ev = (NetEventGameProduceSoldier)NetEvent.CreateNetEvent(NetEventID.ID_PRODUCESOLDIER);
        ev.m_iSeat = m_iSeat;
        ev.m_iParty = m_iParty;
        // The event carries the NPC id in tutorials, but the slot index otherwise.
        if (GameController.Instance.IsTutorial)
        {
            ev.m_iSoldierID = tutorial_npcid;
        }
        else
        {
            ev.m_iSoldierID = iSoldierIdx;
        }
        ev.m_iButtonID = iButtonID;
        // The serial id is SeriNumGen * 4 + seat, so the four seats never produce the same id.
        ev.m_SeriId = SoldierController.SeriNumGen * 4 + m_iSeat;

        NetEventManager.Instance.SendNetEvent(ev, null, isRobot);

        return true;
    }

    public static GameObject CreateSoldierForEditorView(int iId, bool isMxdNpc)
    {

        HLog.Log("CreateSoldierForEditorView:" + iId);
        SoldierBaseAttributeTemplate template = null;
        SoldierAttribute att = null;

        if (!isMxdNpc)
        {
            template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(iId);
            if (att == null || template == null)
            {
                HLog.LogWarning("Cannot find SoldierBaseAttribute:" + iId);
                return null;
            }
        }
        else
        {
            // The MXD path converts an MXD NPC id to its soldier base template and builds
            // attributes from the NPC template; an unknown id returns null.
            NPCAttributeTemplate temp = GameConf.Conf3Instance.GetMXDNpcTemplateByID(iId);
            if (temp == null)
                return null;

            int typeID = temp.soldier_id;
            template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(temp.soldier_id);
            att = GameConf.Instance.GetSoldierAttributeByNPCAtt(temp);

        }

        GameObject obj = null;
        // A model id of 0 or less yields null without building anything.
        if (template.id_3d_model > 0)
        {
            obj = SoldierDoll.CreateSoldierDollById_CombineRes(template.id_3d_model);
            obj = Factory.CreateSoldierForEditorView(obj, att);
            SoldierController ctrl = obj.GetComponent<SoldierController>();
            ctrl.RefreshArmorAndWeapon(template.id_3d_model);
            ctrl.RefreshColor();
            ctrl.RealSpeed = ctrl.Movment.walkSpeed;
            ctrl.Init();
        }
        return obj;
    }
    //iSkinID用来覆盖原来的SkinID
    public static GameObject CreateSoldierForEditorView(int isoldierId, int iSkinID)
    {
        SoldierBaseAttributeTemplate template = null;
        SoldierAttribute att = null;
        // Builds a preview soldier at level 1; a positive iSkinID replaces the template's model
        // for the doll, while armour and weapons still come from the template's model.
        template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(isoldierId);
        att = GameConf.Instance.GetSoldierAttributeByIDAndLevel(isoldierId, 1);
        if (att == null || template == null)
        {
            HLog.LogWarning("Cannot find SoldierBaseAttribute:" + isoldierId);
            return null;
        }
        GameObject obj = null;
        if (template.id_3d_model > 0 || iSkinID > 0)
        {
            obj = SoldierDoll.CreateSoldierDollById_CombineRes(iSkinID > 0 ? iSkinID : template.id_3d_model);
            obj = Factory.CreateSoldierForEditorView(obj, att);
            SoldierController ctrl = obj.GetComponent<SoldierController>();
            ctrl.RefreshArmorAndWeapon(template.id_3d_model);
            ctrl.RefreshColor();
            
            ctrl.RealSpeed = ctrl.Movment.walkSpeed;
            ctrl.Init();
                
        }
        return obj;
    }
    /// <summary>
    /// Starts a soldier's path at this base's born node and fills its road pair, next node and next
    /// entrance for this seat and party. Nothing happens without a controller or a grid manager.
    /// </summary>
    public void RegisterPathInfo(SeekPathController ctrl)
    {
        if (ctrl != null)
        {
            if (GirdManager.Mgr != null)
            {
                if (m_SoldierBornNode == null)
                {
                    m_SoldierBornNode = GirdManager.Mgr.GetBornNode(GameController.Instance.MaxPlayers, m_iSeat, m_iParty);
                    HLog.Log("HQ GetBornNode GameController.Instance.MaxPlayers:" + GameController.Instance.MaxPlayers + " m_iSeat:" + m_iSeat + " m_iParty:" + m_iParty + " m_SoldierBornNode:" + m_SoldierBornNode);
                }

                ctrl.m_currentPathNode = m_SoldierBornNode;
                ctrl.m_currentPathNodePair = GirdManager.Mgr.GetCurrentRoadPair(m_iSeat, m_iParty, ctrl.m_currentPathNode.m_pathNodeData.m_iNodeID);
                ctrl.m_nextPathNode = GirdManager.Mgr.GetNextNode(m_iSeat, m_iParty, ctrl.m_currentPathNode.m_pathNodeData.m_iNodeID);
                ctrl.m_nextPathEntrance = GirdManager.Mgr.GetNextEnterance(m_iSeat, m_iParty, ctrl.m_currentPathNode.m_pathNodeData.m_iNodeID);
            }
        }
    }

    /// <summary>
    /// Takes the last pooled instance only while more than one remain, so the final entry stays
    /// behind as the model template. Returns null when the id is not pooled.
    /// </summary>
    private GameObject TryGetSoldierMeshFormPool(int iSkinID)
    {
        List<GameObject> soldierMeshs = null;
        if (m_SoldierMeshPool.TryGetValue(iSkinID, out soldierMeshs))
        {
            if (soldierMeshs.Count > 1)
            {
                GameObject ret = soldierMeshs[soldierMeshs.Count - 1];
                soldierMeshs.RemoveAt(soldierMeshs.Count - 1);
                return ret;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }


    //拿到 白模模板
    private GameObject TryGetSoldierMeshModel(int iSkinID)
    {
        // Returns the pooled template without removing it; otherwise the ResManager cache entry;
        // otherwise null. Callers clone the result instead of using it directly.
        List<GameObject> soldierMeshs = null;
        GameObject go;
        if (m_SoldierMeshPool.TryGetValue(iSkinID, out soldierMeshs))
        {
            if (soldierMeshs.Count > 0)
            {
                go = soldierMeshs[soldierMeshs.Count - 1];
                if (go != null)
                {
                    return go;
                }
            }
        }

        GameObject goFind = null;
        if (iSkinID > 0)
        {
            if (ResManager.Instance.HaveCachedSoldierGameObject(iSkinID))
            {
                goFind = ResManager.Instance.GetCachedSoldierGameObject(iSkinID);
            }

            if (goFind != null)
            {
                return goFind;
            }
        }


        return null;
    }

    public bool RecycleSoldierMesh(GameObject sol, int iSkinID, Vector3 vecOriScale)
    {
        if (sol == null)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Walks the transform tree and destroys every node tagged "JnShow" together with its children;
    /// a tagged node is not searched further.
    /// </summary>
    public void RemoveSoldierBodyEffect(Transform parent)
    {
        if (parent == null)
        {
            return;
        }

        if (parent.tag == "JnShow")
        {
            Destroy(parent.gameObject);
        }
        else
        {
            foreach (Transform tf in parent)
            {
                RemoveSoldierBodyEffect(tf);
            }
        }

    }


    /// <summary>
    /// Story-mode wrapper: moves the camera to the meteor spot and runs WaitSecond, which spawns
    /// the NPC after the drop animation. It returns true without spawning when isJuqing is false.
    /// </summary>
    public bool CreateSoldier(int iNpcId, bool bFree, bool isQueued, bool isJuqing)
    {

        if (isJuqing)
        {
            // This spot is overwritten by the three-argument CreateSoldier later when the story
            // mode is active, since that method picks its own spawn spot.
            juqingbornPos = new Vector3(-9, 3.2f, 0);
            seekPathPoint = GirdManager.m_instance.GetCrossLineByPos(juqingbornPos);
            HLog.Log("init yunshi fall" + seekPathPoint.x + "   " + seekPathPoint.y);
            CameraController gameCamera = Camera.mainCamera.GetComponent<CameraController>();
            gameCamera.ForceMoveSetPosition(juqingbornPos.x);
            StartCoroutine(WaitSecond(0, iNpcId, isQueued));
        }

        return true;

    }
    /// <summary>
    /// Plays the camera animation "C_ys", shows the SceneStone effect for its clip length plus 0.5
    /// s (or waits 3 s when the prefab is missing), spawns the soldier, and one second later
    /// releases the camera to x 5.
    /// </summary>
    private IEnumerator WaitSecond(float time, int soldierId, bool isqueued)
    {
        Animation ani = Camera.mainCamera.GetComponent<Animation>();
        ani.Play("C_ys");

        yield return new WaitForSeconds(0.5f);
        GameObject _stone = Resources.Load("SceneStone") as GameObject;
        if (_stone != null)
        {
            GameObject yunshi_animation = Instantiate(_stone) as GameObject;
            if (yunshi_animation == null) HLog.LogError("no animation attached");
            else yunshi_animation.transform.localPosition = juqingbornPos;

            TotemUISound sd = yunshi_animation.GetComponent<TotemUISound>();
            sd.PlaySound();
            float clip_length = yunshi_animation.transform.FindChild("yunshi_animation").GetComponent<Animation>().clip.length;
            HLog.LogError("=====clip_length======  " + clip_length + "   " + ani.clip.length);
            yield return new WaitForSeconds(clip_length + 0.5f);
            Destroy(yunshi_animation);
            _stone = null;
        }
        else
        {
            yield return new WaitForSeconds(3.0f);
        }



        // Unloading runs after the meteor object is destroyed and its prefab reference dropped, so
        // its assets can be freed.
        Resources.UnloadUnusedAssets();

        CreateSoldier(soldierId, false, isqueued);

        yield return new WaitForSeconds(1.0f);
        CameraController gameCamera = Camera.mainCamera.GetComponent<CameraController>();
        gameCamera.m_haveDrag = false;
        gameCamera.ForceMoveSetPosition(5);
        HLog.LogError("=====clip_length======  ");
    }
    /// <summary>
    /// Spawns an NPC by NPC id at a random free crossing from the spawn band. Returns false when
    /// the base is dead or locked, the game is not in play, the template is missing, no crossing is
    /// free, or the model cannot be built.
    /// </summary>
    public bool CreateSoldier(int iNpcId, bool bFree, bool isQueued)
    {
        HLog.Log("creat soldier");
        if (m_isDie || m_lockCreateSoldier || GameController.Instance.GameState != GameState.eGS_Playing)
        {
            return false;
        }

        if (!m_girdInfoLoaded)
        {
            InitMapInfo();
        }

        // Tutorial modes record every spawn request, even ones that fail the checks below.
        if (GameController.Instance.IsTutorial || GameController.Instance.CurGameMode == GameMode.eGM_TutorialMatchMode)
        {
            m_CreateRecord.Add(iNpcId);
        }

        NPCAttributeTemplate npcAtt = null;
        npcAtt = GameConf.Instance.GetNpcTemplateByID(iNpcId);

        if (npcAtt == null)
        {
            HLog.LogError("HeadquarterController CreateSoldier, no find npc attribute id = " + iNpcId);
            return false;
        }

        if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
        {
            // In story mode a boss uses one fixed spot, and other NPCs take the next of five spots
            // in turn.
            if (npcAtt.IsBoss)
            {
                juqingbornPos = new Vector3(-9, 3.2f, -3);
                seekPathPoint = GirdManager.m_instance.GetCrossLineByPos(juqingbornPos);
            }

            else
            {
                HLog.Log("======soliderNum=====" + soliderNum);
                switch (soliderNum)
                {
                    case 0:
                        juqingbornPos = new Vector3(10, 3.2f, 0);
                        seekPathPoint = GirdManager.m_instance.GetCrossLineByPos(juqingbornPos);
                        soliderNum += 1;
                        break;
                    case 1:
                        juqingbornPos = new Vector3(5, 3.2f, -6);
                        seekPathPoint = GirdManager.m_instance.GetCrossLineByPos(juqingbornPos);
                        soliderNum += 1;
                        break;
                    case 2:
                        juqingbornPos = new Vector3(5, 3.2f, -2);
                        seekPathPoint = GirdManager.m_instance.GetCrossLineByPos(juqingbornPos);
                        soliderNum += 1;
                        break;
                    case 3:
                        juqingbornPos = new Vector3(5, 3.2f, 2);
                        seekPathPoint = GirdManager.m_instance.GetCrossLineByPos(juqingbornPos);
                        soliderNum += 1;
                        break;
                    case 4:
                        juqingbornPos = new Vector3(5, 3.2f, 6);
                        seekPathPoint = GirdManager.m_instance.GetCrossLineByPos(juqingbornPos);
                        soliderNum += 1;
                        break;
                }
            }
        }

        int iid = npcAtt.soldier_id;


        SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npcAtt.soldier_id);
        SoldierAttribute attribute = null;
        // Attribute choice: a soldier multiplier above epsilon wins; otherwise a positive sum of
        // the three coefficients uses all four values; bosses and unscaled players get plain NPC
        // attributes.
        if (!npcAtt.IsBoss && m_XiaobingBeilv > TMath.Epsilon)
        {
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt, m_XiaobingBeilv);
        }
        else if (!npcAtt.IsBoss && (m_Liliangxishu + m_Zhilixishu + m_Tizhixishu) > float.Epsilon)
        {
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt, m_XiaobingBeilv, m_Liliangxishu, m_Zhilixishu, m_Tizhixishu);
        }
        else
        {
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt);
        }
        if (temp == null)
        {
            return false;
        }

        // This check also refills m_SpwanLineCrossList, which the random pick below reads; the
        // pick is valid only because this call comes first.
        if (!CanCreatemonster(iid, iNpcId))
        {
            // The local seat gets the cost added back to Coins; other seats with queuing on get
            // the NPC queued for retry in TFixedUpdate.
            if (GameController.Instance.LocalPlayer.Seat == m_iSeat)
            {
                Coins += temp.money_create_soldier;
            }
            else
            {
                if (isQueued)
                {
                    m_NpcProduceQueue.Enqueue(iNpcId);
                }
            }
            return false;
        }
        // Picks a random candidate with SelfRandomRange over 0 and Count - 1; a crossing with x or
        // y of 0 or less is rejected.
        Point place = (Point)m_SpwanLineCrossList[InGameTools.SelfRandomRange(0, m_SpwanLineCrossList.Count - 1)];
        if (place.x > 0 && place.y > 0)
        {
            // The cost is taken from Coins only for seats outside the local party, while RealCoin
            // always pays. Morale gains a fifth in integer division: a cost of 40 gives 8.
            if (!bFree)
            {
                if (GameController.Instance.LocalPlayer.Party != m_iParty)
                {
                    Coins -= temp.money_create_soldier;
                }
                RealCoin -= temp.money_create_soldier;
                HiccupPlayer hpt = GameController.Instance.getPlayerBySeat(m_iSeat);
                hpt.AddInGameMorale(temp.money_create_soldier / 5);
            }
            Vector3 bornPos = m_girdMgr.GetCrossLinePos(place.x, place.y);

            GameObject go = null;
            SoldierController ctrl = null;
            // Model order: a spare pooled instance, else a clone of the pooled template, else a
            // clone of a cached or newly built doll.
            if (temp.id_3d_model > 0)
            {
                GameObject mesh = TryGetSoldierMeshFormPool(temp.id_3d_model);
                GameObject model = TryGetSoldierMeshModel(temp.id_3d_model);
                if (mesh != null)
                {
                    go = mesh;
                    go.SetActiveRecursively(true);
                     go = Factory.Instance.CreateSoldierFromDoll(go, attribute, iNpcId, true);
                }
                else if (model != null)
                {
                    go = model;
                     go = (GameObject)GameObject.Instantiate(go);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, iNpcId,true);
                }
                else
                {
                    HLog.Log("Add New MonsterProto.at.SkinID:" + temp.id_3d_model);
                    GameObject old = null;
                    if (ResManager.Instance.HaveCachedSoldierGameObject(temp.id_3d_model))
                    {
                        old = ResManager.Instance.GetCachedSoldierGameObject(temp.id_3d_model);
                    }
                    else
                    {
                        old = SoldierDoll.CreateSoldierDollById_CombineRes(temp.id_3d_model);
                        // A newly built doll is cached in ResManager before the null check, so the
                        // cache can hold a null entry for that id.
                        ResManager.Instance.AddCacheSoldierGameObject(temp.id_3d_model, old);
                        if (old == null)
                        {
                            HLog.LogError(string.Format("Create monster fail,ModelId:{0}", temp.id_3d_model));
                            return false;
                        }
                    }
                    // The cached doll stays inactive as a source; only the clone is activated.
                    old.SetActiveRecursively(false);
                    go = (GameObject)Instantiate(old);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, iNpcId,true);
                }
                ctrl = go.GetComponent<SoldierController>();

                ctrl.RefreshArmorAndWeapon(temp.id_3d_model);

                bool isBoss = npcAtt.IsBoss;
                // Bosses get the boss effect attached to their body, with particle sizes scaled by
                // grid_size / 2 (grid_size 3 gives 1.5 times), and a positive NPC price replaces
                // the soldier's cost.
                if (isBoss)
                {
                    GameObject bossEffectGo = ResManager.Instance.GetCachedGameObjectInMainAsset("boss_sign_00");
                    GameObject bossGo = Instantiate(bossEffectGo) as GameObject;
                    bossGo.SetActiveRecursively(true);
                    if (bossGo != null)
                    {
                        bossGo.transform.parent = ctrl.myBodyTransform;
                        bossGo.transform.localPosition = Vector3.zero;
                        ParticleEmitter[] pe = bossGo.GetComponentsInChildren<ParticleEmitter>();
                        foreach (ParticleEmitter em in pe)
                        {
                            em.minSize *= (npcAtt.grid_size / 2.0f);
                            em.maxSize *= (npcAtt.grid_size / 2.0f);
                        }
                    }
                    if (npcAtt.price > 0)
                    {
                        ctrl.Attribute.money_create_soldier = npcAtt.price;
                    }
                }
            }
            else
            {
                HLog.LogError("iNpcId :" + iNpcId + " Does not has skinID!");
            }
            if (go != null)
            {
                if (npcAtt.body_scale > 0)
                {
                    // body_scale is a percentage: 120 enlarges the body to 1.2 times its current
                    // scale.
                    ctrl.myBodyTransform.localScale = ctrl.myBodyTransform.localScale * (float)npcAtt.body_scale / 100.0f;
                }

                // Story mode ignores the random crossing and places the soldier at the story spot
                // and its crossing.
                if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
                {
                    ctrl.myTransform.position = juqingbornPos;
                    ctrl.myBodyTransform.position = juqingbornPos;
                }
                else
                {
                    ctrl.myTransform.position = bornPos;
                    ctrl.myBodyTransform.position = bornPos;
                }

                ctrl.Party = m_iParty;
                ctrl.Seat = m_iSeat;

                // Party 0 soldiers are tagged "LeftMonster" and all others "RightMonster".
                if (m_iParty == 0)
                {
                    go.tag = "LeftMonster";
                }
                else
                {
                    go.tag = "RightMonster";
                }

                ctrl.RefreshColor();
                SeekPathController seekPathCtrl = go.GetComponent(typeof(SeekPathController)) as SeekPathController;
                seekPathCtrl.Party = m_iParty;
                
                if(GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
                {
                    seekPathCtrl.CastToCrossLine(seekPathPoint);
                }
                else 
                {
                    seekPathCtrl.CastToCrossLine(place);
                }
                // The path controller must be cast to its crossing and given the attributes before
                // RegisterPathInfo sets its route from the born node.
                seekPathCtrl.RefreshSoliderAtt(ctrl.Attribute);
                seekPathCtrl.CastInfoToGird2();
                RegisterPathInfo(seekPathCtrl);
                seekPathCtrl.iSeat = m_iSeat;

                AIController ai = go.GetComponent(typeof(AIController)) as AIController;
                ai.m_iParty = m_iParty;

                // The soldier joins this base's list before Init, so fog drawing and pruning see
                // it from the next tick.
                ctrl.startShowBloodBar();
                Soldiers.Add(ctrl);
                ctrl.BornTime = BehaviourMgr.fixedTime;
                ctrl.InitSoldierSoundConfig();
                ctrl.PlaySoldierSound(SoldierSoundType.SST_Born);
                ctrl.PlayerID = iNpcId; 

                SoldierStatisticItem item = GameController.Instance.GetSoldierStatistics(iid);
                item.m_iProduceCount++;
                GameController.Instance.getPlayerBySeat(m_iSeat).m_iProducSoldier++;

                if (ctrl.ShadowObj != null)
                {
                    // Shadows show only at quality levels up to Beautiful.
                    if (UnityEngine.QualitySettings.currentLevel <= QualityLevel.Beautiful)
                    {
                        ctrl.ShadowObj.active = true;
                    }
                    else
                    {
                        ctrl.ShadowObj.active = false;
                    }
                }

                // The scale is recorded after body_scale is applied, so OrignalScale includes that
                // enlargement.
                ctrl.OrignalScale = ctrl.myBodyTransform.localScale;
                ctrl.isNPC = true;
                ctrl.Init();
                if(npcAtt.IsBoss)
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.eInGame_PVE_CreateBoss,npcAtt);
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        // In story mode, creating a boss is reported to GameController.
        if(GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing && npcAtt.IsBoss)
        {
            GameController.Instance.hasCreatedBoss = true;
        }

        return true;
    }

    /// <summary>
    /// Spawns a soldier for a skill from an NPC template at a random free crossing, charging its
    /// cost unless bFree. Returns false on the same guards as the NPC-id overload.
    /// </summary>
    public bool CreateSoldier_SoldierJn(NPCAttributeTemplate npcAtt, bool bFree)
    {
        if (m_isDie || m_lockCreateSoldier || GameController.Instance.GameState != GameState.eGS_Playing)
        {
            return false;
        }
        if (!m_girdInfoLoaded)
        {
            InitMapInfo();
        }

        if (GameController.Instance.IsTutorial || GameController.Instance.CurGameMode == GameMode.eGM_TutorialMatchMode)
        {
            m_CreateRecord.Add(npcAtt.ID);
        }

        if (npcAtt == null)
        {
            return false;
        }
        int iid = npcAtt.soldier_id;
        HLog.Log("npcAtt.typeID:" + npcAtt.soldier_id);
        SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npcAtt.soldier_id);
        SoldierAttribute attribute = null;

        if (!npcAtt.IsBoss && m_XiaobingBeilv > TMath.Epsilon)
        {
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt, m_XiaobingBeilv);
        }
        else if (!npcAtt.IsBoss && m_Liliangxishu > float.Epsilon)
        {
            // This variant takes the full-coefficient path only when the first coefficient alone
            // is positive, unlike the NPC-id overload, which tests the sum of all three.
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt, m_XiaobingBeilv, m_Liliangxishu, m_Zhilixishu, m_Tizhixishu);
        }
        else
        {
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt);
        }

        if (temp == null)
        {
            return false;
        }

        if (attribute == null)
        {
            return false;
        }

        // Refills the spawn candidates from the NPC template; the random pick below depends on
        // this call coming first.
        if (!CanCreatemonster(npcAtt))
        {
            return false;
        }
        Point place = (Point)m_SpwanLineCrossList[InGameTools.SelfRandomRange(0, m_SpwanLineCrossList.Count - 1)];
        if (place.x > 0 && place.y > 0)
        {
            if (!bFree)
            {
                if (GameController.Instance.LocalPlayer.Party != m_iParty)
                {
                    Coins -= temp.money_create_soldier;
                }
                RealCoin -= temp.money_create_soldier;
                HiccupPlayer hpt = GameController.Instance.getPlayerBySeat(m_iSeat);
                hpt.AddInGameMorale(temp.money_create_soldier / 5);
            }
            Vector3 bornPos = m_girdMgr.GetCrossLinePos(place.x, place.y);

            GameObject go = null;
            SoldierController ctrl = null;
            if (temp.id_3d_model > 0)
            {
                GameObject mesh = TryGetSoldierMeshFormPool(temp.id_3d_model);
                GameObject model = TryGetSoldierMeshModel(temp.id_3d_model);
                if (mesh != null)
                {
                    go = mesh;
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, 0, true);
                }
                else if (model != null)
                {
                    go = model;
                    go = (GameObject)GameObject.Instantiate(go);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, 0, true);
                }
                else
                {
                    HLog.Log("Add New MonsterProto.at.SkinID:" + temp.id_3d_model);
                    GameObject old = SoldierDoll.CreateSoldierDollById_CombineRes(temp.id_3d_model);
                    old.SetActiveRecursively(false);
                    go = (GameObject)Instantiate(old);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, 0, true);
                }
                // The object is activated again after the factory call.
                go.SetActiveRecursively(true);
                ctrl = (SoldierController)go.GetComponent(typeof(SoldierController));

                ctrl.RefreshArmorAndWeapon(temp.id_3d_model);
                bool isBoss = npcAtt.IsBoss;
                if (isBoss)
                {
                    GameObject bossEffectGo = ResManager.Instance.GetCachedGameObjectInMainAsset("boss_sign_00");
                    GameObject bossGo = Instantiate(bossEffectGo) as GameObject;
                    bossGo.SetActiveRecursively(true);
                    if (bossGo != null)
                    {
                        bossGo.transform.parent = ctrl.myBodyTransform;
                        bossGo.transform.localPosition = Vector3.zero;
                        ParticleEmitter[] pe = bossGo.GetComponentsInChildren<ParticleEmitter>();
                        foreach (ParticleEmitter em in pe)
                        {
                            em.minSize *= ( npcAtt.grid_size / 2.0f );
                            em.maxSize *= (npcAtt.grid_size / 2.0f);
                        }
                    }
                    if (npcAtt.price > 0)
                    {
                        ctrl.Attribute.money_create_soldier = npcAtt.price;
                    }
                }
            }
            else
            {
                HLog.LogError("iNpcId :" + npcAtt.ID + " Does not has skinID!");
            }
           
            
            if (go != null)
            {
                if (npcAtt.body_scale > 0)
                {
                    ctrl.myBodyTransform.localScale = ctrl.myBodyTransform.localScale * (float)npcAtt.body_scale / 100.0f;
                }
                ctrl.myTransform.position = bornPos;
                ctrl.myBodyTransform.position = bornPos;
                ctrl.Party = m_iParty;
                ctrl.Seat = m_iSeat;

                if (m_iParty == 0)
                {
                    go.tag = "LeftMonster";
                }
                else
                {
                    go.tag = "RightMonster";
                }
                ctrl.RefreshColor();
                SeekPathController seekPathCtrl = go.GetComponent(typeof(SeekPathController)) as SeekPathController;
                seekPathCtrl.Party = m_iParty;
                seekPathCtrl.CastToCrossLine(place);
                seekPathCtrl.RefreshSoliderAtt(ctrl.Attribute);
                seekPathCtrl.CastInfoToGird2();
                RegisterPathInfo(seekPathCtrl);
                seekPathCtrl.iSeat = m_iSeat;

                AIController ai = go.GetComponent(typeof(AIController)) as AIController;
                ai.m_iParty = m_iParty;
                ctrl.startShowBloodBar();
                Soldiers.Add(ctrl);
                ctrl.BornTime = BehaviourMgr.fixedTime;
                ctrl.InitSoldierSoundConfig();
                ctrl.PlaySoldierSound(SoldierSoundType.SST_Born);
                ctrl.PlayerID = npcAtt.ID;
                SoldierStatisticItem item = GameController.Instance.GetSoldierStatistics(iid);
                item.m_iProduceCount++;
                GameController.Instance.getPlayerBySeat(m_iSeat).m_iProducSoldier++;
                if (ctrl.ShadowObj != null)
                {
                    if (UnityEngine.QualitySettings.currentLevel <= QualityLevel.Beautiful)
                    {
                        ctrl.ShadowObj.active = true;
                    }
                    else
                    {
                        ctrl.ShadowObj.active = false;
                    }
                }

                ctrl.OrignalScale = ctrl.myBodyTransform.localScale;
                ctrl.Init();
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 技能参与的兵种生成 可以调整生命值， 位置 和 方向
    /// </summary>
    /// <param name="npcAtt"></param>
    /// <returns></returns>
    public SoldierController CreateSoldier_SoldierJn_Spesic(NPCAttributeTemplate npcAtt, int blood, Point CrossLine, float Height, Vector3 Dir, bool hasJn)
    {
        // Spawns a skill soldier at a given crossing with an optional health override and facing.
        // No cost is charged and the spawn band is not used, but a free-crossing check still runs.
        if (m_isDie || m_lockCreateSoldier || GameController.Instance.GameState != GameState.eGS_Playing)
        {
            return null;
        }
        if (!m_girdInfoLoaded)
        {
            InitMapInfo();
        }


        if (GameController.Instance.IsTutorial || GameController.Instance.CurGameMode == GameMode.eGM_TutorialMatchMode)
        {
            m_CreateRecord.Add(npcAtt.ID);
        }

        if (npcAtt == null)
        {
            return null;
        }
        int iid = npcAtt.soldier_id;
        HLog.Log("npcAtt.typeID:" + npcAtt.soldier_id);
        SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npcAtt.soldier_id);
        SoldierAttribute attribute = null;

        if (!npcAtt.IsBoss && m_XiaobingBeilv > TMath.Epsilon)
        {
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt, m_XiaobingBeilv);
        }
        else if (!npcAtt.IsBoss && m_Liliangxishu > float.Epsilon)
        {
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt, m_XiaobingBeilv, m_Liliangxishu, m_Zhilixishu, m_Tizhixishu);
        }
        else
        {
            attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt);
        }

        if (temp == null)
        {
            return null;
        }


        // This check refills m_SpwanLineCrossList but the list is not read here; the soldier goes
        // to the given crossing.
        if (!CanCreatemonster(npcAtt))
        {
            return null;
        }
        Point place = CrossLine;
        if (place.x > 0 && place.y > 0)
        {
            Vector3 bornPos = m_girdMgr.GetCrossLinePos(place.x, place.y);
            GameObject go = null;
            SoldierController ctrl = null;
            if (temp.id_3d_model > 0)
            {
                GameObject mesh = TryGetSoldierMeshFormPool(temp.id_3d_model);
                GameObject model = TryGetSoldierMeshModel(temp.id_3d_model);
                if (mesh != null)
                {
                    go = mesh;
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, 0, hasJn);
                }
                else if (model != null)
                {

                    go = model;
                    go = (GameObject)GameObject.Instantiate(go);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, 0, hasJn);
                }
                else
                {

                    HLog.Log("Add New MonsterProto.at.SkinID:" + temp.id_3d_model);
                    GameObject old = SoldierDoll.CreateSoldierDollById_CombineRes(temp.id_3d_model);
                    old.SetActiveRecursively(false);
                    go = (GameObject)Instantiate(old);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, 0, hasJn);

                }
                ctrl = go.GetComponent<SoldierController>();
                // Without hasJn the soldier is flagged IsFenShen.
                if (!hasJn)
                {
                    ctrl.IsFenShen = true;
                }
                ctrl.RefreshArmorAndWeapon(temp.id_3d_model);


                bool isBoss = npcAtt.IsBoss;
                if (isBoss)
                {
                    GameObject bossEffectGo = ResManager.Instance.GetCachedGameObjectInMainAsset("boss_sign_00");
                    GameObject bossGo = Instantiate(bossEffectGo) as GameObject;
                    bossGo.SetActiveRecursively(true);
                    if (bossGo != null)
                    {
                        bossGo.transform.parent = ctrl.myBodyTransform;
                        bossGo.transform.localPosition = Vector3.zero;
                        ParticleEmitter[] pe = bossGo.GetComponentsInChildren<ParticleEmitter>();
                        foreach (ParticleEmitter em in pe)
                        {
                            em.minSize *= (npcAtt.grid_size / 2.0f);
                            em.maxSize *= (npcAtt.grid_size / 2.0f);
                        }
                    }
                    if (npcAtt.price > 0)
                    {
                        ctrl.Attribute.money_create_soldier = npcAtt.price;
                    }
                }
            }
            else
            {
                HLog.LogError("iNpcId :" + npcAtt.ID + " Does not has skinID!");
            }
            if (go != null)
            {
                if (npcAtt.body_scale > 0)
                {
                    ctrl.myBodyTransform.localScale = ctrl.myBodyTransform.localScale * (float)npcAtt.body_scale / 100.0f;
                }
                ctrl.myTransform.position = bornPos;
                ctrl.myBodyTransform.position = bornPos;
                ctrl.Party = m_iParty;
                ctrl.Seat = m_iSeat;

                if (m_iParty == 0)
                {
                    go.tag = "LeftMonster";
                }
                else
                {
                    go.tag = "RightMonster";
                }
                ctrl.RefreshColor();
                SeekPathController seekPathCtrl = go.GetComponent(typeof(SeekPathController)) as SeekPathController;
                seekPathCtrl.Party = m_iParty;
                seekPathCtrl.CastToCrossLine(place);
                seekPathCtrl.RefreshSoliderAtt(ctrl.Attribute);
                seekPathCtrl.CastInfoToGird2();
                RegisterPathInfo(seekPathCtrl);
                seekPathCtrl.iSeat = m_iSeat;

                AIController ai = go.GetComponent(typeof(AIController)) as AIController;
                ai.m_iParty = m_iParty;
                HLog.Log("soldierController.HP" + ctrl.HP);
                // A blood value of 0 or less keeps the health the attributes gave.
                if (blood > 0)
                {
                    ctrl.HP = blood;
                }


                // Both the root and the body turn to the given direction.
                ctrl.myTransform.forward = Dir;
                ctrl.myBodyTransform.forward = Dir;

                ctrl.startShowBloodBar();
                Soldiers.Add(ctrl);
                ctrl.BornTime = BehaviourMgr.fixedTime;
                ctrl.InitSoldierSoundConfig();
                ctrl.PlaySoldierSound(SoldierSoundType.SST_Born);
                ctrl.PlayerID = npcAtt.ID;
                SoldierStatisticItem item = GameController.Instance.GetSoldierStatistics(iid);
                item.m_iProduceCount++;
                GameController.Instance.getPlayerBySeat(m_iSeat).m_iProducSoldier++;
                if (ctrl.ShadowObj != null)
                {
                    if (UnityEngine.QualitySettings.currentLevel <= QualityLevel.Beautiful)
                    {
                        ctrl.ShadowObj.active = true;
                    }
                    else
                    {
                        ctrl.ShadowObj.active = false;
                    }
                }

                ctrl.OrignalScale = ctrl.myBodyTransform.localScale;
                ctrl.Init();

                return ctrl;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Places an existing soldier info at the first free crossing found by the column search, with
    /// the given health and no cost, for example when a soldier is moved back home.
    /// </summary>
    public bool ForceCreateSoldier(SoldierBaseInfo info, int iInfoIdx,int blood)
    {
        // FindPlaceToCreatemonster returns null when nothing is found, so a null result must be
        // handled before x and y are read.
        Point place = FindPlaceToCreatemonster(info.soldier_id);
        if (place.x > 0 && place.y > 0)
        {
            Vector3 bornPos = m_girdMgr.GetCrossLinePos(place.x, place.y);

            GameObject go = null;
            SoldierController ctrl = null;
            SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);
            if (temp.id_3d_model > 0)
            {
                GameObject mesh = TryGetSoldierMeshFormPool(temp.id_3d_model);
                GameObject model = TryGetSoldierMeshModel(temp.id_3d_model);
                if (mesh != null)
                {
                    go = mesh;
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, true);
                }
                else if (model != null)
                {
                    go = model;
                    go = (GameObject)GameObject.Instantiate(go);
                    go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, true);
                }
                else
                {
                    go = SoldierDoll.CreateSoldierDollById_CombineRes(temp.id_3d_model);
                    go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, true);
                }
                ctrl = go.GetComponent<SoldierController>();
                ctrl.RefreshArmorAndWeapon(temp.id_3d_model);
            }
            if (go)
            {
                ctrl.myTransform.position = bornPos;
                ctrl.myBodyTransform.position = bornPos;
                ctrl.Party = m_iParty;
                ctrl.Seat = m_iSeat;

                if (m_iParty == 0)
                {
                    go.tag = "LeftMonster";
                }
                else
                {
                    go.tag = "RightMonster";
                }
                ctrl.RefreshColor();
                SeekPathController seekPathCtrl = go.GetComponent(typeof(SeekPathController)) as SeekPathController;
                seekPathCtrl.Party = m_iParty;
                seekPathCtrl.CastToCrossLine(place);
                seekPathCtrl.RefreshSoliderAtt(ctrl.Attribute);
                seekPathCtrl.CastInfoToGird2();
                RegisterPathInfo(seekPathCtrl);
                seekPathCtrl.iSeat = m_iSeat;

                AIController ai = go.GetComponent(typeof(AIController)) as AIController;
                ai.m_iParty = m_iParty;

                ctrl.startShowBloodBar();
                Soldiers.Add(ctrl);
                ctrl.BornTime = BehaviourMgr.fixedTime;
                ctrl.InitSoldierSoundConfig();
                ctrl.PlaySoldierSound(SoldierSoundType.SST_Born);
                ctrl.PlayerID = iInfoIdx;
                // Health is always overwritten here, even with 0.
                ctrl.HP = blood;
                ctrl.OrignalScale = ctrl.myBodyTransform.localScale;
                ctrl.Init();
                HLog.Log(ctrl.ActorIDString + " Be Translated to Home at time:" + NetEventManager.Instance.curTime);
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Public entry for info-based spawns; it passes isEnqueue true, so a blocked request is
    /// refunded when eligible and queued.
    /// </summary>
    public SoldierController CreateSoldier(SoldierBaseInfo info, int iInfoIdx, bool bFree, int seriId)
    {
        return CreateSoldier(info, iInfoIdx, bFree, true, seriId);
    }
    /// <summary>
    /// The internal form used by the queue retry with isEnqueue false. Unlike the NPC paths it does
    /// not check the game state.
    /// </summary>
    SoldierController CreateSoldier(SoldierBaseInfo info, int iInfoIdx, bool bFree, bool isEnqueue,int seriId)
    {
        if (m_isDie || m_lockCreateSoldier)
        {
            return null;
        }

        if (!m_girdInfoLoaded)
        {
            InitMapInfo();
        }

        SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);
        // When no spawn point is free on the first attempt, the cost is refunded to the local
        // party's or a robot's Coins. The request is then queued so that TFixedUpdate retries it on a later tick.
        if (!CanCreatemonster(info.soldier_id, 0))
        {
            if (isEnqueue && (GameController.Instance.LocalPlayer.Party == m_iParty ||
                GameController.Instance.getPlayerBySeat(m_iSeat).m_isRobot))
            {
                Coins += temp.money_create_soldier;
            }
            if (isEnqueue)
            {
                m_BaseInfoProduceQueue.Enqueue(new CreateSoldierUnit(info, iInfoIdx, bFree));
            }
            return null;
        }

        if (GameController.Instance.IsTutorial || GameController.Instance.CurGameMode == GameMode.eGM_TutorialMatchMode)
        {
            m_CreateRecord.Add(info.soldier_id);
        }
        // Each spawn that passes the crossing check uses up one charge of the spawn point skill.
        if (m_SetCreatePointSkill != null)
        {
            m_SetCreatePointSkill.UseTimes--;
        }
        // Takes the first candidate. In the band scan that is the first free row in the order
        // centre, one up, one down and so on; in skill mode it is the single spiral result.
        Point place = (Point)m_SpwanLineCrossList[0];

        if (place.x > 0 && place.y > 0)
        {
            if (!bFree)
            {
                // Coins is reduced here for a remote, non-robot seat and for any queued retry; RealCoin is always
                // reduced. Morale gains a fifth of the cost in integer division, so a cost of 53
                // gives 10.
                if (!isEnqueue || (GameController.Instance.LocalPlayer.Party != m_iParty
                    && !GameController.Instance.getPlayerBySeat(m_iSeat).m_isRobot))
                {
                    Coins -= temp.money_create_soldier;
                }
                RealCoin -= temp.money_create_soldier;
                HiccupPlayer hpt = GameController.Instance.getPlayerBySeat(m_iSeat);
                hpt.AddInGameMorale(temp.money_create_soldier / 5);
            }
            Vector3 bornPos = m_girdMgr.GetCrossLinePos(place.x, place.y);

            GameObject go = null;
            SoldierController ctrl = null;
            if (temp.id_3d_model > 0)
            {
                GameObject mesh = TryGetSoldierMeshFormPool(temp.id_3d_model);
                GameObject model = TryGetSoldierMeshModel(temp.id_3d_model);
                if (mesh != null)
                {
                    go = mesh;
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, true);
                }
                else if (model != null)
                {
                    go = model;
                    go = (GameObject)GameObject.Instantiate(go);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, true);
                }
                else
                {
                    go = SoldierDoll.CreateSoldierDollById_CombineRes(temp.id_3d_model);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, true);
                }
                ctrl = go.GetComponent<SoldierController>();
                // Soldiers of the local party play effect 90054 when they appear.
                if (GameController.Instance.LocalPlayer.Party == m_iParty)
                {
                    ctrl.PlayOnJnAttackedEffect(90054,ctrl);
                }
                ctrl.RefreshArmorAndWeapon(temp.id_3d_model);
            }
            if (go)
            {
                ctrl.SeriId = seriId;
                ctrl.myTransform.position = bornPos;
                ctrl.myBodyTransform.position = bornPos;
                ctrl.Party = m_iParty;
                ctrl.Seat = m_iSeat;

                if (m_iParty == 0)
                {
                    go.tag = "LeftMonster";
                }
                else
                {
                    go.tag = "RightMonster";
                }
                ctrl.RefreshColor();
                SeekPathController seekPathCtrl = go.GetComponent(typeof(SeekPathController)) as SeekPathController;
                seekPathCtrl.Party = m_iParty;
                seekPathCtrl.CastToCrossLine(place);
                seekPathCtrl.RefreshSoliderAtt(ctrl.Attribute);
                seekPathCtrl.CastInfoToGird2();
                RegisterPathInfo(seekPathCtrl);
                seekPathCtrl.iSeat = m_iSeat;

                AIController ai = go.GetComponent(typeof(AIController)) as AIController;
                ai.m_iParty = m_iParty;

                ctrl.startShowBloodBar();
                Soldiers.Add(ctrl);
                ctrl.BornTime = BehaviourMgr.fixedTime;
                ctrl.InitSoldierSoundConfig();
                ctrl.PlaySoldierSound(SoldierSoundType.SST_Born);
                ctrl.PlayerID = iInfoIdx;
                SoldierStatisticItem item = null;

                // In WorldBoss mode only the local seat's spawns are counted in the soldier
                // statistics.
                if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
                {
                    if (m_iSeat == GameController.Instance.LocalPlayer.Seat)
                    {
                        item = GameController.Instance.GetSoldierStatistics(info.soldier_id);
                        item.m_iProduceCount++;
                        SoldierAttackStatistic attackItem = GameController.Instance.GetSoldierAttackStatistic(info.soldier_id);
                    }
                }
                else
                {
                    item = GameController.Instance.GetSoldierStatistics(info.soldier_id);
                    item.m_iProduceCount++;
                }
                GameController.Instance.getPlayerBySeat(m_iSeat).m_iProducSoldier++;

                // With a spawn point skill set, the soldier's path is reset to the node pair
                // containing its crossing instead of the born node chosen by RegisterPathInfo.
                if (SetCreatePointSkill != null)
                {
                    //search the node
                    KeyValuePair<int, int> nodePair = GirdManager.m_instance.FindCurrentNodePairByPoint(m_iParty,m_iSeat,place);
                    //set the node
                    ctrl.mySeekPathController.ResetAll(nodePair.Key, nodePair.Value);
                }

                if (ctrl.ShadowObj != null)
                {
                    if (UnityEngine.QualitySettings.currentLevel <= QualityLevel.Beautiful)
                    {
                        ctrl.ShadowObj.active = true;
                    }
                    else
                    {
                        ctrl.ShadowObj.active = false;
                    }
                }

                ctrl.OrignalScale = ctrl.myBodyTransform.localScale;
                ctrl.Init();
                // Only the local party sets and plays the soldier's creation sound.
                if (GameController.Instance.LocalPlayer.Party == m_iParty)
                {
                    HLog.LogError("[CTX]--------- CreateSoldier  name: " + new TotemString(temp.soldier_name_ID).GetSystemString() + "  sound: " + temp.CreateSoldierSound);
                    ctrl.SoldierCreateSoundName = temp.CreateSoldierSound;
                    ctrl.PlaySoldierCreateSound();
                }

                
                return ctrl;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Adds a coin reward rounded down to a multiple of ten to both counters and shows a popup. 57
    /// adds 50; 9 passes the positive check but adds 0 and shows "+0".
    /// </summary>
    public void OnReceiveMoney(int iCoin)
    {
        if (iCoin > 0)
        {
            iCoin = (iCoin / 10) * 10;

            Coins += iCoin;
            RealCoin += iCoin;

            if (null == m_goldAddLabel)
            {
                m_goldAddLabel = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/Bottom/Gold_Add");
            }
            FillLabel(m_goldAddLabel, iCoin);
        }
    }

    /// <summary>
    /// Searches column by column from the spawn point toward the enemy for the first crossing the
    /// soldier's half-width fits on. Returns null without a grid, without a template, or after 400
    /// checks.
    /// </summary>
    public Point FindPlaceToCreatemonster(int iId)
    {
        if (GirdManager.Mgr == null)
        {
            return null;
        }
        SoldierBaseAttributeTemplate temp = null;

        HiccupPlayer hp = GameController.Instance.getPlayerBySeat(m_iSeat);
        // AI owners and tutorials pass an NPC id, which is converted to its soldier base id; human
        // owners pass the soldier base id directly.
        if (hp is AIPlayerController || GameController.Instance.IsTutorial)
        {
            //从NPCid到SoldierID是id的转换
            NPCAttributeTemplate tempNPCtemp = null;
            tempNPCtemp = GameConf.Instance.GetNpcTemplateByID(iId);
            if (tempNPCtemp == null)
            {
                return null;
            }
            temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(tempNPCtemp.soldier_id);

        }
        else
        {
            temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(iId);
        }

        if (null != temp)
        {
            int iWidth = 0;
            int ix = 0, z = 0;
            if (m_iParty == EnumPartyType.ePT_Right)
            {
                // Right party starts half a body width past the spawn column and moves +x per
                // column; the left party mirrors this toward -x.
                ix = temp.width_body / 2 + m_iCreateXPoint;
                while (iWidth < 400)
                {
                    // Rows run from centre minus half-height up to but not including centre plus
                    // half-height. With half-height 5 that is 10 rows per column, so the 400-check
                    // limit covers 40 columns.
                    for (z = m_iCreateZPoint - m_iCreateHalfWidth; z < m_iCreateZPoint + m_iCreateHalfWidth; z++)
                    {
                        iWidth++;
                        if (GirdManager.Mgr.canMoveOnCrossLine(ix, z, temp.width_body / 2))
                        {
                            return new Point(ix, z);
                        }
                    }
                    ix++;
                }
            }
            else
            {
                ix = m_iCreateXPoint - temp.width_body / 2;
                while (iWidth < 400)
                {
                    for (z = m_iCreateZPoint - m_iCreateHalfWidth; z < m_iCreateZPoint + m_iCreateHalfWidth; z++)
                    {
                        iWidth++;
                        if (GirdManager.Mgr.canMoveOnCrossLine(ix, z, temp.width_body / 2))
                        {
                            return new Point(ix, z);
                        }
                    }
                    ix--;
                }
            }
        }
        else
        {
            return null;
        }
        return null;
    }


    /// <summary>
    /// Fills m_SpwanLineCrossList with free crossings for an NPC template and returns whether any
    /// were found. The spawn methods read this list right after, so do not call anything that
    /// clears it in between.
    /// </summary>
    public bool CanCreatemonster(NPCAttributeTemplate npctemp)
    {
        if (GirdManager.Mgr == null)
        {
            return false;
        }
        int ix = 0;
        int iy = 0;

        SoldierBaseAttributeTemplate temp = null;

        if (npctemp == null)
        {
            return false;
        }

        temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npctemp.soldier_id);

        if (temp == null)
        {
            return false;
        }
        // Cleared first, so a false result always leaves the list empty.
        m_SpwanLineCrossList.Clear();
        //如果参与产生点的受控生成
        if (m_SetCreatePointSkill != null && m_SetCreatePointSkill.UseTimes > 0 )
        {
            // With a charged spawn point skill, crossings are tested in a square spiral from the
            // skill's grid position, and the first fit is the only candidate.
            ix = m_SetCreatePointSkill.m_GridPos.x;
            iy = m_SetCreatePointSkill.m_GridPos.y;

            int iWidth = 0;
            //螺旋步长 正是走方向
            int  cellstep = 1, direction = 1;
            bool isHorizontal = true;
            //当前已经走的步数
            int current_step = 0;
            // Spiral order from (x,y): (x,y), (x+1,y), (x+1,y+1), (x,y+1), (x-1,y+1), (x-1,y),
            // (x-1,y-1), and so on; legs grow by one after each vertical leg and the direction
            // flips. At most 100 crossings are tested.
            while (iWidth < 100)
            {
                iWidth++;
                if (GirdManager.Mgr.canMoveOnCrossLine(ix, iy, temp.width_body / 2))
                {
                    m_SpwanLineCrossList.Add(new Point(ix, iy));
                    break;
                }
                else
                {
                    if (isHorizontal)
                    {
                        ix = ix + cellstep;
                    }
                    else
                    {
                        iy = iy + cellstep;
                    }
                    //走一步
                    current_step ++;
                    //全部走完 2次一方向
                    if (isHorizontal )
                    {
                        if (current_step == direction )
                        {
                            isHorizontal = false;
                            current_step = 0;
                        }
                    }
                    else
                    {
                        if (current_step == direction)
                        {
                            isHorizontal = true;
                            current_step = 0;
                            direction = direction + 1;
                            //reverse
                            cellstep = cellstep * -1;
                        }  
                    }   
                }
            }
        }
        else
        {
            // The NPC's grid_size, when positive, sets the footprint; otherwise the soldier body
            // width is used.
            int width = 0;
            if (npctemp != null && npctemp.grid_size > 0)
            {
                width = npctemp.grid_size;
            }
            else
            {
                width = temp.width_body;
            }

            // The spawn column sits half the footprint toward the enemy: footprint 4 with spawn
            // column 20 gives 22 for the right party and 18 for the left.
            if (m_iParty == EnumPartyType.ePT_Right)
            {
                ix = width / 2 + m_iCreateXPoint;
            }
            else
            {
                ix = m_iCreateXPoint - width / 2;
            }
            //先考虑是否会超过边界
            int index = m_iCreateZPoint;
            int leftIndex = m_iCreateZPoint - 1;
            //决定是往右边找还是往左边找
            int step = 1;
            // Rows alternate outward from the centre and every free row is kept. With centre 10
            // and half-height 2 the order is 10, 9, 11, 8, 12, and the band holds 2 × half-height
            // + 1 rows.
            while (leftIndex >= m_iCreateZPoint - m_iCreateHalfWidth || index <= m_iCreateZPoint + m_iCreateHalfWidth)
            {
                if (step > 0)
                {
                    iy = index;
                    ++index;

                }
                else
                {
                    iy = leftIndex;
                    --leftIndex;
                }
                step = -step;
                if (GirdManager.Mgr.canMoveOnCrossLine(ix, iy, width / 2))
                {

                    m_SpwanLineCrossList.Add(new Point(ix, iy));
                }
                // Once one side of the band is used up, stepping is forced toward the side that
                // still has rows.
                if (leftIndex < m_iCreateZPoint - m_iCreateHalfWidth)
                {
                    step = 1;
                }
                else
                    if (index > m_iCreateZPoint + m_iCreateHalfWidth)
                    {
                        step = -1;
                    }


            }

        }
        if (m_SpwanLineCrossList.Count > 0)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Fills m_SpwanLineCrossList for a soldier base id or NPC id and returns whether any crossing
    /// fits. AI owners and tutorials ignore iId and resolve inpcID instead, so both ids must match
    /// the owner type.
    /// </summary>
    public bool CanCreatemonster(int iId, int inpcID)
    {
        if (GirdManager.Mgr == null)
        {
            return false;
        }
        int ix = 0;
        int iy = 0;

        SoldierBaseAttributeTemplate temp = null;

        HiccupPlayer hp = GameController.Instance.getPlayerBySeat(m_iSeat);
        if (hp is AIPlayerController || GameController.Instance.IsTutorial)
        {
            NPCAttributeTemplate tempNPCtemp = null;
            tempNPCtemp = GameConf.Instance.GetNpcTemplateByID(inpcID);
            if (tempNPCtemp == null)
            {
                return false;
            }
            temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(tempNPCtemp.soldier_id);
        }
        else
        {
            temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(iId);
        }
        NPCAttributeTemplate temp2 = null;
        // A positive NPC id also supplies grid_size for the footprint, which overrides the body
        // width as in the other overload.
        if (inpcID > 0)
        {
            temp2 = GameConf.Instance.GetNpcTemplateByID(inpcID);
        }
        if (null == temp)
        {
			HLog.Log("soldier_base_attribute == null");
            return false;
        }
        // Cleared before any search, so a missing grid or template returns false with the previous
        // candidates still in place, while a failed search returns false with the list empty.
        m_SpwanLineCrossList.Clear();

        //走技能的逻辑路线
        if ( m_SetCreatePointSkill != null && m_SetCreatePointSkill.UseTimes > 0)
        {

            // Same square spiral as the NPC-template overload, limited to 100 tests and keeping
            // only the first fit.
            ix = m_SetCreatePointSkill.m_GridPos.x;
            iy = m_SetCreatePointSkill.m_GridPos.y;

            int iWidth = 0;

            int cellstep = 1, direction = 1;
            bool isHorizontal = true;
            int current_step = 0;
            while (iWidth < 100)
            {
                iWidth++;
                if (GirdManager.Mgr.canMoveOnCrossLine(ix, iy, temp.width_body / 2))
                {
                    m_SpwanLineCrossList.Add(new Point(ix, iy));
                    break;
                }
                else
                {
                    if (isHorizontal)
                    {
                        ix = ix + cellstep;
                    }
                    else
                    {
                        iy = iy + cellstep;
                    }
                    //走一步
                    current_step++;
                    //全部走完
                    if (isHorizontal)
                    {
                        if (current_step == direction)
                        {
                            isHorizontal = false;
                            current_step = 0;
                        }

                    }
                    else
                    {
                        if (current_step == direction)
                        {
                            isHorizontal = true;
                            current_step = 0;
                            direction = direction + 1;
                            //随着步长的增大 move反转
                            cellstep = cellstep * -1;
                        }

                    }
                }
            }
        }
        else
        {

            // Same footprint choice, column offset and alternating row scan as the NPC-template
            // overload.
            int width = 0;
            if (temp2 != null && temp2.grid_size > 0)
            {
                width = temp2.grid_size;
            }
            else
            {
                width = temp.width_body;
            }

            if (m_iParty == EnumPartyType.ePT_Right)
            {
                ix = width / 2 + m_iCreateXPoint;
            }
            else
            {
                ix = m_iCreateXPoint - width / 2;
            }
            //先考虑是否会超过边界
            int index = m_iCreateZPoint;
            int leftIndex = m_iCreateZPoint - 1;
            int iStep = 1;
            while (leftIndex >= m_iCreateZPoint - m_iCreateHalfWidth || index <= m_iCreateZPoint + m_iCreateHalfWidth)
            {
                if (iStep > 0)
                {
                    iy = index;
                    ++index;
                }
                else
                {
                    iy = leftIndex;
                    --leftIndex;
                }
                iStep = -iStep;
                if (GirdManager.Mgr.canMoveOnCrossLine(ix, iy, width / 2))
                {
                    m_SpwanLineCrossList.Add(new Point(ix, iy));
                }
                if (leftIndex < m_iCreateZPoint - m_iCreateHalfWidth)
                {
                    iStep = 1;
                }
                else
                {
                    if (index > m_iCreateZPoint + m_iCreateHalfWidth)
                    {
                        iStep = -1;
                    }
                }

            }
        }
        if (m_SpwanLineCrossList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Yields the time value once, then spawns with hasJn and appendPlayer both true at the given
    /// crossing.
    /// </summary>
    public IEnumerator DelayCreateSoldierSpesic(int time, SoldierBaseInfo info, int iInfoIdx
            , int blood, Point CrossLine, float Height, Vector3 Dir)
    {
        yield return time;
        CreateSoldierSpesic(info, iInfoIdx, blood, CrossLine, Height, Dir, true, true);
    }
    /// <summary>
    /// Builds a soldier from an info at a given crossing, with optional health and facing, without
    /// cost, queue or free-crossing check. appendPlayer decides whether the owning player is passed
    /// to the factory.
    /// </summary>
    public SoldierController CreateSoldierSpesic(SoldierBaseInfo info, int iInfoIdx
            , int blood, Point CrossLine, float Height, Vector3 Dir, bool hasJn, bool appendPlayer)
    {
        if (!m_girdInfoLoaded)
        {
            InitMapInfo();
        }
        // A fully empty info is logged but still processed; the template lookup below then decides
        // whether anything is built.
        if (info.soldier_id == 0 && info.user_soldier_id == 0)
        {
            HLog.LogError("-.-    ft a");
        }
        SoldierBaseAttributeTemplate temp = null;
        temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);
        if (temp == null)
            return null;

        Point place = CrossLine;
        if (place.x > 0 && place.y > 0)
        {
            Vector3 bornPos = m_girdMgr.GetCrossLinePos(place.x, place.y);

            GameObject go = null;
            SoldierController ctrl = null;
            if (temp.id_3d_model > 0)
            {
                GameObject mesh = TryGetSoldierMeshFormPool(temp.id_3d_model);
                GameObject model = TryGetSoldierMeshModel(temp.id_3d_model);
                if (mesh != null)
                {
                    go = mesh;
                    go.SetActiveRecursively(true);
                    if (appendPlayer)
                        go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, hasJn);
                    else
                        go = Factory.Instance.CreateSoldierFromDoll(go, null, info, iInfoIdx, hasJn);

                }
                else if (model != null)
                {
                    // The pooled template is activated just long enough to clone it and then
                    // deactivated again, so the pool source stays inactive.
                    go = model;
                    go.SetActiveRecursively(true);
                    go = (GameObject)GameObject.Instantiate(go);
                    if (appendPlayer)
                        go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, hasJn);
                    else
                        go = Factory.Instance.CreateSoldierFromDoll(go,  null, info, iInfoIdx, hasJn);
                    model.SetActiveRecursively(false);

                }
                else
                {
                    // When the doll cannot be built, model id 59 is built instead so a soldier
                    // still appears.
                    go = SoldierDoll.CreateSoldierDollById_CombineRes(temp.id_3d_model);
                    if (go == null)
                    {
                        HLog.LogError("特殊逻辑做安全判断。原因是找不到对应模型，应该是没有预加载，此时默认使用牛头人的模型  找不到的模型id： " + temp.id_3d_model);
                        go = SoldierDoll.CreateSoldierDollById_CombineRes(59);
                    }
                    go.SetActiveRecursively(true);
                    if (appendPlayer)
                        go = Factory.Instance.CreateSoldierFromDoll(go, m_hiccup_player, info, iInfoIdx, hasJn);
                    else
                        go = Factory.Instance.CreateSoldierFromDoll(go, null, info, iInfoIdx, hasJn);
                }
                ctrl = go.GetComponent<SoldierController>();
                ctrl.RefreshArmorAndWeapon(temp.id_3d_model);
            }
            // Without hasJn the soldier is flagged IsFenShen before the null check on the object.
            if (!hasJn)
            {
                ctrl.IsFenShen = true;
            }
            if (go)
            {

                ctrl.myTransform.position = bornPos;
                ctrl.myBodyTransform.position = bornPos;
                ctrl.Party = m_iParty;
                ctrl.Seat = m_iSeat;
                if (m_iParty == 0)
                {
                    go.tag = "LeftMonster";
                }
                else
                {
                    go.tag = "RightMonster";
                }
                ctrl.RefreshColor();
                SeekPathController seekPathCtrl = go.GetComponent(typeof(SeekPathController)) as SeekPathController;
                seekPathCtrl.Party = m_iParty;
                seekPathCtrl.CastToCrossLine(place);
                seekPathCtrl.RefreshSoliderAtt(ctrl.Attribute);
                seekPathCtrl.CastInfoToGird2();
                RegisterPathInfo(seekPathCtrl);
                seekPathCtrl.iSeat = m_iSeat;
                ctrl.PlayerID = iInfoIdx;
                AIController ai = go.GetComponent(typeof(AIController)) as AIController;
                ai.m_iParty = m_iParty;
                // Positive blood overrides the soldier's starting health; 0 keeps it.
                if (blood > 0)
                {
                    ctrl.HP = blood;
                }


                // Only the root transform is turned here; the body is left as built.
                go.transform.forward = Dir;
                ctrl.startShowBloodBar();
                Soldiers.Add(ctrl);
                ctrl.InitSoldierSoundConfig();
                if (ctrl.ShadowObj != null)
                {
                    if (UnityEngine.QualitySettings.currentLevel <= QualityLevel.Beautiful)
                    {
                        ctrl.ShadowObj.active = true;
                    }
                    else
                    {
                        ctrl.ShadowObj.active = false;
                    }
                }

                ctrl.OrignalScale = ctrl.myBodyTransform.localScale;
                ctrl.Init();
                return ctrl;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Yields the time value once, then spawns the NPC through the NPC-id CreateSoldierSpesic
    /// overload with hasJn true.
    /// </summary>
    public IEnumerator DelayCreateSoldierSpesic(int time, int iNpcId
            , int blood, Point CrossLine, float Height, Vector3 Dir, bool hasJn)
    {
        yield return time;
        CreateSoldierSpesic(iNpcId, blood, CrossLine, Height, Dir, true);
    }
    /// <summary>
    /// 技能导致创建 创建时候区位置 不一样 没有血条
    /// 这个由于带快表 buff没有赋值，因此区分开来  
    /// </summary>
    /// <param name="iNpcId"></param>
    /// <param name="blood"></param>
    /// <param name="CrossLine"></param>
    /// <param name="Height"></param>
    /// <param name="Dir"></param>
    /// <param name="hasJn"></param>
    /// <param name="effect"></param>
    public void  CreateSoldierSpesicForTrapCreate(int iNpcId ,int blood, Point CrossLine, float Height, Vector3 Dir, bool hasJn, SoldierSkillTemplate.JnEffect effect)
    {
        // The facing is +x for the right party and -x for every other party.
        int param = m_iParty == EnumPartyType.ePT_Right ? 1 : -1;
        Point initPoint = CrossLine;
        // The free crossing is searched with the NPC id in ParamsValue[0] to size the footprint,
        // starting from the trap's crossing.
        Point child = findCanCreateSoldierCross(initPoint,effect.ParamsValue[0]);
        Vector3 Diraction = new Vector3(param, 0, 0);

        HLog.LogWarning("bornCross = " + child.x + " y = " + child.y);
        // In networked matches without robots only the local seat sends the trap spawn event, and
        // the other clients do nothing here.
        if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && !GameController.Instance.isRobotGame)
        {
            if (m_iSeat == GameController.Instance.LocalPlayer.Seat)
            {
                NetEventTrapCreate Ev = (NetEventTrapCreate)NetEvent.CreateNetEvent(NetEventID.ID_SKILLTRAPCREATE);
                Ev.m_iSeat = m_iSeat;
                Ev.m_iParty = m_iParty;
                Ev.m_iSoldierID = effect.Params[0];
                Ev.BornX = child.x;
                Ev.BornY = child.y;
                Ev.Dir = param;
                // The serial id interleaves seats: SeriNumGen 7 with seat 1 gives 29, and with
                // seat 0 gives 28.
                Ev.m_SeriId = SoldierController.SeriNumGen * 4 + m_iSeat;

                NetEventManager.Instance.SendNetEvent(Ev, null, false);
            }
        }
        else
        {

            // Offline or robot games build the NPC from Params[0] at once with default health.
            CreateSoldierSpesic(effect.Params[0], 0, child, 0, Diraction, true);
        }

    }

    /// <summary>
    /// 螺旋式向四周扩散 寻找未被封锁的点，找不到则返回出生点。
    /// </summary>
    /// <param name="bornCross"></param>
    /// <param name="soldierID"></param>
    /// <returns></returns>
    private Point findCanCreateSoldierCross(Point bornCross, int soldierID)
    {

        // Square spiral search for a crossing that fits the NPC's body width. Returns the start
        // crossing after 100 misses and null when either template is missing.
        int ix = bornCross.x;
        int iz = bornCross.y;
        int iWidth = 0;
        //螺旋步长 正是走方向
        int cellstep = 1, direction = 1;
        bool isHorizontal = true;
        //当前已经走的步数
        int current_step = 0;

        NPCAttributeTemplate tempNPCtemp = GameConf.Instance.GetNpcTemplateByID(soldierID);

        if (tempNPCtemp == null)
        {
            HLog.LogError("cant find npctemp for soldierId:" + soldierID);
            return null;
        }
        SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(tempNPCtemp.soldier_id);
        if (temp == null)
        {
            HLog.LogError("cant find npctemp for soldierId:" + soldierID + ",innerId:" + tempNPCtemp.soldier_id);
            return null;
        }
        // The start crossing is the default result when no fit is found within the limit.
        Point returnPoint = bornCross;
        while (iWidth < 100)
        {
            iWidth++;
            if (GirdManager.Mgr.canMoveOnCrossLine(ix, iz, temp.width_body / 2))
            {
                returnPoint = new Point(ix, iz);
                break;
            }
            else
            {
                if (isHorizontal)
                {
                    ix = ix + cellstep;
                }
                else
                {
                    iz = iz + cellstep;
                }
                //走一步
                current_step ++;
                //全部走完 2次一方向
                if (isHorizontal )
                {
                    if (current_step == direction )
                    {
                        isHorizontal = false;
                        current_step = 0;
                    }
                }
                else
                {
                    if (current_step == direction)
                    {
                        isHorizontal = true;
                        current_step = 0;
                        direction = direction + 1;
                        //reverse
                        cellstep = cellstep * -1;
                    }  
                }   
            }
        }
        return returnPoint;
    }
    /// <summary>
    /// Builds an NPC by id at a given crossing with optional health and facing, without cost or
    /// free-crossing check. Returns null when the base is dead or locked, the crossing has x or y
    /// of 0 or less, or the NPC is unknown.
    /// </summary>
    public SoldierController CreateSoldierSpesic(int iNpcId, int blood, Point CrossLine, float Height, Vector3 Dir, bool hasJn = true)
    {
        if (m_isDie || m_lockCreateSoldier)
        {
            return null;
        }
        if (!m_girdInfoLoaded)
        {
            InitMapInfo();
        }

        // The crossing must have x and y above 0, otherwise nothing is built.
        Point place = CrossLine;
 
        if (place.x > 0 && place.y > 0)
        {
            Vector3 bornPos = m_girdMgr.GetCrossLinePos(place.x, place.y);

            NPCAttributeTemplate npcAtt = null;

            npcAtt = GameConf.Instance.GetNpcTemplateByID(iNpcId);
            
            HLog.LogWarning(" == null " + (npcAtt == null));

            if (npcAtt == null)
            {
                return null;
            }
            int iid = npcAtt.soldier_id;

            SoldierBaseAttributeTemplate temp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npcAtt.soldier_id);
            SoldierAttribute attribute = null;

            if (!npcAtt.IsBoss && m_XiaobingBeilv > TMath.Epsilon)
            {
                attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt, m_XiaobingBeilv);
            }
            else if (!npcAtt.IsBoss && (m_Liliangxishu + m_Zhilixishu + m_Tizhixishu) > float.Epsilon)
            {
                attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt, m_XiaobingBeilv,m_Liliangxishu,m_Zhilixishu,m_Tizhixishu);
            }
            else
            {
                attribute = GameConf.Instance.GetSoldierAttributeByNPCAtt(npcAtt);
            }

            GameObject go = null;
            SoldierController ctrl = null;
            if (temp.id_3d_model > 0)
            {
                GameObject mesh = TryGetSoldierMeshFormPool(temp.id_3d_model);
                GameObject model = TryGetSoldierMeshModel(temp.id_3d_model);
                if (mesh != null)
                {
                    go = mesh;
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, iNpcId, hasJn);
                }
                else if (model != null)
                {
                    go = model;
                    go = (GameObject)GameObject.Instantiate(go);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, iNpcId, hasJn);
                }
                else
                {
                    go = SoldierDoll.CreateSoldierDollById_CombineRes(temp.id_3d_model);
                    go.SetActiveRecursively(true);
                    go = Factory.Instance.CreateSoldierFromDoll(go, attribute, iNpcId, hasJn);
                }

                ctrl = (SoldierController)go.GetComponent(typeof(SoldierController));
                ctrl.RefreshArmorAndWeapon(temp.id_3d_model);

                bool isBoss = npcAtt.IsBoss;
                // Soldiers created without hasJn are flagged IsFenShen.
                if (!hasJn)
                {
                    ctrl.IsFenShen = true;
                }
                if (isBoss)
                {
                    GameObject bossEffectGo = ResManager.Instance.GetCachedGameObjectInMainAsset("boss_sign_00");
                    GameObject bossGo = Instantiate(bossEffectGo) as GameObject;
                    bossGo.SetActiveRecursively(true);
                    if (bossGo != null)
                    {
                        bossGo.transform.parent = ctrl.myBodyTransform;
                        bossGo.transform.localPosition = Vector3.zero;
                        ParticleEmitter[] pe = bossGo.GetComponentsInChildren<ParticleEmitter>();
                        foreach (ParticleEmitter em in pe)
                        {
                            em.minSize *= (npcAtt.grid_size / 2.0f);
                            em.maxSize *= (npcAtt.grid_size / 2.0f);
                        }
                    }
                    if (npcAtt.price > 0)
                    {
                        ctrl.Attribute.money_create_soldier = npcAtt.price;
                    }
                }
            }
            if (go)
            {
                if (npcAtt.body_scale > 0)
                {
                    ctrl.myBodyTransform.localScale = ctrl.myBodyTransform.localScale * (float)npcAtt.body_scale / 100.0f;
                }
                ctrl.myTransform.position = bornPos;
                ctrl.myBodyTransform.position = bornPos;
                ctrl.Party = m_iParty;
                ctrl.Seat = m_iSeat;

                if (m_iParty == 0)
                {
                    go.tag = "LeftMonster";
                }
                else
                {
                    go.tag = "RightMonster";
                }
                ctrl.RefreshColor();
                SeekPathController seekPathCtrl = go.GetComponent(typeof(SeekPathController)) as SeekPathController;
                seekPathCtrl.Party = m_iParty;
                seekPathCtrl.CastToCrossLine(place);
                seekPathCtrl.RefreshSoliderAtt(ctrl.Attribute);
                seekPathCtrl.CastInfoToGird2();
                RegisterPathInfo(seekPathCtrl);
                seekPathCtrl.iSeat = m_iSeat;
                ctrl.PlayerID = iNpcId;
                AIController ai = go.GetComponent(typeof(AIController)) as AIController;
                ai.m_iParty = m_iParty;
                if (blood > 0)
                {
                    ctrl.HP = blood;
                }


                ctrl.myTransform.forward = Dir;
                ctrl.myBodyTransform.forward = Dir;
                ctrl.startShowBloodBar();
                Soldiers.Add(ctrl);
                ctrl.InitSoldierSoundConfig();
                if (ctrl.ShadowObj != null)
                {
                    if (UnityEngine.QualitySettings.currentLevel <= QualityLevel.Beautiful)
                    {
                        ctrl.ShadowObj.active = true;
                    }
                    else
                    {
                        ctrl.ShadowObj.active = false;
                    }
                }

                ctrl.OrignalScale = ctrl.myBodyTransform.localScale;
                ctrl.isNPC = true;
                ctrl.Init();

                return ctrl;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Sets both coin counters and replaces the income stream: the old coroutine stops, and a new
    /// one starts only for a non-zero amount per tick. Coins still passes through its cap.
    /// </summary>
    public void CtrlHQMoney(int CurrentMoney, float Pertime, int Permoney)
    {
        Coins = CurrentMoney;
        RealCoin = CurrentMoney;
        myStopCoroutine(m_iAddMoneyCoroutineID);
        if (Permoney != 0)
        {
            m_iAddMoneyCoroutineID = myStartCoroutine(AddMoney(Pertime, Permoney));
        }
    }

    /// <summary>
    /// Freezes this base's living soldiers at game end. When this side won, each soldier plays a
    /// staggered victory idle: the first at 1.0 s, the third at 1.4 s.
    /// </summary>
    public void OnGameEndLock(bool isWin)
    {
        float delay = 0.2f;
        int soldiercount = 0;
        foreach (SoldierController s in Soldiers)
        {
            if (s != null && s != null && !s.IsDie)
            {
                s.LockUpdate = true;
                if (isWin)
                {
                    s.myAnimationController.DelayPlay("Idle_2", 1.0f + delay * soldiercount);
                    s.myAnimationController.DelayPlayQueued("Idle_Weak", 1.0f + delay * soldiercount);
                    soldiercount++;
                }
            }

        }
    }
    /// <summary>
    /// Starts the game-over-bound income stream and returns its id, which the caller must keep to
    /// stop it with StopAddMoney.
    /// </summary>
    public int SourceStartAddMoney(float Pertime, int Permoney)
    {

        return myStartCoroutine(SourceAddMoney(Pertime, Permoney));
    }
    public void StopAddMoney(int iAddMoneyCoroutineID)
    {
        myStopCoroutine(iAddMoneyCoroutineID);
    }

    public void StopAddMofazhi(int iAddMofazhiCoroutineID)
    {
        myStopCoroutine(iAddMofazhiCoroutineID);
    }
    /// <summary>
    /// Stops both self-started regenerators by their stored ids.
    /// </summary>
    public void StopSelfAdd()
    {
        myStopCoroutine(m_iAddMoneyCoroutineID);
        myStopCoroutine(m_iAddMofazhiCoroutineID);
    }
    /// <summary>
    /// Restarts coin and mana regeneration with the current periods and amounts, stopping the old
    /// pair first.
    /// </summary>
    public void ResetAdd()
    {
        StopSelfAdd();

        m_iAddMoneyCoroutineID = myStartCoroutine(AddMoney(m_fPertime, m_iPermoney));
        m_iAddMofazhiCoroutineID = myStartCoroutine(AddMofazhi(m_iPertimemofa, m_iPermofazhi));
    }
    /// <summary>
    /// Adds the health value to the running total only when this side's toggle (MaoziCTL0 for the
    /// left party, MaoziCTL1 for others) is on.
    /// </summary>
    public IEnumerator addFlushGetBlood(int health)
    {
        bool bOpen = true;
        if (m_iParty == EnumPartyType.ePT_Left)
        {
            bOpen = GameController.Instance.MaoziCTL0;
        }
        else
        {
            bOpen = GameController.Instance.MaoziCTL1;
        }

        if (bOpen == false)
        {
            yield break;
        }
        m_iGetHealthCount += health;

    }
    /// <summary>
    /// Counts calls that pass the side toggle and latches the animation flag on the first one;
    /// status is not used.
    /// </summary>
    public IEnumerator addStatusFx(string status)
    {
        bool bOpen = true;
        if (m_iParty == EnumPartyType.ePT_Left)
        {
            bOpen = GameController.Instance.MaoziCTL0;
        }
        else
        {
            bOpen = GameController.Instance.MaoziCTL1;
        }

        if (bOpen == false)
        {
            yield break;
        }
        m_bShanbiTimes++;
        if (m_bShanbiAnim)
        {
            yield break;
        }
        m_bShanbiAnim = true;
        yield return 0;
    }

    /// <summary>
    /// Checks the side toggle and yields once; neither status nor iHurt is used.
    /// </summary>
    public IEnumerator addStatusFx(string status, int iHurt)
    {
        bool bOpen = true;
        if (m_iParty == EnumPartyType.ePT_Left)
        {
            bOpen = GameController.Instance.MaoziCTL0;
        }
        else
        {
            bOpen = GameController.Instance.MaoziCTL1;
        }

        if (bOpen == false)
        {
            yield break;
        }
        yield return 0;
    }
    /// <summary>
    /// Shows the bar and records that it was opened this way.
    /// </summary>
    public void startShowBloodBar()
    {
        ShowBloodBar();
        m_bShowingBloodBarByMouseMoving = true;
    }
    /// <summary>
    /// Closes an open bar first and skips when there is no main camera or the game has ended; the
    /// screen position is computed with y flipped to top-left origin.
    /// </summary>
    public void ShowBloodBar()
    {
        if (m_bShowingBloodBar)
        {
            StopShowBloodBar();
        }
        if (Camera.mainCamera == null)
        {
            return;
        }

        if (GameController.Instance.GameState == GameState.eGS_End)
        {
            return;
        }

        Vector3 screenPos = Camera.mainCamera.WorldToScreenPoint(gameObject.transform.position + m_BloodPositionOffSet);

        screenPos.y = Screen.height - screenPos.y;
       
        m_bShowingBloodBar = false;
    }

    /// <summary>
    /// Clears both flags only when a bar is marked open.
    /// </summary>
    public void StopShowBloodBar()
    {
        if (!m_bShowingBloodBar)
        {
            return;
        }

        m_bShowingBloodBar = false;
        m_bShowingBloodBarByMouseMoving = false;
    }


    /// <summary>
    /// 获取当前游戏中动态成长的值
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetInGameGrowUpValue(eIGGJiNengType type)
    {
        // eIGGJT_NotValid returns 0 without an array lookup.
        if (type == eIGGJiNengType.eIGGJT_NotValid)
        {
            return 0f;
        }
        // Reads by the enum's integer value, so RecalculateInGameGrowUpValue must store each type
        // at the index equal to that value.
        int index = (int)type;
        if (index < m_InGameGrowUpValueList.Length)
        {
            return m_InGameGrowUpValueList[index];
        }
        HLog.LogError("Out of Range GetInGameGrowUpValue:" + type);
        return 0;
    }
    /// <summary>
    /// 获取游戏中动态成长属性的最大值。返回0是无限制
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetInGameGrowUpMaxValue(eIGGJiNengType type)
    {
        // Returns the cap for a type; 0 means uncapped, which AddMoney treats as no limit.
        if (type == eIGGJiNengType.eIGGJT_NotValid)
        {
            return 0f;
        }
        int index = (int)type;
        if (index < m_InGameGrowUpMaxValueList.Length)
        {
            return m_InGameGrowUpMaxValueList[index];
        }
        HLog.LogError("Out of Range GetInGameGrowUpMaxValue:" + type);
        return 0;
    }
    /// <summary>
    /// 获取游戏中动态成长的ID
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public int GatInGameGrowUpIDByIndex(int idx)
    {
        // idx must be 0 to 4; an empty slot returns id 0.
        if (m_InGameGrowUpList[idx] == null)
        {
            return 0;
        }
        return m_InGameGrowUpList[idx].m_iID;
    }
    /// <summary>
    /// 重置一组游戏中的动态成长
    /// </summary>
    /// <param name="list"></param>
    public void ResetInGameGrowUp(InGameGrowUpTemplate[] list)
    {
        // Removes the buff for every current growth, installs the new list into five fresh slots,
        // adds buffs for the non-null entries, then recalculates and refreshes the HUD. The list
        // must have at most five entries.
        HiccupPlayer player = GameController.Instance.getPlayerBySeat(m_iSeat);
        foreach (InGameGrowUpTemplate idx in m_InGameGrowUpList)
        {
            if (idx != null)
            {
                player.RemovePlayerBuff(new PlayerBuff(PlayerBuffType.PBT_WeiShengji, null, idx, -1, -1));
            }
        }

        // A list shorter than five leaves the remaining slots null.
        m_InGameGrowUpList = new InGameGrowUpTemplate[5];
        for (int i = 0; i < list.Length; i++)
        {
            m_InGameGrowUpList[i] = list[i];
            if (m_InGameGrowUpList[i] != null)
            {
                player.PushPlayerBuff(new PlayerBuff(PlayerBuffType.PBT_WeiShengji, null, m_InGameGrowUpList[i], -1, -1));
            }
        }
        RecalculateInGameGrowUpValue();
        player.RefreshHudShowPlayerBuff();
    }
    /// <summary>
    /// 再范围游戏中的成长后 重新计算 游戏中的成长值
    /// </summary>
    void RecalculateInGameGrowUpValue()
    {
        // Rebuilt from scratch each time, so removed growths stop counting.
        m_InGameGrowUpValueList = new float[4];
        m_InGameGrowUpMaxValueList = new float[4];
        foreach (InGameGrowUpTemplate idx in m_InGameGrowUpList)
        {
            if (idx != null)
            {
                switch (idx.m_eJnType)
                {
                    // Values of the same type add up: two income growths of 10 and 20 give 30, and
                    // a positive maximum from a later template replaces an earlier one.
                    case eIGGJiNengType.eIGGJT_AddIncoming: m_InGameGrowUpValueList[3] += idx.m_iValue;
                        if (idx.m_iMaxValue > 0) m_InGameGrowUpMaxValueList[3] = idx.m_iMaxValue; break;
                    case eIGGJiNengType.eIGGJT_LowerJiNengCD: m_InGameGrowUpValueList[1] += idx.m_iValue;
                        if (idx.m_iMaxValue > 0) m_InGameGrowUpMaxValueList[1] = idx.m_iMaxValue; break;
                    case eIGGJiNengType.eIGGJT_LowerZhaoHuanCD: m_InGameGrowUpValueList[2] += idx.m_iValue;
                        if (idx.m_iMaxValue > 0) m_InGameGrowUpMaxValueList[2] = idx.m_iMaxValue; break;
                    case eIGGJiNengType.eIGGJT_SoldierStrengthen: m_InGameGrowUpValueList[0] += idx.m_iValue;
                        if (idx.m_iMaxValue > 0) m_InGameGrowUpMaxValueList[0] = idx.m_iMaxValue; break;
                }
            }
        }
    }
    /// <summary>
    /// 在游戏中对玩家的操作 添加游戏中的动态成长
    /// </summary>
    /// <param name="idx">数值型的ID属性</param>
    /// <param name="template">数据表里的属性</param>
    public void OnInGameGrowUp(int idx, InGameGrowUpTemplate template)
    {
        // Replaces one growth slot, swapping its buff on the player, and recalculates the totals.
        HiccupPlayer player = GameController.Instance.getPlayerBySeat(m_iSeat);
        if (m_InGameGrowUpList[idx] != null)
        {
            player.RemovePlayerBuff(new PlayerBuff(PlayerBuffType.PBT_WeiShengji, null, m_InGameGrowUpList[idx], -1, -1));
        }
        m_InGameGrowUpList[idx] = template;

        player.PushPlayerBuff(new PlayerBuff(PlayerBuffType.PBT_WeiShengji, null, template, -1, -1));
        player.RefreshHudShowPlayerBuff();
        RecalculateInGameGrowUpValue();
    }
    /// <summary>
    /// 获取本方最靠近对面的小兵的位置
    /// </summary>
    /// <returns></returns>
    public float GetInFrontSoldierPosX()
    {
        // Returns the x of the soldier furthest toward the enemy, or this base's x when none is
        // further; the side is decided from the base crossing against the map centre.
        float fMinX = gameObject.transform.position.x;

        float center_x = (GirdManager.Mgr.Max_X + GirdManager.Mgr.Min_X) / 2;

        Vector3 heroPos = GirdManager.Mgr.GetCrossLinePos(m_CrossLineX, m_CrossLineZ);
        bool isLeft = false;
        if (heroPos.x < center_x)//在地图左边
        {
            isLeft = true;
        }

        // Unlike UpdateViewArea this loop does not skip null entries, so it expects the list
        // already pruned by TFixedUpdate.
        foreach (SoldierController sol in m_SoldierList)
        {
            if (isLeft)
            {
                if (sol.transform.position.x > fMinX)
                {
                    fMinX = sol.transform.position.x;
                }
            }
            else
            {
                if (sol.transform.position.x < fMinX)
                {
                    fMinX = sol.transform.position.x;
                }
            }
        }

        return fMinX;
    }
    /// <summary>
    /// 在主角头顶播放技能表现
    /// </summary>
    /// <param name="iShowID"></param>
    public IndependentJnShow PlayOnJnAttackedEffect(int iShowID)
    {
        // Shows the skill effect on the hero when it exists, otherwise on the base object.
        if (m_Hero != null)
        {
            return IndependentJnShow.CreateIndependetJnShow(iShowID, m_Hero , null);
        }

        return IndependentJnShow.CreateIndependetJnShow(iShowID, gameObject , null);
    }
    /// <summary>
    /// 在出兵前扣除技能消耗
    /// </summary>
    /// <param name="jnTemplate"></param>
    public void PreKickOutForPlayerSkill(PlayerJinengTemplate jnTemplate)
    {
        // Cost type 1 lowers Mofazhi by the first cost parameter; other cost types are ignored.
        // RealKickOutForPlayerSkill applies the same amount to RealMofazhi.
        if (jnTemplate != null)
        {
            int costtype = jnTemplate.xiaohaoType;
            switch (costtype)
            {
                case 1:
                    {
                        HLog.Log("魔法消耗:" + jnTemplate.xiaohaoParams[0], 38);
                        Mofazhi -= jnTemplate.xiaohaoParams[0];
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            HLog.LogError("jnTemplate==null!");
        }
    }

    /// <summary>
    /// 在实际出兵后扣除技能消耗
    /// </summary>
    /// <param name="jnTemplate"></param>
    public void RealKickOutForPlayerSkill(PlayerJinengTemplate jnTemplate)
    {
        // Lowers RealMofazhi for cost type 1. Both mana counters regenerate together in AddMofazhi
        // but are lowered by separate calls.
        if (jnTemplate != null)
        {
            int costtype = jnTemplate.xiaohaoType;
            switch (costtype)
            {
                case 1:
                    {
                        HLog.Log("魔法消耗:" + jnTemplate.xiaohaoParams[0], 38);
                        RealMofazhi -= jnTemplate.xiaohaoParams[0];
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            HLog.LogError("jnTemplate==null!");
        }
    }
    /// <summary>
    /// 获取主角头部的位置
    /// </summary>
    /// <returns></returns>
    public Vector3 getHeroHeadScreenPos()
    {
        // Despite the name this returns a world position: the hero's "NC" child, else the hero
        // root, else the base itself.
        if (m_Hero != null)
        {
            Transform nctf = Factory.FindChild(m_Hero.transform, "NC");
            if (nctf == null)
            {
                return m_Hero.transform.position;
            }
            else
            {
                return nctf.position;
            }
        }
        return gameObject.transform.position;
    }

    /// <summary>
    /// Applies the same shadow rule as spawning to every soldier already alive: shadows on up to
    /// Beautiful, off above it.
    /// </summary>
    public void OnQualityChange()
    {
        if (UnityEngine.QualitySettings.currentLevel <= QualityLevel.Beautiful)
        {
            foreach (SoldierController sol in Soldiers)
            {
                if (sol.ShadowObj != null)
                {
                    sol.ShadowObj.active = true;
                }
            }
        }
        else
        {
            foreach (SoldierController sol in Soldiers)
            {
                if (sol.ShadowObj != null)
                {
                    sol.ShadowObj.active = false;
                }
            }
        }
    }

    /// <summary>
    /// Finds the crystal-break sound object by scene path and plays it.
    /// </summary>
    void PlayUISoundBrokenCrystal()
    {
        TotemUISound clip = GameObject.Find("AudioClipUIRes/Battle_broken_crystal").GetComponent<TotemUISound>();
        if (null != clip)
        {
            clip.PlaySound();
        }
    }
}
