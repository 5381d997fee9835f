/*
 * Runs the loading screen between the main UI and a battle, in both directions. Start reads
 * GameController.Instance.IsLoadFromMainUI to pick a path. Going into battle, it drops cached
 * soldier models the battle won't use, marks the network player ready, and fills one panel per
 * play mode with names, heads, levels and soldier slots. Coming back, it clears the resource cache
 * pool and starts an async load of level 1. Each frame, Update moves the displayed percentage and
 * calls TryStartGame, which starts uiAttachment's RealStartGame once. That needs OnResEvent to
 * have reported the "GameRes" download complete, plus either the end of the loading animation or
 * the end of the story sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PNet;
using UnityEngine;

internal class LoadingScene : MonoBehaviour
{
    /// <summary>
    /// Sizes m_slider and bounds the per-seat loop in Update, so seats 0 and 1 are the only ones
    /// refreshed.
    /// </summary>
    private const int MAX_PLAYER_NUM = 2;
    /// <summary>
    /// The four panel roots below are not assigned anywhere in this class; Start switches one of
    /// them on depending on mode and direction.
    /// </summary>
    public GameObject m_pvpLoading;
    public GameObject m_pveLoading;
    public GameObject m_loadingBack;
    public GameObject m_LoadingAnimation;
    /// <summary>
    /// Cached in Awake from PVE_Loading/Background/ProgressBar; stays null if that child is absent,
    /// and then SetPVELoadingProgressBar does nothing.
    /// </summary>
    private UISlider m_PVELoadingSlider;
    private Transform m_PVELoadingProgressBar;
    /// <summary>
    /// Time.realtimeSinceStartup of the last throttled load-step event OnResEvent sent; starts at
    /// 0, so the first step event goes out once the app has run more than half a second.
    /// </summary>
    private float m_StepTime;
    private LoadingCallback m_callback;
    /// <summary>
    /// Set in Start from GameController; StartQualifyingLoading and StartPVPOfflineLoading
    /// overwrite it with the seat 0 player.
    /// </summary>
    private HiccupPlayer localPlayer;
    public eLoadingType m_curLoadingType;
    /// <summary>
    /// Whole percent (0 to 100) currently drawn on the PVE bar; Update raises it by at most 1 per
    /// frame.
    /// </summary>
    public int displayPercent;
    /// <summary>
    /// Percent reached during the simulated phase of Update; the real-progress phase uses it as the
    /// base of its range.
    /// </summary>
    public int displayPercentRecord;

    /// <summary>
    /// Becomes true only at the end of StartJuQingLoading; TryStartGame and Update accept it in
    /// place of the loading animation having ended.
    /// </summary>
    private bool isjuqingready; 
    /// <summary>
    /// Set true by OnResEvent when the "GameRes" group finishes downloading; the main gate for
    /// TryStartGame and TryShowReloginDialog.
    /// </summary>
    private bool m_isDownLoadComplete;

    /// <summary>
    /// Exposed through IsLoadOk and IsAnimOk; OnEnable clears both on the into-battle path and
    /// Update latches them true.
    /// </summary>
    private bool m_bLoadOk;
    private bool m_bAnimOk;

    /// <summary>
    /// Makes TryStartGame launch RealStartGame a single time even though it is called every frame.
    /// </summary>
    private bool m_has_start_game;
    private bool m_is_mainui2hud;

    /// <summary>
    /// Parent of the ReloginDialog, captured in Start on the return path outside story mode and
    /// destroyed in OnDestroy.
    /// </summary>
    private GameObject m_popscreen_gameobject = null;

    /// <summary>
    /// Per-seat fill sprites for the PVP bars; RefreshLoadState writes a seat's fill only when its
    /// entry is non-null.
    /// </summary>
    private UIFilledSprite[] m_slider = new UIFilledSprite[MAX_PLAYER_NUM];

    /// <summary>
    /// Raised by OnGameResume and consumed by TryShowReloginDialog, which defers the dialog until
    /// loading has finished.
    /// </summary>
    private bool m_need_show_relogin = false;

    /// <summary>
    /// Static handle published in Awake and cleared in OnDestroy; if two instances exist, the one
    /// awakened last wins.
    /// </summary>
    private static LoadingScene m_instance = null;
    public static LoadingScene Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Resets the story, download and game-start gates so TryStartGame cannot fire on a state left
    /// over from a previous load.
    /// </summary>
    void Init()
    {
        isjuqingready = false;
        m_isDownLoadComplete = false;
        m_has_start_game = false;
    }

    void Awake()
    {
        // Init runs before the instance is published, so anything reading Instance sees the gates
        // already cleared.
        Init();

        m_instance = this;

        // Sets the PVE panel's element label from a localized string id.
        gameObject.transform.Find("PVE_Loading/Background/Label_Element").GetComponent<TotemUILabel>().SetText(new TotemString(36000168));
        // The slider is cached only when the progress bar child exists; every later use of
        // m_PVELoadingSlider checks for null.
        m_PVELoadingProgressBar = transform.Find("PVE_Loading/Background/ProgressBar");
        if (m_PVELoadingProgressBar != null)
        {
            m_PVELoadingSlider = m_PVELoadingProgressBar.GetComponent<UISlider>();
        }
    }

    void Start()
    {
        // Created with this component as its owner.
        m_callback = new LoadingCallback(this);

        localPlayer = GameController.Instance.GetLocalPlayer();
        m_isDownLoadComplete = false;
        // Clears the shared completion flag so Update does not jump the bar straight to 100%
        // because of a previous load.
        uiAttachment.Instance.m_completeLoading = false;

        // Both counters restart at 0 so the simulated phase of Update climbs from an empty bar.
        displayPercent = 0;
        displayPercentRecord = 0;  

        // Frees assets no longer referenced before the next scene's assets are brought in.
        Resources.UnloadUnusedAssets();

        // True means the player is going from the main UI into a battle; false means returning
        // from a battle.
        if (GameController.Instance.IsLoadFromMainUI)
        {
            // Removes cached soldier models that neither lineup in this battle uses; see
            // GetUnusedSoldier3dModelIDArray.
            UnloadUnusedSoldierResources();

            m_is_mainui2hud = true;
            // Flipped here so the next LoadingScene takes the return path; the return branch sets
            // it back to true, keeping the two directions alternating.
            GameController.Instance.IsLoadFromMainUI = false;

            // Tells the pNet layer the local player is ready before any loading panel is filled.
            PNet.pNet.Instance.GetLocalPlayer().SetReady(true);
            // Single-player modes choose a panel by gamePlayMode. The story check comes first
            // because story battles also use eGPM_Normal and would otherwise fall into
            // StartPVELoading.
            if (GameController.Instance.IsSinglePlayer)
            {
                m_curLoadingType = eLoadingType.ePveLoading;
                if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal
				    && GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
                {
                    // Runs as a coroutine because it paces its messages with waits; its final
                    // isjuqingready flag lets the game start without the loading animation.
                    StartCoroutine(StartJuQingLoading());
                }
                else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
                {
                    StartPVELoading();
                }
                else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge
                        || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe)
                {
                    StartPVPOfflineLoading();
                }
                else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
                {
                   
                    StartWorldBossLoading();
                }
                else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
                {
                   
                    StartQualifyingLoading();
                }
                else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
                {
                   
                    StartFubenLoading();
                }

                // The animation is shown only outside story mode; render queue 4000, Unity's
                // Overlay queue, draws it above ordinary geometry.
                if(GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing &&
					m_LoadingAnimation != null)
				{
					m_LoadingAnimation.SetActiveRecursively(true);
					TotemTools.SetMaterialRenderQueue(m_LoadingAnimation.transform, 4000);
				}
            }
            else
            {
                // Multiplayer into battle uses the PVP panel filled from both Players slots, and
                // always shows the animation.
                m_curLoadingType = eLoadingType.ePvpLoading;
                m_pvpLoading.SetActiveRecursively(true);
                InitPVPPlayerInfo();

				if(m_LoadingAnimation != null)
				{
					m_LoadingAnimation.SetActiveRecursively(true);
					TotemTools.SetMaterialRenderQueue(m_LoadingAnimation.transform, 4000);	
				}
            }
        }
        else
        {
            // Return path: leaves the battle scene state and restores the resolution before
            // tearing down cached battle objects.
            uiAttachment.InBattleSceneProcess = false;
            uiAttachment.RestoreResolution();
            
            m_is_mainui2hud = false;
            // Cached objects are disabled before the pool is cleared, so none stay active in the
            // scene being loaded.
            ResManager.Instance.DisableGameObjectInCachePool();
            ResManager.Instance.ClearCachePool();

            // Story battles show the closing story message instead of the generic back panel.
            if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
            {
                StartJuQingEndLoading();
            }
            else
            {
                m_loadingBack.SetActiveRecursively(true);
            }

            GameController.Instance.IsLoadFromMainUI = true;
            if (GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing)
            {
                // Captured only outside story mode; OnDestroy destroys it together with this
                // scene.
                m_popscreen_gameobject = ReloginDialog.Instance.transform.parent.gameObject;
            }

            uiAttachment.Instance.isJustAfterBattle = true;

            // After an offline challenge, slot 5 of the local lineup is replaced by an empty
            // SoldierBaseInfo. The attribute stored under the old user_soldier_id is removed, and
            // the selected friend id goes back to 0.
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge)
            {
                SoldierBaseInfo soldier = GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[5];
                GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[5] = new SoldierBaseInfo();
                GameController.Instance.LocalPlayer.RemoveSoldierAttribute(soldier.user_soldier_id);
                SelectReinforcementScreen.select_freind_user_id = 0;
            }

            // Starts loading build index 1 in the background; the AsyncOperation is not kept by
            // this class.
            Application.LoadLevelAsync(1);
        }
        // Forces a collection after the unloads and cache clears above, on both paths.
        System.GC.Collect();
    }

    /// <summary>
    /// Unity calls OnEnable after Awake and before Start, so IsLoadFromMainUI here still holds the
    /// value Start has not flipped yet.
    /// </summary>
    void OnEnable()
    {
        // Zeroes a reused slider so it does not briefly show the previous load's value.
        if (m_PVELoadingSlider != null)
        {
            m_PVELoadingSlider.value = 0;
            m_PVELoadingSlider.ForceUpdate();
        }

        string test = "LoadingScene enabled";
        if (DetectLeaks.Instance != null)
        {
            DetectLeaks.Instance.AddString(test, true);
        }

        // Only the into-battle path resets the readiness flags; on the return path they keep their
        // values.
        if (GameController.Instance.IsLoadFromMainUI)
        {          
            m_bLoadOk = false;
            m_bAnimOk = false;
        }     
    }

    public bool IsLoadOk()
    {
        return m_bLoadOk;
    }

    public bool IsAnimOk()
    {
        return m_bAnimOk;
    }

    /// <summary>
    /// Unloads unreferenced assets, clears the static handle so Instance returns null, and destroys
    /// the captured dialog root.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        m_instance = null;
        Destroy(m_popscreen_gameobject);
    }

    /// <summary>
    /// Writes value to the slider and a whole-number label, e.g. 0.456 shows "45%". Values above 1
    /// are ignored, and once the slider reaches 1 it no longer changes.
    /// </summary>
    public void SetPVELoadingProgressBar(float value)
    {
        if (m_PVELoadingSlider != null && value <= 1.0f)
        {
            if (m_PVELoadingSlider.value < 1.0f)
            {
                m_PVELoadingSlider.value = value;
                m_PVELoadingSlider.ForceUpdate();

                // The percentage text lives on a LoadingTips child of the progress bar, not on the
                // slider itself.
                m_PVELoadingProgressBar.Find("LoadingTips").GetComponent<TotemUILabel>().SetText(((int)(value * 100)).ToString() + "%");
            }
        }
    }
	
	/// <summary>
	/// The bar moves in three phases. It jumps to 100% when uiAttachment reports completion. Before
	/// uiAttachment starts loading, it creeps up 1% per frame to at most 70%. After that, it
	/// follows the async operation's real progress. Then PVP bars are refreshed, the start and
	/// readiness gates checked, and a pending relogin prompt handled.
	/// </summary>
	void Update ()
	{
        if (uiAttachment.Instance.m_completeLoading)
        {
            SetPVELoadingProgressBar(1f);
        }
        else if (!uiAttachment.Instance.m_bLoading && displayPercent < 70)
        {
            // Simulated progress: one percent per frame until 70, each value also stored in
            // displayPercentRecord for the next phase.
            displayPercent++;
            SetPVELoadingProgressBar(displayPercent / 100f);
            displayPercentRecord = displayPercent; 
        }
        else if (uiAttachment.Instance.m_bLoading && uiAttachment.Instance.m_loadingAsyn != null)
        {
            // Maps real progress onto the part of the bar not yet used, stretched by 1.2. With
            // record 70 and progress 0.5: 0.7 + 0.5 × 1.2 × 0.3 = 0.88. With progress 0.9 the
            // result is 1.024, which the next lines clamp to 1.
            float process = displayPercentRecord / 100f + uiAttachment.Instance.m_loadingAsyn.progress * 1.2f * ((100 - displayPercentRecord) / 100f);
            if (process > 1)
            	process = 1.0f;
            
            // Steps toward the target by one percent per frame instead of jumping, so a large
            // progress change shows as a smooth climb.
            if (displayPercent < (int)(process * 100))
            {
                displayPercent ++;
            }
            SetPVELoadingProgressBar(displayPercent / 100f);
        }

        // Only in multiplayer with the PVP panel visible; each seat's bar takes the load fraction
        // NetEventManager holds for that seat.
        if (m_pvpLoading.active && !GameController.Instance.IsSinglePlayer)
        {
            for (int i = 0; i < MAX_PLAYER_NUM; i++)
            {
                float step = NetEventManager.Instance.getPlayerLoadStepBySeat(i);
                RefreshLoadState(i, step);
            }
        }

        TryStartGame();

        // Latches once the download completes; nothing in this class sets it back to false.
        if (m_isDownLoadComplete)
        {
            m_bLoadOk = true;
        }
        // Fetches the LoadingAnimation component each frame and latches m_bAnimOk under the same
        // condition TryStartGame uses.
        if (m_LoadingAnimation.GetComponent<LoadingAnimation>().isAnimationEnd
			|| isjuqingready)
        {
            m_bAnimOk = true;
        }

        TryShowReloginDialog();
	}

    /// <summary>
    /// Fills the PVP panel's Player1 and Player2 children from Players[0] and Players[1], skipping
    /// empty slots. Each player gets a head icon, a yellow name, a white level, an honor rank icon
    /// and five soldier slots.
    /// </summary>
    void InitPVPPlayerInfo()
    {
        int maxplayer = GameController.Instance.MaxPlayers;
        string playerStr = "Player";
        Transform parent = transform.FindChild("PVP_Loading");
        for (int i = 1; i <= 2; ++i)
        {
            HiccupPlayer player = GameController.Instance.Players[i - 1];
            if (player == null)
                continue;

            HLog.LogWarning("------------- PvP Fill Player info " + i);
            // The head name is computed first; a negative HeadPic then replaces it with a fixed
            // sprite name.
            string str = GameController.Instance.GetPlayerHeadIconName(player.HeadPic);         
            Transform player_i = parent.FindChild(playerStr + i);
            if (player.HeadPic < 0)
            {
                // 为了让NPC用第一个头像
                str = "p17";
            }

            UISprite pHeadIcon = player_i.FindChild("PlayerHead").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.MakePixelPerfect();

            player_i.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(player.PlayerName, Color.yellow));
            player_i.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(player.Level+"", Color.white));

            // The rank icon is looked up from the player's PVP rank and placed on the
            // honor_rank/Icon_rank sprite.
            string honor_rank_icon = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, player.GetPvpRank());
            pHeadIcon = player_i.FindChild("honor_rank/Icon_rank").GetComponent<UISprite>();
            pHeadIcon.spriteName = honor_rank_icon;

            SoldierBaseInfo[] soldierbaseInfo = player.SoldierBaseInfo_Array_Conf;

            Transform item_soldierList = player_i.FindChild("soldierList");
            // Slots 0 to 4 map to children soldier0 to soldier4, so the lineup array needs at
            // least five entries.
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, player, true);
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, player, true);
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, player, true);
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, player, true);
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, player, true);
        }
    }

    /// <summary>
    /// Listener passed to NGUI_SetNormalSpriteInAtlasWithListener when a soldier head atlas
    /// arrives. If an atlas is cached under item.m_id, it zeroes that sprite's top and right
    /// padding and switches the atlas material to "Unlit/Transparent Colored". It then assigns the
    /// atlas and uses the atlas's first sprite. Finally, it scales the pixel-perfect size by 0.62.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (_sprite != null)
        {
            // A direct cast, so the loaded object is expected to be the UISprite that requested
            // the atlas.
            UISprite HeadIcon = (UISprite)_sprite;

            if (item != null)
            {
                GameObject ootAtlasObject = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (ootAtlasObject != null)
                {
                    UIAtlas atlas = null;

                    atlas = ootAtlasObject.GetComponent<UIAtlas>();

                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;

                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");

                    HeadIcon.atlas = atlas;

                    // An atlas with an empty sprite list keeps the sprite's current name.
                    if (atlas.spriteList.Count > 0)
                    {
                        HeadIcon.spriteName = atlas.spriteList[0].name;
                    }

                    HeadIcon.enabled = true;
                }
            }

            HeadIcon.enabled = true;

            // Resizes to the sprite's native size first, so the shrink is taken from that size;
            // e.g. 80 becomes 49.6.
            HeadIcon.MakePixelPerfect();
            Vector3 v3 = HeadIcon.transform.localScale;
            v3 *= 0.62f;

            HeadIcon.transform.localScale = v3;
        }
    }

    /// <summary>
    /// Sets a seat's fill from 0 to 1 when a slider exists for that seat; the seat must be below
    /// MAX_PLAYER_NUM.
    /// </summary>
    void RefreshLoadState(int seat, float state)
    {
        if (null != m_slider[seat])
        {
            m_slider[seat].fillAmount = state;
        }
    }

	/// <summary>
	/// Reacts only to the listener unit named "GameRes". Group completion always broadcasts a
	/// load-step event and marks the download complete. Intermediate steps broadcast at most one
	/// event per half second and leave the completion flag alone.
	/// </summary>
	public void OnResEvent(eHloaderEvent eventType, params object[] param)
	{
		
		if(((HLoaderListenerUnit)param[0]).m_name == "GameRes")
		{
			if(eventType == eHloaderEvent.eHLE_GroupDownloadComplete)
			{	
				float step = ((HLoaderListenerUnit)param[0]).Process;
                HLog.Log("CreateNetEvent((int)NetEventIDs.ID_LOADSTEP) " + step);
                NetEventLoadStep e = (NetEventLoadStep)NetEvent.CreateNetEvent((int)NetEventIDs.ID_LOADSTEP);

                // The local (offline) event manager always reports as seat 0; online games use the
                // seat pNet assigned.
                if (NetEventManager.Instance.IsLocal)
                {
                    e.sendSeat = (byte)0; 
                }
                else
                {
                    e.sendSeat = (byte)PNet.pNet.Instance.GetLocalPlayer().GetSeat();
                }
				e.m_fLoadStep = step;
				NetEventManager.Instance.SendNetEvent(e);

                // In a robot game, the same step is also sent on the robot's seat, so the other
                // loading bar advances too.
                if (GameController.Instance.isRobotGame)
                {
                    NetEventLoadStep ee = (NetEventLoadStep)NetEvent.CreateNetEvent((int)NetEventIDs.ID_LOADSTEP);
                    ee.sendSeat = (byte)GameController.Instance.RobotSeat;
                    ee.m_fLoadStep = step;
                    NetEventManager.Instance.SendNetEvent(ee, null, true);
                }


				
				// Set after the events are sent; from the next Update, TryStartGame can proceed
				// once the animation or story gate is met.
				m_isDownLoadComplete = true;
                string test = "LoadingScene DownloadComplete";
                if (DetectLeaks.Instance != null)
                {
                    DetectLeaks.Instance.AddString(test);
                }
			}
			else if(eventType == eHloaderEvent.eHLE_GroupDownLoadStep)
            {
				float step = ((HLoaderListenerUnit)param[0]).Process;
				// Throttle: with steps at 10.0 s, 10.2 s and 10.6 s, only the first and third are
				// sent, since 10.2 − 10.0 is not over 0.5.
				if (Time.realtimeSinceStartup - m_StepTime > 0.5f)
				{
					HLog.Log("CreateNetEvent((int)NetEventIDs.ID_LOADSTEP) step:" + step);
                    NetEventLoadStep e = (NetEventLoadStep)NetEvent.CreateNetEvent((int)NetEventIDs.ID_LOADSTEP);

                    if (NetEventManager.Instance.IsLocal)
                    {
                        e.sendSeat = (byte)0;
                    }
                    else
                    {
                        e.sendSeat = (byte)PNet.pNet.Instance.GetLocalPlayer().GetSeat();
                    }
					e.m_fLoadStep = step;
					NetEventManager.Instance.SendNetEvent(e);

                    if (GameController.Instance.isRobotGame)
                    {
                        NetEventLoadStep ee = (NetEventLoadStep)NetEvent.CreateNetEvent((int)NetEventIDs.ID_LOADSTEP);
                        ee.sendSeat = (byte)GameController.Instance.RobotSeat;
                        ee.m_fLoadStep = step;
                        NetEventManager.Instance.SendNetEvent(ee, null, true);
                    }


					// The timestamp is updated only when an event was actually sent, so skipped
					// steps don't push the next send further away.
					m_StepTime = Time.realtimeSinceStartup;
					HLog.Log("EndNetEvent((int)NetEventIDs.ID_LOADSTEP) step:" + step);
				}				
			}
		}
	}

    /// <summary>
    /// Called every frame from Update. It does nothing while GameController reports an interrupt,
    /// or after it has already fired. It starts the battle once the download is complete and either
    /// the animation has ended or the story sequence is ready.
    /// </summary>
    void TryStartGame()
    {
        if (GameController.Instance.IsInterrupt())
        {
            return;
        }
        if (m_has_start_game == false)
        {
            if (m_isDownLoadComplete == true)
            {
                if (m_LoadingAnimation.GetComponent<LoadingAnimation>().isAnimationEnd
					|| isjuqingready)
                {
                    m_has_start_game = true;
                    // Started on uiAttachment, so the coroutine belongs to that object and is not
                    // stopped by this component's StopAllCoroutines in ClearGameObject.
                    uiAttachment.Instance.StartCoroutine(uiAttachment.Instance.RealStartGame());

                    string test = string.Format("LoadingScene startGame");
                    if (DetectLeaks.Instance != null)
                    {
                        DetectLeaks.Instance.AddString(test);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Return-path story screen: shows the role_disappear panel with one localized message in
    /// white.
    /// </summary>
    void StartJuQingEndLoading()
    {
        transform.FindChild("role_disappear").gameObject.SetActiveRecursively(true);
        transform.FindChild("role_disappear/message").GetComponent<TotemUILabel>().SetText(new TotemString(10000675,Color.white));
    }
    
    /// <summary>
    /// Story sequence, about ten seconds in all. After a 1 s wait it shows four localized messages
    /// in turn. Each one resets the label to its starting colour and fades to transparent over 2 s.
    /// A final fade back starts, and isjuqingready is set after 1 more second, before that fade
    /// finishes.
    /// </summary>
    IEnumerator StartJuQingLoading()
    {
        GameObject go = transform.FindChild("role_disappear").gameObject;
        TotemUILabel text = (go.transform.FindChild("message")).GetComponent<TotemUILabel>();
        // Both colours start from the label's current colour; the second differs only by alpha 0,
        // the fade target.
        Color white = text.color;
        Color black = text.color;
        black.a = 0f;
        yield return new WaitForSeconds(1f);
        go.SetActiveRecursively(true);
        transform.FindChild("role_disappear/message").GetComponent<TotemUILabel>().SetText(new TotemString(10000707));
        // The first message needs no colour reset because the label still has its starting colour.
        TweenColor.Begin(text.gameObject, 2f, black);
        yield return new WaitForSeconds(2f);
        transform.FindChild("role_disappear/message").GetComponent<TotemUILabel>().SetText(new TotemString(10000708));
        text.color = white;
        TweenColor.Begin(text.gameObject, 2f, black);
        yield return new WaitForSeconds(2f);
        transform.FindChild("role_disappear/message").GetComponent<TotemUILabel>().SetText(new TotemString(10000709));
        text.color = white;
        TweenColor.Begin(text.gameObject, 2f, black);
        yield return new WaitForSeconds(2f);
        transform.FindChild("role_disappear/message").GetComponent<TotemUILabel>().SetText(new TotemString(10000710));
        text.color = white;
        TweenColor.Begin(text.gameObject, 2f, black);
        yield return new WaitForSeconds(2f);
        TweenColor.Begin(text.gameObject, 2f, white);
        yield return new WaitForSeconds(1f);
        isjuqingready = true;
    }

    /// <summary>
    /// Standard PVE panel. The offline slots are hidden. Player1 shows the local player, and
    /// Player2 shows the NPC hero and lineup of the current map and level. Player2 is left as it
    /// was when no level template matches.
    /// </summary>
    void StartPVELoading()
    {
        HLog.Log("StartPVELoading");
        m_pveLoading.SetActiveRecursively(true);
        Transform pvepanel = m_pveLoading.transform;
        Transform pOffline1 = pvepanel.FindChild("PlayerOffline1");
        Transform pOffline2 = pvepanel.FindChild("PlayerOffline2");
        pOffline1.gameObject.SetActiveRecursively(false);
        pOffline2.gameObject.SetActiveRecursively(false);

        if (localPlayer != null )
        {
            string name = localPlayer.PlayerName;
            Transform player1 = pvepanel.FindChild("Player1");
            player1.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            string str = GameController.Instance.GetPlayerHeadIconName(localPlayer.HeadPic);
            UISprite pHeadIcon = player1.FindChild("PlayerHead").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.MakePixelPerfect();
            // A HeadPic of 0 or less hides the local player's head sprite after it has been
            // assigned.
            if (localPlayer.HeadPic <= 0)
            {
                pHeadIcon.enabled = false;
            }
            else pHeadIcon.enabled = true;

            int level = localPlayer.Level;
            player1.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(level.ToString(), Color.white));

            SoldierBaseInfo[] soldierbaseInfo = localPlayer.SoldierBaseInfo_Array_Conf;

            Transform item_soldierList = player1.FindChild("soldierList");
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, localPlayer, true);
        }

        HLog.Log(" -------curlandid = "+GameController.Instance.LocalPlayer.CurrentMapId
        		+" level " + GameController.Instance.LocalPlayer.CurrentLevelId);
        // The opponent is looked up by the local player's current map and level ids.
        NewAILevelTemplate newailevel = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId,GameController.Instance.LocalPlayer.CurrentLevelId);
        if( newailevel != null)
        {
            NPCHeroTemplate name_npc = GameConf.Instance.GetNPCHeroTemplateByID(newailevel.HeroID);
            // The NPC name is a random text from the hero's name id, or empty when the hero
            // template is not found.
            string name = name_npc != null ? GameConf.Instance.GetRandomTextByID(name_npc.m_HeroName_ID) : string.Empty;
            pvepanel = m_pveLoading.transform;
            Transform player2 = pvepanel.FindChild("Player2");
            player2.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            
            int heroid = newailevel.HeroID;
            // Copied into a new list so the loop below can overwrite entries without changing the
            // level template's own array.
            List<int> soldierlist = new List<int>(newailevel.SoldierIDs);
            List<int> soldierlevellist = new List<int>();
            NPCHeroTemplate hero_npc = GameConf.Instance.GetNPCHeroTemplateByID(heroid);

            ((UISprite)player2.FindChild("PlayerHead").GetComponent<UISprite>()).enabled = true;
            if (hero_npc != null)
            {
                player2.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(newailevel.HeroLevel.ToString(), Color.white));
                UISprite pHeadIcon = player2.FindChild("PlayerHead").GetComponent<UISprite>();
                string str = hero_npc.m_HeadPicRes;
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
                pHeadIcon.enabled = true;
                pHeadIcon.MakePixelPerfect();
            }

            // Turns each NPC template id into its soldier id and level. Unknown ids become soldier
            // 0 with level −1, so setSoldierPicForAIPlayer falls back to its own level lookup or
            // hides the slot.
            for (int i = 0; i < soldierlist.Count; i++)
            {
                NPCAttributeTemplate soldierTemp = GameConf.Instance.GetNpcTemplateByID(soldierlist[i]);
                if (soldierTemp != null)
                {
                    soldierlist[i] = soldierTemp.soldier_id;
                    soldierlevellist.Add(soldierTemp.soldier_level);
                }
                else
                {
                    soldierlist[i] = 0;
                    soldierlevellist.Add(-1);
                }
            }

            Transform item_soldierList = player2.FindChild("soldierList");
            // Indices 0 to 4 are read directly, so the level must list at least five soldiers.
            setSoldierPicForAIPlayer(soldierlist[0], "soldier0", item_soldierList, soldierlevellist[0]);
            setSoldierPicForAIPlayer(soldierlist[1], "soldier1", item_soldierList, soldierlevellist[1]);
            setSoldierPicForAIPlayer(soldierlist[2], "soldier2", item_soldierList, soldierlevellist[2]);
            setSoldierPicForAIPlayer(soldierlist[3], "soldier3", item_soldierList, soldierlevellist[3]);
            setSoldierPicForAIPlayer(soldierlist[4], "soldier4", item_soldierList, soldierlevellist[4]);
        }
    }

    /// <summary>
    /// World-boss panel: same left side as StartPVELoading. The boss's name, level and head come
    /// from the WorldBossTemplate for the current level id, and the boss lineup from the seat 1
    /// player.
    /// </summary>
    void StartWorldBossLoading()
    {
        HLog.Log("StartWorldBossLoading");
        m_pveLoading.SetActiveRecursively(true);
        Transform pvepanel = m_pveLoading.transform;
        Transform pOffline1 = pvepanel.FindChild("PlayerOffline1");
        Transform pOffline2 = pvepanel.FindChild("PlayerOffline2");
        pOffline1.gameObject.SetActiveRecursively(false);
        pOffline2.gameObject.SetActiveRecursively(false);

        if (localPlayer != null)
        {
            string name = localPlayer.PlayerName;
            Transform player1 = pvepanel.FindChild("Player1");
            player1.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            string str = GameController.Instance.GetPlayerHeadIconName(localPlayer.HeadPic);
            UISprite pHeadIcon = player1.FindChild("PlayerHead").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.MakePixelPerfect();
            if (localPlayer.HeadPic <= 0)
            {
                pHeadIcon.enabled = false;
            }
            else pHeadIcon.enabled = true;

            int level = localPlayer.Level;
            player1.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(level.ToString(), Color.white));

            SoldierBaseInfo[] soldierbaseInfo = localPlayer.SoldierBaseInfo_Array_Conf;

            Transform item_soldierList = player1.FindChild("soldierList");
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, localPlayer, true);
        }

        HLog.Log(" -------curlandid = " + GameController.Instance.LocalPlayer.CurrentMapId
            + " level " + GameController.Instance.LocalPlayer.CurrentLevelId);

        WorldBossTemplate worldboss = GameConf.Instance.GetWorldBossInfoByID(GameController.Instance.LocalPlayer.CurrentLevelId);
        if (worldboss != null)
        {
            HiccupPlayer enemyPlayer = GameController.Instance.getPlayerBySeat(1);

            // The boss name is resolved to a plain string first, then wrapped again with the
            // yellow name colour.
            string name = new TotemString(worldboss.NpcNameID).GetSystemString();

            HLog.LogError("npc name = " + name);

            pvepanel = m_pveLoading.transform;
            Transform player2 = pvepanel.FindChild("Player2");
            player2.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            player2.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(worldboss.NpcLevel.ToString(), Color.white));

            UISprite pHeadIcon = player2.FindChild("PlayerHead").GetComponent<UISprite>();
            string str = worldboss.NpcHeadIcon;
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.enabled = true;
            pHeadIcon.MakePixelPerfect();

            // The enemy player at seat 1 is used without a null check, so one must exist whenever
            // the boss template is found.
            SoldierBaseInfo[] soldierbaseInfo = enemyPlayer.SoldierBaseInfo_Array_Conf;

            Transform item_soldierList = player2.FindChild("soldierList");
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, enemyPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, enemyPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, enemyPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, enemyPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, enemyPlayer, true);
        }
    }

    /// <summary>
    /// Dungeon panel: like StartWorldBossLoading, but both sides read
    /// FuBen_SoldierBaseInfo_Array_Conf and the NPC data comes from the FuBen level template for
    /// the current map and level.
    /// </summary>
    void StartFubenLoading()
    {
        HLog.Log("StartFubenLoading");
        m_pveLoading.SetActiveRecursively(true);
        Transform pvepanel = m_pveLoading.transform;
        Transform pOffline1 = pvepanel.FindChild("PlayerOffline1");
        Transform pOffline2 = pvepanel.FindChild("PlayerOffline2");
        pOffline1.gameObject.SetActiveRecursively(false);
        pOffline2.gameObject.SetActiveRecursively(false);

        if (localPlayer != null)
        {
            string name = localPlayer.PlayerName;
            Transform player1 = pvepanel.FindChild("Player1");
            player1.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            string str = GameController.Instance.GetPlayerHeadIconName(localPlayer.HeadPic);
            UISprite pHeadIcon = player1.FindChild("PlayerHead").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.MakePixelPerfect();
            if (localPlayer.HeadPic <= 0)
            {
                pHeadIcon.enabled = false;
            }
            else pHeadIcon.enabled = true;

            int level = localPlayer.Level;
            player1.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(level.ToString(), Color.white));

            SoldierBaseInfo[] soldierbaseInfo = localPlayer.FuBen_SoldierBaseInfo_Array_Conf;

            Transform item_soldierList = player1.FindChild("soldierList");
            // Passing false skips the barrack unlock overlays for empty dungeon slots.
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, localPlayer, false);
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, localPlayer, false);
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, localPlayer, false);
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, localPlayer, false);
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, localPlayer, false);
        }

        HLog.Log(" -------curlandid = " + GameController.Instance.LocalPlayer.CurrentMapId
            + " level " + GameController.Instance.LocalPlayer.CurrentLevelId);

        FuBenLevelTemplate newailevel = GameConf.Instance.GetFuBenLevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
        if (newailevel != null)
        {
            HiccupPlayer enemyPlayer = GameController.Instance.getPlayerBySeat(1);

            string name = new TotemString(newailevel.NpcNameID).GetSystemString();

            HLog.LogError("npc name = " + name);

            pvepanel = m_pveLoading.transform;
            Transform player2 = pvepanel.FindChild("Player2");
            player2.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            player2.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(newailevel.NpcLevel.ToString(), Color.white));

            UISprite pHeadIcon = player2.FindChild("PlayerHead").GetComponent<UISprite>();
            string str = newailevel.NpcHeadIcon;
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.enabled = true;
            pHeadIcon.MakePixelPerfect();

            SoldierBaseInfo[] soldierbaseInfo = enemyPlayer.FuBen_SoldierBaseInfo_Array_Conf;

            Transform item_soldierList = player2.FindChild("soldierList");
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, enemyPlayer, false);
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, enemyPlayer, false);
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, enemyPlayer, false);
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, enemyPlayer, false);
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, enemyPlayer, false);
        }
    }

    /// <summary>
    /// Qualifying panel. Player1 and Player2 are hidden, and seat 0 and seat 1 are drawn into
    /// PlayerOffline1 and PlayerOffline2 with names, heads, levels, rank icons and five soldiers
    /// each.
    /// </summary>
    void StartQualifyingLoading()
    {
        m_pveLoading.SetActiveRecursively(true);
        Transform pvepanel = m_pveLoading.transform;
        Transform player1 = pvepanel.FindChild("Player1");
        Transform player2 = pvepanel.FindChild("Player2");
        player1.gameObject.SetActiveRecursively(false);
        player2.gameObject.SetActiveRecursively(false);


        // Replaces the local player cached in Start with whoever holds seat 0.
        localPlayer = GameController.Instance.getPlayerBySeat(0);
        if (localPlayer != null)
        {
            string name = localPlayer.PlayerName;
            Transform player = pvepanel.FindChild("PlayerOffline1");
            player.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            string str = GameController.Instance.GetPlayerHeadIconName(localPlayer.HeadPic);
            UISprite pHeadIcon = player.FindChild("PlayerHead").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.MakePixelPerfect();
            
            string honor_rank_icon = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, localPlayer.PNetPlayer.GetHonorRank());
            UISprite pHonorRankIcon = player.FindChild("honor_rank/Icon_rank").GetComponent<UISprite>();
            pHonorRankIcon.spriteName = honor_rank_icon;

            // A HeadPic of 0 or less hides the rank icon, not the head.
            if (localPlayer.HeadPic <= 0)
            {
                pHonorRankIcon.active = false;
            }
            else pHonorRankIcon.active = true;

            int level = localPlayer.Level;
            player.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(level.ToString(), Color.white));

            SoldierBaseInfo[] soldierbaseInfo = localPlayer.SoldierBaseInfo_Array_Conf;

            Transform item_soldierList = player.FindChild("soldierList");
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, localPlayer, true);
        }
        HiccupPlayer enemy = GameController.Instance.getPlayerBySeat(1);
        if (enemy != null)
        {
            string name = enemy.PlayerName;
            Transform player = pvepanel.FindChild("PlayerOffline2");
            player.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            string str = GameController.Instance.GetPlayerHeadIconName(enemy.HeadPic);
            UISprite pHeadIcon = player.FindChild("PlayerHead").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.MakePixelPerfect();

            // The enemy's rank icon is looked up from its VipLevel.
            string honor_rank_icon = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, enemy.VipLevel);
            UISprite pHonorRankIcon = player.FindChild("honor_rank/Icon_rank").GetComponent<UISprite>();
            pHonorRankIcon.spriteName = honor_rank_icon;
            if (enemy.HeadPic <= 0)
            {
                pHonorRankIcon.active = false;
            }
            else pHonorRankIcon.active = true;

            int level = enemy.Level;
            player.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(level.ToString(), Color.white));

            SoldierBaseInfo[] soldierbaseInfo = enemy.SoldierBaseInfo_Array_Conf;
            Transform item_soldierList = player.FindChild("soldierList");
            for (int i = 0; i < soldierbaseInfo.Length; ++i)
            {
                soldierbaseInfo[0].weaponuId = 1;
                soldierbaseInfo[0].armoruId = 2;
                soldierbaseInfo[0].ornamentuId = 3;
            }
            // Gives each enemy slot three consecutive equipment uIds before its attributes are
            // computed: slot k gets 3k+1, 3k+2 and 3k+3, e.g. slot 2 gets 7, 8 and 9.
            soldierbaseInfo[0].weaponuId = 1;
            soldierbaseInfo[0].armoruId = 2;
            soldierbaseInfo[0].ornamentuId = 3;
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, enemy, true);
            soldierbaseInfo[1].weaponuId = 4;
            soldierbaseInfo[1].armoruId = 5;
            soldierbaseInfo[1].ornamentuId = 6;
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, enemy, true);
            soldierbaseInfo[2].weaponuId = 7;
            soldierbaseInfo[2].armoruId = 8;
            soldierbaseInfo[2].ornamentuId = 9;
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, enemy, true);
            soldierbaseInfo[3].weaponuId = 10;
            soldierbaseInfo[3].armoruId = 11;
            soldierbaseInfo[3].ornamentuId = 12;
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, enemy, true);
            soldierbaseInfo[4].weaponuId = 13;
            soldierbaseInfo[4].armoruId = 14;
            soldierbaseInfo[4].ornamentuId = 15;
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, enemy, true);
        }
    }

    /// <summary>
    /// Offline challenge and snipe panel. The local side is built like qualifying. The opponent's
    /// name, head, rank, level and soldiers come from the seat 1 player's OfflinePleyInfo rather
    /// than its live fields.
    /// </summary>
    void StartPVPOfflineLoading()
    {
        m_pveLoading.SetActiveRecursively(true);
        Transform pvepanel = m_pveLoading.transform;
        Transform player1 = pvepanel.FindChild("Player1");
        Transform player2 = pvepanel.FindChild("Player2");
        player1.gameObject.SetActiveRecursively(false);
        player2.gameObject.SetActiveRecursively(false);


        localPlayer = GameController.Instance.getPlayerBySeat(0);
        if (localPlayer != null)
        {
            string name = localPlayer.PlayerName;
            Transform player = pvepanel.FindChild("PlayerOffline1");
            player.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name,Color.yellow));
            string str = GameController.Instance.GetPlayerHeadIconName(localPlayer.HeadPic);
            UISprite pHeadIcon = player.FindChild("PlayerHead").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.MakePixelPerfect();

            string honor_rank_icon = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, localPlayer.PNetPlayer.GetHonorRank());
            UISprite pHonorRankIcon = player.FindChild("honor_rank/Icon_rank").GetComponent<UISprite>();
            pHonorRankIcon.spriteName = honor_rank_icon;
            if (localPlayer.HeadPic <= 0)
            {
                pHonorRankIcon.active = false;
            }
            else pHonorRankIcon.active = true;
        
            int level = localPlayer.Level;
            player.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(level.ToString(), Color.white));

            SoldierBaseInfo[] soldierbaseInfo = localPlayer.SoldierBaseInfo_Array_Conf;
            Transform item_soldierList = player.FindChild("soldierList");
            setSoldierPicForPlayer(soldierbaseInfo[0], "soldier0", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[1], "soldier1", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[2], "soldier2", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[3], "soldier3", item_soldierList, localPlayer, true);
            setSoldierPicForPlayer(soldierbaseInfo[4], "soldier4", item_soldierList, localPlayer, true);
        }
        HiccupPlayer enemy = GameController.Instance.getPlayerBySeat(1);
        if (enemy != null)
        {
            string	name = enemy.OfflinePleyInfo.nick_name;
            Transform player = pvepanel.FindChild("PlayerOffline2");
            player.FindChild("PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(name, Color.yellow));
            int headpic = enemy.OfflinePleyInfo.head_pic;
            string str = GameController.Instance.GetPlayerHeadIconName(headpic);
            UISprite pHeadIcon = player.FindChild("PlayerHead").GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(pHeadIcon, str);
            pHeadIcon.MakePixelPerfect();

            // The enemy's rank icon is looked up from the offline record's vip_level.
            string honor_rank_icon = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, enemy.OfflinePleyInfo.vip_level);
            UISprite pHonorRankIcon = player.FindChild("honor_rank/Icon_rank").GetComponent<UISprite>();
            pHonorRankIcon.spriteName = honor_rank_icon;

            if (headpic <= 0)
            {
                pHonorRankIcon.active = false;
            }
            else
            {
                pHonorRankIcon.active = true;
            }
        
            int level = enemy.OfflinePleyInfo.hero_level;
            player.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(level.ToString(), Color.white));

            OfflineChallengePlayInfo offlinefightinfo = enemy.OfflinePleyInfo;

            Transform item_soldierList = player.FindChild("soldierList");
            // Soldier ids and levels come from parallel arrays in the offline record, so both need
            // at least five entries.
            setSoldierPicForAIPlayer(offlinefightinfo.soldier_id[0], "soldier0", item_soldierList, offlinefightinfo.soldier_level[0], enemy);
            setSoldierPicForAIPlayer(offlinefightinfo.soldier_id[1], "soldier1", item_soldierList, offlinefightinfo.soldier_level[1], enemy);
            setSoldierPicForAIPlayer(offlinefightinfo.soldier_id[2], "soldier2", item_soldierList, offlinefightinfo.soldier_level[2], enemy);
            setSoldierPicForAIPlayer(offlinefightinfo.soldier_id[3], "soldier3", item_soldierList, offlinefightinfo.soldier_level[3], enemy);
            setSoldierPicForAIPlayer(offlinefightinfo.soldier_id[4], "soldier4", item_soldierList, offlinefightinfo.soldier_level[4], enemy);
            
        }
    }

    /// <summary>
    /// Only slots 2 to 4 have lock overlays. They are hidden before each slot is redrawn, so a
    /// reused panel does not keep a stale lock, and only when both children exist.
    /// </summary>
    private void ResetSoldierPanelUnlockState(string index, Transform item)
    {
        if (index == "soldier2" || index == "soldier3" || index == "soldier4")
        {
            Transform trans_lock = item.Find(index + "_unlock");
            Transform trans_tip = item.Find(index + "_unlocktips");
            if (null != trans_lock && null != trans_tip)
            {
                trans_lock.gameObject.SetActive(false);
                trans_tip.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Fills one soldier slot. First it computes and stores the soldier's attributes on the player,
    /// then it draws the head, level, background, element and type icons. An empty slot is hidden,
    /// and when needCheckUnlockState is true, slots 2 to 4 may show their barrack unlock hint.
    /// </summary>
    private void setSoldierPicForPlayer(SoldierBaseInfo baseInfo, string index, Transform item, HiccupPlayer player, bool needCheckUnlockState)
    {
		// Stays true when there is no player or the slot is empty, so such slots would show the
		// attack-type icon.
		bool should_show_player_attr = true;

        ResetSoldierPanelUnlockState(index, item);


        if (player != null && baseInfo.soldier_id > 0)
        {
			should_show_player_attr = player.IsLocalPlayer;
			if(should_show_player_attr)
			{
				// The local player's attributes come from the base info alone; a null result
				// returns before anything in the slot is drawn.
				SoldierAttribute attr = SoldierAttribute.ComputeSoldierFinalAttribute(baseInfo, null);
                if (attr == null)
                {
                    return;
                }
				attr.is_New = false;
				attr.is_conf = true;
				player.SetSoldierAttribute(baseInfo.user_soldier_id, attr);
			}else  if (GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying) {
				SoldierAttribute attr = SoldierAttribute.ComputeSoldierFinalAttributeForPVPOtherPlayers(baseInfo, player.EquipList);
				if (attr != null) {
					attr.is_New = false;
					attr.is_conf = true;
				    player.SetSoldierAttribute(baseInfo.user_soldier_id, attr);
				}
			}else{
				// In qualifying, the template id is written over user_soldier_id, so the attribute
				// is stored under the template id.
				baseInfo.user_soldier_id = baseInfo.soldier_id;
				SoldierAttribute attr = SoldierAttribute.ComputeSoldierFinalAttributeForPVPOtherPlayers(baseInfo, player.EquipList);
				if (attr != null) {
					attr.is_New = false;
					attr.is_conf = true;
					if (player.Soldiers.ContainsKey(baseInfo.user_soldier_id)) {
						player.SetSoldierAttribute(baseInfo.user_soldier_id, attr);
					}else{
						player.SetSoldierAttribute(baseInfo.user_soldier_id, attr);
					}
				}
			}
        }

        bool found = false;
        if (baseInfo.soldier_id > 0)
        {
            SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(baseInfo.soldier_id);
            // A soldier id with no template returns early, leaving the slot as
            // ResetSoldierPanelUnlockState left it.
            if (soldier == null)
            {
                return;
            }
            UISprite HeadIcon = item.FindChild(index).GetComponent<UISprite>();
            HeadIcon.active = false;
            if (soldier != null)
            {
                found = true;
                HeadIcon.active = true;
                item.FindChild(index + "_detail").gameObject.SetActiveRecursively(true);
                item.FindChild(index + "_detail/level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + baseInfo.SoldierLevel, Color.white));

                Transform itembg = item.FindChild(index + "back");
                if(itembg != null)
                {
                    itembg.gameObject.SetActive(true);
                    // The background sprite name comes from the star rank, e.g. star rank 3 gives
                    // "Head_3".
                    string head = string.Format("Head_{0}", (int)soldier.star_rank);
                    itembg.gameObject.GetComponent<UISprite>().spriteName = head;
                }

                // 在头像下面显示火、风、水、地的图标
                foreach (SoldierBaseAttributeTemplate soldierTemp in GameConf.Instance.m_ConfSoldierTemplateClass.m_SoldierBaseAttributes)
                {
                    if(baseInfo.soldier_id == soldierTemp.ID)
                    {
                        uiAttachment.Instance.ShowFireWindWaterEarthLogo(
                            baseInfo.soldier_id,
                            item.FindChild(index + "_detail/EvolutionIcon").GetComponent<UISprite>());
                    }
                }
				
				string type = string.Empty;
				// The local player's slots show the attack-type icon and other players' slots show
				// the defence type; unlisted values fall back to the first icon of each set.
				if(should_show_player_attr)
				{
					switch(soldier.attack_type)
					{
						case AttackType.FarAttack:
							type = "icon_attack3";break;
						case AttackType.MagicAttack:
							type = "icon_attack2";break;
						case AttackType.NearAttack:
							type = "icon_attack1";break;
						default:
							type = "icon_attack1";break;
					}
				}else
				{
					switch(soldier.defense_type)
					{
						case SoldierDefenseType.MidArmor:
							type = "Defence_2";break;
						case SoldierDefenseType.ThickArmor:
							type = "Defence_3";break;
						case SoldierDefenseType.START:
							type = "Defence_1";break;
						default:
							type = "Defence_1";break;
					}					
				}
				item.FindChild(index + "_detail/type").GetComponent<UISprite>().spriteName = type;

                // The head sprite is assigned asynchronously; OnAtlasLoaded finishes the atlas
                // setup and scaling when the atlas arrives.
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(HeadIcon, soldier.SoldierHeadIcon, OnAtlasLoaded);
            }
        }
        if (!found)
        {
            UISprite HeadIcon = item.FindChild(index).GetComponent<UISprite>();
            HeadIcon.active = false;
            item.FindChild(index + "_detail").gameObject.SetActiveRecursively(false);

            Transform itembg = item.FindChild(index + "back");
            if (itembg != null)
            {
                itembg.gameObject.SetActive(false);
            }

            // Slot index k is checked against barrack slot k and the module Slot(k+1). The hint
            // appears only while that slot is locked and its module info exists. Its text is the
            // unlock condition number followed by a localized suffix.
            if (needCheckUnlockState)
            {
                if (index == "soldier2")
                {
                    Transform trans_lock = item.Find(index + "_unlock");
                    Transform trans_tip = item.Find(index + "_unlocktips");
                    if (null != trans_lock && null != trans_tip && !UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(2))
                    {
                        UnlockMoudleInfo unlock_moudle = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot3);
                        if (unlock_moudle != null)
                        {
                            trans_lock.gameObject.SetActive(true);
                            trans_tip.gameObject.SetActive(true);
                            trans_tip.GetComponent<TotemUILabel>().SetText(unlock_moudle.m_ConditionParam.ToString() + new TotemString(36000164).GetSystemString());
                        }
                    }
                }
                else if (index == "soldier3")
                {
                    Transform trans_lock = item.Find(index + "_unlock");
                    Transform trans_tip = item.Find(index + "_unlocktips");
                    if (null != trans_lock && null != trans_tip && !UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(3))
                    {                       
                        UnlockMoudleInfo unlock_moudle = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot4);
                        if (unlock_moudle != null)
                        {

                            trans_lock.gameObject.SetActive(true);
                            trans_tip.gameObject.SetActive(true);
                            trans_tip.GetComponent<TotemUILabel>().SetText(unlock_moudle.m_ConditionParam.ToString() + new TotemString(36000164).GetSystemString());
                        }

                    }

                }
                else if (index == "soldier4")
                {
                    Transform trans_lock = item.Find(index + "_unlock");
                    Transform trans_tip = item.Find(index + "_unlocktips");
                    if (null != trans_lock && null != trans_tip && !UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(4))
                    {
                        UnlockMoudleInfo unlock_moudle = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack, eGameMoudleType.eGMT_Barrack_PeiZhi_Slot5);
                        if (unlock_moudle != null)
                        {
                            trans_lock.gameObject.SetActive(true);
                            trans_tip.gameObject.SetActive(true);
                            trans_tip.GetComponent<TotemUILabel>().SetText(unlock_moudle.m_ConditionParam.ToString() + new TotemString(36000164).GetSystemString());
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills one slot from a raw soldier template id, for NPC or offline opponents. Unlike
    /// setSoldierPicForPlayer, id 0 is looked up, no attributes are stored, and the type icon
    /// always shows the defence type.
    /// </summary>
    private void setSoldierPicForAIPlayer(int soldierID, string index, Transform item, int soldierLevel = -1, HiccupPlayer player = null)
    {
        bool found = false;

        ResetSoldierPanelUnlockState(index, item);

        if (soldierID >= 0)
        {
            SoldierBaseAttributeTemplate soldierbaseInfo = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldierID);
            if (soldierbaseInfo != null)
            {
                found = true;
                {
                    Transform itembg = item.FindChild(index + "back");
                    if (itembg != null)
                    {
                        itembg.gameObject.SetActive(true);
                        string head = string.Format("Head_{0}", (int)soldierbaseInfo.star_rank);
                        itembg.gameObject.GetComponent<UISprite>().spriteName = head;
                    }
                }
                item.FindChild(index + "_detail").gameObject.SetActiveRecursively(true);

                // A level of 0 or less falls back to the NPC template looked up by this same
                // soldier id; if none exists, the label shows the value passed in.
                int level = soldierLevel;
                if (level <= 0)
                {
                    NPCAttributeTemplate npcTemp = GameConf.Instance.GetNpcTemplateByID(soldierID);
                    if (npcTemp != null)
                    {
                        level = npcTemp.soldier_level;
                    }
                }
                item.FindChild(index + "_detail/level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + level, Color.white));
                
                string type = string.Empty;
                switch (soldierbaseInfo.defense_type)
                {
                    case SoldierDefenseType.MidArmor:
                        type = "Defence_2"; break;
                    case SoldierDefenseType.ThickArmor:
                        type = "Defence_3"; break;
                    case SoldierDefenseType.START:
                        type = "Defence_1"; break;
                    default:
                        type = "Defence_1"; break;
                }
				// 在头像下面显示火、风、水、地的图标
				foreach (SoldierBaseAttributeTemplate soldierTemp in GameConf.Instance.m_ConfSoldierTemplateClass.m_SoldierBaseAttributes)
				{
					if(soldierID == soldierTemp.ID)
					{
						uiAttachment.Instance.ShowFireWindWaterEarthLogo(
							soldierID,
							item.FindChild(index + "_detail/EvolutionIcon").GetComponent<UISprite>());
					}
				}
				
                item.FindChild(index + "_detail/type").GetComponent<UISprite>().spriteName = type;

                UISprite HeadIcon = item.FindChild(index).GetComponent<UISprite>();
                HeadIcon.active = true;
                // Assigns the head sprite, then sizes it to pixel-perfect times 0.62 now;
                // OnAtlasLoaded applies the same sizing again when the atlas arrives.
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(HeadIcon, soldierbaseInfo.SoldierHeadIcon, OnAtlasLoaded);
                HeadIcon.enabled = true;
                HeadIcon.MakePixelPerfect();
                Vector3 v3 = HeadIcon.transform.localScale;
                v3 *= 0.62f;
                HeadIcon.transform.localScale = v3;                
            }
            else
            {
                // A known id with no template hides the head and details; a negative id leaves
                // both untouched and only hides the background below.
                UISprite HeadIcon = item.FindChild(index).GetComponent<UISprite>();
                HeadIcon.active = false;
                item.FindChild(index + "_detail").gameObject.SetActiveRecursively(false);
            }
        }
        if (!found)
        {
            Transform itembg = item.FindChild(index + "back");
            if (itembg != null)
            {
                itembg.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 卸载所有战斗中不会用到的兵种缓存
    /// </summary>
    private void UnloadUnusedSoldierResources()
    {
        // Removes each cached model id not used by this battle. With cached {3, 7, 9} and fight
        // set {7}, models 3 and 9 are removed.
        int[] unusedModelIDArray = GetUnusedSoldier3dModelIDArray();

        for (int iModelIDIndex = 0; iModelIDIndex < unusedModelIDArray.Length; iModelIDIndex++)
        {
            if (ResManager.Instance.HaveCachedSoldierGameObject(unusedModelIDArray[iModelIDIndex]))
            {
                ResManager.Instance.RemoveSoldierGameObjectCache(unusedModelIDArray[iModelIDIndex]);
            }
        }
    }

    /// <summary>
    /// Collects the distinct 3D model ids this battle needs, in no set order. Single-player uses
    /// the local lineup plus the NPCs of the current map's AI level; match mode uses both players'
    /// lineups. Any other mode returns an empty array, so every cached model counts as unused.
    /// </summary>
    private int[] GetFightSoldier3dModelIDArray()
    {
        // After removing duplication, it's used for loop through all soldier that will be used in this battle
        HashSet<int> soldier3dModelIDHashSet = new HashSet<int>();

        if (GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
        {
            HiccupPlayer localPlayer = GameController.Instance.LocalPlayer;
            SoldierBaseInfo[] localSoldierArray = localPlayer.SoldierBaseInfo_Array_Conf;

            /// Check all local soldiers
            for (int iLocalSoldierIndex = 0; iLocalSoldierIndex < localSoldierArray.Length; iLocalSoldierIndex++)
            {
                SoldierBaseAttributeTemplate soldierBaseAttribute = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(localSoldierArray[iLocalSoldierIndex].soldier_id);
                if (null != soldierBaseAttribute)
                {
                    soldier3dModelIDHashSet.Add(soldierBaseAttribute.id_3d_model);
                }
            }

            /// Check all NPC soldiers
            NewAILevelTemplate curPVELevel = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
            if (null != curPVELevel)
            {
                for (int iNPCIndex = 0; iNPCIndex < curPVELevel.SoldierIDs.Length; iNPCIndex++)
                {
                    NPCAttributeTemplate curNPCTemp = GameConf.Instance.GetNpcTemplateByID(curPVELevel.SoldierIDs[iNPCIndex]);
                    if (null != curNPCTemp)
                    {
                        SoldierBaseAttributeTemplate soldierBaseAttribute = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(curNPCTemp.soldier_id);
                        if (null != soldierBaseAttribute)
                        {
                            soldier3dModelIDHashSet.Add(soldierBaseAttribute.id_3d_model);
                        }
                    }
                }
            }           
        }
        else if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
        {
            // Seats 0 and 1 are read directly from Players; null seats are skipped.
            for (int iPlayerIndex = 0; iPlayerIndex < 2; ++iPlayerIndex)
            {
                HiccupPlayer curPlayer = GameController.Instance.Players[iPlayerIndex];
                if (null == curPlayer)
                {
                    continue;
                }
                SoldierBaseInfo[] enemyPlayerSoldierArray = curPlayer.SoldierBaseInfo_Array_Conf;

                /// Check all enemy soldiers
                for (int iLocalSoldierIndex = 0; iLocalSoldierIndex < enemyPlayerSoldierArray.Length; iLocalSoldierIndex++)
                {
                    SoldierBaseAttributeTemplate soldierBaseAttribute = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(enemyPlayerSoldierArray[iLocalSoldierIndex].soldier_id);
                    if (null != soldierBaseAttribute)
                    {
                        soldier3dModelIDHashSet.Add(soldierBaseAttribute.id_3d_model);
                    }
                }
            }
        }

        int[] fightSoldier3dModelIDArray = new int[soldier3dModelIDHashSet.Count];
        soldier3dModelIDHashSet.CopyTo(fightSoldier3dModelIDArray, 0);
        return fightSoldier3dModelIDArray;
    }

    /// <summary>
    /// Set difference of cached model ids minus the fight set; duplicates in the cache list
    /// collapse in the hash set, and an empty cache gives an empty result.
    /// </summary>
    private int[] GetUnusedSoldier3dModelIDArray()
    {
        int[] fightSoldier3dModelIDArray = GetFightSoldier3dModelIDArray();

        int[] cachedSoldier3dModelIDsArray = ResManager.Instance.GetAllCachedSoldier3dModelIDArray();
        HashSet<int> cachedSoldier3dModelIDsHashSet = new HashSet<int>();
        for (int iCachedSoldier3dModelIDIndex = 0; iCachedSoldier3dModelIDIndex < cachedSoldier3dModelIDsArray.Length; iCachedSoldier3dModelIDIndex++)
        {
            cachedSoldier3dModelIDsHashSet.Add(cachedSoldier3dModelIDsArray[iCachedSoldier3dModelIDIndex]);
        }

        for (int iFightSoldier3dModelIDIndex = 0; iFightSoldier3dModelIDIndex < fightSoldier3dModelIDArray.Length; iFightSoldier3dModelIDIndex++)
        {
            if (cachedSoldier3dModelIDsHashSet.Contains(fightSoldier3dModelIDArray[iFightSoldier3dModelIDIndex]))
            {
                cachedSoldier3dModelIDsHashSet.Remove(fightSoldier3dModelIDArray[iFightSoldier3dModelIDIndex]);
            }
        }

        int[] unusedModelIDArray = new int[cachedSoldier3dModelIDsHashSet.Count];
        cachedSoldier3dModelIDsHashSet.CopyTo(unusedModelIDArray, 0);

        return unusedModelIDArray;
    }    

    /// <summary>
    /// Logs and forwards the pause to GameController.
    /// </summary>
    private void OnGamePause()
    {
        HLog.LogWarning("LoadingScene OnGamePause");
        GameController.Instance.OnGamePause();
    }

    /// <summary>
    /// In match mode, or whenever GameController says the game cannot resume, the relogin prompt is
    /// deferred rather than shown at once.
    /// </summary>
    private void OnGameResume()
    {
        if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode ||
            !GameController.Instance.CanResumeGame())
        {
            m_need_show_relogin = true;
        }
    }

    /// <summary>
    /// 尝试显示恢复对话框
    /// </summary>
    private void TryShowReloginDialog()
    {
        // Shows the prompt once, when either the network layer reports loading complete or this
        // scene's download finished, and clears the request first so it fires a single time.
        if (m_need_show_relogin)
        {
            if (NetEventManager.Instance.IsLoadCompleted() || m_isDownLoadComplete)
            {
                m_need_show_relogin = false;
                uiAttachment.Instance.OnGameEndTimeOut(0);
            }
        }
    }

    /// <summary>
    /// Tears down the objects found by name. For the HLoaderController it calls
    /// LoaderController.Destroy before destroying the object. For the NetController it disconnects
    /// from the global game server. The AudioManager object is simply destroyed. After that it
    /// stops this component's coroutines and disables and destroys the resource manager's cache.
    /// </summary>
    void ClearGameObject()
    {
        GameObject ladercontroller = GameObject.Find("HLoaderController");
        if (ladercontroller != null)
        {
            // The loader is shut down through LoaderController before its object is deactivated
            // and destroyed.
            LoaderController.Destroy();
            ladercontroller.SetActiveRecursively(false);
            GameObject.Destroy(ladercontroller);

            HLog.LogWarning("uiAttachment OnApplicationPause  ++++ DESTROY loader controller ");
        }

        GameObject net_controller = GameObject.Find("NetController");
        if (net_controller != null)
        {
            net_controller.SetActiveRecursively(false);
            GameObject.Destroy(net_controller);

            HLog.LogWarning("uiAttachment OnApplicationPause ++++ DESTROY net controller ");

            // Runs only if a NetController object was found, after it has been queued for
            // destruction.
            GameController.Instance.DisConnectToGlobalGameServer();
        }

        GameObject audio_manager = GameObject.Find("AudioManager");
        if (audio_manager != null)
        {
            audio_manager.SetActiveRecursively(false);
            GameObject.Destroy(audio_manager);

            HLog.LogWarning("uiAttachment OnApplicationPause ++++ DESTROY audio manager ");
        }

        // Stops coroutines started on this component, such as StartJuQingLoading; RealStartGame
        // runs on uiAttachment and is not affected.
        this.StopAllCoroutines();

        // Cached objects are disabled before the resource manager is destroyed, the same order
        // Start uses on the return path.
        ResManager.Instance.DisableGameObjectInCachePool();
        ResManager.Instance.Destroy();
    }
}
