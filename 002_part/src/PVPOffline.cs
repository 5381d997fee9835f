/*
 * Runs a Unity screen that lists up to three offline duel opponents from pNet, fills one UI row
 * per opponent, and starts a challenge when the player picks one. OnEnable registers a
 * PVPOfflineCallback with pNet. It then either draws cached opponent data at once or requests it.
 * When that request is answered, the callback calls Init if hasInited is false and refreshShow
 * otherwise. A duel click checks selected soldiers, strength, gold and protect time, then passes
 * the chosen opponent to the reinforcement selection screen. The callback handles the start-fight
 * reply, and the static duel_index tells it which row was chosen.
 */
using UnityEngine;
using PNet;
using System.Collections.Generic;

internal class PVPOffline : EventMonoBehavior
{
    /// <summary>
    /// Result codes that OnStartFightResult acts on. Values 1 to 3 have no member here; the
    /// callback itself acts on 1 and 2 before forwarding.
    /// </summary>
    private enum FIGHT_RESULT
    {
        OK = 0,
        OPPONENT_IS_PROTECTED = 4,
        FREIND_USERED = 5,
        FRIEND_NOT_EXIST = 6,
        NOT_ENOUGH_MONEY = 7,
    }

    /// <summary>
    /// Created on the first OnEnable. Its constructor registers it with pNet, so only later enables
    /// need to call SetCallback explicitly.
    /// </summary>
    PVPOfflineCallback m_callback;
    readonly int REFRESH_COST = 1;

    /// <summary>
    /// Rebuilt from pNet on every refreshShow. Entry i belongs to the UI row "Detail/Player{i}",
    /// and only indices 0 to 2 are ever drawn.
    /// </summary>
    List<OfflineChallengePlayInfo> m_OfflineChallengePlayInfo = new List<OfflineChallengePlayInfo>();
    /// <summary>
    /// Set by the last duel click whose opponent has user_id &gt; 0. EnterPVPOfflineChallenge reads
    /// its user_id and hero_level.
    /// </summary>
    OfflineChallengePlayInfo m_ChallengedPlayInfo = new OfflineChallengePlayInfo();
    public List<OfflineChallengePlayInfo> offlineChallengePlayInfo { get { return m_OfflineChallengePlayInfo; } }
    
    /// <summary>
    /// Only the length of this constant is used. Its 6 characters are cut from a row name such as
    /// "Player2", which leaves "2" as the row index.
    /// </summary>
    private const string PLAYER_LENGTH = "Player";
    private const int OFFLINE_DUEL_COST = 10;

    public GameObject EnergyNotEnoughScreen;
    /// <summary>
    /// Static so PVPOfflineCallback can read it through Duel_Index without holding a row.
    /// IsTargetRobot uses it as an index into offlineChallengePlayInfo.
    /// </summary>
    private static int duel_index = 0;
    public static int Duel_Index { get { return duel_index; } }
    /// <summary>
    /// Public so the callback can decide whether an incoming opponent list needs the full Init or
    /// only refreshShow. Nothing here ever sets it back to false.
    /// </summary>
    public bool hasInited = false;

    /// <summary>
    /// Sets the fixed captions once. All three rows share the same duel and energy text IDs.
    /// EnergyNotEnoughScreen is optional, and its labels are set only when it is assigned.
    /// </summary>
    void Awake()
    {
        transform.FindChild("Detail/Btn_Refresh/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000059));

        if (EnergyNotEnoughScreen != null)
        {
            EnergyNotEnoughScreen.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000127, Color.white));

            EnergyNotEnoughScreen.transform.FindChild("Detail").GetComponent<TotemUILabel>().SetText(new TotemString(10000104, Color.yellow));
        }

        transform.FindChild("Detail/Player2/WinReward/Btn_Duel/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000099, Color.white));
        transform.FindChild("Detail/Player2/BaseInfo/Energy/Label_(").GetComponent<TotemUILabel>().SetText(new TotemString(10000108, Color.white));

        transform.FindChild("Detail/Player1/WinReward/Btn_Duel/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000099, Color.white));
        transform.FindChild("Detail/Player1/BaseInfo/Energy/Label_(").GetComponent<TotemUILabel>().SetText(new TotemString(10000108, Color.white));

        transform.FindChild("Detail/Player0/WinReward/Btn_Duel/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000099, Color.white));
        transform.FindChild("Detail/Player0/BaseInfo/Energy/Label_(").GetComponent<TotemUILabel>().SetText(new TotemString(10000108, Color.white));

        transform.FindChild("Detail/Hints").GetComponent<TotemUILabel>().SetText(new TotemString(10000722, Color.white));

        transform.FindChild("Panel/Top/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000250));
    }

	void OnEnable () 
    {
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.PVP_OFFLINE_SCREEN;

        // The first enable registers the callback through its constructor. Later enables register
        // the same object again so that pNet replies reach this screen.
        if (m_callback == null)
        {
            m_callback = new PVPOfflineCallback(this);
        }
        else
        {
            pNet.Instance.SetCallback(m_callback);
        }

        // With cached data the screen draws immediately. Otherwise it requests opponents with the
        // refresh flag false, and drawing waits for the callback's
        // A_PVP_GET_OFFLINE_CHALLENGE_INFOR reply.
        if (pNet.Instance.HasCacheOfflineChallengeInfo())
        {
            Init();
            hasInited = true;
        }
        else
        {
            pNet.Instance.SendOfflineChallengeTargetRequest(false);
        }
	}

    /// <summary>
    /// Activates the whole hierarchy, all three rows included. refreshShow must run afterwards to
    /// hide rows that have no opponent.
    /// </summary>
    public void Init()
    {
        gameObject.SetActiveRecursively(true);

        IPNetPlayer player = GameController.Instance.LocalPlayer.PNetPlayer;
        int playerLevel = player.GetPlayerLevel();

        OfflinePvpRefreshTemplate template = GameConf.Instance.GetOfflinePvpRefreshTemplate(playerLevel);

        // The refresh price comes from the template for the player's level, the same value that
        // OnBtnRefreshClick compares against the player's money.
        int cost = template.money_value_refresh;
        transform.FindChild("Detail/Btn_Refresh/Label_cost").GetComponent<TotemUILabel>().SetText(new TotemString(cost.ToString(), Color.white));
		
        refreshShow();
    }

    /// <summary>
    /// Hides the loading screen that OnBtnRefreshClick shows before sending its request. Handlers
    /// are assigned with = rather than +=, so repeated calls replace them instead of stacking.
    /// </summary>
    public void refreshShow()
    {	
        LoadingScreen.Instance.Show(false);
		
        for (int i = 0; i < 3; ++i)
        {
            UIEventListener.Get(transform.FindChild("Detail/Player" + i + "/WinReward/Btn_Duel").gameObject).onClick = this.OnBtnDuelClick;
        }

        UIEventListener.Get(transform.FindChild("Detail/Btn_Refresh").gameObject).onClick = this.OnBtnRefreshClick;

        m_OfflineChallengePlayInfo.Clear();
        m_OfflineChallengePlayInfo.AddRange(pNet.Instance.GetOfflineChallengeInfo());

        // A row stays visible only when the list has an entry at i with user_id > 0; every other
        // case falls through to SetActive(false). Example: with two entries, row 2 is hidden, and
        // an entry whose user_id is 0 hides its row too.
        for(int i = 0; i < 3; i++)
        {
            Transform player = transform.FindChild("Detail/Player" + i);
            if(null == player)
            {
                continue;
            }
	
            HLog.Log("--------m_OfflineChallengePlayInfo Count : " + m_OfflineChallengePlayInfo.Count);
            if(i < m_OfflineChallengePlayInfo.Count)
            {
                if(m_OfflineChallengePlayInfo[i].user_id > 0)
                {
                    player.gameObject.SetActive(true);
                    // Sets the head icon, level, name and honor-rank icon from the entry. The rank
                    // icon is chosen from vip_level.
                    string playerIcon = GameController.Instance.GetPlayerHeadIconName(m_OfflineChallengePlayInfo[i].head_pic);
                    UISprite tempSprite = player.FindChild("BaseInfo/PlayerIcon/p10").GetComponent<UISprite>();

                    tempSprite.MakePixelPerfect();
                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(tempSprite, playerIcon);
                    player.FindChild("BaseInfo/Level").GetComponent<TotemUILabel>().SetText(new TotemString(m_OfflineChallengePlayInfo[i].hero_level.ToString(), Color.white));

                    player.FindChild("BaseInfo/Name").GetComponent<TotemUILabel>().SetText(new TotemString(m_OfflineChallengePlayInfo[i].nick_name, Color.white));

                    // 添加荣誉等级
                    HLog.Log("4444 : Offline Palyer Vip Level : " + m_OfflineChallengePlayInfo[i].vip_level);
                    string honor_rank = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, m_OfflineChallengePlayInfo[i].vip_level);
                    player.FindChild("BaseInfo/honor_rank/Icon_rank").GetComponent<UISprite>().spriteName = honor_rank;

                    HLog.Log("m_OfflineChallengePlayInfo[i0].nick_name = " + m_OfflineChallengePlayInfo[i].nick_name);
                    // Draws five slots per opponent. icon_mask[j] picks how slot j is drawn, so
                    // icon_mask, soldier_id and soldier_level need at least five elements. The
                    // soldier sprite is switched on first; a mask value outside the three cases
                    // leaves it on and changes nothing else.
                    for(int j = 0; j < 5; j++)
                    {
                        player.FindChild("SoldierList/soldier" + j).GetComponent<UISprite>().gameObject.SetActive(true);
                        switch(m_OfflineChallengePlayInfo[i].icon_mask[j])
                        {
                            // An empty slot hides all four of its parts: the back frame, the
                            // sprite, the label and the evolution icon.
                            case (int)TYPE_OFFLINE_FIGHTERS_INFO.None :
                                player.FindChild("SoldierList/IconBack"+j).GetComponent<UISprite>().gameObject.SetActive(false);
                                player.FindChild("SoldierList/soldier"+j).GetComponent<UISprite>().gameObject.SetActive(false);
                                player.FindChild("SoldierList/lable"+j).GetComponent<TotemUILabel>().gameObject.SetActive(false);
                                player.FindChild("SoldierList/EvolutionIcon" + j).gameObject.SetActive(false);
                            break;

                            // The template is looked up only for soldierId > 0. With a template,
                            // the back frame name comes from star_rank (star_rank 3 gives
                            // "Head_3"). The head icon loads through OnAtlasLoaded, and the label
                            // shows "Lv" followed by the level.
                            case (int)TYPE_OFFLINE_FIGHTERS_INFO.Soldier :
                            {
                                int soldierId = m_OfflineChallengePlayInfo[i].soldier_id[j];
                                SoldierBaseAttributeTemplate info = null;
                                if(soldierId > 0)
                                {
                                    info = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldierId);
                                }
                                
                                if(info != null)
                                {
                                    UISprite backIcon = player.FindChild("SoldierList/IconBack"+j).GetComponent<UISprite>();
                                    if(backIcon != null)
                                    {
                                        backIcon.gameObject.SetActive(true);
                                        string spriteName = string.Format("Head_{0}", (int)info.star_rank);
                                        backIcon.spriteName = spriteName;
                                    }

                                    UISprite s = player.FindChild("SoldierList/soldier" + j).GetComponent<UISprite>();
                                    TotemUILabel l = player.FindChild("SoldierList/lable" + j).GetComponent<TotemUILabel>();

                                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(s, info.SoldierHeadIcon, OnAtlasLoaded);
                                    l.SetText(new TotemString("Lv" + m_OfflineChallengePlayInfo[i].soldier_level[j]));
                                    l.gameObject.SetActive(true);
                                    uiAttachment.Instance.ShowFireWindWaterEarthLogo(soldierId, player.FindChild("SoldierList/EvolutionIcon" + j).GetComponent<UISprite>());
                                }
                                else
                                {
                                    // With no template, the back frame and evolution icon are
                                    // hidden. The sprite and label stay active without being given
                                    // new content.
                                    player.FindChild("SoldierList/IconBack"+j).GetComponent<UISprite>().gameObject.SetActive(false);
                                    player.FindChild("SoldierList/soldier" + j).GetComponent<UISprite>().gameObject.SetActive(true);
                                    player.FindChild("SoldierList/lable" + j).GetComponent<TotemUILabel>().gameObject.SetActive(true);
                                    player.FindChild("SoldierList/EvolutionIcon" + j).gameObject.SetActive(false);
                                }
                            }
                            break;

                            case (int)TYPE_OFFLINE_FIGHTERS_INFO.Rein :
                            {
                                // Borrows the atlas of the row's Icon_Level sprite to show
                                // "Icon_Question". The sprite is then scaled to 0.64 of its
                                // pixel-perfect size.
                                UIAtlas uiAtlas = player.FindChild("BaseInfo/Icon_Level").GetComponent<UISprite>().atlas;
                                UISprite questionSprite = player.FindChild("SoldierList/soldier" + j).GetComponent<UISprite>();
                                questionSprite.atlas = uiAtlas;
                                questionSprite.spriteName = "Icon_Question";
                                questionSprite.MakePixelPerfect();
                                questionSprite.transform.localScale *= 0.64f;
                                player.FindChild("SoldierList/lable"+j).GetComponent<TotemUILabel>().gameObject.SetActive(true);
                                player.FindChild("SoldierList/EvolutionIcon" + j).gameObject.SetActive(false);
                                player.FindChild("SoldierList/IconBack"+j).GetComponent<UISprite>().gameObject.SetActive(false);
                            }
                            break;
                        }
                    }
                    // Appends a closing parenthesis to power_can_get.
                    player.FindChild("BaseInfo/Energy/Label").GetComponent<TotemUILabel>().SetText(new TotemString(m_OfflineChallengePlayInfo[i].power_can_get.ToString() + ")", Color.white));

                    // The gold reward is shown only when the local player's offline gold switch
                    // equals 1; any other value hides it.
                    if (pNet.Instance.GetLocalPlayer().GetOfflineGoldSwitch() == 1)
                    {
                        player.FindChild("BaseInfo/Gold").gameObject.SetActive(true);
                        player.FindChild("BaseInfo/Gold/Label").GetComponent<TotemUILabel>().SetText(new TotemString(m_OfflineChallengePlayInfo[i].money_can_get.ToString(), Color.white));
                    }
                    else
                    {
                        player.FindChild("BaseInfo/Gold").gameObject.SetActive(false);
                    }

                    int heroLevel = m_OfflineChallengePlayInfo[i].hero_level;
                    // cost_money is the price shown on the row. OnBtnDuelClick compares the same
                    // field with the player's gold.
                    player.FindChild("WinReward/Lable_GoldGet").GetComponent<TotemUILabel>().SetText(new TotemString(m_OfflineChallengePlayInfo[i].cost_money.ToString(), Color.white));
                    continue;
                }
            }

            player.gameObject.SetActive(false);
        }

        ResourceScript.Instance.Refresh();
    }

    /// <summary>
    /// Called when a soldier head icon finishes loading; a null _sprite does nothing. If the loaded
    /// item maps to a cached atlas object, the method zeroes the top and right padding of sprite
    /// item.m_id, switches the atlas material shader, and assigns the atlas and its first sprite
    /// name. In every non-null case, the sprite is then enabled, made pixel-perfect and scaled to
    /// 0.57.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, Object _sprite)
    {
        if (_sprite != null)
        {
            UISprite sprite = (UISprite)_sprite;
            if (item != null)
            {
                GameObject go = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (go != null)
                {
                    UIAtlas atlas = go.GetComponent<UIAtlas>();
                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;
                    // Shader.Find looks the shader up by name, so it must be available at runtime
                    // under that exact name.
                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = atlas;
                    if (atlas.spriteList.Count > 0)
                    {
                        sprite.spriteName = atlas.spriteList[0].name;
                    }

                    sprite.enabled = true;
                }
            }

            sprite.enabled = true;
            sprite.MakePixelPerfect();
            sprite.transform.localScale *= 0.57f;
        }
    }

    /// <summary>
    /// The first gate requires at least one selected soldier with soldierId &gt; 0. A null list, an
    /// empty list or a list of zero IDs shows the popup and returns before any other check.
    /// </summary>
    void OnBtnDuelClick(GameObject go)
    {
        //判断出战是否为空
        HiccupPlayer localPlayer = GameController.Instance.GetLocalPlayer();
        bool isEmptySoldierList = true;
        if(localPlayer.SelectedSoldiers != null)
        {
            if (localPlayer.SelectedSoldiers.Count > 0)
            {
                foreach(HiccupPlayer.SoldierId soldier in localPlayer.SelectedSoldiers)
                {
                    if(soldier.soldierId > 0)
                    {
                        isEmptySoldierList = false;
                        break;
                    }
                }
            }
        }

        if(isEmptySoldierList)
        {
            GameObject popupRoot = GameObject.Find("View Popup");
            if (popupRoot != null)
            {
                popupRoot = popupRoot.transform.FindChild("PVpopScreen").gameObject;
                popupRoot.SetActiveRecursively(true);

                popupRoot.transform.FindChild("Label_banner").GetComponent<TotemUILabel>().SetText(new TotemString(10000110));
                popupRoot.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000138, Color.white));
            }
            else
            {
                HLog.LogError("cant find view popup");
            }

            return;
        }

        IPNetPlayer localPlayerData = GameController.Instance.LocalPlayer.PNetPlayer;
        
        // The button sits at Detail/PlayerN/WinReward/Btn_Duel, so parent.parent is "PlayerN".
        // Cutting off the prefix turns "Player1" into index 1, and the index is checked against
        // the list count before use.
        int index = 0;
        string indexStr = go.transform.parent.parent.name;
        indexStr = indexStr.Substring(PLAYER_LENGTH.Length);
        if (int.TryParse(indexStr, out index) && index < m_OfflineChallengePlayInfo.Count)
        {
            if (m_OfflineChallengePlayInfo[index].user_id > 0)
            {
                // The selection is stored before the strength and gold checks, so it changes even
                // when a later check stops the duel.
                duel_index = index;

                m_ChallengedPlayInfo = m_OfflineChallengePlayInfo[index];
                HLog.Log("Selected player is index:" + index);
                int localMoney = localPlayerData.GetMoney(PRODUCT_TYPE.GOLD);
                int needMoney = m_ChallengedPlayInfo.cost_money;
                // The checks run in order and stop at the first failure. Strength below
                // offline_cost opens strength purchase; cost_money above gold opens fast gold
                // purchase; a protect time not later than server time starts at once; otherwise a
                // confirm dialog appears. Example: strength is fine, gold is 50 and cost is 80, so
                // the gold panel opens.
                if(pNet.Instance.GetLocalPlayer().GetStrength() < uiAttachment.Instance.offline_cost)
                {
                    if (null != RootScript.Instance && null != RootScript.Instance.m_strengthBuy)
                    {
                        RootScript.Instance.m_strengthBuy.SetActive(true);
                    }

                }
                else if (needMoney > localMoney)
                {
                    if(null != RootScript.Instance)
                    {
                        RootScript.Instance.FastBuyGold.SetActive(true);
                    }
                }
                else if (pNet.Instance.GetLocalPlayer().GetProtectTime()<=PNet.Tools.GetCurrentGatewayServerTime())
                {
                    EnterPVPOfflineChallenge();
                }
                else
                {
                    string str = GameConf.Instance.GetRandomTextByID(10000393);

                    // The dialog calls back by method name on this gameObject, so the string has
                    // to match OnConfirmClickMsgDialog. A confirmed duel clears the local protect
                    // time when the callback gets a successful start.
                    MessageDialog.Instance.Show(str, EMESSAGEDIALOG.SELECT_BOX, this.gameObject, "OnConfirmClickMsgDialog");
                }
            }
        }
    }
    /// <summary>
    /// Opens the reinforcement selection for the chosen opponent with the NORMAL challenge type.
    /// This method sends no request to the server itself.
    /// </summary>
    public void EnterPVPOfflineChallenge()
    {
        RootScript.Instance.ReinforcementScreen.GetComponent<SelectReinforcementScreen>().ShowReinforcementSelectScreen(m_ChallengedPlayInfo.user_id, m_ChallengedPlayInfo.hero_level, EOFFLINE_CHALLENGE_TYPE.NORMAL);
    }
    void OnConfirmClickMsgDialog()
    {
        EnterPVPOfflineChallenge();
    }
    /// <summary>
    /// The price and currency come from the level template. If the player can pay, the method shows
    /// the loading screen and requests a refreshed list (flag true); refreshShow later hides the
    /// loading screen through the callback. If the player cannot pay, the fast gold purchase panel
    /// opens.
    /// </summary>
    void OnBtnRefreshClick(GameObject go)
    {
        IPNetPlayer localPlayer = GameController.Instance.LocalPlayer.PNetPlayer;
        int playerLevel = localPlayer.GetPlayerLevel();
        OfflinePvpRefreshTemplate template = GameConf.Instance.GetOfflinePvpRefreshTemplate(playerLevel);
        int localMoney = localPlayer.GetMoney(template.money_type_refresh);
        int cost = template.money_value_refresh;
        
        if (cost <= localMoney)
        {
            LoadingScreen.Instance.Show(true);
            pNet.Instance.SendOfflineChallengeTargetRequest(true);
            // Reports an event named by text 36000034, with the player level, cost type and cost
            // value as strings.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
            dict.Add("CostType", "TotemCoin");
            dict.Add("CostValue", cost.ToString());
            TalkingDataController.OnTalkingDataEvent(new TotemString(36000034).GetSystemString(), dict);

        }
        else if (RootScript.Instance != null)
        {
            RootScript.Instance.FastBuyGold.SetActive(true);
        }
    }

    /// <summary>
    /// Turns result codes into notices. FRIEND_NOT_EXIST first removes the missing friend from the
    /// reinforcement screen, FREIND_USERED only logs, and OK only logs because game setup happens
    /// in the callback. Unlisted codes are ignored.
    /// </summary>
    public void OnStartFightResult(int result)
    {
        switch(result)
        {
            case (int)FIGHT_RESULT.OPPONENT_IS_PROTECTED:
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10000364).GetSystemString(), Color.red);
                break;
            }
            case (int)FIGHT_RESULT.FREIND_USERED:
            {
                HLog.LogError("4444 : Friend has support before");
                break;
            }
            case (int)FIGHT_RESULT.FRIEND_NOT_EXIST:
            {
                RootScript.Instance.ReinforcementScreen.GetComponent<SelectReinforcementScreen>().DeleteNotExistFriendRein();
                NotifyScreen.Instance.ShowMessage(new TotemString(10000292).GetSystemString(), Color.white);
                break;
            }

			case (int)FIGHT_RESULT.NOT_ENOUGH_MONEY:
			{
				if(NotifyScreen.Instance != null)
				{
					NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000150));
				}
				break;
			}

            case (int)FIGHT_RESULT.OK:
            {
                HLog.Log("PVPOffline is  started!");
                break;
            }

            default:
            break;
        }
    }

}

/// <summary>
/// Creating an instance registers it with pNet, so constructing it is enough to receive replies.
/// After its own handling, every reply is passed to the base class.
/// </summary>
internal class PVPOfflineCallback : PNetCallback
{
	PVPOffline m_pvpofflineScreen;
	
	public PVPOfflineCallback(PVPOffline screen)
	{
		m_pvpofflineScreen = screen;
		pNet.Instance.SetCallback (this);
	}
	
	public override void NotifyActionResult (IPNetAction action, pNetResult rst)
	{
		// Only OK replies are handled here; any other result goes straight to the base call.
		if (rst == pNetResult.OK)
		{
			pNetActionType type = action.GetActionType();
			switch ((int)type)
            {
	            case (int)pNetActionType.A_PVP_GET_OFFLINE_CHALLENGE_INFOR:
	    		    // Robot names are converted before the screen reads the list, so the rows show
	    		    // text instead of numeric IDs.
	    		    ConvertPlayerNameIdToString();
                    if (!m_pvpofflineScreen.hasInited)
                    {
                        HLog.Log("PVPScreenCallback, 获得离线匹配信息");
                        m_pvpofflineScreen.Init();
                        m_pvpofflineScreen.hasInited = true;
                    }
                    else
                    {
                        HLog.LogWarning("刷新离线匹配信息 current power " + GameController.Instance.LocalPlayer.PNetPlayer.GetPower());
                        m_pvpofflineScreen.refreshShow();
                    }
                break;
	            // Closes the loading notice and reads the action data as an int result code.
	            case (int)pNetActionType.A_PVP_START_FIGHT:
                    LoadingNotify.Instance.Show(false);
                    int result = (int)action.GetActionData();
		            if (result == 0)
		            {
                        HLog.LogWarning("离线战斗开始OK");
                        // On success the method sets the map, play mode and single-player mode,
                        // then prepares players. If the chosen opponent is a robot it takes seat
                        // 1. It then pre-starts the game, clears the local protect time and adds
                        // the reinforcement.
                        GameController.Instance.CurrentSelectedMapID = 22; // offline challenge
                        GameController.Instance.gamePlayMode = GamePlayMode.eGPM_OfflineChallenge;
                        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
                        GameController.Instance.PreparePlayers(22);
                        
						// IsTargetRobot reads Duel_Index, which the duel click set.
						if(IsTargetRobot())
						{
							GameController.Instance.RobotSeat = 1;
						}

						uiAttachment.Instance.PreStartGame(true);
					
						pNet.Instance.GetLocalPlayer().SetProtectTime(0);

					
						if (RootScript.Instance != null)
						{
							RootScript.Instance.ReinforcementScreen.GetComponent<SelectReinforcementScreen>().AddReinfrocement();
						}
		            }
					else if (result == 2)
					{
						// Result 2 requests a fresh opponent list without the refresh flag, shows
						// a notice and closes the reinforcement screen, passing a null GameObject.
						pNet.Instance.SendOfflineChallengeTargetRequest(false);

						GameObject go = null;
						NotifyScreen.Instance.ShowMessage(new TotemString(10000654).GetSystemString(), Color.white);
						if (RootScript.Instance != null)
						{
							RootScript.Instance.ReinforcementScreen.GetComponent<SelectReinforcementScreen>().OnBtnCloseClick(go);
						}
					}
            		// This is a separate if from the chain above. A result of 1 opens strength
            		// purchase, and every other value, 0 and 2 included, is also passed to
            		// OnStartFightResult, where 0 only logs.
            		if (result == 1){
						if (RootScript.Instance != null)
						{
							RootScript.Instance.m_strengthBuy.SetActive(true);
						}
					}
					else{
						m_pvpofflineScreen.OnStartFightResult(result);
					}
                break;
    	    }
        }

        // Runs for every reply, handled or not.
        base.NotifyActionResult (action, rst);
	}

    /// <summary>
    /// Robot entries (is_robot not 0) carry a numeric text ID in nick_name, which is replaced by
    /// the looked-up text. A nick_name that does not parse is logged and left as it was. Each entry
    /// is read, changed and stored back at the same index, so the change reaches the list whether
    /// the type is a class or a struct.
    /// </summary>
    private void ConvertPlayerNameIdToString()
    {
        List<OfflineChallengePlayInfo> backupInfoList = pNet.Instance.GetOfflineChallengeInfo();
        List<OfflineChallengePlayInfo> newInfoList = new List<OfflineChallengePlayInfo>();
        for (int i = 0; i < backupInfoList.Count; i++)
        {
            if (backupInfoList[i].is_robot != 0)
            {
                int nameId = 0;
                if (int.TryParse(backupInfoList[i].nick_name, out nameId))
                {
                    OfflineChallengePlayInfo backupInfo = backupInfoList[i];
                    backupInfo.nick_name = GameConf.Instance.GetRandomTextByID(nameId);
                    backupInfoList[i] = backupInfo;
                }
                else
                {
                    HLog.LogError("4444: Int32.TryParse() Error, nick_name value " + backupInfoList[i].nick_name + "  is not an int string");
                }
            }

            newInfoList.Add(backupInfoList[i]);
        }
    }
	
	/// <summary>
	/// Reads the entry at Duel_Index in the screen's list, so a duel must have been chosen before
	/// this runs. Returns true when is_robot is not zero.
	/// </summary>
	private bool IsTargetRobot()
	{
		// Duel_Index must be below the list's count. refreshShow rebuilds the list, so a refresh
		// between the click and the reply changes which entry is read here.
		if(m_pvpofflineScreen.offlineChallengePlayInfo[PVPOffline.Duel_Index].is_robot != 0)
		{
			return true;
		}
		return false;
	}


}
