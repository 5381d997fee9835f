using System;
using System.Reflection;
using System.Threading;
using PNet;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The jobs of the start, account and session, the home, roster and items, each driven through the
    // project's own entry (a screen, a callback, a manager) against the servers' stand-in (stubs/GameServer).
    [Collection("EngineLoop")]
    public class JobsHomeTests
    {
        const float Frame = 1f / 30f;
        static bool s_configLoaded;

        // The shipped gameconfig bundle, loaded as StartScreen.StartConfigDownload does (through uiAttachment.ResetGameConfig).
        static void LoadConfig()
        {
            if (s_configLoaded)
            {
                return;
            }
            if (GameObject.Find("OnlineUpgrade") == null)
            {
                new GameObject("OnlineUpgrade").AddComponent<OnlineUpgradeManager>();
            }
            VersionManager.Instance.Init();
            for (int i = 0; i < 300 && !(VersionManager.Instance.androidAssetOK && VersionManager.Instance.XmlLoaded); i++)
            {
                EngineLoop.Step(Frame);
            }
            WWW www = VersionManager.Instance.InstanceWWW("gameconfig");
            for (int i = 0; i < 300 && !www.isDone; i++)
            {
                EngineLoop.Step(Frame);
            }
            Attachment().ResetGameConfig(www.assetBundle);
            ResManager.Instance.Init();     // as StartScreen.Update does once the config is in
            s_configLoaded = true;
        }

        static uiAttachment Attachment()
        {
            if (uiAttachment.Instance == null)
            {
                new GameObject("uiAttachment").AddComponent<uiAttachment>();
            }
            return uiAttachment.Instance;
        }

        // Frames as NetController and the engine run them, until done() or the time is up.
        static bool Pump(Func<bool> done, float seconds = 8f)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                pNet.Instance.Update();
                pNet.Instance.FixedUpdateFrame();
                pNet.Instance.FixedUpdate();
                EngineLoop.Step(Frame);
                if (done())
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        // A script of a missing scene, as the Player builds one: a placeholder object under a placeholder root, its
        // inspector fields blank, then activated (Awake; OnEnable only when enable is set).
        static MonoBehaviour Screen(string root, string name, string type, bool enable)
        {
            GameObject r = new GameObject(root);
            EngineLoop.MarkPlaceholder(r);
            GameObject go = new GameObject(name);
            EngineLoop.MarkPlaceholder(go);
            go.SetActive(false);
            go.transform.parent = r.transform;
            MonoBehaviour s = (MonoBehaviour)go.AddComponent(EngineLoop.FindType(type));
            s.enabled = enable;
            EngineLoop.FillBlank(s);
            go.SetActive(true);
            return s;
        }

        const string Session = "0123456789abcdef0123456789abcdef";   // the seed account's session

        // The server list's pick (ServerListScreen.OnItemClick → StartScreen.RefreshCurServerBtn → ConnectGlobalServer):
        // the StartScreen of a blank scene 0 logs in to the stand-in's global login server.
        static MonoBehaviour GlobalLogin(string account = "player")
        {
            Application.LoadLevel(0);       // the login scene, with nothing left of an earlier one
            EngineLoop.Step(Frame);
            Attachment().IsServerClosed = false;
            Prironor.SetOpenId(account);
            GameObject root = new GameObject("UI Root (2D)");
            EngineLoop.MarkPlaceholder(root);
            GameObject go = Child(root, "StartScreen", false);
            GameObject pop = Child(go, "m_AndroidAnnouncementPop", false, "AndroidAnnouncementPop");   // the inspector's pop
            MonoBehaviour screen = (MonoBehaviour)go.AddComponent(EngineLoop.FindType("StartScreen"));
            screen.enabled = false;
            EngineLoop.FillBlank(screen);
            EngineLoop.FillBlank(pop.GetComponent<MonoBehaviour>());
            go.SetActive(true);
            ServerListInfo server = new ServerListInfo();
            server.server_id = 1;
            server.server_name = "Local";
            server.server_domain = "127.0.0.1";
            server.server_port = GameServer.Program.Port("login");
            server.status = 1;
            uiAttachment.Instance.CurServerInfo = server;
            pNet.Instance.UserSession = string.Empty;
            screen.SendMessage("RefreshCurServerBtn");
            Assert.True(Pump(() => pNet.Instance.UserSession != string.Empty));
            return screen;
        }

        static void Click(Transform t, string path)
        {
            GameObject go = t.FindChild(path).gameObject;
            UIEventListener.Get(go).onClick(go);
        }

        // A gateway login as tap_to_start ends in (pNet's own ConnectToGatewayServer and Login).
        static void GatewayLogin()
        {
            pNet.Instance.ConnectToGatewayServer("127.0.0.1", GameServer.Program.Port("gateway"));
            Assert.True(Pump(() => pNet.Instance.GetState() == pNetState.PNET_STATE_CONNECTED || pNet.Instance.GetState() == pNetState.PNET_STATE_MAINLOBBY));
            if (pNet.Instance.GetState() == pNetState.PNET_STATE_CONNECTED)
            {
                pNet.Instance.Login("player", "8", false);
            }
            Assert.True(Pump(() => pNet.Instance.GetState() == pNetState.PNET_STATE_MAINLOBBY));
        }

        // A logged-in player in the main scene, as the login (StartScreen, LoginCallback) leaves it.
        internal static void LoggedIn()
        {
            LoadConfig();
            StartServer();
            GameController.Instance.IsLogined = false;
            MonoBehaviour screen = GlobalLogin();
            Click(screen.transform, "Login");     // tap_to_start
            Assert.True(Pump(() => GameController.Instance.IsLogined, 15f));
            EngineLoop.Step(Frame);
        }

        static GameObject Child(GameObject parent, string name, bool active, params string[] scripts)
        {
            GameObject go = new GameObject(name);
            EngineLoop.MarkPlaceholder(go);
            go.SetActive(active);
            go.transform.parent = parent.transform;
            foreach (string t in scripts)
            {
                go.AddComponent(EngineLoop.FindType(t));
            }
            return go;
        }

        // The main scene's objects that the hub's code looks up, as the Player builds level 1: RootScript with its
        // inspector's MainUI and HonorRankLevelUp, and the pop-up singletons; then activated (Awake, OnEnable, Start).
        internal static GameObject MainScene()
        {
            GameObject root = new GameObject("UI Root (2D)");
            EngineLoop.MarkPlaceholder(root);
            root.SetActive(false);
            MonoBehaviour rootScript = (MonoBehaviour)root.AddComponent(EngineLoop.FindType("RootScript"));
            GameObject mainUI = Child(root, "m_mainUI", false, "MainUIScreen");     // the inspector's RootScript.m_mainUI
            GameObject surround = Child(mainUI, "surround", true);
            Child(Child(surround, "PVE", true), "Sign", true);            // the road signs' sprites (the prefab's first children)
            Child(Child(surround, "Trainning", true), "Sign", true);
            GameObject home = new GameObject("TTW");                      // the 3D home, linked as the Player's level 1 does
            EngineLoop.MarkPlaceholder(home);
            mainUI.GetComponent<MainUIScreen>().m_3d_main_scene = home;
            mainUI.GetComponent<MainUIScreen>().m_3d_tent = home.transform.Find("Home/zjm/zjm_zhangpeng_G").gameObject;
            Child(root, "m_HonorRankLevelUp", false, "HonorRankLevelUp");
            GameObject camera = Child(root, "Camera", true);
            foreach (string single in new[] { "JumpScreenPop", "NotifyScreen", "LoadingNotify", "LoadingScreen", "FadeBlackScreen", "SceneSwitchNotify" })
            {
                Child(camera, single, true, single);
            }
            EngineLoop.FillBlank(rootScript);
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                EngineLoop.FillBlank(mb);
            }
            root.SetActive(true);
            EngineLoop.Step(Frame);
            return root;
        }

        static void StartServer()
        {
            GameController.Instance.LocalPlayer.PNetPlayer = pNet.Instance.GetLocalPlayer();   // as GameController takes it at its start
            GameServer.Program.Start(GameServer.Program.FindSeed(), true);
        }

        internal static void StopAll()
        {
            // the connection events still to come go to no screen's callback; the delayed connects (chat server)
            // are let happen before the disconnect, so that none reaches a later test
            pNet.Instance.SetCallback(DispatchProxy.Create<IPNetCallback, PNetTests.CallbackRecorder>());
            Pump(() => false, 0.3f);
            pNet.Instance.DisconnectAll();
            Pump(() => false, 0.2f);
            GameServer.Program.Stop();
            Pump(() => false, 0.2f);
        }

        // Pick a server (StartScreen.RefreshCurServerBtn → ConnectGlobalServer → LoginCallback), global login,
        // tap to start (gateway login), the player data, and OnLoginToMainScreen's LoadLevel(1).
        [Fact]
        public void PickServer_TapToStart_LoadsPlayer_AndGoesToTheMainScene()
        {
            LoadConfig();
            StartServer();
            try
            {
                GameController.Instance.IsLogined = false;
                MonoBehaviour screen = GlobalLogin();
                Assert.Equal(100001, pNet.Instance.GetLocalPlayer().GetPlayerId());

                Click(screen.transform, "Login");     // tap_to_start
                Assert.True(Pump(() => pNet.Instance.GetState() == pNetState.PNET_STATE_MAINLOBBY));
                Assert.Equal("Hero", pNet.Instance.GetLocalPlayer().GetPlayerName());

                Assert.True(Pump(() => GameController.Instance.IsLogined, 15f));
                EngineLoop.Step(Frame);
                Assert.Equal(1, Application.loadedLevel);
                Assert.Equal(4, pNet.Instance.GetLocalPlayer().GetSoldierCount());     // the seed's soldiers, fetched by GetPlayerInfo
            }
            finally
            {
                StopAll();
            }
        }

        // The channel SDK's login callback (native → StartScreen.LD_loginCallback) keeps the credentials that the
        // gateway login later sends.
        [Fact]
        public void ChannelSdkLoginCallback_KeepsTheCredentials()
        {
            MonoBehaviour screen = Screen("UI Root (2D)", "StartScreen", "StartScreen", false);
            try
            {
                screen.SendMessage("LD_loginCallback", "open77|game5|sess9|chan3");
                Assert.Equal("open77", Prironor.GetOpenId());
                Assert.Equal("game5", Prironor.GetGameId());
                Assert.Equal("sess9", Prironor.GetSessionId());
                Assert.Equal("chan3", Prironor.GetChannelId());
            }
            finally
            {
                Object.Destroy(screen.transform.root.gameObject);
                EngineLoop.Step(Frame);
            }
        }

        // The account picker that SetTapToStartClickState fills from the global login (the seed account's two
        // characters) picks the player id; tap to start then logs that character in, with its own data.
        [Fact]
        public void AccountPicker_PicksTheSecondCharacter_WhichThenLogsIn()
        {
            LoadConfig();
            StartServer();
            try
            {
                GameController.Instance.IsLogined = false;
                PlayerPrefs.DeleteKey("GAME_SERVER_USER_ID");
                MonoBehaviour screen = GlobalLogin();
                Assert.Equal(Session, pNet.Instance.UserSession);
                screen.SendMessage("SetTapToStartClickState", true);
                UIPopupList accounts = screen.transform.FindChild("Login/Accounts").GetComponent<UIPopupList>();
                Assert.True(accounts.gameObject.activeSelf);
                Assert.Equal(new[] { "Hero", "Scout" }, accounts.items.ToArray());

                accounts.value = "Scout";
                Assert.Equal(100004, pNet.Instance.GetLocalPlayer().GetPlayerId());
                Assert.Equal(100004, PlayerPrefs.GetInt("GAME_SERVER_USER_ID", -1));
                Click(screen.transform, "Login");     // tap_to_start
                Assert.True(Pump(() => GameController.Instance.IsLogined, 15f));
                Assert.Equal("Scout", pNet.Instance.GetLocalPlayer().GetPlayerName());
                Assert.Equal(1200, pNet.Instance.GetLocalPlayer().GetGolds());
                Assert.Equal(2, pNet.Instance.GetLocalPlayer().GetSoldierCount());
                EngineLoop.Step(Frame);
            }
            finally
            {
                PlayerPrefs.DeleteKey("GAME_SERVER_USER_ID");
                StopAll();
            }
        }

        // An account the server doesn't hold has no character (StartScreen.OnGlobalLogin: a new player) and gets the
        // register page at the gateway login; the invite code entered is checked first (13163; LoginCallback →
        // onCheckCallBack), then the name goes to the server (10801) and its answer (LoginCallback → NotifyNickNameResult)
        // starts the new player's loading; the account's next global login lists that character.
        [Fact]
        public void RegisterPage_SendsTheNickName_AndTheAnswerMarksANewPlayer()
        {
            LoadConfig();
            StartServer();
            MonoBehaviour screen = null;
            try
            {
                uiAttachment attachment = Attachment();
                attachment.isNewPlayer = false;
                screen = GlobalLogin("newcomer");
                Assert.Equal(0, pNet.Instance.GetLocalPlayer().GetPlayerId());
                Click(screen.transform, "Login");     // tap_to_start
                Transform register = screen.transform.FindChild("Register");
                Transform login = screen.transform.FindChild("Login");
                Assert.True(Pump(() => !login.gameObject.activeSelf && register.gameObject.activeSelf));

                register.FindChild("InputContent/Input").GetComponent<UIInput>().value = "Newcomer";
                register.FindChild("InputContent/Input_Code").GetComponent<UIInput>().value = "SHR123";
                Click(register, "InputContent/Btn_Enter");
                Assert.True(Pump(() => attachment.isNewPlayer));
                Assert.Equal("Newcomer", pNet.Instance.GetLocalPlayer().GetPlayerName());
                Assert.False(register.FindChild("InputContent").gameObject.activeSelf);
                int id = pNet.Instance.GetLocalPlayer().GetPlayerId();
                Assert.True(id > 0);
                Assert.NotEqual(string.Empty, pNet.Instance.GetLocalPlayer().GetInviteCode());   // its own, for its friends' code page

                Object.Destroy(screen.transform.root.gameObject);
                screen = GlobalLogin("newcomer");
                Assert.Equal(id, pNet.Instance.GetLocalPlayer().GetPlayerId());     // the account's one character
            }
            finally
            {
                uiAttachment.Instance.isNewPlayer = false;
                if (screen != null)
                {
                    Object.Destroy(screen.transform.root.gameObject);
                }
                EngineLoop.Step(Frame);
                StopAll();
            }
        }

        // After the connection dropped, the relogin dialog's OK (ReloginDialog.OnOKButtonClick → uiAttachment.OnReLogin)
        // drops the session and goes back to the login scene.
        [Fact]
        public void ReloginDialogOk_DropsTheSession_AndReturnsToTheLoginScene()
        {
            StartServer();
            MonoBehaviour dialog = null;
            try
            {
                Attachment();
                GatewayLogin();
                GameController.Instance.IsLogined = true;
                dialog = Screen("PopScreen", "ReloginDialog", "ReloginDialog", true);
                Assert.False(dialog.gameObject.activeSelf);     // hidden until shown

                Click(dialog.transform, "Btn_ok");
                Assert.Equal(pNetState.PNET_STATE_IDLE, pNet.Instance.GetState());
                Assert.Same(pNet.Instance.GetLocalPlayer(), GameController.Instance.LocalPlayer.PNetPlayer);    // the next login's data goes to it
                Assert.False(GameController.Instance.IsLogined);
                EngineLoop.Step(Frame);
                Assert.Equal(0, Application.loadedLevel);
            }
            finally
            {
                if (dialog != null)
                {
                    Object.Destroy(dialog.transform.root.gameObject);
                }
                EngineLoop.Step(Frame);
                StopAll();
            }
        }

        // The player head on the main screen (MainUIScreen.OnPlayerHeadClick) opens PlayerInfoPop, which shows
        // the logged-in player's name, level and honour.
        [Fact]
        public void PlayerHeadClick_ShowsTheOwnPlayerInfo()
        {
            GameObject main = null;
            try
            {
                LoggedIn();
                main = new GameObject("MainUI");
                main.SetActive(false);
                MainUIScreen screen = main.AddComponent<MainUIScreen>();
                GameObject info = new GameObject("PlayerInfo");
                EngineLoop.MarkPlaceholder(info);
                info.SetActive(false);
                info.transform.parent = main.transform;
                info.AddComponent(EngineLoop.FindType("PlayerInfoPop"));
                screen.m_player_info = info;
                main.SetActive(true);
                screen.enabled = false;

                screen.OnPlayerHeadClick(null);
                Assert.True(info.activeSelf);
                Assert.Contains("Hero", info.transform.FindChild("PlayerHead/Player_Name").GetComponent<UILabel>().text);
                Transform panel = info.transform.FindChild("Draggable_Panel/Panel");
                Assert.Contains("]5[", panel.FindChild("Level_Info/Player_Level/text_player_level").GetComponent<UILabel>().text);
                Assert.Contains("]30[", panel.FindChild("Honor_Info/Honor/Value").GetComponent<UILabel>().text);
            }
            finally
            {
                if (main != null)
                {
                    Object.Destroy(main);
                }
                EngineLoop.Step(Frame);
                StopAll();
            }
        }

        // Leaving the barrack with a changed line-up (BarrackPage.CheckBattleConfIsChange) saves the squad on the
        // server (10421) and keeps it as the client's squad (a spell upgrade rebuilds the line-up from it): the squads
        // fetched afterwards have the new line-up.
        [Fact]
        public void BarrackLineupChange_IsSavedAndComesBackAsTheSquad()
        {
            GameObject go = null;
            try
            {
                LoggedIn();
                foreach (int text in new[] { 10000291, 10000263, 10000264, GlobalDef.PrePageStr, GlobalDef.NextPageStr, GlobalDef.MaxEatSoldierWarning })     // MagicConfig's locked-slot messages, the page arrows, the feed's cap
                {
                    Assert.NotEqual(string.Empty, GameConf.Instance.GetRandomTextByID(text));
                }
                Assert.StartsWith("Clear all the Easy stages of Land 1,", GameConf.Instance.GetRandomTextByID(GameConf.Instance.m_ConfMainMapTemplate.m_MainMapTemplates[1].nLockedTextID));   // a locked land names what opens it
                Assert.Equal(3, pNet.Instance.GetLocalPlayer().GetBattleConfDict()[1].user_soldier_id_3);
                GameController.Instance.LocalPlayer.SelectedSoldiers[2] = new HiccupPlayer.SoldierId();   // soldier 3 taken out
                go = new GameObject("BarrackPage");
                go.SetActive(false);
                BarrackPage barrack = go.AddComponent<BarrackPage>();

                barrack.CheckBattleConfIsChange();
                Call(GameController.Instance.LocalPlayer, "ReGetSoldierFrompNet");     // as a spell upgrade's reply does
                Assert.Equal(0, GameController.Instance.LocalPlayer.SelectedSoldiers[2].userSoldierId);
                Pump(() => false, 0.3f);                    // 10421 out, 10422 back
                pNet.Instance.GetLocalPlayer().GetBattleConfDict().Clear();
                pNet.Instance.GetBattleConfRequest();       // the squads, as the next login fetches them
                Assert.True(Pump(() => pNet.Instance.GetLocalPlayer().GetBattleConfDict().ContainsKey(1)));
                Assert.Equal(0, pNet.Instance.GetLocalPlayer().GetBattleConfDict()[1].user_soldier_id_3);
                Assert.Equal(1, pNet.Instance.GetLocalPlayer().GetBattleConfDict()[1].user_soldier_id_1);
                Assert.Equal(2, pNet.Instance.GetLocalPlayer().GetBattleConfDict()[1].user_soldier_id_2);
            }
            finally
            {
                if (go != null)
                {
                    Object.Destroy(go);
                }
                EngineLoop.Step(Frame);
                StopAll();
            }
        }

        // The main scene after the login: RootScript.Start → MainScreenShow → SetMainUIState opens the hub, whose
        // MainUIScreen takes the network callback and asks for the home's data; the answer to its URL request
        // (SendUrlRequest(1), 13240) is the notice picture that MainUIScreenCallback shows (PLAYER_NOTIFY).
        [Fact]
        public void MainScene_OpensTheHub_WhichTakesTheNetwork()
        {
            GameObject root = null;
            try
            {
                LoggedIn();
                root = MainScene();
                GameObject mainUI = root.transform.FindChild("m_mainUI").gameObject;
                Assert.True(mainUI.activeSelf);
                Assert.Same(mainUI.GetComponent<MainUIScreen>(), MainUIScreen.Instance);
                // at home: the left road sign leads to the campaign, the bottom one to training
                Assert.Equal("quest", mainUI.transform.Find("surround/PVE/Sign").GetComponent<UISprite>().spriteName);
                Assert.Equal("training", mainUI.transform.Find("surround/Trainning/Sign").GetComponent<UISprite>().spriteName);
                Assert.Equal(100, uiAttachment.Instance.MAX_STRENGTH);     // the server's stamina cap (13126): the banner's and its refill's

                uiAttachment.Instance.mainui_notify = false;
                string url = "http://127.0.0.1:9/notice.png";
                byte[] body = new byte[5 + url.Length];
                BitConverter.GetBytes((short)1).CopyTo(body, 0);
                body[2] = 1;
                BitConverter.GetBytes((short)url.Length).CopyTo(body, 3);
                System.Text.Encoding.ASCII.GetBytes(url).CopyTo(body, 5);
                pNet.Instance.NotifyDataRecieved(PayloadTests.Reply(13240, body));
                Assert.Equal(url, uiAttachment.Instance.NotifyTexURL);
                Assert.True(uiAttachment.Instance.mainui_notify);
            }
            finally
            {
                if (root != null)
                {
                    Object.Destroy(root);
                    Object.Destroy(GameObject.Find("TTW"));
                }
                EngineLoop.Step(Frame);
                StopAll();
            }
        }

        // The global login opens the announcement (StartScreen.OnGlobalLogin → AndroidAnnouncementPop.ShowAnnouncePop,
        // the login announcement page in the web view); its start button closes it and enables tap to start.
        [Fact]
        public void LoginAnnouncement_ShowsThePage_AndItsStartButtonEnablesTapToStart()
        {
            LoadConfig();
            StartServer();
            MonoBehaviour screen = null;
            try
            {
                screen = GlobalLogin();
                GameObject pop = screen.transform.Find("m_AndroidAnnouncementPop").gameObject;
                Assert.True(pop.activeSelf);
                Assert.False(string.IsNullOrEmpty(GlobalDef.LoginAnnouncementURL));
                Assert.StartsWith(GlobalDef.LoginAnnouncementURL, EtceteraAndroid.inlineWebViewUrl);
                Assert.False(screen.transform.Find("Login/Tap_Pic").gameObject.activeSelf);

                Click(pop.transform, "btn_startGame");
                Assert.False(pop.activeSelf);
                Assert.True(screen.transform.Find("Login/Tap_Pic").gameObject.activeSelf);
            }
            finally
            {
                if (screen != null)
                {
                    Object.Destroy(screen.transform.root.gameObject);
                }
                EngineLoop.Step(Frame);
                StopAll();
            }
        }

        // The version check's answer (StartScreen.OnVersionChecked): a newer app on the server stops the start with
        // the store update dialog; the same versions let the start go on (the loading bar comes up).
        [Fact]
        public void VersionCheck_NewerAppAsksForTheStoreUpdate_SameVersionGoesOn()
        {
            LoadConfig();
            Application.LoadLevel(0);
            EngineLoop.Step(Frame);
            GameObject popScreen = new GameObject("PopScreen");
            EngineLoop.MarkPlaceholder(popScreen);
            GameObject dialog = Child(popScreen, "MessageDialog", false, "MessageDialog");
            EngineLoop.FillBlank(dialog.GetComponent<MessageDialog>());
            dialog.SetActive(true);                     // Awake hides it
            MonoBehaviour screen = Screen("UI Root (2D)", "StartScreen", "StartScreen", false);
            GameObject bottom = screen.transform.Find("Bottom").gameObject;
            bottom.SetActive(false);
            try
            {
                pNet.VersionInfo info = new pNet.VersionInfo();
                info.app_version = "9.9";
                info.resource_version = VersionManager.Instance.LocalResourceVersion;
                screen.SendMessage("OnVersionChecked", info);
                Assert.True(dialog.activeSelf);
                Assert.Contains(GlobalDef.ID_GOOGLEUPDATE, dialog.transform.Find("message").GetComponent<UILabel>().text);
                Assert.True(dialog.transform.Find("Confirm_Btn").gameObject.activeSelf);
                Assert.False(bottom.activeSelf);

                info.app_version = VersionManager.Instance.LocalAppVersion;
                screen.SendMessage("OnVersionChecked", info);
                Assert.True(bottom.activeSelf);
            }
            finally
            {
                Object.Destroy(popScreen);
                Object.Destroy(screen.transform.root.gameObject);
                EngineLoop.Step(Frame);
            }
        }

        // A patch pack (OnlineUpgradeManager.DownloadUpgradeResources → DownloadAndCache) whose file can't be written (a
        // folder stands where it goes) stops the start: the pack is neither counted nor kept as upgraded, so the next start
        // fetches it again.
        [Fact]
        public void PatchDownload_AFileNotWritten_IsNotKeptAsUpgraded()
        {
            LoadConfig();
            if (GameObject.Find("OnlineUpgrade") == null)
            {
                new GameObject("OnlineUpgrade").AddComponent<OnlineUpgradeManager>();
            }
            VersionManager versions = VersionManager.Instance;
            var local = new System.Collections.Generic.Dictionary<string, LoaderConfigItem>(versions.LocalResourceList);
            string appVersion = versions.LocalAppVersion, resourceVersion = versions.LocalResourceVersion;
            string tip = Application.persistentDataPath + "/_maintree.tip";
            string oldTip = System.IO.File.Exists(tip) ? System.IO.File.ReadAllText(tip) : null;
            string pack = Application.persistentDataPath + "/boss_sign_00.unity3d";
            System.IO.Directory.CreateDirectory(pack);
            try
            {
                versions.ServerResourceURL = "jar:file://" + Application.dataPath + "!/assets/assetbundles_android/_maintree.tip";
                versions.ParseServerResourceList("boss_sign_00.unity3d@1.3");
                OnlineUpgradeManager.Instance.DownloadUpgradeResources();
                Pump(() => OnlineUpgradeManager.Instance.GetUpgradeProcess() > 0, 2f);
                Assert.Equal(0f, OnlineUpgradeManager.Instance.GetUpgradeProcess());
                Assert.Equal("1.2", versions.LocalResourceList["boss_sign_00"].version);
            }
            finally
            {
                System.IO.Directory.Delete(pack, true);
                versions.UpgradeResourceList.Clear();
                versions.LocalResourceList.Clear();
                foreach (var item in local)
                {
                    versions.LocalResourceList.Add(item.Key, item.Value);
                }
                versions.LocalAppVersion = appVersion;
                versions.LocalResourceVersion = resourceVersion;
                if (oldTip == null)
                {
                    System.IO.File.Delete(tip);
                }
                else
                {
                    System.IO.File.WriteAllText(tip, oldTip);
                }
            }
        }

        static object Get(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static void Set(object o, string name, object value)
        {
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null)
            {
                f.SetValue(o, value);
            }
            else
            {
                o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
            }
        }

        // A screen's handler as its button calls it (onClick with the button, which these handlers do not use).
        static void Call(object o, string name)
        {
            MethodInfo m = o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            m.Invoke(o, m.GetParameters().Length == 0 ? null : new object[] { null });
        }

        // The soldier detail screen in the View Popup (as RootScript.ShowSoldierDetailInfo opens it), on one soldier,
        // over the main scene (whose pop-up singletons the screen uses); its OnEnable takes the network callback.
        static MonoBehaviour SoldierDetail(int userSoldierId)
        {
            MonoBehaviour screen = Screen("View Popup", "SoldierDetailScreen", "SoldierDetailScreen", true);
            Set(screen, "LastUserSoldierId", userSoldierId);
            GameObject sounds = new GameObject("AudioClipUIRes");        // the main scene's UI sound played on success
            sounds.transform.parent = screen.transform.root;
            GameObject upgrade = new GameObject("ui_creep_upgrade");
            upgrade.transform.parent = sounds.transform;
            upgrade.AddComponent<TotemUISound>();
            return screen;
        }

        static void Close(GameObject mainScene, MonoBehaviour screen)
        {
            if (screen != null)
            {
                Object.Destroy(screen.transform.root.gameObject);
            }
            if (mainScene != null)
            {
                Object.Destroy(mainScene);
                Object.Destroy(GameObject.Find("TTW"));
            }
            EngineLoop.Step(Frame);
        }

        // Feeding soldier 2 to soldier 1 on the soldier detail screen (OnEatClick → pNet.UpgradeSoldier, 10303):
        // soldier 1 comes back with soldier 2's recycle exp (40, to 600), the config's level 4 for it, and soldier 2 is gone
        // (pNet's OnSoldierUpgradeRespone).
        [Fact]
        public void SoldierDetailEat_LevelsTheSoldierUp_AndTheFedSoldierIsGone()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                Assert.Equal(3, me.GetSoldierInfoById(1).SoldierLevel);
                screen = SoldierDetail(1);
                ((System.Collections.Generic.List<int>)Get(screen, "EatList")).Add(2);

                Call(screen, "OnEatClick");
                Assert.True(Pump(() => me.GetSoldierInfoById(1).SoldierLevel == 4));
                Assert.Equal(600, me.GetSoldierInfoById(1).Exp);
                Assert.Equal(3, me.GetSoldierCount());
            }
            finally
            {
                Close(root, screen);
                StopAll();
            }
        }

        // The skill upgrade on the soldier detail screen (OnSkillUpgradeClick → pNet.UpgradeSoldierSkill, 10301)
        // raises a soldier's skill (the first, then the Archer's second) at once: the reply's handler keeps the level that
        // the screen redraws from, and takes the level's price (100 gold) off the total.
        [Fact]
        public void SoldierSkillUpgrade_RaisesTheSkillLevel()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                Assert.Equal(1, me.GetSoldierInfoById(1).skill1_lv);
                screen = SoldierDetail(1);
                GameUISettings.Instance.DefaultSkillId = 101;     // soldier 1001's first skill (config skill_id_1)

                Call(screen, "OnSkillUpgradeClick");
                // 10301 out, 10302 back: the screen's redraw (HiccupPlayer.OnUpgradeSoldierSkillRespone) shows level 2
                Assert.True(Pump(() => DataSaver.GetSoldierAttribute(1).skill_template_1.skill_level == 2));
                Assert.Equal(2, me.GetSoldierInfoById(1).skill1_lv);
                Assert.Equal(4900, me.GetGolds());

                Set(screen, "LastUserSoldierId", 2);            // the Archer's second skill: one level up for 100, paid on
                GameUISettings.Instance.DefaultSkillId = 104;   // both sides (a gold buy brings the server's total)
                Call(screen, "OnSkillUpgradeClick");
                Assert.True(Pump(() => DataSaver.GetSoldierAttribute(2).skill_template_2.skill_level == 2));
                Assert.Equal(4800, me.GetGolds());
                pNet.Instance.SendFastBuyGoldRequest(1);
                Assert.True(Pump(() => me.GetGolds() != 4800));
                Assert.Equal(5800, me.GetGolds());

                pNet.Instance.SendTenCardRequest(2);            // a summoned soldier's second skill starts at level 1 too
                Assert.True(Pump(() => me.GetSoldierCount() == 14));
                Assert.Equal(1, me.GetSoldierInfoById(5).skill2_lv);
            }
            finally
            {
                GameUISettings.Instance.DefaultSkillId = 0;
                Close(root, screen);
                StopAll();
            }
        }

        // On the soldier detail screen's equipment page, the equip button unloads the sword soldier 1 wears, then
        // puts it on again (13089, 13087); strengthening (13091) makes it the config's next enhance level for 200 golds and
        // one stone; sold (13095, the sell dialog's confirm) it leaves the bag for the config's sale price and gives the
        // stone back.
        [Fact]
        public void Equipment_UnloadInstallStrengthenSell()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                Assert.Equal(1, me.GetEquipmentInfoByPos(1).user_soldier_id);
                // an equipment update (13098) that keeps soldier 1's sword in its slot: the sword stays worn
                byte[] update = new byte[29];
                BitConverter.GetBytes(1).CopyTo(update, 1); BitConverter.GetBytes(1).CopyTo(update, 5); BitConverter.GetBytes(1).CopyTo(update, 17);
                pNet.Instance.NotifyDataRecieved(PayloadTests.Reply(13098, update));
                Assert.Equal(1, me.GetEquipmentInfoByPos(1).user_soldier_id);
                screen = SoldierDetail(1);
                Set(screen, "LastSelectEquipId", 1);

                Call(screen, "OnInstallEquipmentClick");
                Assert.True(Pump(() => me.GetEquipmentInfoByPos(1).user_soldier_id == 0));
                Call(screen, "OnInstallEquipmentClick");
                Assert.True(Pump(() => me.GetEquipmentInfoByPos(1).user_soldier_id == 1));

                Call(screen, "OnImprovedEquipClick");
                Assert.True(Pump(() => me.GetEquipmentInfoByPos(1).equip_id == 300102));
                Assert.Equal(2, me.GetEquipmentInfoByPos(1).equip_level);
                Assert.Equal(4800, me.GetGolds());
                Assert.Equal(4, me.GetUserItemById(GlobalDef.EnhanceStoneId).itemCount);

                Call(screen, "OnInstallEquipmentClick");
                Assert.True(Pump(() => me.GetEquipmentInfoByPos(1).user_soldier_id == 0));
                Call(screen, "OnRealSellEquip");
                Assert.True(Pump(() => !me.GetUserEquipmentList().Exists(e => e.pos == 1)));
                Assert.Equal(4900, me.GetGolds());
                Assert.Equal(5, me.GetUserItemById(GlobalDef.EnhanceStoneId).itemCount);     // the enhance's stone back
            }
            finally
            {
                Close(root, screen);
                StopAll();
            }
        }

        // The login unlocks the magics the player's level allows (LoginCallback.CheckDataIntegrity, 10365); the
        // magic screen's upgrade (PlayerMagicScreen.OnItemClick, 10361) turns magic 210101 into its next level, 210102, and
        // takes the gold total its reply names. Short of the next level's gold, the upgrade opens the gold quick-buy.
        [Fact]
        public void MagicUnlockAtLogin_AndMagicUpgrade()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            try
            {
                GameController.Instance.LocalPlayer.PlayerMagicList.Clear();     // as a fresh start has it (filled lazily)
                LoggedIn();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                Assert.True(Pump(() => me.GetPlayerGifts().ContainsKey(220101) && me.GetPlayerGifts()[220101].is_learned));
                Assert.True(Pump(() => me.GetBattleConfDict().ContainsKey(1)));
                BattleConf squad = me.GetBattleConfDict()[1];                       // a squad taking magic 210101 (BarrackPage's save)
                squad.jineng2 = 210101;
                me.SaveBattleConfRequest(squad);
                Assert.True(Pump(() => me.GetBattleConfDict()[1].jineng2 == 210101));
                root = MainScene();
                screen = Screen("View Popup", "PlayerMagicScreen", "PlayerMagicScreen", false);
                ((PlayerMagicScreen)screen).setCurMagic(GameConf.Instance.GetPlayerJinengByID(210101), false);

                Call(screen, "OnItemClick");
                Assert.True(Pump(() => me.GetPlayerGifts().ContainsKey(210102)));
                Assert.Equal(2, me.GetPlayerGifts()[210102].level);
                Assert.Equal(4700, me.GetGolds());                                  // its price, 300 gold, as the reply's total
                GameController.Instance.LocalPlayer.ComputeCurrentPlayerMagicList();
                Assert.Equal(210102, GameController.Instance.LocalPlayer.PlayerMagicList[2101].ID);
                GameController.Instance.LocalPlayer.OnPlayerLevelUp();             // the next level-up (PNET_ACTION_LEVEL_UP) saves the
                Assert.True(Pump(() => me.GetBattleConfDict()[1].jineng2 == 210102));   // squad with the upgraded magic

                me.SetGolds(100, false);                                            // 600 gold needed
                ((PlayerMagicScreen)screen).setCurMagic(GameConf.Instance.GetPlayerJinengByID(210102), false);
                Call(screen, "OnItemClick");
                Assert.NotNull(GameObject.Find("FastBuyGold"));                     // RootScript.FastBuyGold, shown
            }
            finally
            {
                Close(root, screen);
                StopAll();
            }
        }

        // The bag (PackageScreen): selling two potions (OnSellItemsClick, 13209) leaves three and pays the config's
        // price; opening a chest with its key (OnOpenChestClick, 13211) uses one of each and adds the chest's potion.
        [Fact]
        public void Bag_SellItems_AndOpenAChestWithItsKey()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                screen = Screen("View Popup", "PackageScreen", "PackageScreen", true);
                Set(screen, "m_item", me.GetUserItemByPosition(1));     // the potions, as OnItemClick picks them
                Set(screen, "m_sell_count", 2);

                Call(screen, "OnSellItemsClick");
                Assert.True(Pump(() => me.GetUserItemByPosition(1).itemCount == 3));
                Assert.Equal(5020, me.GetGolds());

                Set(screen, "m_item", me.GetUserItemByPosition(3));     // the chest
                Call(screen, "OnOpenChestClick");
                Assert.True(Pump(() => me.GetUserItemByPosition(3).itemCount == 1));
                Assert.Equal(0, me.GetUserItemByPosition(4).itemCount);    // the key, the only one
                Assert.Equal(4, me.GetUserItemByPosition(1).itemCount);    // the chest's potion
            }
            finally
            {
                Close(root, screen);
                StopAll();
            }
        }

        // A summon in the mall (MallScreen.OnSummonSoldierClick on the second summon, free once its cooldown is
        // over; 13115) adds the recruited soldier to the roster (pNet's OnRecruitRespone).
        [Fact]
        public void MallSummon_AddsTheRecruitedSoldier()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                screen = Screen("View Popup", "MallScreen", "MallScreen", true);
                Assert.True(Pump(() => Get(screen, "m_dataInfo") != null));     // the recruit info the screen asks for
                GameObject item = new GameObject("Item1");                        // the summon column's button
                GameObject button = new GameObject("Btn");
                button.transform.parent = new GameObject("Buttons").transform;
                button.transform.parent.parent = item.transform;
                item.transform.parent = screen.transform;

                screen.GetType().GetMethod("OnSummonSoldierClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { button });
                Assert.True(Pump(() => me.GetSoldierCount() == 5));
                Assert.Equal(1003, me.GetSoldierInfoById(5).soldier_id);
            }
            finally
            {
                Close(root, screen);
                StopAll();
            }
        }

        // The mall's ten-card draw of its third column (MallScreen.OnTenCardClick, type 2; 13197) pays its server config
        // summon cost (180 of the 200 diamonds), not the evolution draw's (type 4), and brings the seed's ten soldiers.
        [Fact]
        public void MallTenCardDraw_PaysItsSummonCost()
        {
            GameObject root = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                pNet.Instance.SendTenCardRequest(2);
                Assert.True(Pump(() => me.GetSoldierCount() == 14));
                Assert.Equal(20, me.GetCredits());
            }
            finally
            {
                Close(root, null);
                StopAll();
            }
        }

        // The hero instance's soul shop (ExchangeItemScreen.OnRefreshClick, 13121, a paid refresh) offers the server's goods anew;
        // exchanging one (ExchangeItemInfo.OnExchangeBtnClick, 13119) pays its 100 credits and adds its soldier (pNet's
        // OnSoulRecruitRespone).
        [Fact]
        public void SoulShop_RefreshListsTheGoods_AndAnExchangeBuysOne()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            MonoBehaviour info = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                uiAttachment.Instance.ShopType = PIECES_SHOP_TYPE.ELITE_INSTANCE_BASIC_PIECES_SHOP;
                screen = Screen("View Popup", "ExchangeItemScreen", "ExchangeItemScreen", true);

                Call(screen, "OnRefreshClick");
                Assert.True(Pump(() => me.GetCredits() == 180));
                Assert.Equal(4, me.GetPiecesShopInfoList(PIECES_SHOP_TYPE.ELITE_INSTANCE_BASIC_PIECES_SHOP).Count);
                Assert.Equal(1011, me.GetPiecesShopInfoList()[0].obj_id);
                Assert.Equal(0, me.GetPiecesShopInfoList()[1].is_purchase);    // the seed's sold-out good 2, offered anew by the paid refresh

                info = Screen("PopScreen", "ExchangeItemInfo", "ExchangeItemInfo", true);
                ((ExchangeItemInfo)info).ShowDetailInfo(me.GetPiecesShopInfoList()[0]);
                Call(info, "OnExchangeBtnClick");
                Assert.True(Pump(() => me.GetSoldierCount() == 5));
                Assert.Equal(1011, me.GetSoldierInfoById(5).soldier_id);
                Assert.Equal(80, me.GetCredits());                  // 200, less the forced refresh's 20 and the good's 100
                Assert.Equal("Hero Shop", screen.transform.Find("Top/Label_Title").GetComponent<UILabel>().text);
                Assert.Equal("40", screen.transform.Find("Bottom/Pieces/Value").GetComponent<UILabel>().text);   // the hero pieces (2009)

                // the seed's good 2 (three of item 2002 for 300 gold) bought, then sold out: the server answers MESSAGE_WRONG, nothing paid
                PNetTests.CallbackRecorder rec = (PNetTests.CallbackRecorder)(object)DispatchProxy.Create<IPNetCallback, PNetTests.CallbackRecorder>();
                pNet.Instance.SetCallback((IPNetCallback)(object)rec);
                me.SoulRecruitRequest(4, 2, 0, 0, 300);
                me.SoulRecruitRequest(4, 2, 0, 0, 300);
                Assert.True(Pump(() => rec.Find("NotifyActionResult", a => ((IPNetAction)a[0]).GetActionData() is pNetMsgSoulRecruitRespone r
                    && r.result == (byte)MESSAGE_RESULT.MESSAGE_WRONG) != null));
                Assert.Equal(4700, me.GetGolds());

                // the World Boss Shop (job 27): its goods priced in the pieces the boss's reply names (2010), one exchanged
                Assert.Equal(1000, me.GetWorldBossInfo().damage_min);
                uiAttachment.Instance.ShopType = PIECES_SHOP_TYPE.BOSS;
                screen.gameObject.SetActive(false);
                screen.gameObject.SetActive(true);
                Assert.Equal("40", screen.transform.Find("Bottom/Pieces/Value").GetComponent<UILabel>().text);
                PiecesShopInfo stones = me.GetPiecesShopInfoList(PIECES_SHOP_TYPE.BOSS)[1];   // three enhance stones for 10 pieces
                Assert.Equal(2010, stones.cost_item_id);
                ((ExchangeItemInfo)info).ShowDetailInfo(stones);
                Call(info, "OnExchangeBtnClick");
                Assert.True(Pump(() => me.GetUserItemById(2010).itemCount == 30));
            }
            finally
            {
                if (info != null)
                {
                    Object.Destroy(info.transform.root.gameObject);
                }
                Close(root, screen);
                StopAll();
            }
        }

        // Evolving soldier 1 with three others on the soldier detail screen (OnHeroEvolutionClick, 13167) turns it
        // into the config's next soldier (1001 → 1011) under a new id; the three used ones are gone (OnSoldierEvolutionRespone)
        // and the bag keeps only its real pieces.
        [Fact]
        public void SoldierEvolution_MakesTheNextSoldier_AndUsesUpTheOthers()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                screen = SoldierDetail(1);
                GameObject tag = new GameObject("Tag_3");                  // the evolve page asks for soldiers of its one star
                screen.GetType().GetMethod("OnSelectTagClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { tag });
                Object.Destroy(tag);
                Assert.True(Pump(() => screen.transform.Find("Evolution/Right/Tips_1").GetComponent<TotemUILabel>().text == "Select three 1-star green soldiers to evolve."));
                ((System.Collections.Generic.List<int>)Get(screen, "EatList")).AddRange(new[] { 2, 3, 4 });

                Call(screen, "OnHeroEvolutionClick");
                Assert.True(Pump(() => me.GetSoldierCount() == 1));
                Assert.Equal(1011, me.GetSoldierInfoById(5).soldier_id);
                Assert.Equal(3, me.GetSoldierInfoById(5).SoldierLevel);
                Assert.Equal(new[] { 5 }, GameController.Instance.GetLocalPlayer().Soldiers.Keys);   // the game's list too: the next evolve's list can't offer 2-4
                Assert.Equal(2, me.GetUserEquipmentList().Count);      // the sword still worn, no blank piece for empty slots
                Assert.Equal(5, me.GetEquipmentInfoByPos(1).user_soldier_id);
            }
            finally
            {
                Close(root, screen);
                StopAll();
            }
        }

        // The soldier list (SoldierListScreen, its filter names from the config's texts) lists the roster; picking
        // "Ranged" in its attack-type filter (OnAttackTypePick) keeps only the ranged soldiers (the two of soldier 1002).
        [Fact]
        public void SoldierList_AttackTypeFilter_KeepsTheRangedSoldiers()
        {
            GameObject root = null;
            MonoBehaviour screen = null;
            try
            {
                LoggedIn();
                root = MainScene();
                screen = Screen("View Popup", "SoldierListScreen", "SoldierListScreen", true);
                var listed = (System.Collections.Generic.List<int>)Get(screen, "m_SavedList");
                Assert.Equal(4, listed.Count);

                UIPopupList filter = screen.transform.Find("Bottom/DataPick_AttackType").GetComponent<UIPopupList>();
                Assert.Contains("Ranged", filter.items);
                filter.value = "Ranged";
                listed = (System.Collections.Generic.List<int>)Get(screen, "m_SavedList");
                listed.Sort();
                Assert.Equal(new[] { 2, 4 }, listed.ToArray());
            }
            finally
            {
                GameUISettings.Instance.eBySoldierType = eDatePickType.DPT_ALL;
                Close(root, screen);
                StopAll();
            }
        }

        // The login's recipe list readies the crafting data (PNetCallback, on 13066); crafting the sword (CompoundMgr.
        // StartCompoundItem, as the compound menu's start sends it; 13059) makes it at once: the config's level-1 enhance id of
        // class 3001 joins the equipment list, and the recipe's three iron ores are used. Two swords, six ores of the four
        // held, are refused before anything is sent. The compound screen (CompoundUI as the Player's prefab table holds it,
        // its list's panel without a scroll view) then lists the sword on the equipment page; a recipe whose last material
        // is the special one puts it in slot 5, which the earlier pick had locked: the slot shows its count, not the lock.
        [Fact]
        public void Compound_MakesTheSwordAtOnce_UsingItsOre()
        {
            GameObject root = null;
            RecipeInfoTemplate recipe = null;
            try
            {
                LoggedIn();
                root = MainScene();
                IPNetPlayer me = pNet.Instance.GetLocalPlayer();
                Assert.True(Pump(() => CompoundMgr.Instance.HasGotServerInfo));

                Assert.False(CompoundMgr.Instance.StartCompoundItem(3001, 2, new System.Collections.Generic.List<material_info>(), new System.Collections.Generic.List<material_info>()));
                Assert.True(CompoundMgr.Instance.StartCompoundItem(3001, 1, new System.Collections.Generic.List<material_info>(), new System.Collections.Generic.List<material_info>()));
                Assert.True(Pump(() => me.GetUserEquipmentList().Exists(e => e.equip_id == 300101 && e.pos == 3)));
                Assert.Equal(1, me.GetUserItemById(2002).itemCount);

                Child(Child(root, "AudioClipUIRes", true), "menu_Select", true, "TotemUISound");   // the main scene's pick sound
                GameObject ui = Child(root, "CompoundUI", false, "CompoundScreen");
                Component compound = ui.GetComponent(EngineLoop.FindType("CompoundScreen"));
                EngineLoop.FillBlank(compound);
                Set(compound, "CurPageIndex", ITEM_TYPE.IIT_Equipment);
                foreach (int n in new[] { 3, 4 })
                {
                    Transform pageTrans = ui.transform.Find("Center/Left/PageLabels/PageLabel_" + n);
                    Component page = pageTrans.gameObject.AddComponent(EngineLoop.FindType("PageLabel"));
                    Set(page, "m_Item", ui.transform.Find("Demo_Item").gameObject);
                    Set(page, "m_Minterm", ui.transform.Find("Demo_Minterm").gameObject);
                    Set(page, "m_Right", ui.transform.Find("Center/Right").gameObject);
                    EngineLoop.MarkPlaceholder(pageTrans.Find("Panel").gameObject, true);
                    pageTrans.Find("Panel").gameObject.AddComponent<UIPanel>();
                    pageTrans.Find("Panel/Table0").gameObject.AddComponent<UITable>();
                    pageTrans.Find("Panel/Table1").gameObject.AddComponent<UITable>();
                }
                ui.SetActive(true);
                Component equipment = ui.transform.Find("Center/Left/PageLabels/PageLabel_3").GetComponent(EngineLoop.FindType("PageLabel"));
                Assert.True(Pump(() => (bool)Get(equipment, "AddOK"), 2f));     // its rows all made

                Transform slot5 = ui.transform.Find("Center/Right/Items/Item5");
                Assert.True(slot5.Find("Bkg_MatItemsLock").gameObject.activeSelf);
                recipe = ((System.Collections.Generic.List<CompoundItem>)Get(equipment, "lst_compounditems"))[0].m_RecipeInfo;
                recipe.m_HasSperialMaterial = true;
                Call(equipment, "OnItemClick");                               // the first row again
                Assert.False(slot5.Find("Bkg_MatItemsLock").gameObject.activeSelf);
                Assert.True(slot5.Find("Label_Count").gameObject.activeSelf);
            }
            finally
            {
                if (recipe != null)
                {
                    recipe.m_HasSperialMaterial = false;
                }
                Close(root, null);
                StopAll();
            }
        }
    }
}
