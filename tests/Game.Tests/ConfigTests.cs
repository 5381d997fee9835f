using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The shipped gameconfig bundle (Assets/StreamingAssets/assetbundles_android) loaded the way the game loads it:
    // VersionManager.Init reads _maintree.tip through OnlineUpgradeManager, InstanceWWW("gameconfig") opens the bundle,
    // and the four Conf assets are handed to GameConf and initialised, as StartScreen/SoldierJnDataController do.
    // The other tests read the shipped tables back through Conf's own lookups.
    [Collection("EngineLoop")]
    public class ConfigTests
    {
        const float Frame = 1f / 30f;
        static bool s_loaded;

        static void LoadShippedConfig()
        {
            // The bundle is loaded once per test run. The shared collection keeps the tests from
            // running this at the same time.
            if (s_loaded)
            {
                return;
            }
            // An existing OnlineUpgrade object is reused so there is only one manager.
            GameObject go = GameObject.Find("OnlineUpgrade");
            if (go == null)
            {
                go = new GameObject("OnlineUpgrade");
                go.AddComponent<OnlineUpgradeManager>();
            }
            VersionManager.Instance.Init();
            // 300 frames of 1/30 s caps the wait at 10 s of engine time. A failed load shows up as
            // a null WWW below.
            for (int i = 0; i < 300 && !(VersionManager.Instance.androidAssetOK && VersionManager.Instance.XmlLoaded); i++)
            {
                EngineLoop.Step(Frame);     // _maintree.tip, then config/LoginWord.txt and config/PrironorConfig.txt
            }
            WWW www = VersionManager.Instance.InstanceWWW("gameconfig");
            Assert.NotNull(www);
            for (int i = 0; i < 300 && !www.isDone; i++)
            {
                EngineLoop.Step(Frame);
            }
            // The error text is passed as the message so a failed load says why.
            Assert.True(string.IsNullOrEmpty(www.error), www.error);
            AssetBundle bundle = www.assetBundle;
            Conf conf = bundle.LoadAsync("GameConf".ToLower(), typeof(Conf)).asset as Conf;
            Conf2 conf2 = bundle.LoadAsync("GameConf2".ToLower(), typeof(Conf2)).asset as Conf2;
            Conf3 conf3 = bundle.LoadAsync("GameConf3".ToLower(), typeof(Conf3)).asset as Conf3;
            Conf4 conf4 = bundle.LoadAsync("GameConf4".ToLower(), typeof(Conf4)).asset as Conf4;
            Assert.NotNull(conf);
            Assert.NotNull(conf2);
            Assert.NotNull(conf3);
            Assert.NotNull(conf4);
            // The tables are handed over before Init, since Init links them to each other.
            GameConf.SetEditorConf(conf, conf2, conf3, conf4);
            GameConf.Instance.Init();
            s_loaded = true;
        }

        [Fact]
        public void ShippedGameConfig_LoadsThroughVersionManager_AndInitLinksTheTables()
        {
            LoadShippedConfig();
            Conf conf = GameConf.Instance;

            SoldierBaseAttributeTemplate archer = conf.GetSoldierBaseAttributeTemplateByID(1002);
            Assert.NotNull(archer);
            Assert.Equal(AttackType.FarAttack, archer.attack_type);
            Assert.Equal("Archer", new TotemString(archer.soldier_name_ID).GetSystemString());

            // Init grouped the level-up rows per soldier, in level order.
            SoldierLevelupAttributeTemplate[] levels = conf.GetSoldierLevelupAttributeTemplateArrayByID(1001);
            Assert.Equal(10, levels.Length);
            Assert.Equal(600, conf.GetSoldierLevelupAttributeTemplateByID(1001, 5).HP);
            // 700 experience lands on level 4 in the shipped level-up rows.
            Assert.Equal(4, conf.GetPropLevelAttrByExp(1001, 700).SoldierLevel);

            // Init filled the soldier series of a quest condition: the swordsman and its evolution.
            ConfQuest quest = conf.GetQuestByID(2);
            Assert.Equal(new List<int> { 1001, 1011 }, quest.m_listCompleteQuest[0].SerialIds);
            Assert.Same(quest, conf.GetQuestFromIndex(0, 1));

            // The shipped LoginWord.txt points the game's URLs at this machine.
            Assert.Equal("http://127.0.0.1:18080/version_check.php?from_id=", GlobalDef.CheckVersionURL);
            Assert.Equal("http://127.0.0.1:18080/login", conf.GetClientParam(13));
            // An id with no client parameter gives an empty string, not null.
            Assert.Equal(string.Empty, conf.GetClientParam(99));
            Assert.Equal(new[] { "badword", "cheat" }, GameConf.Conf2Instance.m_ConfMinGanCiTemplateClass.badwords);
        }

        [Fact]
        public void Finders_ReadSkillTiersEquipmentChainsAndRanks()
        {
            LoadShippedConfig();
            Conf conf = GameConf.Instance;

            // Skill levels map to tiers 1 (below 6), 2 (6 to 9) and 3 (10 and up).
            Assert.Equal(1, conf.GetSoldierSkillTemplateByIDAndLevel(103, 5).skill_level);
            Assert.Equal(2, conf.GetSoldierSkillTemplateByIDAndLevel(103, 7).skill_level);
            Assert.Equal(3, conf.GetSoldierSkillTemplateByIDAndLevel(103, 12).skill_level);
            // An unknown skill id gives null rather than a default tier.
            Assert.Null(conf.GetSoldierSkillTemplateByIDAndLevel(999, 1));
            Assert.Equal(new[] { 101, 102 }, conf.GetSoldierSkillIdBySoldierIdAndLevel(1001, 3));

            EquipEnhanceTemplate first = conf.GetEquipEnhanceTemplateByEquipID(300101);
            // The next enhance level is the next equip id in the chain, 300101 to 300102.
            EquipEnhanceTemplate second = conf.GetNextLevelEquipEnhanceTemplateByCurEquipID(first);
            Assert.Equal(300102, second.equipID);
            Assert.Equal(3, conf.GetEnhanceStoneCountByEquipEnhanceTemplate(conf.GetEquipEnhanceTemplateByEquipID(300103)));
            Assert.Equal(EQUIP_POSITION.POS_ARMOR, conf.GetEquipTemplateByEquipClassID(3002).equipPosition);

            Assert.Equal(ITEM_TYPE.IIT_Totem, conf.GetItemInfoTemplateByID(2003).m_ItemType);
            Assert.Null(conf.GetItemInfoTemplateByID(2999));
            Assert.Equal(3, conf.GetPvpRankTemplateByHonor(600).rank);
            Assert.Equal(2, conf.GetLootTemplateByID(2).m_rewardLevel);
        }

        [Fact]
        public void PveLevels_GroupPerLand_WithoutThePrologue()
        {
            LoadShippedConfig();
            GameConf.Instance.refrashNewAILevel();         // as the main screen does on entry
            // One list per land, 17 in all, with the prologue level left out of them.
            Assert.Equal(17, GameConf.m_listNewAiLevel.Length);
            Assert.Equal(new[] { 110101, 110102, 110103, 110104, 110105 }, GameConf.m_listNewAiLevel[0].ConvertAll(l => l.LevelRealID).ToArray());
            // A land may hold a single level.
            Assert.Equal(new[] { 110401 }, GameConf.m_listNewAiLevel[3].ConvertAll(l => l.LevelRealID).ToArray());
            Assert.Equal(1117, GameConf.m_listNewAiLevel[16][0].LandRealID);
            Assert.NotNull(GameConf.Instance.GetNewAILevelByID(uiAttachment.JUQING_LEVEL_ID));   // the prologue is still found by id
            Assert.Equal(5001, GameConf.Instance.GetMapIDByNewLevelID(1101, 110101));
        }

        [Fact]
        public void EquipSuit_ChecksQualityAttackAndDefenceTypes()
        {
            LoadShippedConfig();
            EquipItemError error;
            Assert.True(GameConf.IsEquipSuit(3001, 1001, out error));           // sword on the swordsman
            Assert.False(GameConf.IsEquipSuit(3001, 1002, out error));          // sword on the archer
            Assert.Equal(EquipItemError.EE_AttackType, error);
            Assert.False(GameConf.IsEquipSuit(3002, 1001, out error));          // leather on thick armour
            Assert.Equal(EquipItemError.EE_DefenceType, error);
            Assert.False(GameConf.IsEquipSuit(3003, 1002, out error));          // blue ring on a green soldier
            Assert.Equal(EquipItemError.EE_Quality, error);
        }

        [Fact]
        public void Texts_PickWeightedVariantsAndRandomNamesJoinBothLists()
        {
            LoadShippedConfig();
            HashSet<string> seen = new HashSet<string>();
            // 200 draws make it very unlikely that one weighted variant never appears, and the set
            // must hold exactly the two.
            for (int i = 0; i < 200; i++)
            {
                seen.Add(new TotemString(29000900).GetSystemString());
            }
            Assert.Equal(new HashSet<string> { "Welcome back, commander!", "Good to see you again, commander!" }, seen);
            // A colour argument wraps the text as [colour]text[-].
            Assert.Equal("[ff0000]Archer[-]", new TotemString(29001002, "ff0000").GetSystemString());
            Assert.Equal(string.Empty, new TotemString(99999999).GetSystemString());     // release build: unknown id is blank

            string name = GameConf.Instance.GatRandomPlayerName();
            // A random name is one first name followed by one second name.
            Assert.Contains(GameConf.Instance.m_ConfRandomNameTemplate.m_FirstNames, f => name.StartsWith(f));
            Assert.Contains(GameConf.Instance.m_ConfRandomNameTemplate.m_SecondNames, s => name.EndsWith(s));
        }
    }
}
