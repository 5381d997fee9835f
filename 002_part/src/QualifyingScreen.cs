/*
 * Builds and runs a ranking-challenge screen from the local player's data. Awake caches four
 * panels, sets the static labels and binds the button handlers. Each OnEnable then resets the
 * refresh flag, sets up the network callback and rebuilds all panels through
 * RefreshQualifyingScreen. The panels show the player's configured soldiers and their summed
 * power, the current rank and reward, the remaining challenges with their costs, and up to four
 * challengers. Handlers check currency or eligibility on the local player before sending a pNet
 * request, or they open other screens held by RootScript; any deactivation destroys the object.
 */
using System;
using UnityEngine;
using PNet;

public class QualifyingScreen : EventMonoBehavior
{
    /// <summary>
    /// Built on the first enable by InitCallBackScript, which passes this screen to it.
    /// </summary>
    private QualifyCallback m_callBack;
    /// <summary>
    /// Number of challenger slots, Enemy1 to Enemy4, that InitBottomRight fills; challengers beyond
    /// this count are not shown.
    /// </summary>
    private const int enemyTotalNum = 4;
    /// <summary>
    /// Number of configured soldier slots, Soldier0 to Soldier4, walked by InitTop; the configured
    /// soldier array is indexed from 0 up to this count.
    /// </summary>
    private const int confSoldierTotalNum = 5;

    private Transform m_top;
    private Transform m_middle;
    private Transform m_bottomLeft;
    private Transform m_bottomRight;

    void Awake()
    {
        // The panels are looked up once and reused by every refresh; a missing panel is only
        // logged here.
        m_top = transform.Find("MainPanel/Top");
        m_middle = transform.Find("MainPanel/Middle");
        m_bottomLeft = transform.Find("MainPanel/BottomLeft");
        m_bottomRight = transform.Find("MainPanel/BottomRight");
        if (null == m_top)
        {
            HLog.LogError("[CTX]--------- QualifyingScreen Top is Null.");
        }
        if (null == m_middle)
        {
            HLog.LogError("[CTX]--------- QualifyingScreen Middle is Null.");
        }
        if (null == m_bottomLeft)
        {
            HLog.LogError("[CTX]--------- QualifyingScreen BottomLeft is Null.");
        }
        if (null == m_bottomRight)
        {
            HLog.LogError("[CTX]--------- QualifyingScreen BottomRight is Null.");
        }

        // Marks this as the active screen in the shared RootScript state as soon as the object
        // wakes.
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.QUALIFY_LIST_SCREEN;

        transform.Find("Top/Label_Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000565));

        m_top.Find("MyConfLabel").GetComponent<TotemUILabel>().SetText(new TotemString(10001275, Color.cyan));
        m_top.Find("MyPowerLabel").GetComponent<TotemUILabel>().SetText(new TotemString(10001276, Color.cyan));
        m_top.Find("BtnToBarrack/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001274));

        m_middle.Find("MyRankLabel").GetComponent<TotemUILabel>().SetText(new TotemString(10001277, Color.cyan));
        m_middle.Find("BtnShowRewardExplain/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001278));
        m_middle.Find("BtnShowRankList/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001279));
        m_middle.Find("BtnGetReward/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001280));

        m_bottomLeft.Find("RemainingTimesLabel").GetComponent<TotemUILabel>().SetText(new TotemString(10001281, Color.cyan));
        m_bottomLeft.Find("BtnResetTimes/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001282));
        m_bottomLeft.Find("BtnRefreshEnemy/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001283));

        // The button under Top leads back to the main screen, and the reward explanation opens
        // from the Icon_Info object.
        UIEventListener.Get(transform.Find("Top/Button").gameObject).onClick = OnToMainUIClick;
        UIEventListener.Get(m_top.Find("BtnToBarrack").gameObject).onClick = OnToBarrackScreenClick;
        UIEventListener.Get(m_middle.Find("Icon_Info").gameObject).onClick = OnShowRewardExplainClick;
        UIEventListener.Get(m_middle.Find("BtnShowRankList").gameObject).onClick = OnShowRankListClick;
        UIEventListener.Get(m_middle.Find("BtnGetReward").gameObject).onClick = OnGetRewardClick;

        UIEventListener.Get(m_bottomLeft.Find("BtnResetTimes").gameObject).onClick = OnResetTimesClick;
        UIEventListener.Get(m_bottomLeft.Find("BtnRefreshEnemy").gameObject).onClick = OnRefreshEnemyClick;
        
        // Points the UIAnchor components of Top and its button at the 2D UI camera so they anchor
        // against that camera; this is skipped when either object is not found.
        GameObject cam = GameObject.Find("UI Root (2D)/2D Camera");
        Transform top = transform.Find("Top");
        if (cam != null && top != null)
        {
            Camera aimCam = cam.GetComponent<Camera>();
            transform.Find("Top").GetComponent<UIAnchor>().uiCamera = aimCam;
            transform.Find("Top/Button").GetComponent<UIAnchor>().uiCamera = aimCam;
        }   
    }

    private void OnShowRewardExplainClick(GameObject go)
    {
        if (null!=RootScript.Instance)
        {
            RootScript.Instance.RewardExplainScreen.SetActive(true);
        }
    }

    private void OnShowRankListClick(GameObject go)
    {
        if (null != RootScript.Instance)
        {
            RootScript.Instance.WorldTopTenScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Time of the last accepted refresh click, starting at construction, so clicks in the first
    /// half second after the screen is created are ignored as well.
    /// </summary>
    DateTime LastClickTime = DateTime.Now;
    private void OnRefreshEnemyClick(GameObject go)
    {
        // Debounce: a click 0.3 s after the last accepted one is dropped, while one 0.6 s after it
        // goes through and restarts the window.
        if ((DateTime.Now - LastClickTime).TotalSeconds > 0.5f)
        {
            LastClickTime = DateTime.Now;
            int itemCount = PNet.pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PRODUCT_DIAMOND);
            int cost = PNet.pNet.Instance.GetLocalPlayer().GetQualifyingRefreshCost();

            // The refresh is paid in diamonds; with 10 diamonds and a cost of 10 the request path
            // is taken, and with 9 the fast-buy screen opens instead.
            if (itemCount >= cost)
            {
                HLog.LogError("[CTX]--------- OnRefreshEnemyClick  uiAttachment.Instance.QualifyingScreenCanRefresh: " + uiAttachment.Instance.QualifyingScreenCanRefresh);
                if (null != LoadingNotify.Instance)
                {
                    LoadingNotify.Instance.Show(true);
                }
                // The flag is cleared before sending, so repeated clicks cannot send a second
                // request until something sets the flag back; OnEnable sets it to true.
                if (uiAttachment.Instance.QualifyingScreenCanRefresh)
                {
                    uiAttachment.Instance.QualifyingScreenCanRefresh = false;
                    PNet.pNet.Instance.SendQualifyingRefreshCanChallengeRequest();
                }
            }
            else
            {
                if (null!=RootScript.Instance)
                {
                    RootScript.Instance.FastBuyGold.SetActive(true);
                }
            }
        }
    }

    private void OnResetTimesClick(GameObject go)
    {
     
        // Buying more challenges is checked against gold and the same cost that InitBottomLeft
        // shows on the reset button.
        int itemCount = PNet.pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PRODUCT_GOLD);
        int itemCost = PNet.pNet.Instance.GetLocalPlayer().GetHeroInstanceTimesCost();
       
        if (itemCount >= itemCost)
        {
            PNet.pNet.Instance.SendQualifyingTimesBuyRequest();
        }
        else
        {
            // When there is not enough gold, the player is sent to the mall instead of getting an
            // error.
            uiAttachment.Instance.ToMall();
        }
    }

    private void OnToMainUIClick(GameObject go)
    {
        if (null != RootScript.Instance)
        {
            RootScript.Instance.MainScreenShow();
            // Deactivating runs OnDisable, which clears RootScript's reference and destroys this
            // object, so the screen does not survive leaving it.
            gameObject.SetActive(false);
        }
    }

    private void OnToBarrackScreenClick(GameObject go)
    {
        if (null!=RootScript.Instance)
        {
            // Same teardown through OnDisable as going back to the main screen, followed by
            // showing the barrack screen.
            gameObject.SetActive(false);
            RootScript.Instance.BarrackScreen.SetActive(true);
        }
    }

    void InitCallBackScript()
    {
        if (m_callBack == null)
        {
            m_callBack = new QualifyCallback(this);
        }
        else
        {
            pNet.Instance.SetCallback(m_callBack);
        }
    }

    /// <summary>
    /// Listener passed to TotemSpriteHelper in InitTop; it receives the loading item and the head
    /// UISprite whose atlas was requested.
    /// </summary>
    public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
    {
        if (null != _sprite)
        {
            UISprite sprite = (UISprite)_sprite;
            if (item != null)
            {
                // The atlas object is taken from the resource cache by the item's id, and the same
                // id names the sprite inside it whose padding is zeroed.
                GameObject spriteObj = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (null != spriteObj)
                {
                    UIAtlas atlas = spriteObj.GetComponent<UIAtlas>();
                    atlas.GetSprite(item.m_id).paddingTop = 0;
                    atlas.GetSprite(item.m_id).paddingRight = 0;
                    atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    sprite.atlas = atlas;
                    // An empty atlas keeps the sprite's current name, because the first listed
                    // sprite name is used only when one exists.
                    if (atlas.spriteList.Count > 0)
                    {
                        sprite.spriteName = atlas.spriteList[0].name;
                    }
                }
            }
            // The sprite is enabled and resized to its pixel size even when the item is null and
            // no atlas was assigned.
            sprite.enabled = true;
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// The same handler serves both press and release, because the press state is forwarded so the
    /// popup can follow it. The id and power shown come from the ContentContainer that InitTop
    /// fills.
    /// </summary>
    private void OnSoldierPress(GameObject go, bool state)
    {
        ContentContainer cc = go.GetComponent<ContentContainer>();
        if (null != cc && null != uiAttachment.Instance)
            uiAttachment.Instance.ShowInfoPopUp(PRODUCT_TYPE.PRODUCT_SOLDIER, cc.id, cc.extraValue, string.Empty, Input.mousePosition, state);
    }
    
    private void InitTop()
    {
        Transform soldierList = m_top.Find("ConfSoldierPanel/SoldierList");
        if (null != soldierList)
        {
            // Unlock hints start hidden and only come back for empty slots 2 to 4 that are still
            // locked.
            soldierList.Find("Soldier2UnlockInfo").gameObject.SetActive(false);
            soldierList.Find("Soldier3UnlockInfo").gameObject.SetActive(false);
            soldierList.Find("Soldier4UnlockInfo").gameObject.SetActive(false);
            int total_power = 0;
            // The configured soldier array is read by slot index, so it must have at least
            // confSoldierTotalNum entries.
            SoldierBaseInfo[] confList = GameController.Instance.GetLocalPlayer().SoldierBaseInfo_Array_Conf;
            for (int i = 0; i < confSoldierTotalNum; ++i)
            {
                Transform confSoldierTrans = soldierList.Find("Soldier" + i);
                if (null != confSoldierTrans)
                {
                    // A soldier_id of 0 or less marks an empty slot, which is hidden in the else
                    // branch.
                    if (confList[i].soldier_id > 0)
                    {
                        confSoldierTrans.gameObject.SetActive(true);
                        SoldierBaseAttributeTemplate template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(confList[i].soldier_id);
                        if (null != template)
                        {
                            // The frame sprite name comes from the star rank, so a star rank of 3
                            // gives "Head_3".
                            confSoldierTrans.Find("Quality").gameObject.GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)template.star_rank);
                            confSoldierTrans.Find("Level/Label").gameObject.GetComponent<TotemUILabel>().SetText(new TotemString(confList[i].SoldierLevel.ToString(), Color.white));
                            uiAttachment.Instance.ShowFireWindWaterEarthLogo(confList[i].soldier_id, confSoldierTrans.Find("Evolution").GetComponent<UISprite>());
                            for (int j = 0; j < 5; ++j)
                            {
                                Transform star = confSoldierTrans.Find("StarsLevel/Star" + j);
                                if (null != star)
                                {
                                    // With star_count 2 and star_max 4, stars 0 and 1 are bright,
                                    // stars 2 and 3 are dark, and star 4 is hidden.
                                    if (template.star_count > j)
                                    {
                                        star.gameObject.SetActive(true);
                                        star.GetComponent<UISprite>().spriteName = GlobalDef.StarString;
                                    }
                                    else if (template.star_max > j)
                                    {
                                        star.gameObject.SetActive(true);
                                        star.GetComponent<UISprite>().spriteName = GlobalDef.StarDarkString;
                                    }
                                    else
                                    {
                                        star.gameObject.SetActive(false);
                                    }
                                }
                            }
                            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(confSoldierTrans.Find("Head").GetComponent<UISprite>(), template.SoldierHeadIcon, OnAtlasLoaded);
                            confSoldierTrans.Find("Head").GetComponent<UISprite>().enabled = true;
                            // The head is scaled down to 70 percent in x and y after the sprite
                            // request is made.
                            confSoldierTrans.Find("Head").localScale = new Vector3(0.70f, 0.70f, 1);
                            ContentContainer cc = confSoldierTrans.gameObject.GetComponent<ContentContainer>();
                            if (null == cc)
                            {
                                cc = confSoldierTrans.gameObject.AddComponent<ContentContainer>();
                            }
                            SoldierAttribute soldierAttr = null;
                            // Power stays -1 when the configured user_soldier_id is not a key in
                            // the player's Soldiers dictionary.
                            int Power = -1;
                            if (GameController.Instance.GetLocalPlayer().Soldiers.TryGetValue(confList[i].user_soldier_id, out soldierAttr))
                            {
                                Power = soldierAttr.Power;
                            }
                            // These values feed OnSoldierPress, and extraValue is what gets added
                            // into the total power below.
                            cc.id = confList[i].soldier_id;
                            cc.extraValue = Power;
                          HLog.LogError("[CTX]--------- name: "+ GameConf.Instance.GetRandomTextByID(template.soldier_name_ID)+ " soldier_id : " + confList[i].soldier_id + "  weaponuId : " + confList[i].weaponuId + "  armoruId : " + confList[i].armoruId + "  ornamentuId : " + confList[i].ornamentuId + "  soldierPower: " + Power);
                            UIEventListener.Get(confSoldierTrans.gameObject).onPress = OnSoldierPress;
                            total_power += cc.extraValue;
                        }
                    }
                    else
                    {
                        confSoldierTrans.gameObject.SetActive(false);
                        // Only slots 2, 3 and 4 can show an unlock hint, and only while the
                        // barrack unlock manager reports them as locked.
                        if(i == 2 || i == 3 || i == 4)
                        {
                            if (!UnlockMoudleManager.Instance.IsBarrackPeiZhiUnlockBySlot(i))
                            {
                                // The slot number is turned into a module type by adding 50, so
                                // slot 3 looks up (eGameMoudleType)53 under the barrack system.
                                HLog.LogError("[CTX]--------- " + (eGameMoudleType)(50+i));
                                UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(eGameSystemType.eGST_Barrack, (eGameMoudleType)(50 + i));
                                if (null != info)
                                {
                                    soldierList.Find("Soldier"+i+"UnlockInfo").gameObject.SetActive(true);
                                    // The hint text is the unlock condition parameter followed by
                                    // a fixed system string.
                                    soldierList.Find("Soldier" + i + "UnlockInfo/Label").GetComponent<TotemUILabel>().SetText(info.m_ConditionParam.ToString() + new TotemString(36000164).GetSystemString());
                                }
                            }
                        }
                    }
                }
            }
            // Shows the sum built across the filled slots in this pass.
            m_top.Find("MyPowerNum").GetComponent<TotemUILabel>().SetText(new TotemString(total_power.ToString(), Color.yellow));
        }
    }

    private void OnGetRewardClick(GameObject go)                                       
    {
        // When no reward can be claimed, the player only sees a message and no request is sent.
        if (!GameController.Instance.LocalPlayer.PNetPlayer.GetCanGetQualifyingReward())
        {
            NotifyScreen.Instance.ShowMessage(new TotemString(10000576).GetSystemString());
            return;
        }
        PNet.pNet.Instance.SendQualifyingRewardRequest();
        if (null != LoadingNotify.Instance)
        {
            LoadingNotify.Instance.Show(true);
        }
    }

    public void RefreshBtnGetReward()
    {
        Transform btnGetReward = m_middle.Find("BtnGetReward");
        if (null != btnGetReward)
        {
            // A ranking of 5001 or higher greys the button and disables its collider, so it cannot
            // be clicked at all.
            if (GameController.Instance.LocalPlayer.PNetPlayer.GetCurQualifyingRanking() >= 5001)
            {
                btnGetReward.Find("BG").GetComponent<UISprite>().spriteName = "btn_grey_small";
                btnGetReward.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                btnGetReward.GetComponent<BoxCollider>().enabled = true;
                // Within the ranked range the button stays clickable even when grey, so a click
                // without a claimable reward reaches the message in OnGetRewardClick.
                if (GameController.Instance.LocalPlayer.PNetPlayer.GetCanGetQualifyingReward())
                {
                    btnGetReward.Find("BG").GetComponent<UISprite>().spriteName = "btn_blue_small";
                }
                else
                {
                    btnGetReward.Find("BG").GetComponent<UISprite>().spriteName = "btn_grey_small";
                }
                UIEventListener.Get(btnGetReward.gameObject).onClick = OnGetRewardClick;
            }
        }
    }

    private void InitMiddle()
    {
        RefreshBtnGetReward();
        // The reward template is looked up by the current ranking; a null result means no reward
        // entry matches.
        QualifyingRewardTemplate template = GameConf.Instance.GetQualifyingRewardTemplate(GameController.Instance.LocalPlayer.PNetPlayer.GetCurQualifyingRanking());
        if (null == template)
        {
            // With no template, a fixed text replaces the rank number, and the reward icon and
            // count are hidden.
            m_middle.Find("MyRankNum").GetComponent<TotemUILabel>().SetText(new TotemString(10000439, Color.yellow));
            m_middle.Find("Icon").gameObject.SetActive(false);
            m_middle.Find("RewardNum").gameObject.SetActive(false);
        }
        else
        {
            m_middle.Find("MyRankNum").GetComponent<TotemUILabel>().SetText(new TotemString(GameController.Instance.LocalPlayer.PNetPlayer.GetCurQualifyingRanking().ToString(), Color.yellow));
            m_middle.Find("Icon").gameObject.SetActive(true);
            m_middle.Find("RewardNum").gameObject.SetActive(true);
            m_middle.Find("RewardNum").GetComponent<TotemUILabel>().SetText(template.rewardCount.ToString());
        }
    }

    private void InitBottomLeft()
    {
        HLog.LogError("[CTX]--------- curr: " + PNet.pNet.Instance.GetLocalPlayer().GetChallengeCount() + " daily: " + PNet.pNet.Instance.GetDailyChallengeCount());
        // Remaining challenges are the daily count minus the used count; with 5 daily and 3 used
        // the label reads "2/5" in white and the reset button is hidden.
        if (PNet.pNet.Instance.GetDailyChallengeCount() - PNet.pNet.Instance.GetLocalPlayer().GetChallengeCount() > 0)
        {
            m_bottomLeft.Find("BtnResetTimes").gameObject.SetActive(false);
            m_bottomLeft.Find("RemainingTimes").GetComponent<TotemUILabel>().SetText(new TotemString((PNet.pNet.Instance.GetDailyChallengeCount()
                                                                             - PNet.pNet.Instance.GetLocalPlayer().GetChallengeCount()) + "/" + PNet.pNet.Instance.GetDailyChallengeCount(), Color.white));
        }
        else
        {
            // When none are left, for example 5 daily and 5 used, the label reads "0/5" in red and
            // the reset button appears with its gold cost.
            m_bottomLeft.Find("BtnResetTimes").gameObject.SetActive(true);
            m_bottomLeft.Find("BtnResetTimes/Cost/CostLabel").GetComponent<TotemUILabel>().SetText(new TotemString(PNet.pNet.Instance.GetLocalPlayer().GetHeroInstanceTimesCost().ToString()));
            m_bottomLeft.Find("RemainingTimes").GetComponent<TotemUILabel>().SetText(new TotemString((PNet.pNet.Instance.GetDailyChallengeCount()
                                                                             - PNet.pNet.Instance.GetLocalPlayer().GetChallengeCount()) + "/" + PNet.pNet.Instance.GetDailyChallengeCount(), Color.red));
        }
        // The refresh cost label is updated in both cases, matching the check made in
        // OnRefreshEnemyClick.
        m_bottomLeft.Find("BtnRefreshEnemy/Cost/CostLabel").GetComponent<TotemUILabel>().SetText(new TotemString(PNet.pNet.Instance.GetLocalPlayer().GetQualifyingRefreshCost().ToString()));
    }

    /// <summary>
    /// Rebuilds every panel from the current player data; OnEnable calls it after the callback has
    /// been set up.
    /// </summary>
    public void RefreshQualifyingScreen()
    {
        InitTop();
        InitMiddle();
        InitBottomLeft();
        InitBottomRight();
    }

    private void InitBottomRight()
    {
        if (GameController.Instance.LocalPlayer.PNetPlayer.GetDicCanChallenger().Count > 0)
        {
            int index = 1;
            // Challengers are placed into Enemy1, Enemy2 and so on in the dictionary's enumeration
            // order, and slots without a challenger are left as they were.
            foreach (var it in GameController.Instance.LocalPlayer.PNetPlayer.GetDicCanChallenger().Values)
            {
                if (index > enemyTotalNum)
                    break;
                
                HLog.LogError("[CTX]--------- enemyCount: " + index +"soldierCount: " +it.arrSoldierBaseInfo.Length );
                Transform enemyTrans = m_bottomRight.Find("Enemy" + index);
                // Each slot builds itself from the challenger data it receives;
                // DontRequireReceiver means a slot without a StartInitPlayerInfo handler raises no
                // error.
                enemyTrans.gameObject.SendMessage("StartInitPlayerInfo", it, SendMessageOptions.DontRequireReceiver);
                index++;
            }
        }
        else
        {
            HLog.LogError("[CTX]--------- can challenge enemy num is 0.");
        }
    }

    void OnEnable()
    {
        // Hides the fade overlay only when it exists and is active.
        if (FadeBlackScreen.Instance != null && FadeBlackScreen.Instance.gameObject.activeSelf)
        {
            FadeBlackScreen.Instance.Show(false);
        }
        // Re-allows one enemy refresh request each time the screen is enabled.
        uiAttachment.Instance.QualifyingScreenCanRefresh = true;
        InitCallBackScript();
        RefreshQualifyingScreen();
    }

    void OnDisable()
    {
        // Clears RootScript's reference before the object is destroyed.
        RootScript.Instance.m_QualifyingScreen = null;
        Destroy(gameObject);
    }
}
