/*
 * Runs the post-battle settlement screen and picks its content from the mode that just ended.
 * Start either sends a result request to the server (robot PVP, instance, world boss) or builds a
 * panel right away: InitPveReward for ordinary PVE, InitPvpBaseReward after a connection break.
 * InitInstanceReward and InitWorldBossReward are public entry points for the other results. The
 * PVE and PVP panels both lead into InitRandomRewardInfo, which either schedules startFlexedReward
 * or runs the five-card flip (startShowCard, OnCardClick, clickRotateCard), and startFlexedReward
 * then opens the next screen and hides this object. Update shares state with these steps: it
 * counts the exp label up while InitStars runs, and in multiplayer it resends the PVP result after
 * 5 s and times out after 10 s unless InitPvpBaseReward has run.
 */
using System.Collections.Generic;
using UnityEngine;

internal class PVESettlement : EventMonoBehavior
{
    /// <summary>
    /// Continue button of the fixed-reward page; Start adds onClickContinue to its click, and that
    /// handler only retargets the button's SwapPage component.
    /// </summary>
    public GameObject m_fixedRewardBtn;
    public GameObject m_background;
    public GameObject m_fixedReward;
    /// <summary>
    /// Awake overwrites this with a freshly loaded prefab, so any inspector value is discarded; the
    /// card stage reads its "Cards", "deepTest" and "Label_Tips" children.
    /// </summary>
    public GameObject m_randomReward;
    public GameObject m_star;
    public GameObject m_detailReward;
    public GameObject m_PvpBaseReward;
    /// <summary>
    /// Root of the flying-star effect; InitPveReward shows it, and the end of InitStars and
    /// OnDisable hide it again.
    /// </summary>
    public GameObject m_Stars;
    private PNet.PVEEndInfo m_pve_end_info = new PNet.PVEEndInfo();
    private PNet.PVPGameRewardInfo m_pvp_reward_info = new PNet.PVPGameRewardInfo();
    /// <summary>
    /// Server-chosen random reward, copied from the PVE or PVP result; the clicked card always
    /// reveals this one, and HasServicReward compares it with the local table.
    /// </summary>
    private RandomRewardInfo m_random_reward = new RandomRewardInfo();
    /// <summary>
    /// Set by the first card click so any later click is ignored; this class only ever sets it to
    /// true, so one card can be picked per component instance.
    /// </summary>
    private bool m_haveGetGift;
    /// <summary>
    /// Star count from newGetScore, 0 to 3; InitStars lights this many star sprites and plays the
    /// full fly animation only at 3.
    /// </summary>
    private short m_score;
    private PVESettlementCallback m_callback;
    /// <summary>
    /// Base exp from the PVE end info; Update counts the exp label up to this value over 2 s and
    /// setEXP writes it exactly.
    /// </summary>
    private int m_totalEXP;
    /// <summary>
    /// Five candidate rewards for the cards; startShowCard and clickRotateCard index entries 0 to
    /// 4, so whatever InitRandomRewardInfo stores here must hold at least five.
    /// </summary>
    private LootTemplate.Reward[] rewards = new LootTemplate.Reward[] { new LootTemplate.Reward(), new LootTemplate.Reward(), new LootTemplate.Reward(), new LootTemplate.Reward(), new LootTemplate.Reward() };
    /// <summary>
    /// Rewards laid face up on the five cards, in card order; clickRotateCard then draws from it at
    /// random and removes each entry it uses.
    /// </summary>
    private List<LootTemplate.Reward> m_listReward = new List<LootTemplate.Reward>();
    /// <summary>
    /// PVE level count taken before any result arrives; InitPveReward compares the current
    /// dictionary size against it to detect a newly cleared level.
    /// </summary>
    private int m_preCount;
    /// <summary>
    /// Seconds elapsed in the exp count-up; capped at 2 and then bumped to 3 so the guard in Update
    /// stops redrawing.
    /// </summary>
    private float time;
    private int curExp;
    /// <summary>
    /// True only while InitStars is running; Update animates the exp label only in that window.
    /// </summary>
    private bool startMove;
    /// <summary>
    /// Honor and credit from the local player's entry in the PVP reward info; InitRandomRewardInfo
    /// subtracts the honor from current prestige to estimate the rank before the match.
    /// </summary>
    private int m_honor_got;
    private int m_credit_got;
    private bool isAddFriendBtnClick;
    /// <summary>
    /// Copied from uiAttachment in InitPveReward; when first3star is 1 and IsCanGet3StarReward
    /// holds, the daily panel is shown and the card and exit delays are lengthened.
    /// </summary>
    public PNet.PVE3StarReward2 daily3StarReward = new PNet.PVE3StarReward2();
    public int first3star;
    /// <summary>
    /// Written by ref through the reward table lookups; 0 means no card stage, otherwise it picks
    /// the card back sprite "Card" + rewardLevel.
    /// </summary>
    private int rewardLevel;
    /// <summary>
    /// Actual/target pairs for the three detail rows, written by newGetScore and read by
    /// setItemDetail: [0]/[1] hero HP lost in percent, [2]/[3] duration in seconds, [4]/[5] soldier
    /// loss in percent.
    /// </summary>
    private float[] m_Rate = new float[6];
    private Dictionary<int, short> m_preLevelDic = new Dictionary<int, short>();
    private Dictionary<int, short> m_curLevelDic = new Dictionary<int, short>();
    /// <summary>
    /// Clones of the "deepTest" sprite made for soldier rewards; OnDisable destroys them and
    /// empties the list.
    /// </summary>
    private List<GameObject> listObjForDeep = new List<GameObject>();

    public List<PNet.Reward_info> m_reward_list = new List<PNet.Reward_info>();
    private PNet.UserInstanceInfo m_userInstanceInfo = new PNet.UserInstanceInfo();
    /// <summary>
    /// Set once the PVP reward panel is built or the wait has timed out; while false in
    /// multiplayer, Update keeps running the resend and timeout clock.
    /// </summary>
    private bool m_bIsPvPGameResultInfoRecived = false;
    private bool m_bPvPGameResultSendAgain = false;
    /// <summary>
    /// 0 acts as "clock not started"; Update stores Time.time here on its first multiplayer frame.
    /// </summary>
    private float m_iStartCountTime = 0.0f;
    private const float STAND_TIME = 5.0f;

    private void Awake()
    {
        // Loaded before the label setup below, because the last label in this block is a child of
        // the loaded prefab.
        m_randomReward = ResManager.Instance.LoadPrefab("RandomReward", "View Popup");

        transform.FindChild("FixedReward/ADDFriendDetail").GetComponent<TotemUILabel>().SetText(new TotemString(10000096));
        transform.FindChild("RewardDetail/Detail/item0/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000046));
        transform.FindChild("RewardDetail/Detail/item2/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000048));
        transform.FindChild("FixedReward/btn_add/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000073));
        transform.FindChild("RewardDetail/Detail/item1/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000047));
        transform.FindChild("PVP_BaseReward/Item1/Label_SPOILS").GetComponent<TotemUILabel>().SetText(new TotemString(10000117, Color.yellow));
        transform.FindChild("PVP_BaseReward/Result_Detail/Btn_Skip/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000366, Color.white));
        transform.FindChild("PVP_BaseReward/Item0/Label_RESULT").GetComponent<TotemUILabel>().SetText(new TotemString(10000144, Color.yellow));
        transform.FindChild("FixedReward/btn_continue/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000043));
        m_randomReward.transform.FindChild("Label_Tips").GetComponent<TotemUILabel>().SetText(new TotemString(10000350, Color.white));

        // Click handlers are bound once here; the NextLevel button only works after
        // InitInstanceReward has stored m_userInstanceInfo.
        UIEventListener.Get(transform.FindChild("EliteInstance/NextLevel").gameObject).onClick = OnEnterNextLevelClick;

        transform.FindChild("EliteInstance/NextLevel/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000694));
        transform.FindChild("EliteInstance/Return/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000693));
        transform.FindChild("EliteInstance/Return_center/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000693));

        transform.Find("WorldBoss/RewardItems/item0/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10001167));
        transform.Find("WorldBoss/RewardItems/item1/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10001166));
        transform.Find("WorldBoss/RewardItems/item2/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10001182));
        transform.Find("WorldBoss/Return/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000693));

        UIEventListener.Get(transform.Find("WorldBoss/Return").gameObject).onClick = OnWorldBossReturnClick;
    }
    private void Start()
    {
        // Captures the pre-battle level count before any reply can update the player data, so
        // InitPveReward can detect a newly cleared level.
        m_preCount = GameController.Instance.OldPVECount;
        m_preLevelDic = PNet.pNet.Instance.GetPVEDic();
        RootScript.Instance.CurrentScreen=RootScript.SCREEN_STATE.SETTLEMENT_SCREEN;
        m_callback = new PVESettlementCallback(this);
        UIEventListener.Get(m_fixedRewardBtn).onClick += onClickContinue;

        if (!GameController.Instance.IsSinglePlayer)
        {
            // Robot matches report the outcome themselves, with the robot's rank and the duration
            // cut to whole seconds; only the result type differs between the two branches.
            if (GameController.Instance.isRobotGame)
            {
                HiccupPlayer robot_player = GameController.Instance.Players[GameController.Instance.RobotSeat];
                int rank = robot_player.Robot.Rank;
                HLog.LogWarning("PVEsettlement robot rank " + rank + ", local win? " + GameController.Instance.is_local_player_win
                    + "(int)GameController.Instance.DurationTime : " + (int)GameController.Instance.DurationTime);
                if (GameController.Instance.is_local_player_win)
                {
                    HLog.LogWarning("[Marlow] here send pvp result");
                    PNet.pNet.Instance.SendPvPGameResult(PNet.PVP_RESULT_TYPE.PVP_RESULT_TYPE_WIN, GameController.Instance.PvpMatchType, rank, (int)GameController.Instance.DurationTime);
                }
                else
                {
                    HLog.LogWarning("[Marlow] here send pvp result");
                    PNet.pNet.Instance.SendPvPGameResult(PNet.PVP_RESULT_TYPE.PVP_RESULT_TYPE_LOSE, GameController.Instance.PvpMatchType, rank, (int)GameController.Instance.DurationTime);
                }
            }
            else
            {
                // Real opponent: after a connection break the PVP panel is built from the reward
                // info already stored on GameController; otherwise a back-to-main-UI event is sent
                // instead.
                uiAttachment.Instance.isJustAfterBattle = true;
                if (GameController.Instance.EndType == GameEndType.CONNECTION_BREAK)
                {
                    InitPvpBaseReward(GameController.Instance.PvpRewardInfo);
                }
                else
                {
                    NetEventManager.Instance.SendNetEvent(new NetEventBackMainUI());
                }
            }
        }
        else
        {
            HLog.LogError("  is_local_player_win  : " + GameController.Instance.is_local_player_win);
            // Instance mode: the third argument is 0 for a win and 1 for a loss.
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
            {
                if (GameController.Instance.is_local_player_win)
                {
                    PNet.pNet.Instance.SendInstanceResultRequest(GameController.Instance.CurUserInstanceInfo.id, GameController.Instance.CurUserInstanceInfo.layer, (byte)0);
                }
                else
                {
                    PNet.pNet.Instance.SendInstanceResultRequest(GameController.Instance.CurUserInstanceInfo.id, GameController.Instance.CurUserInstanceInfo.layer, (byte)1);
                }
            }
            else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
            {
                // The world boss request carries the star stone's item position, looked up from
                // its id, along with the total damage dealt.
                int star_stone_id = PNet.pNet.Instance.GetLocalPlayer().GetStarStoneId();
                int star_stone_pos = PNet.pNet.Instance.GetLocalPlayer().GetUserItemById(star_stone_id).itemPos;
                int total_damge = GameController.Instance.GetHurt(eHurtType.eTotalHurt, true);
                PNet.pNet.Instance.SendWorldBossResultRequest(star_stone_pos, total_damge);
                HLog.LogError("~~~~~~~~~~~~~~~~GamePlayMode.eGPM_WorldBoss~~~~~~~~star_stone_id " + star_stone_id + "  pos " + star_stone_pos + "  damage " + total_damge);
            }
            else
            {
                // The score has to be computed before InitPveReward, because InitStars reads
                // m_score and setItemDetail reads the m_Rate values that newGetScore fills.
                m_score = newGetScore();
                HLog.LogError("------------------------- myScore = " + m_score);

                float durationTime = GameController.Instance.DurationTime;
                NewAILevelTemplate newAiTem = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId,
                                                    GameController.Instance.LocalPlayer.CurrentLevelId);
                if (null != newAiTem && newAiTem.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
                {
                    durationTime = newAiTem.WinValue;
                }
                HLog.Log("------------------------------------>>>> PVEEND" + GameController.Instance.LocalPlayer.CurrentLevelId);
                // Builds the PVE panel from the end info already stored on GameController, without
                // waiting for a reply.
                InitPveReward(GameController.Instance.m_PVERewardInof);
            }
        }

        // Defeat banners are applied in every mode, after whichever panel was built above.
        if (!GameController.Instance.is_local_player_win)
        {
            transform.FindChild("BG/BG_banner_left").GetComponent<UISprite>().spriteName = "BG_banner_defeat";
            transform.FindChild("BG/BG_banner_right").GetComponent<UISprite>().spriteName = "BG_banner_defeat";
        }
    }
    /// <summary>
    /// Shows or hides the follow button on the PVP result panel: robot games hide it; otherwise it
    /// is greyed and unclickable when the opponent is already followed or a friend, and blue and
    /// clickable when not. Skip is always shown.
    /// </summary>
    public void SetActionBtnIsAction()
    {
        Transform Btn_Action = transform.FindChild("PVP_BaseReward/Result_Detail/Btn_Action");
        bool bIsShowActionBtn = true;
        if (GameController.Instance.isRobotGame)
        {
            bIsShowActionBtn = false;
        }
        else
        {
            int iopponentPlayerID = get_opponent_player_id();
            List<PNet.SocialHumanInfo> list_id_info = new List<PNet.SocialHumanInfo>();
            list_id_info.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_TYPE_FOLLOW));
            list_id_info.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_TYPE_FRIEND));
            bool bAgreeFollowSuccess = false;
            // The loop has no break; one match anywhere in the combined follow and friend lists is
            // enough.
            foreach (PNet.SocialHumanInfo my_info in list_id_info)
            {
                if (my_info.user_id == iopponentPlayerID)
                {
                    bAgreeFollowSuccess = true;
                }
            }
            UISprite btnSprite = Btn_Action.FindChild("Background").GetComponent<UISprite>();
            UISprite iconFriendGood = Btn_Action.FindChild("Icon_friend_good").GetComponent<UISprite>();
            TotemUILabel mLabelFollow = Btn_Action.FindChild("Label_Follow").GetComponent<TotemUILabel>();
            TotemUILabel mLabelUnFollow = Btn_Action.FindChild("Label_UnFollow").GetComponent<TotemUILabel>();
            // Disabling the collider is what makes the grey state unclickable; the sprite change
            // alone would not block clicks.
            Collider btnCollider = Btn_Action.GetComponent<Collider>();
            if (bAgreeFollowSuccess)
            {
                btnSprite.spriteName = "btn_grey_big";
                iconFriendGood.enabled = false;
                mLabelFollow.enabled = false;

                mLabelUnFollow.SetText(new TotemString(10000274, Color.white));

                btnCollider.enabled = false;
            }
            else
            {
                btnSprite.spriteName = "btn_blue";
                iconFriendGood.enabled = true;
                mLabelUnFollow.enabled = false;

                mLabelFollow.SetText(new TotemString(10000073, Color.white));
                btnCollider.enabled = true;
            }
        }
        // Only GameObject activity changes here, so the label and icon enabled flags set above
        // stay as they are.
        transform.FindChild("PVP_BaseReward/Result_Detail/Btn_Action").gameObject.SetActiveRecursively(bIsShowActionBtn);
        transform.FindChild("PVP_BaseReward/Result_Detail/Btn_Skip").gameObject.SetActiveRecursively(true);
    }
    /// <summary>
    /// Coroutine that animates the stars, then starts the random reward stage. Timing: a 0.5 s
    /// lead, then 0.8 s per lit star, so 3 stars take 2.9 s and 1 star takes 1.3 s before
    /// InitRandomRewardInfo is called.
    /// </summary>
    private System.Collections.IEnumerator InitStars()
    {
        bool bPalyFull = false;
        // Turning startMove on here starts Update's exp count-up alongside the stars.
        startMove = true;
        yield return new WaitForSeconds(SHOW_STAR);
        Animation ani = null;
        // A perfect score plays the one-shot flystar animation and its own sound; bPalyFull then
        // stops the per-star sound below from stacking on top of it.
        if (m_score == 3 && m_Stars != null)
        {
            GameObject star = m_Stars.transform.FindChild("parent/flystar").gameObject;
            if (star != null)
            {
                ani = star.GetComponent<Animation>();
                if (ani != null)
                {
                    ani.wrapMode = WrapMode.Once;
                    ani.Play("starfly01");
                    PlayUISoundFlyStars2();
                    bPalyFull = true;
                }
            }
            // Waits one frame before activating the flystar object.
            yield return 0;
            star.SetActiveRecursively(true);
        }
        else
        {
            GameObject star = m_Stars.transform.FindChild("parent/flystar").gameObject;
            star.SetActiveRecursively(false);
        }


        for (int i = 0; i < 3; i++)
        {
            // Each star below m_score gets a temporary m_star effect at the star sprite's
            // position, with z set to -11; the effect is destroyed after NEXT_STAR seconds.
            if (i < m_score)
            {
                UISprite sprite = m_detailReward.transform.FindChild("star" + i).GetComponent<UISprite>();
                GameObject go = Instantiate(m_star) as GameObject;
                go.transform.parent = sprite.transform.parent;
                Vector3 v = sprite.transform.localPosition;
                v.z = -11.0f;
                go.transform.localPosition = v;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                
                sprite.spriteName = "star";
                if (!bPalyFull)
                {
                    PlayUISoundFlyStars();
                }
                yield return new WaitForSeconds(NEXT_STAR);
                Destroy(go);
            }
        }
        // Stopping the count-up and writing the exact total matters when the stars end before 2 s:
        // with one star the count-up stops at 1.3 s, showing about 65% of the total, and setEXP
        // then snaps the label to the full value.
        startMove = false;
        setEXP();
        InitRandomRewardInfo();
        m_Stars.SetActiveRecursively(false);
    }

    /// <summary>
    /// Writes the final exp total to the label, with no animation.
    /// </summary>
    private void setEXP()
    {
        TotemUILabel lab = m_detailReward.transform.FindChild("exp").GetComponent<TotemUILabel>();
        TotemString str = new TotemString(m_totalEXP.ToString(), Color.white);
        lab.SetText(str);
    }

    private const float SHOW_STAR = 0.5f;
    private const float NEXT_STAR = 0.8f;
    private const string CARD_NAME = "Card";

    /// <summary>
    /// Per frame: in multiplayer it runs the PVP result wait (resend once after 5 s if host, give
    /// up after 10 s); after that, while the stars play, it counts the exp label from 0 to
    /// m_totalEXP over 2 s.
    /// </summary>
    private void Update()
    {
        if (!GameController.Instance.IsSinglePlayer)
        {
            if (!m_bIsPvPGameResultInfoRecived)
            {
                if (m_iStartCountTime == 0)
                {
                    m_iStartCountTime = Time.time;
                }

                // The 10 s check runs before the 5 s check. The frame that times out can therefore
                // still send the resend if it has not happened yet, because the flag only stops
                // the block from the next frame on.
                if (Time.time - m_iStartCountTime > 10)
                {
                    m_bIsPvPGameResultInfoRecived = true;
                    uiAttachment.Instance.OnGameEndTimeOut(0);
                }

                if (Time.time - m_iStartCountTime > 5)
                {
                    // Once the resend has gone out, this return leaves Update entirely, so the exp
                    // animation below is also skipped on those frames.
                    if (m_bPvPGameResultSendAgain)
                    {
                        return;
                    }

                    m_bPvPGameResultSendAgain = true;
                    // Only the host resends the result; a non-host just logs and waits for the
                    // timeout.
                    if (PNet.pNet.Instance.IsHost())
                    {
                        if (GameController.Instance.is_local_player_win)
                        {
                            HLog.LogWarning("[Marlow] here send pvp result");
                            PNet.pNet.Instance.SendGlobalPVPGameResult(PNet.PVP_RESULT_TYPE.PVP_RESULT_TYPE_WIN);
                        }
                        else
                        {
                            HLog.LogWarning("[Marlow] here send pvp result");
                            PNet.pNet.Instance.SendGlobalPVPGameResult(PNet.PVP_RESULT_TYPE.PVP_RESULT_TYPE_LOSE);
                        }
                    }
                    else
                    {
                        HLog.Log("[Marlow] not host");
                    }
                }
            }
        }

        // The exp count-up runs only while InitStars is active, with a positive total, and until
        // time reaches 2.
        if (startMove == false)
        {
            return;
        }
        if (m_totalEXP <= 0)
        {
            return;
        }
        if (time >= 2)
        {
            return;
        }
        time += Time.deltaTime;
        if (time > 2)
        {
            time = 2;
        }
        TotemUILabel lab = m_detailReward.transform.FindChild("exp").GetComponent<TotemUILabel>();

        // Shows total * time / 2, rounded half up. For example, a total of 300 at time 0.5 gives
        // 75.5, which shows as 75; at time 2 it shows exactly 300.
        TotemString str = new TotemString((((int)(m_totalEXP * time / 2.0f + 0.5f))).ToString(), Color.white);
        lab.SetText(str);
        // Pushing time past 2 makes the guard above return on later frames, so the final value is
        // not rewritten every frame.
        if (time == 2)
        {
            time++;
        }
    }

    /// <summary>
    /// Coroutine that slides in the three detail rows (HP, time, soldiers) 0.3 s apart after 0.2 s.
    /// When the daily 3-star reward applies, it waits 2 s more, swaps the rows and exp for the
    /// daily reward panel, and slides that in too.
    /// </summary>
    private System.Collections.IEnumerator initDetail()
    {
        // DailyLab is cleared up front; it only gets text again if the daily reward branch below
        // runs.
        m_detailReward.transform.FindChild("DailyLab").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));

        yield return new WaitForSeconds(0.2f);
        if (m_detailReward != null)
        {
            Transform parent = m_detailReward.transform.FindChild("Detail");
            UILabel lab = m_detailReward.transform.FindChild("exp").GetComponent<UILabel>();
            string num = m_totalEXP.ToString();
            string startNum = string.Empty;

            for (int i = 0; i < num.Length; i++)
            {
                startNum += "0";
            }


            if (parent != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    GameObject item = parent.FindChild("item" + i).gameObject;
                    if (item != null)
                    {
                        setItemDetail(item, i);
                        TweenPosition tween = item.GetComponent<TweenPosition>();
                        if (tween != null)
                        {
                            tween.active = true;
                            tween.Toggle();
                            yield return new WaitForSeconds(0.3f);
                        }
                    }
                }
            }

            Transform dailyreward = m_detailReward.transform.FindChild("DailyReward");
            if (dailyreward != null)
            {
                // The same check lengthens the exit delay in InitRandomRewardInfo to 5 s and adds
                // a 3 s wait in startShowCard, so the daily panel has time to show.
                if (first3star == 1 && IsCanGet3StarReward())
                {
                    yield return new WaitForSeconds(2.0f);
                    parent.gameObject.SetActive(false);
                    m_detailReward.transform.FindChild("Sprite (exp)").gameObject.SetActive(false);
                    m_detailReward.transform.FindChild("exp").gameObject.SetActive(false);

                    m_detailReward.transform.FindChild("DailyLab").GetComponent<TotemUILabel>().SetText(new TotemString(10000668, Color.yellow));

                    dailyreward.FindChild("item0/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000157));

                    dailyreward.FindChild("item0/Value").GetComponent<TotemUILabel>().SetText(new TotemString("X " + daily3StarReward.base_coin.ToString()));

                    dailyreward.FindChild("item1/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000160));

                    dailyreward.FindChild("item1/Value").GetComponent<TotemUILabel>().SetText(new TotemString("X " + daily3StarReward.base_exp.ToString()));


                    UISprite m_icon = (dailyreward.FindChild("item2/icon")).GetComponent<UISprite>();
                    TotemUILabel m_number = dailyreward.FindChild("item2/Value").GetComponent<TotemUILabel>();
                    TotemUILabel m_name = dailyreward.FindChild("item2/Name").GetComponent<TotemUILabel>();
                    // The daily reward's third item uses the same type-to-icon mapping as the
                    // instance rewards.
                    SetRewardPic((int)daily3StarReward.reward_type, daily3StarReward.reward_id, daily3StarReward.reward_count, m_icon, m_number, m_name);
                    for (int i = 0; i < 3; i++)
                    {
                        // An all-empty reward (type NONE, id 0, count 0) stops the loop before
                        // item2, so only coin and exp slide in.
                        if (daily3StarReward.reward_type == PRODUCT_TYPE.PRODUCT_TYPE_NONE
                            && daily3StarReward.reward_id == 0
                            && daily3StarReward.reward_count == 0
                            && i == 2)
                            break;

                        GameObject item = dailyreward.FindChild("item" + i).gameObject;
                        if (item != null)
                        {
                            TweenPosition tween = item.GetComponent<TweenPosition>();
                            if (tween != null)
                            {
                                tween.active = true;
                                tween.Toggle();
                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills one reward slot with an icon, name and count, keyed by reward type code: 0 gold, 1
    /// diamond, 2 honor, 3 exp and 7 energy get fixed sprites and names; -1 gets the null-reward
    /// sprite; 6 and 8 get a blank sprite; 4 is looked up as an item. The count shows as "X n" for
    /// any n &gt;= 0, so a zero count still prints "X 0".
    /// </summary>
    private void SetRewardPic(int rewardType, int rewardID, int rewardCount, UISprite targetSprite, TotemUILabel targetNum, TotemUILabel targetName)
    {
        // The name is cleared first, so the types that set no name (-1, 6, 8, unknown types and
        // non-matching items) end up with an empty name.
        targetName.SetText(new TotemString(string.Empty));
        switch (rewardType)
        {
            case 0:
                targetSprite.spriteName = "resource_gold";
                targetName.SetText(new TotemString(10000157, Color.white));

                break;
            case 1:
                targetSprite.spriteName = "resource_diamond";
                targetName.SetText(new TotemString(10000103, Color.white));

                break;
            case 2:
                targetSprite.spriteName = "resource_honor";
                targetName.SetText(new TotemString(10000159, Color.white));

                break;
            case 3:
                targetSprite.spriteName = "exp";
                targetName.SetText(new TotemString(10000160, Color.white));

                break;
            case -1:
                targetSprite.spriteName = "resource_nullReward";
                break;
            case 6:
                targetSprite.spriteName = string.Empty;
                break;
            case 7:
                targetSprite.spriteName = "resource_energy";
                targetName.SetText(new TotemString(10000162, Color.white));

                break;
            case 8:
                targetSprite.spriteName = string.Empty;
                break;
            case 4:
				// Ids above 100000000 are divided by 100 before the lookup; for example, 123456789
				// becomes 1234567.
				if( rewardID > 100000000 )
				{
				    rewardID = rewardID/100 ;
				}
                ItemInfoTemplate item = GameConf.Instance.GetItemInfoTemplateByID( rewardID );
                if( item != null )
                {
                    // An item found with any other item type keeps whatever sprite the slot
                    // already had, and an empty name.
                    if( item.m_ItemType == ITEM_TYPE.ITEM_TYPE_EQUIP || item.m_ItemType == ITEM_TYPE.ITEM_TYPE_STONE || item.m_ItemType == ITEM_TYPE.ITEM_TYPE_TOTEM )
                    {
                        targetSprite.spriteName = item.m_strIcon;

                        string color_string = GameConf.GlobalInstance.GetColorString(item.m_ItemLevel);
                        targetName.SetText(new TotemString(item.m_ItemName_ID, color_string));
                    }
                }
                else
                {
                    targetSprite.spriteName = "Icon_Question";
                    HLog.LogWarning("PVESettlement SetRewardPic, not find match icon for item " + rewardID);
                }
                break;

            default:
                HLog.LogWarning("PveSettlement SetRewardPic, no match reward type for " + rewardType);
                break;
        }
        targetNum.SetText(new TotemString(string.Empty));
        // A negative count leaves the label empty, because it was cleared just above.
        if (rewardCount >= 0)
        {
            targetNum.SetText(new TotemString("X " + rewardCount, Color.white));
        }
    }

    /// <summary>
    /// Renders detail row i from the m_Rate pair: green text with the "complete" sprite when the
    /// actual value is within the target, otherwise red text with the state sprite hidden. The text
    /// is "actual(target)", using the label's [rrggbb]...[-] colour tags.
    /// </summary>
    private void setItemDetail(GameObject go, int i)
    {
        GameObject value = go.transform.FindChild("Value").gameObject;
        GameObject state = go.transform.FindChild("State").gameObject;
        TotemUILabel l_value = value.GetComponent<TotemUILabel>();
        UISprite sp_state = state.GetComponent<UISprite>();

        switch (i)
        {
            case 0:
                // The HP percent is rounded half up and clamped to 0..500 before comparing; for
                // example, 12.6 against a target of 20 gives "[00ff00]13%[-](20%)".
                int myHPDec = (int)(m_Rate[0] + 0.5f);
                int tarHPDec = (int)(m_Rate[1]);
                if (myHPDec > 500)
                {
                    myHPDec = 500;
                }
                if (myHPDec < 0)
                {
                    myHPDec = 0;
                }
                if (myHPDec <= tarHPDec)
                {
                    sp_state.enabled = true;
                    l_value.SetText(new TotemString("[00ff00]" + myHPDec + "%[-](" + tarHPDec + "%)"));
                    sp_state.spriteName = "complete";
                }
                else
                {
                    sp_state.enabled = false;
                    l_value.SetText(new TotemString("[ff0000]" + myHPDec + "%[-](" + tarHPDec + "%)"));
                    sp_state.spriteName = "fault";
                }
                break;
            case 1:
                // Both times are cut to whole seconds; tarStr1 is built from myTime and tarStr2
                // from tarTime, each as mm:ss, so 75 s reads "01:15". Minutes above 99 simply
                // print more digits.
                int myTime = (int)(m_Rate[2]);
                int tarTime = (int)(m_Rate[3]);
                int tarMin = myTime / 60;
                int tarSec = myTime % 60;
                int tarMin2 = tarTime / 60;
                int tarSec2 = tarTime % 60;
                string tarStr1 = string.Empty;
                string tarStr2 = string.Empty;
                if (tarMin > 9)
                {
                    tarStr1 += tarMin;
                }
                else
                {
                    tarStr1 += "0" + tarMin;
                }
                if (tarSec > 9)
                {
                    tarStr1 += ":" + tarSec;
                }
                else
                {
                    tarStr1 += ":0" + tarSec;
                }
                if (tarMin2 > 9)
                {
                    tarStr2 += tarMin2;
                }
                else
                {
                    tarStr2 += "0" + tarMin2;
                }
                if (tarSec2 > 9)
                {
                    tarStr2 += ":" + tarSec2;
                }
                else
                {
                    tarStr2 += ":0" + tarSec2;
                }

                // A time equal to the target still counts as met.
                if (myTime <= tarTime)
                {
                    sp_state.enabled = true;
                    l_value.SetText(new TotemString("[00ff00]" + tarStr1 + "[-](" + tarStr2 + ")"));
                    sp_state.spriteName = "complete";
                }
                else
                {
                    sp_state.enabled = false;
                    l_value.SetText(new TotemString("[ff0000]" + tarStr1 + "[-](" + tarStr2 + ")"));
                    sp_state.spriteName = "fault";
                }
                break;
            case 2:
                // Same rounding and 0..500 clamp as row 0, applied to the soldier-loss percent.
                int myState = (int)(m_Rate[4] + 0.5f);
                int state2 = (int)(m_Rate[5]);

                if (myState > 500)
                {
                    myState = 500;
                }
                if (myState < 0)
                {
                    myState = 0;
                }
                if (myState <= state2)
                {
                    sp_state.enabled = true;
                    l_value.SetText(new TotemString("[00ff00]" + myState + "%[-](" + state2 + "%)"));
                    sp_state.spriteName = "complete";
                }
                else
                {
                    sp_state.enabled = false;
                    l_value.SetText(new TotemString("[ff0000]" + myState + "%[-](" + state2 + "%)"));
                    sp_state.spriteName = "fault";
                }
                break;
        }
        // Resizes the state sprite to match whichever sprite name was chosen.
        sp_state.MakePixelPerfect();
    }

    /// <summary>
    /// Hides the stars and destroys every deepTest clone made by setRewardPic, so clones do not
    /// pile up across settlements. The cleanup only runs when m_Stars is assigned.
    /// </summary>
    private void OnDisable()
    {
        if (m_Stars != null)
        {
            m_Stars.SetActiveRecursively(false);

            //Destory all effect created by script;
            if (listObjForDeep.Count > 0)
            {
                for (int i = 0; i < listObjForDeep.Count; i++)
                {
                    DestroyImmediate(listObjForDeep[i]);
                }
                listObjForDeep.Clear();
            }
        }
    }

    private void OnEnable()
    {

    }

    /// <summary>
    /// True only when first3star is 1 and at least one of base_coin, base_exp and reward_count is
    /// nonzero; the reward's type and id are not checked.
    /// </summary>
    private bool IsCanGet3StarReward()
    {
        if (first3star == 1)
        {
            if ((daily3StarReward.base_coin == 0)
                && (daily3StarReward.base_exp == 0)
                && (daily3StarReward.reward_count == 0))
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the PVE panel from the end info: it copies the random reward, resets the exp clock,
    /// shows the background and stars, and sets IsRaidedNewLevel, which later steers
    /// InitRandomRewardInfo and startFlexedReward. InitStars and initDetail then run side by side.
    /// </summary>
    public void InitPveReward(PNet.PVEEndInfo pve_end_info)
    {
        first3star = uiAttachment.Instance.first3star;
        daily3StarReward = uiAttachment.Instance.daily3StarReward;
        HLog.Log("4444 : InitPveReward called times  +1 ");

        // The random reward is copied field by field, including itemType, which clickRotateCard
        // and HasServicReward need to map equipment ids.
        m_pve_end_info = pve_end_info;
        m_random_reward.random_reward_count = pve_end_info.random_reward_count;
        m_random_reward.random_reward_id = pve_end_info.random_reward_id;
        m_random_reward.random_reward_type = pve_end_info.random_reward_type;
        m_random_reward.item_type = pve_end_info.itemType;

        time = 0;
        m_background.SetActiveRecursively(true);
        m_fixedReward.SetActiveRecursively(false);
        m_Stars.SetActiveRecursively(true);
        m_totalEXP = m_pve_end_info.base_exp;

        m_curLevelDic = PNet.pNet.Instance.GetPVEDic();
        HLog.Log("-------pre = " + m_preLevelDic.Count + " cur = " + m_curLevelDic.Count + "---" + m_preCount);
        // A larger count than before means a new level was cleared; for example, 5 before and 6
        // now sets the flag. This code only ever sets the flag true, never back to false.
        if (m_curLevelDic.Count > m_preCount)
        {
            GameController.Instance.IsRaidedNewLevel = true;
        }
        // Both coroutines start by name, so InitStars (about 2.9 s with three stars) and
        // initDetail's row tweens run at the same time.
        StartCoroutine("InitStars");
        StartCoroutine("initDetail");

        HiccupPlayer player = GameController.Instance.GetLocalPlayer();
        int tarTime = (int)GameController.Instance.DurationTime;
        NewAILevelTemplate newAiTem = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId,
                                            GameController.Instance.LocalPlayer.CurrentLevelId);
        if (null != newAiTem && newAiTem.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
        {
            tarTime = newAiTem.WinValue;
        }
        int tarMin = tarTime / 60;
        int tarSec = tarTime % 60;
        string tarMin_str = string.Empty;

        if (tarMin < 10)
        {
            tarMin_str = "0" + tarMin + ":";
        }
        else
        {
            tarMin_str = tarMin + ":";
        }
        if (tarSec < 10)
        {
            tarMin_str += "0" + tarSec;
        }
        else
        {
            tarMin_str += tarSec;
        }

        m_detailReward.SetActiveRecursively(true);
        transform.FindChild("EliteInstance").gameObject.SetActive(false);

        HLog.Log("547log-----nPveeNDshowlog = " + -1);
        // Resets the PVE-end loading marker to -1 once the panel is built.
        GameController.Instance.nPVEEndShowLoading = -1;
    }

    /// <summary>
    /// Only chooses the page that the button's SwapPage component opens: the PVE anchor after
    /// battle_result 1, the main UI otherwise, and the offline PVP screen in multiplayer. Nothing
    /// changes if the component is missing.
    /// </summary>
    public void onClickContinue(GameObject go)
    {
        if (GameController.Instance.IsSinglePlayer)
        {
            if (m_fixedRewardBtn != null)
            {
                SwapPage swap = m_fixedRewardBtn.GetComponent<SwapPage>();
                if(null != swap)
                {
                    if (m_pve_end_info.battle_result == 1)
                    {
                        swap.m_openPage = RootScript.Instance.m_pveAnchor;
                    }
                    else
                    {
                        swap.m_openPage = RootScript.Instance.m_mainUI;

                    }
                }
            }
        }
        else
        {
            if (m_fixedRewardBtn != null)
            {
                SwapPage swap = m_fixedRewardBtn.GetComponent<SwapPage>();
                if (null != swap)
                {
                    swap.m_openPage = RootScript.Instance.PvPOfflineScreen;
                }
            }
        }
    }

    /// <summary>
    /// Switches the view to the PVP result: the PVE parts (fixed reward, cards, stars, detail,
    /// elite instance) are hidden and the three star sprites turned off.
    /// </summary>
    private void init_pvp_base_reward_screen()
    {
        m_background.SetActiveRecursively(true);
        m_PvpBaseReward.SetActiveRecursively(true);
        m_PvpBaseReward.transform.FindChild("Result_Detail").gameObject.SetActive(true);
        m_fixedReward.SetActiveRecursively(false);
        m_randomReward.SetActiveRecursively(false);
        m_star.SetActiveRecursively(false);
        m_Stars.SetActive(false);
        m_detailReward.SetActive(false);
        transform.FindChild("EliteInstance").gameObject.SetActive(false);

        for (int i = 0; i < 3; i++)
        {
            transform.FindChild("RewardDetail/star" + i).gameObject.active = false;
        }
    }

    /// <summary>
    /// Builds the PVP panel: it reads the local player's honor and credit, shows the result text
    /// and the opponent's card, and binds the follow and skip buttons, both of which lead to
    /// InitRandomRewardInfo.
    /// </summary>
    public void InitPvpBaseReward(PNet.PVPGameRewardInfo reward_info)
    {
        // Set first, so Update stops the resend and timeout clock from this frame on.
        m_bIsPvPGameResultInfoRecived = true;

        init_pvp_base_reward_screen();

        m_pvp_reward_info = reward_info;
        m_random_reward.random_reward_count = reward_info.random_reward_count;
        m_random_reward.random_reward_id = reward_info.random_reward_id;
        m_random_reward.random_reward_type = reward_info.random_reward_type;

        HiccupPlayer player = GameController.Instance.LocalPlayer;
        // Matches on user id; if no entry matches, m_honor_got and m_credit_got keep their
        // previous values, which start at 0.
        for (int i = 0; i < reward_info.players_info.Count; i++)
        {
            PNet.Player_Detail_Info info = reward_info.players_info[i];
            if (info.userID == player.PNetPlayer.GetPlayerId())
            {
                m_honor_got = info.honor;
                m_credit_got = info.exp;
                break;
            }
        }

        HLog.LogWarning("PVESettlement pvp reward, honor " + m_honor_got + ", credit " + m_credit_got);

        HiccupPlayer opponentPlayer = null;
        // Two-seat assumption: party 0 faces seat 1, and any other party faces seat 0.
        if (player.Party == 0)
        {
            opponentPlayer = GameController.Instance.Players[1];
        }
        else
        {
            opponentPlayer = GameController.Instance.Players[0];
        }
        HLog.Log(">>>>>>>>>>headPic = " + opponentPlayer.HeadPic);

        // On defeat the Victory sprite is swapped to "defeat" and moved 70 units down.
        if (!GameController.Instance.is_local_player_win)
        {
            transform.FindChild("BG/Victory").GetComponent<UISprite>().spriteName = "defeat";
            Vector3 victoryPos = transform.FindChild("BG/Victory").localPosition;
            victoryPos.y -= 70f;
            transform.FindChild("BG/Victory").localPosition = victoryPos;
        }

        StartCoroutine(TweenPvpBaseReward());

        Transform trans_offset = m_PvpBaseReward.transform.FindChild("Result_Detail");

        string str_honor_get = m_honor_got.ToString();
        // A "+" is added only for positive values; zero prints "0", and a negative value keeps its
        // own minus sign.
        if (m_honor_got > 0)
        {
            str_honor_get = "+" + str_honor_get;
        }
        m_PvpBaseReward.transform.FindChild("Item0/Label_honor").GetComponent<TotemUILabel>().SetText(new TotemString(str_honor_get.ToString(), Color.white));

        HLog.Log("---------------------------------------getcredit = " + m_credit_got);
        string str_credit_get = m_credit_got.ToString();
        if (m_credit_got > 0)
        {
            str_credit_get = "+" + str_credit_get;
        }
        m_PvpBaseReward.transform.FindChild("Item1/Label_diamond").GetComponent<TotemUILabel>().SetText(new TotemString(str_credit_get, Color.white));

        if (opponentPlayer != null)
        {
            UISprite headSprite = trans_offset.FindChild("PlayerHead").GetComponent<UISprite>();
            string headIconName = null;
            // A negative head picture index falls back to the fixed "P9999" icon.
            if (opponentPlayer.HeadPic < 0)
            {
                headIconName = "P9999";
            }
            else
            {
                headIconName = GameController.Instance.GetPlayerHeadIconName(opponentPlayer.HeadPic);
            }
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(headSprite, headIconName);
            trans_offset.FindChild("Label_AgainstLevel").GetComponent<TotemUILabel>().SetText(new TotemString(opponentPlayer.Level.ToString(), Color.white));
            trans_offset.FindChild("Label_PlayerName").GetComponent<TotemUILabel>().SetText(new TotemString(opponentPlayer.PlayerName, Color.yellow));
            string rankIconName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, opponentPlayer.GetPvpRank());
            headSprite = trans_offset.FindChild("honor_rank/Icon_rank").GetComponent<UISprite>();
            headSprite.spriteName = rankIconName;
        }

        UIEventListener.Get(trans_offset.FindChild("Btn_Action").gameObject).onClick = OnPvpBtnActionClick;
        UIEventListener.Get(trans_offset.FindChild("Btn_Skip").gameObject).onClick = OnPvpBtnSkipClick;
    }

    /// <summary>
    /// Slides in the reward items 0.3 s apart: both items for a won free match, otherwise only
    /// Item0. The 2 set at declaration is always overwritten by the branch.
    /// </summary>
    private System.Collections.IEnumerator TweenPvpBaseReward()
    {
        Transform BaseTrans = m_PvpBaseReward.transform;
        int ITEM_COUNT = 2;
        if (GameController.Instance.PvpMatchType == PNet.PVP_MATCH_TYPE.PVP_MATCH_TYPE_FREE
            && GameController.Instance.is_local_player_win)
            ITEM_COUNT = 2;
        else
            ITEM_COUNT = 1;
        for (int i = 0; i < ITEM_COUNT; i++)
        {
            TweenPosition tweenPos = BaseTrans.FindChild("Item" + i).GetComponent<TweenPosition>();
            if (tweenPos != null)
            {
                tweenPos.enabled = true;
            }
            // The wait sits outside the null check, so the spacing holds even when an item has no
            // TweenPosition.
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Returns the opponent's user id: first from the online match (non-robot match mode only), and
    /// otherwise from the opponent seat chosen by party, as in InitPvpBaseReward. Returns 0, with
    /// an error log, if neither gives an id.
    /// </summary>
    private int get_opponent_player_id()
    {
        int iOpponentPlayerID = 0;
        if (!GameController.Instance.isRobotGame
            && GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
        {
            iOpponentPlayerID = PNet.pNet.Instance.GetOnlineOpponentPlayerUserID();
        }

        HLog.LogWarning("4444 : Target ID is : " + iOpponentPlayerID);
        if (iOpponentPlayerID == 0)
        {
            HiccupPlayer localPlayer = GameController.Instance.LocalPlayer;
            HiccupPlayer opponentPlayer;
            if (localPlayer.Party == 0)
            {
                opponentPlayer = GameController.Instance.Players[1];
            }
            else
            {
                opponentPlayer = GameController.Instance.Players[0];
            }
            if (opponentPlayer != null)
            {
                iOpponentPlayerID = opponentPlayer.PlayerId;
            }
        }

        if (iOpponentPlayerID == 0)
        {
            HLog.LogError("Can not get opponent player user id .");
        }

        return iOpponentPlayerID;
    }

    /// <summary>
    /// Sends a relation request when the opponent is a real player with a known id. Either way it
    /// moves on to the random reward stage, just like Skip; the answer comes back through
    /// NotifyFollowResultMS.
    /// </summary>
    private void OnPvpBtnActionClick(GameObject btn_Action)
    {
        isAddFriendBtnClick = true;
        int iOpponentPlayerID = get_opponent_player_id();

        HLog.LogWarning("Has Send Add friend request..." + iOpponentPlayerID + "   4444: isRobotGame ?" + GameController.Instance.isRobotGame);

        if (!GameController.Instance.isRobotGame)
        {
            if (iOpponentPlayerID != 0)
            {
                PNet.pNet.Instance.ApplySocialRelation(iOpponentPlayerID);
            }
            else
            {
                HLog.LogError("---------- opponentPlayerID is ERROR!!!");
            }
        }
        InitRandomRewardInfo();
    }

    /// <summary>
    /// Shows a message for the follow reply: 0 also reports the add-friend quest action, 1 to 4
    /// pick other texts, and any other code shows an empty message.
    /// </summary>
    public void NotifyFollowResultMS(int result)
    {
        string strFollowResultMS = string.Empty;
        if (result == 0)
        {
            GameActionMgr.Instance.PostTotemAction(
                    eCompleteType.eGetFriends,
                    uiQuestMgr.ACTION_ADD_FRIEND.ACTIVE);
            strFollowResultMS = GameConf.Instance.GetRandomTextByID(10000023);
        }
        else if (result == 1)
        {
            strFollowResultMS = GameConf.Instance.GetRandomTextByID(10000233);
        }
        else if (result == 2)
        {
            strFollowResultMS = GameConf.Instance.GetRandomTextByID(10000269);
        }
        else if (result == 3)
        {
            strFollowResultMS = GameConf.Instance.GetRandomTextByID(10000274);
        }
        else if (result == 4)
        {
            strFollowResultMS = GameConf.Instance.GetRandomTextByID(10000270);
        }
        NotifyScreen.Instance.ShowMessage(strFollowResultMS);
    }

    private void OnPvpBtnSkipClick(GameObject btn_Skip)
    {
        InitRandomRewardInfo();
    }

    /// <summary>
    /// Fills the rewards table and then either goes straight to startFlexedReward or starts the
    /// card flip. Single player looks up the table by level, with IsRaidedNewLevel as the
    /// first-clear flag. PVP picks a reward rank from both players' ranks and copies that rank's
    /// elite rewards in.
    /// </summary>
    private void InitRandomRewardInfo()
    {
        m_fixedReward.SetActiveRecursively(false);
        m_PvpBaseReward.transform.FindChild("Result_Detail").gameObject.SetActiveRecursively(false);

        if (GameController.Instance.IsSinglePlayer)
        {
            bool bDropStar = GameController.Instance.IsRaidedNewLevel;
            HLog.Log("---------------------- is first raid = " + bDropStar);
            rewards = GameConf.Instance.GetRandomRewardByLevel(GameController.Instance.LocalPlayer.CurrentLevelId, bDropStar, ref rewardLevel);
        }
        else
        {
            int my_rank;
            // The rank is estimated from the prestige before this match: current prestige minus
            // the honor just earned, floored at 0.
            int my_honor_before = GameController.Instance.LocalPlayer.PNetPlayer.GetPerstige();
            my_honor_before -= m_honor_got;
            if (my_honor_before < 0)
                my_honor_before = 0;
            my_rank = GameConf.Instance.GetPvpRankTemplateByHonor(my_honor_before).rank;

            int target_rank = GameController.Instance.OpponetPlayerRank;

            int rewardRank = 0;
            // On a win the larger of the two rank numbers is used, on a loss the smaller; for
            // example, my rank 3 against target rank 5 gives 5 on a win and 3 on a loss.
            if (GameController.Instance.is_local_player_win)
            {
                rewardRank = System.Math.Max(my_rank, target_rank);
            }
            else
            {
                rewardRank = System.Math.Min(my_rank, target_rank);
            }

            HLog.LogWarning("PVESettelement myrank :" + my_rank + ",tar rank :" + target_rank + " ,giv rank:" + rewardRank);

            LootTemplate.Reward[] eliteRewards = GameConf.Instance.GetPVPEliteRewardByLevel(rewardRank, ref rewardLevel);

            // The elite rewards are copied into the existing five entries with Probability 0; if
            // the lookup returns null, the table keeps its previous contents. This copy reads five
            // entries from eliteRewards.
            if (eliteRewards != null)
            {
                for (int i = 0; i < 5; i++)
                {
                    rewards[i].RewardType = eliteRewards[i].RewardType;
                    rewards[i].Item_id = eliteRewards[i].Item_id;
                    rewards[i].Num = eliteRewards[i].Num;
                    rewards[i].Probability = 0;
                }
            }
        }

        // rewardLevel 0 skips the cards. The exit waits 5 s when the daily 3-star panel is showing
        // and 2 s otherwise.
        if (rewardLevel == 0)
        {
            if (first3star == 1 && IsCanGet3StarReward())
            {
                Invoke("startFlexedReward", 5.0f);
            }
            else
            {
                Invoke("startFlexedReward", 2.0f);
            }
        }
        else
        {
            Transform tran = m_randomReward.transform.FindChild("Cards");
            StartCoroutine(startShowCard(tran.gameObject));
        }
    }

    /// <summary>
    /// Handles the single allowed card pick: it plays the click animation, lifts the card 20 units
    /// and starts the reveal. The flag is set at the end, but nothing yields in between, so a
    /// second click is still rejected.
    /// </summary>
    private void OnCardClick(GameObject go)
    {
        if (m_haveGetGift)
        {
            return;
        }
        Animation ani = go.GetComponent<Animation>();
        if (ani != null)
        {
            ani.CrossFade("fanpai_dianji");
        }
        Transform trans = go.transform;
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + 20, trans.localPosition.z);

        StartCoroutine(clickRotateCard(go));
        m_haveGetGift = true;
    }

    /// <summary>
    /// Leaves the settlement. A single-player win goes to the main screen when a new level was
    /// cleared on a level marked force-back-to-home, and to the PVE anchor otherwise; a
    /// single-player loss goes to the main UI, and multiplayer goes to the online PVP object. The
    /// object then deactivates itself.
    /// </summary>
    private void startFlexedReward()
    {
        HLog.LogError("~!~~~~~~~~~startFlexedReward~~~~~~~~~~~");
        m_randomReward.SetActiveRecursively(false);

        if (GameController.Instance.IsSinglePlayer)
        {
            if (m_pve_end_info.battle_result == 1)
            {
                // nextLevel is looked up but only curLevel steers the choice below; curLevel must
                // exist, because its ForceBackToHome is read right away.
                NewAILevelTemplate nextLevel = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId,
                                                    GameController.Instance.LocalPlayer.CurrentLevelId + 1);
                NewAILevelTemplate curLevel = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId,
                                                    GameController.Instance.LocalPlayer.CurrentLevelId);
                HLog.LogError("44444 : IsRaidedNewLevel value is  " + GameController.Instance.IsRaidedNewLevel);
                HLog.LogError("44444 : eForceBackToHome value is  " + curLevel.ForceBackToHome);
                if (GameController.Instance.IsRaidedNewLevel)
                {
                    if (curLevel.ForceBackToHome == NewAILevelTemplate.eForceBackToHome.eTrue)
                    {
                        RootScript.Instance.MainScreenShow();
                    }
                    else
                    {
                        RootScript.Instance.m_pveAnchor.SetActiveRecursively(true);
                    }
                }
                else
                {
                    RootScript.Instance.m_pveAnchor.SetActiveRecursively(true);
                }
            }
            else
            {
                RootScript.Instance.m_mainUI.SetActiveRecursively(true);
            }
        }
        else
        {
            RootScript.Instance.m_pvp_online.SetActive(true);
        }

        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Card stage: it shows five reward faces, flips them face down, plays the shuffle clips and
    /// only then makes the cards clickable. From the face-up preview to clickable takes 1 + 0.5 +
    /// 0.4 + 1.5 = 3.4 s, plus 3 s up front when the daily panel is showing.
    /// </summary>
    public System.Collections.IEnumerator startShowCard(GameObject go)
    {
        if (first3star == 1 && IsCanGet3StarReward())
        {
            yield return new WaitForSeconds(3);
        }
        m_randomReward.SetActiveRecursively(true);
        Transform tran = go.transform;
        if (tran != null)
        {
            HLog.LogWarning("000000000000000000000 rlevel = " + rewardLevel);
            for (int i = 0; i < 5; i++)
            {
                Transform card = tran.FindChild(CARD_NAME + i);
                if (card != null)
                {
                    HLog.LogWarning("000000000000000000000 rlevel = " + rewardLevel);
                    card.FindChild("Sprite").GetComponent<UISprite>().spriteName = CARD_NAME + rewardLevel;
                }
            }
        }
        m_listReward.Clear();
        HLog.Log("--------id = " + m_random_reward.random_reward_id + " count = " + m_random_reward.random_reward_count + string.Empty);
        // When the server's reward is already one of the table entries, the five table entries are
        // used as they are; otherwise the server reward is put first and followed by table entries
        // 0 to 3, so it always sits among the five.
        if (HasServicReward(rewards, m_random_reward))
        {
            List<int> listr = new List<int>();
            // A random draw from 0 to 4 repeats until it gives a value not seen before; each new
            // value copies entry i and moves i on, so the list ends up holding rewards[0] to
            // rewards[4] in table order.
            for (int i = 0; i < 5; i++)
            {
                int r = UnityEngine.Random.Range(0, 5);
                if (!listr.Contains(r))
                {
                    listr.Add((r));
                    HLog.Log("-----temp Reward type : " + rewards[i].RewardType + " " + i);
                    LootTemplate.Reward temp = new LootTemplate.Reward();
                    temp.RewardType = rewards[i].RewardType;
                    temp.Item_id = rewards[i].Item_id;
                    temp.Num = rewards[i].Num;
                    temp.Probability = rewards[i].Probability;
                    m_listReward.Add(temp);
                }
                else
                {
                    i--;
                }
            }
        }
        else
        {
            LootTemplate.Reward serviceReward = new LootTemplate.Reward();
            serviceReward.RewardType = (int)m_random_reward.random_reward_type;
            serviceReward.Item_id = m_random_reward.random_reward_id;
            serviceReward.Num = m_random_reward.random_reward_count;
            m_listReward.Add(serviceReward);
            for (int i = 0; i < 4; i++)
            {

                LootTemplate.Reward clientReward = new LootTemplate.Reward();
                clientReward.RewardType = rewards[i].RewardType;
                clientReward.Item_id = rewards[i].Item_id;
                clientReward.Num = rewards[i].Num;
                m_listReward.Add(clientReward);
            }
        }
        // Face-up preview: m_listReward[i] is drawn on card i.
        for (int i = 0; i < 5; i++)
        {
            Transform card = tran.FindChild(CARD_NAME + i);
            UISprite icon = card.FindChild("Icon").GetComponent<UISprite>();
            UISprite BG = card.FindChild("Sprite").GetComponent<UISprite>();
            TotemUILabel num = card.FindChild("Label").GetComponent<TotemUILabel>();

            UISprite spr = card.FindChild("Quality").GetComponent<UISprite>();

            setRewardPic(m_listReward[i].RewardType, m_listReward[i].Item_id, m_listReward[i].Num, icon, num, BG, spr, false);
        }

        yield return new WaitForSeconds(1.0f);
        PlayUISoundCards(go.transform);
        
        for (int i = 0; i < 5; i++)
        {
            Transform card = tran.FindChild(CARD_NAME + i);
            Animation ani = card.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Play("fanpai_change");
            }
        }

        yield return new WaitForSeconds(0.5f);

        // Hides the preview faces and restores the card backs, so no card shows its content before
        // the pick.
        for (int i = 0; i < 5; i++)
        {
            Transform card = tran.FindChild(CARD_NAME + i);
            card.FindChild("Icon").GetComponent<UISprite>().enabled = false;
            card.FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
            card.FindChild("Sprite").GetComponent<UISprite>().spriteName = CARD_NAME + rewardLevel;
            card.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
            card.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            card.FindChild("Quality").GetComponent<UISprite>().enabled = false;
            card.FindChild("Quality").GetComponent<UISprite>().MakePixelPerfect();
        }

        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < 5; i++)
        {
            Transform card = tran.FindChild(CARD_NAME + i);
            Animation ani = card.GetComponent<Animation>();
            if (ani != null)
            {
                // Per-card clips "fanpai_xuan_1" to "fanpai_xuan_5" play only when present on that
                // card.
                if (ani.GetClip("fanpai_xuan_" + (i + 1)) != null)
                {
                    ani.Play("fanpai_xuan_" + (i + 1));
                }
            }
        }

        yield return new WaitForSeconds(1.5f);

        // Clicks are bound last, so no card can be picked during the preview or shuffle.
        for (int i = 0; i < 5; i++)
        {
            Transform card = tran.FindChild(CARD_NAME + i);
            UIEventListener.Get(card.gameObject).onClick = OnCardClick;
        }
    }

    /// <summary>
    /// Reveals the pick: after 0.5 s the card flips, after 0.6 s more the reward sound plays and
    /// the server reward is drawn on the clicked card. A second later the other four cards are
    /// filled from random leftover entries, and startFlexedReward runs 2 s after that.
    /// </summary>
    private System.Collections.IEnumerator clickRotateCard(GameObject go)
    {
        yield return new WaitForSeconds(0.5f);
        Vector3 v = Vector3.one;
        Transform trans = go.transform;
        Animation ani = go.GetComponent<Animation>();
        UISprite sprite = trans.FindChild("Icon").GetComponent<UISprite>();
        UISprite quality_sprite = trans.FindChild("Quality").GetComponent<UISprite>();
        if (ani != null)
        {
            ani.Play("fanpai_change");
        }

        yield return new WaitForSeconds(0.6f);
        GameController.Instance.PlayUISoundReward();

        int random_reward_id = m_random_reward.random_reward_id;
        HLog.LogError("[Marlow] reward id = " + m_random_reward.random_reward_id);
        // Equipment ids from the server are mapped to their class id, both for the icon and for
        // matching against m_listReward, in the same way as in HasServicReward.
        if (m_random_reward.random_reward_type == PRODUCT_TYPE.PRODUCT_TYPE_FUNCTIONAL_ITEM)
        {
            if (m_random_reward.item_type == (int)OBJECT_ITEM.EQUIP)
            {
                random_reward_id = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(m_random_reward.random_reward_id).equipClassID;
                HLog.LogError("[Marlow] reward id = " + random_reward_id);
            }            
        }
        setRewardPic((int)m_random_reward.random_reward_type, random_reward_id, m_random_reward.random_reward_count, sprite, trans.FindChild("Label").GetComponent<TotemUILabel>(), trans.FindChild("Sprite").GetComponent<UISprite>(), quality_sprite, true);

        go.GetComponent<BoxCollider>().enabled = false;
        string name = go.name;
        // The card index comes from the object name after the "Card" prefix; for example, "Card3"
        // gives 3.
        name = name.Substring(CARD_NAME.Length);
        int index = int.Parse(name);
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < 5; i++)
        {
            // A draw that hits the server reward is removed and i is stepped back, so the same
            // card draws again; every other draw is shown on card i and removed. The draw is taken
            // before the index check, so the clicked card's turn also uses up a random number.
            int idx = UnityEngine.Random.Range(0, m_listReward.Count);
            if (index == i)
            {
                continue;
            }

            HLog.LogError("reward id = " + m_random_reward.random_reward_id + ", reward type = " + m_random_reward.random_reward_type
            + ", item id = " + m_listReward[idx].Item_id + ", rewardtype = " + m_listReward[idx].RewardType);

            if (m_listReward[idx].Item_id == random_reward_id && m_listReward[idx].RewardType == (int)m_random_reward.random_reward_type
                && m_listReward[idx].Num == m_random_reward.random_reward_count)
            {
                m_listReward.RemoveAt(idx);
                i--;
            }
            else if (index != i)
            {
                Transform card = trans.parent.FindChild(CARD_NAME + i);
                UISprite icon = card.FindChild("Icon").GetComponent<UISprite>();
                UISprite BG = card.FindChild("Sprite").GetComponent<UISprite>();
                TotemUILabel num = card.FindChild("Label").GetComponent<TotemUILabel>();
                UISprite spr = card.FindChild("Quality").GetComponent<UISprite>();
                setRewardPic(m_listReward[idx].RewardType, m_listReward[idx].Item_id, m_listReward[idx].Num, icon, num, BG, spr, true);
                m_listReward.RemoveAt(idx);
            }
        }

        Invoke("startFlexedReward", 2.0f);
    } 

    /// <summary>
    /// Card-face version of SetRewardPic: it sets the icon and the quality frame but no name, uses
    /// the same type codes, and handles soldier items with a head icon and a deepTest clone. The
    /// count label is written only for counts above 0.
    /// </summary>
    private void setRewardPic(int rewardType, int rewardID, int rewardCount, UISprite targetSprite, TotemUILabel targetNum,
        UISprite targetBG, UISprite quality, bool isCreateDeeptest)
    {
        targetSprite.enabled = true;
        quality.enabled = false;
        switch (rewardType)
        {
            case 0:
                targetSprite.spriteName = "resource_gold";
                targetSprite.MakePixelPerfect();
                break;
            case 1:
                targetSprite.spriteName = "resource_diamond";
                targetSprite.MakePixelPerfect();
                break;
            case 2:
                targetSprite.spriteName = "resource_honor";
                targetSprite.MakePixelPerfect();
                break;
            case 3:
                targetSprite.spriteName = "exp";
                targetSprite.MakePixelPerfect();
                break;
            case -1:
                targetSprite.spriteName = "resource_nullReward";
                targetSprite.MakePixelPerfect();
                break;
            case 6:
                targetSprite.spriteName = string.Empty;
                break;
            case 7:
                targetSprite.spriteName = "resource_energy";
                targetSprite.MakePixelPerfect();
                break;
            case 8:
                targetSprite.spriteName = string.Empty;
                break;

            case 4:
                ItemInfoTemplate item = GameConf.Instance.GetItemInfoTemplateByID(rewardID);
                if (item != null)
                {
                    quality.enabled = true;
                    // Only item lookups show the quality frame; it is sized from the item level
                    // through GetQualitySpriteNameByQuality.
                    if (item.m_ItemType == ITEM_TYPE.ITEM_TYPE_EQUIP || item.m_ItemType == ITEM_TYPE.ITEM_TYPE_STONE || item.m_ItemType == ITEM_TYPE.ITEM_TYPE_TOTEM)
                    {
                        targetSprite.spriteName = item.m_strIcon;
                        quality.spriteName = GameConf.Instance.GetQualitySpriteNameByQuality((int)item.m_ItemLevel);
                        quality.MakePixelPerfect();
                        targetSprite.MakePixelPerfect();
                    }
                    else if (item.m_ItemType == ITEM_TYPE.ITEM_TYPE_SOLDIER)
                    {
                        // Soldier items resolve through their totem entry to the soldier's head
                        // icon; if no totem entry exists, the sprite is left unchanged.
                        int totemID = item.m_ID; ;
                        TotemInfoTemplate totem = GameConf.Instance.GetTotemInfoTemplateByID(totemID);
                        if (totem != null)
                        {
                            SoldierBaseAttributeTemplate soldier = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(totem.m_SoldierID);

                            //Need create deep-test sprite, etc:Soldier and His effect;
                            GameObject deepTest = m_randomReward.transform.FindChild("deepTest").gameObject;
                            if (deepTest != null)
                            {
                                // Each clone is kept in listObjForDeep so OnDisable can destroy
                                // it; clones accumulate until then.
                                GameObject newObject = (GameObject)Instantiate(deepTest);
                                newObject.transform.parent = m_randomReward.transform;
                                newObject.transform.localPosition = newObject.transform.localPosition;
                                newObject.transform.localScale = Vector3.one;
                                listObjForDeep.Add(newObject);
                                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(newObject.GetComponent<UISprite>(), soldier.id_head_icon);

                            }
                            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(targetSprite, soldier.id_head_icon);
                            targetSprite.MakePixelPerfect();
                            targetSprite.transform.localScale *= 0.76f;

                            Vector3 pos = targetSprite.transform.localPosition;
                            // z -200 puts the soldier head in front of the card layers.
                            pos.z = -200;
                            targetSprite.transform.localPosition = pos;

                        }
                    }

                }
                else
                {
                    quality.enabled = false;
                    targetSprite.spriteName = "Icon_Question";
                    HLog.LogWarning("PVESettlement SetRewardPic, not find match icon for item " + rewardID);
                }
                break;
            default:
                HLog.LogWarning("PveSettlement SetRewardPic, no match reward type for " + rewardType);
                break;
        }
        targetSprite.enabled = true;

        // Both branches give the background the same "cart_selected" sprite, whatever the icon.
        switch (targetSprite.spriteName)
        {
            case "resource_energy":
            case "resource_gold":
            case "resource_diamond":
            case "exp":
            case "resource_honor":
            case "resource_nullReward":
                targetBG.spriteName = "cart_selected";
                targetBG.MakePixelPerfect();
                break;

            default:
                targetBG.spriteName = "cart_selected";
                targetBG.MakePixelPerfect();
                break;
        }

        // A count of 0 or less leaves the label's existing text, which can be the "X n" from an
        // earlier call on the same card.
        if (rewardCount > 0)
        {
            targetNum.active = true;
            targetNum.SetText(new TotemString("X" + rewardCount, Color.yellow));
        }
        else
        {
            targetNum.active = true;
        }
        // For soldier rewards the icon ends up scaled by 0.76 twice (once in the soldier branch
        // and once here), which is 0.5776 of the size it had after MakePixelPerfect.
        targetSprite.transform.localScale *= 0.76f;
        quality.transform.localScale *= 0.76f;
    }

    /// <summary>
    /// Continues to the level-up screen when the player levelled up; otherwise it fades to black
    /// and calls SwapScreen 0.3 s later. In both cases the game mode is reset to single player.
    /// </summary>
    private void OnContinueBtnClick(GameObject go)
    {
        if (GameController.Instance.IsPlayerLevelup)
        {
            RootScript.Instance.m_levelupScreen.SetActiveRecursively(true);
        }
        else
        {
            FadeBlackScreen.Instance.Show(true);
            Invoke("SwapScreen", 0.3f);
        }
        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
    }

    /// <summary>
    /// True when any table entry matches the server reward on id, count and type all three. For
    /// example, a server reward of type 0 and count 500 matches only an entry whose id also equals
    /// the server id; the same id with count 400 does not match.
    /// </summary>
    private bool HasServicReward(LootTemplate.Reward[] list, RandomRewardInfo random_reward_info)
    {

        HLog.LogError("random reward info " + random_reward_info.random_reward_id + ", item type " + random_reward_info.item_type
            + ", item count " + random_reward_info.random_reward_count + ", reward type " + random_reward_info.random_reward_type);
        // For equipment, the server id is mapped to its class id so it can match table entries,
        // which hold class ids. RandomRewardInfo is a struct, so this maps the caller's copy only:
        // m_random_reward keeps the server id, which clickRotateCard maps again.
        if (random_reward_info.random_reward_type == PRODUCT_TYPE.PRODUCT_TYPE_FUNCTIONAL_ITEM)
        {
            if (random_reward_info.item_type == (int)OBJECT_ITEM.EQUIP)
            {
                int temp_id = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(random_reward_info.random_reward_id).equipClassID;
                random_reward_info.random_reward_id = temp_id;
                HLog.LogError("[Marlow] equip reward id = " + temp_id);
            }
        }
        
        for (int i = 0; i < list.Length; i++)
        {
            HLog.LogError("[Marlow] client : id = " + list[i].Item_id + " num = " + list[i].Num + " type = " + list[i].RewardType);
            if (list[i].Item_id == random_reward_info.random_reward_id && list[i].Num == random_reward_info.random_reward_count
                && list[i].RewardType == (int)random_reward_info.random_reward_type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hides the settlement, shows the loading screen and opens the PVE screen, in that order.
    /// </summary>
    private void SwapScreen()
    {
        gameObject.SetActiveRecursively(false);
        LoadingScreen.Instance.Show(true);
        RootScript.Instance.PveScreenShow();
    }

    /// <summary>
    /// Maps a loot reward to an icon name: types 0 to 3 use fixed names, 4 and unknown types give
    /// an empty name, and 5 uses the stone template's icon. Type 5 needs a stone template for
    /// Item_id, because its icon is read without a check.
    /// </summary>
    private string GetRewardIcon(LootTemplate.Reward reward)
    {
        string spriteName = string.Empty;
        switch (reward.RewardType)
        {
            case 0:
                spriteName = "gold";
                break;
            case 1:
                spriteName = "diamond";
                break;
            case 2:
                spriteName = "res_pristige";
                break;
            case 3:
                spriteName = "exp";
                break;
            case 4:
                break;
            case 5:
                StoneInfoTemplate stone = GameConf.Instance.GetStoneInfoTemplateByID(reward.Item_id);
                spriteName = stone.stone_icon;
                break;
            default:
                spriteName = string.Empty;
                break;
        }
        return spriteName;
    }

    /// <summary>
    /// Points-based grade: time points 5000 - 6 per second, soldier points 4000 - 160 per lost
    /// soldier, kill points 80 per kill, with each part floored at 0. Example: 100 s, 5 lost and 10
    /// kills give 4400 + 3200 + 800 = 8400, which is 3 stars; totals below 6000 give 1 star and
    /// below 8000 give 2.
    /// </summary>
    private short GradeScore()
    {
        int time = 5000 - 6 * ((int)GameController.Instance.DurationTime);
        if (time < 0)
        {
            time = 0;
        }
        HiccupPlayer player = GameController.Instance.GetLocalPlayer();
        int blood = 4000 - 160 * player.ScoreInfo.scoreInfo[0].LoseSoldierCount;
        if (blood < 0)
        {
            blood = 0;
        }
        int kill = 80 * player.ScoreInfo.scoreInfo[0].KillEnemyCount;
        if (kill < 0)
        {
            kill = 0;
        }
        int total = time + blood + kill;
        if (total < 6000)
        {
            return 1;
        }
        else if (total < 8000)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    /// <summary>
    /// Awards up to three stars against the level's arrScoreDefine targets (HP lost %, seconds,
    /// soldier loss %) and stores each actual/target pair in m_Rate for setItemDetail. Without a
    /// level template it returns 0 and leaves m_Rate unchanged.
    /// </summary>
    private short newGetScore()
    {
        short Stars = 0;
        NewAILevelTemplate newAiTem = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId,
                                      GameController.Instance.LocalPlayer.CurrentLevelId);
        if (null != newAiTem)
        {
            int total_hp = GameController.Instance.Players[GameController.Instance.LocalPlayer.Seat].HeroHP;
            // After a level-up during the battle, the full HP is taken from the hero growth table
            // at FirstNewPlayerLevel - 1 instead of the seat's current HeroHP.
            if (GameController.Instance.IsPlayerLevelup)
            {
                total_hp = GameConf.Instance.GetHeroGrowUpTemplateByLevel(GameController.Instance.FirstNewPlayerLevel - 1).m_iHp;
            }

            float cur_hp = GameController.Instance.LastHP;
            // Percent of HP lost; for example, a total of 1000 with 850 left gives 15, which earns
            // a star against a target of 20 or more.
            float percent = (float)((total_hp - cur_hp) / total_hp) * 100;

            HLog.LogError("total = " + total_hp + " cur " + cur_hp);

            if (percent <= newAiTem.arrScoreDefine[0])
            {
                Stars++;
            }
            m_Rate[0] = percent;
            m_Rate[1] = newAiTem.arrScoreDefine[0];

            float durationTime = GameController.Instance.DurationTime;
            // Survive-for-a-time levels use the level's WinValue as the duration, so the time row
            // compares the fixed limit.
            if (newAiTem.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
            {
                durationTime = newAiTem.WinValue;
            }
            HLog.Log("------- myTime = " + durationTime + " tarTime = " + newAiTem.arrScoreDefine[1]);
            // Both sides are cut to whole seconds before comparing, so 61.9 s against a target of
            // 61 still earns the star.
            if ((int)durationTime <= (int)newAiTem.arrScoreDefine[1])
            {
                Stars++;
            }
            m_Rate[2] = durationTime;
            m_Rate[3] = newAiTem.arrScoreDefine[1];

            int massBlood = 0;
            int massTotalBlood = 0;
            if (GameController.Instance.IsSinglePlayer)
            {
                massBlood = GameController.Instance.getPlayerBySeat(0).m_iLoseSoldierStars;
                // Seat 0's soldier-loss count as a percent of seat 1's, whose count is raised to
                // at least 1 to avoid dividing by zero; for example, 2 against 8 gives 25%.
                massTotalBlood = Mathf.Max(GameController.Instance.getPlayerBySeat(1).m_iLoseSoldierStars, 1);
                float pbmass = massBlood * 100f / (massTotalBlood);
                if (pbmass <= newAiTem.arrScoreDefine[2])
                {
                    Stars++;
                }
                m_Rate[4] = pbmass;
                m_Rate[5] = newAiTem.arrScoreDefine[2];
            }
        }
        else
        {
            Stars = 0;
        }
        return Stars;

    }

    /// <summary>
    /// Shows the elite instance result: the reward items slide in, and the buttons depend on the
    /// cooldown. With a cooldown only the centred Return shows; without one, Return, NextLevel and
    /// the strength cost show.
    /// </summary>
    public void InitInstanceReward(List<PNet.Reward_info> reward_list, PNet.UserInstanceInfo user_instance_info)
    {
        m_reward_list.Clear(); 
        m_reward_list.AddRange(reward_list);

        m_background.SetActiveRecursively(true);
        m_fixedReward.SetActiveRecursively(false);
        m_Stars.SetActiveRecursively(false);
        m_detailReward.SetActiveRecursively(false);
        transform.FindChild("EliteInstance").gameObject.SetActive(true);

        GameObject reward = transform.FindChild("EliteInstance/RewardItems").gameObject;
        if (null != reward)
        {
            StartCoroutine(MoveRewardItem(reward));
        }

        bool bCheckCoolDown = false;
        if (user_instance_info.cd_time > 0)
        {
            bCheckCoolDown = true;
        }

        if (bCheckCoolDown)
        {
            transform.FindChild("EliteInstance/Return").gameObject.SetActive(false);
            transform.FindChild("EliteInstance/Return_center").gameObject.SetActive(true);
            transform.FindChild("EliteInstance/NextLevel").gameObject.SetActive(false);
            transform.FindChild("EliteInstance/CostItem").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("EliteInstance/Return").gameObject.SetActive(true);
            transform.FindChild("EliteInstance/Return_center").gameObject.SetActive(false);
            transform.FindChild("EliteInstance/NextLevel").gameObject.SetActive(true);
            transform.FindChild("EliteInstance/CostItem").gameObject.SetActive(true);

            //show price just for continue elite instance ,
            m_userInstanceInfo = user_instance_info;
            RefreshCostItem();
        }
    }

    /// <summary>
    /// Finds the next instance layer in the player's detail list and shows "current strength/cost",
    /// for example "35/10". If no entry matches both id and layer, the label is left unchanged.
    /// </summary>
    public void RefreshCostItem()
    {
        List<PNet.InstanceDetialInfo> list = PNet.pNet.Instance.GetLocalPlayer().GetInstanceDetialInfoList();
        PNet.UserInstanceInfo next = GameController.Instance.GetNextUserInstanceInfo(m_userInstanceInfo);
        for (int j = 0; j < list.Count; j++)
        {
            if (next.id == list[j].id)
            {
                if (next.layer == list[j].layer)
                {
                    TotemUILabel len = transform.Find("EliteInstance/CostItem/Label_Cost").GetComponent<TotemUILabel>();
                    if (null != len)
                    {
                        int iStrength = PNet.pNet.Instance.GetLocalPlayer().GetStrength();
                        string str = iStrength + "/" + list[j].cost_strength;
                        len.SetText(new TotemString(str));
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Fills and slides in one item slot per reward, 0.3 s apart, so the panel must have at least
    /// as many "item" children as there are rewards.
    /// </summary>
    private System.Collections.IEnumerator MoveRewardItem(GameObject go)
    {
        int i = 0;
        while (i < m_reward_list.Count)
        {
            GameObject item = go.transform.Find("item" + i).gameObject;
            if (item != null)
            {
                SetRewardItem(item, i);
                TweenPosition tween = item.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    tween.active = true;
                    tween.Toggle();
                    yield return new WaitForSeconds(0.3f);
                }
            }
            i++;
        }
    }

    /// <summary>
    /// An index beyond the list falls back to a default Reward_info.
    /// </summary>
    private void SetRewardItem(GameObject go, int i)
    {
        UISprite icon = go.transform.FindChild("icon").GetComponent<UISprite>();
        TotemUILabel num = go.transform.FindChild("Value").GetComponent<TotemUILabel>();
        TotemUILabel name = go.transform.FindChild("Name").GetComponent<TotemUILabel>();
        PNet.Reward_info info;
        info = new PNet.Reward_info();
        if (m_reward_list.Count > i)
        {
            info = m_reward_list[i];
        }
        SetRewardPic((int)info.obj_type, info.Obj_id, info.obj_value, icon, num, name);
    }

	/// <summary>
	/// Starts the next layer when strength covers its cost, and opens the strength purchase panel
	/// otherwise. Nothing happens if the next layer is not in the detail list.
	/// </summary>
	private void OnEnterNextLevelClick(GameObject go)
	{
        PNet.UserInstanceInfo next = GameController.Instance.GetNextUserInstanceInfo(m_userInstanceInfo);
        List<PNet.InstanceDetialInfo> list = PNet.pNet.Instance.GetLocalPlayer().GetInstanceDetialInfoList();
        for (int j = 0; j < list.Count; j++)
        {
            PNet.InstanceDetialInfo info = list[j];
            if (info.id == next.id &&
                info.layer == next.layer)
            {
                if (PNet.pNet.Instance.GetLocalPlayer().GetStrength() >= info.cost_strength)
                {
                    GameController.Instance.SendInstanceStartRequest();
                }
                else
                {
                    // cost strength is not enough .
                    if (null != RootScript.Instance && null != RootScript.Instance.m_strengthBuy)
                    {
                        RootScript.Instance.m_strengthBuy.SetActive(true);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Shows the world boss result: three damage rows, each with its state sprite shown only when
    /// the damage is nonzero, a congratulation line and a result line. The five items then slide
    /// in.
    /// </summary>
    public void InitWorldBossReward(int result, int flag)
    {
        m_background.SetActiveRecursively(true);
        m_fixedReward.SetActiveRecursively(false);
        m_Stars.SetActiveRecursively(false);
        m_detailReward.SetActiveRecursively(false);
        transform.FindChild("WorldBoss").gameObject.SetActive(true);


        Transform item0 = transform.FindChild("WorldBoss/RewardItems/item0");
        int value = 0;
        if (null != item0)
        {
            value = GameController.Instance.GetHurt(eHurtType.eBaseHurt, false);
            UISprite state0 = item0.Find("State").GetComponent<UISprite>();
            if (0 != value)
            {
                state0.enabled = true;
            }
            else
            {
                state0.enabled = false;
            }
            item0.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString()));
        }

        Transform item1 = transform.FindChild("WorldBoss/RewardItems/item1");
        if (null != item1)
        {
            value = GameController.Instance.GetHurt(eHurtType.eHuiXinHurt, false);
            UISprite state1 = item1.Find("State").GetComponent<UISprite>();
            if (0 != value)
            {
                state1.enabled = true;
            }
            else
            {
                state1.enabled = false;
            }
            item1.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString()));
        }

        Transform item2 = transform.FindChild("WorldBoss/RewardItems/item2");
        if (null != item2)
        {
            value = GameController.Instance.GetHurt(eHurtType.eSpecialSolHurt, false);
            UISprite state2 = item2.Find("State").GetComponent<UISprite>();
            if (0 != value)
            {
                state2.enabled = true;
            }
            else
            {
                state2.enabled = false;
            }

            item2.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(value.ToString()));
        }

        string congratulatory_speech = GameConf.Instance.GetRandomTextByID(10001188);
        // flag 1 reports the boss-kill action with the current boss id and swaps the
        // congratulation text.
        if (1 == flag)
        {
            int boss_id = PNet.pNet.Instance.GetLocalPlayer().GetWorldBossInfo().id;
            HLog.LogError("  World_Boss_id : " + boss_id);
            GameActionMgr.Instance.PostTotemAction(eCompleteType.eKillWorldBoss, boss_id);
            congratulatory_speech = GameConf.Instance.GetRandomTextByID(10001189);
        }

        Transform item3 = transform.FindChild("WorldBoss/RewardItems/item3");
        if (null != item3)
        {
            item3.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(congratulatory_speech));
        }

        string result_speech = GameConf.Instance.GetRandomTextByID(10001190);
        // result codes 1 to 6 each pick their own text; any other code keeps the default chosen
        // above.
        if (1 == result)
        {
            result_speech = GameConf.Instance.GetRandomTextByID(10001183);
        }
        else if (2 == result)
        {
            result_speech = GameConf.Instance.GetRandomTextByID(10001184);
        }
        else if (3 == result)
        {
            result_speech = GameConf.Instance.GetRandomTextByID(10001185);
        }
        else if (4 == result)
        {
            result_speech = GameConf.Instance.GetRandomTextByID(10001186);
        }
        else if (5 == result)
        {
            result_speech = GameConf.Instance.GetRandomTextByID(10001187);
        }
        else if (6 == result)
        {
            result_speech = GameConf.Instance.GetRandomTextByID(36000019);
        }

        Transform item4 = transform.FindChild("WorldBoss/RewardItems/item4");
        if (null != item4)
        {
            item4.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(result_speech));
        }

        StartCoroutine(WorldBossMoveRewardItem());
    }

    /// <summary>
    /// Unlike the other slide-ins, this activates each item's GameObject before toggling its tween,
    /// 0.3 s apart.
    /// </summary>
    private System.Collections.IEnumerator WorldBossMoveRewardItem()
    {
        GameObject _reward = transform.FindChild("WorldBoss/RewardItems").gameObject;
        if (null != _reward)
        {
            int i = 0;
            while (i < 5)
            {
                GameObject item = _reward.transform.Find("item" + i).gameObject;
                if (item != null)
                {
                    TweenPosition tween = item.GetComponent<TweenPosition>();
                    if (tween != null)
                    {
                        tween.gameObject.SetActive(true);
                        tween.Toggle();
                        yield return new WaitForSeconds(0.3f);
                    }
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Hides the settlement before opening the boss activity screen.
    /// </summary>
    private void OnWorldBossReturnClick(GameObject go)
    {
        if (null != RootScript.Instance)
        {
            gameObject.SetActive(false);
            if (null != RootScript.Instance)
            {
                RootScript.Instance.OpenActivityScreen(ACTIVITY_TYPE.BOSS);
            }
        }
    }

    public void ShowError()
    {

    }

    /// <summary>
    /// Per-star sound, from the flystar object; InitStars uses it only when the full three-star
    /// animation did not play.
    /// </summary>
    private void PlayUISoundFlyStars()
    {
        TotemUISound sound = m_Stars.transform.FindChild("parent/flystar").GetComponent<TotemUISound>();
        if (null != sound)
        {
            sound.PlaySound();
        }
    }
    /// <summary>
    /// Sound for the full three-star fly animation, taken from the flystar's parent.
    /// </summary>
    private void PlayUISoundFlyStars2()
    {
        TotemUISound sound = m_Stars.transform.FindChild("parent").GetComponent<TotemUISound>();
        if (null != sound)
        {
            sound.PlaySound();
        }
    }

    /// <summary>
    /// Card stage sound, played from the "Cards" root when the preview faces flip.
    /// </summary>
    private void PlayUISoundCards(Transform trans)
    {
        TotemUISound sound = trans.GetComponent<TotemUISound>();
        if (null != sound)
        {
            sound.PlaySound();
        }
    }
}
