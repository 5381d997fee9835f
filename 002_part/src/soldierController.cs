/*
 * Drives one battlefield soldier. It keeps a working copy of the soldier's attributes next to an
 * unchanged default copy and wires up the attack, path-seeking, AI, eye, animation and body
 * components. It moves the unit between grid cross lines in whole fixed ticks, while Update slides
 * the visible body between those positions in real time. Damage enters through the
 * Soldier_On*Attack methods, which apply defense, buff and game-mode factors before OnHurt lowers
 * the encrypted HP; a killing blow then runs OnKillDie, whose SoulFly and DestroySoulFly
 * coroutines pay gold to the opposing headquarters. Init must run after the components and
 * Attribute are assigned, because it creates the BuffManager, starts the AI state machine and
 * builds the minimap marker that Update later positions.
 */
using UnityEngine;
using PNet;
using System.Collections;
using System.Collections.Generic;

public class SoldierController : ActorController
{
    //规则
    const string TEAM_RED = "map_enemy_soldier";
    const string TEAM_BLUE = "map_our_soldier";
    /// <summary>
    /// Set first thing in OnDestroy. The MoveSpeed and isCaoHun setters, the throw coroutines and
    /// Soldier_KillSelf test it so they stop working on a soldier that is being torn down.
    /// </summary>
    bool m_isDisposed = false;


    #region Soldier Attribute

    //属性包
    SoldierAttribute     m_defaultAttribute ;                 //默认属性
    SoldierAttribute     m_Attribute;                         //小兵属性
    /// <summary>
    /// The Attribute setter looks this up from base_attribute.id_speed_value. RealSpeed reads its
    /// walk and run speeds, so RealSpeed must not change before Attribute has been assigned.
    /// </summary>
    SoldierSpeedValueTemplate m_ssvt;
    //阵型
    int        m_iParty;
    int        m_iSeat;
    private static int SeriNumRoot=0;
    /// <summary>
    /// Every read adds one to the shared static counter and returns the new value. The first read
    /// yields 1, and each read, even one made only for logging, uses up a number for all soldiers.
    /// </summary>
    public static int SeriNumGen{get { return SeriNumRoot += 1; }}
    /// <summary>
    /// Copied into the m_SeriId of every SoldierKill network message this soldier sends.
    /// </summary>
    public int SeriId { get; set; }

    public PathNode m_spawnPathNode;
    public int selfShanbilv;
    public float selfMingzhonglv = 1f;

    /// <summary>
    /// Wraps the private isFenshen field, which is separate from the public m_isFenshen field
    /// declared further down; setting one leaves the other unchanged.
    /// </summary>
    public bool IsFenShen
    {
        get { return isFenshen; }
        set { isFenshen = value; }
    }
    public string SoldierCreateSoundName
    {
        get { return m_soldierCreateSoundName; } set { m_soldierCreateSoundName = value; }
    }

    /// <summary>
    /// Read when this soldier is the hitter in Soldier_OnJinengAttackWithXiangkeType. A value above
    /// zero makes the victim's kill reward use this soldier's ZangHunBeiLv as the gold rate.
    /// </summary>
    int m_iZanghun; // 葬魂状态
    public int iZangHun
    {
        get { return m_iZanghun; }
        set { m_iZanghun = value; }
    }
    
    public float ZangHunBeiLv { get; set; }   // 葬魂buff倍率

    /// <summary>
    /// addStatus writes the raw status text here, and addStatusFx writes the status followed by the
    /// damage.
    /// </summary>
    private string m_string_status;
    public string String_Status
    {
        get { return m_string_status; }
        set { m_string_status = value; }
    }

    /// <summary>
    /// Running total of the non-critical damage this soldier took. addFlushBloodFx adds to it when
    /// the party's display switch is on.
    /// </summary>
    int m_iHurtCount = 0;
    public int HurtGotCount
    {
        get { return m_iHurtCount; }
        set { m_iHurtCount = value; }
    }

    /// <summary>
    /// addStatus sets this to true when the sender's party equals this soldier's party or is -1;
    /// nothing in this class sets it back to false.
    /// </summary>
    bool m_bIsMiss = false;   //闪避
    public bool IsMiss
    {
        get { return m_bIsMiss; }
        set { m_bIsMiss = value; }
    }

    /// <summary>
    /// Set in the element-counter branch of Soldier_OnJinengAttackWithXiangkeType from
    /// GameConf.IsXiangke on the two soldiers' element types.
    /// </summary>
    bool m_restrained = false; //克制
    public bool IsRestrained
    {
        get { return m_restrained; }
        set { m_restrained = value; }
    }

    /// <summary>
    /// Running total of critical damage taken, added by addFlushBloodFx when the crit flag is set.
    /// </summary>
    int m_iBaoJiCount = 0;
    public int BaoJiGotCount
    {
        get { return m_iBaoJiCount; }
        set { m_iBaoJiCount = value; }
    }

    /// <summary>
    /// Running total of healing received. addFlushGetBlood adds the amount actually applied after
    /// the MaxHP cap.
    /// </summary>
    int m_iGetHealthCount = 0;
    public int BloodGotCount
    {
        get { return m_iGetHealthCount; }
        set { m_iGetHealthCount = value; }
    }

    //小兵本体
    GameObject m_soldierBody;
    public GameObject myBodyGameObject
    {
        get { return m_soldierBody; }
        set { m_soldierBody = value; }
    }
    Transform m_bodyTransform;
    /// <summary>
    /// Caches the body's transform on the first read after myBodyGameObject is set; the cache is
    /// not refreshed if a different body object is assigned afterwards. Update moves this transform
    /// smoothly, whereas myTransform moves in fixed steps.
    /// </summary>
    public Transform myBodyTransform
    {
        get
        {
            if (m_bodyTransform == null && m_soldierBody != null)
            {
                m_bodyTransform = m_soldierBody.transform;
                return m_bodyTransform;
            }
            else
            {
                return m_bodyTransform;
            }
        }
    }
    Transform m_Transform = null;
    /// <summary>
    /// Hides the base member with new and caches the root object's transform. TFixedUpdate moves
    /// this root through the body controller in fixed ticks and turns it to face the move
    /// direction.
    /// </summary>
    public new Transform myTransform
    {
        get
        {
            if (m_Transform == null)
            {
                m_Transform = this.gameObject.transform;
                return m_Transform;
            }
            else
            {
                return m_Transform;
            }
        }
    }

    //部件：攻击
    AttackController m_ComonentAttacker;
    public AttackController myAttackController
    {
        get { return m_ComonentAttacker; }
        set { m_ComonentAttacker = value; }
    }


    //部件：路径搜索
    SeekPathController m_ComonentSeekPath;
    public SeekPathController mySeekPathController
    {
        get { return m_ComonentSeekPath; }
        set { m_ComonentSeekPath = value; }
    }

    //部件：AI状态机
    AIController m_ComonentAI;
    public AIController myAIController
    {
        get { return m_ComonentAI; }
        set { m_ComonentAI = value; }
    }

    //部件：视觉显示更新
    EyeController m_ComonentEye;
    public EyeController myEyeController
    {
        get { return m_ComonentEye; }
        set { m_ComonentEye = value; }
    }

    //部件：动画组件
    AnimationController m_ComonentAnimation;
    public AnimationController myAnimationController
    {
        get { return m_ComonentAnimation; }
        set { m_ComonentAnimation = value; }
    }

    //部件：人体组件
    BodyController m_ComonentCharacter;
    public BodyController myCharacterController
    {
        get { return m_ComonentCharacter; }
        set { m_ComonentCharacter = value; }
    }

    //部件：移动组件
    SoliderMovement m_Movement = new SoliderMovement();
    /// <summary>
    /// Movment and Movement return the same SoliderMovement instance, which both update loops read
    /// and write.
    /// </summary>
    public SoliderMovement Movment { get { return m_Movement; } }



    //阴影
    GameObject m_ShadowObj = null;
    public GameObject ShadowObj
    {
        get
        {
            // Creates the shadow only when none is cached, the body exists and the body has no
            // child named shadow_plane. If such a child already exists, the getter returns null
            // because it stores only shadows it creates itself.
            if (m_ShadowObj == null && myBodyTransform != null && Factory.FindChild(myBodyTransform, "shadow_plane") == null)
            {
                GameObject objShadowPlane = ResManager.Instance.GetCachedGameObjectInMainAsset("shadow_plane");
                GameObject shadow = Instantiate(objShadowPlane) as GameObject;
                shadow.SetActiveRecursively(true);
                if (shadow != null)
                {
                    shadow.name = "shadow_plane";
                    shadow.transform.parent = myBodyTransform;
                    // Parented under the body, 0.1 above its pivot, so the plane follows the
                    // body's smoothed motion.
                    shadow.transform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
                    m_ShadowObj = shadow;
                }
            }
            return m_ShadowObj;
        }
    }

    bool m_lockUpdate = false;
    /// <summary>
    /// Forwards the lock to the AI, attack, seek-path and eye controllers, so all four must be
    /// assigned before it is set. While locked, TFixedUpdate returns at once and Update skips
    /// movement and rotation; locking also crossfades to Idle. OnHurt and killself set it back to
    /// false before the death animation.
    /// </summary>
    public bool LockUpdate
    {
        get { return m_lockUpdate; }
        set
        {
            m_lockUpdate = value;
            GameObject body = this.gameObject;
            myAIController.LockUpdate = value;
            AttackController ac = myAttackController;
            ac.LockUpdate = value;
            mySeekPathController.LockUpdate = value;
            myEyeController.LockUpdate = value;
            if (m_lockUpdate)
            {
                myAnimationController.CrossFade("Idle");
            }
        }
    }

    #endregion

    #region 登场

    /// <summary>
    /// Chooses which spawn call Chongsheng uses (NPCID for NPC soldiers, BaseInfo and SoldierInfo
    /// otherwise) and enables the boss-beaten end check in OnKillDie.
    /// </summary>
    bool m_isNPC = false; //是否NPC小兵
    public bool m_isFenshen = false;
    bool isFenshen	=	false;
    /// <summary>
    /// Chongsheng spawns a replacement only while this is true and the soldier did not kill itself.
    /// </summary>
    public bool m_bChongsheng = false;
    /// <summary>
    /// Copied from ActorID in Init and printed by ActorIDString, so log lines written before Init
    /// show 0.
    /// </summary>
    public int m_solActorID;
    public int m_iChongshengxiaobingID = -1;
    public int m_iChongshengRandom = -1; //   重生小兵形象

    /// <summary>
    /// Makes sure buff 9001 is pushed once. Init pushes it if the network time has already reached
    /// AddATTStartTime; otherwise TFixedUpdate pushes it on the first tick at or after that time.
    /// </summary>
    bool m_isAddAttc = false;
    /// <summary>
    /// When true, Chongsheng does not respawn and DestroySoulFly pays no gold to either
    /// headquarters.
    /// </summary>
    bool m_isKillBySelf = false;     //自杀
    public bool isKillBySelf { get { return m_isKillBySelf; } set { m_isKillBySelf = value; } }

    /// <summary>
    /// Marks a soldier that is only for display. Update returns early, TFixedUpdate skips buffs and
    /// hit shows, Init stops before collision registration and the minimap marker, and MoveSpeed
    /// uses a flat 0.5 scale instead of the grid cell width.
    /// </summary>
    bool m_isShowView = false;
    public bool IsShowView { get { return m_isShowView; } set { m_isShowView = value; } }

    /// <summary>
    /// OnPreDieMessage adds BehaviourMgr.fixedTime minus this value to the soldier type's lifetime
    /// statistic, so it should be set on that same clock.
    /// </summary>
    public float BornTime { get; set; }

    /// <summary>
    /// Maps to the working attribute's HP field, which is the cap used by Soldier_OnGetHp. Current
    /// hit points live separately in the encrypted current_hp behind HP.
    /// </summary>
    public int MaxHP
    {
        get { return m_Attribute.HP; }
        set { m_Attribute.HP = value; }
    }

    public bool isNPC
    {
        get { return m_isNPC; }
        set { m_isNPC = value; }
    }

    #endregion

    #region 鼠标选择

    bool m_wasClicked = false;

    public void OnMouseDown()
    {
        m_wasClicked = true;
    }

    public void OnMouseUp()
    {
        m_wasClicked = false;
    }

    /// <summary>
    /// Only single-target skills react, and the skill's camp rule decides the match: ziJi needs the
    /// local player's party and seat, youShan only the local party, diDui any other party. On a
    /// match the cursor shows a valid target, the soldier is added to the skill and its ActorID is
    /// stored as the chosen soldier. Otherwise the cursor is left as it was.
    /// </summary>
    public void _OnMouseEnter()
    {
        if (CursorInfo.Instance.PickedSkill != null && CursorInfo.Instance.PickedSkill.JnTemplate.Range == JnRangeType.danTi)
        {
            if (CursorInfo.Instance.PickedSkill.JnTemplate.targetZhenying == TargetZhenyingType.ziJi
                && m_iParty == GameController.Instance.LocalPlayer.Party
                && m_iSeat == GameController.Instance.LocalPlayer.Seat)
            {
                CursorInfo.Instance.cursorShow = CuresorShowState.CSS_SingleTargetYes;
                CursorInfo.Instance.PickedSkill.AddSoldier(this);
                CursorInfo.Instance.choosedSoldierID = ActorID;
            }
            else if (CursorInfo.Instance.PickedSkill.JnTemplate.targetZhenying == TargetZhenyingType.youShan
                && m_iParty == GameController.Instance.LocalPlayer.Party)
            {
                CursorInfo.Instance.cursorShow = CuresorShowState.CSS_SingleTargetYes;
                CursorInfo.Instance.PickedSkill.AddSoldier(this);
                CursorInfo.Instance.choosedSoldierID = ActorID;
            }
            else if (CursorInfo.Instance.PickedSkill.JnTemplate.targetZhenying == TargetZhenyingType.diDui
                && m_iParty != GameController.Instance.LocalPlayer.Party)
            {
                CursorInfo.Instance.cursorShow = CuresorShowState.CSS_SingleTargetYes;
                CursorInfo.Instance.PickedSkill.AddSoldier(this);
                CursorInfo.Instance.choosedSoldierID = ActorID;
            }
        }
    }

    /// <summary>
    /// Clears the skill's soldier list and the chosen ID whenever a single-target skill is picked,
    /// whether or not this soldier was added on enter.
    /// </summary>
    public void _OnMouseExit()
    {
        if (CursorInfo.Instance.PickedSkill != null && CursorInfo.Instance.PickedSkill.JnTemplate.Range == JnRangeType.danTi)
        {
            CursorInfo.Instance.cursorShow = CuresorShowState.CSS_SingleTargetNo;
            CursorInfo.Instance.PickedSkill.ClearSoldier();
            CursorInfo.Instance.choosedSoldierID = -1;
        }
    }

    #endregion
   
    #region 显示UI血条 Bloodberboard

    bool m_bShowingBloodBar = false;
	bool m_bShowingBloodBarByMouseMoving = false;	//	表示因为检测到鼠标动而显示的.

    /// <summary>
    /// Filled by RefreshPosition: the offset from the body's pivot to its NC anchor plus 0.3 up,
    /// with the text offset 0.8 below that. If NC sits 2.0 above the pivot, the bar offset is (0,
    /// 2.3, 0) and the text offset is (0, 1.5, 0).
    /// </summary>
    Vector3 m_BloodPositionOffSet;
    Vector3 m_WordsPositionOffSet;

    /// <summary>
    /// Recomputes the offsets one frame later through RefreshPosition and tries to show the bar.
    /// The mouse-moving flag is set even when ShowBloodBar declines.
    /// </summary>
    public void startShowBloodBar()
    {
        base.myStartCoroutine(RefreshPosition());

        ShowBloodBar();
        m_bShowingBloodBarByMouseMoving = true;
    }
    /// <summary>
    /// Returns early while the bar is already showing. Outside the editor it needs the party's
    /// XuetiaoCTL switch, the HUD's blood option and war-fog visibility; it also needs a main
    /// camera and a game that has not ended. m_bShowingBloodBar is set only after every check
    /// passes.
    /// </summary>
    public void ShowBloodBar()
    {
        if (m_bShowingBloodBar) return;
        bool bOpen = true;
        if (!GameController.Instance.isEditorGame)
        {
            // Party 0 reads XuetiaoCTL0, and every other party value reads XuetiaoCTL1.
            if (Party == 0)
            {
                bOpen = GameController.Instance.XuetiaoCTL0;
            }
            else
            {
                bOpen = GameController.Instance.XuetiaoCTL1;
            }

            if (!bOpen)
            {
                HLog.Log("bOpen:" + bOpen);
                return;
            }

            // Visable is read here, which is why the Visable setter stores its new value before
            // calling startShowBloodBar.
            if (!uiHud.Instance.m_isShowBlood || !Visable || !bOpen)
            {
                HLog.Log("bOpen:" + bOpen);
                HLog.Log("uiHud.Instance.m_isShowBlood:" + uiHud.Instance.m_isShowBlood);
                return;
            }
        }

        if (null == Camera.mainCamera)
        {
            return;
        }

        if (GameController.Instance.GameState == GameState.eGS_End)
        {
            return;
        }

        Vector3 screenPos = Camera.mainCamera.WorldToScreenPoint(myTransform.position + m_BloodPositionOffSet);
        // Unity screen y grows upward from the bottom; subtracting it from Screen.height gives a
        // top-left origin.
        screenPos.y = Screen.height - screenPos.y;
        m_bShowingBloodBar = true;
    }

    /// <summary>
    /// Clears both flags only while the bar is showing; otherwise the mouse-moving flag keeps its
    /// value.
    /// </summary>
    public void StopShowBloodBar()
    {
        if (!m_bShowingBloodBar) return;
        m_bShowingBloodBar = false;
        m_bShowingBloodBarByMouseMoving = false;
    }

    #endregion

    #region 冷却/繁荣/霍乱状态

    //昏迷状态
    int m_iFaint = 0;
    public bool HunMi
    {
        get { return m_iFaint > 0; }
        set
        {
            if (value)
            {
                m_iFaint++;
            }
            else
            {
                m_iFaint--;
            }
            HLog.Log("[buff] " + this.ActorIDString + " HunMi:" + value + " current:" + m_iFaint);
        }
    }

    // 混乱状态，用于存留部分机能，呆立状态
    int m_iHuangLuan = 0;
    public bool HuangLuan
    {
        get { return m_iHuangLuan > 0; }
        set { if (value) { m_iHuangLuan++; } else { m_iHuangLuan--; } }
    }

    // 无敌状态
    int m_iUnbeatable = 0;
    /// <summary>
    /// A positive count also makes IsDie report true, so code asking IsDie treats an invincible
    /// soldier like a dead one.
    /// </summary>
    public bool Unbeatable
    {
        get { return m_iUnbeatable > 0; }
        set { if (value) { m_iUnbeatable++; } else { m_iUnbeatable--; } }
    }

    //潜行状态
    int m_iQianXing = 0;
    /// <summary>
    /// Like Unbeatable, a positive count makes IsDie true.
    /// </summary>
    public bool QianXing
    {
        get { return m_iQianXing > 0; }
        set { if (value) { m_iQianXing++; } else { m_iQianXing--; } }
    }


    /// <summary>
    /// Set by ThrowSelf and by the fly-to-camera death effect, and cleared by OnThrowDownComplete.
    /// While it is true, path movement stops in both update loops and DoShouJiEffectTypeJiFei will
    /// not start another throw.
    /// </summary>
    bool m_isJifei = false;
    public bool Jifei
    {
        get { return m_isJitui; }
        set { m_isJitui = value; }
    }

    // 击退状态
    bool m_isJitui = false;
    public bool Jitui
    {
        get { return m_isJitui; }
        set { m_isJitui = value; }
    }

    #endregion

    #region 重生
    /// <summary>
    /// Waits one frame so the body and its NC child are in their placed positions, then derives the
    /// blood-bar and text offsets relative to the body pivot. Nothing changes if the body is
    /// absent.
    /// </summary>
    public System.Collections.IEnumerator RefreshPosition()
    {
        yield return 0;
        if (myBodyTransform != null)
        {
            m_BloodPositionOffSet = getBloodScreenPos() - myBodyTransform.position + new Vector3(0, 0.3f, 0);

            m_WordsPositionOffSet = m_BloodPositionOffSet- new Vector3(0, 0.8f, 0);
        }
    }
    #endregion

    #region 小兵声效
    private SoldierSoundConfig m_SoundConfig = null;
    AudioSource m_MoveSound = null;
    private string m_MoveSoundName = string.Empty;

    /// <summary>
    /// Reads the config for Attribute.soldier_id, so Attribute must be set first, and keeps its own
    /// copy made through the config's copy constructor. A non-empty move sound plays at once when
    /// soundpackage is already downloaded; otherwise a download listener calls
    /// OnMoveSoundDownloaded later. Without a config the name stays empty and nothing is
    /// registered.
    /// </summary>
    public void InitSoldierSoundConfig()
    {
        m_SoundConfig = GameConf.Instance.GetSoldierSoundConfig(Attribute.soldier_id);
        if (null != m_SoundConfig)
        {
            HLog.Log(" Got SoldierSoundConfig: " + Attribute.soldier_id);
            m_SoundConfig = new SoldierSoundConfig(true, m_SoundConfig);
            m_MoveSoundName = m_SoundConfig.GetSound(SoldierSoundType.SST_Move);
        }
        else
        {
            HLog.LogWarning(" Cannot get SoldierSoundConfig: " + Attribute.soldier_id);
        }


        if (m_MoveSoundName.Length > 0)
        {
            if (ResManager.Instance.AssetHasDownloaded("soundpackage"))
            {
                PlayMoveSound();
            }
            else
            {
                ResManager.Instance.AddDownLoadListener("soundpackage", OnMoveSoundDownloaded);
            }
        }

    }
    /// <summary>
    /// Ignores every loading state other than finishedDownload.
    /// </summary>
    public void OnMoveSoundDownloaded(LoadingItem item)
    {
        if (item.m_state == eLoadingState.finishedDownload)
        {
            PlayMoveSound();
        }
    }
    //功能 : 播放小兵默认声音
    public void PlayMoveSound()
    {
    }

    #endregion

    #region 重置
    /// <summary>
    /// Respawns the soldier on death. OnHurt calls it before m_isDie is set and before the soldier
    /// leaves the grid, so CurrentCrossLine still holds its position. The new soldier comes from
    /// the headquarters at the flipped party and seat, appears on that cross line facing +x for
    /// party 0 or -x for party 1, and is marked isCaoHun, which pushes buff 10002701 on it and
    /// gives it its tint in RefreshColor. A null result from the spawn call ends the method without
    /// further action.
    /// </summary>
    public void Chongsheng()
    {
        if (m_bChongsheng && !m_isKillBySelf)
        {
            HLog.Log("重生了 m_iChongshengRandom：" + m_iChongshengRandom  +"  m_iChongshengxiaobingID:"+m_iChongshengxiaobingID+ " NPCID:"+NPCID+ " SoldierInfo:"+SoldierInfo);
            Point s_point = mySeekPathController.CurrentCrossLine;
            int width = Attribute.width_body / 2;
            GameController g = GameController.Instance;
            // Both indices flip between 0 and 1, and any other value maps to 0. A party 0, seat 1
            // soldier spawns its replacement through the headquarters at party 1, seat 0.
            int p = (m_iParty == 0) ? 1 : 0;
            int s = (m_iSeat == 0) ? 1 : 0;
            HeadquarterController hc = g.GetHeaderquarter(p, s);
            int sign = m_iParty == 1 ? -1 : 1;
            SoldierController soldierController=null;
            // The editor game builds an NPC template from DefaultAttribute; otherwise NPC soldiers
            // respawn by NPCID and player soldiers by BaseInfo and SoldierInfo.
            if (GameController.Instance.isEditorGame)
            {
                soldierController = hc.CreateSoldier_SoldierJn_Spesic(NPCAttributeTemplate.GetNpcTemplateFormSoldierAttribute(this.DefaultAttribute), 0, s_point, 0, new Vector3(sign, 0.0f, 0.0f), false);
            }
            else
            {
                if (isNPC)
                {
                    soldierController = hc.CreateSoldierSpesic(NPCID, 0, s_point, 0, new Vector3(sign, 0.0f, 0.0f), false);
                }
                else
                {
                    soldierController = hc.CreateSoldierSpesic(BaseInfo, SoldierInfo, 0, s_point, 0, new Vector3(sign, 0.0f, 0.0f), false, false);
                }
            }
            if (soldierController == null)
            {
                return;
            }
            soldierController.isCaoHun=true;
        }
        
    }
    #endregion

    #region Unity callbacks
	/// <summary>
	/// Sets m_isDisposed before anything else so the coroutines and setters that check it stop.
	/// After the base teardown it forwards OnDestroy to each assigned component, removes all buffs
	/// and drops the BuffManager (PushBuff then returns false and RemoveBuff returns true), and
	/// destroys the minimap marker. Tracked coroutine IDs are only forgotten; the two soul
	/// coroutines are stopped explicitly. SoldierDieSpesic also calls this method directly.
	/// </summary>
	public  override void OnDestroy()
	{
        m_isDisposed = true;
        base.OnDestroy();

        if (myAIController != null)
        {
		    myAIController.OnDestroy();
        }

        if (myAnimationController != null)
        {
		    myAnimationController.OnDestroy();
        }

        if (myAttackController != null)
        {
		    myAttackController.OnDestroy();
        }

        if (myEyeController != null)
        {
		    myEyeController.OnDestroy();
        }

		if (m_BuffMgr != null) 
		{
			m_BuffMgr.RemoveAllBuffs();
            m_BuffMgr.OnDestroy();
			m_BuffMgr = null;
		}

		if( null != m_mapPoint ) 
		{
			GameObject.Destroy( m_mapPoint );
		}

        m_iCoroutineIdList.Clear();
        base.myStopCoroutine(m_soul_fly_coroutine_id);
        base.myStopCoroutine(m_destory_soul_coroutine_id);
	}

    bool m_canViewByWarfog = true;      //战争迷雾下本地玩家是否能看到
    /// <summary>
    /// Does nothing unless the value changes. When an enemy of the local party becomes visible, its
    /// PlayerID is added once to the local headquarters' seen list for this soldier's seat. It then
    /// toggles the body renderer and every child renderer, so myBodyGameObject must exist, stores
    /// the value, and starts or stops the blood bar.
    /// </summary>
    public bool Visable
    {
        get { return m_canViewByWarfog; }
        set
        {
            if (value != m_canViewByWarfog)
            {
                if (value && m_iParty != GameController.Instance.LocalPlayer.Party)
                {
                    HeadquarterController hq = GameController.Instance.GetHeaderquarter(GameController.Instance.LocalPlayer.Party, GameController.Instance.LocalPlayer.Seat);
                    if (!hq.HaveSeenEnemySoldierIDList[m_iSeat].Contains(PlayerID))
                    {
                        hq.HaveSeenEnemySoldierIDList[m_iSeat].Add(PlayerID);
                    }
                }
                if (myBodyGameObject.renderer != null)
                {
                    myBodyGameObject.renderer.enabled = value;
                }

                Renderer[] components = myBodyGameObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in components)
                {
                    r.enabled = value;
                }
                m_canViewByWarfog = value;
                if (m_canViewByWarfog)
                {
                    startShowBloodBar();

                }else{
                    StopShowBloodBar();
                }
            }
        }
    }
    #endregion

    #region 设置Buff
    /// <summary>
    /// Passes skill ID 0 on. Both overloads refuse buffs once the soldier is really dead
    /// (IsRealDie, which ignores invincibility, stealth and freeze) or before Init has created the
    /// BuffManager.
    /// </summary>
    public bool PushBuff(int iBuffID, UnityEngine.GameObject owner, int iOwnerParty, int iOwnerSeat, AttackType attackType, SoldierController attacker)
    {
        if (!IsRealDie && m_BuffMgr != null)
        {
            return m_BuffMgr.TryPushInBuff(iBuffID, owner, 0, iOwnerParty, iOwnerSeat, attackType, attacker);
        }

        return false;
    }

    public bool PushBuff(int iBuffID, UnityEngine.GameObject owner, int iJiNengID, int iOwnerParty, int iOwnerSeat, AttackType attackType, SoldierController attacker)
    {
        if (!IsRealDie && m_BuffMgr != null)
        {
            return m_BuffMgr.TryPushInBuff(iBuffID, owner, iJiNengID, iOwnerParty, iOwnerSeat, attackType, attacker);
        }

        return false;
    }

    /// <summary>
    /// Reports success when there is no BuffManager, so callers treat an absent manager as nothing
    /// left to remove.
    /// </summary>
    public bool RemoveBuff(int iBuffID)
    {
        if( m_BuffMgr == null ) 
		{
			return true;
		}
		return m_BuffMgr.TryRemoveBuff(iBuffID);
    }

    #endregion

    #region 计算小兵寻路坐标
  
    /// <summary>
    /// Returns true in every case, so the movement gates depend on isMoving alone.
    /// </summary>
    public bool AnimationCanMove()
    {
        return true;
    }

    //每改变一次兵种 就激活 修改时间
    public void RefreshMoveTime()
    {
        m_Movement.speed = m_Movement.walkSpeed;

        // The 0.01 floor keeps the division below from dividing by zero when speed is zero.
        m_fSpeed = Mathf.Max(m_Movement.speed, 0.01f);
        SeekPathController mySPC = mySeekPathController;

        // Steps that share an x or a y value are straight; any other step is diagonal.
        if (mySPC.PreCrossLine.x == mySPC.CurrentCrossLine.x || mySPC.PreCrossLine.y == mySPC.CurrentCrossLine.y)
        {
            m_iSumTime = (int)((1000.0f * GirdManager.m_instance.cellWidth) / m_fSpeed);
        }
        else
        {
            m_iSumTime = (int)((1414.0f * GirdManager.m_instance.cellWidth) / m_fSpeed);
        }

        // m_iSumTime holds milliseconds up to here and ticks from here on. The one-tick minimum
        // keeps the lerp denominators in both update loops non-zero once this method has run.
        m_iSumTime = Mathf.Max(1, Mathf.RoundToInt(m_iSumTime / (GlobalDef.fixedDeltaTime * 1000.0f)));
        mySPC.ArriveTime = m_iSumTime;
        // Real-time start and end of the step. Update uses them to slide the body smoothly between
        // the discrete positions TFixedUpdate produces.
        mySPC.BodyStartTime = Time.time;
        mySPC.BodyArriveTime = mySPC.BodyStartTime + m_iSumTime * GlobalDef.fixedDeltaTime;

        // m_Curr is where the step starts and m_Pre is where it ends; both loops lerp from m_Curr
        // toward m_Pre.
        m_Curr = GirdManager.m_instance.GetCrossLinePos(mySPC.CurrentCrossLine.x, mySPC.CurrentCrossLine.y);
        m_Pre = GirdManager.m_instance.GetCrossLinePos(mySPC.PreCrossLine.x, mySPC.PreCrossLine.y);

        // Adds the step's cross-line coordinates to running sums kept by NetEventManager.
        NetEventManager.Instance.SumX += mySPC.CurrentCrossLine.x;
        NetEventManager.Instance.SumY += mySPC.CurrentCrossLine.y;

        float s = m_iSumTime * (GlobalDef.fixedDeltaTime * 1000.0f);
        if (mySPC.PreCrossLine.x == mySPC.CurrentCrossLine.x || mySPC.PreCrossLine.y == mySPC.CurrentCrossLine.y)
        {
            RealSpeed = (1000.0f * GirdManager.m_instance.cellWidth / s);
        }
        else
        {
            RealSpeed = (1414.0f * GirdManager.m_instance.cellWidth / s);
        }
    }

    /// <summary>
    /// Fixed-step logic, and nothing runs while locked. A soldier that is not dead, fake-dead or
    /// frozen follows its path when free of knockback, stun, chaos, paralysis, pinning and
    /// throwing; under knockback it runs the knockback slide instead. Then the eye rigidbody is
    /// synced and the base TryFixedUpdate may stop the tick. Otherwise buffs are advanced and
    /// finished hit shows are removed.
    /// </summary>
    public override void TFixedUpdate(float delta)
    {
        if( m_lockUpdate )
        {
            return;
        }

        if (!m_isDie && !m_isJiaSi && !m_isBingdong)
        {
            if (  !m_isJitui && !HunMi && !HuangLuan && !m_isMabi && !m_isDingShen && !m_isJifei)
            {
                TotemTools.ProfilerBeginSample("SCFU FixedUpdateSmoothedMovementDirection");
                FixedUpdateSmoothedMovementDirection(GlobalDef.UerFixedDeltaTime);
                TotemTools.ProfilerEndSample();

                TotemTools.ProfilerBeginSample("SCFU ApplyGravity");
                ApplyGravity(GlobalDef.UerFixedDeltaTime);
                TotemTools.ProfilerEndSample();

                AnimationController animCtrler = this.myAnimationController;
                Vector3 myPos = myTransform.position;
                Vector3 updatePos = myPos;

                Vector3 emptyPos = Vector3.zero;

                TotemTools.ProfilerBeginSample("SCFU Move");
                if (m_Movement.isMoving
                    && AnimationCanMove())
                {
                    SeekPathController sPC = mySeekPathController;

                    // ArriveTime counts the ticks left in the step and is decremented first. With
                    // 25 ticks the first tick gives lerp 1/25 = 0.04, and the last gives 1.0 at
                    // m_Pre. The displacement keeps the current height and adds one tick of
                    // verticalSpeed. Once ArriveTime is zero, AtCross reports the step as done,
                    // and the soldier stays put until a new step is set up.
                    if (sPC.ArriveTime > 0)
                    {
                        sPC.ArriveTime--;
                        float lerp = (float)((float)(m_iSumTime - sPC.ArriveTime)) / ((float)m_iSumTime);
                        updatePos = Vector3.Lerp(m_Curr, m_Pre, lerp);
                        updatePos.y = myPos.y;
                        emptyPos = updatePos - myPos  +  new Vector3(0,m_Movement.verticalSpeed,0)*GlobalDef.UerFixedDeltaTime;
                    }
                    else
                    {
                        sPC.AtCross = true;
                    }
                }
                TotemTools.ProfilerEndSample();

                TotemTools.ProfilerBeginSample("SCFU Rot forward 2");
                // The root turns only for a meaningful direction, and only when 1 minus the dot
                // product of the normalized vectors exceeds 0.001; this skips tiny rotations every
                // tick.
                if (m_Movement.direction.sqrMagnitude > 0.01f)
                {
                   Vector3  m_LookDirection = Vector3.Normalize( m_Movement.direction);
                   Vector3  m_myForward = Vector3.Normalize( myTransform.forward);
                   float deltaAngle = Mathf.Abs(Vector3.Dot(m_LookDirection, m_myForward) - 1.0f);
                   if (deltaAngle > 0.001f)
                   {
                       myTransform.rotation = Quaternion.LookRotation( m_Movement.direction );
                   }
                }
                TotemTools.ProfilerEndSample();


                if (m_Movement.isMoving)
                {

                    TotemTools.ProfilerBeginSample("SCFU myCharacter Move");
                    myCharacterController.Move(emptyPos);

                    // Landing clears any air velocity gathered while airborne.
                    if (myCharacterController.isGrounded)
                    {
                        // Reset the air velocity
                        m_Movement.inAirVelocity = Vector3.zero;
                    }
                    TotemTools.ProfilerEndSample();
                }


            }
            //击退
            else if (m_isJitui)
            {
                TotemTools.ProfilerBeginSample("SCFU Jitui");

                AnimationController animCtrler = this.myAnimationController;
                Vector3 myPos = myTransform.position;
                Vector3 updatePos = myPos;

                Vector3 emptyPos = Vector3.zero;
                SeekPathController sPC = mySeekPathController;

                // Uses the same tick countdown as path movement, with the knockback endpoints.
                // When m_iJituiCurTime reaches zero, the soldier stays where the slide ended.
                if (m_iJituiCurTime > 0)
                {
                    m_iJituiCurTime--;
                    float s = ((float)(m_iJituiSumTime - m_iJituiCurTime)) / ((float)m_iJituiSumTime);
                    updatePos = Vector3.Lerp(m_JituiCurr, m_JituiPre, s);
                    updatePos.y = myPos.y;
                    emptyPos = updatePos - myPos +  new Vector3(0,m_Movement.verticalSpeed,0)*GlobalDef.UerFixedDeltaTime;
                    myCharacterController.Move(emptyPos);
                }
                TotemTools.ProfilerEndSample();
            }
        }

        // Keeps the eye's rigidbody at the eye transform so physics-based detection follows the
        // soldier. Skipped when the game's own collision system is in use or the soldier is really
        // dead.
        if (!IsRealDie && m_myEye != null && !HCollisionManager.m_isUsingUserCollision)
        {
            TotemTools.ProfilerBeginSample("SCFU Eye Move");

            ((EyeController)this.myEyeController).rigidbody.MovePosition(myEyeController.myEyeTransform.position);

            TotemTools.ProfilerEndSample();
        }

        // Base gate: when it refuses, the base fixed update, buffs and hit-show cleanup are all
        // skipped for this tick.
        if (!base.TryFixedUpdate())
        {
            return;
        }

        base.TFixedUpdate(delta);

        if (m_isShowView) return;  //是视图

        if (m_BuffMgr == null) return;

        int curTime = NetEventManager.Instance.curTime;

        TotemTools.ProfilerBeginSample("SCFU Buff");
        // Late path for buff 9001, used when Init ran before AddATTStartTime.
        if (!m_isAddAttc)
        {

            if (curTime >= GameController.Instance.AddATTStartTime)
            {
                m_isAddAttc = true;
                bool add = m_BuffMgr.TryPushInBuff(9001, this.gameObject, 0, this.Party, this.Seat, AttackType.unknown, null);
            }
        }

        // Advances buffs by the fixed tick and then runs their late step, once per tick.
        m_BuffMgr.FixedUpdate(GlobalDef.UerFixedDeltaTime);

        m_BuffMgr.LateUpdate();
        TotemTools.ProfilerEndSample();

        TotemTools.ProfilerBeginSample("SCFU OnAttack Show");
        // Removes stopped shows in place. The index advances only when nothing was removed, so the
        // element that slides into the freed slot is not skipped.
        int index = 0;
        while (index < m_onAttackJnShows.Count)
        {
            JnShow show = m_onAttackJnShows[index];
            if (show.Stopped)
            {
                show.Destroy();
                m_onAttackJnShows.RemoveAt(index);
            }
            else
            {
                show.FixedUpdate();
                index++;
            }
        }
        TotemTools.ProfilerEndSample();
    }

    #endregion

    #region 动画播放等其他
        /// <summary>
        /// True when the eye controller's soldier or headquarters collision container holds at
        /// least one entry; false when there is no eye controller.
        /// </summary>
        public bool CanBeSee()
        {
            if (myEyeController != null)
            {
                if (myEyeController.m_SoldierCollisionContainer.Count > 0 
                    || myEyeController.m_HQCollisionContainer.Count > 0 )
                {
                    return true;
                }
            }
            return false;
        }
    
        /// <summary>
        /// Converts world x and z into minimap pixels relative to the map's top-left corner cached
        /// in Init, using integer math. With m_mapLeftPoint 0, leftX 10, x 40 and m_mapLength 60,
        /// the x pixel is (0 − 30)·300/60 = −150; with upZ 20 and z 5, the y pixel is −(5 −
        /// 20)·10/3 = 50. Runs only when a map length is set and the game is multiplayer or one of
        /// the listed single-player modes.
        /// </summary>
        void RefreshMapPoint()
        {
            if (GameController.Instance.m_mapLength > 0)
            {
                if (GameController.Instance.CurGameMode != GameMode.eGM_SinglePlayer
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss) 
                {
                    int mapPos = (GameController.Instance.m_mapLeftPoint - ((int)myTransform.position.x - leftX)) * 300 / GameController.Instance.m_mapLength;
                    int upPos = - ((int)myTransform.position.z - upZ) * 10 / 3;

                    m_mapPoint.transform.localPosition = new Vector3(mapPos, upPos, -1);
                }
            }
        }

        /// <summary>
        /// Per-frame work. After the pause and display-only checks it places or hides the minimap
        /// marker, runs the base update, drops finished coroutine IDs, applies war-fog visibility
        /// and move-sound muting, and only then, if unlocked, moves and turns the visible body.
        /// Visibility therefore keeps updating while LockUpdate is on.
        /// </summary>
        public override void Update()
        {
            if (FixedUpdateLimitBehaviour.Paused)
            {
                return;
            }

            if (IsShowView)
            {
                return;
            }

            if (null != m_sprite)
            {
                // Own-party markers always move and keep their enabled state. Enemy markers show
                // and move only when seen or when war fog is off, and are hidden otherwise.
                if (m_iParty == GameController.Instance.GetLocalPlayer().Party)
                {
                    RefreshMapPoint();
                }
                else if (CanBeSee() || !GameConf.GlobalInstance.WarFogOpen)
                {
                    if (!m_sprite.enabled)
                    {
                        m_sprite.enabled = true;
                    }
                    RefreshMapPoint();
                }
                else if (m_sprite.enabled)
                {
                    m_sprite.enabled = false;
                }
            }

            base.Update();

            int index = 0;
            while (index < m_iCoroutineIdList.Count)
            {
                if (CoroutineLite.CoroutineIsEnd(m_iCoroutineIdList[index]))
                {
                    m_iCoroutineIdList.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }

            //战争迷雾下敌方小兵的可见性
            if (GameConf.GlobalInstance.WarFogOpen && !GameController.Instance.isEditorGame
                && m_iParty != GameController.Instance.GetLocalPlayer().Party)
            {
                bool canSee = CanBeSee();
                if (!canSee)
                {
                    // Opposing party relative to this soldier: party 0 looks at party 1's
                    // headquarters, and any other value looks at party 0's.
                    int enemyParty = (m_iParty == 0) ? 1 : 0;
                    List<HeadquarterController> hqs = GameController.Instance.GetHeaderquarters(enemyParty);
                    foreach (HeadquarterController hq in hqs)
                    {
                        if (hq.isOutWarfogForPlayerSkill(myTransform))
                        {
                            canSee = true;
                            break;
                        }
                    }
                }

                if (!canSee)
                {
                    Visable = false;
                }
                else
                {
                    Visable = true;
                }
            }

            // With fog off or in the editor the soldier is forced visible, which also restarts the
            // blood bar through Visable.
            if (!GameConf.GlobalInstance.WarFogOpen || GameController.Instance.isEditorGame)
            {
                if (!Visable)
                {
                    Visable = true;
                }
            }

            // The move sound is muted when the soldier is hidden or standing still. While it is
            // visible and moving, the sound is unmuted only when AudioManager.IsOverPlaySoundLimit
            // returns true for the move sound on this object.
            if (m_MoveSound != null)
            {
                if (Visable && m_Movement.isMoving)
                {
                    if (AudioManager.Instance.IsOverPlaySoundLimit(m_MoveSoundName, this.gameObject))
                    {
                        m_MoveSound.mute = false;
                    }
                }
                else
                {
                    m_MoveSound.mute = true;
                }
            }

            if (m_lockUpdate)
            {
                return;
            }

            if (!m_isDie && !m_isJiaSi && !m_isBingdong)
            {
                if (!m_isJitui && !HunMi && !HuangLuan && !m_isMabi && !m_isDingShen && !m_isJifei)
                {
                    if (m_Movement.isMoving && AnimationCanMove())
                    {
                        SeekPathController sPC = mySeekPathController;
                        // Uses the real-time window set by RefreshMoveTime and clamps it to 0..1,
                        // so the body stops exactly at m_Pre. A step from 10.0 s to 10.5 s,
                        // sampled at 10.2 s, gives lerp 0.4.
                        float lerp = (Time.time - sPC.BodyStartTime) / (sPC.BodyArriveTime - sPC.BodyStartTime);
                        myBodyTransform.position = Vector3.Lerp(m_Curr, m_Pre, Mathf.Clamp01(lerp));
                    }

                    TotemTools.ProfilerBeginSample("SCU Rot calculate");
                    Vector3 lookDirection = Vector3.Normalize(m_Movement.direction);
                    // Multiplying by localScale.z lets a body mirrored with a negative z scale be
                    // compared and turned the way it actually faces.
                    Vector3 bodyForward = Vector3.Normalize(myBodyTransform.forward * myBodyTransform.localScale.z);
                    float deltaAngle = Mathf.Abs(Vector3.Dot(lookDirection, bodyForward) - 1.0f);
                    TotemTools.ProfilerEndSample();

                    // When aligned within tolerance, it clears the turning flag, plays the move or
                    // idle clip and snaps forward exactly. Otherwise it slerps toward the target,
                    // at most halfway per frame; rotationSmoothing 10 at a 0.016 s frame gives t =
                    // 0.16.
                    if (deltaAngle < 0.001f)
                    {
                        m_Movement.isRoting = false;
                        TotemTools.ProfilerBeginSample("SCU Rot Anim 1");
                        if (m_Movement.isMoving)
                        {
                            myAnimationController.CrossFade(m_moveAnimName);
                        }
                        else
                        {
                            myAnimationController.CrossFade("Idle");
                        }
                        TotemTools.ProfilerEndSample();

                        TotemTools.ProfilerBeginSample("SCU Rot forward 1");
                        myBodyTransform.forward = m_Movement.direction * myBodyTransform.localScale.z;
                        TotemTools.ProfilerEndSample();
                    }
                    else
                    {
                        if (m_Movement.direction.sqrMagnitude > 0.01f)
                        {
                            TotemTools.ProfilerBeginSample("SCU Rot forward 2");
                            myBodyTransform.rotation = Quaternion.Slerp(myBodyTransform.rotation,
                                Quaternion.LookRotation(m_Movement.direction * myBodyTransform.localScale.z),
                                Mathf.Min(0.5f, Time.deltaTime * m_Movement.rotationSmoothing));
                            TotemTools.ProfilerEndSample();
                        }
                        m_Movement.isRoting = true;

                        TotemTools.ProfilerBeginSample("SCU Rot Anim 2");
                        if (m_Movement.isMoving)
                        {
                            myAnimationController.CrossFade(m_moveAnimName);
                        }
                        else if (myAnimationController != null)
                        {
                            myAnimationController.CrossFade("Idle");
                        }
                        TotemTools.ProfilerEndSample();
                    }
                }
                else if (m_isJitui)
                {
                    TotemTools.ProfilerBeginSample("SCU Jitui");
                    // Runs the knockback slide on real time, using the start and duration set by
                    // OnJituiStartCaculate. Once the time is used up, the body stays where the
                    // last frame put it.
                    float passedTime = Time.time - m_fJituiStartTime;
                    if (m_fJituiSumTime - passedTime > 0f)
                    {
                        float lerp = passedTime / m_fJituiSumTime;
                        myBodyTransform.position = Vector3.Lerp(m_JituiCurr, m_JituiPre, lerp);
                    }
                    TotemTools.ProfilerEndSample();
                }
            }
        }

        /// <summary>
        /// Grid corner coordinates cached in Init for RefreshMapPoint.
        /// </summary>
        int leftX,upZ;
        float w, h;
        int preX, preY;

        /// <summary>
        /// Only resets isWorldBoss; the world-boss statistics in the hit methods run only for
        /// soldiers marked as the boss later.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            isWorldBoss = false;
        }
        GameObject m_smallMap;
        GameObject m_mapPoint;
        UISprite  m_sprite;
        public override void TStart()
        {
            base.TStart();
            
        }
        /// <summary>
        /// OnKillDie records the killing side here, and DestroySoulFly pays gold to the
        /// headquarters these values name.
        /// </summary>
        int m_iEnemyParty;
        int m_iEnemySeat;
        GameObject soul_fly;
        /// <summary>
        /// Coroutine IDs kept so OnDestroy can stop the soul effects.
        /// </summary>
        int m_soul_fly_coroutine_id;
        int m_destory_soul_coroutine_id;

        /// <summary>
        /// Null until Init and again after OnDestroy. PushBuff, RemoveBuff and TFixedUpdate check
        /// it, while OnHurt, killself, SoldierDieSpesic and the skill-hit path use it directly.
        /// </summary>
        BuffManager m_BuffMgr;
        public BuffManager BuffMgr
        {
            get { return m_BuffMgr; }
        }

        /// <summary>
        /// Cached by Init. Its null check guards the eye rigidbody sync and OnPreDieMessage
        /// forwarding, and ForceOtherSee calls through it.
        /// </summary>
        EyeController m_myEye;

        /// <summary>
        /// Must run after the components and Attribute are assigned. It registers play options for
        /// each clip and starts Idle, starts the AI state machine with AIID, creates the
        /// BuffManager and pushes buff 9001 if its time has come, and sets the initial war-fog
        /// visibility. Display-only soldiers stop there. Others compute bar offsets, join the
        /// collision manager, and get a minimap marker sized by body width, colored by party and
        /// placed once. Last, the body faces −x for party 0 and +x otherwise.
        /// </summary>
        public void Init()
        {
            m_myEye = myEyeController;

            AnimationController animController = myAnimationController;
            animController.SetAnimPlayOption("Idle", 1, 1.0f, WrapMode.Loop);
            animController.SetAnimPlayOption("Idle_2", 3, 0.8f, WrapMode.Once);
            animController.SetAnimPlayOption("Idle_Weak", 2, 0.8f, WrapMode.Loop);
            animController.SetAnimPlayOption("Attack", 2, 1.0f, WrapMode.Once);
            animController.SetAnimPlayOption("Death", 3, 1.0f, WrapMode.Once);
            animController.SetAnimPlayOption("Skill", 2, 1.0f, WrapMode.Once);
            animController.SetAnimPlayOption("Skill1", 2, 1.0f, WrapMode.Once);
            animController.SetAnimPlayOption("Skill2", 2, 1.0f, WrapMode.Once);

            animController.Play("Idle");

            AIController aiControler = myAIController;
            // Unity's implicit bool conversion on components makes this false when the AI
            // controller is absent or destroyed.
            if(aiControler )
            {
                aiControler.InitStateMachine( AIID );
            }
            

            m_BuffMgr = new BuffManager();
            m_BuffMgr.Start(this);

            int curTime = NetEventManager.Instance.curTime;

            if (curTime >= GameController.Instance.AddATTStartTime)
            {
                m_isAddAttc = true;
                bool add = m_BuffMgr.TryPushInBuff(9001, this.gameObject, 0, this.Party, this.Seat, AttackType.unknown, null);
            }

            m_solActorID = this.ActorID;

            // Under fog, own-party soldiers start visible and enemies start hidden until Update
            // finds them seen.
            if (GameConf.GlobalInstance.WarFogOpen)
            {
                if (m_iParty == GameController.Instance.GetLocalPlayer().Party)
                {
                    this.Visable = true;
                }
                else
                {
                    this.Visable = false;
                }
            }

            if (IsShowView) return;
            base.myStartCoroutine(RefreshPosition());
            HCollisionManager.Instance.AddSoldier(this);
		
            leftX = (int)GirdManager.Mgr.mLeftUpConer.x;
            upZ = (int)GirdManager.Mgr.mLeftUpConer.z;

            // The marker is parented to the HUD minimap except in JuQing mode, where it stays
            // unparented.
            m_smallMap = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/Top/MapView");
            m_mapPoint = Instantiate(Resources.Load("map_point")) as GameObject;
            if (GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing)
            {
                m_mapPoint.transform.parent = m_smallMap.transform;
            }
            
            m_mapPoint.transform.localRotation = Quaternion.identity;

            // In single player the listed modes hide the marker; other single-player modes and
            // every multiplayer mode show it.
            if (GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
            {
                if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal 
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe 
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge 
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying
                    || GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen
                    || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
                {
                    m_mapPoint.SetActive(false);
                }
                else
                {
                    this.m_mapPoint.SetActive(true);
                }
            }
            else
            {
                this.m_mapPoint.SetActive(true);
            }
			// width_body is an integer: 5 or more gives scale 0.6, 3 or 4 gives 0.55, and 2 or
			// less gives 0.5.
			if(Attribute.width_body >4)
			{
				m_mapPoint.transform.localScale = new Vector3(0.6f, 0.6f,1f);
			}
			else if(Attribute.width_body > 2)
			{
				m_mapPoint.transform.localScale = new Vector3(0.55f, 0.55f,1f);
			}
			else 
			{
				m_mapPoint.transform.localScale = new Vector3(0.5f, 0.5f,1f);
			}
            m_sprite = (UISprite)(m_mapPoint.GetComponent(typeof(UISprite)));
            m_sprite.depth = 9;
            if (m_iParty == 0)
            {
                m_sprite.spriteName = TEAM_BLUE;
            }
            else if (m_iParty == 1)
            {
                m_sprite.spriteName = TEAM_RED;
            }
            RefreshMapPoint();
            // Party 0 faces −x, and every other party faces +x.
            if (m_iParty == 0)
			{
				myBodyTransform.forward = new Vector3( -1, 0, 0);
			}
			else
			{
				myBodyTransform.forward = new Vector3( 1, 0, 0);
			}

            ComputeSoldierBuff();
        }

        private void ComputeSoldierBuff()
        {
        }

        public bool m_wushiwufang = false;
        public bool WuShiWuFang
        {
            get { return m_wushiwufang; }
            set { m_wushiwufang = value; }
        }
        /// <summary>
        /// Passed to the headquarters when SoldierDieSpesic recycles the body mesh.
        /// </summary>
        Vector3 m_origScaleSize = new Vector3(1.0f, 1.0f, 1.0f);
        public Vector3 OrignalScale
        {
            get { return m_origScaleSize; }
            set { m_origScaleSize = value; }
        }
        public bool isWorldBoss { get; set; }
        /// <summary>
        /// After the wait it re-enables A* searching and then starts itself again with a 5 second
        /// wait. Once started, it keeps setting the flag every 5 seconds for as long as its
        /// coroutines run.
        /// </summary>
        public System.Collections.IEnumerator AStarRecover(float waitTime)
        {
            yield return new myDelaySeconds(waitTime);
            if (!AstarFlag)
            {
                AstarFlag = true;
            }
            base.myStartCoroutine(AStarRecover(5.0f));
        }


        /// <summary>
        /// Set by the skill-hit path to the last soldier that hit this one with a FarAttack type.
        /// </summary>
        private SoldierController m_yuanchengEnemySC = null;
        public SoldierController YuanChengEnemySC
        {
            get { return m_yuanchengEnemySC; }
            set { m_yuanchengEnemySC = null; }
        }

        /// <summary>
        /// A frozen soldier skips all movement and counts as IsDie without being really dead.
        /// </summary>
        private bool m_isBingdong = false;
        public bool Bingdong
        {
            get { return m_isBingdong; }
            set { m_isBingdong = value; }
        }

        private bool m_isDingShen = false;
        public bool DingShen
        {
            get { return m_isDingShen; }
            set { m_isDingShen = value; }
        }

        public bool IsAddAttc
        {
            get { return m_isAddAttc; }
            set { m_isAddAttc = value; }
        }

        /// <summary>
        /// Setting true restarts a 0.5 s MabiRecover coroutine, replacing any earlier one, and
        /// crossfades to Idle, so paralysis ends 0.5 s after the latest true. Setting false cancels
        /// the pending recovery.
        /// </summary>
        private bool m_isMabi = false;
        public bool MaBi
        {
            get { return m_isMabi; }
            set
            {
                m_isMabi = value;
                if (m_isMabi)
                {
                    if (m_MabiCoroutineID >= 0)
                    {
                        this.myStopCoroutine(m_MabiCoroutineID);
                        m_MabiCoroutineID = -1;
                    }
                    m_MabiCoroutineID = this.myStartCoroutine(MabiRecover(0.5f));
                    this.myAnimationController.CrossFade("Idle");
                }
                else
                {
                    if (m_MabiCoroutineID >= 0)
                    {
                        this.myStopCoroutine(m_MabiCoroutineID);
                        m_MabiCoroutineID = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the field directly instead of through MaBi, so it does not start another
        /// recovery.
        /// </summary>
        public System.Collections.IEnumerator MabiRecover(float waitTime)
        {
            yield return new myDelaySeconds(waitTime);
            m_isMabi = false;
            m_MabiCoroutineID = -1;
        }

        /// <summary>
        /// Gate for A* in MoveToEnemyHaedquarter23. A failed search sets it false, and AStarRecover
        /// sets it true again.
        /// </summary>
        private bool AstarFlag = true;



        public SoldierAttribute DefaultAttribute  { get { return m_defaultAttribute; } }


        /// <summary>
        /// Soldier_OnJinengAttack scales physical damage by 1 − min(Jianshang, 1): 0.3 lets 70%
        /// through, and any value of 1 or more blocks all of it.
        /// </summary>
        private float m_fJianshang = 0.0f;
        public float Jianshang
        {
            get { return m_fJianshang; }
            set { m_fJianshang = value; }
        }



        private float m_fJianMoshang = 0.0f;
        public float JianMoshang
        {
            get { return m_fJianMoshang; }
            set { m_fJianMoshang = value; }
        }

        /// <summary>
        /// A fake-dead soldier skips all movement and counts as IsDie without being really dead.
        /// </summary>
        private bool m_isJiaSi = false;
        public bool JiaSi
        {
            get { return m_isJiaSi; }
            set { m_isJiaSi = value; }
        }

        /// <summary>
        /// SoldierInfo, NPCID and BaseInfo are what Chongsheng passes to the spawn calls for player
        /// and NPC soldiers.
        /// </summary>
        public int SoldierInfo { get; set; }
        public int NPCID { get; set; }
        public SoldierBaseInfo BaseInfo { get; set; }

        /// <summary>
        /// Acts only on a change. The first switch to true pushes buff 10002701 unless the soldier
        /// is disposed, and RefreshColor gives a flagged soldier its own tint. Switching back to
        /// false only clears the flag.
        /// </summary>
        private bool m_isCaoHun = false;
        public bool isCaoHun
        {
            get { return m_isCaoHun; }
            set
            {
                if (m_isCaoHun != value)
                {
                    m_isCaoHun = value;
                    if (m_isCaoHun && !this.m_isDisposed)
                    {
                        PushBuff(10002701, this.gameObject, Party, Seat, AttackType.unknown, null);
                    }
                }
            }
        }

        /// <summary>
        /// Stays at −1 cast to the enum until RefreshArmorAndWeapon finds a skin. PlayOnAttackSound
        /// looks up the hit sound from the hitter's weapon and this soldier's armor.
        /// </summary>
        private eArmorType m_ArmorType = (eArmorType)(-1);
        public eArmorType ArmorType
        {
            get { return m_ArmorType; }
        }

        private eWeaponType m_WeaponType = (eWeaponType)(-1);
        public eWeaponType WeaponType
        {
            get { return m_WeaponType; }
        }

        public float OnJituiStartCaculate(int Distance, int Speed)
        {
            float time = 0.0f;

            bool ifcanJitui = false;

            //Distance为100的整倍数
            SeekPathController spc = mySeekPathController;
            int directionXForPlayer = 1;    //自己的己方大本营为正方向
            if (this.m_iParty == 1)
            {
                //自己的己方大本营为负方向
                directionXForPlayer = -1;
            }
            int soldierJituiPreRegisterX = 0, soldierJituiPreRegisterY = 0;
            // i stays at Distance/100 while j walks outward; the break at the first blocked line
            // stops the knockback in front of the obstacle.
            for (int i = Distance / 100, j = 1; j < i; j++)
            {
                if (spc.canMoveOnCrossLine(spc.CurrentCrossLine.x + directionXForPlayer * j, spc.CurrentCrossLine.y, m_Attribute.width_body / 2))
                {
                    ifcanJitui = true;
                    soldierJituiPreRegisterX = spc.CurrentCrossLine.x + directionXForPlayer * j;
                    soldierJituiPreRegisterY = spc.CurrentCrossLine.y;
                }
                else
                {
                    break;
                }
            }
            if (ifcanJitui)
            {
                HLog.Log("Can Jitui.--------------------");
                // The 0.01 floor avoids a zero divisor.
                m_fJituiSpeed = Mathf.Max(Speed, 0.01f);
               
                // Uses the full |Distance|, not only the free lines, so a shortened knockback
                // still takes the full time. Distance 400 with cellWidth 1 and Speed 2000 gives
                // 200 ms, which is 10 ticks at 0.02 s, and 0.2 s is returned.
                time = Mathf.Abs(Distance) * 1000f * (GirdManager.m_instance.cellWidth) / m_fJituiSpeed;
                m_iJituiSumTime = Mathf.CeilToInt(time / (GlobalDef.fixedDeltaTime * 1000.0f));
     
                m_iJituiCurTime = m_iJituiSumTime;
                HLog.Log("Can Jitui.---------------int--m_iJituiSumTime:" + m_iJituiSumTime);
                m_fJituiStartTime = Time.time;
                m_fJituiSumTime = m_iJituiSumTime * GlobalDef.fixedDeltaTime;
                HLog.Log("Can Jitui.---------------float---m_iJituiSumTime:" + m_fJituiSumTime);

                m_JituiCurr = GirdManager.m_instance.GetCrossLinePos(spc.CurrentCrossLine.x, spc.CurrentCrossLine.y);
                m_JituiPre = GirdManager.m_instance.GetCrossLinePos(soldierJituiPreRegisterX, soldierJituiPreRegisterY);

                //击退无视兵阵，传递依靠物理碰撞
                spc.AtCross = true;
                // The grid reservation moves to the target at once: the path is dropped, the old
                // cell is released, and both cross lines are set to the target before re-casting.
                // Meanwhile the body slides there over the computed ticks.
                spc.ForceClearMovePath();
                spc.RemoveInfoFromGird2();
                spc.PreCrossLine = new Point(soldierJituiPreRegisterX, soldierJituiPreRegisterY);

                spc.CurrentCrossLine = spc.PreCrossLine;
                HLog.Log(this.ActorIDString + "Jitui 开始Preregister to:" + spc.CurrentCrossLine + " Time: " + NetEventManager.Instance.curTime);
                spc.CastInfoToGird2();
            }

            return time / 1000f;
        }

        /// <summary>
        /// Raises the body 2 units over 0.5 s with the throw flag set. OnThrowUpComplete then drops
        /// it 2 units over 0.3 s, and OnThrowDownComplete clears the flag, about 0.8 s in all.
        /// </summary>
        public void ThrowSelf()
        {
            m_isJifei = true;
            iTween.MoveTo(myBodyGameObject, iTween.Hash("y", myBodyTransform.position.y + 2f, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "usefixedupdate", true));

            base.myStartCoroutine(OnThrowUpComplete(0.5f));
        }

        /// <summary>
        /// Second half of a throw; the disposed check stops it from tweening a destroyed body.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public System.Collections.IEnumerator OnThrowUpComplete(float fdelay)
        {
            yield return new myDelaySeconds(fdelay);
            if (m_isDisposed)
            {
                yield break;
            }

          iTween.MoveTo(myBodyGameObject, iTween.Hash("y", myBodyTransform.position.y - 2f, "time", 0.3f, "easetype", iTween.EaseType.easeInCubic,"usefixedupdate",true));
          base.myStartCoroutine(OnThrowDownComplete(0.3f));
        }

        /// <summary>
        /// Ends the throw by clearing the flag, unless the soldier was disposed in the meantime.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public System.Collections.IEnumerator OnThrowDownComplete(float fdelay)
        {
            yield return new myDelaySeconds(fdelay);
            if (m_isDisposed)
            {
                yield break;
            }

            m_isJifei = false;
        }


        /// <summary>
        /// Buff damage has no source soldier and cannot crit; a killing tick credits the buff
        /// owner's party and seat. Returns whether the soldier is now dead, and true if it was
        /// already dead.
        /// </summary>
        public bool Soldier_OnBuffAttack(float hurt, JnBuffTemplate buff, int iOwnerParty, int iOwnerSeat, AttackType attackType)
        {
            if (m_isDie)
            {
                return true;
            }

            if (OnHurt(hurt, null, false, false))
            {
                OnKillDie(iOwnerParty, iOwnerSeat, false, 0);
            }
            return m_isDie;
        }

        /// <summary>
        /// Restores team and environment colors 0.2 s after the red hit flash. OnHurt starts it by
        /// name, so it is not in the tracked coroutine list.
        /// </summary>
        private System.Collections.IEnumerator BackToNormal()
        {

            yield return new WaitForSeconds(0.2f);

            if (this.myBodyGameObject != null)
            {
                RefreshColor();
            }
        }


        /// <summary>
        /// Central damage step; it returns true only when this call kills the soldier. Already-dead
        /// soldiers return false, and negative damage counts as 0. Each hit flashes the body red
        /// and pushes a camera hot point. While HP is above zero, it subtracts the floored damage
        /// with a floor of 0 (HP 100 hit for 37.8 gives 63; a hit for 250 gives 0), records the
        /// number and tells the AI about the source. Reaching 0 runs the death sequence.
        /// </summary>
        public bool OnHurt(float hurt, SoldierController attacker, bool isBaoji, bool fromnet)
        {
            if (m_isDie)
            {
                return false;
            }

            TotemTools.ProfilerBeginSample("OnHurt_1");
            hurt = Mathf.Max(hurt, 0);
            if (this.myBodyGameObject != null)
            {
                Renderer[] components = myBodyGameObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in components)
                {
                    // sharedMaterial is the material Unity shares with every other renderer using
                    // it, unlike the per-renderer materials array that RefreshColor writes.
                    r.sharedMaterial.color = Color.red;
                    
                }
                base.StartCoroutine("BackToNormal");
            }

            CameraController cameraController = (CameraController)(Camera.mainCamera.gameObject.GetComponent(typeof(CameraController)));
            if (null != cameraController)
            {
                cameraController.pushHotPoint(myBodyTransform.position);
            }

            TotemTools.ProfilerEndSample();



			AIController aiControler = myAIController;
            int myHP = HP;
			// Adds the pre-hit HP to NetEventManager's running sum.
			NetEventManager.Instance.SumHp += myHP;
            
            if (myHP > 0)
            {

                TotemTools.ProfilerBeginSample("OnHurt_1-1");
                myHP = System.Math.Max(myHP - Mathf.Max(0, Mathf.FloorToInt(hurt)), 0);
                HLog.Log("here lost hp " + (HP - myHP) + "  " + HP + "    " + myHP + " solid = " + ID);
                this.HP = myHP;

				if(isBaoji)
				{
					// Critical hits also play show 108 and count toward BaoJiGotCount instead of
					// HurtGotCount.
					PlayOnJnAttackedEffect(108, attacker);
					AddCoroutineId( base.myStartCoroutine(addFlushBloodFx( this, Mathf.Max(0, Mathf.FloorToInt(hurt)), true )));
				}
				else
				{
					AddCoroutineId( base.myStartCoroutine(addFlushBloodFx( this, Mathf.Max(0, Mathf.FloorToInt(hurt)), false )));
				}

                TotemTools.ProfilerEndSample();
                TotemTools.ProfilerBeginSample("OnHurt_2");

                // Show 9999 is created only while the stored show is null, so repeated hits do not
                // stack it.
                if (null == m_onAttackShow)
                {
                    m_onAttackShow = PlayOnJnAttackedEffect(9999, attacker);
                }
                TotemTools.ProfilerEndSample();

                TotemTools.ProfilerBeginSample("OnHurt_3");
                if (null != attacker)
                    aiControler.OnSoldierAttack(attacker);

                TotemTools.ProfilerEndSample();

            }




            // Also true when HP was already 0 before this hit.
            if (HP <= 0)
            {
                TotemTools.ProfilerBeginSample("OnHurt_4");

				m_BuffMgr.RemoveAllBuffs();
                StopShowBloodBar();
                TotemTools.ProfilerEndSample();

                TotemTools.ProfilerBeginSample("OnHurt_5");
                SEvent e = new SEvent();
                e.ID = SEvent.KillDie;

                aiControler.m_aiStateMachine.pushEvent(e);

                aiControler.m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessage.EMessageID.OnPerishing));

                // Must run before the grid removal and before m_isDie is set, because respawning
                // reads the soldier's current cross line.
                Chongsheng();

                // Removing the body controller ends physical movement for the corpse.
                Object.Destroy(myCharacterController);

                TotemTools.ProfilerEndSample();

                TotemTools.ProfilerBeginSample("OnHurt_6");

                SeekPathController mySPC = mySeekPathController;

                if (mySPC )
                {
                    mySPC.RemoveInfoFromGird2();
                }

                myAIController.OnPreDie();

                m_isDie = true;

                //小兵死亡交给SoldierState_Die处理，此处不做处理
                if (!fromnet && GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && !GameController.Instance.isRobotGame)
                {
                    NetEventSoldierKillMessage s = (NetEventSoldierKillMessage)NetEvent.CreateNetEvent((int)NetEvent.NetEventType.SoldierKill);
                    s.m_SeriId = this.SeriId;
                    HLog.LogError("Send Soldier Kill:" + this.SeriId);
                    NetEventManager.Instance.SendNetEvent(s);
                }


                // Unlocks so the components can play out the death state.
                LockUpdate = false;

                PlaySoldierSound(SoldierSoundType.SST_Death);
                myAIController.myAnimationController.Stop();
                myAIController.myAnimationController.CrossFade("Death");
                TotemTools.ProfilerEndSample();

                return true;

            }
            else
            {
                return false;

            }
        }

        /// <summary>
        /// Instant death without damage. It sets HP to 0 if positive and runs OnHurt's death
        /// sequence, except that there is no respawn and no OnPreDie call, and the kill message
        /// goes out in every non-robot match. Returns false when already dead and true otherwise.
        /// </summary>
        private bool killself()
        {
            if (m_isDie)
            {
                return false;
            }
            if (null != Camera.mainCamera)
            {
                CameraController cameraController = (CameraController)(Camera.mainCamera.gameObject.GetComponent(typeof(CameraController)));
                if (null != cameraController)
                {
                    cameraController.pushHotPoint(myTransform.position);
                }
            }
            AIController aiControler = myAIController;
            int myHP = HP;
            NetEventManager.Instance.SumHp += myHP;
            if (myHP > 0)
            {
                this.HP = 0;
            }
            m_BuffMgr.RemoveAllBuffs();
            StopShowBloodBar();
            SEvent e = new SEvent();
            e.ID = SEvent.KillDie;

            aiControler.m_aiStateMachine.pushEvent(e);

            aiControler.m_CeLueMachine.PushCeLueMessage(new CeLueMessage(CeLueMessage.EMessageID.OnPerishing));


            Object.Destroy(myCharacterController);

            SeekPathController mySPC = mySeekPathController;

            if (mySPC)
            {
                mySPC.RemoveInfoFromGird2();
            }
            m_isDie = true;
            //小兵死亡交给SoldierState_Die处理，此处不做处理
            if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && !GameController.Instance.isRobotGame)
            {
                NetEventSoldierKillMessage s = (NetEventSoldierKillMessage)NetEvent.CreateNetEvent((int)NetEvent.NetEventType.SoldierKill);
                s.m_SeriId = this.SeriId;
                HLog.LogError("Send Soldier Kill:" + this.SeriId);
                NetEventManager.Instance.SendNetEvent(s);
            }


            LockUpdate = false;

            myAIController.myAnimationController.Stop();
            myAIController.myAnimationController.CrossFade("Death");
            PlaySoldierSound(SoldierSoundType.SST_Death);

            return true;
        }

        /// <summary>
        /// Releases its own grid cells during the search so they do not block it, then re-casts
        /// them. Within 20 columns of the headquarters, with A* allowed, it uses A*, and a null
        /// result turns A* off. Farther away it takes the entrance path when checkX &gt; −10, with
        /// checkX measured in the party's direction; otherwise it returns null. Party 0 at x 50
        /// with the headquarters at x 20 has distance 30 and checkX 30, so it heads for the
        /// entrance; at x 10 checkX is −30 and the result is null.
        /// </summary>
        public System.Collections.ArrayList MoveToEnemyHaedquarter23(GameObject target)
        {
            SeekPathController mySPC = mySeekPathController;

            mySPC.RemoveInfoFromGird2();

            HeadquarterController hc = (HeadquarterController)target.GetComponent(typeof(HeadquarterController));
            int distanceX = Mathf.Abs(mySPC.PreCrossLine.x - hc.m_CrossLineX);
            int s = m_iParty == 0 ? 1 : -1;
            int checkX = (mySPC.PreCrossLine.x - hc.m_CrossLineX) * s;
            ArrayList newAL = null;
            if (distanceX < 20 && AstarFlag)
            {
                newAL = mySPC.AStarSearchPathToEnemyHeaderquarter(target);

                if (null == newAL)
                {
                    AstarFlag = false;
                }
            }
            else if (checkX > -10)
            {
                newAL = mySPC.searchPathToEntrance();
            }

            mySPC.CastInfoToGird2();
            return newAL;
        }

        /// <summary>
        /// Searches a path to the target with its own cells released. Party 1 soldiers get their
        /// path emptied, so they stay put while the list object is still returned.
        /// </summary>
        public System.Collections.ArrayList MoveToEnemyold(GameObject target)
        {
            SeekPathController mySPC = mySeekPathController;

            mySPC.RemoveInfoFromGird2();
            ArrayList newAL = mySPC.searchPathToEnemy(target);

            if(Party ==1)
            {
                HLog.Log("NPC小兵不向敌方移动+++++++++++++++++++++");
                if(newAL!=null)
                newAL.Clear();
            }


            mySPC.CastInfoToGird2();
            return newAL;
        }

        /// <summary>
        /// Runs 0.6 s after SoulFly starts it. For the local killer it removes the soul sprite,
        /// flashes the HUD and plays the soul sound. Gold goes to the killing side unless its
        /// headquarters is dead or the soldier killed itself. In games other than 4 players, the
        /// enemy headquarters gets floor(money·fRate) for ZangHun kills, or 40% truncated otherwise
        /// (money 50 gives 20, or 35 at rate 0.7). Soldiers not of the local party also play show
        /// 5.
        /// </summary>
        private System.Collections.IEnumerator DestroySoulFly(bool isloacl, bool isZangHun, float fRate)
        {
            yield return new myDelaySeconds(0.6f);

            if (isloacl)
            {
                //从灵魂流入到对方的主基地
                Destroy(soul_fly);

                GameObject flash = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/BottomLeft/blueFireflash");
                (flash.GetComponent<UISprite>() as UISprite).enabled = true;
                TweenColor tweenColor = flash.GetComponent<TweenColor>();
                tweenColor.ResetToBeginning();
                tweenColor.Play(true);
                PlayUISoundBattleGotSoul(flash.transform);

                StartCoroutine(TweenFlash(flash));
            }

            int goldGet = 0;
            if (GameController.Instance.MaxPlayers != 4)
            {
                HeadquarterController enemyHq = GameController.Instance.GetHeaderquarter(m_iEnemyParty, m_iEnemySeat);

                if (!enemyHq.IsDie && !m_isKillBySelf)
                {
                    if (isZangHun)
                    {
                        goldGet = Mathf.FloorToInt(m_Attribute.money_create_soldier * fRate);
                    }
                    else
                    {
                        goldGet = (int)((float)m_Attribute.money_create_soldier * 0.4f);
                    }
                    enemyHq.OnReceiveMoney(goldGet);
                }
            }
            //2v2 加钱--本方大本营及（已方大本营对应的）敌方大本营都加
            else if (GameController.Instance.MaxPlayers == 4)
            {
                HeadquarterController MainEnemyHq = null;
                HeadquarterController SecEnemyHq = null;
                MainEnemyHq = GameController.Instance.GetHeaderquarter(m_iEnemyParty, m_iEnemySeat);
                // The partner seat flips the low bit and adds party·2: party 1, seat 2 gives (3 %
                // 2) + 2 = 3, and party 0, seat 1 gives 0.
                SecEnemyHq = GameController.Instance.GetHeaderquarter(m_iEnemyParty, ((m_iEnemySeat + 1) % 2) + m_iEnemyParty * 2);

                if (!MainEnemyHq.IsDie && !m_isKillBySelf)
                {
                    if (isZangHun)
                    {
                        goldGet = Mathf.FloorToInt(m_Attribute.money_create_soldier * fRate);
                    }
                    else
                    {
                        // Integer math: money 50 gives 350/20 = 17 to the main headquarters, and
                        // the partner below gets 150/20 = 7.
                        goldGet = 7 * m_Attribute.money_create_soldier / 20; //2v2 每次杀小兵奖励0.35
                    }
                    MainEnemyHq.OnReceiveMoney(goldGet);
                }
                if (!SecEnemyHq.IsDie && !m_isKillBySelf)
                {
                    if (isZangHun)
                    {
                        goldGet = Mathf.FloorToInt(m_Attribute.money_create_soldier * fRate);
                    }
                    else
                    {
                        goldGet = 3 * m_Attribute.money_create_soldier / 20; //2v2 每次杀小兵奖励0.15
                    }
                    SecEnemyHq.OnReceiveMoney(goldGet);
                }
            }

            if (m_iParty != GameController.Instance.GetLocalPlayer().Party)
            {
                PlayOnJnAttackedEffect(5, null);
            }
        }

        /// <summary>
        /// Hides the HUD flash sprite 0.4 s after it was enabled.
        /// </summary>
        private System.Collections.IEnumerator TweenFlash(GameObject flash)
        {
            yield return new WaitForSeconds(0.4f);
            (flash.GetComponent<UISprite>() as UISprite).enabled = false;
        }

        /// <summary>
        /// For the local killer only: after 2 s it maps the death spot to screen space and finds
        /// the first camera that is neither main nor named CameraFX. It spawns the soul sprite
        /// under that camera in center-origin coordinates and tweens it over 0.5 s toward the lower
        /// left. On an 800×600 screen, a death at (500, 400) starts at (100, 100) and flies to (54
        /// − 400, 160 − 300) = (−346, −140). On screens wider than 1024 the start is halved and the
        /// target uses a quarter of the screen size. DestroySoulFly is started in every case, so
        /// other players' soldiers get gold after 0.6 s and local killers after about 2.6 s.
        /// </summary>
        private System.Collections.IEnumerator SoulFly(bool islocal, bool isZangHun, float fRate)
        {
            if (islocal)
            {
                Vector3 oldPos = myBodyTransform.position;
                yield return new myDelaySeconds(2.0f);

                Vector3 v = Camera.mainCamera.WorldToScreenPoint(oldPos);

                Camera[] allCam = Camera.allCameras;
                Camera camera2D = null;
                for (int i = 0; i < allCam.Length; ++i)
                {
                    if (allCam[i] != Camera.mainCamera && allCam[i].name != "CameraFX")
                    {
                        camera2D = allCam[i];
                        break;
                    }
                }

                v.x -= Screen.width / 2;
                v.y -= Screen.height / 2;
                v.z = -2;

                soul_fly = Instantiate(Resources.Load("soul_fly&end")) as GameObject;
                soul_fly.transform.parent = camera2D.transform;
                soul_fly.transform.localScale = Vector3.one;
                soul_fly.transform.localRotation = Quaternion.identity;

                if (Screen.width > 1024)
                {
                    v.x /= 2;
                    v.y /= 2;
                    soul_fly.transform.localPosition = v;
                    TweenPosition tween = TweenPosition.Begin(soul_fly, 0.5f, new Vector3(27 - Screen.width / 4, 160 - Screen.height / 4, -2));
                }
                else
                {
                    soul_fly.transform.localPosition = v;
                    TweenPosition tween = TweenPosition.Begin(soul_fly, 0.5f, new Vector3(54 - Screen.width / 2, 160 - Screen.height / 2, -2));
                }

            }
            m_destory_soul_coroutine_id = base.myStartCoroutine(DestroySoulFly(islocal, isZangHun, fRate));
        }

        /// <summary>
        /// Bookkeeping after a kill. It raises the owner's lost-soldier count and stars and
        /// destroys the minimap marker. For a kill by another party with a valid seat, it starts
        /// the soul effect unless the mode is one of the excluded ones, checks the boss and
        /// kill-count end conditions, and records the killer's party and seat. Those fields are
        /// assigned after SoulFly starts, which works because DestroySoulFly reads them only after
        /// its initial wait.
        /// </summary>
        public void OnKillDie(int iEnemyParty, int iEnemySeat, bool isZangHun, float fRate)
        {
            TotemTools.ProfilerBeginSample("OnKillDie");

            GameController.Instance.getPlayerBySeat(this.m_iSeat).m_iLoseSoldierCount++;

            SoldierBaseAttributeTemplate bAT = m_defaultAttribute.base_attribute;
            if (bAT != null)
            {
                GameController.Instance.getPlayerBySeat(this.m_iSeat).m_iLoseSoldierStars += (int)bAT.star_rank;
            }

            Destroy(m_mapPoint);
            if (iEnemyParty != m_iParty && iEnemySeat >= 0)
            {
                if (GameController.Instance.gamePlayMode != GamePlayMode.eGPM_OfflineChallenge && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Snipe && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen && GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing && GameController.Instance.gamePlayMode != GamePlayMode.eGPM_WorldBoss)
                {
                    //先显示爆炸效果，再显示小兵飞向对方大本营的效果
                    m_soul_fly_coroutine_id = base.myStartCoroutine(SoulFly(iEnemyParty == GameController.Instance.GetLocalPlayer().Party, isZangHun, fRate));

                    if (isNPC)
                    {
                        GameController.Instance.OnGameEndConditionCheck(NewAILevelTemplate.eWinCondition.eBeatBoss, NPCID, iEnemyParty, iEnemySeat);
                    }
                }
                HiccupPlayer currPlayer = GameController.Instance.getPlayerBySeat(iEnemySeat);
                currPlayer.m_iKillEnemyCount++;

                GameController.Instance.OnGameEndConditionCheck(NewAILevelTemplate.eWinCondition.eKillSoldierMount, currPlayer.m_iKillEnemyCount, currPlayer.Party, currPlayer.Seat);

                m_iEnemyParty = iEnemyParty;
                m_iEnemySeat = iEnemySeat;
            }
            TotemTools.ProfilerEndSample();
        }


        private IndependentJnShow m_onAttackShow = null;

        /// <summary>
        /// Forwards the message to the eye, force-ends every AttackTrap below this soldier, and
        /// adds the lifetime and one death to this soldier type's statistics.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public void OnPreDieMessage()
        {
            if (m_myEye != null)
            {
                m_myEye.OnPreDieMessage();
            }

            {
                AttackTrap[] traps = this.gameObject.GetComponentsInChildren<AttackTrap>();
                foreach (AttackTrap trap in traps)
                {
                    trap.ForceEnd();
                }
            }

            {
                SoldierStatisticItem item = GameController.Instance.GetSoldierStatistics(m_ID);
                item.m_fLifeTime += BehaviourMgr.fixedTime - BornTime;
                ++item.m_iDieCount;
            }
        }


        /// <summary>
        /// Stops and destroys every tracked hit show, then empties the list.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public void OnPostDieMessage()
        {
            for (int i=0; i<m_onAttackJnShows.Count; ++i)
            {
                JnShow show = m_onAttackJnShows[i];
                show.Stop();
                show.Destroy();
            }
            m_onAttackJnShows.Clear();
        }

        #endregion

        #region 小兵状态
        private float m_fSpeed;

        int m_iSumTime = 0;
        Vector3 m_Pre = Vector3.zero;
        Vector3 m_Curr = Vector3.zero;
        /// <summary>
        /// RealSpeed chooses between Run and Walk, and Update plays this clip while moving.
        /// </summary>
        public string m_moveAnimName = "Run";

        /// <summary>
        /// −1 means no recovery coroutine is pending.
        /// </summary>
        int m_MabiCoroutineID = -1;

        #region 击退
        /// <summary>
        /// Knockback uses tick counters for TFixedUpdate, and a real-time start and length for
        /// Update's smooth slide.
        /// </summary>
        float m_fJituiSpeed;
        int m_iJituiSumTime = 0;
        Vector3 m_JituiPre = Vector3.zero;
        Vector3 m_JituiCurr = Vector3.zero;
        int m_iJituiCurTime = 0;
        float m_fJituiStartTime = 0f;
        float m_fJituiSumTime = 0f;
        #endregion
       

        /// <summary>
        /// Ends the current step on the spot: CurrentCrossLine becomes PreCrossLine, both endpoints
        /// become that point, and ArriveTime drops to 0, so the next fixed tick reports AtCross.
        /// </summary>
        public void MoveToCross()
        {
            SeekPathController mySPC = mySeekPathController;

            if (null == mySPC)
                return;

            mySPC.CurrentCrossLine = mySPC.PreCrossLine;

            HLog.Log(this.ActorIDString + "Jitui 到达Preregister to:" + mySPC.CurrentCrossLine + " Time: " + NetEventManager.Instance.curTime);
           

            if (null != GirdManager.m_instance)
            {
                m_Curr = GirdManager.m_instance.GetCrossLinePos(mySPC.CurrentCrossLine.x, mySPC.CurrentCrossLine.y);
                m_Pre = GirdManager.m_instance.GetCrossLinePos(mySPC.PreCrossLine.x, mySPC.PreCrossLine.y);
            }
            mySeekPathController.ArriveTime = 0;
        }
        /// <summary>
        /// Uses the eye cached by Init, so it must not be called before Init.
        /// </summary>
        public void ForceOtherSee()
        {
            m_myEye.ForceOtherSee();
        }
        
        /// <summary>
        /// Without a seek-path controller it returns (−1, −1, −1); the negative y is what makes
        /// FixedUpdateSmoothedMovementDirection stop moving.
        /// </summary>
        public Vector3 GetRoadPathDirection(out Vector3 target)
        {
            if (mySeekPathController != null)
            {
                return mySeekPathController.RefreshCurrentMoveDirection2(out target);
            }
            else
            {
                target = Vector3.zero;
                return new Vector3(-1, -1, -1);
            }
        }


        /// <summary>
        /// Written only through isAttacking: true stops path movement from the next fixed tick.
        /// </summary>
        bool m_canMove = true;
        public bool isAttacking
        {
            set 
            {
                m_canMove = !value;
            }
        }
        

        #region Characterlize

        /// <summary>
        /// Sets the move direction for this tick. Movement is allowed unless the soldier is
        /// attacking, and a direction with negative y, such as the no-path value, stops it. A
        /// standing soldier with an attack target turns toward it, flat on the ground. Grounded
        /// soldiers reset speed and hang time; airborne ones accumulate hang time and, while
        /// moving, push inAirVelocity along +x.
        /// </summary>
        void FixedUpdateSmoothedMovementDirection(float deltaTime)
        {
            float num = 1;
            if (m_canMove == false)
            {
                num = 0;
            }
            m_Movement.isMoving = m_canMove;
            if (m_Movement.isMoving)
            {
                m_Movement.direction = GetRoadPathDirection(out m_Movement.target);
                if (m_Movement.direction.y < -0.00001f)
                {
                    m_Movement.isMoving = false;
                    num = 0;
                    m_Movement.direction = Vector3.zero;
                }
                else
                {
                    m_Movement.isMoving = true;
                }
            }

            if (!m_Movement.isMoving && Movement.attackTargetObj != null)
            {
                Vector3 directionVector = Movement.attackTargetObj.transform.position - myTransform.position;
                // Normalized before y is zeroed, so the flat vector is shorter than 1 when the
                // target is higher or lower.
                directionVector.Normalize();
                directionVector.y = 0.0f;
                m_Movement.direction = directionVector;
            }

            if (myCharacterController == null || myCharacterController.isGrounded)
            {
                //在陆地上的时候是可以拐弯的 
                m_Movement.speed = m_Movement.walkSpeed;
                m_Movement.hangTime = 0;
            }

            else	//不在地上的时候 飞空中的时候
            {
                m_Movement.hangTime += deltaTime;
                if (m_Movement.isMoving)
                {
                    m_Movement.inAirVelocity += new Vector3(
                        Mathf.Sign(num),
                        0.0f,
                        0.0f
                    )
                    * deltaTime * m_Movement.inAirControlAcceleration;
                }
            }

        }

        #endregion
        #endregion
        

        /// <summary>
        /// Soldier type ID from the last assigned Attribute; −1 before that.
        /// </summary>
        public int ID
        {
            get { return m_ID; }
        }

        /// <summary>
        /// Assigning builds the default copy and a separate working copy, then sets HP from the
        /// incoming current_hp, which is stored encrypted; from then on read HP, not the field.
        /// MoveSpeed recomputes the walk speed, and the speed template is fetched for RealSpeed.
        /// </summary>
        public SoldierAttribute Attribute
        {
            get { return m_Attribute; }
            set 
            {   
                m_ID = value.soldier_id;
                m_defaultAttribute    = new SoldierAttribute(value);
                if (m_defaultAttribute != null)
                {

                    m_Attribute = new SoldierAttribute(m_defaultAttribute);
                    HP = m_Attribute.current_hp;

                    MoveSpeed = m_Attribute.move_speed;
                    m_ssvt = GameConf.Instance.GetSoldierSpeedValueByID(m_Attribute.base_attribute.id_speed_value);
                }

                if (GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
                {
                    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
                    GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
                    GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying ||
                    GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
                    {
                        addBuffToSoldiers(this.Party, this.Seat);
                    }
                }
            }
        }

        private void addBuffToSoldiers(int party, int seat)
        {
        }

        bool m_isDie = false;
        /// <summary>
        /// Broader than death: also true when fake-dead, frozen, invincible or stealthed, so
        /// callers checking it skip all of those cases. The setter writes only m_isDie, and
        /// IsRealDie reports m_isDie alone.
        /// </summary>
        public bool IsDie
        {
            get { return m_isDie || m_isJiaSi || m_isBingdong || Unbeatable || QianXing; }
            set 
            {
                m_isDie = value;
            }
        }

        public bool IsRealDie
        {
            get { return m_isDie; }
        }

        int m_PlayerID = -1;

        int[] m_Jinengs = new int[3];

        //小兵属性
        int m_ID = -1;

        
        #region 阵型
        /// <summary>
        /// Values outside 0..1 are ignored and the old party is kept.
        /// </summary>
        public int Party
        {
            get { return m_iParty; }
            set
            {
                if (value >= 0 && value <= 1)
                {
                    this.m_iParty = value;
                }

            }
        }
        public int Seat
        {
            get { return m_iSeat; }
            set
            {
                this.m_iSeat = value;
            }
        }
        /// <summary>
        /// Added to the local headquarters' seen-enemy list when the soldier first becomes visible.
        /// </summary>
        public int PlayerID
        {
            get { return m_PlayerID; }
            set { m_PlayerID = value; }
        }
        #endregion

        #region 性质

		//血点
		public int HP
		{
			// current_hp is written through SecurityLayer.IntEncrypt and read through IntDecrypt,
			// so HP is the only correct way to read or write the value.
			get 
			{ 
				int hp = PNet.SecurityLayer.Instance. IntDecrypt( m_Attribute.current_hp );

				return hp; 
			}
			set { m_Attribute.current_hp = PNet.SecurityLayer.Instance.IntEncrypt( value ); }
		}

        public int Dangci
        {
            get { return m_Attribute.SoldierLevel; }
        }

        public string Name
        {
            get { return m_Attribute.soldier_name; }
        }

        /// <summary>
        /// Acts only on a change larger than TMath.Epsilon. The clip is Run when the speed lies
        /// more than a third of the way from walk to run speed, both scaled by the root's x scale;
        /// otherwise it is Walk. Playback speed follows the ratio to that clip's template speed
        /// times a per-template factor. With walk 1, run 4 and scale 1: speed 2.5 gives 1.5/3 =
        /// 0.5, so Run; speed 1.5 gives 0.5/3 ≈ 0.17, so Walk.
        /// </summary>
        float m_RealSpeed = 0.0f;
        public float RealSpeed
        {
            get { return m_RealSpeed; }
            set
            {
                if (Mathf.Abs(value - m_RealSpeed) > TMath.Epsilon)
                {
                    m_RealSpeed = value;
                    AnimationController animController = myAnimationController;

                    float scale = gameObject.transform.localScale.x; 
                    float runAwalk = m_ssvt.RunSpeed * scale - m_ssvt.WalkSpeed * scale;
                    float realAwalk = m_RealSpeed - m_ssvt.WalkSpeed * scale;

                    if (realAwalk / runAwalk > 1.0f / 3.0f)
                    {
                        m_moveAnimName = "Run";
                        animController.SetAnimPlayOption("Run", 1, m_RealSpeed * m_ssvt.RunFix / (m_ssvt.RunSpeed * scale), WrapMode.Loop);

                    }
                    else
                    {
                        m_moveAnimName = "Walk";
                        animController.SetAnimPlayOption("Walk", 1, m_RealSpeed * m_ssvt.WalkFix / (m_ssvt.WalkSpeed * scale), WrapMode.Loop);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the attribute and converts it to walkSpeed as value·cellWidth/100; value 200 with
        /// cell width 1.5 gives 3.0. Display-only soldiers use 0.5 in place of the cell width, and
        /// disposed soldiers ignore the write.
        /// </summary>
        public int MoveSpeed
        {
            get { return m_Attribute.move_speed; }
            set
            {
                if (this.m_isDisposed)
                {
                    return;
                }

                if (IsShowView)
                {
                    m_Attribute.move_speed = value;
                    m_Movement.walkSpeed = ((float)value * 0.5f) / (100.0f)/*移动速度和游戏地图比例之间关系*/;
                }
                else
                {
                    m_Attribute.move_speed = value;
                    m_Movement.walkSpeed = ((float)value * GirdManager.Mgr.cellWidth) / (100.0f)/*移动速度和游戏地图比例之间关系*/;
                }
            }
        }
        public int AttackSpeed
        {
            get { return m_Attribute.attack_speed; }
        }//间隔

        /// <summary>
        /// Returns a new array on each read: the AI ID, then the two skill IDs.
        /// </summary>
        public int[] AIID
        {
            get { return new int[] { m_Attribute.ai_ID, m_Attribute.skill_ID_1, m_Attribute.skill_ID_2 }; }
        }

		/// <summary>
		/// Same instance as Movment.
		/// </summary>
		public SoliderMovement Movement
        {
            get { return m_Movement; }
        }
        #endregion

        #region Debug

        /// <summary>
        /// Turns off the castshadow propriety on all renders. 
        /// </summary>
        public void DisableShadowCast()
        {
            // Used by OnZhuangPingComplete before the screen effect.
            Component[] comps = this.gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
            SkinnedMeshRenderer smr;

            foreach (Component comp in comps)
            {
                smr = (SkinnedMeshRenderer) comp;
                if (null != smr)
                {
                    smr.castShadows = false;
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// 吸附在地面以上
        /// </summary>
        private void ApplyGravity(float deltaTime)
        {
            // Vertical speed is zero when grounded or without a body controller; otherwise
            // gravity·deltaTime is subtracted each tick, down to −maxFallSpeed. With gravity 20
            // and 0.02 s ticks the speed drops 0.4 per tick and reaches a cap of 5 after 13 ticks.
            // TFixedUpdate adds it to the step's displacement.
            if (myCharacterController == null || myCharacterController.isGrounded)
            {
                m_Movement.verticalSpeed = 0;
            }
            else
            {
                // 计算下一个垂直位置从地面的影响
                m_Movement.verticalSpeed -= m_Movement.gravity * deltaTime;
            }
            m_Movement.verticalSpeed = Mathf.Max(m_Movement.verticalSpeed, -m_Movement.maxFallSpeed);

        }

        /// <summary>
        /// Shows updated each fixed tick; each is destroyed once stopped, and all are destroyed
        /// when OnPostDieMessage runs.
        /// </summary>
        private List<JnShow> m_onAttackJnShows = new List<JnShow>();
        /// <summary>
        /// 播放被击技能效果
        /// </summary>
        public IndependentJnShow PlayOnJnAttackedEffect(int iShowID, SoldierController soldier)
        {
            // Creates an independent show attached to the body with the given source soldier;
            // OnHurt keeps one such show in m_onAttackShow.
            return IndependentJnShow.CreateIndependetJnShow(iShowID, myBodyGameObject, soldier);
        }

        /// <summary>
        /// Spawns the first effect prefab a quarter of the scaled forward vector ahead of the host
        /// and parents it for 1.5 s so it follows. It then unparents and destroys it.
        /// </summary>
        private IEnumerator PlayGetHealthPointEffect(Transform host)
        {
            Vector3 pos = host.transform.position + this.transform.forward * this.transform.localScale.z * 0.25f;
            GameObject particle = (GameObject)Object.Instantiate(Factory.Instance.fxPrefab[0], pos, Quaternion.identity);
            particle.transform.parent = host; 
            yield return new WaitForSeconds(1.5f);
            particle.transform.parent = null;
            Object.Destroy(particle);
        }



        /// <summary>
        /// 得到血量
        /// </summary>
        public void Soldier_OnGetHp(int iHp, bool ShowEffect)
        {
            // Dead soldiers and non-positive amounts are ignored. Healing is capped at MaxHP, and
            // only the amount applied is recorded: HP 80 of 100 healed by 30 gives 100 and records
            // 20. A heal that applies nothing shows nothing.
            if (m_isDie || iHp <= 0)
            {
                return;
            }
            HLog.Log("Soldier_OnGetHp pre:" + HP + " iHp:" + iHp);
            int pre_hp = HP;
            int currHp = pre_hp;
            currHp = Mathf.Min(currHp + iHp, m_Attribute.HP);
            int actHp = currHp - pre_hp;
            HP = currHp;

            if (actHp > 0)
            {

                AddCoroutineId( base.myStartCoroutine(addFlushGetBlood(this, actHp)));

                if (ShowEffect)
                {
                    this.PlayOnJnAttackedEffect(10016, null);
                }

            }
        }

        /// <summary>
        /// Player-skill damage with no source soldier and no crit. A kill also plays the skill's
        /// death show when its ID is positive, and credits the skill owner.
        /// </summary>
        public bool Soldier_OnPlayerJiNengAttack(float hurt, PlayerJinengTemplate playerJiNeng, int iOwnerParty, int iOwnerSeat)
        {
            if (m_isDie)
            {
                return true;
            }

            if (OnHurt(hurt, null, false, false))
            {
                if (playerJiNeng.SiwangShowID > 0)
                {
                    this.PlayOnJnAttackedEffect(playerJiNeng.SiwangShowID, null);
                }
                OnKillDie(iOwnerParty, iOwnerSeat, false, 0);
            }
            return m_isDie;
        }

        /// <summary>
        /// In world-boss mode, when a source soldier is given and the trap's owner seat is the
        /// local seat, the damage is scaled by the special-soldier and HuiXin percentages, or
        /// zeroed if the source is dead. On the world boss it is also split into statistics.
        /// MicroUpgrade then adds the owner's bonus before OnHurt.
        /// </summary>
        public bool Soldier_OnTrapAttack(float hurt, TrapTemplate trapTemp, int iOwnerParty, int iOwnerSeat, SoldierController attacker)
        {
            if (m_isDie)
            {
                return true;
            }
            if (attacker != null && GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss 
                && iOwnerSeat == GameController.Instance.LocalPlayer.Seat)
            {
                if (attacker.HP > 0)
                {
                    bool isSpecial = GameController.Instance.IsSpecialSoldier(attacker.ID);
                    if (isSpecial)
                    {
                        // SolFactor is a percentage, so 150 multiplies the damage by 1.5;
                        // AttackFactor below works the same way.
                        hurt = hurt*(uiAttachment.Instance.SolFactor/100f);
                    }
                    if (uiAttachment.Instance.bHuiXin)
                    {
                        hurt = hurt*(uiAttachment.Instance.AttackFactor/100f);
                    }
					HLog.LogError("here is worldboss " + this.isWorldBoss +" sol id = " + this.ID+"  sol party = " + this.Party +" localplayer party = " + GameController.Instance.LocalPlayer.Party);
                    if(isWorldBoss == true)
                    {
                        SoldierAttackStatistic solItem = GameController.Instance.GetSoldierAttackStatistic(attacker.ID);
                        solItem.m_TotalHurt = TotemTools.EncryptAdd(solItem.m_TotalHurt, (int)hurt);
                        float base_hurt = GameController.Instance.CalcBaseHurt(attacker.ID, hurt);
                        solItem.m_BaseHurt = TotemTools.EncryptAdd(solItem.m_BaseHurt, (int)base_hurt);
                        float srcHurt = GameController.Instance.CalcSpecialSolHurt(attacker.ID, hurt);
                        // Damage that is neither base nor special counts as HuiXin, and with
                        // HuiXin inactive it folds into the special share. Hurt 150 with base 100
                        // and special 30 leaves 20 HuiXin, or special 50 and HuiXin 0 when
                        // inactive. Values are truncated to int and added through
                        // TotemTools.EncryptAdd.
                        float huiXinHurt = hurt - base_hurt - srcHurt;
                        if (!uiAttachment.Instance.bHuiXin)
                        {
                            srcHurt += huiXinHurt;
                            huiXinHurt = 0;
                        }
                        solItem.m_SpecialSoldierHurt = TotemTools.EncryptAdd(solItem.m_SpecialSoldierHurt, (int)srcHurt);
                        solItem.m_HuiXinHurt = TotemTools.EncryptAdd(solItem.m_HuiXinHurt, (int)huiXinHurt);
                    }
                }
                else
                {
                    hurt = 0;
                }
                

            }
            hurt += MicroUpgrade(hurt, iOwnerParty, iOwnerSeat);
            if (OnHurt(hurt, null, false, false))
            {
                OnKillDie(iOwnerParty, iOwnerSeat, false, 0);
            }
            return m_isDie;
        }

        /// <summary>
        /// 得到小兵的有效位置
        /// </summary>
        /// <param name="halfwidth">小兵半宽度</param>
        /// <returns></returns>
        public Point GetValidPosition(int halfwidth, int iXDir)
        {

            // Searches a square ring around the current cross line; its half-side, radius, is
            // halfwidth plus this soldier's half width. The search starts from the corner on the
            // iXDir side, which defaults to +1 for party 1 and −1 otherwise. It scans that side's
            // column downward, the top row, the bottom row, then the far column downward, and
            // returns the first cell canMoveOnCrossLine allows, or (−1, −1). From (10, 10) with
            // radius 2 and iXDir 1 it starts at (12, 12), scanning (12, 12..8), then (12..8, 12),
            // (12..8, 8) and (8, 12..8).
            Point validPoint = new Point(-1, -1);
            if (iXDir == 0)
            {
                iXDir = (m_iParty == 1) ? 1 : -1;
            }

            int width = Attribute.width_body / 2;

            int radius = halfwidth + width;

            Point pres = this.m_ComonentSeekPath.CurrentCrossLine;

            Point tar = new Point(pres.x + iXDir * radius, pres.y + radius);

            for (int k = 0; k < radius * 2 + 1; k++)
            {
                if (GirdManager.Mgr.canMoveOnCrossLine(tar.x, tar.y - k, halfwidth))
                {
                    validPoint = new Point(tar.x, tar.y - k);

                    return validPoint;
                }
            }

            for (int m = 0; m < radius * 2 + 1; m++)
            {
                if (GirdManager.Mgr.canMoveOnCrossLine(tar.x - m * iXDir, tar.y, halfwidth))
                {
                    validPoint = new Point(tar.x - m * iXDir, tar.y);

                    return validPoint;
                }
            }

            for (int n = 0; n < radius * 2 + 1; n++)
            {
                if (GirdManager.Mgr.canMoveOnCrossLine(tar.x - n * iXDir, tar.y - 2 * radius, halfwidth))
                {
                    validPoint = new Point(tar.x - n * iXDir, tar.y - 2 * radius);

                    return validPoint;
                }
            }

            for (int k = 0; k < radius * 2 + 1; k++)
            {
                if (GirdManager.Mgr.canMoveOnCrossLine(tar.x - 2 * radius * iXDir, tar.y - k, halfwidth))
                {
                    validPoint = new Point(tar.x - 2 * radius * iXDir, tar.y - k);

                    return validPoint;
                }
            }

            return validPoint;

        }

        /// <summary>
        /// Every attack type other than MagicAttack counts as physical; the skill must not be null.
        /// </summary>
        public bool IsWulishanghai(SoldierSkillTemplate jiNeng)
        {
            if (jiNeng.attack_type != AttackType.MagicAttack) //除了魔法伤害 都是物理伤害
            {
                return true;
            }
            return false;
        }

        public bool IsMofashanghai(SoldierSkillTemplate jiNeng)
        {
            if (jiNeng.attack_type == AttackType.MagicAttack)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns only the bonus, which callers add to the damage. The bonus is the owner
        /// headquarters' SoldierStrengthen value taken as a percentage, capped by its maximum when
        /// that maximum is positive. Hurt 200 at 15 gives 30, or 20 with a maximum of 20.
        /// </summary>
        public float MicroUpgrade(float hurt, int iOwnerParty, int iOwnerSeat)
        {
            float att_microUpgrade = 0.0f;
            HeadquarterController HQ = GameController.Instance.GetHeaderquarter(iOwnerParty, iOwnerSeat);

            att_microUpgrade = HQ.GetInGameGrowUpValue(eIGGJiNengType.eIGGJT_SoldierStrengthen) / 100.0f;

            float maxUpGradeAttack = HQ.GetInGameGrowUpMaxValue(eIGGJiNengType.eIGGJT_SoldierStrengthen);
            float microUpgrade = hurt * att_microUpgrade;
            if (maxUpGradeAttack > TMath.Epsilon)
            {
                microUpgrade = Mathf.Min(microUpgrade, maxUpGradeAttack);
            }
            return microUpgrade;
        }



        /// <summary>
        /// Skill damage with element counters and buffs. The hit show plays first, even on a dead
        /// soldier, which then returns 0; a ranged source is remembered, and zero damage on both
        /// inputs returns 0. The rest applies element counters, type and general damage buffs,
        /// BuffMgr.OnAttack and world-boss factors, then OnHurt. A kill credits the owner and
        /// passes the source's ZangHun rate. Surviving targets play hit sounds and may be thrown,
        /// while killed ones may fly to the camera. Returns the final damage.
        /// </summary>
        public float Soldier_OnJinengAttackWithXiangkeType(float hurt, float jnHurt, UnityEngine.GameObject attacker, SoldierSkillTemplate jiNeng, int iOwnerParty, int iOwnerSeat, AttackType attackerGongjileixingType, bool isBaoji, int srcSoldierID, SoldierController soldier)
        {

            TotemTools.ProfilerBeginSample("OnJinengAttack Effect");

            if (jiNeng != null && jiNeng.iTargetShowID > 0)
            {
                this.PlayOnJnAttackedEffect(jiNeng.iTargetShowID, soldier);
            }
            else if (Attribute != null)
            {
                SoldierBaseAttributeTemplate attr_baseAttribute = Attribute.base_attribute;
                if (attr_baseAttribute != null && attr_baseAttribute.HitedAnimId > 0)
                {
                    PlayOnJnAttackedEffect(attr_baseAttribute.HitedAnimId, soldier);
                }
            }
            TotemTools.ProfilerEndSample();

            if (m_isDie)
            {
                return 0.0f;
            }


            TotemTools.ProfilerBeginSample("OnJinengAttack 1");
            SoldierController attackerSC = null;
            if (null != attacker)
            {
                attackerSC = attacker.GetComponent<SoldierController>();
                if (null != attackerSC)
                {
                    if (attackerGongjileixingType == AttackType.FarAttack)
                    {
                        m_yuanchengEnemySC = attackerSC;
                    }
                }
            }

            if (hurt <= float.Epsilon && jnHurt <= float.Epsilon)
            {
                return 0;
            }


            TotemTools.ProfilerEndSample();
            TotemTools.ProfilerBeginSample("OnJinengAttack 2");
            if (m_BuffMgr != null)
            {
		
                // With element counters on, defense is scaled by the percent defense buffs and
                // raised by the flat ones; GameConf then computes the damage from both inputs and
                // both elements. This branch reads the source soldier's attributes, so the hitting
                // object must carry a SoldierController.
                if (GameConf.IsXiangke)
                {
                    float fang = this.Attribute.Defense;
                    float pb = BuffMgr.caculateValue(JnBuffEffectType.jiaFangYu, JnBuffEffectType.jianFangYu, ParamDataType.BaiFenBi);
                    fang *= pb;
                    float gding = BuffMgr.caculateValue(JnBuffEffectType.jiaFangYu, JnBuffEffectType.jianFangYu, ParamDataType.guDingZhi);
                    fang += gding;
                    HLog.Log("547log-------- attrID = " + this.Attribute.soldier_id);
                    hurt = GameConf.Instance.CalculateSoldierHurtWithXiangKe(hurt, jnHurt, fang,attackerSC.m_Attribute.base_attribute.ElemetType, this.Attribute.base_attribute.ElemetType);
                    
                    m_restrained = GameConf.Instance.IsXiangke(attackerSC.m_Attribute.base_attribute.ElemetType, Attribute.base_attribute.ElemetType);

                }
                //远程攻击减伤
                if (jiNeng != null && jiNeng.attack_type == AttackType.FarAttack)
                {
                    float tamp = hurt;
                    float factorA = BuffMgr.caculateValue(JnBuffEffectType.jiaYuanChengHurt, JnBuffEffectType.jianYuanChengHurt, ParamDataType.BaiFenBi);
                    hurt = hurt * factorA;
                    float factorB = BuffMgr.caculateValue(JnBuffEffectType.jiaYuanChengHurt, JnBuffEffectType.jianYuanChengHurt, ParamDataType.guDingZhi);
                    hurt = hurt + factorB;
               
                }
                else if (jiNeng != null && jiNeng.attack_type == AttackType.NearAttack)
                {
                    float tamp = hurt;
                    float factorA = BuffMgr.caculateValue(JnBuffEffectType.jiaJinZhanHurt, JnBuffEffectType.jianmianJinZhanHurt, ParamDataType.BaiFenBi);
                    hurt = hurt * factorA;
                    float factorB = BuffMgr.caculateValue(JnBuffEffectType.jiaJinZhanHurt, JnBuffEffectType.jianmianJinZhanHurt, ParamDataType.guDingZhi);
                    hurt = hurt + factorB;
                }
                else if (jiNeng != null && jiNeng.attack_type == AttackType.MagicAttack)
                {
                    float tamp = hurt;
                    float factorA = BuffMgr.caculateValue(JnBuffEffectType.jiaMofaHurt, JnBuffEffectType.jianmianMofaHurt, ParamDataType.BaiFenBi);
                    hurt = hurt * factorA;
                    float factorB = BuffMgr.caculateValue(JnBuffEffectType.jiaMofaHurt, JnBuffEffectType.jianmianMofaHurt, ParamDataType.guDingZhi);
                    hurt = hurt + factorB;
                }
                float num1 = hurt;
                float factorA2 = BuffMgr.caculateValue(JnBuffEffectType.jiaRenyiHurt, JnBuffEffectType.jianRenyiHurt, ParamDataType.BaiFenBi);
                hurt = hurt * factorA2;
                float factorB2 = BuffMgr.caculateValue(JnBuffEffectType.jiaRenyiHurt, JnBuffEffectType.jianRenyiHurt, ParamDataType.guDingZhi);
                hurt = hurt + factorB2;

            }

            // Sits outside the manager check, so this path needs a BuffManager.
            hurt = m_BuffMgr.OnAttack(hurt, 0);

            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss 
                && iOwnerSeat == GameController.Instance.LocalPlayer.Seat)
            {
                if (attackerSC == null || attackerSC.HP > 0)
                {
                    bool isSpecial = GameController.Instance.IsSpecialSoldier(srcSoldierID);
                    if (isSpecial)
                    {
						HLog.LogError("hurt value = " + hurt + " and will * by sol factor " + uiAttachment.Instance.SolFactor);
                        hurt = hurt*(uiAttachment.Instance.SolFactor/100f);
						HLog.LogError("hurt value = " + hurt);
                    }
                    if (uiAttachment.Instance.bHuiXin)
                    {
						HLog.LogError("hurt value = " + hurt + " and will * by huixin factor " + uiAttachment.Instance.AttackFactor);
                        hurt = hurt*(uiAttachment.Instance.AttackFactor/100f);
						HLog.LogError("hurt value = " + hurt);
                    }
                    if (isWorldBoss == true)
                    {
                        SoldierAttackStatistic solItem = GameController.Instance.GetSoldierAttackStatistic(srcSoldierID);
                        solItem.m_TotalHurt = TotemTools.EncryptAdd(solItem.m_TotalHurt, (int)hurt);
                        float base_hurt = GameController.Instance.CalcBaseHurt(srcSoldierID, hurt);
                        solItem.m_BaseHurt = TotemTools.EncryptAdd(solItem.m_BaseHurt, (int)base_hurt);
                        float srcHurt = GameController.Instance.CalcSpecialSolHurt(srcSoldierID, hurt);
                        float huiXinHurt = hurt - base_hurt - srcHurt;

                        if (!uiAttachment.Instance.bHuiXin)
                        {
                            srcHurt += huiXinHurt;
                            huiXinHurt = 0;
                        }
                        solItem.m_SpecialSoldierHurt = TotemTools.EncryptAdd(solItem.m_SpecialSoldierHurt, (int)srcHurt);
                        solItem.m_HuiXinHurt = TotemTools.EncryptAdd(solItem.m_HuiXinHurt, (int)huiXinHurt);
                    }
                }
                else
                {
                    hurt = 0;
                }
            }
            TotemTools.ProfilerEndSample();
            HLog.LogWarning(this.ActorIDString + " Hp:" + this.HP + " hurt " + hurt + " time: " + NetEventManager.Instance.curTime + "At xiaobing jineng");
            // The crit flag and the source go to OnHurt; a kill passes the source's ZangHun state
            // and rate to OnKillDie.
            if (this.OnHurt(hurt, attackerSC, isBaoji, false))
            {
                if (null != attackerSC)
                    this.OnKillDie(iOwnerParty, iOwnerSeat, attackerSC.iZangHun > 0, attackerSC.ZangHunBeiLv);
                else
                    this.OnKillDie(iOwnerParty, iOwnerSeat, false, 0);
            }
            else
            {
                PlaySoldierSound(SoldierSoundType.SST_OnAttack);

                if (jiNeng != null)
                {
                    if (jiNeng.TypeHost == GongjiType.putonggongji)
                    {
                        PlayOnAttackSound(attackerSC);
                    }
                }
            }


            if (this.m_isDie)
            {
                
                TotemTools.ProfilerBeginSample("OnJinengAttack 3");

                if (jiNeng.dieEffect == (int)JnShouJiEffectType.ZhuangPingDuan)
                {
                    DoDieEffectTypeZhuangPing();
                }
                
                TotemTools.ProfilerEndSample();
            }
            else
            {
                
                TotemTools.ProfilerBeginSample("OnJinengAttack 4");

                if (jiNeng.shouJiEffect == (int)JnShouJiEffectType.jiFeiDuanEx)
                {
                    PlayUISoundBattleFly();
                    DoShouJiEffectTypeJiFei(attacker);

                }

                TotemTools.ProfilerEndSample();
            }

            return hurt;

        }

        /// <summary>
        /// Throws only when buff 10009 is absent and no throw is running. The buff is credited to
        /// the source's party and seat, or to −1/−1 when the source object is not a soldier.
        /// </summary>
        private void DoShouJiEffectTypeJiFei(UnityEngine.GameObject attacker)
        {
            if (false == m_BuffMgr.hasBuff(10009) && !m_isJifei)
            {
                SoldierController sc = attacker.GetComponent<SoldierController>();
                if (null != sc)
                {
                    m_BuffMgr.TryPushInBuff(10009, attacker, 0, sc.Party, sc.Seat, AttackType.unknown, null);
                }
                else
                {
                    m_BuffMgr.TryPushInBuff(10009, attacker, 0, -1, -1, AttackType.unknown, null);
                }

                this.ThrowSelf();
            }
        }

        /// <summary>
        /// Death flight. A random upward direction, with x and z from SelfRandomRange(−5, 5)/10 and
        /// y 1, is normalized. When a roll from SelfRandomRange(1, 100) is below 50 and the body is
        /// strictly inside the screen, the body flies into the camera over 1 s with a 20° tilt, and
        /// OnZhuangPingComplete plays a screen effect. Otherwise it drifts 100 units along the
        /// random direction over 6 s.
        /// </summary>
        private void DoDieEffectTypeZhuangPing()
        {
            Vector3 xuandian = new Vector3(0, 1, 0);
            xuandian = new Vector3(InGameTools.SelfRandomRange(-5, 5) / 10f, 1, InGameTools.SelfRandomRange(-5, 5) / 10f);
            bool isZhuangping = false;
            if (InGameTools.SelfRandomRange(1, 100) < 50)
            {
                Vector3 screenPoint = Camera.mainCamera.WorldToScreenPoint(this.myBodyTransform.position);
                if (screenPoint.x > 0 && screenPoint.y > 0 && screenPoint.x < Camera.mainCamera.GetScreenWidth() && screenPoint.y < Camera.mainCamera.GetScreenHeight())
                {
                    xuandian = Camera.mainCamera.gameObject.transform.position - myBodyTransform.position;
                    isZhuangping = true;
                }
            }
            xuandian.Normalize();
            if (isZhuangping)
            {
                PlayUISoundBattleFly();

                HLog.Log(this.ActorIDString + " isZhuangping at" + NetEventManager.Instance.curTime);

                m_isJifei = true;
                iTween.MoveTo(myBodyGameObject,
                    iTween.Hash("position", Camera.mainCamera.gameObject.transform.position, "time", 1f, "easetype", iTween.EaseType.easeOutCubic, "usefixedupdate", false));
                base.StartCoroutine(OnZhuangPingComplete(1f));
                iTween.RotateBy(myBodyGameObject,
                       iTween.Hash("amount", new Vector3(20, 0, 0), "space", Space.Self, "time", 1f, "usefixedupdate", false));
            }
            else
            {
                iTween.MoveTo(myBodyGameObject, myBodyTransform.position + xuandian * 100, 6f, false);
            }
        }

        /// <summary>
        /// Plain skill damage. The hit show plays first, and a dead target returns true. With a
        /// source soldier, the defense value from WulishanghaiJianmian reduces both physical and
        /// magic skills, and Jianshang further reduces physical ones: a reduction of 0.25 and
        /// Jianshang 0.2 turn 100 into 75 and then 60. Without a source no reduction applies, and
        /// the skill is read only when a source is given. MicroUpgrade adds the owner's bonus
        /// before OnHurt. Returns whether the soldier is dead.
        /// </summary>
        public bool Soldier_OnJinengAttack(float hurt, SoldierController attacker, SoldierSkillTemplate jiNeng, int iOwnerParty, int iOwnerSeat)
        {
            SoldierController attackerSC = attacker;
            if (jiNeng != null && jiNeng.iTargetShowID > 0)
            {
                this.PlayOnJnAttackedEffect(jiNeng.iTargetShowID, attackerSC);
            }
            else if (Attribute != null)
            {
                SoldierBaseAttributeTemplate attr_baseAttribute = Attribute.base_attribute;
                if (attr_baseAttribute != null && attr_baseAttribute.HitedAnimId > 0)
                {
                    PlayOnJnAttackedEffect(attr_baseAttribute.HitedAnimId, attackerSC);
                }
            }
            if (m_isDie)
            {
                return true;
            }

            if (null != attackerSC)
            {
                if (IsWulishanghai(jiNeng))
                {
                    int defense = this.Attribute.Defense; 
                    float wulidefense = GameConf.Instance.WulishanghaiJianmian(defense);
                    hurt *= (1 - wulidefense);
                    hurt *= (1 - Mathf.Min(Jianshang, 1));
                }
                else if (IsMofashanghai(jiNeng))
                {
                    int defense = this.Attribute.Defense;
                    float wulidefense = GameConf.Instance.WulishanghaiJianmian(defense);
                    hurt *= (1 - wulidefense);
                }
            }

            hurt += MicroUpgrade(hurt, iOwnerParty, iOwnerSeat);
            if (OnHurt(hurt, attacker, false, false))  //小兵攻击的时候传入的fromnet是false
            {
                OnKillDie(iOwnerParty, iOwnerSeat, false, 0);
            }
            else
            {
                PlaySoldierSound(SoldierSoundType.SST_OnAttack);
            }
            return m_isDie;

        }

        /// <summary>
        /// Returns true at once for disposed or already-dead soldiers; otherwise it kills without
        /// damage through killself.
        /// </summary>
        public bool Soldier_KillSelf()
        {

            if (m_isDisposed)
            {
                return true;
            }
            if (m_isDie)
            {
                return true;
            }
            killself();
            return m_isDie;
        }

        /// <summary>
        /// After the delay, if the main camera carries a TwistEffect, body shadows are turned off
        /// and the paste-picture effect plays.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public System.Collections.IEnumerator OnZhuangPingComplete(float delay)
        {
            yield return new WaitForSeconds(delay);
            TwistEffect effect = (TwistEffect) Camera.mainCamera.gameObject.GetComponent(typeof(TwistEffect));
            if (effect)
            {
                DisableShadowCast();
                effect.PlayEffect(PostProcessType.ppt_PastePic);
            }
        }

        #endregion

        /// <summary>
        /// Empty string when there is no seek-path controller.
        /// </summary>
        public string CurrentPosString
        {
            get
            {
                SeekPathController mySPC = mySeekPathController;
                if(mySPC)
                {
                    return mySPC.CurrentPosString;
                }
                return string.Empty;
            }
        }

        public string ActorIDString
        {
            get
            {
                string total = " Actor ID: [" + m_solActorID + "]" ;

                return total;
            } 

        }

        #region 重生
        /// <summary>
        /// The default removal recycles the body mesh.
        /// </summary>
        public void SoldierDieSpesic()
        {
            SoldierDieSpesic(true);
        }
        /// <summary>
        /// Immediate removal without the death animation. It marks the soldier dead, announces the
        /// kill in non-robot matches and clears the attack controller. It uses the BuffManager
        /// before the direct OnDestroy call sets it to null, then leaves the grid and drops the
        /// body controller. The body mesh goes back to its headquarters when recycling is allowed
        /// and a headquarters exists; a refused recycle or the other branch destroys the body. The
        /// root object is destroyed in every case.
        /// </summary>
        public void SoldierDieSpesic(bool recycleMesh)
        {
            m_isDie = true;
            #region 网络信号
            if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && !GameController.Instance.isRobotGame)
            {
                NetEventSoldierKillMessage s = (NetEventSoldierKillMessage)NetEvent.CreateNetEvent((int)NetEvent.NetEventType.SoldierKill);
                s.m_SeriId = this.SeriId;
                HLog.LogError("Send Soldier Kill:" + this.SeriId);
                NetEventManager.Instance.SendNetEvent(s);
            }
            #endregion
            myAttackController.ForceClear();

            m_BuffMgr.RemoveAllBuffs();
            StopShowBloodBar();

            OnDestroy();

            if (mySeekPathController != null)
            {
                mySeekPathController.RemoveInfoFromGird2();
            }

            if (myCharacterController != null)
            {
                Object.Destroy(myCharacterController);
            }
            
            //回收mesh
            HeadquarterController hc = GameController.Instance.GetHeaderquarter(this.Party, this.Seat);
            if (hc != null && recycleMesh)
            {
                bool isRecycled = hc.RecycleSoldierMesh(myBodyGameObject, Attribute.base_attribute.id_3d_model, this.OrignalScale);

                if (!isRecycled)
                {
                    Destroy(myBodyGameObject);
                }

                Destroy(this.gameObject);
                
            }
            else
            {
                Destroy(myBodyGameObject);
                Destroy(this.gameObject);
            }
        }


        /// <summary>
        /// After the first heal sets m_bGetHealth, later calls to addFlushGetBlood only add to the
        /// healing total.
        /// </summary>
        bool m_bGetHealth;
        bool m_bBloodAnim;
        int m_bBloodAnimTimes;
        /// <summary>
        /// Gated by the party's MaoziCTL switch. It adds the heal to BloodGotCount, then stops on
        /// repeat calls or when there is no body, and otherwise computes a text position to the
        /// left of the words anchor.
        /// </summary>
        public IEnumerator addFlushGetBlood(SoldierController soldier, int health)
        {
            bool bOpen = true;
            if (this.Party == 0)
            {
                bOpen = GameController.Instance.MaoziCTL0;
            }
            else
            {
                bOpen = GameController.Instance.MaoziCTL1;
            }

            if (!bOpen)
            {
                yield break;
            }

            m_iGetHealthCount += health;
            if (m_bGetHealth)
            {
                yield break;
            }
            m_bGetHealth = true;
            if (soldier == null || soldier.myBodyGameObject == null)
            {
                yield break;
            }


            int woff = 42;
            Vector3 screenPos = Camera.mainCamera.WorldToScreenPoint(soldier.myBodyGameObject.transform.position + m_WordsPositionOffSet);
            {
                screenPos.x -= woff;
                screenPos.y = Screen.height - screenPos.y;
            }
        }

        /// <summary>
        /// Gated by the party's MaoziCTL switch; it adds the damage to the critical or the normal
        /// total and ends without waiting.
        /// </summary>
        public IEnumerator addFlushBloodFx(SoldierController soldier, int attackPower, bool isBaoji)
        {
            bool bOpen = true;
            if (this.Party == 0)
            {
                bOpen = GameController.Instance.MaoziCTL0;
            }
            else
            {
                bOpen = GameController.Instance.MaoziCTL1;
            }

            if (!bOpen)
            {
                yield break;
            }

            if (isBaoji)
            {
                m_iBaoJiCount += attackPower;
            }
            else
            {
                m_iHurtCount += attackPower;
            }
        }

        /// <summary>
        /// Gated by the party's MaoziCTL switch. It stores and counts the status text, sets IsMiss
        /// when the sender is of this party or −1, and sets m_bShanbiAnim once before waiting a
        /// frame.
        /// </summary>
        public IEnumerator addStatus(SoldierController soldier, string status, int SenderParty)
        {
            bool bOpen = true;
            if (this.Party == 0)
            {
                bOpen = GameController.Instance.MaoziCTL0;
            }
            else
            {
                bOpen = GameController.Instance.MaoziCTL1;
            }

            if (!bOpen)
            {
                yield break;
            }
            m_string_status = status;
			m_bShanbiTimes++;
            HLog.LogWarning("547log--------senderparty = " + SenderParty + " party = " + Party);
            if (SenderParty == this.Party || SenderParty == -1)
            {
                m_bIsMiss = true;
            }
            if (m_bShanbiAnim)
            {
                yield break;
            }
            m_bShanbiAnim = true;
            yield return 0;
        }
			
        /// <summary>
        /// Gated the same way; it stores the status followed by the damage, so status "A" with 25
        /// becomes "A -25", then waits a frame.
        /// </summary>
        public IEnumerator addStatusFx(SoldierController soldier, string status, int iHurt)
        {
            bool bOpen = true;
            if (this.Party == 0)
            {
                bOpen = GameController.Instance.MaoziCTL0;
            }
            else
            {
                bOpen = GameController.Instance.MaoziCTL1;
            }

            if (!bOpen)
            {
                yield break;
            }
            m_string_status = status + " -" + iHurt;
            HLog.LogWarning("-------addStatusFx  暴击----");
            yield return 0;
        }
        #endregion

        /// <summary>
        /// Update drops the IDs added here once CoroutineLite reports them finished, and OnDestroy
        /// forgets them.
        /// </summary>
        public void AddCoroutineId(int iCoroutineId)
        {
            m_iCoroutineIdList.Add(iCoroutineId);
        }

        public List<int> m_iCoroutineIdList = new List<int>();

        /// <summary>
        /// Plays the name set through SoldierCreateSoundName from the soundpackage_1 package on the
        /// body, so the body must exist.
        /// </summary>
        public void PlaySoldierCreateSound()
        {
            HLog.LogError("[CTX]--------- PlaySoldierCreateSound  m_soldierCreateSoundName: " + m_soldierCreateSoundName);
            AudioManager.Instance.PlaySound(myBodyGameObject, "soundpackage_1", m_soldierCreateSoundName, false);
        }
        private string m_soldierCreateSoundName = string.Empty;
        /// <summary>
        /// Nothing plays without a config. Move and None are skipped because the move sound is
        /// handled separately; other types play on the root object when their configured name is
        /// not empty.
        /// </summary>
        public void PlaySoldierSound(SoldierSoundType soundType)
        {
            TotemTools.ProfilerBeginSample("PlaySoldierSound");
            if (m_SoundConfig == null)
            {
                TotemTools.ProfilerEndSample();
                return;
            }

            if (soundType ==  SoldierSoundType.SST_Move || soundType == SoldierSoundType.SST_None)   //移动声音单独播放
            {

            }
            else
            {
                string currSoundName = m_SoundConfig.GetSound(soundType);
                if (currSoundName.Length == 0)
                {
                    TotemTools.ProfilerEndSample();
                    return;
                }

                AudioManager.Instance.PlaySound(this.gameObject, currSoundName, false);
            }


            TotemTools.ProfilerEndSample();
        }


        /// <summary>
        /// Looks up the hit sound by the source's weapon type and this soldier's armor type, and
        /// plays the lowercased name from the onAttackSound package. Nothing plays without a
        /// source, an entry or a name.
        /// </summary>
        public void PlayOnAttackSound(SoldierController attackerSC)
        {
            if (null == attackerSC)
                return;

            OnAttackSoundConfigUnit unit = GameConf.Instance.GetOnAttackSoldierSound(attackerSC.WeaponType, this.ArmorType);
            if (null != unit)
            {
                string name = unit.TryGetSound();
                if (name.Length > 0)
                {
                    HLog.LogError("PlayOnAttackSound: " + attackerSC.WeaponType + "<->" + this.ArmorType + " snd:" + name);
                    AudioManager.Instance.PlaySound(this.gameObject, "onAttackSound", name.ToLower(), false);
                }
            }
        }

        /// <summary>
        /// Returns a world position: the body's NC child when present, otherwise the body's own
        /// position, and the origin when there is no body. RefreshPosition turns it into the
        /// blood-bar offset.
        /// </summary>
        public Vector3 getBloodScreenPos()
        {
            if (myBodyGameObject != null)
            {
                Transform nc = Factory.FindChild(myBodyGameObject.transform, "NC");
                if (nc == null)
                {
                    return myBodyGameObject.transform.position;
                }
                return nc.position;
            }
            return new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Takes the armor and weapon types from the skin's first suit; an unknown skin or an empty
        /// suit list keeps the current values.
        /// </summary>
        public void RefreshArmorAndWeapon(int iSkinID)
        {
            DollDataCore doll = GameConf.Instance.GetSoldierDollConfigByID(iSkinID);
            if (doll != null && doll.m_SuitsList.Count > 0)
            {
                m_ArmorType = doll.m_SuitsList[0].m_ArmorType;
                m_WeaponType = doll.m_SuitsList[0].m_WeaponType;
            }
        }

        private void PlayUISoundBattleGotSoul(Transform trans)
        {
            TotemUISound uiSound = trans.GetComponent<TotemUISound>();
            if (null != uiSound)
            {
                uiSound.PlaySound();
            }
        }

        /// <summary>
        /// The Battle_fly object must exist, because the Find result is used without a check.
        /// </summary>
        private void PlayUISoundBattleFly()
        {
            TotemUISound uiSound = GameObject.Find("AudioClipUIRes/Battle_fly").GetComponent<TotemUISound>();
            if (null != uiSound)
            {
                uiSound.PlaySound();
            }
        }

        /// <summary>
        /// With team colors on, or in two-player games, party 1 gets pin and everyone else gets tw.
        /// Otherwise the seat picks tw, lv, pin or zi for seats 0 to 3, and any other seat leaves
        /// the material's _TeamColor unchanged.
        /// </summary>
        public void SetTeamColor(Material mat, int iSeat, int iParty)
        {
            Color tw   = new Color(0.1555556f, 0.5176471f, 0.7058824f, 1.0f);
            Color pin  = new Color(0.9019608f, 0.0f, 0.0f, 1.0f);
            Color zi   = new Color(0.8222223f, 0.0f, 0.68f, 1.0f);
            Color lv   = new Color(0.004444446f, 0.8488889f, 0.29777777f, 1.0f);

            if (GameConf.GlobalInstance.UsingTeamColor || GameController.Instance.MaxPlayers == 2)
            {
                if (iParty == 1)
                {
                    mat.SetColor("_TeamColor", pin);

                }
                else
                {
                    mat.SetColor("_TeamColor", tw);

                }

            }
            else
            {
                switch (iSeat)
                {
                    case 0:
                        {
                            mat.SetColor("_TeamColor", tw);
                            break;
                        }
                    case 1:
                        {
                            mat.SetColor("_TeamColor", lv);
                            break;
                        }
                    case 2:
                        {
                            mat.SetColor("_TeamColor", pin);
                            break;

                        }
                    case 3:
                        {
                            mat.SetColor("_TeamColor", zi);
                            break;
                        }
                }
            }

        }

        #region  调用
        /// <summary>
        /// Applies SetInflunceColor's set color to every material of every mesh and skinned mesh
        /// renderer under the body. Reading renderer.materials makes Unity give each renderer its
        /// own material instances.
        /// </summary>
        public void RefreshInflunceColor()
        {
            TotemTools.ProfilerBeginSample("RefreshInflunceColor");

            Component[] components = myBodyGameObject.GetComponentsInChildren(typeof(MeshRenderer));
            foreach (MeshRenderer sm in components)
            {
                foreach (Material m in sm.renderer.materials)
                {
                    SetInflunceColor(m);
                }
            }

            components = myBodyGameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
            foreach (SkinnedMeshRenderer sm in components)
            {
                foreach (Material m in sm.renderer.materials)
                {
                    SetInflunceColor(m);
                }
            }

            TotemTools.ProfilerEndSample();
        }

        /// <summary>
        /// Same traversal, writing the given color.
        /// </summary>
        public void RefreshInflunceColor(UnityEngine.Color clr)
        {
            //step1.遍历所有MeshRenderer
            Component[] components = myBodyGameObject.GetComponentsInChildren(typeof(MeshRenderer));
            foreach (MeshRenderer sm in components)
            {
                foreach (Material m in sm.renderer.materials)
                {
                    SetInflunceColor(m, clr);
                }
            }

            components = myBodyGameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
            foreach (SkinnedMeshRenderer sm in components)
            {
                foreach (Material m in sm.renderer.materials)
                {
                    SetInflunceColor(m, clr);
                }
            }
        }

        /// <summary>
        /// Same traversal, writing _Emission.
        /// </summary>
        public void RefreshEmission(float fEmission)
        {
            //step1.遍历所有MeshRenderer
            Component[] components = myBodyGameObject.GetComponentsInChildren(typeof(MeshRenderer));
            foreach (MeshRenderer sm in components)
            {
                foreach (Material m in sm.renderer.materials)
                {
                    SetEmission(m, fEmission);
                }
            }

            components = myBodyGameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
            foreach (SkinnedMeshRenderer sm in components)
            {
                foreach (Material m in sm.renderer.materials)
                {
                    SetEmission(m, fEmission);
                }
            }
        }

        /// <summary>
        /// 设置着色
        /// </summary>
        public void SetInflunceColor(Material mat)
        {
            Color color = new Color(0.2f, 0.86274517f, 0.090196098f, 1.0f);
            mat.SetColor("_Color", color);
        }

        /// <summary>
        /// 设置着色
        /// </summary>
        public void SetInflunceColor(Material mat, UnityEngine.Color clr)
        {
            mat.SetColor("_Color", clr);
        }

        /// <summary>
        /// 设置自发光
        /// </summary>
        public void SetEmission(Material mat, float fEmission)
        {
            mat.SetFloat("_Emission", fEmission);
        }

        #endregion


        /// <summary>
        /// 角色的原始色值设定
        /// </summary>
        public void RefreshColor()
        {
            // Resets the look after effects such as the hit flash: the team color, then the map's
            // environment color (or the isCaoHun tint), then the map's soldier emission. Without a
            // grid manager, white and 1.0 are used.
            if (myBodyGameObject == null)
            {
                return;
            }
            Component[] components = myBodyGameObject.GetComponentsInChildren(typeof(MeshRenderer));
            float clrIntensity = 1.0f;
            Color clrEnv = Color.white;
            if (null != GirdManager.Mgr)
            {
                clrIntensity = GirdManager.Mgr.InitMapInfoObj.mSoldierEmissive;
                clrEnv = GirdManager.Mgr.InitMapInfoObj.mEnvironmentColor;
            }
            foreach (MeshRenderer sm in components)
            {

                foreach (Material m in sm.renderer.materials)
                {
                    SetTeamColor(m, m_iSeat, m_iParty);
                    if (!isCaoHun)
                    {
                        m.SetColor("_Color", clrEnv);
                    }
                    else
                    {
                        m.SetColor("_Color", new Color(0.5607843f, 0.09411765f, 0.1450981f, 1.0f));
                    }
                    m.SetFloat("_Emission", clrIntensity);
                }
            }

            components = myBodyGameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
            foreach (SkinnedMeshRenderer sm in components)
            {
                foreach (Material m in sm.renderer.materials)
                {
                    SetTeamColor(m, m_iSeat, m_iParty);

                    if (!isCaoHun)
                    {
                        m.SetColor("_Color", clrEnv);
                    }
                    else
                    {
                        m.SetColor("_Color", new Color(0.5607843f, 0.09411765f, 0.1450981f, 1.0f));

                    }

                    m.SetFloat("_Emission", clrIntensity);
                }
            }
        }

		/// <summary>
		/// Set by addStatus: the animation flag once, and the counter on every gated call.
		/// </summary>
		private bool m_bShanbiAnim;
		private int m_bShanbiTimes;
}
