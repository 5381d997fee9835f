/*
 * Runs a four-tab social screen (add, follows, fans, friends) and a popup, FriendHandle, that
 * holds the friend-code, link-post, lucky-meet and player-detail panels. Awake wires click
 * handlers and fixed texts once, and OnEnable resets state and opens the FRIEND tab. Opening a tab
 * copies that relation list from pNet into RecomList, then rebuilds one row per entry by cloning
 * m_DemoDragArea and ItemDemo, so RecomList[i] and ItemList[i] describe the same player. Selecting
 * a row sends FriendMSGRequest, and the public Refresh, Notify and Result methods take results
 * back into the screen. OnDisable destroys the popup and this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PNet;

public class FriendScreenUI : EventMonoBehavior 
{
    /// <summary>
    /// Popup root for every secondary panel. When the inspector leaves it unset, Awake loads the
    /// "FriendHandle" prefab. Most popup methods return early or do nothing while it is null.
    /// OnDisable destroys it together with this screen.
    /// </summary>
    public GameObject FriendHandle = null; 
    /// <summary>
    /// Players on the open tab. SetFriendList refills it, and RefreshPlayerList reads it to build
    /// rows. Its index i matches ItemList[i] and the row named "Player_i", so it must not change
    /// between a rebuild and the clicks that index into it.
    /// </summary>
    private List<PNet.SocialHumanInfo> RecomList = new  List<PNet.SocialHumanInfo>();
    /// <summary>
    /// Row objects in creation order. IndexOf on this list maps a clicked row back to its RecomList
    /// entry. A row that is not in the list gives -1, and callers skip the request in that case.
    /// </summary>
    private List<GameObject> ItemList = new List<GameObject>();
    /// <summary>
    /// Panels toggled by RefreshTopTag, rebuilt in OnEnable. Index 0 is AddLevelObj, and 1 to 3 are
    /// the follows, fans and friends panels under PalyerDetails when that exists. Its Count also
    /// bounds the tag loop, so with no popup only Tag_0 is restyled.
    /// </summary>
    private List<GameObject> ArrList = null;
    /// <summary>
    /// Template scroll area. RefreshPlayerList clones it into listArea on each rebuild and leaves
    /// the template inactive afterwards.
    /// </summary>
    public GameObject m_DemoDragArea = null;
    /// <summary>
    /// Scroll area built last. It is destroyed before the next clone is made, so at most one live
    /// list area is kept.
    /// </summary>
    private GameObject listArea = null;
    /// <summary>
    /// Background sprite of the highlighted row. RefreshCurrItem resets it to "Bkg_ItemUnSelected"
    /// before it highlights another row.
    /// </summary>
    private UISlicedSprite m_CurrSpriteName = null;
    private UISlicedSprite FollowSprite = null;
    private UISlicedSprite FansSprite = null;
    /// <summary>
    /// Row whose details are expected next. RefreshPlayerDetails reads its index to sync
    /// m_SelectedPalyer with the arriving detail data.
    /// </summary>
    private GameObject CurrentItem = null;
    /// <summary>
    /// Row whose send or get button was clicked last. RefreshCurrInteractionItem greys that row's
    /// button when the result comes in.
    /// </summary>
    private GameObject m_currInteractionItem = null;
    private FriendScreenUICallback m_callBack = null;
    /// <summary>
    /// Player that the detail popup's unfriend, unfollow, follow and remove buttons act on. Row
    /// selection and RefreshPlayerDetails set it.
    /// </summary>
    private PNet.SocialHumanInfo m_SelectedPalyer;
    private List<PNet.HireTrainerInfo> playerHired_list = new List<PNet.HireTrainerInfo>();
    private TotemUILabel hired_button = null;
    private bool bSelfHirePlayer = false;
    private bool bPlayerItemHired = false;
    private int m_TrainerExpireTime = 0;
    private int m_FriendHirdExpireTime = 0;
    /// <summary>
    /// Open tab. INVALID means the add page. RefreshPlayerList reads it to decide which row buttons
    /// to show, RefreshCurrItem reads it to choose the relation for the detail query, and
    /// RefreshCurrFriendUI skips its rebuild while it is INVALID.
    /// </summary>
    public PNet.SOCIAL_RELATION_TYPE m_CurrRelationType = PNet.SOCIAL_RELATION_TYPE.INVALID;
    /// <summary>
    /// Set from outside before a FRIEND rebuild so that the row matching m_SelectedPalyer is
    /// reselected instead of row 0. RefreshPlayerList clears it once a match is handled or the last
    /// row is passed. An empty list also clears it.
    /// </summary>
    public bool m_bSetHighlight = false;
    /// <summary>
    /// Records which menu started a follow. OnAddFriendClick sets FANS_MENU, OnLuckyMeetClick sets
    /// LUCKYMEET_MENU, and OnEnable resets it to INVALID.
    /// </summary>
    private enum eFollowType
    {
        INVALID = -1,
        FANS_MENU = 0,
        LUCKYMEET_MENU = 1
    }
    private eFollowType m_CurrFollowType = eFollowType.INVALID;
    /// <summary>
    /// Text to post when sharing. OnLinkPostClick builds it, and OnShareClick, SetToken and
    /// ShareFacebookSuccess send it. It stays empty until the link-post panel has been opened once.
    /// </summary>
    private string m_WeiboShareText = string.Empty;
    /// <summary>
    /// Rank template for the local player's honor rank, looked up once in Awake.
    /// RefreshFollowLimitVaule takes its follow and fans caps from it. When it is null the count
    /// labels are left unset.
    /// </summary>
    private PvpRankTemplate rankTemp = null;
    /// <summary>
    /// Local strength count used to gate get-strength clicks. OnEnable seeds it from the player,
    /// and each accepted get request adds one, so repeated claims are checked without waiting for a
    /// server reply.
    /// </summary>
    private int m_strengthValue = 0;
    
    /// <summary>
    /// realtimeSinceStartup of the last accepted send click. A click is accepted only when more
    /// than one second has passed. For example, a click at 10.2 s then 10.9 s gives 0.7, which is
    /// ignored, while a click at 11.3 s gives 1.1, which is accepted and becomes the new mark.
    /// </summary>
    private float sendClickTime = 0f;
    /// <summary>
    /// Same one-second throttle as sendClickTime, kept separately so that send and get clicks do
    /// not block each other.
    /// </summary>
    private float getClickTime = 0f;


    /// <summary>
    /// Static, so it survives the screen being destroyed. Once the fans tab has been opened, later
    /// OnEnable calls hide the fans badge without checking the fans list.
    /// </summary>
    private static bool hasClicked = false;
    private void Awake()
    {
        // Every FindChild path below must exist in the prefab hierarchy, or the chained call
        // throws. Tag_0 to Tag_3 are add, follows, fans and friends. RefreshFriendPage passes
        // (int)eType to RefreshTopTag, so the highlighted tag index equals the enum's numeric
        // value, and tag order must follow SOCIAL_RELATION_TYPE.
        UnityEngine.Transform TagFrame = this.transform.FindChild("ShareLevelObj/SelectTagObj");

        // Add Friends  click event
        UIEventListener.Get(TagFrame.FindChild("Tag_0").gameObject).onClick = OnAddFriendsClick;
        UIEventListener.Get(TagFrame.FindChild("Tag_1").gameObject).onClick = OnFollowsInfoClick;
        UIEventListener.Get(TagFrame.FindChild("Tag_2").gameObject).onClick = OnFansInfoClick;
        UIEventListener.Get(TagFrame.FindChild("Tag_3").gameObject).onClick = OnFriendsInfoClick;
        TagFrame.FindChild("Tag_0/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000217, Color.yellow));
        TagFrame.FindChild("Tag_1/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000219, Color.yellow));
        TagFrame.FindChild("Tag_2/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000220, Color.yellow));
        TagFrame.FindChild("Tag_3/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000218, Color.yellow));
        transform.FindChild("ShareLevelObj/Top_BG/TitleLabel").GetComponent<TotemUILabel>().SetText(new TotemString(10000203));
        
        UnityEngine.Transform SelectBtnObj = this.transform.FindChild("AddLevelObj/SelectBtnObj");
        // Request Link Post  click event
        UIEventListener.Get(SelectBtnObj.FindChild("FriendCode").gameObject).onClick = OnFriendCodeClick;
        UIEventListener.Get(SelectBtnObj.FindChild("LinkPost").gameObject).onClick = OnLinkPostClick;
        UIEventListener.Get(SelectBtnObj.FindChild("LuckyMeet").gameObject).onClick = OnLuckyMeetClick;
        SelectBtnObj.FindChild("FriendCode/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000226));
        SelectBtnObj.FindChild("LinkPost/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000228));
        SelectBtnObj.FindChild("LuckyMeet/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000227));

        UnityEngine.Transform FriendInfoObj = this.transform.FindChild("AddLevelObj/FriendInfoObj");
        FriendInfoObj.FindChild("TopObj/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000221, Color.cyan));
        // set the UI describe
        UnityEngine.Transform NoticeInfo = this.transform.FindChild("AddLevelObj/FriendInfoObj/NoticeInfo");
        PNet.IPNetPlayer localPlayer = PNet.pNet.Instance.GetLocalPlayer();
        // The honor rank is read only here, so rankTemp, and with it the follow and fans caps,
        // keeps the rank this instance started with.
        rankTemp = GameConf.Instance.GetPvpRankTemplateByHonorLV(localPlayer.GetHonorRank());
        if(rankTemp != null)
        {
            NoticeInfo.FindChild("InfoLabel").GetComponent<TotemUILabel>().SetText(new TotemString(rankTemp.title_id));
        }
        NoticeInfo.FindChild("FansLimit").GetComponent<TotemUILabel>().SetText(new TotemString(10000223));
        NoticeInfo.FindChild("FollowLimit").GetComponent<TotemUILabel>().SetText(new TotemString(10000222));
        // Called after rankTemp is set, because the follow and fans count labels are only written
        // when a template exists.
        RefreshFollowLimitVaule();
        NoticeInfo.FindChild("Tip_0").GetComponent<TotemUILabel>().SetText(new TotemString(10000224));
        NoticeInfo.FindChild("Tip_1").GetComponent<TotemUILabel>().SetText(new TotemString("1000") + new TotemString(10000225));


        // Falls back to loading the popup prefab. The load may still return null, so the next
        // block repeats the check.
        if( null == FriendHandle )
        {
            FriendHandle = ResManager.Instance.LoadPrefab("FriendHandle", "View Popup");

        }

        // Everything wired below lives in the popup, so none of it happens when no popup could be
        // found or loaded.
        if(null != FriendHandle)
        {
            UnityEngine.Transform FriendHandle_Transform = FriendHandle.transform;
        
            // FriendCode UI
            UIEventListener.Get(FriendHandle_Transform.FindChild("FriendCode/CloseBtn").gameObject).onClick = OnCloseClick;
            FriendHandle_Transform.FindChild("FriendCode/YourCode").GetComponent<TotemUILabel>().SetText(new TotemString(10000229));
            // The local player's invite code is shown in yellow under FriendCode. OnCopyClick
            // reads the label back.
            string YourID = PNet.pNet.Instance.GetLocalPlayer().GetInviteCode();
            FriendHandle_Transform.FindChild("FriendCode/YourCodeID").GetComponent<TotemUILabel>().SetText(new TotemString(YourID, Color.yellow));
            FriendHandle_Transform.FindChild("FriendCode/FriendCode").GetComponent<TotemUILabel>().SetText(new TotemString(10000230));
            UIEventListener.Get(FriendHandle_Transform.FindChild("FriendCode/CopyBtn").gameObject).onClick = OnCopyClick;
            UIEventListener.Get(FriendHandle_Transform.FindChild("FriendCode/AddBtn").gameObject).onClick = OnAddFriendByCode;
            FriendHandle_Transform.FindChild("FriendCode/CopyBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000231));
            FriendHandle_Transform.FindChild("FriendCode/AddBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000217));
        
            // linkpost UI
            UIEventListener.Get(FriendHandle_Transform.FindChild("LinkPost/ShareBtn").gameObject).onClick = OnShareClick;
            FriendHandle_Transform.FindChild("LinkPost/Title/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000610));
            FriendHandle_Transform.FindChild("LinkPost/ShareBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000615));
            FriendHandle_Transform.FindChild("LinkPost/Rule_title").GetComponent<TotemUILabel>().SetText(new TotemString(10000612, Color.yellow));
            FriendHandle_Transform.FindChild("LinkPost/Rule_text").GetComponent<TotemUILabel>().SetText(new TotemString(10000613));

            // Awake runs once per instance, so this += adds a single close handler to the
            // lucky-meet close button.
            UIEventListener.Get(FriendHandle_Transform.FindChild("LuckyMeet/CloseBtn").gameObject).onClick += OnCloseClick;
            FriendHandle_Transform.FindChild("LuckyMeet/FollowBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000236));

            // Palyer Details
            UnityEngine.Transform PalyerDetails = FriendHandle_Transform.Find("PalyerDetails");
            if(null != PalyerDetails)
            {
                UIEventListener.Get(PalyerDetails.FindChild("FriendsLevelObj/UnfriendBtn").gameObject).onClick = OnUnfriendClick;
                PalyerDetails.FindChild("FriendsLevelObj/UnfriendBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000242));
                PalyerDetails.FindChild("FriendsLevelObj/HiredBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000243));

                UIEventListener.Get(PalyerDetails.FindChild("FollowsLevelObj/UnfollowBtn").gameObject).onClick = OnUnfollowClick;
                PalyerDetails.FindChild("FollowsLevelObj/UnfollowBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000247));

                UIEventListener.Get(PalyerDetails.FindChild("FansLevelObj/FollowBtn").gameObject).onClick = OnAddFriendClick;
                UIEventListener.Get(PalyerDetails.FindChild("FansLevelObj/RemoveBtn").gameObject).onClick = OnRemoveClick;
                PalyerDetails.FindChild("FansLevelObj/FollowBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000236));
                PalyerDetails.FindChild("FansLevelObj/RemoveBtn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000248));
            }
        }
    }

    /// <summary>
    /// Runs after Awake and again on each later enable. It sets the current screen, allows one
    /// strength send and one get, and rebuilds ArrList. On the first enable only the callback
    /// object is created; on later enables the existing one is handed to pNet with SetCallback.
    /// </summary>
    void OnEnable()
    {
        RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.FRIEND_SCREEN;
        
        uiAttachment.Instance.CanSendStrength = true;
        uiAttachment.Instance.CanGetStrength = true;
        if (null == m_callBack)
        {
            m_callBack = new FriendScreenUICallback(this);
        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_callBack);
        }

        // A new list on each enable, in tag order: AddLevelObj first, then follows, fans and
        // friends. RefreshTopTag relies on this order to show the panel that matches the
        // highlighted tag.
        ArrList = new List<GameObject>();
        ArrList.Add(transform.FindChild("AddLevelObj").gameObject);
        if(null != FriendHandle)
        {
            UnityEngine.Transform PalyerDetails = FriendHandle.transform.Find("PalyerDetails").transform;
            if (null != PalyerDetails)
            {
                ArrList.Add(PalyerDetails.FindChild("FollowsLevelObj").gameObject);
                ArrList.Add(PalyerDetails.FindChild("FansLevelObj").gameObject);
                ArrList.Add(PalyerDetails.FindChild("FriendsLevelObj").gameObject);
            }
        }
    
        transform.FindChild("ShareLevelObj").gameObject.SetActive(true);
        
        
        // One-shot flag: when it is set, the local player's relation list is reset and the flag is
        // cleared, so the reset happens once per raise.
        if(PNet.pNet.Instance.bRefreshSRList)
        {
            PNet.pNet.Instance.GetLocalPlayer().ResetSocialRelationList();
            PNet.pNet.Instance.bRefreshSRList = false;
        }

        bSelfHirePlayer = false;
        bPlayerItemHired = false;
        m_CurrFollowType = eFollowType.INVALID;
        m_CurrRelationType = PNet.SOCIAL_RELATION_TYPE.INVALID;
        // Seeds the local strength count that OnGetBtnClick compares and increments.
        m_strengthValue =   PNet.pNet.Instance.GetLocalPlayer().GetStrength();

        // Opens the FRIEND tab first and then hides the link-post button, so each enable starts on
        // the friends list with sharing hidden.
        OpenTagPage(PNet.SOCIAL_RELATION_TYPE.FRIEND);   
        SetLinkPostIsActive(false);

        // Fans badge: hidden for the session once the fans tab has been opened. Otherwise, when
        // the social module is unlocked, it shows "!" if the fans list has any entry. A locked
        // module leaves the badge as it was.
        if (hasClicked)
        {
            transform.FindChild("ShareLevelObj/SelectTagObj/Tag_2/sign").gameObject.SetActive(false);
        }
        else
        {
            if (UnlockMoudleManager.Instance.IsMoudleUnlocked(eGameSystemType.eGST_Social, eGameMoudleType.eGMT_Social))
            {
                List<PNet.SocialHumanInfo> arrList = PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.FANS);
                if (arrList.Count > 0)
                {
                    transform.Find("ShareLevelObj/SelectTagObj/Tag_2/sign").gameObject.SetActive(true);
                    transform.Find("ShareLevelObj/SelectTagObj/Tag_2/sign/Label").GetComponent<TotemUILabel>().SetText(new TotemString("!"));
                }
                else
                {
                    transform.Find("ShareLevelObj/SelectTagObj/Tag_2/sign").gameObject.SetActive(false);
                }
            }
        }

        // Clears the social sign on the main UI, because the player is now on this screen.
        if (null != RootScript.Instance && null != RootScript.Instance.m_mainUI)
        {
            MainUIScreen mainUIScreen = RootScript.Instance.m_mainUI.GetComponent<MainUIScreen>();
            if (null != mainUIScreen)
            {
                mainUIScreen.SetShowSocialSign(false);
            }
        }
    }

    /// <summary>
    /// Makes the link-post button unclickable by disabling its BoxCollider and greys its
    /// background. The button stays visible.
    /// </summary>
    private void LinkPostInactive()
    {
        transform.FindChild("AddLevelObj/SelectBtnObj/LinkPost").GetComponent<BoxCollider>().enabled = false;
        UISlicedSprite btn = transform.FindChild("AddLevelObj/SelectBtnObj/LinkPost/Background").GetComponent<UISlicedSprite>();
        if(null != btn)
        {
            btn.spriteName = "btn_grey_small";
        }
    }

    /// <summary>
    /// Greys out link-post only when client parameter 7 parses as the integer 0. For example, "0"
    /// disables it, while "1", an empty string or non-numeric text leave the button unchanged.
    /// </summary>
    private void IsLinkPostActive()
    {
        string strTag = GameConf.Instance.GetClientParam(7);
        HLog.Log("  ~~  strTag : " + strTag );
        int tag = 0;
        bool b = int.TryParse(strTag, out tag);
        if (b && tag == 0)
        {
            transform.FindChild("AddLevelObj/SelectBtnObj/LinkPost").GetComponent<BoxCollider>().enabled = false;
            UISlicedSprite btn = transform.FindChild("AddLevelObj/SelectBtnObj/LinkPost/Background").GetComponent<UISlicedSprite>();
            if (null != btn)
            {
                btn.spriteName = "btn_grey_small";
            }
        }
    }

    /// <summary>
    /// Shows or hides the whole link-post button. Unlike the grey-out methods, this removes it from
    /// view entirely.
    /// </summary>
    private void SetLinkPostIsActive(bool active)
    {
        UnityEngine.Transform trans = transform.Find("AddLevelObj/SelectBtnObj/LinkPost");
        if(null != trans)
        {
            trans.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Switches to the add page. It hides the player list, closes the entire popup through
    /// PalyerDetailIsOpen(false), hides the empty tip, refreshes the friends badge and highlights
    /// tag 0, which activates AddLevelObj.
    /// </summary>
    private void InitAddPageUI()
    {
        transform.FindChild("PalyerList").gameObject.SetActive(false);
        PalyerDetailIsOpen(false);
        transform.FindChild("EmptyLevel").gameObject.SetActive(false);
        
        RefreshGetSrengthCount();
        RefreshTopTag(0);
    }

    private void RefreshFriendPage(PNet.SOCIAL_RELATION_TYPE eType)
    {
        // Refresh the Sprite
        RefreshTopTag((int)eType);
        // Refresh the sublevel
        RefreshPalyerLevel(eType);
    }


    /// <summary>
    /// Restyles each tag from 0 to ArrList.Count-1. The selected tag gets the "tip_select" sprite,
    /// a yellow label and an active panel. The others get "tip_", a label prefixed with the
    /// "[b87e1d]" color code, and an inactive panel. Each label's text is read back and stripped by
    /// GetLabelPlainText before recoloring, so repeated calls do not stack color codes.
    /// </summary>
    private void RefreshTopTag(int index)
    {
        for(int i = 0; i < this.ArrList.Count; ++i)
        {
             string spriteUrl =  string.Format("ShareLevelObj/SelectTagObj/Tag_{0}/Background", i);
             string label = string.Format("ShareLevelObj/SelectTagObj/Tag_{0}/Label", i);
             string text = string.Empty;

             if(i ==  index)
             {
                 transform.FindChild(spriteUrl).GetComponent<UISprite>().spriteName = "tip_select";
                 transform.FindChild(spriteUrl).GetComponent<UISprite>().MakePixelPerfect();

                 text = transform.FindChild(label).GetComponent<TotemUILabel>().GetText();
                 text = GetLabelPlainText(text);
                 transform.FindChild(label).GetComponent<TotemUILabel>().SetText(new TotemString(text, Color.yellow));
                 this.ArrList[i].SetActive(true);
             }
             else
             {
                 transform.FindChild(spriteUrl).GetComponent<UISprite>().spriteName = "tip_";
                 text = transform.FindChild(label).GetComponent<TotemUILabel>().GetText();
                 text = GetLabelPlainText(text);
                 transform.FindChild(label).GetComponent<TotemUILabel>().SetText(new TotemString("[b87e1d]") + new TotemString(text));
                 this.ArrList[i].SetActive(false);
             }
        
        }
    }
    
    /// <summary>
    /// Rebuilds the rows for eType. The friends badge is recounted here for every tab except
    /// FRIEND, where OpenTagPage hides it straight afterwards.
    /// </summary>
    private void RefreshPalyerLevel(PNet.SOCIAL_RELATION_TYPE eType)
    {
        if(eType != PNet.SOCIAL_RELATION_TYPE.FRIEND)
            RefreshGetSrengthCount();

        RefreshPlayerList(eType);
    }
    
    /// <summary>
    /// Copies the relation list into RecomList before any rows are built. A non-empty FRIEND list
    /// closes the popup and arms its close button. Other non-empty tabs open the detail popup with
    /// the close button hidden. An empty list shows the empty tip and drops any pending highlight
    /// request.
    /// </summary>
    private void SetFriendList(PNet.SOCIAL_RELATION_TYPE eType)
    {
        if( null == RecomList)
        {
            RecomList = new List<SocialHumanInfo>();
        }

        RecomList.Clear(); 
        RecomList.AddRange( PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList( eType ) );

        if(RecomList.Count > 0)
        {
            if(null != FriendHandle)
            {
                GameObject closeBtn = FriendHandle.transform.Find("PalyerDetails/CloseBtn").gameObject;
                if (eType == PNet.SOCIAL_RELATION_TYPE.FRIEND)
                {
                    PalyerDetailIsOpen(false);
                    UIEventListener.Get(closeBtn).onClick = OnPalyerDetailsCloseClick;
                    closeBtn.SetActive(true);
                }
                else
                {
                    closeBtn.SetActive(false);
                    PalyerDetailIsOpen(true);
                }  
            }
            SetPalyerListShow(true, eType);
        }
        else
        {
            SetPalyerListShow(false, eType);
            m_bSetHighlight  = false;
        }
    }
    
    // 刷新好友列表
    // PNet.SOCIAL_RELATION_TYPE === INVALID --> 推荐好友
    //                           === FRIEND  --> 每日必须交互
    //                           === FANS    --> 粉丝
    //                           === Follow  --> 关注
    public void RefreshPlayerList(PNet.SOCIAL_RELATION_TYPE eType)
    {
        // Object.Destroy takes effect at the end of the frame, so the old area is still present
        // while the new one is set up. The template is made active only for the copy, so the clone
        // starts active while the template is left hidden.
        if (null != listArea)
        {
            Object.Destroy(listArea);
            listArea = null;
        }

        m_DemoDragArea.SetActive(true);
        listArea = Object.Instantiate(m_DemoDragArea) as GameObject;
        listArea.transform.parent = m_DemoDragArea.transform.parent;
        listArea.transform.localPosition = m_DemoDragArea.transform.localPosition;
        listArea.transform.localScale = m_DemoDragArea.transform.localScale;
        m_DemoDragArea.SetActive(false);

        GameObject table = listArea.transform.Find("DragArea/List/Table").gameObject;
        if (null != table)
        {
            // Rows are rebuilt from RecomList as it stands now, so SetFriendList must run before
            // this for a tab's data to appear. ItemList is cleared first to keep it index-aligned.
            bPlayerItemHired = false;
            ItemList.Clear();
            UISprite playerHeadIcon = null;
            for (int i = 0; i < RecomList.Count; ++i)
            {
                // Each row is a clone of PalyerList/ItemDemo, named "Player_i" by its RecomList
                // index and reset to zero position, unit scale and no rotation under the table.
                GameObject item = (GameObject)Object.Instantiate(transform.FindChild("PalyerList/ItemDemo").gameObject);
                item.transform.parent = table.transform;
                item.name = "Player_" + i;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;

                playerHeadIcon = item.transform.FindChild("HeadPic").GetComponent<UISprite>();
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(playerHeadIcon, GameController.Instance.GetPlayerHeadIconName(RecomList[i].head_icon_id));
                playerHeadIcon.MakePixelPerfect();
                Vector3 scaleHeadIcon = playerHeadIcon.transform.localScale;
                // Shrinks the pixel-perfect head icon to 65 percent. For example, a 100 by 100
                // sprite becomes 65 by 65.
                scaleHeadIcon *= 0.65f;
                playerHeadIcon.transform.localScale = scaleHeadIcon;

                item.transform.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(RecomList[i].nick, Color.cyan));

                // Restoring a selection on the FRIEND tab: the row whose user_id equals
                // m_SelectedPalyer is highlighted, becomes CurrentItem, and gets its details
                // requested, and the flag is cleared. Reaching the last row still flagged also
                // clears it.
                if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FRIEND && m_bSetHighlight)
                {
                    if(m_SelectedPalyer.user_id == RecomList[i].user_id)
                    {
                        UISlicedSprite currSprite = item.transform.FindChild("Background").GetComponent<UISlicedSprite>();
                        currSprite.spriteName = "Bkg_ItemSelected";
                        m_CurrSpriteName = currSprite;
                        CurrentItem = item;
                        m_SelectedPalyer = RecomList[i];
                        PNet.pNet.Instance.FriendMSGRequest(m_SelectedPalyer.user_id, eType);
                        m_bSetHighlight = false;
                    }
                    if(i == (RecomList.Count - 1) && m_bSetHighlight)
                    {
                        m_bSetHighlight = false;
                    }
                }

                // Default selection: the first row built while no highlight request is pending is
                // highlighted and its details are requested. This keeps the detail panel filled
                // after each rebuild.
                if (i == 0 && !m_bSetHighlight)
                {
                    UISlicedSprite currSprite = item.transform.FindChild("Background").GetComponent<UISlicedSprite>();
                    currSprite.spriteName = "Bkg_ItemSelected";
                    m_CurrSpriteName = currSprite;
                    CurrentItem = item;

                    m_SelectedPalyer = RecomList[i];
                    PNet.pNet.Instance.FriendMSGRequest(m_SelectedPalyer.user_id, eType);
                }

                // A click on the row body goes to OnItemClick. The buttons below have their own
                // handlers.
                UIEventListener.Get(item).onClick = OnItemClick;

                GameObject honorRank = item.transform.Find("honor_rank").gameObject;
                GameObject detailBtn = item.transform.Find("DetailBtn").gameObject;
                GameObject sendBtn = item.transform.Find("SendBtn").gameObject;
                GameObject getBtn = item.transform.Find("GetBtn").gameObject;

                // Only FRIEND rows show the honor rank, taken from the entry's vip_level, and the
                // detail, send and get buttons. Rows on other tabs hide all four.
                if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FRIEND)
                {
                    honorRank.SetActive(true);
                    string honorNameIcon = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, RecomList[i].vip_level);
                    honorRank.transform.FindChild("Icon_rank").GetComponent<UISprite>().spriteName = honorNameIcon;
                    PvpRankTemplate rankInfo = GameConf.Instance.GetPvpRankTemplateByHonorLV(RecomList[i].vip_level);
                    if(rankInfo != null)
                    {
                        honorRank.transform.FindChild("HonorName").GetComponent<TotemUILabel>().SetText(new TotemString(GameConf.Instance.GetRandomTextByID(rankInfo.title_id)));
                    }

                    detailBtn.SetActive(true);
                    detailBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001041));
                    UIEventListener.Get(detailBtn).onClick = OnPalyerDetailClick;

                    sendBtn.SetActive(true);
                    sendBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001036));
                    UIEventListener.Get(sendBtn).onClick = OnSendBtnClick;
                    // The server's send_state and get_state are cast to eStateType, and the
                    // helpers below turn them into collider and sprite states.
                    SetSendBtnState(sendBtn, (eStateType)RecomList[i].send_state);

                    getBtn.SetActive(true);
                    getBtn.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001037));
                    UIEventListener.Get(item.transform.Find("GetBtn").gameObject).onClick = OnGetBtnClick;
                    SetGetBtnState(getBtn, (eStateType)RecomList[i].get_state);
                }
                else
                {
                    honorRank.SetActive(false);
                    detailBtn.SetActive(false);
                    sendBtn.SetActive(false);
                    getBtn.SetActive(false);
                }

                ItemList.Add(item);
            }
            // Asks UITable to lay out the new rows on its next update, because they were all
            // placed at zero.
            table.transform.GetComponent<UITable>().repositionNow = true;
        }//end if(null != table)
    }

    /// <summary>
    /// STATE_0 enables the send button in blue, and STATE_1 disables it in grey. Any other state
    /// leaves the button as it was cloned.
    /// </summary>
    void SetSendBtnState(GameObject go,eStateType state)
    {
        if( state == eStateType.STATE_0)
        {
            go.GetComponent<BoxCollider>().enabled = true;
            go.transform.Find("background").GetComponent<UISprite>().spriteName = "btn_blue";
        }
        else if( state == eStateType.STATE_1)
        {
            go.GetComponent<BoxCollider>().enabled = false;
            go.transform.Find("background").GetComponent<UISprite>().spriteName = "btn_grey_big";
        }
    }    

    /// <summary>
    /// Only STATE_1 makes get clickable, in green. STATE_0 and STATE_2 disable it in grey.
    /// RefreshGetSrengthCount likewise counts get_state 1 as claimable.
    /// </summary>
    void SetGetBtnState(GameObject go, eStateType state)
    {
        if(state == eStateType.STATE_0 || state == eStateType.STATE_2)
        {
            go.GetComponent<BoxCollider>().enabled = false;
            go.transform.Find("background").GetComponent<UISprite>().spriteName = "btn_grey_big";
        }
        else if( state == eStateType.STATE_1)
        {
            go.GetComponent<BoxCollider>().enabled = true;
            go.transform.Find("background").GetComponent<UISprite>().spriteName = "btn_green";
        }
    }



    /// <summary>
    /// Fills the detail popup from a detail reply. m_SelectedPalyer is first synced to
    /// CurrentItem's RecomList entry. If CurrentItem is not in ItemList, the earlier selection is
    /// kept. The nick comes from the local relation list for info.userID under the open tab.
    /// </summary>
    public void RefreshPlayerDetails(PNet.SocialHumanDetailInfo info)
    {
        if (null == FriendHandle)
        {
            return;
        }

        int index = ItemList.IndexOf(CurrentItem);
        if(index >= 0)
        {
            m_SelectedPalyer = RecomList[index];
        }

        // player Details refresh
        PvpRankTemplate rankInfo = GameConf.Instance.GetPvpRankTemplateByHonorLV(info.vipLevel);

        UnityEngine.Transform playerDetail = FriendHandle.transform.FindChild("PalyerDetails");
        PNet.SocialHumanInfo humanInfo = PNet.pNet.Instance.GetLocalPlayer().GetSocialHumanInfo(info.userID, m_CurrRelationType);

        playerDetail.FindChild("PalyerName").GetComponent<TotemUILabel>().SetText(new TotemString(humanInfo.nick, Color.cyan));
        playerDetail.FindChild("Column_0/LV").GetComponent<TotemUILabel>().SetText(new TotemString(10000172) + new TotemString(info.Level.ToString()));

        // Seconds since the last login, measured on the gateway server clock. For example, 7200 is
        // shown by SingleFormatLeftTime as 2 plus the hour text.
        int lefttime = GameController.Instance.GetCurrentGatewayServerTime() - info.lastLoginTime;
        playerDetail.FindChild("Column_0/LoginTime").GetComponent<TotemUILabel>().SetText( new TotemString(10000238) + new TotemString(SingleFormatLeftTime(lefttime)) + new TotemString(10000239));

        string text = string.Empty;
        // Grade text depends on the open tab: one text for FRIEND, and a shared one for FANS and
        // FOLLOW. Any other tab leaves it empty.
        if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FRIEND)
        {
            text = GameConf.Instance.GetRandomTextByID(10000295);
        }
        else if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FANS)
        {
            text = GameConf.Instance.GetRandomTextByID(10000360);
        }
        else if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FOLLOW)
        {
            text = GameConf.Instance.GetRandomTextByID(10000360);
        }
        playerDetail.FindChild("Column_3/GradeName").GetComponent<TotemUILabel>().SetText(new TotemString(text));


        UISprite headIcon = playerDetail.transform.FindChild("Column_2/PlayerHead").GetComponent<UISprite>();
        UISprite headBorder = playerDetail.transform.FindChild("Column_2/HeadBorder").GetComponent<UISprite>();
        SoldierBaseAttributeTemplate player = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldierID);
        TotemUILabel soldierName = playerDetail.FindChild("Column_2/SoldierTip/Label").GetComponent<TotemUILabel>();
        // With a soldier template, the head icon loads asynchronously through OnAtlasLoaded, and
        // the border becomes "Head_" plus star_rank, for example "Head_3". Without one, the atlas
        // is cleared, the border is hidden and the name is blanked.
        if(player != null)
        {
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(headIcon, player.id_head_icon, this.OnAtlasLoaded);
            string spriteName = string.Format("Head_{0}", (int)player.star_rank);
            headBorder.spriteName = spriteName;
            playerDetail.transform.FindChild("Column_2/HeadBorder").gameObject.SetActive(true);

            // A friend whose is_used flag is set shows a fixed text instead of the soldier's name.
            if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FRIEND &&
                m_SelectedPalyer.is_used)
            {
                soldierName.SetText(new TotemString(10000582, Color.white));
            }
            else
            {
                soldierName.SetText(new TotemString(player.soldier_name_ID, Color.white));
            }
        }
        else
        {
            headIcon.atlas = null;
            playerDetail.transform.FindChild("Column_2/HeadBorder").gameObject.SetActive(false);
            soldierName.SetText(new TotemString(string.Empty));
        }
        playerDetail.FindChild("Column_2/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000240));

        // Honor-name color quality from vipLevel: 0–3 white, 4–6 green, 7–9 blue, 10–12 purple, 13
        // and up orange. Each later check overrides the earlier one, so 8 ends as blue.
        ItemQuality quality = ItemQuality.Quality_white;
        if (info.vipLevel > 3)
        {
            quality = ItemQuality.Quality_green;
        }
        if (info.vipLevel > 6)
        {
            quality = ItemQuality.Quality_blue;
        }
        if (info.vipLevel > 9)
        {
            quality = ItemQuality.Quality_purple;
        }
        if (info.vipLevel > 12)
        {
            quality = ItemQuality.Quality_orange;
        }

        string colorString = GameConf.GlobalInstance.GetColorString(quality);

        // The title is wrapped in "[color]…[-]" markup and placed at {0} of the Banneret template
        // text. A missing rank template gives an empty colored span.
        string honorName = string.Format("[{0}]{1}[-]", colorString, rankInfo != null ? GameConf.Instance.GetRandomTextByID(rankInfo.title_id) : string.Empty);
        string FinalText = GameConf.Instance.GetRandomTextByID(10000695);
        FinalText = string.Format(FinalText, honorName);
        playerDetail.FindChild("Column_1/Banneret").GetComponent<TotemUILabel>().SetText(new TotemString(FinalText));

        // The reward row shows the daily reward for the viewed player's vip level, looked up
        // through the local player.
        PNet.Daily_Reward_Info rewards = GameController.Instance.GetLocalPlayer().PNetPlayer.GetDailyRewardByVip( info.vipLevel );
        SetRankDailyReword( rewards );
    }
    
    /// <summary>
    /// Listener for the asynchronous head-icon loads. _sprite must be a UISprite, because the cast
    /// throws otherwise. When the cached atlas for item.m_id exists, that sprite's top and right
    /// padding are zeroed, the material shader is set, the atlas is assigned and the first sprite
    /// in its list is shown. Pixel-perfect sizing runs even when item is null.
    /// </summary>
    public void OnAtlasLoaded( LoadingItem item , Object _sprite )
	{
		if( _sprite != null )
		{
			UISprite sprite = (UISprite)_sprite;
			// iAtlas Sprite  rename .
			if( item != null )
			{
				GameObject  handle = ResManager.Instance.GetCachedGameObjectInMainAsset( item.m_id );
				if( handle != null )
				{
					UIAtlas atlas = handle.GetComponent<UIAtlas>();
					atlas.GetSprite(item.m_id).paddingTop = 0;
					atlas.GetSprite(item.m_id).paddingRight = 0;
					
					atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
					
					sprite.atlas = atlas;
					
					if( atlas.spriteList.Count > 0 )
						sprite.spriteName = atlas.spriteList[0].name;
					
					sprite.enabled = true;
				}
			}
			
			sprite.MakePixelPerfect();
		}
	}
    /// <summary>
    /// Fills the three reward slots from one reward record. A VIPLevel of zero or more fills all
    /// three through InitRewardItem. A negative VIPLevel hides all three.
    /// </summary>
    private void SetRankDailyReword(PNet.Daily_Reward_Info rewards)
    {
        if (null == FriendHandle)
        {
            return;
        }

        GameObject item_0 = FriendHandle.transform.FindChild("PalyerDetails/Column_1/Item_0").gameObject;
        GameObject item_1 = FriendHandle.transform.FindChild("PalyerDetails/Column_1/Item_1").gameObject;
        GameObject item_2 = FriendHandle.transform.FindChild("PalyerDetails/Column_1/Item_2").gameObject;
        
        if( rewards.VIPLevel >= 0 )
        {
            ItemInfo item = new ItemInfo();
            item.type = (byte)rewards.rewardType_1;
            item.id = rewards.rewardId_1;
            item.value = rewards.rewardValue_1;
            uiAttachment.Instance.InitRewardItem(item_0, item);
            
            item.type = (byte)rewards.rewardType_2;
            item.id = rewards.rewardId_2;
            item.value = rewards.rewardValue_2;
            uiAttachment.Instance.InitRewardItem(item_1, item);

            item.type = (byte)rewards.rewardType_3;
            item.id = rewards.rewardId_3;
            item.value = rewards.rewardValue_3;
            uiAttachment.Instance.InitRewardItem(item_2, item);
        }
        else
        {
            item_0.gameObject.SetActive(false);
            item_1.gameObject.SetActive(false);
            item_2.gameObject.SetActive(false);
        }
    }
   
    /// <summary>
    /// Shows one reward slot: it activates the slot, sets an icon and count by product type, and
    /// hides the slot for an unknown type. It returns at once on a null slot.
    /// </summary>
    private void SetReward(UnityEngine.Transform item, PRODUCT_TYPE type, int id, int count)
    {
        if( item == null ) return;
        item.gameObject.SetActive(true);
        HLog.Log("friend set reward type = " + type +" count " + count +" id"+id );
        switch(type)
        {
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_COINS://金币
            item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_gold";
            item.FindChild("count").GetComponent<TotemUILabel>().SetText( new TotemString( count.ToString()));
            break;
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_STRENGTH://体力
            item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_energy";
            item.FindChild("count").GetComponent<TotemUILabel>().SetText( new TotemString( count.ToString()));

            break;
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_POINT://荣誉积分
            item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_honor";
            item.FindChild("count").GetComponent<TotemUILabel>().SetText( new TotemString( count.ToString()));

            break;
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_DIAMOND://钻石 
            item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_diamond";
            item.FindChild("count").GetComponent<TotemUILabel>().SetText( new TotemString( count.ToString()));

            break;
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_EDUCATE://教练经验
            item.FindChild("icon").GetComponent<UISprite>().spriteName = "exp";
            item.FindChild("count").GetComponent<TotemUILabel>().SetText( new TotemString( count.ToString()));
            break;
        // Soldier rewards load the head icon through OnAtlasLoaded, shrink the icon to 90 percent
        // in x and y, and blank the count.
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_SOLIDER://球员  显示球员头像
            SoldierBaseAttributeTemplate pSoldierTemp = GameConf.Instance.GetSoldierBaseAttributeTemplateByID( id );
            if( pSoldierTemp  != null)
            {
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(item.FindChild("icon").GetComponent<UISprite>(), pSoldierTemp.id_head_icon, this.OnAtlasLoaded);
                item.FindChild("icon").localScale = new Vector3(item.FindChild("icon").localScale.x * 0.9f, item.FindChild("icon").localScale.y * 0.9f, 1f);
                string spriteName = "frame_white";
                switch((int)pSoldierTemp.star_rank)
                {
                case (int)ItemQuality.Quality_white:
                    spriteName = "frame_white"; 
                    break;
                case (int)ItemQuality.Quality_green:
                    spriteName = "frame_green";
                    break;
                case (int)ItemQuality.Quality_blue:
                    spriteName = "frame_blue";
                    break;
                case (int)ItemQuality.Quality_purple:
                    spriteName = "frame_pink";
                    break;
                case (int)ItemQuality.Quality_orange:
                    spriteName = "frame_orange";
                    break;
                }
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            }
            break;
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_ITEM:// 道具
            ItemInfoTemplate pItemTemp = GameConf.Instance.GetItemInfoTemplateByID( id );
            if( pItemTemp != null)
            {
                string spriteName = "frame_white";
                switch((int)pItemTemp.m_ItemLevel)
                {
                case (int)ItemQuality.Quality_white:
                    spriteName = "frame_white";
                    break;
                case (int)ItemQuality.Quality_green:
                    spriteName = "frame_green";
                    break;
                case (int)ItemQuality.Quality_blue:
                    spriteName = "frame_blue";
                    break;
                case (int)ItemQuality.Quality_purple:
                    spriteName = "frame_pink";
                    break;
                case (int)ItemQuality.Quality_orange:
                    spriteName = "frame_orange";
                    break;
                }
                item.FindChild("icon").GetComponent<UISprite>().spriteName = pItemTemp.m_strIcon;
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(count.ToString()));
            }
            break;
        case PRODUCT_TYPE.PRODUCT_EMPTY_REWARD:
            item.FindChild("icon").GetComponent<UISprite>().spriteName = "resource_nullReward";
            item.FindChild("count").GetComponent<TotemUILabel>().SetText( new TotemString( count.ToString()));
            break;
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_ATTRIBUTE_COPY://球员属性显示
            item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(count.ToString()));
            break;
        // Card rewards show the trainer's head icon with an empty count. A missing trainer
        // template leaves the slot as activated.
        case PRODUCT_TYPE.CARD:// 道具  显示教练头像
            TrainerTemplate pTrainerTemp = GameConf.Instance.GetTrainerInfoByID( id );
            if( pTrainerTemp != null)
            {
                TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas( item.FindChild("icon").GetComponent<UISprite>(), pTrainerTemp.str_head_icon);
                string spriteName = "frame_white";
                switch((int)pTrainerTemp.quality)
                {
                case 1:
                    spriteName = "frame_white"; 
                    break;
                case 2:
                    spriteName = "frame_green";
                    break;
                case 3:
                    spriteName = "frame_blue";
                    break;
                case 4:
                    spriteName = "frame_pink";
                    break;
                case 5:
                    spriteName = "frame_orange";
                    break;

                }
                item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            }
            break;
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_AIM_POINT:
            item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(count.ToString()));
            break;
        case PRODUCT_TYPE.PRODUCT_BUY_TYPE_SKILL_POINT:
            item.FindChild("count").GetComponent<TotemUILabel>().SetText(new TotemString(count.ToString()));
            break;
        default:
            item.gameObject.SetActive(false);
            break;
        }
    }
    
    /// <summary>
    /// The list and the empty tip are shown as opposites. When empty, the popup is hidden and the
    /// tip text is chosen by type. A type other than FRIEND, FOLLOW or FANS passes a text id of 0.
    /// </summary>
    private void SetPalyerListShow(bool bShow, PNet.SOCIAL_RELATION_TYPE eType)
    {
        transform.FindChild("PalyerList").gameObject.SetActive(bShow);
        transform.FindChild("EmptyLevel").gameObject.SetActive(!bShow);
        
        if(!bShow)
        {
            if(null != FriendHandle)
            {
                FriendHandle.SetActive(false);
            }

            int text = 0;
            if (eType == PNet.SOCIAL_RELATION_TYPE.FRIEND)
            {
                text = 10000271;
            }
            else if (eType == PNet.SOCIAL_RELATION_TYPE.FOLLOW)
            {
                text = 10000272;
            }
            else if (eType == PNet.SOCIAL_RELATION_TYPE.FANS)
            {
                text = 10000273;
            }

            transform.FindChild("EmptyLevel/Tips").GetComponent<TotemUILabel>().SetText(new TotemString("  ") + new TotemString(text, Color.gray));
        }
    }

    /// <summary>
    /// Formats a duration in seconds by its largest whole unit. For example, 90000 gives 1 plus the
    /// day text, and 5400 gives 1 plus the hour text. Anything from 1 to 59 seconds rounds up to
    /// "1" with the minute-branch text, and zero or negative input gives "0".
    /// </summary>
    private string SingleFormatLeftTime(int left_time)
    {
        System.TimeSpan  left = new System.TimeSpan(0,0,left_time);
        string dest = string.Empty;
        
        if( (int)left.TotalDays > 0)
        {
            dest = left.Days + GameConf.Instance.GetRandomTextByID(10000256);//"天";
        }
        else if( (int)left.TotalHours > 0)
        {
            dest = (int)left.TotalHours + GameConf.Instance.GetRandomTextByID(10000257); //小时
        }
        else if( (int)left.TotalMinutes > 0)
        {
            dest = (int)left.TotalMinutes + GameConf.Instance.GetRandomTextByID(10000258);
        }
        else if( (int)left.TotalSeconds > 0)
        {
            dest = 1 + GameConf.Instance.GetRandomTextByID(10000258);
        }
        else
        {
            dest = 0 + GameConf.Instance.GetRandomTextByID(10000258);
        }
        return dest;
    }

    // 【好友】
    private void OnAddFriendsClick(GameObject go)
    {
        m_CurrRelationType = PNet.SOCIAL_RELATION_TYPE.INVALID;
        RefreshFollowLimitVaule();
        InitAddPageUI();
    }

    /// <summary>
    /// Order matters: the type is stored first because row building reads m_CurrRelationType, and
    /// SetFriendList fills RecomList before RefreshFriendPage builds rows from it. Opening FRIEND
    /// or FANS then hides that tab's badge.
    /// </summary>
    private void OpenTagPage( PNet.SOCIAL_RELATION_TYPE type)
    {
        m_CurrRelationType = type;
        SetFriendList(type);
        RefreshFriendPage(type);

        if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FRIEND)
        {
            transform.FindChild("ShareLevelObj/SelectTagObj/Tag_3/sign").gameObject.SetActive(false);
        }
        else if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FANS)
        {
            transform.FindChild("ShareLevelObj/SelectTagObj/Tag_2/sign").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Re-allows one strength send and one get each time the friends tab is entered from another
    /// tab. Clicking the tab that is already open does nothing.
    /// </summary>
    private void OnFriendsInfoClick(GameObject go)
    {
        if (m_CurrRelationType != PNet.SOCIAL_RELATION_TYPE.FRIEND)
        {
            uiAttachment.Instance.CanSendStrength = true;
            uiAttachment.Instance.CanGetStrength = true;
            OpenTagPage(PNet.SOCIAL_RELATION_TYPE.FRIEND);
        }
    }

    private void OnFollowsInfoClick(GameObject go)
    {
        if (m_CurrRelationType != PNet.SOCIAL_RELATION_TYPE.FOLLOW)
        {
            OpenTagPage(PNet.SOCIAL_RELATION_TYPE.FOLLOW);
        }
    }

    /// <summary>
    /// Marks the fans tab as seen for the session, which stops OnEnable from showing its badge
    /// again.
    /// </summary>
    private void OnFansInfoClick(GameObject go)
    {
        if (m_CurrRelationType != PNet.SOCIAL_RELATION_TYPE.FANS)
        {
            hasClicked = true;
            OpenTagPage(PNet.SOCIAL_RELATION_TYPE.FANS);
        }
    }

    /// <summary>
    /// Toggles the whole popup. Opening shows only PalyerDetails and hides back_mask. Closing still
    /// sets back_mask active, and that state takes effect the next time another path shows the
    /// popup.
    /// </summary>
    private void PalyerDetailIsOpen(bool bOpen)
    {
        if(null != FriendHandle)
        {
            UnityEngine.Transform FriendHandle_Transform = FriendHandle.transform;   
            FriendHandle.SetActive( bOpen );
            if(bOpen)
            {
                FriendHandle_Transform.Find("back_mask").gameObject.SetActive(false);
                FriendHandle_Transform.FindChild("PalyerDetails").gameObject.SetActive(true);
                FriendHandle_Transform.FindChild("LinkPost").gameObject.SetActive(false);
                FriendHandle_Transform.FindChild("LuckyMeet").gameObject.SetActive(false);
                FriendHandle_Transform.FindChild("FriendCode").gameObject.SetActive(false);
            }
            else
            {
                FriendHandle_Transform.Find("back_mask").gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Shows the popup with only the friend-code panel. back_mask keeps whatever state was last
    /// set.
    /// </summary>
    private void OnFriendCodeClick(GameObject go)
    {
        if(null != FriendHandle)
        {
            FriendHandle.SetActive(true);
            UnityEngine.Transform FriendHandle_Transform = FriendHandle.transform;   
                            
            FriendHandle_Transform.FindChild("LinkPost").gameObject.SetActive(false);
            FriendHandle_Transform.FindChild("LuckyMeet").gameObject.SetActive(false);
            FriendHandle_Transform.FindChild("PalyerDetails").gameObject.SetActive(false);
            FriendHandle_Transform.FindChild("FriendCode").gameObject.SetActive(true);         
        }
    }
    
    /// <summary>
    /// Shows the link-post panel and builds the share texts. [P1] is replaced with the share count
    /// or share code. The send text also gets client parameter 15 appended. Both texts then get
    /// [P2] replaced by the server name. The label omits the parameter, and the send text has each
    /// literal backslash-n pair removed.
    /// </summary>
    private void OnLinkPostClick(GameObject go)
    {
        if(null != FriendHandle)
        {
            FriendHandle.SetActive(true);
            UnityEngine.Transform FriendHandle_Transform = FriendHandle.transform;
            FriendHandle_Transform.FindChild("LinkPost").gameObject.SetActive(true);
            FriendHandle_Transform.FindChild("LuckyMeet").gameObject.SetActive(false);
            FriendHandle_Transform.FindChild("PalyerDetails").gameObject.SetActive(false);
            FriendHandle_Transform.FindChild("FriendCode").gameObject.SetActive(false);  

            // This += runs on every opening of the panel.
            UIEventListener.Get (FriendHandle_Transform.FindChild("LinkPost/CloseButton").gameObject).onClick += OnCloseClick;
            HiccupPlayer hp = GameController.Instance.GetLocalPlayer ();
            string headPic = GameController.Instance.GetPlayerHeadIconName (hp.HeadPic);

            UISprite sp = FriendHandle_Transform.FindChild("LinkPost/HeadInfo/PlayerHead").GetComponent<UISprite> ();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas (sp, headPic);
            sp.MakePixelPerfect ();

            //邀请成功数量
            string text_ls = GameConf.Instance.GetRandomTextByID (10000611);
            int num = PNet.pNet.Instance.GetLocalPlayer ().GetShareUserCount ();
            text_ls = text_ls.Replace ("[P1]", num.ToString ());
            FriendHandle_Transform.FindChild("LinkPost/Invite_success_num").GetComponent<TotemUILabel>().SetText(new TotemString(text_ls));

            //微博说说
            text_ls = GameConf.Instance.GetRandomTextByID (10000614);
            string text_code = PNet.pNet.Instance.GetLocalPlayer ().GetShareCode ();
            text_ls = text_ls.Replace ("[P1]", text_code);
            string text_label = text_ls;
            //微博 发送文本
            text_ls += GameConf.Instance.GetClientParam (15);
            string server_name = uiAttachment.Instance.GetCurServerInfo().server_name;
            text_ls = text_ls.Replace ("[P2]", server_name);
            text_label = text_label.Replace ("[P2]", server_name);
            FriendHandle_Transform.FindChild("LinkPost/Speak_label").GetComponent<TotemUILabel>().SetText(new TotemString( text_label));
            m_WeiboShareText = text_ls.Replace ("\\n", string.Empty);
        }
    }
    
    /// <summary>
    /// Only requests recommendations. InitLuckyMeetUI opens the panel when it is handed the result
    /// list.
    /// </summary>
    private void OnLuckyMeetClick(GameObject go)
    {
        if(null == go)
        {
            return;
        }
        m_CurrFollowType = eFollowType.LUCKYMEET_MENU;
        PNet.pNet.Instance.FriendRecommendRequest();
    }

    /// <summary>
    /// Shows the lucky-meet panel alone and passes the list to LuckyMeetMenu. An empty list still
    /// opens the panel and also shows a notice.
    /// </summary>
    public void InitLuckyMeetUI( List<PNet.SocialHumanInfo> list )
    {
        if(null != FriendHandle)
        {
            FriendHandle.SetActive(true);
            UnityEngine.Transform FriendHandle_Transform = FriendHandle.transform;
            FriendHandle_Transform.FindChild("LinkPost").gameObject.SetActive(false);
            FriendHandle_Transform.FindChild("LuckyMeet").gameObject.SetActive(true);
            FriendHandle_Transform.FindChild("PalyerDetails").gameObject.SetActive(false);
            FriendHandle_Transform.FindChild("FriendCode").gameObject.SetActive(false);  

            FriendHandle_Transform.FindChild("LuckyMeet").GetComponent<LuckyMeetMenu>().RefreshFriendsList( list );
            if(list.Count <= 0)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000277));
            }
        }
    }

    /// <summary>
    /// Refreshes the lucky-meet list without changing which panel is visible, then updates the
    /// follow and fans counts.
    /// </summary>
    public void RefreshMLFriendsList(List<SocialHumanInfo> list )
    {
        if( null != FriendHandle )
        {
            FriendHandle.transform.FindChild("LuckyMeet").GetComponent<LuckyMeetMenu>().RefreshFriendsList( list );
            RefreshFollowLimitVaule();
        }
    }

    /// <summary>
    /// The honor icon is always updated, and the counts need rankTemp. Follow count is follows plus
    /// friends, clamped to the cap. For example, 30 follows and 25 friends with a cap of 50 shows
    /// "50/50", and 12 fans with a cap of 100 shows "12/100".
    /// </summary>
    private void RefreshFollowLimitVaule()
    {
        PNet.IPNetPlayer localPlayer = PNet.pNet.Instance.GetLocalPlayer();
        UnityEngine.Transform NoticeInfo = this.transform.FindChild("AddLevelObj/FriendInfoObj/NoticeInfo");
        string honorNameIcon = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, localPlayer.GetHonorRank());
        NoticeInfo.FindChild("HonorPic").GetComponent<UISprite>().spriteName = honorNameIcon;
        NoticeInfo.FindChild("HonorPic").GetComponent<UISprite>().MakePixelPerfect();

        int followCounter = localPlayer.GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.FOLLOW).Count + localPlayer.GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.FRIEND).Count;
        int fansCounter = localPlayer.GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.FANS).Count;
        if (rankTemp == null)
        {
            return;
        }

        if (followCounter > rankTemp.focus_num_toplimit)
        {
            followCounter = rankTemp.focus_num_toplimit;
        }

        NoticeInfo.FindChild("FollowNum").GetComponent<TotemUILabel>().SetText(new TotemString(followCounter + "/" + rankTemp.focus_num_toplimit) + new TotemString(10000289));

        if (fansCounter > rankTemp.fans_num_toplimit)
        {
            fansCounter = rankTemp.fans_num_toplimit;
        }
        NoticeInfo.FindChild("FansNum").GetComponent<TotemUILabel>().SetText(new TotemString(fansCounter + "/" + rankTemp.fans_num_toplimit));

    }

    /// <summary>
    /// Hides the entire popup, whatever panel is open.
    /// </summary>
    private void OnCloseClick(GameObject go)
    {
        if(null != FriendHandle)
        {
            FriendHandle.SetActive(false);
        }
    }
    private void OnShareCloseClick(GameObject go)
    {
    }

    private void OnPalyerDetailsCloseClick(GameObject go)
    {
        PalyerDetailIsOpen(false);
    }

    private void OnCopyClick(GameObject go)
    {
        if(null != FriendHandle)
        {
            string YourID = FriendHandle.transform.Find("FriendCode/YourCodeID").GetComponent<TotemUILabel>().GetText();
        }
    }

    /// <summary>
    /// Reads the typed code from the label under InputCodeID and sends it only when it is
    /// non-empty. ResultInviteFriendByCode clears the field afterwards.
    /// </summary>
    private void OnAddFriendByCode(GameObject go)
    {
        if(null != FriendHandle)
        {
            string strInFriendID = FriendHandle.transform.FindChild("FriendCode/InputCodeID/ID").GetComponent<TotemUILabel>().GetText();
            if (strInFriendID != string.Empty)
            {
                PNet.pNet.Instance.InviteFriendByCode(strInFriendID);
            }
        }
    }

    /// <summary>
    /// Clears both the label and the UIInput value so that the field shows empty and the next read
    /// returns empty.
    /// </summary>
    public void ResultInviteFriendByCode()
    {
        if(null != FriendHandle)
        {
            FriendHandle.transform.Find("FriendCode/InputCodeID/ID").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
            FriendHandle.transform.Find("FriendCode/InputCodeID").GetComponent<UIInput>().value = string.Empty;
        }
    }

    /// <summary>
    /// When getType() is 3, the wrapper's token is used directly. Otherwise the cached token is
    /// used, and an empty cache starts a login. On the login path bCorrect stays false, so the
    /// failure notice is shown. SetToken then posts with the token it is handed.
    /// </summary>
    private void OnShareClick(GameObject go)
    {
        HLog.LogWarning("  m_WeiboShareText : " + m_WeiboShareText );
        bool bCorrect = false;
        HLog.LogWarning("  WBWrapper.getType() : " + WBWrapper.getType() );
        if( WBWrapper.getType() == 3 )
        {
            string strToken = WBWrapper.getToken();
            HLog.LogWarning(" ~~~ send sina weibo~~~~  m_WeiboShareText : " + m_WeiboShareText  );
            bCorrect = uiAttachment.Instance.PostSinaWeiBo( strToken , m_WeiboShareText );
        }
        else
        {   
            string strToken = uiAttachment.Instance.GetSinaToken();
            HLog.LogWarning(" ~~~ send sina weibo~~~~  m_WeiboShareText : " + m_WeiboShareText  );
            if(string.Empty != strToken )
            {
                bCorrect = uiAttachment.Instance.PostSinaWeiBo( strToken , m_WeiboShareText );
            }
            else
            {
                // 先登陆
                HLog.LogWarning(" ~~~~~~~  WBLogin ~~~~ ");
                WBWrapper.WBLogin();
            }
        }
        
        
        if( bCorrect )
        {
            uiAttachment.Instance.ShowSuccessUpgradeFX( GameConf.Instance.GetRandomTextByID(10000616));
        }
        else
        {
            NotifyScreen.Instance.ShowMessage( GameConf.Instance.GetRandomTextByID(10000655) );
        }
        
    }

    /// <summary>
    /// Posts the share text with the given token and caches the token whatever the post result.
    /// Success shows the effect, and failure shows nothing here.
    /// </summary>
    public void SetToken( string token )
    {
        HLog.LogWarning(" ~~~  after login, send sina weibo~~~~  m_WeiboShareText : " + m_WeiboShareText  );
        bool b = false;
        
        b = uiAttachment.Instance.PostSinaWeiBo( token , m_WeiboShareText );
        
        uiAttachment.Instance.SetSinaToken(token);
        
        if(b)
        {
            uiAttachment.Instance.ShowSuccessUpgradeFX(GameConf.Instance.GetRandomTextByID(10000616));
        }
    }
    
    /// <summary>
    /// When getType() is 101, posts to Facebook with the wrapper's open id and token, and reports
    /// success through a 1.5-second delay. Otherwise it starts a Facebook login. DetectLeaks
    /// entries are written only when that instance exists.
    /// </summary>
    public void ShareFacebookSuccess()
    {
        bool b = false;
        if( null != DetectLeaks.Instance)
        {
            DetectLeaks.Instance.AddString("  ~~~Type : " + WBWrapper.getType().ToString() );    
        }
        if( WBWrapper.getType() == 101 )
        {
            string strUID =  WBWrapper.getOpenID();
            string strToken = WBWrapper.getToken();
            
            b =  uiAttachment.Instance.PostFacebook(strUID, strToken, m_WeiboShareText);
            
            if( null != DetectLeaks.Instance)
            {
                DetectLeaks.Instance.AddString("  ~~ShareFacebookSuccess~~bResult : " + b);
            }
        
            if(b)
            {
                StartCoroutine( ShowSuccess() );
            }
            else
            {
                NotifyScreen.Instance.ShowMessage( GameConf.Instance.GetRandomTextByID(10000655) );
            }
        }
        else
        {
            // 先登陆
            if( null != DetectLeaks.Instance)
            {
                DetectLeaks.Instance.AddString(" ~~~~~~~  WBLogin ~~~~ ");
            }
            
            FacebookWrapper.FBLogin();
        }
    }

    /// <summary>
    /// Coroutine on this MonoBehaviour. Unity stops it when the object is deactivated, so a screen
    /// closed within 1.5 seconds shows no success effect.
    /// </summary>
    IEnumerator  ShowSuccess()
    {
        yield return new WaitForSeconds( 1.5f );
        uiAttachment.Instance.ShowSuccessUpgradeFX( GameConf.Instance.GetRandomTextByID(10000616) );
    } 
    
    /// <summary>
    /// Removes the FRIEND relation of the selected player. The list is rebuilt only when
    /// RefreshCurrFriendUI is called.
    /// </summary>
    void OnUnfriendClick(GameObject go)
    {
        if(null == go)
        {
            return;
        }
        PNet.pNet.Instance.DeleteSocialRelation(m_SelectedPalyer.user_id, PNet.SOCIAL_RELATION_TYPE.FRIEND);
    }
    
    /// <summary>
    /// Re-reads and rebuilds the open tab. It does nothing on the add page, and it leaves the tag
    /// styling alone.
    /// </summary>
    public void RefreshCurrFriendUI()
    {   
        //refresh UI
        if (m_CurrRelationType != PNet.SOCIAL_RELATION_TYPE.INVALID)
        {
            SetFriendList(m_CurrRelationType);
            RefreshPalyerLevel(m_CurrRelationType);
        }
    }

    /// <summary>
    /// Greys the send or get button on the row clicked last: SEND moves it to STATE_1 and GET to
    /// STATE_2. Both play the reward sound and show the effect. Another type shows the effect with
    /// an empty tip.
    /// </summary>
    public void RefreshCurrInteractionItem( eStrengthType type )
    {
        if(null != m_currInteractionItem)
        {
            string strTips = string.Empty;
            if(type == eStrengthType.SEND)
            {
                strTips = new TotemString(10001038).GetSystemString();
                GameObject sendBtn =  m_currInteractionItem.transform.Find("SendBtn").gameObject;
                if( null != sendBtn)
                {
                    SetSendBtnState(sendBtn, eStateType.STATE_1);
                }
            }
            else if( type == eStrengthType.GET)
            {
                strTips = new TotemString(10001039).GetSystemString();
                GameObject getBtn = m_currInteractionItem.transform.Find("GetBtn").gameObject;
                if(null != getBtn)
                {
                    SetGetBtnState(getBtn, eStateType.STATE_2);
                }
            }
            GameController.Instance.PlayUISoundReward();
            uiAttachment.Instance.ShowSuccessUpgradeFX(strTips);
        }

    }
    

    /// <summary>
    /// Rebuilds rows as FRIEND from the RecomList already held. The data is not re-read first.
    /// </summary>
    public void OnResultHiredTrainer()
    {
        RefreshPalyerLevel(PNet.SOCIAL_RELATION_TYPE.FRIEND);
    }

    /// <summary>
    /// Maps hire result codes 0, 2, 4, 5 and 6 to texts. Any other code shows an empty message.
    /// </summary>
    public void NotifyHiredTrainerResultMS( int result )
    {
        string strText = "";
        if(result == 0)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000023);
        }
        else if(result == 2)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000150);
        }
        else if(result == 4)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000292);
        }
        else if(result == 5)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000266);
        }
        else if(result == 6)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000256);
        }
        NotifyScreen.Instance.ShowMessage( strText );
    }

    /// <summary>
    /// Follow result codes 0 to 4 have texts. Any other code shows an empty message.
    /// </summary>
    public void NotifyFollowResultMessage( int result )
    {
        string strText = "";
        if(result == 0)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000023);
        }
        else if(result == 1)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000233);
        }
        else if(result == 2)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000269);
        }
        else if(result == 3)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000274);
        }
        else if(result == 4)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000293);
        }
        NotifyScreen.Instance.ShowMessage( strText );
    }

    /// <summary>
    /// Result codes 0 to 6 have texts, and codes 1 and 5 share one. Any other code shows an empty
    /// message.
    /// </summary>
    public void NotifyResultMessage( int result )
    {
        string strText = "";
        if(result == 0)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000023);
        }
        else if(result == 1)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000233);
        }
        else if(result == 2)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000269);
        }
        else if(result == 3)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000294);
        }
        else if(result == 4)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000293);
        }
        else if(result == 5)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000233);
        }
        else if(result == 6)
        {
            strText = GameConf.Instance.GetRandomTextByID(10000288);
        }
        NotifyScreen.Instance.ShowMessage( strText );
    }
    /// <summary>
    /// Removes the FOLLOW relation of the selected player.
    /// </summary>
    void OnUnfollowClick(GameObject go)
    {
        if(null == go)
        {
            return;
        }

        PNet.pNet.Instance.DeleteSocialRelation(m_SelectedPalyer.user_id, PNet.SOCIAL_RELATION_TYPE.FOLLOW);
    }

    /// <summary>
    /// Follow button on the fans panel. It marks the fans menu as the source and applies for the
    /// selected player.
    /// </summary>
    void OnAddFriendClick(GameObject go)
    {
        if(null == go)
        {
            return;
        }
        
        m_CurrFollowType = eFollowType.FANS_MENU;
        PNet.pNet.Instance.HandleSocialApply(m_SelectedPalyer.user_id);
    }

    /// <summary>
    /// Removes the selected player from the FANS relation.
    /// </summary>
    void OnRemoveClick(GameObject go)
    {
        if(null == go)
        {
            return;
        }
        PNet.pNet.Instance.DeleteSocialRelation(m_SelectedPalyer.user_id, PNet.SOCIAL_RELATION_TYPE.FANS);
    }
    
    /// <summary>
    /// CurrentItem is set before RefreshCurrItem so that the detail reply maps back to this row. On
    /// the FRIEND tab a row click closes the popup, and details open only through the detail
    /// button.
    /// </summary>
    void OnItemClick(GameObject go)
    {
        GameController.Instance.PlayUISoundSelectItem();

        CurrentItem = go;
        RefreshCurrItem(go);
        
        if (m_CurrRelationType == PNet.SOCIAL_RELATION_TYPE.FRIEND)
        {
            PalyerDetailIsOpen(false);
        }
    }

    /// <summary>
    /// The button's parent is its row, which becomes the current item before the detail popup is
    /// opened.
    /// </summary>
    void OnPalyerDetailClick(GameObject go)
    {
        GameObject parentItem = go.transform.parent.gameObject;
        if (null != parentItem)
        {
            CurrentItem = parentItem;
            RefreshCurrItem(parentItem);
            PalyerDetailIsOpen(true);
        }
    }

    /// <summary>
    /// The clicked row is recorded even when the one-second throttle rejects the click. An accepted
    /// send disables the button at once so it cannot be sent twice, and then clears
    /// CanSendStrength. The second argument to SendFriendInterRequest is 1 here and 2 for get.
    /// </summary>
    void OnSendBtnClick(GameObject go)
    {
        if(null == go)
        {
            return;
        }

        float nowTime = Time.realtimeSinceStartup;
        m_currInteractionItem = go.transform.parent.gameObject;
        if(null != m_currInteractionItem && nowTime - sendClickTime > 1.0f)
        {
            sendClickTime = nowTime;
            int index  = ItemList.IndexOf(m_currInteractionItem);
            if(index >= 0 )
            {
                go.GetComponent<BoxCollider>().enabled = false;
                PNet.pNet.Instance.SendFriendInterRequest(RecomList[index].user_id, 1);
                uiAttachment.Instance.CanSendStrength = false;
            }
        }


    }

    /// <summary>
    /// A get is sent only when the local strength count passes the max-based bound and
    /// CanGetStrength is true. For example, with a max of 120 and a count of 50, the get goes out
    /// and the count becomes 51. Clearing CanGetStrength blocks further gets until OnEnable or
    /// OnFriendsInfoClick sets it again. Otherwise a notice is shown.
    /// </summary>
    void OnGetBtnClick(GameObject go)
    {
        if(null == go)
        {
            return;
        }

        float nowTime = Time.realtimeSinceStartup;
        m_currInteractionItem = go.transform.parent.gameObject;
        if(null != m_currInteractionItem && nowTime - getClickTime > 1.0f)
        {
            getClickTime = nowTime;
            int index  = ItemList.IndexOf(m_currInteractionItem);
            if(index >= 0 )
            {
                int maxStrength = PNet.pNet.Instance.GetMaxStrength();
                if(m_strengthValue <= (maxStrength + 100000) && uiAttachment.Instance.CanGetStrength)// 头技能增加的体力
                {
                    ++m_strengthValue;
                    PNet.pNet.Instance.SendFriendInterRequest(RecomList[index].user_id, 2);
                    uiAttachment.Instance.CanGetStrength = false;
                }
                else
                {
                    string desc = new TotemString(10001040).GetSystemString();
                    NotifyScreen.Instance.ShowMessage(desc);
                }
            }
        }
    }


    /// <summary>
    /// Moves the highlight from the previous row to go, then requests details for its player under
    /// the open tab. A row not in ItemList is still highlighted, but no request is sent.
    /// </summary>
    private void RefreshCurrItem(GameObject go)
    {
        if(null == go)
        {
            return;
        }

        if(null != m_CurrSpriteName)
        {
            m_CurrSpriteName.spriteName = "Bkg_ItemUnSelected";
        }
        UISlicedSprite currSprite = go.transform.FindChild("Background").GetComponent<UISlicedSprite>();
        currSprite.spriteName = "Bkg_ItemSelected";
        m_CurrSpriteName = currSprite;

        int index = ItemList.IndexOf(go);
        if(index >= 0)
        {
            HLog.LogError("  nick  :" + RecomList[index].nick);
            PNet.pNet.Instance.FriendMSGRequest(RecomList[index].user_id, m_CurrRelationType);
        }
    }

    //返回值-->可领取体力的数量
    private int RefreshGetSrengthCount()
    {
        int count = 0;
        List<PNet.SocialHumanInfo> list = new List<PNet.SocialHumanInfo>();
        list.AddRange(PNet.pNet.Instance.GetLocalPlayer().GetSocialRelationList(PNet.SOCIAL_RELATION_TYPE.FRIEND));
        foreach (var v in list)
        {
            if (v.get_state == 1)
                ++count;
        }

        if (count > 0)
        {
            transform.Find("ShareLevelObj/SelectTagObj/Tag_3/sign").gameObject.SetActive(true);
            transform.Find("ShareLevelObj/SelectTagObj/Tag_3/sign/Label").GetComponent<TotemUILabel>().SetText(new TotemString("!"));
        }
        else
        {
            transform.Find("ShareLevelObj/SelectTagObj/Tag_3/sign").gameObject.SetActive(false);
        }
        return count;
    }

    /// <summary>
    /// Drops the first 8 characters, the length of one "[rrggbb]" color code, and then every "[-]".
    /// For example, "[ffff00]Fans[-]" becomes "Fans". The text must be at least 8 characters long,
    /// or Substring throws.
    /// </summary>
    private string GetLabelPlainText(string text)
    {
        text = text.Substring("[ffffff]".Length);
        text = text.Replace("[-]", string.Empty);

        return text;

    }

    /// <summary>
    /// Disabling destroys the popup and this GameObject at the end of the frame, so each instance
    /// of the screen is shown once. The next showing needs a new instance, and Awake runs again.
    /// </summary>
    void OnDisable()
    {
        this.gameObject.SetActive(false);
        if(null != FriendHandle)
        {
            FriendHandle.SetActive (false);
            Destroy (FriendHandle);
        }
        Destroy(this.gameObject);
    }
}
