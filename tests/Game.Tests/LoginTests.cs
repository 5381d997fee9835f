using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using PNet;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The login job end to end: StartScreen picks a server, its
    // LoginCallback logs in to the global login server and the gateway of the servers' stand-in (run in-process), the
    // player taps start on the announcement and on the login page, the player data is fetched, and the callback asks
    // for level 1, the main hub. Level 0 is built as the Player builds it (placeholders carrying the scripts).
    [Collection("EngineLoop")]
    public class LoginTests
    {
        const float Frame = 1f / 30f;

        static GameObject Placeholder(string name, bool active)
        {
            GameObject go = new GameObject(name);
            EngineLoop.MarkPlaceholder(go);
            go.SetActive(active);
            return go;
        }

        // A child of a placeholder, made blank on first ask, as the Player does.
        static GameObject Child(GameObject root, string path, bool active)
        {
            GameObject go = root.transform.Find(path).gameObject;
            go.SetActive(active);
            return go;
        }

        static bool Pump(Func<bool> done, float seconds)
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

        // StartScreen and AndroidAnnouncementPop are internal to the game: by name, as the scene names them.
        static Component Add(GameObject go, string type)
        {
            return go.AddComponent(typeof(uiAttachment).Assembly.GetType(type, true));
        }

        static void Set(Component c, string field, object value)
        {
            c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
        }

        static void Click(GameObject go)
        {
            UIEventListener listener = go.GetComponent<UIEventListener>();
            Assert.NotNull(listener);
            listener.onClick(go);
        }

        static void LoadConfig()
        {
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
            uiAttachment.Instance.ResetGameConfig(www.assetBundle);
            ResManager.Instance.Init();
        }

        [Fact]
        public void Login_FromServerPick_ThroughGlobalAndGateway_AsksForTheMainHub()
        {
            string seedPath = GameServer.Program.FindSeed();
            JsonNode account = JsonNode.Parse(File.ReadAllText(seedPath))["accounts"][0]["characters"][0];   // the account's first character
            Action<int> builder = EngineLoop.LevelBuilder;
            int requested = -1;
            GameServer.Program.Start(seedPath, true);
            try
            {
                if (uiAttachment.Instance == null)
                {
                    new GameObject("uiAttachment").AddComponent<uiAttachment>();
                }
                LoadConfig();

                // Level 0's login objects (the Player's table): StartScreen and what its inspector points at.
                GameObject uiRoot = Placeholder("UI Root (2D)", true);
                GameObject popScreen = Placeholder("PopScreen", true);
                GameObject screenGo = Child(uiRoot, "StartScreen", false);
                GameObject announceGo = Child(uiRoot, "AndroidAnnouncementPop", false);
                GameObject serverListGo = Child(popScreen, "ServerList", false);    // beside PopScreenCamera
                Component screen = Add(screenGo, "StartScreen");
                Component announce = Add(announceGo, "AndroidAnnouncementPop");
                ServerListScreen serverList = serverListGo.AddComponent<ServerListScreen>();
                Set(announce, "m_StartScreen", screen);
                Set(screen, "m_AndroidAnnouncementPop", announceGo);
                Set(screen, "m_ServertList", serverListGo);
                Set(screen, "pop_login_page", Child(uiRoot, "pop_login_page", false));
                Set(screen, "m_circle", Child(popScreen, "Circle", false));
                Set(screen, "m_MsgBox", Child(popScreen, "MessageDialog", false));
                EngineLoop.FillBlank(screen);
                EngineLoop.FillBlank(announce);
                EngineLoop.FillBlank(serverList);
                screenGo.SetActive(true);                       // as uiAttachment.LoginScreenShow does
                ((MonoBehaviour)screen).StopAllCoroutines();    // no HTTP here: the version check and server list are not asked

                // The player, signed in as the seed's account, picks the stand-in's server in the server list
                // (ServerListScreen → RefreshCurServerBtn).
                Prironor.SetOpenId((string)JsonNode.Parse(File.ReadAllText(seedPath))["accounts"][0]["name"]);
                ServerListInfo server = new ServerListInfo();
                server.server_id = 1;
                server.server_name = "Local";
                server.server_domain = "127.0.0.1";
                server.server_port = GameServer.Program.Port("login");
                server.status = (int)ServerState.HOT;
                serverList.SetServertInfoList(new System.Collections.Generic.List<ServerListInfo> { server });
                GameObject popCamera = Child(popScreen, "PopScreenCamera", false);  // the list shows it beside itself
                serverListGo.SetActive(true);                   // the server button (OnEnterServerListClick)
                Assert.True(popCamera.activeSelf);
                Click(serverListGo.transform.Find("AllServer/DragAreaParent(Clone)/DragArea/List/Table/item_0").gameObject);

                // 12001 → 12002: OnGlobalLogin shows the announcement.
                Assert.True(Pump(() => announceGo.activeSelf, 10f), "the announcement did not show after the global login");
                Click(announceGo.transform.Find("btn_startGame").gameObject);

                // Tap to start → gateway 10001 → 10002 → the player data → OnLoginToMainScreen → LoadLevel(1).
                EngineLoop.LevelBuilder = level => requested = level;
                GameObject register = screenGo.transform.Find("Register").gameObject;
                bool askedName = false;
                Click(screenGo.transform.Find("Login").gameObject);
                Assert.True(Pump(() => (askedName |= register.activeSelf) || requested >= 0, 20f), "no level was asked for after the gateway login");

                Assert.False(askedName);        // the seed's player has a name: no register screen
                Assert.Equal(1, requested);
                IPNetPlayer player = pNet.Instance.GetLocalPlayer();
                Assert.Equal((string)account["nick"], player.GetPlayerName());
                Assert.Equal((int)account["golds"], player.GetGolds());
                Assert.Equal((int)account["hero_level"], player.GetPlayerLevel());
            }
            finally
            {
                EngineLoop.LevelBuilder = builder;
                pNet.Instance.DisconnectAll();
                ((pNet)pNet.Instance).ResetState();
                GameServer.Program.Stop();
                EngineLoop.Step(Frame);
            }
        }
    }
}
