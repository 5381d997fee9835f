using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using PNet;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The jobs of the social side, progression and rewards, the store and the settings, each through the project's
    // own code against the servers' stand-in: the screen or manager entry where it runs here, the request pNet
    // sends to the gateway, the stand-in's reply, pNet's handler and the player state it changes.
    // Skipped, native only: 42 (Weibo/Facebook share).
    [Collection("EngineLoop")]
    public class JobsSocialStoreTests
    {
        const float Frame = 1f / 30f;
        static bool s_confLoaded;

        // The callback pNet hands its results to: records every call.
        public class Recorder : DispatchProxy
        {
            readonly List<KeyValuePair<string, object[]>> m_calls = new List<KeyValuePair<string, object[]>>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                lock (m_calls) m_calls.Add(new KeyValuePair<string, object[]>(method.Name, args));
                return null;
            }

            public object[] Find(string name, Func<object[], bool> match)
            {
                lock (m_calls)
                    foreach (KeyValuePair<string, object[]> c in m_calls)
                        if (c.Key == name && match(c.Value)) return c.Value;
                return null;
            }
        }

        // Runs the engine's frames and pNet's updates, as NetController does, until done() or the time is up.
        static bool Pump(Func<bool> done, double seconds = 5)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                pNet.Instance.Update();
                pNet.Instance.FixedUpdate();
                EngineLoop.Step(Frame);
                if (done()) return true;
                Thread.Sleep(5);
            }
            return false;
        }

        // Starts the servers' stand-in from its seed and logs the seed's account in at the gateway.
        static Recorder LogIn()
        {
            GameServer.Program.Start(GameServer.Program.FindSeed(), true);
            IPNetCallback callback = DispatchProxy.Create<IPNetCallback, Recorder>();
            IPNet net = pNet.Instance;
            pNet.NetInstance.ResetState();
            net.SetCallback(callback);
            Assert.Equal(pNetResult.PNET_S_OK, net.ConnectToGatewayServer("127.0.0.1", GameServer.Program.Port("gateway")));
            Assert.True(Pump(() => net.GetState() == pNetState.PNET_STATE_CONNECTED));
            net.Login("player", "8", false);
            Assert.True(Pump(() => net.GetState() == pNetState.PNET_STATE_MAINLOBBY));
            return (Recorder)(object)callback;
        }

        static void LogOut()
        {
            // as uiAttachment.OnReLogin leaves it
            pNet.Instance.DisconnectAll();
            pNet.NetInstance.ResetState();
            GameServer.Program.Stop();
        }

        static IPNetPlayer Me { get { return pNet.Instance.GetLocalPlayer(); } }

        // Waits for pNet to hand the callback an action of this type; returns it.
        static IPNetAction Await(Recorder rec, pNetActionType type)
        {
            object[] call = null;
            Assert.True(Pump(() => (call = rec.Find("NotifyActionResult", a => ((IPNetAction)a[0]).GetActionType() == type)) != null), type + " never came");
            return (IPNetAction)call[0];
        }

        // The shipped gameconfig, loaded as the game loads it (see ConfigTests): the popups' texts come from it.
        static void LoadConfig()
        {
            if (s_confLoaded) return;
            if (GameObject.Find("OnlineUpgrade") == null) new GameObject("OnlineUpgrade").AddComponent<OnlineUpgradeManager>();
            VersionManager.Instance.Init();
            for (int i = 0; i < 300 && !(VersionManager.Instance.androidAssetOK && VersionManager.Instance.XmlLoaded); i++) EngineLoop.Step(Frame);
            WWW www = VersionManager.Instance.InstanceWWW("gameconfig");
            for (int i = 0; i < 300 && !www.isDone; i++) EngineLoop.Step(Frame);
            AssetBundle bundle = www.assetBundle;
            GameConf.SetEditorConf(bundle.LoadAsync("gameconf", typeof(Conf)).asset as Conf, bundle.LoadAsync("gameconf2", typeof(Conf2)).asset as Conf2,
                bundle.LoadAsync("gameconf3", typeof(Conf3)).asset as Conf3, bundle.LoadAsync("gameconf4", typeof(Conf4)).asset as Conf4);
            GameConf.Instance.Init();
            s_confLoaded = true;
        }

        // A class of the game's own that is internal to it.
        static Type GameType(string name)
        {
            return typeof(uiAttachment).Assembly.GetType(name, true);
        }

        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        // A popup of a missing prefab as the engine makes it: a placeholder object with the screen's script, shown.
        static Component Popup(string name)
        {
            LoadConfig();
            GameObject go = new GameObject(name);
            EngineLoop.MarkPlaceholder(go);
            go.SetActive(false);
            Component screen = go.AddComponent(GameType(name));
            EngineLoop.FillBlank(screen);
            go.SetActive(true);
            return screen;
        }

        static void Click(Component screen, string path)
        {
            screen.transform.FindChild(path).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        static uiAttachment Attachment()
        {
            if (uiAttachment.Instance == null) new GameObject("uiAttachment").AddComponent<uiAttachment>();
            return uiAttachment.Instance;
        }

        [Fact]
        public void Friends_ListFromTheServer_ThenAddByInviteCode()
        {
            Recorder rec = LogIn();
            try
            {
                pNet.Instance.GetSocialRelationList();
                Await(rec, pNetActionType.PNET_ACTION_GET_SOCIAL_RELATION_LIST);
                // the seed's relations are now the local player's: friends (the reinforcement and visit lists), a follow, an enemy
                Assert.Equal(new[] { "Ally", "Warden" }, Me.GetSocialRelationList(SOCIAL_RELATION_TYPE.SOCIAL_FRIEND).ConvertAll(h => h.nick).ToArray());
                Assert.Equal(new[] { "Sage" }, Me.GetSocialRelationList(SOCIAL_RELATION_TYPE.SOCIAL_FOLLOWS).ConvertAll(h => h.nick).ToArray());
                Assert.Equal(100003, Me.GetSocialHumanInfo(100003, SOCIAL_RELATION_TYPE.SOCIAL_RELATION_ENEMY).user_id);
                // the chat's player card (ChatMessageList) counts those asked (READY2ADD) and friends (REMOTE) as added
                Assert.Equal(new[] { "Sage" }, Me.GetSocialRelationList(SOCIAL_RELATION_TYPE.READY2ADD).ConvertAll(h => h.nick).ToArray());
                Assert.Equal(new[] { "Ally", "Warden" }, Me.GetSocialRelationList(SOCIAL_RELATION_TYPE.REMOTE).ConvertAll(h => h.nick).ToArray());

                pNet.Instance.InviteFriendByCode("DEF456");                 // Scout's invite code, as his code page shows it
                Assert.Equal((byte)0, Convert.ToByte(Await(rec, pNetActionType.PNET_ACTION_INVITE_CODE).GetActionData()));
                pNet.Instance.InviteFriendByCode("ABC123");                 // the player's own: refused
                Assert.True(Pump(() => rec.Find("NotifyActionResult", a => ((IPNetAction)a[0]).GetActionType() == pNetActionType.PNET_ACTION_INVITE_CODE
                    && Convert.ToByte(((IPNetAction)a[0]).GetActionData()) == 1) != null));

                // stamina sent to a friend, as FriendScreenUI.OnSendBtnClick asks (1 sends): answered as a send
                pNet.Instance.SendFriendInterRequest(100002, 1);
                pNetMsgFriendInterRespone sent = (pNetMsgFriendInterRespone)Await(rec, pNetActionType.PNET_ACTION_FRIEND_INTERACTION).GetActionData();
                Assert.Equal(0, sent.result);
                Assert.Equal(eStrengthType.SEND, (eStrengthType)sent.type);
            }
            finally { LogOut(); }
        }

        [Fact]
        public void VisitFriendHome_AsksTheServer_AndKeepsTheFriendsSoldiers()
        {
            Recorder rec = LogIn();
            try
            {
                // MainUIScreenCallback.VisitFriendHome, as MainUIScreen.VisitFriendHome calls it
                pNet.Instance.SendVisitFriendMessage(100002);
                IPNetAction visit = Await(rec, pNetActionType.PNET_ACTION_VISIT_FRIEND);
                Assert.Equal((byte)0, Convert.ToByte(visit.GetActionData()));
                // the friend's soldiers (the seed player's two) are kept under its id
                Assert.Equal(new[] { 1002, 1003 }, Me.GetFriendSoldierList(100002).ConvertAll(x => x.soldier_id).ToArray());

                // the challenge (MainUIScreenCallback.ChallengeFriend, type 2): its reply is the one the main screen starts the battle on
                Assert.True(pNet.Instance.BeginOfflineChallenge(100005, 0, 2, 0));
                Assert.Equal(0, (int)Await(rec, pNetActionType.ENTER_OFFLINE_CHALLENGE).GetActionData());
            }
            finally { LogOut(); }
        }

        [Fact]
        public void Chat_MessageSentToTheChatServer_IsAcknowledgedWithTheSendersName()
        {
            Recorder rec = LogIn();
            GameObject root = null;
            try
            {
                // the chat server named in the gateway's login reply
                pNet.Instance.StartConnectToChatServer(0f);
                // the chat screen as SwapPage opens it (RootScript.m_ChatScreen); its input line's submit sends
                Component chat = Popup("ChatScreen");
                root = new GameObject("RootScript");
                EngineLoop.MarkPlaceholder(root);
                root.SetActive(false);
                Component rootScript = root.AddComponent(GameType("RootScript"));
                EngineLoop.FillBlank(rootScript);
                root.SetActive(true);
                pNet.Instance.SetCallback((IPNetCallback)(object)rec);
                GameType("RootScript").GetField("m_ChatScreen").SetValue(rootScript, chat.gameObject);
                EngineLoop.Step(Frame);
                UIInput input = chat.transform.FindChild("m_input").GetComponentInChildren<UIInput>();
                string text = "hello world " + Environment.TickCount;
                object[] ack = null;
                // pNet drops a message until its chat login is through; the send is acknowledged with the message;
                // a blank line is refused (uiChatBoxMgr.SendPlayerMessage's own check), never sent
                Assert.True(Pump(() =>
                {
                    input.value = "  ";
                    input.Submit();
                    input.value = text;
                    input.Submit();
                    Thread.Sleep(20);
                    return (ack = rec.Find("NotifyActionResult", a => ((IPNetAction)a[0]).GetActionType() == pNetActionType.PNET_ACTION_CLIENT_SEND_MSG)) != null;
                }));
                Chat_Message_Info got = (Chat_Message_Info)((IPNetAction)ack[0]).GetActionData();
                Assert.Equal(text, got.chat_msg);
                Assert.Equal("Hero", got.player_nick);
                // what was said before the chat login (the seed's lines of other players) came first, not the player's own
                IPNetAction before = Await(rec, pNetActionType.PNET_ACTION_CHAT);
                Assert.False((bool)before.GetAppendData());
                Assert.Equal(100009, ((List<Chat_Message_Info>)before.GetAppendData2())[0].player_id);
                // the chat's broadcast of it, flagged as the player's own: the chat screen lists it and empties its input line
                object[] shown = null;
                Assert.True(Pump(() => (shown = rec.Find("NotifyActionResult", a => ((IPNetAction)a[0]).GetActionType() == pNetActionType.PNET_ACTION_CHAT
                    && (bool)((IPNetAction)a[0]).GetAppendData())) != null));
                Assert.Equal(text, ((List<Chat_Message_Info>)((IPNetAction)shown[0]).GetAppendData2())[0].chat_msg);
                // a bad word of the config's list is masked each time it stands, whatever its letter case
                input.value = "Cheat or cheat";
                input.Submit();
                Assert.True(Pump(() => rec.Find("NotifyActionResult", a => ((IPNetAction)a[0]).GetActionType() == pNetActionType.PNET_ACTION_CLIENT_SEND_MSG
                    && ((Chat_Message_Info)((IPNetAction)a[0]).GetActionData()).chat_msg == "***** or *****") != null));
            }
            finally
            {
                UnityEngine.Object.Destroy(GameObject.Find("ChatScreen"));
                UnityEngine.Object.Destroy(root);
                EngineLoop.Step(Frame);
                LogOut();
            }
        }

        // A soldier's level-up with a notice row is submitted (30007) and comes back from the chat server
        // (30009); one without a row sends nothing. SystemNotice shows them in turn, each a System line in the chat list.
        [Fact]
        public void Notice_SoldierLevelWithARow_ShownInTurnAndAddedToTheChat()
        {
            Recorder rec = LogIn();
            GameObject line = null;
            try
            {
                LoadConfig();
                pNet.Instance.StartConnectToChatServer(0f);
                Await(rec, pNetActionType.PNET_ACTION_CHAT);
                GameActionMgr.Instance.Init();
                uiChatBoxMgr.Instance.RegisterEvent();
                SoldierBaseInfo s = new SoldierBaseInfo { user_soldier_id = 1, soldier_id = 1001 };
                foreach (short lv in new short[] { 3, 4, 2 }) { s.SoldierLevel = lv; GameActionMgr.Instance.PostTotemAction(eCompleteType.eSoldierLevel, s); }
                Func<int, List<Notice_Message_Info>> notice = v =>
                {
                    object[] c = rec.Find("NotifyActionResult", a => ((IPNetAction)a[0]).GetActionType() == pNetActionType.PNET_ACTION_SYSTEM_NOTICE
                        && ((List<Notice_Message_Info>)((IPNetAction)a[0]).GetActionData())[0].relativeValue == v);
                    return c == null ? null : (List<Notice_Message_Info>)((IPNetAction)c[0]).GetActionData();
                };
                Assert.True(Pump(() => notice(4) != null && notice(2) != null));
                Assert.Null(notice(3));
                // handed on as PNetCallback does (AddNotice), then taken by the notice line each frame
                uiChatBoxMgr.Instance.AddNotice(notice(4));
                uiChatBoxMgr.Instance.AddNotice(notice(2));
                line = new GameObject("SystemNotice");
                SystemNotice shown = line.AddComponent<SystemNotice>();
                shown.m_label = new GameObject("Label").AddComponent<TotemUILabel>();
                shown.m_label.transform.parent = line.transform;
                shown.m_fShowTime = 0.3f;
                EngineLoop.Step(Frame);
                Assert.Contains("Hero's soldier has reached level 4!", shown.m_label.text);
                Assert.Equal(1, uiChatBoxMgr.Instance.NoticeCount);
                List<Chat_Message_Info> chat = pNet.Instance.GetChatMessageList();
                Assert.Equal(ChatType.eSystem, chat[chat.Count - 1].chat_type);
                Assert.Equal("System: Hero's soldier has reached level 4!", chat[chat.Count - 1].player_nick + ": " + chat[chat.Count - 1].chat_msg);
                for (int i = 0; i < 12; i++) EngineLoop.Step(Frame);
                Assert.Contains("Hero's soldier has reached level 2!", shown.m_label.text);
                for (int i = 0; i < 12; i++) EngineLoop.Step(Frame);
                Assert.False(shown.m_label.gameObject.activeSelf || uiChatBoxMgr.Instance.IsPlayingNotice);
            }
            finally
            {
                UnityEngine.Object.Destroy(line);
                GameActionMgr.Instance.Init();
                LogOut();
            }
        }

        [Fact]
        public void Mailbox_ListFromTheServer_ThenDeleteThroughTheMailManager()
        {
            Recorder rec = LogIn();
            try
            {
                pNet.Instance.GetMailListRequest();
                Await(rec, pNetActionType.PNET_ACTION_GETMAILLIST);
                object mails = GameType("uiMailMgr").GetProperty("Instance").GetValue(null);
                Call(mails, "InitMailList");
                // the mailbox's messages (system, friend request, hire rewards), as MailBoxScreen lists them
                Assert.Contains((List<HiccupMailInfo>)Call(mails, "get_listMailMsg"), m => m.mailHash == "mail0001" && m.mailTitle == "Welcome");
                Assert.Contains((List<HiccupMailInfo>)Call(mails, "get_listMailMsg"), m => m.mailHash == "mail0002" && m.fromPlayerName == "Ranger");
                // the battle log that the revenge (job 32) reads: the attacker and its team
                HiccupMailInfo log = Me.GetMailList().Find(m => m.mailHash == "mail0004");
                Assert.Equal(100003, log.fromPlayerID);
                Assert.Equal(1002, log.soldierID[1]);
                // the gift's attachment: its 500 gold, the mail gone
                pNet.Instance.GetMailItemRequest("mail0003", 0);
                Await(rec, pNetActionType.PNET_ACTION_GETMAILITEMRESULT);
                Assert.Equal(5500, Me.GetGolds());
                int count = Me.GetMailList().Count;

                Call(mails, "sendDeleteMail", "mail0001");
                Await(rec, pNetActionType.PNET_ACTION_PROCESSMAILRESULT);
                Assert.DoesNotContain(Me.GetMailList(), m => m.mailHash == "mail0001");
                Assert.Equal(count - 1, Me.GetMailList().Count);

                // refusing Ranger's friend request (a request row's btn_refuse): its mail goes, and he is no friend
                GameObject screen = new GameObject("MailScreen"), row = new GameObject("mail_mail0002"), refuse = new GameObject("btn_refuse");
                screen.SetActive(false);
                row.transform.parent = screen.transform;
                refuse.transform.parent = row.transform;
                Call(screen.AddComponent(GameType("MailBoxScreen")), "OnRefuseClick", refuse);
                Assert.True(Pump(() => !Me.GetMailList().Exists(m => m.mailHash == "mail0002")));
                Assert.Equal(0, Me.GetSocialHumanInfo(100010, SOCIAL_RELATION_TYPE.SOCIAL_FRIEND).user_id);
                UnityEngine.Object.Destroy(screen);
            }
            finally { LogOut(); }
        }

        [Fact]
        public void Leaderboard_RankListReply_IsKeptForItsType()
        {
            Recorder rec = LogIn();
            try
            {
                pNet.Instance.GetRankListFromServer(RANK_TYPE.RANK_PVP, 0, 10);
                IPNetAction rank = Await(rec, pNetActionType.PNET_ACTION_RANK_LIST);
                // the seed's PVP list: three players, the local one third
                Assert.Equal(RANK_TYPE.RANK_PVP, (RANK_TYPE)Convert.ToInt32(rank.GetActionData()));
                Assert.Equal(new[] { "Rival", "Warden", "Hero" }, Me.GetCachedRankListByRankType(RANK_TYPE.RANK_PVP).ConvertAll(u => u.userName).ToArray());
                // the player's own places (RankListScreen.FillSelfInfo asks again while there are none)
                pNet.Instance.GetUserRankInfo();
                Assert.True(Pump(() => Me.GetSelfRankInfo().Exists(r => r.rank_type == RANK_TYPE.RANK_PVP && r.ranking == 2)));
            }
            finally { LogOut(); }
        }

        [Fact]
        public void Quests_RetrievedFromTheServer_ThenACompletedQuestLeavesTheList()
        {
            Recorder rec = LogIn();
            try
            {
                Me.RetrieveQuestInfo();
                Await(rec, pNetActionType.PNET_ACTION_RETRIEVE_QUEST);
                Assert.Equal(new[] { 1, 2 }, Me.GetCurrentQuestInfo().ConvertAll(q => q.quest_id).ToArray());

                Me.CompleteQuest(1, 0, 0, new List<quest_cost>());
                Assert.Equal((byte)0, Convert.ToByte(Await(rec, pNetActionType.PNET_ACTION_COMPLETE_QUEST).GetActionData()));
                Assert.Equal(new[] { 2 }, Me.GetCurrentQuestInfo().ConvertAll(q => q.quest_id).ToArray());
            }
            finally { LogOut(); }
        }

        [Fact]
        public void DailySignIn_FromTheSignScreen_TakesTheServersSignDay()
        {
            Recorder rec = LogIn();
            try
            {
                Attachment();
                Assert.Equal(1, Me.GetSignDay());                           // seed: sign_day 1
                Component screen = Popup("SignScreen");
                pNet.Instance.SetCallback((IPNetCallback)(object)rec);
                // a day's row as AddEachSignReward names it, and its button
                GameObject row = new GameObject("Item_2");
                row.transform.parent = screen.transform.FindChild("SignPart");
                GameObject button = new GameObject("Button");
                button.transform.parent = row.transform;
                Call(screen, "OnSignClick", button);
                Assert.Equal((byte)0, Convert.ToByte(Await(rec, pNetActionType.PNET_ACTION_SIGN).GetActionData()));
                Assert.Equal(2, Me.GetSignDay());                           // the reply's day replaces it
                Assert.Equal(2, Me.GetSignTag());                           // day 2's bit
                // the honor ranks' daily rewards: a rank the list doesn't hold has none (its row shows no rewards)
                Assert.Equal(-1, Me.GetDailyRewardByVip(3).VIPLevel);
                UnityEngine.Object.Destroy(screen.gameObject);
            }
            finally { LogOut(); }
        }

        [Fact]
        public void GiftCode_TypedAndClicked_GoesToTheServer_AndClearsTheField()
        {
            Recorder rec = LogIn();
            try
            {
                Component screen = Popup("ExchangeCode");
                pNet.Instance.SetCallback((IPNetCallback)(object)rec);
                TotemUILabel field = screen.transform.FindChild("InputCodeID/ID").GetComponent<TotemUILabel>();
                field.SetText(new TotemString("GIFT2026"));
                Click(screen, "Click");
                Assert.Equal((byte)0, Convert.ToByte(Await(rec, pNetActionType.PNET_ACTION_EXCHANGE_GIFT).GetActionData()));
                Assert.Equal(string.Empty, field.GetText());
                UnityEngine.Object.Destroy(screen.gameObject);
            }
            finally { LogOut(); }
        }

        [Fact]
        public void Activities_DailyFirstRechargeAndLevelRewards_AreAsked()
        {
            Recorder rec = LogIn();
            try
            {
                pNet.Instance.SendDailyFirstRechargeRequest();
                Assert.NotNull(Await(rec, pNetActionType.PNET_ACTION_FIRST_RECHARGE).GetActionData());
                pNet.Instance.SendLevelRewardInfoRequest();
                Await(rec, pNetActionType.PNET_ACTION_LEVEL_REWARD_INFO);
                // the claims reach ActivitiesCallback's branches: the level reward's code 0 (the gift's gold as the new
                // total), a consume gift's (the list kept from its reply)
                pNet.Instance.SendLevelRewardRequest(5);
                Assert.Equal(0, Await(rec, pNetActionType.GetTaofanQuanInfo).GetActionData());
                Assert.Equal(5500, Me.GetGolds());
                Assert.Equal(0, Me.GetPlayerLimitByShopId(5).limit_id);    // its limit (type 0, id 5) is no shop's: mall shop 5 shows none
                pNet.Instance.SendConsumeGiftInfoRequest();
                Assert.True(Pump(() => Me.GetConsumeGiftList((int)ACTIVITY_TYPE.TOTAL_COST).Count == 2));
                GiftInfo gift = Me.GetConsumeGiftList((int)ACTIVITY_TYPE.TOTAL_COST)[0];
                pNet.Instance.SendGetConsumeGiftRequest(gift.type, gift.count);
                Assert.Equal(0, Await(rec, pNetActionType.FINISHED_COMMERCIAL_REWARD_MESSAGE).GetActionData());
                pNet.Instance.BuyStrengthRequest(30);                       // diamonds paid count as spent: the seed's 120 and 20
                Await(rec, pNetActionType.PNET_ACTION_BUY_STRENGTH);
                pNet.Instance.SendConsumeInfoRequest();
                Assert.Equal(140, ((List<int>)Await(rec, pNetActionType.PNET_ACTION_CONSUME_INFO_MESSAGE).GetActionData())[0]);
                // a reward mail's claim on its page shows the reward's name, as the mail box names it
                Component notify = Popup("NotifyScreen");
                GameRewardInfo gold = new GameRewardInfo();
                gold.item_offset = 500;
                GameObject page = new GameObject("ActivitiesScreen");
                page.SetActive(false);
                page.AddComponent<ActivitiesScreen>().NotifyMailAttachResult(new List<GameRewardInfo> { gold });
                EngineLoop.Step(Frame);
                Assert.Contains("+500 Gold", notify.GetComponentInChildren<TotemUILabel>().text);
                UnityEngine.Object.Destroy(notify.gameObject);
                UnityEngine.Object.Destroy(page);
            }
            finally { LogOut(); }
        }

        [Fact]
        public void FirstTopUpScreen_ItsButtonOpensTheRechargeScreen()
        {
            uiAttachment attachment = Attachment();
            attachment.m_buttonStoreActiveState = true;
            attachment.isOpenFirstRechargeHalo = true;
            GameObject root = new GameObject("RootScript");
            EngineLoop.MarkPlaceholder(root);
            root.SetActive(false);
            Component rootScript = root.AddComponent(GameType("RootScript"));
            EngineLoop.FillBlank(rootScript);
            root.SetActive(true);
            GameObject popups = new GameObject("Popups");
            EngineLoop.MarkPlaceholder(popups);
            try
            {
                Component screen = Popup("FirstTopUpScreen");
                screen.transform.parent = popups.transform;
                screen.gameObject.SetActive(false);
                screen.gameObject.SetActive(true);
                Assert.False(attachment.isOpenFirstRechargeHalo);          // opening clears the halo
                GameObject shade = popups.transform.FindChild("Black_Background").gameObject;
                Assert.True(shade.activeSelf);
                Assert.True(screen.transform.FindChild("EnterMallBtn").gameObject.activeSelf);

                Click(screen, "EnterMallBtn");
                Assert.True(((GameObject)GameType("RootScript").GetProperty("RechargeScreen").GetValue(rootScript)).activeSelf);
                Assert.False(screen.gameObject.activeSelf);
                Assert.False(shade.activeSelf);
            }
            finally
            {
                UnityEngine.Object.Destroy(popups);
                UnityEngine.Object.Destroy(root);
                EngineLoop.Step(Frame);
            }
        }

        [Fact]
        public void Mall_BuyWithGold_TakesTheServersGoldTotal()
        {
            Recorder rec = LogIn();
            try
            {
                Assert.Equal(5000, Me.GetGolds());                          // seed
                pNet.Instance.ForceSendMallItemListRequest(7);              // the item shop: the seed's goods
                // raised under the name MallCallback reads for that area's list
                List<MallItemInfo> goods = (List<MallItemInfo>)Await(rec, pNetActionType.PNET_GET_LIST_ITEM_ITEM).GetActionData();
                Assert.Equal(new[] { 3, 4 }, goods.ConvertAll(g => g.shop_id).ToArray());
                pNet.Instance.SendBuyItemRequest(3);                        // five of item 2001 for 100 gold
                IPNetAction buy = Await(rec, pNetActionType.PNET_ACTION_BUY_MALL);
                Assert.Equal(0, (int)buy.GetActionData());
                Assert.Equal(4900, Me.GetGolds());                          // the reply's current gold (money_type 0)
                Reward_info got = ((List<Reward_info>)buy.GetAppendData())[0];
                Assert.Equal(2001, got.Obj_id);
                Assert.Equal(5, got.obj_value);
                Assert.Equal(2, Me.GetPlayerLimitByShopId(3).cur_limit_value);  // the seed's daily limit of 3, one taken
                for (int i = 0; i < 3; i++) pNet.Instance.SendBuyItemRequest(3);
                // the third past the limit refused (BUY_MALL_ITEM_NOT_ENOUGH_LIMIT), nothing taken
                Assert.True(Pump(() => rec.Find("NotifyActionResult", a => Equals(((IPNetAction)a[0]).GetActionData(), 5)) != null));
                Assert.Equal(4700, Me.GetGolds());
                Assert.Equal(0, Me.GetPlayerLimitByShopId(3).cur_limit_value);
            }
            finally { LogOut(); }
        }

        [Fact]
        public void Recharge_BillingAnswersUnpaid_AndNoDiamondsWithoutTheServersCredit()
        {
            LogIn();
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            try
            {
                Attachment().internalMallTest = false;
                Assert.Equal(200, Me.GetCredits());                         // seed
                // the program's own callback takes GETORDERID to the payment SDK (Prironor.ShowChargeWithPrice)
                pNet.Instance.SetCallback((IPNetCallback)Activator.CreateInstance(GameType("PNetCallback"), true));
                Console.SetOut(TextWriter.Synchronized(log));
                Func<List<string>> billing = () => new List<string>(log.ToString().Split('\n')).FindAll(l => l.StartsWith("Billing stand-in: ShowChargeWithPrice"));

                // RechargeScreen.sendBuyItemByRMB: price and product, then the order id request
                Prironor.SetPriceWithDes("6", "60 diamonds");
                pNet.Instance.GetOrderIDRequest(1, (byte)ORDER_ID_REQUEST_TYPE.ORDER_ID_NORNAL);
                Assert.True(Pump(() => billing().Count == 1));
                Assert.EndsWith(" unpaid", billing()[0].TrimEnd());
                Pump(() => false, 0.3);
                Assert.Equal(200, Me.GetCredits());

                // paid on the SDK's side (only a test sets it) still credits nothing: the credit is the server's notify
                StandInSdk.Paid = true;
                pNet.Instance.GetOrderIDRequest(1, (byte)ORDER_ID_REQUEST_TYPE.ORDER_ID_NORNAL);
                Assert.True(Pump(() => billing().Count == 2));
                Assert.EndsWith(" paid", billing()[1].TrimEnd());
                Pump(() => false, 0.3);
                Assert.Equal(200, Me.GetCredits());
            }
            finally
            {
                StandInSdk.Paid = false;
                Console.SetOut(console);
                LogOut();
            }
        }

        [Fact]
        public void BuyStamina_FromThePopup_TakesTheServersStaminaTotal_AndTheRefillAsksTheServer()
        {
            Recorder rec = LogIn();
            try
            {
                Attachment();
                Assert.Equal(60, Me.GetStrength());                         // seed
                Component screen = Popup("StrengthBuy");
                pNet.Instance.SetCallback((IPNetCallback)(object)rec);
                Click(screen, "sheet2/button");
                Assert.Equal((byte)0, Convert.ToByte(Await(rec, pNetActionType.PNET_ACTION_BUY_STRENGTH).GetActionData()));
                Assert.Equal(90, Me.GetStrength());                         // the reply's stamina replaces it: 30 bought
                Assert.Equal(180, Me.GetCredits());                         // for the seed's first price, 20 diamonds
                UnityEngine.Object.Destroy(screen.gameObject);

                // the refill over time: the app's object ticks StrengthMgr, whose minute's check asks the server for the
                // stamina once the refresh period is past (here at once)
                GameController.Instance.IsLogined = true;
                pNet.NetInstance.RefrashStrengthTime = 0;
                TTime.m_lastTime = TTime.SystemMSTime - 61000;
                Await(rec, pNetActionType.PNET_ACTION_STRENGTH_REFRESH);
            }
            finally
            {
                GameController.Instance.IsLogined = false;
                pNet.NetInstance.RefrashStrengthTime = 360;
                LogOut();
            }
        }

        [Fact]
        public void BuyGold_FromThePopup_TakesTheServersTotals()
        {
            Recorder rec = LogIn();
            try
            {
                Attachment();
                Assert.Equal(5000, Me.GetGolds());
                Component screen = Popup("FastBuyGold");
                pNet.Instance.SetCallback((IPNetCallback)(object)rec);
                Click(screen, "BuyPanel/button");
                Await(rec, pNetActionType.PNET_ACTION_FAST_BUY_GOLD);
                Assert.Equal(6000, Me.GetGolds());                          // gold and diamonds: the reply's totals, the
                Assert.Equal(190, Me.GetCredits());                         // server config's first buy (1000 gold for 10)
                Assert.False((bool)GameType("FastBuyGold").GetField("GoldCanBuy").GetValue(screen));                            // no second request until the refresh
                UnityEngine.Object.Destroy(screen.gameObject);
            }
            finally { LogOut(); }
        }

        [Fact]
        public void Settings_MusicSwitchIsSaved_AndAccountBindGetsTheServersAnswer()
        {
            Recorder rec = LogIn();
            GameObject parent = new GameObject("SettingRoot");
            EngineLoop.MarkPlaceholder(parent);
            try
            {
                Attachment();
                Component screen = Popup("SettingScreen");
                screen.transform.parent = parent.transform;
                screen.gameObject.SetActive(false);
                screen.gameObject.SetActive(true);
                int music = PlayerPreferences.Instance.OpenMusic;
                Click(screen, "Frame/btn_music");
                Assert.Equal(music == 0 ? 1 : 0, PlayerPreferences.Instance.OpenMusic);
                Assert.Equal(music == 0 ? 1 : 0, PlayerPrefs.GetInt(PlayerPreferences.OpenMusicName));
                Click(screen, "Frame/btn_music");                           // and back
                Assert.Equal(music, PlayerPrefs.GetInt(PlayerPreferences.OpenMusicName));

                pNet.Instance.SetCallback((IPNetCallback)(object)rec);
                pNet.Instance.SendAccountBindRequest("player@example.org", LOGIN_FROM_TYPE.LOGIN_FROM_GOOGLE);
                Assert.Equal((byte)0, Convert.ToByte(Await(rec, pNetActionType.PNET_ACTION_ACCOUNT_BIND).GetActionData()));
            }
            finally
            {
                UnityEngine.Object.Destroy(parent);
                LogOut();
            }
        }

        [Fact]
        public void ModuleUnlocks_FollowThePlayersLevel_AndTutorialStepsAreReported()
        {
            Recorder rec = LogIn();
            try
            {
                LoadConfig();
                Assert.Equal(5, Me.GetPlayerLevel());                       // seed: hero level 5
                UnlockMoudleManager.Instance.Init();
                // shipped table: social opens at level 5, the instance's third squad at 10
                Assert.True(UnlockMoudleManager.Instance.IsMoudleUnlocked(eGameSystemType.eGST_Social, eGameMoudleType.eGMT_Social));
                Assert.True(UnlockMoudleManager.Instance.IsSettingUnlock());     // found by the sorted lookup
                Assert.True(UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(2));
                Assert.False(UnlockMoudleManager.Instance.IsFuBenPeiZhiUnlockBySlot(3));

                pNet.Instance.SendTutorialStepRequest(3);
                Assert.Equal((byte)0, Convert.ToByte(Await(rec, pNetActionType.PNET_ACTION_TUTORIAL_STEP).GetActionData()));

                // the guide's listener, registered again at each screen's start (NewTutorialManager.StartTutorial), hears a
                // screen's post once
                int heard = m_heard;
                TotemEventCenter.RegisterListener(eTotemEventType.eFirstTime, Heard);
                TotemEventCenter.RegisterListener(eTotemEventType.eFirstTime, Heard);
                TotemEventCenter.ReceiveEvent(new TotemEvent(eTotemEventType.eFirstTime));
                TotemEventCenter.UnRegisterListener(eTotemEventType.eFirstTime, Heard);
                Assert.Equal(heard + 1, m_heard);
            }
            finally { LogOut(); }
        }

        int m_heard;
        void Heard(TotemEvent e) { m_heard++; }

        // The push registration's device token (native → uiAttachment.SetDeviceToken) is sent by the main
        // screen (MainUIScreen.Update → SendDeviceTokenRequest, 13195) once.
        [Fact]
        public void DeviceToken_FromTheNativeSide_IsSentByTheMainScreen()
        {
            GameObject root = null;
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            try
            {
                JobsHomeTests.LoggedIn();
                uiAttachment.Instance.has_send_token = false;
                uiAttachment.Instance.DeviceToken = string.Empty;
                Console.SetOut(TextWriter.Synchronized(log));
                // the app's activity, reached as uiAttachment.Awake reaches it: its push registration hands the token
                new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                root = JobsHomeTests.MainScene();
                Assert.True(Pump(() => log.ToString().Contains("gateway: recv 13195")));
                Assert.True(uiAttachment.Instance.has_send_token);
            }
            finally
            {
                Console.SetOut(console);
                if (root != null)
                {
                    UnityEngine.Object.Destroy(root);
                    UnityEngine.Object.Destroy(GameObject.Find("TTW"));
                }
                EngineLoop.Step(Frame);
                JobsHomeTests.StopAll();
            }
        }

        // The back key (GameController.Update → the activity's ExitDialog, confirmed) quits the app.
        [Fact]
        public void BackKey_ExitDialogQuitsTheApp()
        {
            FieldInfo quit = typeof(Application).GetField("s_quit", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                Attachment();
                Assert.NotNull(GameController.Instance);
                Input.PressKey(KeyCode.Escape);
                EngineLoop.Step(Frame);
                Input.ReleaseKey(KeyCode.Escape);
                Assert.True(Pump(() => EngineLoop.QuitRequested));
            }
            finally { quit.SetValue(null, false); }
        }
    }
}
