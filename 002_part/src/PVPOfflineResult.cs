/*
 * Drives the result panel shown after an offline PvP challenge or a qualifying match. OnEnable
 * snapshots the offline challenge list, caches the panel's widgets, registers a callback object
 * with the network singleton and starts DelaySubmit, which reports the win or loss and shows a
 * loading screen. OnGotServerResult then hides that loading screen and fills the panel from the
 * gold and honor values it receives, branching on play mode and, for offline challenges, on
 * challenge type. It also stores the opponent record in m_playerInfo or m_qualifyPlayerInfo.
 * OnActionBtnClick, SetActionBtnIsAction and NotifyFollowResultMS read that record later, so they
 * rely on OnGotServerResult having run first.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
	/// <summary>
	/// Result screen component; the widget fields are looked up by child path in OnEnable, so the
	/// prefab hierarchy must keep those paths.
	/// </summary>
	class PVPOfflineResult : EventMonoBehavior
	{
        /// <summary>
        /// Assigned outside this class; Awake reads it, so it must be set before the object wakes
        /// or the title setup throws.
        /// </summary>
        public GameObject ResultPopUp;
        UISprite m_result_banner_left;
        UISprite m_result_banner_right;
        UISprite m_result_Pic;
        TotemUILabel m_honor_Value;
        TotemUILabel m_gold_Value;
        UISprite m_itemIcon;
        UISprite m_opponent_Pic;
        TotemUILabel m_opponent_Level;
        TotemUILabel m_opponent_Name;
        TotemUILabel m_btnAction_Label;
        UISprite m_btnAction_Pic;
        GameObject m_btnAction;
        GameObject m_btnSkip;
        /// <summary>
        /// Handed this instance and registered with the network singleton on every enable.
        /// </summary>
        PVPOfflineResultCallback m_callback;

        /// <summary>
        /// Copied from GameController on enable and read again in OnGotServerResult, so both the
        /// submit and the display use the same win flag.
        /// </summary>
        bool result=false;
        /// <summary>
        /// Read by the follow handlers; no code here assigns it, so it stays false and the follow
        /// request is sent on every click.
        /// </summary>
        bool m_isFried = false;
        /// <summary>
        /// Fresh copy of the offline challenge list taken on each enable; challenge type 0 indexes
        /// it with PVPOffline.Duel_Index.
        /// </summary>
        List<PNet.OfflineChallengePlayInfo> m_OfflineChallengePlayInfo = new List<PNet.OfflineChallengePlayInfo>();
	
        /// <summary>
        /// One-shot guard for ResultPicScale so the result picture shrinks at most once.
        /// </summary>
        bool scale_continue = true;
        /// <summary>
        /// Opponent of the offline challenge, chosen from m_OfflineChallengePlayInfo by the current
        /// target user id in OnGotServerResult.
        /// </summary>
        PNet.OfflineChallengePlayInfo m_playerInfo = new PNet.OfflineChallengePlayInfo();
        /// <summary>
        /// Qualifying opponent, copied from GameController.QualifyingPlayer in OnGotServerResult.
        /// </summary>
        PNet.QualifyingPlayerInfo m_qualifyPlayerInfo = new PNet.QualifyingPlayerInfo();

        /// <summary>
        /// Sets the labels whose text never changes, once per object lifetime; OnEnable handles the
        /// per-match values.
        /// </summary>
        void Awake()
        {
            transform.FindChild("Result_Detail/Btn_Skip/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000074, Color.yellow));
            transform.FindChild("Result_Detail/Item1/Label_SPOILS").GetComponent<TotemUILabel>().SetText(new TotemString(string.Format("{0}:", new TotemString(10000118).GetSystemString()), Color.yellow));
            transform.FindChild("Result_Detail/Item0/Label_RESULT").GetComponent<TotemUILabel>().SetText(new TotemString(10000144, Color.yellow));

            ResultPopUp.transform.FindChild("Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000119, Color.white));
            ResultPopUp.transform.FindChild("Btn_Add/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000073, Color.white));
           
        }

        /// <summary>
        /// Runs each time the panel is shown, so the opponent list, widget references and callback
        /// registration are refreshed for every match.
        /// </summary>
        void OnEnable()
		{
            m_OfflineChallengePlayInfo.Clear();
            // Clearing first keeps an earlier match's entries from piling up across enables.
            m_OfflineChallengePlayInfo.AddRange(PNet.pNet.Instance.GetOfflineChallengeInfo());

            m_result_banner_left = transform.FindChild("BG/BG_banner_left").GetComponent<UISprite>();
            m_result_banner_right = transform.FindChild("BG/BG_banner_right").GetComponent<UISprite>();
            m_result_Pic = transform.FindChild("Result_Detail/Pic_Result").GetComponent<UISprite>();
            m_honor_Value = transform.FindChild("Result_Detail/Item0/Label_Honor").GetComponent<TotemUILabel>();
            m_itemIcon = transform.FindChild("Result_Detail/Item1/Sprite_resource_gold").GetComponent<UISprite>();
            m_gold_Value = transform.FindChild("Result_Detail/Item1/Label_Gold").GetComponent<TotemUILabel>();
            m_opponent_Pic = transform.FindChild("Result_Detail/PlayerHead").GetComponent<UISprite>();
            m_opponent_Level = transform.FindChild("Result_Detail/Label_Level").GetComponent<TotemUILabel>();
            m_opponent_Name = transform.FindChild("Result_Detail/Label_PlayerName").GetComponent<TotemUILabel>();

            m_btnAction_Label = transform.FindChild("Result_Detail/Btn_Action/Label_Follow").GetComponent<TotemUILabel>();
            m_btnAction_Pic = transform.FindChild("Result_Detail/Btn_Action/Icon_friend_good").GetComponent<UISprite>();

            m_btnAction = transform.FindChild("Result_Detail/Btn_Action").gameObject;
            m_btnSkip = transform.FindChild("Result_Detail/Btn_Skip").gameObject;

            // Registered before DelaySubmit starts, so the callback is in place when the result is
            // submitted.
            m_callback = new PVPOfflineResultCallback(this);
            PNet.pNet.Instance.SetCallback(m_callback);

			// Captured before the coroutine starts because DelaySubmit sends this value to the
			// server.
			result = GameController.Instance.is_local_player_win;

            StartCoroutine(DelaySubmit());
            if (m_btnAction != null)
            {
                // Replaces any earlier handler rather than adding one, so repeated enables do not
                // stack clicks.
                UIEventListener.Get(m_btnAction).onClick = OnActionBtnClick;
            }

		}

        /// <summary>
        /// Sends the match outcome for the current play mode. Qualifying losses leave early without
        /// the loading screen; every other path ends by showing it until OnGotServerResult hides
        /// it.
        /// </summary>
        IEnumerator DelaySubmit()
        {
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge)
            {
                // Yielding a non-yield-instruction value waits one frame before the
                // end-of-challenge call.
                yield return 1;
                bool isOK = PNet.pNet.Instance.EndOfflineChallenge(result, false);

                if (result)
                {
                    // Counted as one offline win only when the local player won.
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.eOffLineWin, 1);
                }
                HLog.Log("Try EndOfflineChallenge [" + result + "] isOK:" + isOK);
            }
            else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
            {
                HLog.LogError("endQualifying" + result);
                // Cleared before the request so the qualifying flag is off whatever the server
                // answers.
                uiAttachment.Instance.isInQualifiChallenge = false;
                // The opponent's robot flag, rank and user id come from
                // GameController.QualifyingPlayer, and the win flag becomes a success or fail
                // result type.
                PNet.pNet.Instance.SendQualifyingChallengeResultRequest(GameController.Instance.QualifyingPlayer.isRobot,
                    GameController.Instance.QualifyingPlayer.iRank, GameController.Instance.QualifyingPlayer.iUserID,
                    result ? PNet.PVE_RESULT_TYPE.PVE_FIGHT_SUCCESS : PNet.PVE_RESULT_TYPE.PVE_FIGHT_FAIL);
                if (!result)
                {
                    // On a loss the player goes straight back to the qualifying screen, or sees
                    // its unlock condition if that screen is locked; this panel is hidden only in
                    // the first case.
                    if (UnlockMoudleManager.Instance.isQualifyingUnlock())
                    {
                        RootScript.Instance.ShowQualifyingScreen();
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_PaiWeiSai, eGameMoudleType.eGMT_PaiWeiSai);
                    }
                    // Stops here so the loading screen is not shown for a qualifying loss.
                    yield break;
                }
            }
            LoadingScreen.Instance.Show(true);
        }

        /// <summary>
        /// Starts the slide-in tweens of Item0 and Item1 in turn, 0.3 seconds apart; only the
        /// component is null-checked, so both children must exist.
        /// </summary>
        IEnumerator TweenPvpOfflineReward()
        {
            for (int i = 0; i < 2; i++)
            {
                TweenPosition tweenPos = transform.FindChild("Result_Detail/Item" + i).GetComponent<TweenPosition>();
                if (tweenPos != null) tweenPos.enabled = true;
                yield return new WaitForSeconds(0.3f);
            }
        }

        /// <summary>
        /// Fills the panel once the match result is known. iGolds is the reward amount and iHonor
        /// the honor change; both are shown and, for offline challenges, also sent as an analytics
        /// event.
        /// </summary>
        public void OnGotServerResult(int iGolds, int iHonor)
        {
            LoadingScreen.Instance.Show(false);
            // Reactivates the panel and all its children before the widgets are updated.
            gameObject.SetActiveRecursively(true);

            result = GameController.Instance.is_local_player_win;

            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge)
            {
                // Offline challenges show the energy icon in the reward row; the qualifying branch
                // switches it to gold.
                m_itemIcon.spriteName = "resource_energy";
                m_itemIcon.MakePixelPerfect();

                // Scans the whole list without breaking, so if ids repeat the last match wins; if
                // none matches, m_playerInfo keeps its earlier value.
                foreach (PNet.OfflineChallengePlayInfo target in m_OfflineChallengePlayInfo)
                {
                    if (target.user_id == PNet.pNet.Instance.CurrentOfflineChallengeTargetUserID())
                    {
                        m_playerInfo = target;
                    }
                }

                // Hidden first and shown again only for a real player with a positive user id and
                // a zero robot flag.
                m_btnAction.SetActive(false);
                HLog.LogWarning("547log----- id = " + m_playerInfo.user_id + " isrobot = " + m_playerInfo.is_robot);
                if (m_playerInfo.user_id > 0 && m_playerInfo.is_robot == 0)
                {
                    m_btnAction.SetActive(true);
                }

                // Analytics payload; each key is added exactly once on every path, since
                // Dictionary.Add throws on a duplicate key.
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());

                if (result)
                {
                    dictionary.Add("OfflineResult", new TotemString(36000013).GetSystemString());

                    // Sprite names are compared before being set, so an unchanged sprite is not
                    // assigned again.
                    if (m_result_banner_left.spriteName != "BG_banner")
                    {
                        m_result_banner_left.spriteName = "BG_banner";
                        m_result_banner_right.spriteName = "BG_banner";
                    }
                    if (m_result_Pic.spriteName != "victory")
                    {
                        m_result_Pic.spriteName = "victory";
                    }

                    // active is the legacy self-active flag, true here only if the check above
                    // showed the button.
                    if (m_btnAction.active)
                    {
                        m_btnAction_Label.SetText(new TotemString(10000073, Color.yellow));
                        if (m_playerInfo.is_robot == 0)
                        {
                            m_btnAction_Pic.enabled = true;
                        }
                    }
                }
                else
                {
                    dictionary.Add("OfflineResult", new TotemString(36000014).GetSystemString());

                    if (m_result_banner_left.spriteName != "BG_banner_defeat")
                    {
                        m_result_banner_left.spriteName = "BG_banner_defeat";
                        m_result_banner_right.spriteName = "BG_banner_defeat";
                    }
                    if (m_result_Pic.spriteName != "defeat")
                    {
                        m_result_Pic.spriteName = "defeat";
                    }

                    m_btnAction_Label.SetText(new TotemString(10000073, Color.yellow));
                    if (m_playerInfo.is_robot == 0) 
                    {
                        m_btnAction_Pic.enabled = true;
                    }
                }
                // Rounds the gold value up to the next multiple of 100 for the analytics event
                // only, e.g. 250 gives 349/100 = 3, then 300; 0 stays 0, and small negatives like
                // -50 become 0 because integer division truncates toward zero.
                int power = (iGolds + 99) / 100 * 100;
                dictionary.Add("GetPower", power.ToString());

                // Opponent level and its absolute gap to the local level; both stay 0 if the
                // branch below finds no opponent.
                int iLevelDiffer = 0;
                int iElseLevel = 0;
                // Challenge type 2 takes the opponent from the local friend list by
                // GameController.CurrentFriendUserID; if no friend matches, the opponent widgets
                // keep their old contents.
                if (PNet.pNet.Instance.GetOfflineChallengeType() == 2)
                {
                    List<PNet.SocialHumanInfo> socialHumanList = GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_FRIEND);
                    foreach (PNet.SocialHumanInfo human in socialHumanList)
                    {
                        if (GameController.Instance.CurrentFriendUserID == human.user_id)
                        {
                            iLevelDiffer = Mathf.Abs(human.user_level - GameController.Instance.LocalPlayer.Level);
                            iElseLevel = human.user_level;

                            string pic = GameController.Instance.GetPlayerHeadIconName(human.head_icon_id);
                            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_opponent_Pic, pic);
                            m_opponent_Pic.MakePixelPerfect();

                            HLog.LogWarning("Head Pic:" + human.head_icon_id);

                            m_opponent_Level.SetText(new TotemString(human.user_level.ToString(), Color.white));
                            m_opponent_Name.SetText(new TotemString(human.nick.ToString(), Color.yellow));

                            string vip_pic = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, human.vip_level);
                            transform.FindChild("Result_Detail/honor_rank/Icon_rank").GetComponent<UISprite>().spriteName = vip_pic;

                            break;
                        }
                    }
                    // Honor gets a plus sign when zero or positive, e.g. 5 shows "+5", 0 shows
                    // "+0", and -3 stays "-3".
                    string strHonor = iHonor.ToString();
                    if (iHonor >= 0)
                    {
                        strHonor = "+" + strHonor;
                    }
                    m_honor_Value.SetText(new TotemString(strHonor, Color.white));
                    // A loss always shows 0 gold, whatever iGolds holds.
                    if (result)
                    {
                        m_gold_Value.SetText(new TotemString(iGolds.ToString(), Color.white));
                    }
                    else
                    {
                        m_gold_Value.SetText(new TotemString("0", Color.white));
                    }

                    // Type 2 hides the action button whatever the checks above decided.
                    m_btnAction.SetActive(false);

                    if (RootScript.Instance != null)
                    {
                        // For type 2, Skip leads to the main UI; types 1 and 0 send it to the
                        // offline PvP screen.
                        m_btnSkip.GetComponent<SwapPage>().m_openPage = RootScript.Instance.m_mainUI;
                    }
                }
                else if (PNet.pNet.Instance.GetOfflineChallengeType() == 1)
                {
                    // Type 1 reads the opponent from GameController.OfflinePleyInfoFromRevenge
                    // rather than from the snapshot list.
                    PNet.OfflineChallengePlayInfo opponentRevengeInfo = GameController.Instance.OfflinePleyInfoFromRevenge;

                    iLevelDiffer = Mathf.Abs(opponentRevengeInfo.hero_level - GameController.Instance.LocalPlayer.Level);
                    iElseLevel = opponentRevengeInfo.hero_level;

                    string pic = GameController.Instance.GetPlayerHeadIconName(opponentRevengeInfo.head_pic);
                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_opponent_Pic, pic);
                    m_opponent_Pic.MakePixelPerfect();

                    m_opponent_Level.SetText(new TotemString(opponentRevengeInfo.hero_level.ToString(), Color.white));
                    m_opponent_Name.SetText(new TotemString(opponentRevengeInfo.nick_name.ToString(), Color.yellow));

                    string vip_pic = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, opponentRevengeInfo.vip_level);
                    transform.FindChild("Result_Detail/honor_rank/Icon_rank").GetComponent<UISprite>().spriteName = vip_pic;

                    string strHonor = iHonor.ToString();
                    if (iHonor >= 0)
                    {
                        strHonor = "+" + strHonor;
                    }
                    m_honor_Value.SetText(new TotemString(strHonor, Color.white));
                    if (result)
                    {
                        m_gold_Value.SetText(new TotemString(iGolds.ToString(), Color.white));
                    }
                    else
                    {
                        m_gold_Value.SetText(new TotemString("0", Color.white));
                    }

                    if (RootScript.Instance != null)
                    {
                        m_btnSkip.GetComponent<SwapPage>().m_openPage = RootScript.Instance.PvPOfflineScreen;
                    }
                }
                else if (PNet.pNet.Instance.GetOfflineChallengeType() == 0)
                {
                    // Type 0 prefixes the gold value with a plus sign, unlike types 1 and 2, and
                    // shows "+0" on a loss.
                    string strHonor = iHonor.ToString();
                    if (iHonor >= 0)
                    {
                        strHonor = "+" + strHonor;
                    }
                    m_honor_Value.SetText(new TotemString(strHonor, Color.white));
                    if (result)
                    {
                        m_gold_Value.SetText(new TotemString("+" + iGolds.ToString(), Color.white));
                    }
                    else
                    {
                        m_gold_Value.SetText(new TotemString("+0", Color.white));
                    }

                    // PVPOffline.Duel_Index must be a valid index into the list captured in
                    // OnEnable, or this throws.
                    iLevelDiffer = Mathf.Abs(m_OfflineChallengePlayInfo[PVPOffline.Duel_Index].hero_level - GameController.Instance.LocalPlayer.Level);
                    iElseLevel =  m_OfflineChallengePlayInfo[PVPOffline.Duel_Index].hero_level;

                    string pic = GameController.Instance.GetPlayerHeadIconName(m_OfflineChallengePlayInfo[PVPOffline.Duel_Index].head_pic);
                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_opponent_Pic, pic);
                    m_opponent_Pic.MakePixelPerfect();

                    HLog.LogWarning("Head Pic:" + m_OfflineChallengePlayInfo[PVPOffline.Duel_Index].head_pic);

                    m_opponent_Level.SetText(new TotemString(m_OfflineChallengePlayInfo[PVPOffline.Duel_Index].hero_level.ToString(), Color.white));
                    m_opponent_Name.SetText(new TotemString(m_OfflineChallengePlayInfo[PVPOffline.Duel_Index].nick_name, Color.yellow));

                    string vip_pic = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, m_OfflineChallengePlayInfo[PVPOffline.Duel_Index].vip_level);
                    transform.FindChild("Result_Detail/honor_rank/Icon_rank").GetComponent<UISprite>().spriteName = vip_pic;

                    if (RootScript.Instance != null)
                    {
                        m_btnSkip.GetComponent<SwapPage>().m_openPage = RootScript.Instance.PvPOfflineScreen;
                    }
                }

                // The cost template is looked up by opponent level; a missing template records
                // "UnKnown" for both cost fields instead of failing.
                OfflinePvpGetLoseTemplate opgl_template = GameConf.Instance.GetOfflinePvpGetLoseTemplate(iElseLevel);
                if (opgl_template != null)
                {
                    dictionary.Add("CostType", opgl_template.money_type_challenge.ToString());
                    dictionary.Add("CostValue", opgl_template.money_value_challenge.ToString());
                }
                else
                {
                    dictionary.Add("CostType", "UnKnown");
                    dictionary.Add("CostValue", "UnKnown");
                }

                dictionary.Add("LevelDifference", iLevelDiffer.ToString());

                // The event name is a localized system string, and the payload holds level,
                // result, rounded power, cost and level gap.
                TalkingDataController.OnTalkingDataEvent(new TotemString(36000035).GetSystemString(), dictionary);

                // add flow effect
                StartCoroutine(TweenPvpOfflineReward());
            }
            else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
            {
                m_itemIcon.spriteName = "resource_gold";
                m_itemIcon.MakePixelPerfect();
                // Scaled after MakePixelPerfect, so the gold icon ends at 80 percent of its native
                // size.
                m_itemIcon.transform.localScale = m_itemIcon.transform.localScale * 0.8f;
                m_qualifyPlayerInfo = GameController.Instance.QualifyingPlayer;
                m_btnAction.SetActive(false);
                HLog.LogWarning("547log----- id = " + m_qualifyPlayerInfo.iUserID + " isrobot = " + m_qualifyPlayerInfo.isRobot);

                // The follow button is offered only for a human opponent who is not already in the
                // FRIEND or ME relation list; a positive user_id from GetSocialHumanInfo counts as
                // a match.
                if (m_qualifyPlayerInfo.isRobot)
                {
                    m_btnAction.SetActive(false);
                }
                else if (GameController.Instance.LocalPlayer.PNetPlayer.GetSocialHumanInfo(m_qualifyPlayerInfo.iUserID, PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_FRIEND).user_id > 0 ||
                            GameController.Instance.LocalPlayer.PNetPlayer.GetSocialHumanInfo(m_qualifyPlayerInfo.iUserID, PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_ME).user_id > 0)
                {
                    m_btnAction.SetActive(false);
                }
                else
                {
                    m_btnAction.SetActive(true);
                    m_btnAction_Label.SetText(new TotemString(10000073, Color.yellow));
                }

				HLog.LogError("result ====== " + result);

				if (result)
                {
                    if (m_result_banner_left.spriteName != "BG_banner")
                    {
                        m_result_banner_left.spriteName = "BG_banner";
                        m_result_banner_right.spriteName = "BG_banner";
                    }
                    if (m_result_Pic.spriteName != "victory")
                    {
                        m_result_Pic.spriteName = "victory";
                    }

                    if (m_btnAction.active)
                    {
                        m_btnAction_Label.SetText(new TotemString(10000073, Color.yellow));
                        if (m_qualifyPlayerInfo.isRobot)
                        {
                            m_btnAction_Pic.enabled = true;
                        }
                    }
                }
                else
                {
                    if (m_result_banner_left.spriteName != "BG_banner_defeat")
                    {
                        m_result_banner_left.spriteName = "BG_banner_defeat";
                        m_result_banner_right.spriteName = "BG_banner_defeat";
                    }
                    if (m_result_Pic.spriteName != "defeat")
                    {
                        m_result_Pic.spriteName = "defeat";
                    }

                    m_btnAction_Label.SetText(new TotemString(10000073, Color.yellow));
                    if (m_qualifyPlayerInfo.isRobot)
                    {
                        m_btnAction_Pic.enabled = true;
                    }
                }

                // Qualifying uses the raw gold value, without the rounding used for offline
                // analytics.
                int power = iGolds;
				// Skip is pointed at the qualifying screen only when SetQualifyingScreenPrefab
				// reports success; otherwise it keeps its previous target.
				if (RootScript.Instance != null && RootScript.Instance.SetQualifyingScreenPrefab())
				{
					m_btnSkip.GetComponent<SwapPage>().m_openPage = RootScript.Instance.m_QualifyingScreen;
				}
				if (result)
                {
                    m_gold_Value.SetText(new TotemString("+" + power.ToString(), Color.white));
                }
                else
                {
                    m_gold_Value.SetText(new TotemString("+0", Color.white));
                }

                // Robot opponents are drawn from the NPC template keyed by their user id, with the
                // name built from two localized parts; a missing template leaves the opponent
                // widgets unchanged.
                if (GameController.Instance.QualifyingPlayer.isRobot)
                {
                    QualifyingNPCTemplate robotTemplate = GameConf.Instance.GetQualifyingNPCTemplate(GameController.Instance.QualifyingPlayer.iUserID);
                    if (robotTemplate != null)
                    {
                        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_opponent_Pic, robotTemplate.playerHead);
                        m_opponent_Pic.MakePixelPerfect();

                        m_opponent_Level.SetText(new TotemString(robotTemplate.playerLevel.ToString(), Color.white));
                        m_opponent_Name.SetText(new TotemString(new TotemString(robotTemplate.firstName).GetSystemString() + new TotemString(robotTemplate.secondName).GetSystemString(), Color.yellow));

                        string vip_pic = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, robotTemplate.playerVIPLevel);
                        transform.FindChild("Result_Detail/honor_rank/Icon_rank").GetComponent<UISprite>().spriteName = vip_pic;
                    }
                }
                else
                {
                    string pic = GameController.Instance.GetPlayerHeadIconName(GameController.Instance.QualifyingPlayer.iPlayerHeadID);
                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_opponent_Pic, pic);
                    m_opponent_Pic.MakePixelPerfect();

                    m_opponent_Level.SetText(new TotemString(GameController.Instance.QualifyingPlayer.iPlayerLevel.ToString(), Color.white));
                    m_opponent_Name.SetText(new TotemString(GameController.Instance.QualifyingPlayer.strUserName, Color.yellow));

                    string vip_pic = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, GameController.Instance.QualifyingPlayer.iVipLevel);
                    transform.FindChild("Result_Detail/honor_rank/Icon_rank").GetComponent<UISprite>().spriteName = vip_pic;
                }

                // add flow effect
                StartCoroutine(TweenPvpOfflineReward());
            }
        }

        /// <summary>
        /// Redraws the action button for the current opponent. For a human opponent already in the
        /// ME or FRIEND list it turns grey, shows the second label and stops taking clicks;
        /// otherwise it is blue and clickable again. Robot opponents leave the button as it is, and
        /// the Skip button is shown in every case.
        /// </summary>
        public void SetActionBtnIsAction()
        {
            Transform ActionBtn = m_btnAction.transform;
            HLog.Log("GameController.Instance.gamePlayMode + " + GameController.Instance.gamePlayMode);
            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge)
            {
                bool ActionIsActive = true;
                if (m_playerInfo.is_robot != 0)
                {
                    ActionIsActive = false;
                }
                else
                {
                    // Cast because user_id is compared with the int ids in the social lists.
                    int targetID = (int)m_playerInfo.user_id;
                    List<PNet.SocialHumanInfo> tmpList = new List<PNet.SocialHumanInfo>();
                    // Both relation lists are merged so that a match in either marks the opponent
                    // as already followed.
                    tmpList.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_ME));
                    tmpList.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_FRIEND));
                    bool isFellow = false;
                    foreach (PNet.SocialHumanInfo item in tmpList)
                    {
                        if (item.user_id == targetID)
                            isFellow = true;
                    }
                    HLog.Log("isFellow ++++++++++++++++ " + isFellow);
                    m_btnAction.SetActive(ActionIsActive);

                    UISprite AButtonPic = ActionBtn.FindChild("Background").GetComponent<UISprite>();
                    UISprite AIconPic = ActionBtn.FindChild("Icon_friend_good").GetComponent<UISprite>();
                    TotemUILabel ALabel1 = ActionBtn.FindChild("Label_Follow").GetComponent<TotemUILabel>();
                    TotemUILabel ALabel2 = ActionBtn.FindChild("Label_UnFollow").GetComponent<TotemUILabel>();
                    Collider BtnCollider = ActionBtn.GetComponent<Collider>();

                    if (isFellow)
                    {
                        AButtonPic.spriteName = "btn_grey_big";
                        AIconPic.enabled = false;
                        ALabel1.enabled = false;
                        ALabel2.enabled = true;

                        ALabel2.SetText(new TotemString(10000274/*已关注*/, Color.white));

                        // Turning off the collider stops further follow requests for this
                        // opponent.
                        BtnCollider.enabled = false;

                    }
                    else
                    {
                        AButtonPic.spriteName = "btn_blue";
                        AIconPic.enabled = true;
                        ALabel1.enabled = true;
                        ALabel2.enabled = false;

                        ALabel1.SetText(new TotemString(10000073, Color.white));
                        // Re-enables the collider that OnActionBtnClick turned off, so a failed
                        // request can be retried.
                        BtnCollider.enabled = true;
                    }
                }
            }
            else if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
            {
                bool ActionIsActive = true;
                if (m_qualifyPlayerInfo.isRobot)
                {
                    ActionIsActive = false;
                }
                else
                {
                    int targetID = m_qualifyPlayerInfo.iUserID;
                    List<PNet.SocialHumanInfo> tmpList = new List<PNet.SocialHumanInfo>();
                    tmpList.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_ME));
                    tmpList.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.SOCIAL_RELATION_FRIEND));
                    bool isFellow = false;
                    foreach (PNet.SocialHumanInfo item in tmpList)
                    {
                        if (item.user_id == targetID)
                            isFellow = true;
                    }
                    m_btnAction.SetActive(ActionIsActive);

                    UISprite AButtonPic = ActionBtn.FindChild("Background").GetComponent<UISprite>();
                    UISprite AIconPic = ActionBtn.FindChild("Icon_friend_good").GetComponent<UISprite>();
                    TotemUILabel ALabel1 = ActionBtn.FindChild("Label_Follow").GetComponent<TotemUILabel>();
                    TotemUILabel ALabel2 = ActionBtn.FindChild("Label_UnFollow").GetComponent<TotemUILabel>();
                    Collider BtnCollider = ActionBtn.GetComponent<Collider>();

                    if (isFellow)
                    {
                        AButtonPic.spriteName = "btn_grey_big";
                        AIconPic.enabled = false;
                        ALabel1.enabled = false;
                        ALabel2.enabled = true;

                        ALabel2.SetText(new TotemString(10000274/*已关注*/, Color.white));

                        BtnCollider.enabled = false;

                    }
                    else
                    {
                        AButtonPic.spriteName = "btn_blue";
                        AIconPic.enabled = true;
                        ALabel1.enabled = true;
                        ALabel2.enabled = false;

                        ALabel1.SetText(new TotemString(10000073, Color.white));
                        BtnCollider.enabled = true;
                    }
                }
            }
            // Shown after the button update in either mode, so the player always has a way out.
            m_btnSkip.gameObject.SetActiveRecursively(true);
        }

        /// <summary>
        /// Turns a follow-request result code into a message, refreshes the action button, then
        /// leaves the panel after 1.6 seconds. Codes 0 to 4 choose a text; code 5 and any other
        /// value show an empty message.
        /// </summary>
        public void NotifyFollowResultMS(int result)
        {
            string text = string.Empty;
            // 成功 
            if (result == 0)
            {
                // Only a successful follow counts toward the add-friend action.
                GameActionMgr.Instance.PostTotemAction(eCompleteType.eGetFriends, uiQuestMgr.ACTION_ADD_FRIEND.ACTIVE);

                text = GameConf.Instance.GetRandomTextByID(10000023);
            }
            // 失败
            else if (result == 1)
            {
                text = GameConf.Instance.GetRandomTextByID(10000233);
            }			
			else if (result == 2)
			{
				text = GameConf.Instance.GetRandomTextByID(10000269);	// 最大好友数已达上限
			}
            else if (result == 3)
            {
				text = GameConf.Instance.GetRandomTextByID(10000274);	// 已关注
            }
            else if (result == 4)
            {
                text = GameConf.Instance.GetRandomTextByID(10000270);	// 黑名单好友数已达上限
            }
            // 对象在黑名單内
            else if (result == 5)
            {
            }

            NotifyScreen.Instance.ShowMessage(text);

            // Redrawn before the delayed page swap, so the new button state is visible during the
            // 1.6 second pause.
            SetActionBtnIsAction();

            // Invoke finds the method by its string name, so renaming SwapMainMenuPage breaks this
            // silently.
            base.Invoke("SwapMainMenuPage", 1.6f);
        }

        /// <summary>
        /// Hides this panel and returns to the offline PvP screen or, in qualifying mode, to the
        /// qualifying screen.
        /// </summary>
        void SwapMainMenuPage()
        {
            gameObject.SetActive(false);
            if(GameController.Instance.gamePlayMode!=GamePlayMode.eGPM_Qualifying)
            {
                if (RootScript.Instance != null)
                {
                    RootScript.Instance.PvPOfflineScreen.SetActive(true);
                }
            }
            else
			{
				if(RootScript.Instance != null)
				{
					RootScript.Instance.ShowQualifyingScreen();
				}
            }
        }

        /// <summary>
        /// Sends a follow request for the current opponent and shows a loading notice; nothing is
        /// sent in robot games.
        /// </summary>
        void OnActionBtnClick(GameObject go)
        {
            HLog.Log("4444 : isRobotGame : " + GameController.Instance.isRobotGame);
            if (GameController.Instance.isRobotGame == false)
            {
                if (!m_isFried)
                {
                    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
                    {
                        HLog.Log("GamePlayMode.eGPM_Qualifying + " + m_qualifyPlayerInfo.iUserID);
                        // Qualifying uses the stored opponent id; other modes ask the network
                        // layer for the current offline challenge target.
                        PNet.pNet.Instance.ApplySocialRelation(m_qualifyPlayerInfo.iUserID);
                        LoadingNotify.Instance.Show(true);
                    }
                    else
                    {
                        HLog.Log("Has Send Add friend request..." + "+++++++++++++++" + PNet.pNet.Instance.CurrentOfflineChallengeTargetUserID());
                        PNet.pNet.Instance.ApplySocialRelation(PNet.pNet.Instance.CurrentOfflineChallengeTargetUserID());
                        LoadingNotify.Instance.Show(true);
                    }
                }
                else if (!m_isFried)
                {
                    PNet.pNet.Instance.ApplySocialRelation(PNet.pNet.Instance.CurrentOfflineChallengeTargetUserID());
                    LoadingNotify.Instance.Show(true);
                }
            }
            
            // Disabled on every click, robot games included, to block repeat requests;
            // SetActionBtnIsAction re-enables it when the opponent is still not followed.
            m_btnAction.GetComponent<BoxCollider>().enabled = false;
        }

        void DelaySwapPage()
        {
            // RequireReceiver makes Unity log an error if no component on the button handles
            // SwapNow.
            m_btnAction.SendMessage("SwapNow", SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// Sends a follow request for the offline target when m_isFried is false, then closes the
        /// popup either way.
        /// </summary>
        void OnPopAddFriendClick(GameObject go)
        {
			if( ! m_isFried )
			{
                PNet.pNet.Instance.ApplySocialRelation(PNet.pNet.Instance.CurrentOfflineChallengeTargetUserID());
			}

            ResultPopUp.SetActiveRecursively(false);
        }

        void OnPopCloseClick(GameObject go)
        {
            ResultPopUp.SetActiveRecursively(false);
        }

        /// <summary>
        /// Shrinks the result picture over 0.2 seconds to its current scale divided by 1.2, e.g.
        /// 1.2 becomes 1.0; later calls do nothing.
        /// </summary>
        void ResultPicScale()
        {
            if (scale_continue)
            {
                Vector3 targetScale = m_result_Pic.transform.localScale;
                targetScale = targetScale / 1.2f;

                TweenScale.Begin(m_result_Pic.transform.gameObject, 0.2f, targetScale);
                scale_continue = false;
            }
        }

        /// <summary>
        /// Deactivates the ClickMask child, which lets clicks reach the controls beneath it.
        /// </summary>
        void DisableColldier()
        {
            HLog.Log("4444 : Box Colldier has been set disable");
            transform.FindChild("ClickMask").active = false;
        }
    }
