using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 23, a local PVE battle from start to result: the shipped gameconfig and map_5001 bundles, the battle
    // level's objects as stubs/Player builds level 3, and the game's own start: GameController.PreparePlayers,
    // the level's resources through ResManager, uiAttachment.RealStartGame (the battle level, its map placed by
    // GirdManager), FightHUD's countdown and GameController.StartGame; then frames until the game ends.
    [Collection("EngineLoop")]
    public class BattleRunTests
    {
        const float Frame = 1f / 30f;

        // Level 3 as stubs/Player/Program.cs builds it: "path | active | components".
        static readonly string[] BattleLevel =
        {
            "uiAttachment | 1 | uiAttachment",
            "UI Root (2D) | 1 | UIRoot",
            "UI Root (2D)/Camera | 1 | Camera, UICamera",
            "UI Root (2D)/Camera/Anchor/HUD_Panel | 1 | FightHUD",
            "UI Root (2D)/Camera/uiHud | 1 | uiHud",
            "UI Root (2D)/Camera/NotifyScreen | 1 | NotifyScreen",
            "UI Root (2D)/Camera/LoadingNotify | 1 | LoadingNotify",
            "ViewSetting | 1 |",
            "ViewSetting/Camera | 1 | Camera, UICamera",
            "CursorInfo | 1 | CursorInfo",
            "GirdMgr | 1 | GirdManager",
            "Factory | 1 | Factory",
            "Main Camera | 1 | Camera, AudioListener, CameraController, FollowCameraListener | MainCamera",
            "AudioClipUIRes | 1 |",
        };

        static void BuildBattleLevel(int level)
        {
            if (level != 3)
            {
                return;
            }
            HashSet<string> kept = new HashSet<string>();
            foreach (GameObject r in EngineLoop.Roots()) kept.Add(r.name);
            Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
            List<Component> scripts = new List<Component>();
            foreach (string line in BattleLevel)
            {
                string[] f = line.Split('|');
                string path = f[0].Trim();
                string[] names = path.Split('/');
                if (kept.Contains(names[0])) continue;
                GameObject go;
                if (!roots.TryGetValue(names[0], out go))
                {
                    go = new GameObject(names[0]);
                    EngineLoop.MarkPlaceholder(go);
                    roots[names[0]] = go;
                }
                if (names.Length > 1) go = go.transform.Find(path.Substring(names[0].Length + 1)).gameObject;
                foreach (string n in f[2].Split(','))
                {
                    if (n.Trim().Length > 0) scripts.Add(go.AddComponent(EngineLoop.FindType(n.Trim())));
                }
                if (f.Length > 3) go.tag = f[3].Trim();
            }
            foreach (Component c in scripts) EngineLoop.FillBlank(c);
        }

        static void LoadShippedConfig()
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
            AssetBundle bundle = www.assetBundle;
            GameConf.SetEditorConf((Conf)bundle.Load("gameconf", typeof(Conf)), (Conf2)bundle.Load("gameconf2", typeof(Conf2)),
                (Conf3)bundle.Load("gameconf3", typeof(Conf3)), (Conf4)bundle.Load("gameconf4", typeof(Conf4)));
            GameConf.Instance.Init();
        }

        [Fact]
        public void PveBattleOnMap5001_HeadquartersSendSoldiersDownTheRoad_TheyFight_AndTheGameEndsWithAResult()
        {
            LoadShippedConfig();
            if (uiAttachment.Instance == null)
            {
                new GameObject("uiAttachment").AddComponent<uiAttachment>();
            }
            System.Action<int> builder = EngineLoop.LevelBuilder;
            EngineLoop.LevelBuilder = BuildBattleLevel;
            try
            {
                RunBattle();
            }
            finally
            {
                Time.timeScale = 1f;
                EngineLoop.LevelBuilder = builder;
            }
        }

        static void RunBattle()
        {

            // The PVE screen's choice: level 1 of land 1101, on map 5001.
            GameController gc = GameController.Instance;
            gc.CurGameMode = GameMode.eGM_SinglePlayer;
            gc.gamePlayMode = GamePlayMode.eGPM_Normal;
            gc.LocalPlayer.CurrentMapId = 1101;
            gc.LocalPlayer.CurrentLevelId = 110101;
            NewAILevelTemplate level = GameConf.Instance.GetNewAILevelByLevelID(1101, 110101);
            gc.PreparePlayers(level.MapID);
            Assert.Equal(2, gc.MaxPlayers);
            // The signed-in player (level 1), whose hero's HP the login computes (LoginCallback.OnGetAllPlayerInfo).
            PNet.pNet.Instance.GetLocalPlayer().SetPlayerLevel(1);
            gc.LocalPlayer.ComputeSelfHeroHPByScience();

            // The level's resources (its map among them) through the loader, as the loading scene waits for them.
            Hashtable haveTo = null, optional = null;
            gc.CollectAllResInLevel(ref haveTo, ref optional, new Dictionary<string, List<string>>());
            List<string> res = new List<string>();
            foreach (string name in haveTo.Keys)
            {
                if (VersionManager.Instance.LocalResourceList.ContainsKey(name)) res.Add(name);   // the art not shipped is left out
            }
            ResManager.Instance.Init();
            bool loaded = false;
            ResManager.Instance.ForceStartDownloadItemGroup(res, 100);
            ResManager.Instance.AddGroupItemsListeners(new HLoaderListenerUnit("GameRes",
                (eHloaderEvent e, object[] p) => { loaded |= e == eHloaderEvent.eHLE_GroupDownloadComplete; }, res));
            for (int i = 0; i < 300 && !loaded; i++)
            {
                EngineLoop.Step(Frame);
            }
            Assert.True(loaded);

            // The battle level: the map places both headquarters and the road between them.
            NetEventManager.Instance.IsLocal = true;
            uiAttachment.Instance.StartCoroutine(uiAttachment.Instance.RealStartGame());
            for (int i = 0; i < 30 && Application.loadedLevel != 3; i++)
            {
                EngineLoop.Step(Frame);
            }
            Assert.Equal(3, Application.loadedLevel);
            HeadquarterController own = gc.GetHeaderquarter(0, 0);      // the player's, party 0, on the right
            HeadquarterController enemy = gc.GetHeaderquarter(1, 1);    // the AI's, party 1, on the left
            Assert.NotNull(own);
            Assert.NotNull(enemy);
            Assert.Equal(3, GirdManager.Mgr.GetNodeByID(1).m_arrChildren[0].m_arrChildren[0].m_pathNodeData.m_iNodeID);

            // FightHUD's countdown starts the game.
            for (int i = 0; i < 30 * 20 && gc.GameState != GameState.eGS_Playing; i++)
            {
                EngineLoop.Step(Frame);
            }
            Assert.Equal(GameState.eGS_Playing, gc.GameState);

            // The battle's clock (BehaviourMgr) runs on real time scaled by Time.timeScale, as the HUD's speed button
            // scales it: frames follow real time, twenty times faster. The AI's waves come out of its headquarters,
            // walk the road, and strike the player's headquarters (the player sends no soldiers) until it falls.
            Time.timeScale = 20f;
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0;
            int produced = 0;
            float furthest = 0f;
            while (!gc.IsGameOver() && clock.Elapsed.TotalSeconds < 25)
            {
                System.Threading.Thread.Sleep(5);
                double now = clock.Elapsed.TotalSeconds;
                EngineLoop.Step((float)(now - last));
                last = now;
                produced = Mathf.Max(produced, enemy.Soldiers.Count);
                foreach (SoldierController s in enemy.Soldiers)
                {
                    if (s != null) furthest = Mathf.Max(furthest, s.transform.position.x);
                }
            }
            Assert.True(produced >= 3);        // a wave every 4 s of the battle's time
            Assert.True(furthest > 30f);       // past the middle node of the road (x 30), up to the player's headquarters
            Assert.True(gc.IsGameOver());
            Assert.Equal(0, own.Hp);
            Assert.Equal(0, gc.FailedParty);   // the result: the player's side lost
            Assert.True(enemy.Hp > 0);
        }
    }
}
