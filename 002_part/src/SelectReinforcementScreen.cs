/*
 * Lets the player pick one friend's soldier as a reinforcement before an offline challenge against
 * a map player, then starts that challenge through pNet. ShowReinforcementSelectScreen stores the
 * target and requests friend details that are not yet cached. Enabling the object runs
 * CheckFriendList, which builds lst_friends, and then ShowFriendList, which clones one row per
 * entry named Item0, Item1 and so on. A click parses that suffix back into an index into
 * lst_friends, so row names and list positions must stay aligned; DeleteNotExistFriendRein keeps
 * them aligned. The call button starts the challenge with or without a chosen friend, and
 * AddReinfrocement writes that friend's soldier into the local player's data.
 */
using System.Collections.Generic;
using UnityEngine;
using PNet;

internal class SelectReinforcementScreen : EventMonoBehavior 
{
    //不要随意改变其值！！
    private const string DEMO_NAME = "Item";
    private const int MAX_FRIENDS_CAN_CHOOSE = 5;
    public GameObject m_reinforcement_demo = null;

    /// <summary>
    /// These are indices into lst_friends and also row name suffixes; -1 means no selection.
    /// </summary>
    private int pre_selected_index = -1;
    private int cur_selected_index = -1;
    private List<SocialHumanInfo> friends_info = new List<SocialHumanInfo>();
    private Dictionary<int, SocialHumanDetailInfo> socialhuman_detail_info = new Dictionary<int, SocialHumanDetailInfo>();
    private List<SocialHumanDetailInfo> lst_friends = new List<SocialHumanDetailInfo>();
    /// <summary>
    /// Public static request counters, reset to zero each time the screen is shown.
    /// </summary>
    public static int friend_info_got_count = 0;
    public static int friend_info_need_got_count = 0;
    private int m_target_user_id = 0;
    private int m_target_user_level = 0;
    private Transform mTrans;
    private TotemUILabel titel_label, tips_label, btn_next_step_label, tips_no_rein_label;
    private EOFFLINE_CHALLENGE_TYPE m_challenge_type = EOFFLINE_CHALLENGE_TYPE.UNKNOWN;

    /// <summary>
    /// Holds the friend chosen at the last call click in a static field.
    /// </summary>
    public static int select_freind_user_id = 0;

    //地图上玩家的id，玩家等级--用于离线挑战
    public void ShowReinforcementSelectScreen(int target_user_id, int target_user_level, EOFFLINE_CHALLENGE_TYPE challenge_type)
    {
        m_target_user_id = target_user_id;
        m_target_user_level = target_user_level;
        m_challenge_type = challenge_type;

        //--向服务器请求社交关系消息
        friend_info_got_count = 0;
        friend_info_need_got_count = 0;
        friends_info = pNet.Instance.GetLocalPlayer().GetSocialRelationList(SOCIAL_RELATION_TYPE.FRIEND);
        socialhuman_detail_info = pNet.Instance.GetLocalPlayer().getDicSocialHuman();
        for (int i = 0; i < friends_info.Count; ++i)
        {
            if (!socialhuman_detail_info.ContainsKey(friends_info[i].user_id))
            {
                friend_info_need_got_count++;
                pNet.Instance.FriendMSGRequest(friends_info[i].user_id, SOCIAL_RELATION_TYPE.FRIEND);

                if (friend_info_need_got_count >= MAX_FRIENDS_CAN_CHOOSE)
                {
                    break;
                }
            }
        }
        
        // If every friend is already cached, the screen opens at once. Otherwise this method
        // leaves it inactive while requests are outstanding.
        if (friend_info_need_got_count == 0)
        {
            transform.gameObject.SetActive(true);
        }
    }

    private void Awake()
    {
        // Caches the labels and wires both buttons once. Every later method relies on mTrans being
        // set here.
        mTrans = transform;
        titel_label = mTrans.FindChild("TopTitle/Title").GetComponent<TotemUILabel>();
        tips_label = mTrans.FindChild("Tips").GetComponent<TotemUILabel>();
        btn_next_step_label = mTrans.FindChild("Btn_Select/Label").GetComponent<TotemUILabel>();
        tips_no_rein_label = mTrans.FindChild("Tips_no_rein").GetComponent<TotemUILabel>();
        titel_label.SetText(new TotemString(10000579, Color.blue));
        tips_label.SetText(new TotemString(10000580, Color.white));
        btn_next_step_label.SetText(new TotemString(10000581, Color.white));
        tips_no_rein_label.SetText(new TotemString(10000586, Color.grey));

        UIEventListener.Get(mTrans.FindChild("Btn_Select").gameObject).onClick = OnBtnCallReinforcementClick;
        UIEventListener.Get(mTrans.FindChild("Btn_Close").gameObject).onClick = OnBtnCloseClick;
        
    }

    private void OnEnable()
    {
        // The list has to be rebuilt before rows are drawn, because ShowFriendList reads only
        // lst_friends.
        CheckFriendList();
        ShowFriendList();

        Transform halo = mTrans.FindChild("Btn_Select/halo");
        halo.gameObject.SetActive(false);
        // The call button's halo is lit when there is no friend to choose, since the challenge can
        // then start without one. Otherwise only a row selection lights it.
        if (lst_friends.Count <= 0)
        {
            halo.gameObject.SetActive(true);
        }
    }

    //检查朋友列表：解决 1.没有发出好友信息请求  2.没有得到好友信息 的情况
    private void CheckFriendList()
    {
        HLog.Log("4444 : social human detail info count value is " + socialhuman_detail_info.Count);
        if (friends_info.Count == 0)
        {
            pNet.Instance.GetLocalPlayer().GetSocialRelationList(SOCIAL_RELATION_TYPE.FRIEND);
        }

        // An empty cache is left as it is; a non-empty one is re-read from the local player.
        if (socialhuman_detail_info.Count != 0)
        {
            socialhuman_detail_info = pNet.Instance.GetLocalPlayer().getDicSocialHuman();
        }

        lst_friends.Clear();
        // A detail entry is kept only when it matches a friend by user id, has a soldier id above
        // zero, and that friend's is_used flag is clear.
        foreach (var itr in socialhuman_detail_info.Values)
        {
            for (int i = 0; i < friends_info.Count; ++i)
            {
                if (itr.userID == friends_info[i].user_id && itr.soldierID > 0)
                {
                    //被用过的好友不显示
                    if (!friends_info[i].is_used)
                    {
                        lst_friends.Add(itr);
                        if (lst_friends.Count >= MAX_FRIENDS_CAN_CHOOSE)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    private void ShowFriendList()
    {
        if (lst_friends.Count > 0)
        {
            Transform tableTrans = null;
            tableTrans = mTrans.FindChild("ItemToChoose/DragPanel/Table");
            if (null != tableTrans)
            {
                for (int index = 0; index < lst_friends.Count; ++index)
                {
                    // Each row is a clone of m_reinforcement_demo placed under the table and reset
                    // to the table's local origin so that UITable can lay it out. Its name carries
                    // the list index.
                    GameObject go = Instantiate(m_reinforcement_demo) as GameObject;
                    go.name = DEMO_NAME + index;
                    go.transform.parent = tableTrans;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localScale = Vector3.one;
                    CreateItem(go, lst_friends[index]);
				
                    UIEventListener.Get(go).onClick = OnReinItemClick;
                    tableTrans.GetComponent<UITable>().repositionNow = true;
                }
                // Reposition is requested once more after the loop so the table lays out every
                // row.
                tableTrans.GetComponent<UITable>().repositionNow = true;
            }
            tips_label.enabled = true;
            tips_no_rein_label.enabled = false;
        }
        else
        {
            tips_label.enabled = false;
            tips_no_rein_label.enabled = true;
        }
    }

    //异步load 友军头像图片资源：atlas
    public void OnAtlasLoaded(LoadingItem item, Object _sprite)
    {
        // Load callback passed to TotemSpriteHelper by CreateItem; _sprite is that row's icon
        // UISprite.
        if (_sprite != null)
        {
            UISprite head_sprite = (UISprite)_sprite;
            if (item != null)
            {
                GameObject obj = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
                if (obj != null)
                {
                    UIAtlas now_atlas = obj.GetComponent<UIAtlas>();
                    // Clears padding on the sprite named item.m_id and replaces the atlas shader
                    // before assigning the atlas to the icon, which then shows the atlas's first
                    // sprite.
                    now_atlas.GetSprite(item.m_id).paddingTop = 0;
                    now_atlas.GetSprite(item.m_id).paddingRight = 0;
                    //修改材质球
                    now_atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                    //UISprite atlas才能修改，一个问题：atlas显示是正方形，而sprite会显示原来的贴图形状？
                    head_sprite.atlas = now_atlas;
                    if (now_atlas.spriteList.Count > 0)
                    {
                        head_sprite.spriteName = now_atlas.spriteList[0].name;
                    }
                    //刷新
                    head_sprite.enabled = true;
                }
            }
            // Resizes the icon to its sprite's pixel size even when no atlas object was found.
            head_sprite.MakePixelPerfect();
        }
    }

    //CreateItem  属性刷新
    private void CreateItem(GameObject new_item, SocialHumanDetailInfo socialinfo)
    {
        //--get human soldier info
        SoldierAttribute temp_attr = GameConf.Instance.GetSoldierAttributeByIDAndLevel(socialinfo.soldierID, socialinfo.soldierLevel);
        // Without a soldier attribute the row keeps the demo's content and gets no name, icon or
        // level. ShowFriendList still attaches the click handler.
        if (temp_attr == null)
        {
            HLog.LogError(string.Format("Empty Soldier, id:{0},lv:{1},PlayerId:{2}", socialinfo.soldierID, socialinfo.soldierLevel, socialinfo.userID));
            return;
        }

        //头像
        UISprite iconSprite = new_item.transform.FindChild("Icon/Icon").GetComponent<UISprite>();
        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(iconSprite, temp_attr.base_attribute.SoldierHeadIcon, OnAtlasLoaded);
        //好友名字
        TotemUILabel PlayerName = new_item.transform.FindChild("PlayerName").GetComponent<TotemUILabel>();
        // The nickname comes from friends_info, matched by user id; with no match the label stays
        // as cloned.
        for (int i = 0; i < friends_info.Count; i++)
        {
            if (friends_info[i].user_id == socialinfo.userID)
            {
                PlayerName.SetText(new TotemString(friends_info[i].nick, Color.white));
                break;
            }
        }
        //头像边框
        SoldierBaseAttributeTemplate templa = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(socialinfo.soldierID);
        UISprite bkg_selected = new_item.transform.FindChild("Icon/Bkg_Selected").GetComponent<UISprite>();
        // The frame sprite name is built from the star rank's numeric value; for example, rank 3
        // gives Head_3.
        bkg_selected.spriteName = "Head_" + (int)templa.star_rank;
        //攻击种类
        UISprite attack_type = new_item.transform.FindChild("Attack_Type").GetComponent<UISprite>();
        // The attack-type sprite name uses the enum's hash code, which for an int-backed enum is
        // its numeric value.
        attack_type.spriteName = "icon_attack" + temp_attr.attack_type.GetHashCode();
        // MakePixelPerfect resets the scale to the sprite's native size, so the 0.73 shrink must
        // come after it.
        attack_type.MakePixelPerfect();
        Vector3 temp_sc = attack_type.transform.localScale;
        temp_sc *= 0.73f;
        attack_type.transform.localScale = temp_sc;
        //属性logo
        uiAttachment.Instance.ShowFireWindWaterEarthLogo(socialinfo.soldierID, new_item.transform.FindChild("EvolutionIcon").GetComponent<UISprite>());
        //等级
        TotemUILabel Level = new_item.transform.FindChild("Level").GetComponent<TotemUILabel>();
        Level.SetText(new TotemString("Lv" + temp_attr.SoldierLevel, Color.white));

		
        // Every row shows the local player's offline points, not the friend's.
        int lv = pNet.Instance.GetLocalPlayer().GetOfflinePoint();
        new_item.transform.FindChild("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(23000044, Color.green) + new TotemString(lv.ToString(), Color.green));
        //当前选中的默认勾选星星
        new_item.transform.FindChild("Highlight").gameObject.SetActive(false);
    }

    //选中友军
    private void OnReinItemClick(GameObject select_item)
    {
        // The index is read from the name suffix; for example, Item3 gives 3. A suffix that does
        // not parse only logs an error.
        int idx = 0;
        string itemName = select_item.name;
        itemName = itemName.Substring(DEMO_NAME.Length);
        if (System.Int32.TryParse(itemName, out idx))
        {
            //点击出战按钮先做出判断
            Transform halo = mTrans.FindChild("Btn_Select/halo");
            // Clicking the selected row again clears both indices, the highlight and the halo.
            if (cur_selected_index == idx)
            {
                pre_selected_index = -1;
                cur_selected_index = -1;
                //当前选项星设置为false
                select_item.transform.FindChild("Highlight").gameObject.SetActive(false);
                halo.gameObject.SetActive(false);
            }
            else
            {
                // With no previous selection, pre_selected_index is -1, the lookup of Item-1 finds
                // nothing, and only the new row gets highlighted.
                pre_selected_index = cur_selected_index;
                cur_selected_index = idx;
                //清除原来选中item UI
                Transform tableTrans = null;
                tableTrans = mTrans.FindChild("ItemToChoose/DragPanel/Table");
                if (null != tableTrans)
                {
                    Transform pre_selected_obj = tableTrans.FindChild(DEMO_NAME + pre_selected_index);
                    if (null != pre_selected_obj)
                    {
                        pre_selected_obj.FindChild("Highlight").gameObject.SetActive(false);
                    }
                }
                select_item.transform.FindChild("Highlight").gameObject.SetActive(true);
                halo.gameObject.SetActive(true);
            }
        }
        else
        {
            HLog.LogError("4444 : Int32 TryParse Error");
        }
    }

    //选中友军后，向队列中添加友军小兵
    private void ComputerReinforcementSoldierAttr()
    {
        // Does nothing unless the selection points inside lst_friends.
        if (cur_selected_index < 0 || lst_friends.Count <= 0 || cur_selected_index >= lst_friends.Count)
        {
            return;
        }
        //static data
        SoldierBaseInfo temp_baseinfo = GameConf.Instance.GetSoldierBaseInfoFromIDAndLevel(lst_friends[cur_selected_index].soldierID, lst_friends[cur_selected_index].soldierLevel);
        // The friend's skill levels overwrite those in the static template before it is stored in
        // slot 5 of the local player's SoldierBaseInfo_Array_Conf.
        temp_baseinfo.skill1_lv = lst_friends[cur_selected_index].skillLevel1;
        temp_baseinfo.skill2_lv = lst_friends[cur_selected_index].skillLevel2;

        GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[5] = temp_baseinfo;

        List<int> equip_list = new List<int>();
        // Equipment ids are added in weapon, armor, ornament order and passed in that order to
        // ComputeSoldierFinalAttributeForPVPOffinePlayers.
        equip_list.Add(lst_friends[cur_selected_index].weapon_id);
        equip_list.Add(lst_friends[cur_selected_index].armor_id);
        equip_list.Add(lst_friends[cur_selected_index].ornament_id);

        // A zero soldier_id skips the attribute computation, so only slot 5 is written.
        if (temp_baseinfo.soldier_id != 0)
        {
            //dynamic data
            SoldierAttribute new_inst_soldier_attr = SoldierAttribute.ComputeSoldierFinalAttributeForPVPOffinePlayers(temp_baseinfo, equip_list);

            if (GameController.Instance.LocalPlayer.Soldiers.ContainsKey(temp_baseinfo.user_soldier_id))
            {
                GameController.Instance.LocalPlayer.SetSoldierAttribute(temp_baseinfo.user_soldier_id, new_inst_soldier_attr);
            }
            else
            {
                GameController.Instance.LocalPlayer.SetSoldierAttribute(temp_baseinfo.user_soldier_id, new_inst_soldier_attr);
            }
        }
    }

    //发起挑战请求
    private void OnBtnCallReinforcementClick(GameObject btnCallRein)
    {
        //--判断合法性: 体力是否满足
        if (!pNet.Instance.IsOfflineChallengeBegin())
        {
            // With no selection or no friends, the challenge starts with friend id 0 after the
            // strength check, and the loading overlay from the friend path is not shown.
            if (cur_selected_index < 0 || lst_friends.Count <= 0)
            {
                // If strength is below uiAttachment.Instance.offline_cost, a message is shown and
                // nothing starts.
                if (pNet.Instance.GetLocalPlayer().GetStrength() < uiAttachment.Instance.offline_cost)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000472).GetSystemString());
                    return;
                }
                //地图上玩家的id，玩家等级--用于离线挑战
                pNet.Instance.BeginOfflineChallenge(m_target_user_id, m_target_user_level, (int)m_challenge_type, 0) ;
                GameController.Instance.PlayUISoundEnterBattle();
                return;
            }
            //保存全局id，判断UseRemind
            select_freind_user_id = lst_friends[cur_selected_index].userID;
            HLog.Log("4444 : select_freind_user_id value is " + select_freind_user_id);
            
            // A zero target id means no map player was given, so only an error is logged.
            if (m_target_user_id != 0)
            {
                if (pNet.Instance.GetLocalPlayer().GetStrength() < uiAttachment.Instance.offline_cost)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10000472).GetSystemString());
                    return;
                }
                //地图上玩家的id，玩家等级--用于离线挑战
                pNet.Instance.BeginOfflineChallenge(m_target_user_id, m_target_user_level, (int)m_challenge_type, select_freind_user_id);
                LoadingNotify.Instance.Show(true);
                GameController.Instance.PlayUISoundEnterBattle();
            }
            else
            {
                HLog.LogError("m_ChallengedPlayInfo is error !");
            }
        }
        else
        {
            HLog.LogError("pNet already begin OfflineChallenge, you should end it first!!!");
        }
    }

    //添加出战小兵
    public void AddReinfrocement()
    {
        // Public entry to the attribute computation; it uses whichever row is selected at the time
        // of the call.
        ComputerReinforcementSoldierAttr();
    }

    //形象已不存在，删除好友
    public void DeleteNotExistFriendRein()
    {
        //--销毁界面
        Transform tableTrans = null;
        tableTrans = mTrans.FindChild("ItemToChoose/DragPanel/Table");
        // Indexes with cur_selected_index without a range check, so a row must be selected when
        // this is called.
        Destroy(tableTrans.FindChild(DEMO_NAME + cur_selected_index).gameObject);
        tableTrans.GetComponent<UITable>().repositionNow = true;
        pNet.Instance.GetLocalPlayer().DeleteSocialHuman(lst_friends[cur_selected_index].userID, SOCIAL_RELATION_TYPE.FRIEND);
        lst_friends.RemoveAt(cur_selected_index);
        // Rows after the removed one are renamed down by one so names match lst_friends indices
        // again. For example, removing index 1 of four rows renames Item2 to Item1 and Item3 to
        // Item2, with the loop bounded by the new Count of 3.
        for (int index = cur_selected_index + 1; index <= lst_friends.Count; ++index)
        {
            tableTrans.FindChild(DEMO_NAME + index).name = DEMO_NAME + (index - 1);
        }
        pre_selected_index = -1;
        cur_selected_index = -1;
    }

    public void OnBtnCloseClick(GameObject btnClose)
    {
        Transform infoTrans = mTrans.FindChild("ItemToChoose/DragPanel");
        SpringPanel spring = infoTrans.GetComponent<SpringPanel>();
        // Closing is ignored while the drag panel's SpringPanel is still moving.
        if (null != spring && spring.enabled)
        {
            return;
        }
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        Transform tableTrans = null;
        tableTrans = mTrans.FindChild("ItemToChoose/DragPanel/Table");
        if (null != tableTrans)
        {
            // Destroy takes effect at the end of the frame, so the child count does not shrink
            // during this loop and every row gets removed.
            for (int index = 0; index < tableTrans.GetChildCount(); ++index)
            {
                Destroy(tableTrans.GetChild(index).gameObject);
            }
        }
        else
        {
            HLog.LogError("4444 : tableTrans valus is null");
        }
        // The selection is reset so the next opening starts with none.
        pre_selected_index = -1;
        cur_selected_index = -1;
    }
}
