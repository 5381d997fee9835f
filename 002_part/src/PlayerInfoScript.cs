/*
 * Fills one opponent row of the qualifying list and reacts to its two clickable parts.
 * StartInitPlayerInfo stores the opponent record, labels the row, enables or greys the challenge
 * button from the remaining daily challenges, then calls InitEnemyInfo. InitEnemyInfo shows head,
 * name, rank and power, reading a real player's data from the record and a robot's from a config
 * template looked up by iUserID. GetEnemyPower sums soldier power for either kind. A head click
 * opens the detail screen for this record. A challenge click checks the squad and strength, then
 * sends the request or opens a popup. m_enemyInfo and m_btnChallenge are shared by all methods, so
 * StartInitPlayerInfo must run first.
 */
using UnityEngine;

public class PlayerInfoScript : EventMonoBehavior
{
	/// <summary>
	/// Reassigned on every challenge click that lacks strength, to the "StrengthBuy" child of the
	/// "View Popup_2" object, and then activated.
	/// </summary>
	public GameObject m_buyStrength;

    /// <summary>
    /// Stays null until StartInitPlayerInfo finds a "BtnChallenge" child, and stays null if there
    /// is none; every use checks for null first.
    /// </summary>
    Transform m_btnChallenge = null;
    /// <summary>
    /// Starts as an empty record so the other methods have an object before StartInitPlayerInfo
    /// replaces it with the caller's record.
    /// </summary>
    PNet.QualifyingPlayerInfo m_enemyInfo = new PNet.QualifyingPlayerInfo();
	public void StartInitPlayerInfo( PNet.QualifyingPlayerInfo info )
	{
        m_enemyInfo = info;

        transform.Find("RankLabel").GetComponent<TotemUILabel>().SetText(new TotemString(10001284));
        transform.Find("PowerLabel").GetComponent<TotemUILabel>().SetText(new TotemString(10001276));
        m_btnChallenge = transform.Find("BtnChallenge");
        if (m_btnChallenge != null)
        {
            // Remaining challenges are the daily allowance minus those already used. For example,
            // 5 - 5 = 0 takes the grey branch, where the collider is off and no click handler is
            // attached. 5 - 3 = 2 makes the button active.
            if (PNet.pNet.Instance.GetDailyChallengeCount() - PNet.pNet.Instance.GetLocalPlayer().GetChallengeCount() > 0)
            {
                m_btnChallenge.Find("BG").GetComponent<UISprite>().spriteName = "btn_blue_small";
                // The BoxCollider is what makes the button take clicks, so turning it on or off
                // enables or disables the challenge.
                m_btnChallenge.GetComponent<BoxCollider>().enabled = true;
                UIEventListener.Get(m_btnChallenge.gameObject).onClick = OnChallengeClick;
            }
            else
            {
                m_btnChallenge.Find("BG").GetComponent<UISprite>().spriteName = "btn_grey_small";
                m_btnChallenge.GetComponent<BoxCollider>().enabled = false;
            }
            m_btnChallenge.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001285));
        }
        // Runs last because InitEnemyInfo reads the m_enemyInfo assigned above.
        InitEnemyInfo();
	}

    public void RefreshState()
    {
        if (m_btnChallenge != null)
        {
            // Called through BroadcastMessage("RefreshState") from QualifyCallback when a
            // buy-power result arrives. It turns the button back on after OnChallengeClick
            // disabled its collider.
            m_btnChallenge.GetComponent<UIButton>().isEnabled = true;
        }
    }

    /// <summary>
    /// Returns the summed power of the opponent's soldiers. A real player's soldiers come from
    /// arrSoldierBaseInfo, and a robot's come from its template, using only slots whose soldierID
    /// is above zero.
    /// </summary>
    int GetEnemyPower()
    {
        int power = 0;

        if(!m_enemyInfo.isRobot)//if player's, calculate
        {
            for (int i = 0; i < m_enemyInfo.arrSoldierBaseInfo.Length; i++)
            {
                SoldierBaseInfo soldier = m_enemyInfo.arrSoldierBaseInfo[i];

                // Each equipment id is split into its quotient and remainder by 100, which become
                // two separate arguments. For example, weaponuId 1205 passes 12 and 5.
                power += (int)SoldierAttribute.GetPower(
                    soldier.soldier_id,
                    (int)soldier.soldier_level,
                    soldier.skill1_lv,
                    soldier.skill2_lv,
                    soldier.weaponuId / 100,
                    soldier.weaponuId % 100,
                    soldier.armoruId / 100,
                    soldier.armoruId % 100,
                    soldier.ornamentuId / 100,
                    soldier.ornamentuId % 100);

            }

        }
        else//robot
        {
            // For robots the soldier entries are built from the template. Both skill levels are
            // set to the soldier level. Equipment ids are 0, so every equipment argument passed is
            // 0.
            QualifyingNPCTemplate temp = GameConf.Instance.GetQualifyingNPCTemplate(m_enemyInfo.iUserID);
            for (int i = 0; i < temp.arrSoldiers.Length; i++)
            {
                if (temp.arrSoldiers[i].soldierID > 0)
                {
                    SoldierBaseInfo soldier = new SoldierBaseInfo();
                    soldier.soldier_id = temp.arrSoldiers[i].soldierID;
                    soldier.SoldierLevel = (short)temp.arrSoldiers[i].sodlierLevel;
                    soldier.skill1_lv = temp.arrSoldiers[i].sodlierLevel;
                    soldier.skill2_lv = temp.arrSoldiers[i].sodlierLevel;
                    soldier.user_soldier_id = (int)temp.arrSoldiers[i].soldierID;
                    soldier.weaponuId = 0;
                    soldier.armoruId = 0;
                    soldier.ornamentuId = 0;
                    power += (int)SoldierAttribute.GetPower(
                        soldier.soldier_id, 
                        (int)soldier.soldier_level, 
                        (int)soldier.skill1_lv, 
                        (int)soldier.skill2_lv, 
                        soldier.weaponuId / 100, 
                        soldier.weaponuId % 100, 
                        soldier.armoruId / 100, 
                        soldier.armoruId % 100, 
                        soldier.ornamentuId / 100, 
                        soldier.ornamentuId % 100);

                }
            }
        }

        return power;
    }

    void InitEnemyInfo()
    {
        // Nothing is filled, and no head click is wired, unless iUserID is positive.
        if (m_enemyInfo.iUserID > 0)
        {
            UISprite sHead = transform.Find("Head").GetComponent<UISprite>();
            TotemUILabel labelName = transform.Find("Name").GetComponent<TotemUILabel>();
            TotemUILabel labelRank = transform.Find("RankNum").GetComponent<TotemUILabel>();
            TotemUILabel labelPower = transform.FindChild("PowerNum").GetComponent<TotemUILabel>();
            // The head click handler is attached before the robot/player split, so it is set for
            // every record with a positive id.
            UIEventListener.Get(transform.Find("Head").gameObject).onClick = OnEnemyHeadClick;

            if (!m_enemyInfo.isRobot)
            {
                if (sHead != null)
                {
                    // The head sprite name is "P" followed by the head id. For example,
                    // iPlayerHeadID 3 gives "P3".
                    TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sHead, "P"+m_enemyInfo.iPlayerHeadID);
                    sHead.MakePixelPerfect();
                }
                if (labelName != null)
                {
                    labelName.SetText(new TotemString(m_enemyInfo.strUserName));
                }
                if (labelRank != null)
                {
                    labelRank.SetText(new TotemString(m_enemyInfo.iRank.ToString()));
                }
                if (labelPower != null)
                {
                    labelPower.SetText(new TotemString((GetEnemyPower()).ToString()));
                }
            }
            else//is robot
            {
                // If no template exists for this robot id, the row keeps its previous head, name,
                // rank and power, although the head click is already wired.
                QualifyingNPCTemplate temp = GameConf.Instance.GetQualifyingNPCTemplate(m_enemyInfo.iUserID);
                if (temp != null)
                {
                    if (sHead != null)
                    {
                        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(sHead, temp.playerHead);
                        sHead.MakePixelPerfect();
                    }
                    if (labelName != null)
                    {
                        // Each of the two name parts is resolved through TotemString on its own,
                        // then the two are joined and shown in cyan.
                        labelName.SetText(new TotemString(new TotemString(temp.firstName).GetSystemString() + new TotemString(temp.secondName).GetSystemString(),Color.cyan));
                    }
                    if (labelRank != null)
                    {
                        labelRank.SetText(new TotemString(temp.iRanking.ToString()));
                    }

                    PvpRankTemplate rankTemplate = GameConf.Instance.GetPvpRankTemplateByHonorLV(temp.playerVIPLevel);
                    if (labelPower != null)
                    {
                        // GetEnemyPower looks the same template up again by iUserID.
                        labelPower.SetText(new TotemString((GetEnemyPower()).ToString()));
                    }
                }
            }
        }

    }

    /// <summary>
    /// Passes the whole opponent record to the rank detail screen, then shows that screen.
    /// </summary>
    void OnEnemyHeadClick(GameObject go)
    {

        if (RootScript.Instance.RankDetailScreen != null)
        {
            RootScript.Instance.m_RankDetailScreen.transform.GetComponent<RankPlayerDetailScreen>().SetRankPlayerData(m_enemyInfo); ;

            //显示
            RootScript.Instance.m_RankDetailScreen.SetActive(true);

        }
    }

    /// <summary>
    /// Checks run in this order: first that the squad has a soldier, then that there is enough
    /// strength, and only then is the challenge request sent.
    /// </summary>
    void OnChallengeClick(GameObject go)
    {
		HiccupPlayer player = GameController.Instance.GetLocalPlayer();
		// The squad counts as empty unless at least one selected entry has a soldierId above zero.
		// A null or empty selection list also counts as empty.
		bool bSelectedAllEmpty = true;
		if(player.SelectedSoldiers!=null &&  player.SelectedSoldiers.Count >0 )
		{
			foreach(HiccupPlayer.SoldierId soldierId in player.SelectedSoldiers)
			{
				if(soldierId.soldierId >0)
				{
					bSelectedAllEmpty = false;
					break;
				}
			}
		}
		if(bSelectedAllEmpty)
		{
			// The popup is found by its global object name, and its "PVpopScreen" child is
			// activated along with its children.
			GameObject _PopScreen_1 = GameObject.Find("View Popup");
			if(_PopScreen_1 != null)
			{

	            _PopScreen_1 = _PopScreen_1.transform.FindChild("PVpopScreen").gameObject;
                _PopScreen_1.SetActiveRecursively(true);
				
                _PopScreen_1.transform.FindChild("Label_banner").GetComponent<TotemUILabel>().SetText(new TotemString(10000110));
                _PopScreen_1.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000138, Color.white));
			}
			else
			{
				HLog.LogError("cant find view popup");
			}
			// Returns before the strength check, so no request is sent while the squad is empty.
			return;
		}
		
		//当前体力
		int currentStrength =PNet.pNet.Instance.GetLocalPlayer().GetStrength();
		//需要体力
        int needStrength = uiAttachment.Instance.GetStrengthCostByTimes();

		//满足体力
		if(currentStrength >= needStrength)
		{
            if (m_btnChallenge != null)
            {
                // The collider stays off while the request is pending, so repeated clicks cannot
                // send more challenges. RefreshState turns the button back on.
                m_btnChallenge.GetComponent<BoxCollider>().enabled = false;
            }
			// The opponent is stored on GameController before the request goes out, so code that
			// handles the challenge can read which opponent was chosen.
			GameController.Instance.QualifyingPlayer = m_enemyInfo;
            PNet.pNet.Instance.SendQualifyingChallengeRequest(m_enemyInfo.isRobot, m_enemyInfo.iRank, m_enemyInfo.iUserID);

            GameController.Instance.PlayUISoundEnterBattle();
        }
		else//不满足购买体力
		{
            GameObject go_Buystrength = GameObject.Find("View Popup_2");
            if (go_Buystrength != null)
            {
                m_buyStrength = go_Buystrength.transform.FindChild("StrengthBuy").gameObject;
                m_buyStrength.SetActive(true);
            }
            else
            {
                HLog.LogError("[CTX]!!!!pop is null");
            }
			
		}
    }
}
