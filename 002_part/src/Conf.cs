/*
 * Holds the game's configuration tables in one Unity ScriptableObject and answers lookups against
 * them. Each public field is a template container whose arrays come from the serialized asset.
 * Getters either scan an array in order, call TemplateFinder with one of the -1/0/1 compare
 * methods defined here, or read a dictionary held by a container. Init forwards to the Init of
 * seven containers, and many getters also read player state through GameController.Instance or
 * route through GameConf.Instance. A few tables are hard-coded arrays (AI strings, towers, a
 * horse, soldier speeds, the soldier state machine), and the combat helpers turn percentage rates
 * into rolls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

/// <summary>
/// Unity serializes the public fields, so the values saved in the asset replace these defaults on
/// load. Every container starts as a fresh empty instance, so a freshly created asset has non-null
/// containers before any data is filled in.
/// </summary>
public class Conf : ScriptableObject
{
	/// <summary>
	/// GetPowerRefreshTime reads element 0 of this container's array, so the asset must hold at
	/// least one general entry.
	/// </summary>
	public ConfGeneralInfoTemplate m_ConfGeneralInfoTemplate = new ConfGeneralInfoTemplate ();
	public ConfSoldierTemplate m_ConfSoldierTemplateClass = new ConfSoldierTemplate ();
	public ConfNPCTemplate m_ConfNPCTemplate = new ConfNPCTemplate ();
	public ConfHintSheetTemplate m_ConfHintSheetTemplate = new ConfHintSheetTemplate ();
	public ConfTutorialTemplate m_ConfTutorialTemplate = new ConfTutorialTemplate ();
	public ConfInGameGrowUpTemplate m_ConfInGameGrowUpTemplate = new ConfInGameGrowUpTemplate ();
	public ConfItemInfoTemplate m_ConfItemInfoTemplate = new ConfItemInfoTemplate ();
	public ConfSoldierSkillTemplate m_ConfSoldierSkillTemplate = new ConfSoldierSkillTemplate ();
	public ConfPlayerSkillTemplate m_ConfPlayerSkillTemplate = new ConfPlayerSkillTemplate ();
	public ConfLevelUpInfoTemplate m_ConfLevelUpInfoTemplate = new ConfLevelUpInfoTemplate ();
	public ConfSoldierSoundTemplate m_ConfSoldierSoundTemplate = new ConfSoldierSoundTemplate ();
	public ConfTrapTemplate m_ConfTrapTemplate = new ConfTrapTemplate ();
	/// <summary>
	/// The field name and the type name differ; GetTuTengHeChengInfoByID and
	/// GetSoldierUpgradeInfoBySoliderID both scan this container's
	/// m_SoldierTotemUpgradeInfoTemplates.
	/// </summary>
	public ConfSoldierTotemUpgradeInfoTemplate m_ConfTuTengHeChengInfoTemplate = new ConfSoldierTotemUpgradeInfoTemplate ();
	public ConfDollTemplate m_ConfDollTemplate = new ConfDollTemplate ();
	/// <summary>
	/// Despite the field name, this holds a ConfPlayerSkillUnlock;
	/// GetPlayerSkillUnlockInfoTemplateByType filters its m_TutorialPageInfoTemplates by nType.
	/// </summary>
	public ConfPlayerSkillUnlock m_TutorialPageInfoTemplate = new ConfPlayerSkillUnlock();
	public ConfErrorCodeTemplate m_ConfErrorCodeTemplate = new ConfErrorCodeTemplate ();
	public ConfHeroTemplate m_ConfHeroTemplate = new ConfHeroTemplate ();
	public ConfNPCHeroTemplate m_ConfNPCHeroTemplate = new ConfNPCHeroTemplate ();
	public ConfLootTemplate m_ConfLootTemplate = new ConfLootTemplate();
	public ConfNoticeTemplate m_ConfNoticeTemplate = new ConfNoticeTemplate ();
	public ConfGiftTemplate m_ConfGiftTemplate = new ConfGiftTemplate();
	public ConfMallTemplate m_ConfMallTemplate = new ConfMallTemplate();
	public ConfAILevelTemplate m_ConfAILevelTemplate = new ConfAILevelTemplate ();
	public ConfFuBenLevelTemplate m_ConfFuBenLevelTemplate = new ConfFuBenLevelTemplate ();
	public ConfWorldBossTemplate m_ConfWorldBossTemplate = new ConfWorldBossTemplate();
	public ConfLevelUnlockTemplate m_ConfLevelUnlockTemplate = new ConfLevelUnlockTemplate ();
	public ConfMainMapTemplate m_ConfMainMapTemplate = new ConfMainMapTemplate();
	public ConfLevelRewardTemplate m_ConfLevelRewardTemplate = new ConfLevelRewardTemplate();
	public ConfSoldierEvolutionTemplate m_SoldierEvolutionTemplate = new ConfSoldierEvolutionTemplate();
	public ConfPVPRewardTemplate m_ConfPVPRewardTemplate = new ConfPVPRewardTemplate ();
	public ConfContinuousRewardTemplate m_ConfContinuousRewardTemplate = new ConfContinuousRewardTemplate ();
	public ConfScienceInfoTemplate m_confScienceInfoTemplate = new ConfScienceInfoTemplate ();
	public ConfStoneInfoTemplate m_confStoneInfoTemplate = new ConfStoneInfoTemplate ();
	public ConfTaskTemplate m_confTaskTemplate = new ConfTaskTemplate ();
	public ConfChatCheckTemplate m_confChatCheckTemplate = new ConfChatCheckTemplate ();
    public ConfEquipTemplate m_confEquipTemplate = new ConfEquipTemplate();
	public ConfTutorialInfoTemplate m_ConfTutorialInfoTemplate = new ConfTutorialInfoTemplate();
	public ConfTrainerTemplate m_confTrainerTemplate = new ConfTrainerTemplate();
	public ConfTrainerSkillTemplate m_confTrainerSkillTemplate = new ConfTrainerSkillTemplate();
	public ConfQuestTemplate m_confQuestTemplate = new ConfQuestTemplate();
	public ConfPowerSpringTemplate m_conf_power_spring_template = new ConfPowerSpringTemplate();
	public ConfOfflinePvpTemplate m_conf_offline_pvp_template = new ConfOfflinePvpTemplate();
	public ConfTextMainTemplate m_confTextMainTemplate = new ConfTextMainTemplate();
	public ConfRecipeInfoTemplate m_ConfRecipeInfoTemplate = new ConfRecipeInfoTemplate();
	public ConfTotemInfoTemplate m_ConfTotemInfoTemplate = new ConfTotemInfoTemplate();
	public ConfTrainningPosUnlockTemplate m_ConfTrainningPosUnlockTemplate = new ConfTrainningPosUnlockTemplate();
	public ConfStoryTemplate m_conf_story_template = new ConfStoryTemplate();
	public ConfUnlockMoudleTemplate m_ConfUnlockMoudleTemplate = new ConfUnlockMoudleTemplate();
	public ConfBossInfoTemplate m_ConfBossInfoTemplate = new ConfBossInfoTemplate();
	public ConfPvpHonorRankTemplate m_conf_honor_rank_template = new ConfPvpHonorRankTemplate();
	public ConfRandomNameTemplate m_ConfRandomNameTemplate = new ConfRandomNameTemplate();
	public ConfQualifyingTemplate m_ConfQualifyingTemplate = new ConfQualifyingTemplate();
	/// <summary>
	/// Read positionally by GetClientParam, so the order of entries in the asset decides which
	/// value each index returns.
	/// </summary>
	public ConfClientParamTemplate m_ConfClientParamTemplate = new ConfClientParamTemplate();
	public ConfTotemTutorialTemplate m_ConfTotemTutorialTemplate = new ConfTotemTutorialTemplate();
	/// <summary>
	/// Its m_dicDollDefine dictionary is keyed by soldier id and is read by
	/// GetSoldierDollConfigByID and GetDollSize; Init also calls this container's Init.
	/// </summary>
	public ConfDollDefineTemplate m_ConfDollDefineTemplate = new ConfDollDefineTemplate();
	
	//战斗内AI配置
	public AiConfig[] m_aiConfig = {
		new AiConfig( new string[]{"ID = 0",
							"STATE = SoldierStateUnits",
							"TRANS = SoldierTransitions",
							"CELUE = 10001"})
		};
	/// <summary>
	/// Starts as an empty array and is exposed unchanged through AIPlayerActions.
	/// </summary>
	private string[] m_aiPlayerActions = { };
	/// <summary>
	/// Each non-empty entry is a line of space-separated key/value tokens for one party. Party 0
	/// and party 1 carry identical values, and the third entry is an empty string, so any reader of
	/// AIHQActions sees three entries with the last one blank.
	/// </summary>
	public string[] m_aiHQActions =
	{
		"party 0 pertime 5.0 moneyadded 50 originmoney 700 HP 3500",
		"party 1 pertime 5.0 moneyadded 50 originmoney 700 HP 3500",
		"",
	};
	
	/// <summary>
	/// Returns the value at a position in the client parameter array. Example with 3 entries: index
	/// 2 returns the third value, while index 3 fails the length check, logs an error and returns
	/// an empty string.
	/// </summary>
	public string GetClientParam(int index)
	{
		int arrayCount = m_ConfClientParamTemplate.m_ConfClientParam.Length;
		if(arrayCount > index)
		{
			return m_ConfClientParamTemplate.m_ConfClientParam[index].value;
		}
		else
		{
			HLog.LogError(index + " is overflow array ");
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Lazily loads the name table on the first call and then draws a name. The branch depends on
	/// m_isInit, which this method doesn't set itself, so the reseed runs whenever the flag reads
	/// false.
	/// </summary>
	public string GatRandomPlayerName()
	{
		if(!m_ConfRandomNameTemplate.m_isInit)
		{
			m_ConfRandomNameTemplate.InitNames();
			// Reseeds Unity's global random generator, which affects every later
			// UnityEngine.Random call in the game. The long tick count is cast to int, keeping
			// only its low 32 bits, before being converted to float and floored.
			UnityEngine.Random.seed = Mathf.FloorToInt 
				((float)(int)System.DateTime.Now.Ticks);
		}
		return m_ConfRandomNameTemplate.GetRandomName();
	}
	
	//-----训练位系统------
	protected int compareTrainningPosUnlockInfoTemplate(TrainningPosUnlockInfo temp, int iPos)
	{
		if (temp.m_ID < iPos)
		{
			return -1;
		}
		if (temp.m_ID > iPos)
		{
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Keeps config order and returns an empty list, never null, when no slot uses the given unlock
	/// type.
	/// </summary>
	public List<TrainningPosUnlockInfo> GetTrainingPosUnlockByUnlock(SlotUnlockType unlockType)
	{
		List<TrainningPosUnlockInfo> result = new List<TrainningPosUnlockInfo>();
		foreach(TrainningPosUnlockInfo info in m_ConfTrainningPosUnlockTemplate.m_TrainningPosUnlockInfo)
		{
			if(info.m_unlockType == unlockType)
			{
				result.Add(info);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Finds the cheapest training slot the player doesn't own yet that can be bought with money.
	/// Owned ids come from the local player's slot list; a config entry qualifies only if its id is
	/// absent from that list and its m_moneyValue is positive. Returns null when nothing qualifies.
	/// </summary>
	public TrainningPosUnlockInfo GetCanForceUnlockPos()
	{
		var list = new List<int>();
		var slotList = new List<TrainerSlotInfo>();
		// Requires GameController.Instance.LocalPlayer and its PNetPlayer to be set, since the
		// slot list is read through them with no null checks.
		slotList.AddRange(GameController.Instance.LocalPlayer.PNetPlayer.GetTrainerSlotList());
		foreach(TrainerSlotInfo info in slotList)
		{
			HLog.Log("-----add info = "+info.slot_id);
			list.Add(info.slot_id);
		}
		
		TrainningPosUnlockInfo temp = null;
		foreach(TrainningPosUnlockInfo dataInfo in m_ConfTrainningPosUnlockTemplate.m_TrainningPosUnlockInfo)
		{
			HLog.Log("--------foreach info = "+dataInfo.m_ID+" money = "+dataInfo.m_moneyValue);		
			// Because only positive-price entries pass this filter, temp is always either null or
			// positive-priced, so in practice the second branch below only fires when temp is
			// still null.
			if(!list.Contains(dataInfo.m_ID) && dataInfo.m_moneyValue > 0)
			{
				// The returned object is a new TrainningPosUnlockInfo built from the config entry
				// rather than the config entry itself.
				TrainningPosUnlockInfo inf = new TrainningPosUnlockInfo(dataInfo);
				// A candidate replaces the current pick only when strictly cheaper, so ties keep
				// the earlier entry. Example: owned {1,2}; slots 3 cost 100, 4 cost 50, 5 cost 50;
				// the result is slot 4.
				if(temp != null && temp.m_moneyValue > 0 && temp.m_moneyValue > inf.m_moneyValue)
				{
					temp = inf;
				}
				else if(temp == null || (temp != null && temp.m_moneyValue <= 0 && inf.m_moneyValue > 0))
				{
					temp = inf;
				}
			}
		}		
		return temp;
	}
	//-----训练位通用规则------end--
	
	
	//------世界BOSS-------
	public BossInfoTemplate GetBossInfoTemplateByID(int id)
	{
		// Delegates to TemplateFinder with compareBossInfoTemplate, which orders entries by m_id.
		return TemplateFinder.FindItemByID<BossInfoTemplate>(m_ConfBossInfoTemplate.m_BossInfoTemplate,
			new TemplateCompare<BossInfoTemplate>(compareBossInfoTemplate), id);
	}
	//------------
	public BossInfoTemplate GetBossInfoTemplateByBOSSID(int id)
	{
		BossInfoTemplate Tempdata = null;
		for(int i = 0;i < m_ConfBossInfoTemplate.m_BossInfoTemplate.Length;i++)
		{
			if(m_ConfBossInfoTemplate.m_BossInfoTemplate[i].m_id == id)
			{
				Tempdata =  m_ConfBossInfoTemplate.m_BossInfoTemplate[i];
			}
		}
		return Tempdata;
	}
	//------------
	
	public SoldierEvolutionTemplate GetSoldierEvolutionTemplateByBOSSID(int id)
	{
		// Scans all evolution entries without breaking and keeps the last one whose
		// SoldierEvolutionId equals id, or null.
		SoldierEvolutionTemplate Tempdata = null;
		for(int i = 0; i < m_SoldierEvolutionTemplate.m_SoldierEvolutionTemplates.Length; i++)
		{
			if(m_SoldierEvolutionTemplate.m_SoldierEvolutionTemplates[i].SoldierEvolutionId == id)
			{
				Tempdata =  m_SoldierEvolutionTemplate.m_SoldierEvolutionTemplates[i];
			}
		}
		return Tempdata;
	}
	
	public SoldierEvolutionTemplate GetSoldierEvolutionTemplateByEvolutionId(int evolution_id)
	{
		// Same matching as the method above: the last entry whose SoldierEvolutionId equals
		// evolution_id, or null when none match.
		SoldierEvolutionTemplate Tempdata = null;
		for(int i = 0; i < m_SoldierEvolutionTemplate.m_SoldierEvolutionTemplates.Length; i++)
		{
			if(m_SoldierEvolutionTemplate.m_SoldierEvolutionTemplates[i].SoldierEvolutionId == evolution_id)
			{
				Tempdata =  m_SoldierEvolutionTemplate.m_SoldierEvolutionTemplates[i];
			}
		}
		return Tempdata;
	}
	
	/// <summary>
	/// Orders BossInfoTemplate entries by m_id for GetBossInfoTemplateByID.
	/// </summary>
	protected int compareBossInfoTemplate(BossInfoTemplate temp, int id)
	{
		if (temp.m_id < id)
		{
			return -1;
		}
		if (temp.m_id > id)
		{
			return 1;
		}
		return 0;
	}
	
	#region --------------AILevelWaveStrategyTemplate
	public AILevelWaveStrategyTemplate GetAILevelWaveStrategyTemplateByID(int id)
	{
		// Looks up a wave strategy by ID through TemplateFinder and
		// compareAILevelWaveStrategyTemplate.
		return TemplateFinder.FindItemByID<AILevelWaveStrategyTemplate>(m_ConfAILevelTemplate.m_AILevelWaveStrategyTemplates,
			new TemplateCompare<AILevelWaveStrategyTemplate>(compareAILevelWaveStrategyTemplate), id);
	}
	#endregion
	
	// ------------------ Trainer (新训练师系统的配置) -----------------
	public TrainerTemplate GetTrainerInfoByID(int id)
	{
		// Looks up a trainer by ID through TemplateFinder and compareTrainerTemplate.
		return TemplateFinder.FindItemByID<TrainerTemplate>(m_confTrainerTemplate.m_trainerTemplates,
			new TemplateCompare<TrainerTemplate>(compareTrainerTemplate), id);
	}
	
	/// <summary>
	/// Linear scan that returns the first trainer whose getType equals trainerType, or null; later
	/// trainers of the same type are never returned.
	/// </summary>
	public TrainerTemplate GetTrainerInfoByTrainerType(int trainerType)
	{
		foreach(TrainerTemplate trainer in m_confTrainerTemplate.m_trainerTemplates)
		{
			if(trainer.getType == trainerType)
			{
				return trainer;
			}
		}
		return null;
	}
	// -----------------------
	public TrainerSkillTemplate GetTrainerSkillByID(int skillID)
	{
		// Looks up a trainer skill by m_ID through TemplateFinder and compareTrainerSkillTemplate.
		return TemplateFinder.FindItemByID<TrainerSkillTemplate>(m_confTrainerSkillTemplate.m_trainerSkillTemplates,
			new TemplateCompare<TrainerSkillTemplate>(compareTrainerSkillTemplate), skillID);
	}
	
	protected int compareTrainerSkillTemplate(TrainerSkillTemplate temp, int Id)
	{
		if (temp.m_ID < Id)
		{
			return -1;
		}
		if (temp.m_ID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	protected int compareTrainerTemplate(TrainerTemplate temp, int Id)
	{
		if (temp.ID < Id)
		{
			return -1;
		}
		if (temp.ID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	protected int compareAILevelWaveStrategyTemplate(AILevelWaveStrategyTemplate temp, int Id)
	{
		if (temp.ID < Id)
		{
			return -1;
		}
		if (temp.ID > Id)
		{
			return 1;
		}
		return 0;
	}
	// ---------------
	
	#region Tutorial
	public TutorialInfoTemplate GetTutorialInfoByID(TUTORIAL_STEP id)
	{
		// Compares each StepID with the enum's integer value and returns the first match or null.
		for(int index = 0; index < m_ConfTutorialInfoTemplate.m_tutorialInfoTemplates.Length; index ++)
		{
			if(m_ConfTutorialInfoTemplate.m_tutorialInfoTemplates[index].StepID == (int)id)
			{
				return m_ConfTutorialInfoTemplate.m_tutorialInfoTemplates[index];
			}
		}
		return null;
	}
	#endregion
	
	/// <summary>
	/// Builds a fixed five-slot reward array from the loot table linked to the reward template for
	/// this level. rewardLevel is written only when the loot table is found. Example: a loot table
	/// with 3 rewards gives [r0, r1, r2, null, null]; one with 7 rewards gives only the first five.
	/// </summary>
	public LootTemplate.Reward[] GetPVPRewardByLevel(int level, ref int rewardLevel)
	{
		// Resolved through GameConf.Instance rather than this object's own tables; a null result
		// ends the method with null and leaves rewardLevel untouched.
		PVPRewardTemplate rewardTemplate
			= GameConf.Instance.GetPvPRewardTemplateByVipLevel(level);
		if(rewardTemplate == null)
		{
			return null;
		}
		
		LootTemplate lootTemplate = GameConf.Instance.GetLootTemplateByID(rewardTemplate.lootID);
		if(lootTemplate != null)
		{
			rewardLevel = lootTemplate.m_rewardLevel;
			LootTemplate.Reward[] rewards = new LootTemplate.Reward[5];
			for(int i = 0; i < rewards.Length; i ++)
			{
				if(i < lootTemplate.rewards.Length)
				{
					LootTemplate.Reward reward = lootTemplate.rewards[i];
					rewards[i] = reward;
				}
			}
			return rewards;
		}
		return null;
		
	}
	
	/// <summary>
	/// Same five-slot layout as GetPVPRewardByLevel, but the template is picked by position. Level
	/// is 1-based: level 1 reads element 0, so level must lie between 1 and the array length, since
	/// the access below is not bounds-checked.
	/// </summary>
	public LootTemplate.Reward[] GetPVPEliteRewardByLevel(int level, ref int rewardLevel)
	{
		level --;
		PVPEliteRewardTemplate rewardTemplate
			= m_ConfPVPRewardTemplate.m_PVPEliteRewardTemplates[level];
		if(rewardTemplate == null)
		{
			return null;
		}
		
		LootTemplate lootTemplate = GameConf.Instance.GetLootTemplateByID(rewardTemplate.lootID);
		if(lootTemplate != null)
		{
			rewardLevel = lootTemplate.m_rewardLevel;
			LootTemplate.Reward[] rewards = new LootTemplate.Reward[5];
			for(int i = 0; i < rewards.Length; i ++)
			{
				if(i < lootTemplate.rewards.Length)
				{
					LootTemplate.Reward reward = lootTemplate.rewards[i];
					rewards[i] = reward;
				}
			}
			return rewards;
		}
		return null;		
	}

	/// <summary>
	/// Picks up to five distinct rewards at random from the loot table linked to a level's
	/// first-clear or repeat-clear reward. Returns null when the level has no reward template, when
	/// the template's LevelID differs from the level asked for, or when the loot table is missing.
	/// </summary>
	public LootTemplate.Reward[] GetRandomRewardByLevel(int level,
	                                                    bool isFirstRaid,
	                                                    ref int rewardLevel)
	{
		HLog.LogError("  level : " + level);
		NewAILevelTemplate AILevel = GameConf.Instance.GetNewAILevelByID(level);
		
		LevelRewardTemplate rewardTemplate = GameConf.Instance.GetLevelRewardByLevelID(level);
		if (rewardTemplate == null || rewardTemplate.LevelID != level)
		{
			HLog.LogError("--------- Conf GetRandomRewardByLevel, can not find reward template for level " + level);
			return null;
		}
		
		// isFirstRaid chooses firstRewardID; otherwise reWinRewardID is used.
		int lootId = isFirstRaid ? rewardTemplate.firstRewardID : rewardTemplate.reWinRewardID;
		// Seeding with the gateway server time makes the draw reproducible: two calls made with
		// the same server time produce the same reward order.
		System.Random random = new System.Random(GameController.Instance.GetCurrentGatewayServerTime());
		LootTemplate lootTemplate = GameConf.Instance.GetLootTemplateByID(lootId);
		if(lootTemplate == null)
		{
			return null;
		}
		rewardLevel = lootTemplate.m_rewardLevel;
		
		LootTemplate.Reward[] result = new LootTemplate.Reward[5];
		HashSet<int> usedIndexes = new HashSet<int>();
		// Up to five distinct reward indices are drawn. When the loot table has fewer rewards,
		// the trailing slots stay null.
		for(int i = 0; i < result.Length && i < lootTemplate.rewards.Length; i ++)
		{
			// The retry loop always ends, because the outer loop runs at most as many times as
			// there are rewards, so an unused index remains on every pass. Example: with 3
			// rewards, 3 distinct indices are drawn in random order.
			int randomIndex = random.Next(0, lootTemplate.rewards.Length);
			while(usedIndexes.Contains(randomIndex))
			{
				randomIndex = random.Next(0, lootTemplate.rewards.Length);
			}
			result[i] = lootTemplate.rewards[randomIndex];
			usedIndexes.Add(randomIndex);
		}
		
		return result;
	}
	//------------------------体力刷新时间
	public int GetPowerRefreshTime()
	{
		// Reads only the first general-info entry, so an empty array throws here.
		return m_ConfGeneralInfoTemplate.m_general_conf_info[0].m_power_refresh_time;
	}
	
	/// <summary>
	/// Not filled anywhere in this class; the setter replaces the whole dictionary, and the getter
	/// hands out the live instance.
	/// </summary>
	private Dictionary<int, List<PNet.TavernItemInfo>> m_unlock_soldier_list = new Dictionary<int, List<PNet.TavernItemInfo>>();
	public Dictionary<int, List<PNet.TavernItemInfo>> UnlockSoldiers
	{
		get{return m_unlock_soldier_list;}
		set{m_unlock_soldier_list = value;}
	}
	
	/// <summary>
	/// Lazily filled cache behind PlayerJinengTemplateUnlockList.
	/// </summary>
	private List<PlayerJinengTemplate> m_player_jineng_template_unlock_list = new List<PlayerJinengTemplate>();
	/// <summary>
	/// Lazily filled cache behind UnlockGifts, keyed by the player level a skill needs.
	/// </summary>
	private Dictionary<int, List<PlayerJinengTemplate>> m_unlock_gift_list = new Dictionary<int, List<PlayerJinengTemplate>>();
	/// <summary>
	/// Groups the unlockable skills by player_level_needed on the first read that finds the cache
	/// empty. Example: A needs level 5, B needs 5, C needs 10 gives {5: [A, B], 10: [C]}. If the
	/// source list is empty the grouping is retried on every read and stays empty.
	/// </summary>
	public Dictionary<int, List<PlayerJinengTemplate>> UnlockGifts
	{
		get
		{
			if(m_unlock_gift_list.Count == 0)
			{
				for(int i = 0; i < PlayerJinengTemplateUnlockList.Count; i++)
				{
					PlayerJinengTemplate temp = PlayerJinengTemplateUnlockList[i];
					int player_level_require = temp.player_level_needed;
					if(!m_unlock_gift_list.ContainsKey(player_level_require))
					{
						m_unlock_gift_list.Add(player_level_require, new List<PlayerJinengTemplate>());
					}
					m_unlock_gift_list[player_level_require].Add(temp);
				}
			}
			return m_unlock_gift_list;
		}
	}
	/// <summary>
	/// Built once from the player skill table and then reused. If no template passes the filter,
	/// the list stays empty and the scan is repeated on each read.
	/// </summary>
	public List<PlayerJinengTemplate> PlayerJinengTemplateUnlockList
	{
		get
		{
			if(m_player_jineng_template_unlock_list.Count == 0)
			{
				for (int index = 0; index < m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length; index++)
				{
					PlayerJinengTemplate player_jineng_template 
						= m_ConfPlayerSkillTemplate.m_PlayerJinengTems[index];
					
					// 只有一级且不是难民才能显示
					if(player_jineng_template.Level == 1 && player_jineng_template.classID > 2100)
					{
						m_player_jineng_template_unlock_list.Add(player_jineng_template);
					}
				}	
			}
			return m_player_jineng_template_unlock_list;
		}
	}
	//---------------------------------------
	public string RandomHints
	{
		get
		{
			if(m_ConfHintSheetTemplate.m_HintSheetTemplates != null
				&& 0 < m_ConfHintSheetTemplate.m_HintSheetTemplates.Length)
			{
				int ramdonIndex = UnityEngine.Random.Range(0, m_ConfHintSheetTemplate.m_HintSheetTemplates.Length);
				return new TotemString(m_ConfHintSheetTemplate.m_HintSheetTemplates[ramdonIndex].m_content_ID).GetSystemString();
			}
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Prepares seven containers in a fixed order; GetSoldierDollConfigByID, GetDollSize and the
	/// soldier, equip, skill, trap, quest and NPC lookups read those containers.
	/// </summary>
	public void Init()
	{
		HLog.Log ("[Devon] Enter Init!");
		m_ConfSoldierTemplateClass.Init ();
		m_confEquipTemplate.Init ();
		m_ConfSoldierSkillTemplate.Init ();
		m_ConfTrapTemplate.Init ();
		m_confQuestTemplate.Init ();
		m_ConfDollDefineTemplate.Init ();
		m_ConfNPCTemplate.Init();
		
	}
	
	/// <summary>
	/// Returns the stored array itself, so a caller that changes elements changes them for every
	/// later reader.
	/// </summary>
	public AiConfig[] AiConfigs
	{
		get
		{
			return m_aiConfig;
		}
	}
	
	/// <summary>
	/// Returns the stored array itself; it starts empty.
	/// </summary>
	public string[] AIPlayerActions
	{
		get
		{
			return m_aiPlayerActions;
		}
	}
	
	/// <summary>
	/// Returns the stored array itself, including its empty last entry.
	/// </summary>
	public string[] AIHQActions
	{
		get
		{
			return m_aiHQActions;
		}
	}
	
	public playTimeBuyTemplate GetPlayTimeBuyTemplateByCount(int nCount)
	{
		return null;
	}
	
	public playForceEnterTemplate GetPlayerForceEnterTemplateByTimes(int iTimes)
	{
		// Returns the first force-enter entry whose m_nTimes equals iTimes, or null.
		foreach(playForceEnterTemplate temp in m_ConfAILevelTemplate.m_PlayerForceEnterTemplates)
		{
			if(temp.m_nTimes == iTimes)
			{
				return temp;
			}
		}
		return null;
	}
	
	public AILevelTemplate GetAILevelByLevelID(int landid, int id)
	{		
		return null;
	}
	
	public NewAILevelTemplate GetNewAILevelByLevelID(int landid, int id)
	{
		// Both the land id and the level id must match; the first such template is returned, or
		// null.
		foreach(NewAILevelTemplate temp in m_ConfAILevelTemplate.m_NewAILevelTemplates)
		{
			if(temp.LandRealID == landid && temp.LevelRealID == id)
			{
				return temp;
			}
		}
		return null;
	}
	
	public NewAILevelTemplate GetNewAILevelByID(int id)
	{
		int i = 0;
		// Matches on LevelRealID alone, ignoring the land, and returns the first template found or
		// null.
		foreach(NewAILevelTemplate temp in m_ConfAILevelTemplate.m_NewAILevelTemplates)
		{
			if (temp.LevelRealID == id)
			{
				return temp;
			}
		}
		return null;
	}
	
	public NewAILevelTemplate GetNewAILevelByIndex(int index)
	{
		
		// Direct index with no bounds check, so the caller must pass an index within the template
		// array.
		return m_ConfAILevelTemplate.m_NewAILevelTemplates[index];
	}
	
	/// <summary>
	/// Rebuilds the static per-land level lists in GameConf.m_listNewAiLevel. All 17 slots are
	/// replaced with new lists first, so GameConf.m_listNewAiLevel must have at least 17 slots, and
	/// earlier contents are dropped.
	/// </summary>
	public void refrashNewAILevel()
	{
		for (int i = 0;i < 17;i ++)
		{
			GameConf.m_listNewAiLevel[i]= new List<NewAILevelTemplate>();
		}
		foreach(NewAILevelTemplate temp in m_ConfAILevelTemplate.m_NewAILevelTemplates)
		{
			// Each template goes into slot LandIndex - 1, so LandIndex must be 1 to 17. The
			// Contains check stops the same template object from being added twice, and one
			// specific LevelRealID is always left out.
			if(!GameConf.m_listNewAiLevel[temp.LandIndex - 1].Contains(temp) && temp.LevelRealID != 110400)
			{
				GameConf.m_listNewAiLevel[temp.LandIndex - 1].Add(temp);
				HLog.Log ("=============================312123=========================");
			}
				
		}
		
	}
	
	/// <summary>
	/// Counts new AI levels per land for five lands. Templates with LandIndex 0 or below are
	/// skipped, and LandIndex must not exceed 5. Example: LandIndex values [1, 1, 2, 0] give [2, 1,
	/// 0, 0, 0].
	/// </summary>
	public int[] GetNewAILevelNumArr()
	{
		int[] returnNum = new int[5];
		for (int i = 0;i < 5;i++)
		{
			returnNum[i] = 0;
		}
		foreach(NewAILevelTemplate temp in m_ConfAILevelTemplate.m_NewAILevelTemplates)
		{
			if(temp.LandIndex > 0)
			{
				returnNum[temp.LandIndex - 1] ++;
			}
		}
		return returnNum;
	}
	
	public int GetMapIDByLevelID(int landid, int id)
	{
		AILevelTemplate AILevel = null;
		return GetMapIDByAILevel(AILevel);
	}
	
	/// <summary>
	/// Finds the template matching both land and level id, then resolves its map through
	/// GetMapIDByNewAILevel; with no match, null is passed on and a random two-player map is
	/// chosen.
	/// </summary>
	public int GetMapIDByNewLevelID(int landid, int id)
	{
		NewAILevelTemplate newAILevel = null;
		foreach(NewAILevelTemplate temp in m_ConfAILevelTemplate.m_NewAILevelTemplates)
		{
			if(temp.LandRealID == landid && temp.LevelRealID == id)
			{
				newAILevel = temp;
				break;
			}
		}
		return GetMapIDByNewAILevel(newAILevel);
	}
	
	/// <summary>
	/// With a level given, returns its MapID only if a logic level with that id and m_iMaxPlayer of
	/// 2 exists, otherwise -1, with no random fallback. With null, picks a random start and walks
	/// the logic levels once in a circle, returning the first two-player map found or -1.
	/// </summary>
	public int GetMapIDByAILevel(AILevelTemplate AILevel)
	{
		int id = -1;
		if(AILevel != null)
		{
			foreach(ConfLogicLevel temp in m_ConfLogicLevelTemplates.m_ConfLogicLevel)
			{
				if(temp.m_iLeveID == AILevel.MapID && temp.m_iMaxPlayer == 2)
				{
					id = AILevel.MapID;
					break;
				}
			}
		}
		else if(AILevel == null && m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length > 0)
		{
			int randomindex = InGameTools.SelfRandomRange(0, m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length - 1);
			for(int i = 0; i < m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length; i++)
			{
				
				if(m_ConfLogicLevelTemplates.m_ConfLogicLevel[randomindex].m_iMaxPlayer == 2)
				{
					id = m_ConfLogicLevelTemplates.m_ConfLogicLevel[randomindex].m_iLeveID;
					break;
				}
				
				// The modulo wraps the walk back to index 0, so every logic level is checked
				// exactly once. Example: 4 levels, start 2, max players [4, 2, 4, 4] checks
				// indices 2, 3, 0, 1 and returns level 1's id.
				randomindex = (randomindex + 1) % m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length;
			}			
		}
		
		return id;
	}
	
	/// <summary>
	/// Same resolution as GetMapIDByAILevel, applied to a NewAILevelTemplate: a given level needs a
	/// matching two-player logic level or yields -1, and null triggers the circular random search.
	/// </summary>
	public int GetMapIDByNewAILevel(NewAILevelTemplate NewAILevel)
	{
		int id = -1;
		if(NewAILevel != null)
		{
			foreach(ConfLogicLevel temp in m_ConfLogicLevelTemplates.m_ConfLogicLevel)
			{
				if(temp.m_iLeveID == NewAILevel.MapID && temp.m_iMaxPlayer == 2)
				{
					id = NewAILevel.MapID;
					break;
				}
			}
		}
		else if(NewAILevel == null && m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length > 0)
		{
			int randomindex = InGameTools.SelfRandomRange(0, m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length - 1);
			for(int i = 0; i < m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length; i ++)
			{
				
				if(m_ConfLogicLevelTemplates.m_ConfLogicLevel[randomindex].m_iMaxPlayer == 2)
				{
					id = m_ConfLogicLevelTemplates.m_ConfLogicLevel[randomindex].m_iLeveID;
					break;
				}
				
				// Wrapping index for the single circular pass; see the example on
				// GetMapIDByAILevel.
				randomindex = (randomindex + 1) % m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length;
			}			
		}
		
		return id;
	}
	
	/// <summary>
	/// True when num equals any configured SWave; AILevel must be non-null, since its SpecialWaves
	/// array is read without a check.
	/// </summary>
	public bool isSpecialWave(int num, AILevelTemplate AILevel)
	{
		for(int i =0; i < AILevel.SpecialWaves.Length; i++)
		{
			if(num == AILevel.SpecialWaves[i].SWave)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the SWavePara of the first matching special wave, or 0. A caller can't tell a
	/// missing wave from a configured parameter of 0; isSpecialWave answers that.
	/// </summary>
	public int GetSpecialWavePara(int num, AILevelTemplate AILevel)
	{
		for(int i =0; i < AILevel.SpecialWaves.Length; i++)
		{
			if(num == AILevel.SpecialWaves[i].SWave)
			{
				return AILevel.SpecialWaves[i].SWavePara;
			}
		}
		return 0;
	}

	/// <summary>
	/// Matches num against BossWavePara and returns that BossWave entry or null; AILevel must be
	/// non-null.
	/// </summary>
	public BossWave TryGetBossWave(int num, AILevelTemplate AILevel)
	{
		for(int i = 0; i < AILevel.BossWaves.Length; i++)
		{
			if(num == AILevel.BossWaves[i].BossWavePara)
			{
				return AILevel.BossWaves[i];
			}
		}
		return null;
	}


	public LevelUnlockTemplate GetUnlockTemplateByID(int id)
	{
		// Linear scan; the first template whose ID matches wins, otherwise null.
		for(int i =0; i < m_ConfLevelUnlockTemplate.m_LevelUnlockTemplates.Length; i++)
		{
			if(m_ConfLevelUnlockTemplate.m_LevelUnlockTemplates[i].ID == id)
			{
				return m_ConfLevelUnlockTemplate.m_LevelUnlockTemplates[i];
			}
		}
		return null;
	}

	public LevelRewardTemplate GetLevelRewardByLevelID(int id)
	{
		// Returns the first reward template with a matching LevelID, or null.
		foreach(LevelRewardTemplate temp in m_ConfLevelRewardTemplate.m_LevelRewardTemplates)
		{
			if(temp.LevelID == id)
			{
				return temp;
			}
		}
		return null;
	}

	/// <summary>
	/// Declared here rather than with the other containers, but as a public field it is serialized
	/// and initialized like them.
	/// </summary>
	public ConfCommonTutorialTemplate m_ConfCommonTutorialTemplate = new ConfCommonTutorialTemplate();
	public ConfCommonTutorial GetCommonTutorialByID(int ID)
	{
		// Returns the first common tutorial whose ID matches, or null.
		for(int i = 0; i < m_ConfCommonTutorialTemplate.m_commonTutorialTemplates.Length; i++)
		{
			if(ID == m_ConfCommonTutorialTemplate.m_commonTutorialTemplates[i].ID)
			{
				return m_ConfCommonTutorialTemplate.m_commonTutorialTemplates[i];
			}
		}

		return null;
	}

	/// <summary>
	/// All three keys (PVP mode, win count, score level) must match the same entry. On no match it
	/// logs an error and returns 0, so 0 doubles as "not found".
	/// </summary>
	public int GetContionousRewardHintsID(int pvp_type, int winTimes, int rank)
	{
		for (int i = 0; i < m_ConfContinuousRewardTemplate.m_ContinuousRewardTemplates.Length; i++)
		{
			ContinuousRewardTemplate temp = m_ConfContinuousRewardTemplate.m_ContinuousRewardTemplates[i];
			if (temp.PVPMode == pvp_type && temp.winTimes == winTimes && temp.socreLevel == rank)
			{
				return temp.contionousRewardHintsID;
			}
		}

		HLog.LogError("GetContionousRewardHintsID: GetContionousRewardHintsID, no match result for pvp_type " 
		         + pvp_type + ", win times " + winTimes + ", rank "+rank);
		return 0;
	}

	/// <summary>
	/// Same three-key match as GetContionousRewardHintsID, returning giftID, or 0 after logging an
	/// error.
	/// </summary>
	public int GetContionousRewardgiftID(int pvp_type, int winTimes, int rank)
	{
		for (int i = 0; i < m_ConfContinuousRewardTemplate.m_ContinuousRewardTemplates.Length; i++)
		{
			ContinuousRewardTemplate temp = m_ConfContinuousRewardTemplate.m_ContinuousRewardTemplates[i];
			if (temp.PVPMode == pvp_type && temp.winTimes == winTimes && temp.socreLevel == rank)
			{
				return temp.giftID;
			}
		}
		
		HLog.LogError("GetContionousRewardHintsID: GetContionousRewardgiftID, no match result for pvp_type " 
		         + pvp_type + ", win times " + winTimes + ", rank "+rank);
		return 0;
	}

	//连胜次数列表
	public void GetPVPWinRewardsTimesList()
	{
		List<int> times = new List<int>();
		times.Clear();
		for(int i = 0; i < m_ConfContinuousRewardTemplate.m_ContinuousRewardTemplates.Length; i++)
		{
			ContinuousRewardTemplate temp = m_ConfContinuousRewardTemplate.m_ContinuousRewardTemplates[i];
			if(!times.Contains(temp.winTimes))
			{
				times.Add(temp.winTimes);
			}
		}

		for(int i = 0; i < GameConf.ContionousWinRewad.Length; i++)
		{
			if(times.Count > i)
			{
				if(times[i] != GameConf.ContionousWinRewad[i])
				{
					GameConf.ContionousWinRewad[i] = times[i];
				}
			}
			
		}
	}
	public DollDataCore GetDollConfigByName(string name)
	{
		// Exact, case-sensitive name comparison; the first doll whose m_CharacterName matches is
		// returned, or null.
		foreach(DollDataCore d in m_ConfDollTemplate.m_dollDateList)
		{
			if(d.m_CharacterName == name)
			{
				return d;
			}
		}
		return null;
	}
	/// <summary>
	/// Maps a soldier id to a doll name through the doll-define dictionary, then finds the doll by
	/// name; a missing id or name gives null.
	/// </summary>
	public DollDataCore GetSoldierDollConfigByID(int id)
	{
		ConfDollDefine dollDefin = null;
		m_ConfDollDefineTemplate.m_dicDollDefine.TryGetValue(id, out dollDefin);
		if(dollDefin != null)
		{
			return GetSoldierDollConfigByName(dollDefin.DollName);
		}
		return null;
	}
	/// <summary>
	/// Identical matching to GetDollConfigByName: first doll with that m_CharacterName, or null.
	/// </summary>
	public DollDataCore GetSoldierDollConfigByName(string name)
	{
		foreach(DollDataCore d in m_ConfDollTemplate.m_dollDateList)
		{
			if(d.m_CharacterName == name)
			{
				return d;
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the configured DollSize for the id, or 0 when the id has no doll definition.
	/// </summary>
	public float GetDollSize(int Id)
	{
		ConfDollDefine dollDefin = null;
		m_ConfDollDefineTemplate.m_dicDollDefine.TryGetValue(Id, out dollDefin);
		if(dollDefin != null)
		{
			return dollDefin.DollSize;
		}
		return 0;
	}
	//--------------- EquipTemplate -----------------
	public EquipTemplate GetEquipTemplateByEquipClassID(int equipClassID)
	{
		// Keyed by equipClassID through compareEquipTemplate.
		return TemplateFinder.FindItemByID<EquipTemplate>(m_confEquipTemplate.m_equipTemplates,
		                                                  new TemplateCompare<EquipTemplate>(compareEquipTemplate), equipClassID);
	}

	public EquipEnhanceTemplate GetEquipEnhanceTemplateByEquipID(int equipID)
	{
		// Keyed by equipID through compareEquipEnhanceTemplate.
		return TemplateFinder.FindItemByID<EquipEnhanceTemplate>(m_confEquipTemplate.m_equipEnhanceTemplates,
		                                                  new TemplateCompare<EquipEnhanceTemplate>(compareEquipEnhanceTemplate), equipID);
	}

	public EquipUpgradeTemplate GetEquipUpgradeTemplateByEquipID(int equipID)
	{
		// Keyed by equipID through compareEquipUpgradeTemplate.
		return TemplateFinder.FindItemByID<EquipUpgradeTemplate>(m_confEquipTemplate.m_equipUpgradeTemplates,
		                                                         new TemplateCompare<EquipUpgradeTemplate>(compareEquipUpgradeTemplate), equipID);
	}

	/// <summary>
	/// Finds the next enhance level of the same equipment by looking at the entry right after the
	/// current one in the enhance array. It accepts that neighbour only if it shares the
	/// equipClassID and has equipLevel + 1. curEquipEnhance must be non-null, since its equipID is
	/// read first.
	/// </summary>
	public EquipEnhanceTemplate GetNextLevelEquipEnhanceTemplateByCurEquipID(EquipEnhanceTemplate curEquipEnhance)
	{
		EquipEnhanceTemplate nextEquipEnhance = null;
		EquipEnhanceTemplate tmpEquipEnhance = curEquipEnhance;
		int findIndex = TemplateFinder.FindItemIndexByID(m_confEquipTemplate.m_equipEnhanceTemplates,
		                                       new TemplateCompare<EquipEnhanceTemplate>(compareEquipEnhanceTemplate), tmpEquipEnhance.equipID);
		// findIndex is -1 when the equipID isn't found, which fails this check and leaves the
		// result null. Example: [(101, class 1, lvl 1), (102, class 1, lvl 2), (201, class 2, lvl
		// 1)]: current 101 returns 102; current 102 gets 201, differs in class, returns null.
		if(findIndex + 1 < m_confEquipTemplate.m_equipEnhanceTemplates.Length && findIndex > -1)
		{
			nextEquipEnhance = m_confEquipTemplate.m_equipEnhanceTemplates[findIndex + 1];
		}
		if(nextEquipEnhance != null && tmpEquipEnhance != null)
		{
			if(nextEquipEnhance.equipClassID == tmpEquipEnhance.equipClassID && nextEquipEnhance.equipLevel == tmpEquipEnhance.equipLevel + 1)
			{
				return nextEquipEnhance;
			}
			else
			{
				nextEquipEnhance = null;
			}
		}
		return nextEquipEnhance;
	}

	/// <summary>
	/// Mirror of the next-level lookup: takes the neighbouring entry before the current one and
	/// accepts it only if it has the same equipClassID and equipLevel - 1, otherwise returns null.
	/// curEquipEnhance must be non-null.
	/// </summary>
	public EquipEnhanceTemplate GetPrevLevelEquipEnhanceTemplateByCurEquipID(EquipEnhanceTemplate curEquipEnhance)
	{
		EquipEnhanceTemplate prevEquipEnhance = null;
		EquipEnhanceTemplate tmpEquipEnhance = curEquipEnhance;
		int findIndex = TemplateFinder.FindItemIndexByID(m_confEquipTemplate.m_equipEnhanceTemplates,
		                                               new TemplateCompare<EquipEnhanceTemplate>(compareEquipEnhanceTemplate), tmpEquipEnhance.equipID);
		if(findIndex > 1)
		{
			prevEquipEnhance = m_confEquipTemplate.m_equipEnhanceTemplates[findIndex - 1];
		}
		if(prevEquipEnhance != null && tmpEquipEnhance != null)
		{
			if(prevEquipEnhance.equipClassID == tmpEquipEnhance.equipClassID && prevEquipEnhance.equipLevel == tmpEquipEnhance.equipLevel - 1)
			{
				return prevEquipEnhance;
			}
			else
			{
				prevEquipEnhance = null;
			}
		}
		return prevEquipEnhance;
	}

	/// <summary>
	/// Adds up enhanceGoodsCount over the chain of lower levels of the same equipment, walking
	/// backwards through the enhance array. The current entry's own count is not included. The walk
	/// stops at the first neighbour that breaks the class or level chain, and a missing equipID
	/// (index -1) gives 0.
	/// </summary>
	public int GetEnhanceStoneCountByEquipEnhanceTemplate(EquipEnhanceTemplate curEquipEnhance)
	{
		EquipEnhanceTemplate prevEquipEnhance = null;
		EquipEnhanceTemplate tmpEquipEnhance = curEquipEnhance;
		int findIndex = TemplateFinder.FindItemIndexByID(m_confEquipTemplate.m_equipEnhanceTemplates,
		                                                 new TemplateCompare<EquipEnhanceTemplate>(compareEquipEnhanceTemplate), tmpEquipEnhance.equipID);
		int result = 0;
		for(; findIndex > 0; findIndex--)
		{
			prevEquipEnhance = m_confEquipTemplate.m_equipEnhanceTemplates[findIndex - 1];
			if(prevEquipEnhance != null && tmpEquipEnhance != null)
			{
				if(prevEquipEnhance.equipClassID == tmpEquipEnhance.equipClassID && prevEquipEnhance.equipLevel == tmpEquipEnhance.equipLevel - 1)
				{
					// Example: entries at index 0, 1, 2 are class 1 levels 1, 2, 3 with counts 2,
					// 3, 5. From index 2 this adds 3, then 2, for a total of 5.
					result = result + prevEquipEnhance.enhanceGoodsCount;
				}
				else
				{
					return result;
				}
			}
			else
			{
				return result;
			}
			// Moves the reference point back one level, so the next comparison checks for level -
			// 2, and so on.
			tmpEquipEnhance = prevEquipEnhance;
		}
		return result;
	}

	protected int compareEquipTemplate(EquipTemplate temp, int Id)
	{
		if (temp.equipClassID < Id)
		{
			return -1;
		}
		if (temp.equipClassID > Id)
		{
			return 1;
		}
		return 0;
	}

	protected int compareEquipEnhanceTemplate(EquipEnhanceTemplate temp, int Id)
	{
		if (temp.equipID < Id)
		{
			return -1;
		}
		if (temp.equipID > Id)
		{
			return 1;
		}
		return 0;
	}

	protected int compareEquipUpgradeTemplate(EquipUpgradeTemplate temp, int Id)
	{
		if (temp.equipID < Id)
		{
			return -1;
		}
		if (temp.equipID > Id)
		{
			return 1;
		}
		return 0;
	}

	//--------------- EquipTemplate ----------------- end------

	public ErrorCodeAttTemplate GetErrorCodeTemplateByID(int ID)
	{
		// Linear scan by m_iErrorCode; the first match or null.
		for(int i = 0; i < m_ConfErrorCodeTemplate.m_ErrorCodeAttTemplate.Length; i++)
		{
			if(m_ConfErrorCodeTemplate.m_ErrorCodeAttTemplate[i].m_iErrorCode == ID)
			{
				return m_ConfErrorCodeTemplate.m_ErrorCodeAttTemplate[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Holds a single event name; EventIDs returns this array itself.
	/// </summary>
	private string[] m_EventsName = {"Idle"};
	public string[] EventIDs
	{
		get{return m_EventsName;}
	}

	//-------------------副本配置表---------------------
	public FuBenLevelTemplate GetFuBenLevelByLevelID(int landid, int id)
	{
		// Needs both FuBenID and FuBenLevelID to match; the log line runs once per scanned entry,
		// before the comparison.
		foreach(FuBenLevelTemplate temp in m_ConfFuBenLevelTemplate.m_FuBenLevelTemplates)
		{
		HLog.Log("[Avery] fuben----------FuBenID = "+landid
		         +" FuBenLevelID = "+id);
			if(temp.FuBenID == landid && temp.FuBenLevelID == id)
			{
				return temp;
			}
		}
		return null;
	}

	/// <summary>
	/// Maps a level id to its map's camera animation in two hops: level template by LevelRealID,
	/// then logic level by MapID. Unlike the map-ID helpers it doesn't require a two-player map.
	/// Returns 0 when either hop fails.
	/// </summary>
	public int GetCameraAnimationIdByLevelID(int levelId)
	{
		NewAILevelTemplate AILevel = null;
		foreach (var ailevel in m_ConfAILevelTemplate.m_NewAILevelTemplates)
		{
			if (ailevel.LevelRealID == levelId)
			{
				AILevel = ailevel;
				break;
			}
		}
		if (AILevel != null)
		{
			ConfLogicLevel targetMap = null;
			foreach (var map in m_ConfLogicLevelTemplates.m_ConfLogicLevel)
			{
				if (map.m_iLeveID == AILevel.MapID)
				{
					targetMap = map;
					break;
				}
			}
			if (targetMap != null)
			{
				return targetMap.m_CameraAnimationId;
			}
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// Finds the dungeon level by both ids and resolves its map through GetMapIDByFuBenLevel; with
	/// no match, null is passed and a random two-player map is chosen.
	/// </summary>
	public int GetMapIDByFuBenLevelID(int landid, int id)
	{
		FuBenLevelTemplate fuBenLevel = null;
		foreach(FuBenLevelTemplate temp in m_ConfFuBenLevelTemplate.m_FuBenLevelTemplates)
		{
			if(temp.FuBenID == landid && temp.FuBenLevelID == id)
			{
				fuBenLevel = temp;
				break;
			}
		}
		return GetMapIDByFuBenLevel(fuBenLevel);
	}
	
	/// <summary>
	/// Same map resolution as GetMapIDByAILevel, applied to a dungeon level: a given level needs a
	/// matching two-player logic level or yields -1, and null triggers the circular random search.
	/// </summary>
	public int GetMapIDByFuBenLevel(FuBenLevelTemplate fuBenLevel)
	{
		int id = -1;
		if(fuBenLevel != null)
		{
			foreach(ConfLogicLevel temp in m_ConfLogicLevelTemplates.m_ConfLogicLevel)
			{
				if(temp.m_iLeveID == fuBenLevel.MapID && temp.m_iMaxPlayer == 2)
				{
					id = fuBenLevel.MapID;
					break;
				}
			}
		}
		else if(fuBenLevel == null && m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length > 0)
		{
			int randomindex = InGameTools.SelfRandomRange(0, m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length - 1);
			for(int i = 0; i < m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length; i ++)
			{
				
				if(m_ConfLogicLevelTemplates.m_ConfLogicLevel[randomindex].m_iMaxPlayer == 2)
				{
					id = m_ConfLogicLevelTemplates.m_ConfLogicLevel[randomindex].m_iLeveID;
					break;
				}
				
				// Wraps the circular scan so each logic level is visited once.
				randomindex = (randomindex + 1) % m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length;
			}			
		}
		
		return id;
	}

	//------------------礼包配置--------------------
	public GiftTemplate GetGiftTemplateByID(int ID)
	{
		// Returns the first gift with a matching m_ID, or null.
		GiftTemplate temp1 = null;
		foreach(GiftTemplate temp in m_ConfGiftTemplate.m_GiftTemplates)
		{
			if(temp.m_ID == ID)
			{
				temp1 = temp;
				return temp1;
			}
		}
		return temp1;
	}
	//------------------玩家头像属性配置--------------------
	public PlayerHeroTemplate GetPlayerHeroTemplateByID(int hero_id)
	{
		// Linear scan of the player hero table by m_ID; null when absent.
		for (int i = 0; i < m_ConfHeroTemplate.m_player_hero_templates.Length; i++)
		{
			if (m_ConfHeroTemplate.m_player_hero_templates[i].m_ID == hero_id)
			{
				return m_ConfHeroTemplate.m_player_hero_templates[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Defaults to male and then checks every head entry without stopping, so the last entry whose
	/// m_head_icon_id matches decides the gender.
	/// </summary>
	public Gender_Type get_player_gender_type_by_head_id(int head_id)
	{
		Gender_Type _gender = Gender_Type.Gender_Male;
		List<PlayerHeroTemplate> _list = GetPlayerHeadPicList();
		foreach(PlayerHeroTemplate temp in _list)
		{
			if(temp.m_head_icon_id == head_id)
			{
				_gender = temp.m_gender;
			}
		}
		return _gender;
	}
	/// <summary>
	/// Each call returns a new list holding the same template objects as the config array, so
	/// adding to or removing from the list doesn't affect the table.
	/// </summary>
	public List<PlayerHeroTemplate> GetPlayerHeadPicList()
	{
		List<PlayerHeroTemplate> _head_pic_list = new List<PlayerHeroTemplate>();
		for (int i = 0; i < m_ConfHeroTemplate.m_player_hero_templates.Length; i++)
		{
			PlayerHeroTemplate _temp = m_ConfHeroTemplate.m_player_hero_templates[i];
			_head_pic_list.Add(_temp);
		}
		return _head_pic_list;
	}
	//------------------玩家头像等级属性配置--------------------
	public PlayerHeroGrowUpTemplate GetHeroGrowUpTemplateByLevel(int iLevel)
	{
		// Returns the grow-up entry whose m_iLevel equals iLevel, or null.
		for(int i = 0; i < m_ConfHeroTemplate.m_HeroGrowUpTemplates.Length; i++)
		{
			if(m_ConfHeroTemplate.m_HeroGrowUpTemplates[i].m_iLevel == iLevel)
			{
				return m_ConfHeroTemplate.m_HeroGrowUpTemplates[i];
			}
		}
		
		return null;
	}
	//------------------NPC英雄属性配置--------------------
	public NPCHeroTemplate GetNPCHeroTemplateByID(int iID)
	{
		// Returns the first NPC hero with a matching m_ID, or null.
		for(int i = 0; i < m_ConfNPCHeroTemplate.m_HeroTemplates.Length; i++)
		{
			if(m_ConfNPCHeroTemplate.m_HeroTemplates[i].m_ID == iID)
			{
				return m_ConfNPCHeroTemplate.m_HeroTemplates[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Searches the hard-coded m_HeroHorseTemplates array further down, which holds a single entry.
	/// </summary>
	public HeroHorseTemplate GetHeroHorseTemplateByID(int iID)
	{
		for(int i = 0; i < m_HeroHorseTemplates.Length; i++)
		{
			if(m_HeroHorseTemplates[i].m_iID == iID)
			{
				return m_HeroHorseTemplates[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns every selection entry for the hero in config order; an empty list when none match.
	/// </summary>
	public List<HeroSelectTemplate> CollectAllConfigByHeroID(int iHeroID)
	{
		List<HeroSelectTemplate> list = new List<HeroSelectTemplate>();
		foreach (HeroSelectTemplate temp in m_ConfNPCHeroTemplate.m_HeroSelectTemplate)
		{
			if (temp.m_iHeroID == iHeroID)
			{
				list.Add(temp);
			}
		}
		return list;
	}
	
	/// <summary>
	/// Collects distinct positive hero ids in order of first appearance; IndexOf makes this
	/// quadratic in the number of entries.
	/// </summary>
	public List<int> CollectAllSelectableHeroID()
	{
		List<int> list = new List<int>();
		foreach (HeroSelectTemplate temp in m_ConfNPCHeroTemplate.m_HeroSelectTemplate)
		{
			if (temp.m_iHeroID > 0 && list.IndexOf(temp.m_iHeroID) < 0)
			{
				list.Add(temp.m_iHeroID);
			}
		}
		return list;
	}
	
	/// <summary>
	/// Returns the hero id of the first entry with a positive id, or -1 when there is none.
	/// </summary>
	public int GetDefaultSelectHeroID()
	{
		foreach (HeroSelectTemplate temp in m_ConfNPCHeroTemplate.m_HeroSelectTemplate)
		{
			if (temp.m_iHeroID > 0)
			{
				return temp.m_iHeroID;
			}
		}
		return -1;
	}
	
	//------------------英雄成长系统玩法配置--------------------
	public InGameGrowUpTemplate GetInGameGrowUpTemplateByID(int iID)
	{
		// Linear scan by m_iID; the first match or null.
		for(int i = 0; i < m_ConfInGameGrowUpTemplate.m_InGameGrowUpTemplates.Length; i++)
		{
			if(m_ConfInGameGrowUpTemplate.m_InGameGrowUpTemplates[i].m_iID == iID)
			{
				return m_ConfInGameGrowUpTemplate.m_InGameGrowUpTemplates[i];
			}
		}
		
		return null;
	}
	
	public InGameGrowUpSlotDefine getInGameGrowUpSlotDefineByIndex(int idx)
	{
		// Checks both bounds, so any out-of-range index gives null instead of throwing.
		if(idx < 0 || idx >= m_ConfInGameGrowUpTemplate.m_InGameGrowUpSlotTemplates.Length)
		{
			return null;
		}
		
		return m_ConfInGameGrowUpTemplate.m_InGameGrowUpSlotTemplates[idx];
	}
	
	public int getInGameGrowUpSlotDefineCount()
	{
		return m_ConfInGameGrowUpTemplate.m_InGameGrowUpSlotTemplates.Length;
	}
	//--------------- ItemAttributeTemplate -----------------
	protected int compareItemAttributeTemplate(ItemInfoTemplate temp, int Id)
	{
		if (temp.m_ID < Id)
		{
			return -1;
		}
		if (temp.m_ID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	public ItemInfoTemplate GetItemInfoTemplateByID(int iID)
	{
		return TemplateFinder.FindItemByID<ItemInfoTemplate>(m_ConfItemInfoTemplate.m_ItemInfoTemplates,
			new TemplateCompare<ItemInfoTemplate>(compareItemAttributeTemplate), iID);
	}
	
	public int GetItemInfoTemplateCount()
	{
		return m_ConfItemInfoTemplate.m_ItemInfoTemplates.Length;
	}

	/// <summary>
	/// Filters on the item type and keeps config order; the result is a new list, empty when
	/// nothing matches.
	/// </summary>
	public List<ItemInfoTemplate> GetIteminfoListByType(ITEM_TYPE type)
	{
		List<ItemInfoTemplate>  itemInfoTemplateList = new List<ItemInfoTemplate>();
		foreach(ItemInfoTemplate template in m_ConfItemInfoTemplate.m_ItemInfoTemplates)
		{
			if(type == template.m_ItemType)
			{
				itemInfoTemplateList.Add(template);
			}
		}
		return itemInfoTemplateList;
	}

	/// <summary>
	/// Narrows the per-type list by comparing the subtype's integer value with m_ItemSubType.
	/// </summary>
	public List<ItemInfoTemplate> GetIteminfoListBySubtype(ITEM_TYPE type, ItemSubType subType)
	{
		List<ItemInfoTemplate>  itemInfoTemplateList = new List<ItemInfoTemplate>();
		List<ItemInfoTemplate> list = GetIteminfoListByType(type);
		foreach(ItemInfoTemplate template in list)
		{
			if((int)subType == template.m_ItemSubType)
			{
				itemInfoTemplateList.Add(template);
			}
		}
		return itemInfoTemplateList;
	}
	
	public ItemInfoTemplate GetItemInfoTemplateByIndex(int nCount)
	{
		// Direct positional access with no bounds check; nCount must be below
		// GetItemInfoTemplateCount().
		return m_ConfItemInfoTemplate.m_ItemInfoTemplates[nCount];
	}
	//--------------- RecipeInfoTemplate -----------------
	protected int compareRecipeInfoTemplate(RecipeInfoTemplate temp, int Id)
	{
		// Orders recipe entries by m_ID.
		if (temp.m_ID < Id)
		{
			return -1;
		}
		if (temp.m_ID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	public RecipeInfoTemplate GetRecipeInfoTemplateByID(int iID)
	{
		return TemplateFinder.FindItemByID<RecipeInfoTemplate>(m_ConfRecipeInfoTemplate.m_RecipeInfoTemplates,
			new TemplateCompare<RecipeInfoTemplate>(compareRecipeInfoTemplate), iID);
	}
	
	//--------------- TotemInfoTemplate -----------------
	protected int compareTotemInfoTemplate(TotemInfoTemplate temp, int Id)
	{
		// Orders totem entries by m_ItemID, so GetTotemInfoTemplateByID takes an item id.
		if (temp.m_ItemID < Id)
		{
			return -1;
		}
		if (temp.m_ItemID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	public TotemInfoTemplate GetTotemInfoTemplateByID(int iID)
	{
		return TemplateFinder.FindItemByID<TotemInfoTemplate>(m_ConfTotemInfoTemplate.m_TotemInfoTemplates,
			new TemplateCompare<TotemInfoTemplate>(compareTotemInfoTemplate), iID);
	}
	//--------------- PVPRewardTemplate -----------------
	protected int comparePVPNormalRewardInfoTemplate(PVPRewardTemplate temp, int Id)
	{
		// Orders normal PVP reward entries by their level field, which
		// GetPVPNormalRewardInfoTemplateByHonorRank passes an honor rank into.
		if (temp.level < Id)
		{
			return -1;
		}
		if (temp.level > Id)
		{
			return 1;
		}
		return 0;
	}
	
	public PVPRewardTemplate GetPVPNormalRewardInfoTemplateByHonorRank(int honor_rank)
	{
		return TemplateFinder.FindItemByID<PVPRewardTemplate>(m_ConfPVPRewardTemplate.m_PVPRewardTemplates,
			new TemplateCompare<PVPRewardTemplate>(comparePVPNormalRewardInfoTemplate), honor_rank);
	}
	//--------------- PVPRewardTemplate -----------------
	protected int comparePVPEliteRewardInfoTemplate(PVPEliteRewardTemplate temp, int Id)
	{
		// Orders elite PVP reward entries by their level field.
		if (temp.level < Id)
		{
			return -1;
		}
		if (temp.level > Id)
		{
			return 1;
		}
		return 0;
	}
	
	public PVPEliteRewardTemplate GetPVPEliteRewardInfoTemplateByHonorRank(int honor_rank)
	{
		return TemplateFinder.FindItemByID<PVPEliteRewardTemplate>(m_ConfPVPRewardTemplate.m_PVPEliteRewardTemplates,
			new TemplateCompare<PVPEliteRewardTemplate>(comparePVPEliteRewardInfoTemplate), honor_rank);
	}
	//--------------物品品质获得图集图片---------------
	public string GetQualitySpriteNameByQuality(ItemQuality quality)
	{
		string spriteName = string.Empty;
		switch (quality)
		{
			case ItemQuality.Quality_blue : {spriteName = "Quality_blue"; break;}
			case ItemQuality.Quality_green : {spriteName = "Quality_green"; break;}
			case ItemQuality.Quality_orange : {spriteName = "Quality_orange"; break;}
			case ItemQuality.Quality_purple : {spriteName = "Quality_purple"; break;}
			case ItemQuality.Quality_white : {spriteName = "Quality_white"; break;}
		}
		return spriteName;
	}
	
	/// <summary>
	/// The only mapping here that also covers Quality_red; unknown integers cast to ItemQuality
	/// fall through to an empty string.
	/// </summary>
	public string GetSoldierQualitySpriteNameByQuality(int quality)
	{
		ItemQuality qua = (ItemQuality) quality;
		string spriteName = string.Empty;
		switch (qua)
		{
			case ItemQuality.Quality_blue : {spriteName = "Head_3"; break;}
			case ItemQuality.Quality_green : {spriteName = "Head_2"; break;}
			case ItemQuality.Quality_orange : {spriteName = "Head_5"; break;}
			case ItemQuality.Quality_purple : {spriteName = "Head_4"; break;}
			case ItemQuality.Quality_white : {spriteName = "Head_1"; break;}
			case ItemQuality.Quality_red : {spriteName = "Head_6"; break;}
		}
		return spriteName;
	}
	
	public string GetItemQualitySpriteNameByQuality(int quality)
	{
		ItemQuality qua = (ItemQuality) quality;
		string spriteName = string.Empty;
		switch (qua)
		{
			case ItemQuality.Quality_blue : {spriteName = "frame_3"; break;}
			case ItemQuality.Quality_green : {spriteName = "frame_2"; break;}
			case ItemQuality.Quality_orange : {spriteName = "frame_5"; break;}
			case ItemQuality.Quality_purple : {spriteName = "frame_4"; break;}
			case ItemQuality.Quality_white : {spriteName = "frame_1"; break;}
		}
		return spriteName;
	}
	
	/// <summary>
	/// This int overload returns different sprite names from the ItemQuality overload of the same
	/// method, so the argument's static type decides which name set is used.
	/// </summary>
	public string GetQualitySpriteNameByQuality(int quality)
	{
		ItemQuality qua = (ItemQuality) quality;
		string spriteName = string.Empty;
		switch (qua)
		{
			case ItemQuality.Quality_blue : {spriteName = "frame_blue"; break;}
			case ItemQuality.Quality_green : {spriteName = "frame_green"; break;}
			case ItemQuality.Quality_orange : {spriteName = "frame_orange"; break;}
			case ItemQuality.Quality_purple : {spriteName = "frame_pink"; break;}
			case ItemQuality.Quality_white : {spriteName = "frame_white"; break;}
		}
		return spriteName;
	}
	//--------------技能模版获得---------------
	public static int compareJinengTemplate(SoldierSkillTemplate temp, int id, int iLevel)
	{
		if (temp.skill_id < id)
		{
			return -1;
		}
		if (temp.skill_id > id)
		{
			return 1;
		}
		if (temp.skill_level < iLevel)
		{
			return -1;
		}
		if (temp.skill_level > iLevel)
		{
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Maps a soldier skill level to a tier before the lookup: below 6 gives tier 1, 6 to 9 gives
	/// tier 2, and 10 or more gives tier 3. Example: level 7 searches (id, 2) and, if that entry is
	/// missing, falls back to (id, 1). Returns null when no entry is found.
	/// </summary>
	public SoldierSkillTemplate GetSoldierSkillTemplateByIDAndLevel(int id, int iSkillLevel)
	{
		int iSkillUpgrage = 1;
		if(iSkillLevel < 6)
		{
			iSkillUpgrage = 1;
		}
		else if(iSkillLevel < 10)
		{
			iSkillUpgrage = 2;
		}
		else
		{
			iSkillUpgrage = 3;
		}
		SoldierSkillTemplate skillTemplate = null;
		int findIndex = 0;
		if (iSkillUpgrage > 1)
		{
			findIndex = TemplateFinder.FindItemBy2ID<SoldierSkillTemplate>(m_ConfSoldierSkillTemplate.m_soldierSkillTemplates,
			                                                               new TemplateTwoIdCompare<SoldierSkillTemplate>(compareJinengTemplate), id, iSkillUpgrage);
			// The fallback to tier 1 only applies to tiers above 1; a missing tier 1 goes straight
			// to the null return.
			if (findIndex < 0)
			{
				findIndex = TemplateFinder.FindItemBy2ID<SoldierSkillTemplate>(m_ConfSoldierSkillTemplate.m_soldierSkillTemplates,
				                                                               new TemplateTwoIdCompare<SoldierSkillTemplate>(compareJinengTemplate), id, 1);
			}
		}
		else
		{
			findIndex = TemplateFinder.FindItemBy2ID<SoldierSkillTemplate>(m_ConfSoldierSkillTemplate.m_soldierSkillTemplates,
			                                                               new TemplateTwoIdCompare<SoldierSkillTemplate>(compareJinengTemplate), id, iSkillUpgrage);
		}
		if (findIndex < 0)
		{
			return null;
		}
		skillTemplate = m_ConfSoldierSkillTemplate.m_soldierSkillTemplates[findIndex];
		return skillTemplate;
	}
	//--------------根据技能类型ID和技能等级获得技能---------------
	public SoldierSkillTemplate GetSoldierSkillTemplateBySkillTypeIdAndLevel(int skill_type_id, int skill_level)
	{
		SoldierSkillTemplate matchTemplate = null;
		SoldierSkillTemplate backUpMatchTemplate = null;
		for (int i = 0; i < m_ConfSoldierSkillTemplate.m_soldierSkillTemplates.Length; i++)
		{
			SoldierSkillTemplate curTemplate = m_ConfSoldierSkillTemplate.m_soldierSkillTemplates[i];
			if (curTemplate.skill_id == skill_type_id)
			{
				if (skill_level == curTemplate.skill_level)
				{
					matchTemplate = curTemplate;
					break;
				}
				if (curTemplate.skill_level == 1)
				{
					backUpMatchTemplate = curTemplate;
				}
			}
		}

		if (matchTemplate == null)
		{
			matchTemplate = backUpMatchTemplate;
		}
		if (matchTemplate == null)
		{
			HLog.LogWarning("ConfJinengku GetSoldierSkillTemplateBySkillTypeIdAndLevel, not find skill_template skill_type_id " 
			             + skill_type_id + ", skill_level " + skill_level);
		}
		return matchTemplate;
	}
	//--------------根据士兵ID和等级获得技能id---------------
	public int[] GetSoldierSkillIdBySoldierIdAndLevel(int soldier_id, int soldier_level)
	{
		int[] result = new int[2];
		int[] skillTypeIds = new int[2];

		int skillLevel = GameConf.GetValidSkillLvBySoldierLv(soldier_level);
		SoldierBaseAttributeTemplate SoliderBaseAttribute = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier_id);
		skillTypeIds[0] = SoliderBaseAttribute.skill_id_1;
		skillTypeIds[1] = SoliderBaseAttribute.skill_id_2;		
		for (int i = 0; i < 2; i++)
		{
			// The template is matched on skill_id, so a found entry returns the same id that was
			// looked up.
			result[i] = GetSoldierSkillTemplateBySkillTypeIdAndLevel(skillTypeIds[i], skillLevel).skill_id;
		}

		return result;
	}
	//--------------人物招式数量---------------
	public int GetPlayerJinengCount()
	{
		return m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length;
	}
	
	public PlayerJinengTemplate GetPlayerJinengByIndex(int index)
	{
		// Only the upper bound is checked: an index at or past the length gives null.
		if(index < m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length)
		{
			return m_ConfPlayerSkillTemplate.m_PlayerJinengTems[index];
		}
		return null;
	}
	
	public PlayerJinengTemplate GetPlayerJinengByID(int id)
	{
		// Linear scan by ID; the first match or null.
		for (int i = 0; i < m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length; i++)
		{
			if (m_ConfPlayerSkillTemplate.m_PlayerJinengTems[i].ID == id)
			{
				return m_ConfPlayerSkillTemplate.m_PlayerJinengTems[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Lists level-1 player skills whose required level is at or below the local player's level and
	/// whose classID isn't already in the player's magic list. Unlike
	/// PlayerJinengTemplateUnlockList, no classID threshold is applied.
	/// </summary>
	public List<PlayerJinengTemplate> GetPlayerCanUnlockMagicByPlayerLevel()
	{
		int player_level = GameController.Instance.LocalPlayer.Level;
		List<PlayerJinengTemplate> player_jineng_template_list = new List<PlayerJinengTemplate>();
		for (int index = 0; index < m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length; index++)
		{
			PlayerJinengTemplate player_jineng_template 
				= m_ConfPlayerSkillTemplate.m_PlayerJinengTems[index];
			
			if(player_jineng_template.player_level_needed <= player_level
			   && player_jineng_template.Level == 1
			   && !GameController.Instance.LocalPlayer.PlayerMagicList.ContainsKey(player_jineng_template.classID))
			{
				player_jineng_template_list.Add(player_jineng_template);
			}	
		}
		return player_jineng_template_list;
	}
	
	public PlayerJinengTemplate GetPlayerJinengByClassIDAndLevel(int nID, int nLevel)
	{
		// Needs both classID and Level to match; the first such entry or null.
		for(int i = 0; i < m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length; i++)
		{
			if(m_ConfPlayerSkillTemplate.m_PlayerJinengTems[i].classID == nID && m_ConfPlayerSkillTemplate.m_PlayerJinengTems[i].Level == nLevel)
			{
				return m_ConfPlayerSkillTemplate.m_PlayerJinengTems[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Counts distinct classIDs by adding one per entry and taking it back when the class was seen
	/// before. Example: classIDs [7, 7, 9] give 1, then 1, then 2. mlist also receives repeats,
	/// which doesn't change the count.
	/// </summary>
	public int GetPlayerJinengClassCount()
	{
		int itemp = 0;
		List<int> mlist = new List<int>();
		
		for(int i = 0; i < m_ConfPlayerSkillTemplate.m_PlayerJinengTems.Length; i++)
		{
			itemp ++;
			for(int j = 0; j < mlist.Count; j++)
			{
				if(mlist[j] == m_ConfPlayerSkillTemplate.m_PlayerJinengTems[i].classID)
				{
					itemp --;
					break;
				}
			}
			mlist.Add(m_ConfPlayerSkillTemplate.m_PlayerJinengTems[i].classID);
		}
		
		return itemp;
	}
	//--------------LogicLevel 配置----------
	public ConfLogicLevel GetLevelConfByID(int iLevelID)
	{
		// Linear scan by m_iLeveID; the first logic level found or null.
		foreach(ConfLogicLevel levelconf in m_ConfLogicLevelTemplates.m_ConfLogicLevel)
		{
			if(levelconf.m_iLeveID == iLevelID)
			{
				return levelconf;
			}
		}
		
		return null;
	}
	//--------------LogicLevelRes 配置------------
	public ConfLogicLevelRes GetLevelResConfByName(string logicname)
	{
		// Exact string comparison on m_logicLevelName; null when absent.
		foreach(ConfLogicLevelRes levelres in m_ConfLogicLevelResTemplate.m_ConfLogicLevelRes)
		{
			if(levelres.m_logicLevelName == logicname)
			{
				return levelres;
			}
		}
		
		return null;	
	}

	public ConfLevelMusic GetLevelMusicConfByID(int iMusicConfID)
	{
		// Ids of 0 or below are rejected without scanning and give null.
		if(iMusicConfID > 0)
		{
			foreach(ConfLevelMusic levelres in m_ConfLogicLevelTemplates.m_ConfLevelMusic)
			{
				if(levelres.m_iID == iMusicConfID)
				{
					return levelres;
				}
			}
		}
		return null;

	}
	//--------------塔配置-------------
	public TowerTemplate[] m_TowerTemplates = {new TowerTemplate(new object[]{1, "mlyl_tower"}),
												new TowerTemplate(new object[]{2, "zzpy_tower"})};
	
	/// <summary>
	/// Searches the two hard-coded tower entries above by m_iID.
	/// </summary>
	public TowerTemplate GetTowerTemplateByID(int iID)
	{
		foreach(TowerTemplate temp in m_TowerTemplates)
		{
			if(temp.m_iID == iID)
			{
				return temp;
			}
		}
		
		return null;
	}

	//----------------------英雄马的普通攻击列表---------------------

	public HeroHorseTemplate[] m_HeroHorseTemplates = {
							new HeroHorseTemplate(new object[]{1, "base01", new Vector3(1.0f, 2.44f, 0)})
						};
	//--------------Logic Level 配置-------

	public ConfLogicLevelTemplate m_ConfLogicLevelTemplates = new ConfLogicLevelTemplate();
	/// <summary>
	/// Both logic-level containers are declared down here, but as instance fields they are
	/// initialized when the object is constructed, before any method above can use them.
	/// </summary>
	public ConfLogicLevelResTemplate m_ConfLogicLevelResTemplate = new ConfLogicLevelResTemplate();

	
	/// <summary>
	/// Returns the logic-level array itself, not a copy.
	/// </summary>
	public ConfLogicLevel[] ConfLevelTemplates
	{
		get
		{
			return m_ConfLogicLevelTemplates.m_ConfLogicLevel;
		}
	}

	// 随机在地图中选一个PVP（含联网PVP和家园战斗）场景
	public int GetPVPRandomMapID()
	{
		// Picks a random map among the logic levels marked Common or Only_Online_PVP. At least one
		// level must qualify: with none, Next(0) returns 0 and indexing the empty list throws.
		int id = 0;

		List<ConfLogicLevel> listPvPLevels = new List<ConfLogicLevel>();
		for (int i = 0; i < m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length; i++)
		{
			if ((int)m_ConfLogicLevelTemplates.m_ConfLogicLevel[i].m_LevelPlayType == (int)ConfLevelPlayType.eCLPT_Common)
			{
				listPvPLevels.Add(m_ConfLogicLevelTemplates.m_ConfLogicLevel[i]);
			}
			else if (m_ConfLogicLevelTemplates.m_ConfLogicLevel[i].m_LevelPlayType == ConfLevelPlayType.eCLPT_Only_Online_PVP)
			{
				listPvPLevels.Add(m_ConfLogicLevelTemplates.m_ConfLogicLevel[i]);
			}
		}
		int count = listPvPLevels.Count;
		// An unseeded System.Random is used here, so unlike the reward draw this choice isn't tied
		// to server time.
		System.Random randam = new System.Random();
		int iRandom = randam.Next(count);
		id = listPvPLevels[iRandom].m_iLeveID;
		listPvPLevels.Clear();
		
		return id;
	}
	
	
	//--------------等级配置-------------
	public LevelUpInfoTemplate GetLevelUpInfoTemplateByLevel(int nLevel)
	{
		// Linear scan by m_nLevel; the first match or null.
		for (int i = 0; i < m_ConfLevelUpInfoTemplate.m_LevelUpInfoTemplates.Length; i ++)
		{
			if (m_ConfLevelUpInfoTemplate.m_LevelUpInfoTemplates[i].m_nLevel == nLevel)
			{
				return m_ConfLevelUpInfoTemplate.m_LevelUpInfoTemplates[i];
			}
		}
		return null;
	} 
	
	//--------------战利品配置-------------
	public LootTemplate GetLootTemplateByID(int ID)
	{
		LootTemplate temp1 = null ;
		// Returns the first loot table with a matching m_ID, or null.
		foreach(LootTemplate temp in m_ConfLootTemplate.m_lootTemplates)
		{
			if(temp.m_ID == ID)
			{
				temp1 = temp;
				return temp1;
			}
		}
		return temp1;
	}
	//--------------tutorial配置-------------
	public playerSkillUnlockInfo[] GetPlayerSkillUnlockInfoTemplateByType(int nType)
	{
		// Gathers every unlock entry of the given nType in config order and returns them as a new
		// array, empty when none match.
		List<playerSkillUnlockInfo> list = new List<playerSkillUnlockInfo>();
		for(int i = 0; i < m_TutorialPageInfoTemplate.m_TutorialPageInfoTemplates.Length; i++)
		{
			if(m_TutorialPageInfoTemplate.m_TutorialPageInfoTemplates[i].nType == nType)
			{
				list.Add(m_TutorialPageInfoTemplate.m_TutorialPageInfoTemplates[i]);
			}
		}
		return list.ToArray();
	}
	
	public MainMapTemplate GetMainMapDetailByLandID(int nLandID)
	{
		// Never returns null: when no land matches, the caller gets a freshly constructed, default
		// MainMapTemplate, so callers must check its fields rather than test for null.
		MainMapTemplate result = new MainMapTemplate();
		foreach (MainMapTemplate temp in m_ConfMainMapTemplate.m_MainMapTemplates)
		{
			if (temp.nLandID == nLandID)
			{
				result = temp;
				break;
			}
		}
		return result;
	}
	

	
	public MallTemplate GetMallTemplateByID(int shopid)
	{
		foreach(MallTemplate temp in m_ConfMallTemplate.m_mallTemplates)
		{
			// Null slots in the mall array are skipped rather than dereferenced.
			if(temp != null && temp.shopID == shopid)
			{
				return temp;
			}
		}
		return null;
	}
	
	public string GetMallRelativeID(int partnerid, int shopid)
	{
		foreach(MallIDsTransfer temp in m_ConfMallTemplate.m_mallIDsTransfer)
		{
			// Needs partner and shop ids to match; returns an empty string when no mapping exists.
			if(temp != null && temp.partner_id == partnerid && temp.shop_id == shopid)
			{
				return temp.relative_id;
			}
		}
		
		return string.Empty;
	}
	
	//notice
	public ConfNotice GetNoticeForSubmit(PNet.NoticeType type, int relativeID, int relativeValue, object param)
	{
		ConfNotice find = null;
		
		foreach(ConfNotice temp in m_ConfNoticeTemplate.m_noticeTemplate)
		{
			if(temp.noticeType == type)
			{
				switch(temp.noticeType)
				{
				case PNet.NoticeType.eRaidAllWinVipLevel:
				{
					// The raid notice applies only after a new level was raided; the level is
					// looked up in the player's current map using the level id from param, and it
					// must have LevelType2 of 2 and a WinValue equal to the notice's relativeID.
					if(GameController.Instance.IsRaidedNewLevel)
					{						
						NewAILevelTemplate ailevel = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, (int)param);
						HLog.LogWarning("ailevel.WinConditionDetailID  = "+(ailevel != null ? ailevel.WinValue : 0)+"needid = "+temp.relativeID);
						
						if(ailevel != null && ailevel.LevelType2 == 2 && ailevel.WinValue == temp.relativeID)
						{
							find = temp;
						}
					}					
				}break;
				case PNet.NoticeType.eKillWorldBoss:
				{
					HLog.LogError("=============GetNotice eKillWorldBoss=========="+ relativeID + "   relativeID : " + temp.relativeID);
					// The world-boss notice matches when the reported id equals the notice's
					// relativeID.
					if(relativeID == temp.relativeID)
					{
							find = temp;
					}
				}break;
				case PNet.NoticeType.eICanFullWin:
				{
					HLog.LogError("GameController.Instance.IsRaidedNewLevel = " + GameController.Instance.IsRaidedNewLevel);
					// Requires a newly raided level whose LevelRealID equals the notice's
					// relativeID.
					if(GameController.Instance.IsRaidedNewLevel)
					{						
						NewAILevelTemplate ailevel = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, (int)param);
						if(ailevel != null && ailevel.LevelRealID == temp.relativeID)
						{
							find = temp;
						}
					}					
				}break;
				case PNet.NoticeType.eLevelUp:
				{
					// Compares the local player's current level, not the relativeID argument, with
					// the notice's relativeID.
					if(GameController.Instance.LocalPlayer.Level == temp.relativeID)
					{
						find = temp;
					}
				}break;
				case PNet.NoticeType.eSoldierLvUp:
				{
					// param must be a SoldierBaseInfo; the notice matches when the soldier has a
					// positive id and its level equals relativeValue.
					SoldierBaseInfo soilidier = (SoldierBaseInfo)param; 
					if(soilidier.soldier_id > 0 && soilidier.SoldierLevel == temp.relativeValue)
					{
						find = temp;
					}
				}break;
				case PNet.NoticeType.eGainSkill:
				{
					// Any notice of this type matches, so the first one in config order is
					// returned.
					find = temp;
				}break;
				case PNet.NoticeType.eGainEquip:
				{	
					// relativeID is an equipment class id; the notice matches when that
					// equipment's quality equals the notice's relativeValue.
					EquipTemplate equip_template = GameConf.Instance.GetEquipTemplateByEquipClassID(relativeID);
					if(equip_template != null && (int)(equip_template.equipQuality) == temp.relativeValue)
					{
						find = temp;
					}
				}break;
				case PNet.NoticeType.eGainItem:
				{
					if(relativeID == temp.relativeID)
					{
						find = temp;
					}
				}break;
				case PNet.NoticeType.eEquipLvUpEx:
				{
					// Same quality test as eGainEquip.
					EquipTemplate equip_template = GameConf.Instance.GetEquipTemplateByEquipClassID(relativeID);
					if(equip_template != null && (int)(equip_template.equipQuality) == temp.relativeValue)
					{
						find = temp;
					}
				}break;
				case PNet.NoticeType.eDecomposeEquipEx:
				{
					// param must be a boxed Vector2: x holds the equipment class id, and y is
					// compared with relativeValue, while the quality is compared with relativeID.
					Vector2 equip_info = (Vector2)param;
					EquipTemplate equip_template = GameConf.Instance.GetEquipTemplateByEquipClassID((int)equip_info.x);
					
					HLog.LogWarning("temp.relativeID = " + temp.relativeID + "equip.equipQuality = " + (equip_template != null ? equip_template.equipQuality.ToString() : "null") + " " + equip_info.y);
					if(equip_template != null && temp.relativeID == (int)(equip_template.equipQuality) && temp.relativeValue == (int)equip_info.y)
					{
						find = temp;
					}
				}break;
				}
				// Stops scanning at the first notice whose condition held; a notice of the right
				// type that fails its test lets the scan continue.
				if(find != null)
				{
					break;
				}
			}
		}
		
		return find;
	}
	
	public ConfNotice GetNoticeForShowNotice(PNet.NoticeType type, int relativeID, int relativeValue)
	{
		ConfNotice find = null;
		
		foreach(ConfNotice temp in m_ConfNoticeTemplate.m_noticeTemplate)
		{
			// Type, relativeID and relativeValue must all match exactly; the first such notice or
			// null.
			if(temp.noticeType == type && temp.relativeID == relativeID && temp.relativeValue == relativeValue)
			{
				find = temp;
				break;
			}
		}
		
		return find;
	}

	
	#region offline_pvp_get_lose

	public OfflinePvpGetLoseTemplate GetOfflinePvpGetLoseTemplate(int level)
	{
		// The TemplateCompare<OfflinePvpGetLoseTemplate> delegate type selects the
		// ComparePowerSpringTemplate overload that takes an OfflinePvpGetLoseTemplate, so this
		// lookup is keyed on opponent_level.
		return TemplateFinder.FindItemByID<OfflinePvpGetLoseTemplate>(
			m_conf_offline_pvp_template.m_offline_pvp_get_lose_templates,
			new TemplateCompare<OfflinePvpGetLoseTemplate>(ComparePowerSpringTemplate), level);
	}
	
	/// <summary>
	/// Overload of ComparePowerSpringTemplate for get/lose entries, ordering by opponent_level; the
	/// PowerSpringTemplate overload orders by level.
	/// </summary>
	private int ComparePowerSpringTemplate(OfflinePvpGetLoseTemplate template, int level )
	{
		if (template.opponent_level < level )
		{
			return -1;
		}
		if (template.opponent_level > level )
		{
			return 1;
		}
		return 0;
	}

	#endregion


	#region offline_pvp_refresh

	public OfflinePvpRefreshTemplate GetOfflinePvpRefreshTemplate(int level)
	{
		return TemplateFinder.FindItemByID<OfflinePvpRefreshTemplate>(
			m_conf_offline_pvp_template.m_offline_pvp_refresh_templates,
			new TemplateCompare<OfflinePvpRefreshTemplate>(CompareOfflinePvpRefreshTemplate), level);
	}
	
	/// <summary>
	/// Orders refresh entries by level.
	/// </summary>
	private int CompareOfflinePvpRefreshTemplate(OfflinePvpRefreshTemplate template, int level )
	{
		if (template.level < level )
		{
			return -1;
		}
		if (template.level > level )
		{
			return 1;
		}
		return 0;
	}

	#endregion

	/// <summary>
	/// Returns the first reward template whose level equals Viplevel. When none matches it logs an
	/// error and falls back to the first entry, so the result is non-null whenever the array holds
	/// at least one entry.
	/// </summary>
	public PVPRewardTemplate GetPvPRewardTemplateByVipLevel(int Viplevel)
	{
		if(m_ConfPVPRewardTemplate.m_PVPRewardTemplates == null)
		{
			HLog.LogError("m_ConfPVPRewardTemplate.m_PVPRewardTemplates is null");
		}
		bool meifa = false;
		for(int i = 0; i < m_ConfPVPRewardTemplate.m_PVPRewardTemplates.Length; i ++)
		{
			if(m_ConfPVPRewardTemplate.m_PVPRewardTemplates[i].level == Viplevel)
			{
				meifa = true;
				return m_ConfPVPRewardTemplate.m_PVPRewardTemplates[i];
			}
		}
		if(!meifa)
		{
			HLog.LogError("4444 : No Reward Template match VipLevel : " + Viplevel);
		}
		return m_ConfPVPRewardTemplate.m_PVPRewardTemplates[0];
	}


	#region honor/rank

	/// <summary>
	/// Returns the first rank whose honor threshold is strictly above the given honor, or null.
	/// Example with thresholds [100, 300, 600] in that order: honor 150 gives the 300 entry, honor
	/// 100 also gives 300, and honor 600 or more gives null.
	/// </summary>
	public PvpRankTemplate GetPvpRankTemplateByHonor(int honor)
	{
		PvpRankTemplate result = null;
		for (int index = 0; index < m_conf_honor_rank_template.m_pvp_rank_tempates.Length; index++)
		{
			PvpRankTemplate template = m_conf_honor_rank_template.m_pvp_rank_tempates[index];
			
			if (honor < template.honor)
			{
				result = template;
				break;
			}
		}
		return result;
	}
	//--------------
	public PvpRankTemplate GetPvpRankTemplateByHonorLV(int index)
	{

		for (int index1 = 0; index1 < m_conf_honor_rank_template.m_pvp_rank_tempates.Length; index1++)
		{
			PvpRankTemplate template = m_conf_honor_rank_template.m_pvp_rank_tempates[index1];
		}
		PvpRankTemplate result = null;
		// Returns the first rank entry whose rank is at least the given index, or null when the
		// index exceeds every entry's rank.
		for (int index2 = 0; index2 < m_conf_honor_rank_template.m_pvp_rank_tempates.Length; index2++)
		{
			PvpRankTemplate template = m_conf_honor_rank_template.m_pvp_rank_tempates[index2];

			if (index <= template.rank)
			{
				result = template;
				break;
			}
		}

		return result;
	}

	public int GetPvpRankTemplateNum()
	{
		return m_conf_honor_rank_template.m_pvp_rank_tempates.Length;
	}
	#endregion

	#region science
	public ScienceBaseInfoTemplate GetScienceBaseInfoTemplateByID(int science_id)
	{
		// Linear scan by science_id; the first match or null.
		for(int index = 0; index < m_confScienceInfoTemplate.m_sicenceBaseInfoTemplates.Length; index++)
		{
			if(science_id == m_confScienceInfoTemplate.m_sicenceBaseInfoTemplates[index].science_id)
			{
				return m_confScienceInfoTemplate.m_sicenceBaseInfoTemplates[index];
			}
		}
		return null;
	}

	public List<ScienceBaseInfoTemplate> GetScienceBaseInfoTemplateList()
	{
		List<ScienceBaseInfoTemplate> scienceBaseInfoTemplateList = new List<ScienceBaseInfoTemplate>();
		// Copies the science entries into a new list; the entries themselves are shared with the
		// table.
		for(int index = 0; index < m_confScienceInfoTemplate.m_sicenceBaseInfoTemplates.Length; index++)
		{
			scienceBaseInfoTemplateList.Add(m_confScienceInfoTemplate.m_sicenceBaseInfoTemplates[index]);
		}
		return scienceBaseInfoTemplateList;
	}

	public ScienceLevelupInfoTemplate GetScienceLevelupInfoTemplateByIDAndLevel(int science_id, int science_level)
	{
		// Needs both the science id and its level to match; the first such entry or null.
		for(int index = 0; index < m_confScienceInfoTemplate.m_scienceLevelupInfoTemplates.Length;index++)
		{
			if(science_id == m_confScienceInfoTemplate.m_scienceLevelupInfoTemplates[index].science_id
			    && science_level == m_confScienceInfoTemplate.m_scienceLevelupInfoTemplates[index].science_level)
			{
				return m_confScienceInfoTemplate.m_scienceLevelupInfoTemplates[index];
			}
		}
		return null;
	}

	#endregion

	#region offline_pvp_power_spring

	public PowerSpringTemplate GetPowerSpringTemplate(int level)
	{
		// The delegate type selects the PowerSpringTemplate overload of
		// ComparePowerSpringTemplate, which orders by level.
		return TemplateFinder.FindItemByID<PowerSpringTemplate>(
			m_conf_power_spring_template.m_power_spring_templates,
				new TemplateCompare<PowerSpringTemplate>(ComparePowerSpringTemplate), level);
	}

	public PowerSpringTemplate GetMaxLevelSpringTemplate()
	{
		// Takes the last entry of the array, so the table must not be empty.
		return m_conf_power_spring_template.m_power_spring_templates[m_conf_power_spring_template.m_power_spring_templates.Length - 1];
	}

	private int ComparePowerSpringTemplate(PowerSpringTemplate template, int level )
	{
		if (template.level < level )
		{
			return -1;
		}
		if (template.level > level )
		{
			return 1;
		}
		return 0;
	}

	#endregion

    #region Offline Qualifying

    /// <summary>
    /// Orders qualifying NPC entries by playerID, so GetQualifyingNPCTemplate takes a player id.
    /// </summary>
    protected int compareQualifyingNPC(QualifyingNPCTemplate temp, int id)
    {
        if (temp.playerID < id)
        {
            return -1;
        }
        if (temp.playerID > id)
        {
            return 1;
        }
        return 0;
    }

    public QualifyingNPCTemplate GetQualifyingNPCTemplate(int id)
    {
        return TemplateFinder.FindItemByID<QualifyingNPCTemplate>(m_ConfQualifyingTemplate.m_qualifyingNPCTemplates,
            new TemplateCompare<QualifyingNPCTemplate>(compareQualifyingNPC), id);
    }

    /// <summary>
    /// Returns the reward band for a ranking, or null for rankings of 5001 or more. Walking back
    /// from the last entry, it keeps the latest entry whose ranking is above the given one and
    /// stops at an equal or smaller entry. Example with rankings [10, 100, 1000]: 50 gives 100, 100
    /// gives 100, 5 gives 10, 2000 gives null.
    /// </summary>
    public QualifyingRewardTemplate GetQualifyingRewardTemplate(int ranking)
    {
        if (ranking >= 5001) 
        { 
            return null; 
        }
        QualifyingRewardTemplate rewardTemplate = null;
        for (int i = m_ConfQualifyingTemplate.m_qualifyingRewardTemplates.Length - 1; i >= 0; i--)
        {
            if (ranking < m_ConfQualifyingTemplate.m_qualifyingRewardTemplates[i].ranking)
            {
                rewardTemplate = m_ConfQualifyingTemplate.m_qualifyingRewardTemplates[i];
            }
            else if (ranking == m_ConfQualifyingTemplate.m_qualifyingRewardTemplates[i].ranking)
            {
                rewardTemplate = m_ConfQualifyingTemplate.m_qualifyingRewardTemplates[i];
                break;
            }
            else
            {
                break;
            }
        }
        return rewardTemplate;
    }
    #endregion
    //任务-------------
    public ConfQuest GetQuestByID(int ID)
    {
        // Linear scan by m_iQuestID; the first match or null.
        foreach (ConfQuest quest in m_confQuestTemplate.m_ConfQuestTemplate)
        {
            if (quest.m_iQuestID == ID)
            {
                return quest;
            }
        }
        return null;
    }
    public int GetQuestCount()
    {
        return m_confQuestTemplate.m_ConfQuestTemplate.Length;
    }
    public ConfQuest GetQuestByIndex(int index)
    {
        // Direct index with no bounds check; index must be below GetQuestCount().
        return m_confQuestTemplate.m_ConfQuestTemplate[index];
    }
    /// <summary>
    /// Finds the quest that follows preID by scanning forward from index for entries whose
    /// m_iPreQuestID equals preID. The first match is returned; a second match only logs an error
    /// and ends the scan. An out-of-range index yields null without scanning.
    /// </summary>
    public ConfQuest GetQuestFromIndex(int index, int preID)
    {
        ConfQuest ret = null;
        if (index >= 0 && index < m_confQuestTemplate.m_ConfQuestTemplate.Length)
        {
            for (int i = index; i < m_confQuestTemplate.m_ConfQuestTemplate.Length; i++)
            {
                if (m_confQuestTemplate.
                    m_ConfQuestTemplate[i].m_iPreQuestID == preID)
                {
                    if (ret == null)
                    {
                        ret = m_confQuestTemplate.m_ConfQuestTemplate[i];
                    }
                    else
                    {
                        HLog.LogError("策划大爷爷表格填的什么玩意，出错了不知道么！！！");
                        
                        break;
                    }                    
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// Matches by m_iQuestID rather than by reference, returning the position or -1; quest must be
    /// non-null.
    /// </summary>
    public int getIndexOfQuest(ConfQuest quest)
    {
        for (int index = 0; index < m_confQuestTemplate.m_ConfQuestTemplate.Length; index++)
        {
            if (m_confQuestTemplate.m_ConfQuestTemplate[index].m_iQuestID == quest.m_iQuestID)
            {
                return index;
            }
        }
        return -1;
    }
	//------ 生产基础兵种 ---------
	public void setAllBaseSoldier(){		
		foreach(SoldierBaseAttributeTemplate temp in m_ConfSoldierTemplateClass.m_SoldierBaseAttributes)
		{
			if(temp != null)
			{
				SoldierGotType got = temp.got_type;
				if(got != SoldierGotType.eSGT_Unlock)
				{
					continue;
				}
				HLog.Log("--------------------add"+temp.ID);
				
				if(!m_listUnlockSoldier.Contains(temp))
				{
					m_listUnlockSoldier.Add(temp);
				}
			}
		}
	}
	
    /// <summary>
    /// Public and filled only by setAllBaseSoldier; entries are the same objects held in the
    /// soldier template table.
    /// </summary>
    public List<SoldierBaseAttributeTemplate> m_listUnlockSoldier = new List<SoldierBaseAttributeTemplate>();
	/// <summary>
	/// Damage factor table indexed [attack type, defense type] as integers, so TotemType values
	/// must fall within 0 to 3. Only cells (1,2), (2,3) and (3,1) carry GlobalDef.ElemetScale;
	/// every other pair is 1. readonly stops the field from being reassigned, but the cells can
	/// still be written.
	/// </summary>
	public readonly float[,] AttackDefenseFactor = {{1,1,1,1},
													{1,1,GlobalDef.ElemetScale,1},
													{1,1,1,GlobalDef.ElemetScale},
													{1,GlobalDef.ElemetScale,1,1}};
	
	/// <summary>
	/// Hard-coded speed table with ids 1 to 25, built from positional object arrays whose second
	/// item is a display name; GetSoldierSpeedValueByID is its only reader here.
	/// </summary>
	private SoldierSpeedValueTemplate[] m_SoldierSpeedValueTemplates = new SoldierSpeedValueTemplate[]{
 				new SoldierSpeedValueTemplate(new object[]{1,"刀兵",168.522f,1,4,108.024f,1,1,0}),
				new SoldierSpeedValueTemplate(new object[]{2,"盾兵",168.522f,1,4,108.024f,1,1,0}),
				new SoldierSpeedValueTemplate(new object[]{3,"弓箭手",168.522f,1,4,108.024f,1,1,0}),
				new SoldierSpeedValueTemplate(new object[]{4,"巨兽战车",168.522f,1,4.8f,108.024f,1,1.2f,0}),
				new SoldierSpeedValueTemplate(new object[]{5,"毛利大队长",168.522f,1,3.69f,108.024f,1,1.5f,0}),
				new SoldierSpeedValueTemplate(new object[]{6,"毛利种族",168.522f,1,3.69f,108.024f,1,1.5f,0}),
				new SoldierSpeedValueTemplate(new object[]{7,"毛利鼓手",168.522f,1,3.69f,108.024f,1,1.5f,0}),
				new SoldierSpeedValueTemplate(new object[]{8,"工程火炮",168.522f,1,4,108.024f,1,4,0}),
				new SoldierSpeedValueTemplate(new object[]{9,"兽兵",168.522f,1,3.63f,108.024f,1,1.87f,0}),
				new SoldierSpeedValueTemplate(new object[]{10,"野猪",168.522f,1,4.8f,108.024f,1,2.11f,0}),				
				new SoldierSpeedValueTemplate(new object[]{11,"葬魂使者",168.522f,1,4.3f,108.024f,1,1.87f,0}),
				new SoldierSpeedValueTemplate(new object[]{12,"敢死傀儡",168.522f,1,3.98f,108.024f,1,1.58f,0}),
				new SoldierSpeedValueTemplate(new object[]{13,"血狼",168.522f,1,6,108.024f,1,1.5f,0}),
				new SoldierSpeedValueTemplate(new object[]{14,"血魔",168.522f,1,4,108.024f,1,1.76f,0}),
				new SoldierSpeedValueTemplate(new object[]{15,"钢铁元帅",168.522f,1,3.84f,108.024f,1,1.3f,0}),
				new SoldierSpeedValueTemplate(new object[]{16,"皇家卫兵",168.522f,1,3.84f,108.024f,1,1.3f,0}),
				new SoldierSpeedValueTemplate(new object[]{17,"光明祭祀",168.522f,1,3.84f,108.024f,1,1.3f,0}),
				new SoldierSpeedValueTemplate(new object[]{18,"玫瑰骑士",168.522f,1,4,108.024f,1,1.3f,0}),
				new SoldierSpeedValueTemplate(new object[]{19,"赤焰女巫",168.522f,1,4,108.024f,1,1.3f,0}),
				
				new SoldierSpeedValueTemplate(new object[]{20,"海潮女妖",168.522f,1,3.22f,108.024f,1,2.09f,0}),
				new SoldierSpeedValueTemplate(new object[]{21,"碧空歌者",168.522f,1,3.22f,108.024f,1,2.09f,0}),
				new SoldierSpeedValueTemplate(new object[]{22,"剿袭控制师",168.522f,1,3.67f,108.024f,1,2.37f,0}),
				new SoldierSpeedValueTemplate(new object[]{23,"怒涛操魂师",168.522f,1,3.67f,108.024f,1,2.37f,0}),
				new SoldierSpeedValueTemplate(new object[]{24,"黑海领主",168.522f,1,4.76f,108.024f,1,3.22f,0}),
				new SoldierSpeedValueTemplate(new object[]{25,"黑暗怨灵",168.522f,1,3.67f,108.024f,1,2.37f,0}),
			};
	
	/// <summary>
	/// Linear scan by ID; null when no entry has that id.
	/// </summary>
	public SoldierSpeedValueTemplate GetSoldierSpeedValueByID(int id)
	{
		SoldierSpeedValueTemplate temp = null;
		foreach (SoldierSpeedValueTemplate temp1 in m_SoldierSpeedValueTemplates)
		{
			if (temp1.ID == id)
			{
				temp = temp1;
				break;
			}
		}
		return temp;
	}

    /// <summary>
    /// Rolls a hit for a soldier: its rate_hit is multiplied by its own selfMingzhonglv and the
    /// product is truncated to an int before the roll. Example: rate_hit 80 and selfMingzhonglv 0.5
    /// give 40, so a roll of 40 or less hits. A null controller never hits.
    /// </summary>
    public bool isMingzhong(SoldierController myCtrol)
    {
		if(myCtrol == null)
		{
			return false;
		}
        int currentselfMingzhonglv = GetMingzhonglv(myCtrol);
        currentselfMingzhonglv = (int)(myCtrol.selfMingzhonglv * currentselfMingzhonglv);
        int num = InGameTools.SelfRandomRange(1, 100);
        if (num <= currentselfMingzhonglv)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Rolls a dodge: unlike the hit roll, the soldier's own selfShanbilv is added to its
    /// rate_avoid rather than multiplied. Example: rate_avoid 15 plus selfShanbilv 10 gives 25, so
    /// a roll of 25 or less dodges.
    /// </summary>
    public bool isShanbi(SoldierController targsol)
    {
		if(targsol == null)
		{
			return false;
		}
        int currentTargetShanbilv = GetShanbilv(targsol);
        int tarandomnum = InGameTools.SelfRandomRange(1, 100);
		currentTargetShanbilv = targsol.selfShanbilv + currentTargetShanbilv;   //选择判断的概率值
        if (tarandomnum <= currentTargetShanbilv)
        {
            return true;
        }
        return false;
    }
	
	/// <summary>
	/// 命中和闪避
	/// </summary>
	public bool isMingzhong(int MingzhongRandom)
    {
		// Draws a roll between 1 and 100 with SelfRandomRange and counts a success when it is not
		// above MingzhongRandom; isShanbi and isBaoji with an int use the same rule.
		int PandingJiLu = InGameTools.SelfRandomRange(1, 100);
        if (PandingJiLu <= MingzhongRandom)
        {
            return true;
        }
        return false;
    }
    public bool isShanbi(int ShanbiRandom)
    {
		int tarandomnum = InGameTools.SelfRandomRange(1, 100);
        if (tarandomnum <= ShanbiRandom)
        {
            return true;
        }
        return false;
    }
	public bool isBaoji(int BaojiRandom)
    {
        int baojiNum = InGameTools.SelfRandomRange(1, 100);
		if(baojiNum <= BaojiRandom)
		{
			return true;
		}
        return false;
    }

    /// <summary>
    /// No null check is needed here, since GetBaojilv returns 0 for a null soldier.
    /// </summary>
    public bool isBaoji(SoldierController myCtrol)
    {
        int currentselfBaojilv = GetBaojilv(myCtrol);
        int num = InGameTools.SelfRandomRange(1, 100);
        if (num <= currentselfBaojilv)
        {
            return true;
        }
        return false;
    }
	
    public int GetMingzhonglv(SoldierController sol)
    {
        if (sol != null)
        {
			return sol.Attribute.rate_hit;
        }
        HLog.LogWarning("sol == null");
        return 0;
    }
    public int GetShanbilv(SoldierController sol)
    {
       if (sol != null)
        {
			return sol.Attribute.rate_avoid;
        }
        HLog.LogWarning("sol == null");
        return 0;
    }
    /// <summary>
    /// Adds crit buffs to the base crit rate. The code treats the buff value as a factor around 1,
    /// and (value - 1) * 100 turns it into percentage points. Example: rate_boom 20 with a factor
    /// of 1.25 gives 20 + 25 = 45. Floats such as 1.15 may floor one point lower.
    /// </summary>
    public int GetBaojilv(SoldierController sol)
    {
        if (sol != null)
        {
			float defaultBaojilv = sol.BuffMgr.caculateValue(JnBuffEffectType.jiaBaoji,
				JnBuffEffectType.jianBaoji, ParamDataType.BaiFenBi);
			defaultBaojilv = sol.Attribute.rate_boom + Mathf.FloorToInt((defaultBaojilv - 1) * 100); 
			return Mathf.FloorToInt(defaultBaojilv);
        }
        HLog.LogWarning("sol == null");
        return 0;
    }
	
	/// <summary>
	/// Unlike the SoldierController overload, these attribute-based getters return the stored rate
	/// without any buff adjustment.
	/// </summary>
	public int GetMingzhonglv(SoldierAttribute soldier_attribute)
    {
		if (soldier_attribute != null)
		{
            return soldier_attribute.rate_hit;
		}
		HLog.LogWarning("sol == null");
		return 0;
	}

    public int GetShanbilv(SoldierAttribute soldier_attribute)
    {
		if (soldier_attribute != null)
		{
			return soldier_attribute.rate_avoid;
		}
		HLog.LogWarning("sol == null");
		return 0;
    }

	public int GetBaojilv(SoldierAttribute soldier_attribute)
    {
		if (soldier_attribute != null)
		{
			HLog.LogWarning("----baojilv = " + soldier_attribute.rate_boom);
			return soldier_attribute.rate_boom;
		}
        HLog.LogWarning("sol == null");
        return 0;
    }
	
    // --------------- SoldierAttributeTemplate -----------------
	protected int compareSoldierLevelupAttributeTemplate(SoldierLevelupAttributeTemplate temp, int Id)
	{
		// Orders level-up attribute entries by ID.
		if (temp.ID < Id)
		{
			return -1;
		}
		if (temp.ID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	protected int compareSoldierSkillListTemplate(SoldierSkillListTemplate temp, int Id)
	{
		// Orders skill-list entries by ID.
		if (temp.ID < Id)
		{
			return -1;
		}
		if (temp.ID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	public SoldierSkillListTemplate GetSoldierSkillListTemplateByID(int id)
	{
		return TemplateFinder.FindItemByID<SoldierSkillListTemplate>(m_ConfSoldierTemplateClass.m_SoldierSkillListTemplates,
			new TemplateCompare<SoldierSkillListTemplate>(compareSoldierSkillListTemplate), id);
	}
	
	public SoldierLevelupAttributeTemplate GetSoldierLevelupAttributeTemplateByID(int id, int level)
	{
		// Delegates to the soldier container, which resolves the id and level pair itself.
		return m_ConfSoldierTemplateClass.GetSoldierLevelupAttributeTemplate(id, level);
	}

	// --------------------------------------------------------------------------------------
	//根据士兵id，读取对应的士兵属性表（每种兵有很多条属性，从0级开始的各种等级）
	// --------------------------------------------------------------------------------------
	public SoldierLevelupAttributeTemplate[] GetSoldierLevelupAttributeTemplateArrayByID(int id)
	{
		return m_ConfSoldierTemplateClass.GetSoldierLevelupAttributeArrayTemplate(id);
	}

	// --------------------------------------------------------------------------------------
	//如果没有达到最高级，我们做一个容错，取得和当前经验适配的最高级，而不是-1级或者最高级。
	//如果达到最高级，会取得最高级，已经满足我们的要求
	// --------------------------------------------------------------------------------------
	public SoldierLevelupAttributeTemplate GetPropLevelAttrByExp(int solId, int exp)
	{
		SoldierLevelupAttributeTemplate[] solTem = GetSoldierLevelupAttributeTemplateArrayByID(solId);
		if (null == solTem || solTem.Length <= 0) return null;
		int total = solTem.Length;
		int index = -1;

		for (int i = 0; i < total; i ++)
		{
			SoldierLevelupAttributeTemplate template = solTem[i];
			if (exp < template.needed_exp)
			{
				index = i;
				break;
			}
		}

		index --;
		if (index >= 0)
		{
			return solTem[index];
		}

		return solTem[total - 1];
	}
	// ---------------------------------------------------
	protected int compareSoldierBaseAttributeTemplate(SoldierBaseAttributeTemplate temp, int Id)
	{
		// Orders base soldier entries by ID.
		if (temp.ID < Id)
		{
			return -1;
		}
		if (temp.ID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	public SoldierBaseAttributeTemplate GetSoldierBaseAttributeTemplateByID(int id)
	{
		return TemplateFinder.FindItemByID<SoldierBaseAttributeTemplate>(m_ConfSoldierTemplateClass.m_SoldierBaseAttributes,
			new TemplateCompare<SoldierBaseAttributeTemplate>(compareSoldierBaseAttributeTemplate), id);
	}
	
	// --------------- NPCAttributeTemplate -----------------
	protected int compareNPCAttributeTemplate(NPCAttributeTemplate temp, int Id)
	{
		// Orders NPC entries by ID.
		if (temp.ID < Id)
		{
			return -1;
		}
		if (temp.ID > Id)
		{
			return 1;
		}
		return 0;
	}
	
	public NPCAttributeTemplate GetNpcTemplateByID(int id)
	{
		return TemplateFinder.FindItemByID<NPCAttributeTemplate>(m_ConfNPCTemplate.m_NPCTemplates,
			new TemplateCompare<NPCAttributeTemplate>(compareNPCAttributeTemplate), id);
	}
	// --------------------根据兵id读取兵属性获得生产兵需要的时间-----------------
	public int GetSoldierCreationTimeByID(int id)
	{
		// Returns 0 when the soldier id is unknown, so 0 can't be told apart from a configured
		// cooldown of 0.
		SoldierBaseAttributeTemplate temp = GetSoldierBaseAttributeTemplateByID(id);
		if (temp == null)
		{
			return 0;
		}
		return temp.cool_down_time_create_soldier;
	}
	// --------------根据兵id读取兵属性获得生产兵需要的金钱------------------
	public int GetSoldierCreationCostByID(int id)
	{
		// Returns 0 when the soldier id is unknown.
		SoldierBaseAttributeTemplate temp = GetSoldierBaseAttributeTemplateByID(id);
		if (temp == null)
		{
			return 0;
		}
		return temp.money_create_soldier;
	}	
	
	/// <summary>
	/// Turns a stat into HP as a percentage and rounds up. Example: 33 at 50 percent gives 1650 /
	/// 100 = 16.5, which becomes 17. The multiplication is done in int before the float division.
	/// </summary>
	public int HPFunc(int Tili, int TiliZhuanHP)
	{
		int tili = Mathf.CeilToInt(Tili * TiliZhuanHP / 100.0f);
		return tili;
	}
	/// <summary>
	/// Percentage conversion without rounding: 33 at 50 percent gives 16.5. The int product is
	/// formed before dividing.
	/// </summary>
	public float WuligongjiFunc(int Liliang, int LiliangZhuanWuligongji)
	{
		float Liliang1 = Liliang * LiliangZhuanWuligongji / 100.0f;
		return Liliang1;
	}
	
	/// <summary>
	/// Damage reduction as armor / (armor + 200): 0 gives 0, 200 gives 0.5, and larger values
	/// approach but never reach 1.
	/// </summary>
	public float WulishanghaiJianmian(float wukang)
	{
		float dengjijianmian = wukang / (wukang + 200.0f);
		return dengjijianmian;
	}
	
	public float MofagongjiFunc(int Zhili, int ZhiliZhuanMofagongji)
	{
		float Liliang1 = Zhili * ZhiliZhuanMofagongji / 100.0f;
		return Liliang1;
	}
	
	/// <summary>
	/// Same curve as the physical reduction: 200 gives 0.5.
	/// </summary>
	public float MofashanghaiJianmian(float mokang)
	{
		float dengjijianmian = mokang / (mokang + 200.0f);
		return dengjijianmian;
	}
	
	/// <summary>
	/// Damage is (attack * (1 - defence / (defence + 8000)) + extra) times the type factor. The
	/// extra damage skips the defence reduction but is still scaled by the factor. Example: attack
	/// 1000, defence 8000, extra 100, factor 1 gives 600.
	/// </summary>
	public float CalculateSoldierHurtWithXiangKe(float attackValue, float extralHurt, float defence, TotemType attacktype, TotemType defencetype)
	{
		return (attackValue * (1 - defence / (defence + 8000)) + extralHurt) * AttackDefenseFactor[(int)attacktype, (int)defencetype];
	}
	
	public bool IsXiangke(TotemType attacktype, TotemType defencetype)
	{
		// Exact float comparison against 1.0, which works because the table holds literal 1s and
		// the ElemetScale values.
		if(AttackDefenseFactor[(int)attacktype, (int)defencetype] != 1.0f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Headquarters damage ignores defence and the type table and is a plain sum.
	/// </summary>
	public float CalculateHQHurtWithXiangKe(float attackValue, float extralHurt)
	{
		return attackValue + extralHurt;
	}

	public SoldierAttribute GetSoldierAttributeByIDAndLevel(int soldierID, int iLevel)
	{
		// The temporary NPC entry carries only the soldier id and level; its other fields keep
		// whatever the NPCAttributeTemplate constructor gives them, and where they are not
		// positive, table values are used.
		NPCAttributeTemplate temp = new NPCAttributeTemplate();
		temp.soldier_id = soldierID;
		temp.soldier_level = iLevel;
		SoldierAttribute result = GetSoldierAttributeByNPCAtt(temp);
		return result;
	}

	//由NPBAttributeTemplate得到NPC的属性值
	public SoldierAttribute GetSoldierAttributeByNPCAtt(NPCAttributeTemplate npcAtt)
	{
		SoldierAttribute temp = new SoldierAttribute();

		//基础属性（从兵表读取）
		temp.base_attribute = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npcAtt.soldier_id);

		//等级属性（从兵的等级属性表读取）
		temp.levelup_attribute = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(npcAtt.soldier_id, npcAtt.soldier_level);
		// The level-up entry is checked before the base entry, so a soldier missing from both only
		// logs the level-up error.
		if (temp.levelup_attribute == null)
		{
			HLog.LogError("Cannot find levelup Templete By ID:" + npcAtt.soldier_id + " Level:" + npcAtt.soldier_level);
			return null;
		}

		if (temp.base_attribute == null)
		{
			HLog.LogError("Cannot find base Templete By ID:" + npcAtt.soldier_id);
			return null;
		}


		// A positive NPC aiID wins; otherwise the soldier's general strategy id is used.
		temp.ai_ID = npcAtt.aiID > 0?npcAtt.aiID : temp.base_attribute.general_strategy_id;
		
		//一技能ID
		temp.skill_ID_1 = temp.base_attribute.skill_id_1;
		//二技能ID
		temp.skill_ID_2 = temp.base_attribute.skill_id_2;

        // Both skill templates are resolved at the skill level derived from the soldier level and
        // may be null, since that lookup returns null when neither the exact level nor level 1
        // exists.
        int validLv = GameConf.GetValidSkillLvBySoldierLv(npcAtt.soldier_level);
        temp.skill_template_1 = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(temp.skill_ID_1, validLv);
        temp.skill_template_2 = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(temp.skill_ID_2, validLv);

		temp.soldier_id = npcAtt.soldier_id;
		temp.SoldierLevel = npcAtt.soldier_level;
		temp.soldier_name = npcAtt.npc_name;
		
		//当前血量
		temp.current_hp = npcAtt.HP > 0?npcAtt.HP : temp.levelup_attribute.HP;
		//总血量--初始和当前血量一样
		temp.HP = temp.current_hp;
		//攻击速度
		temp.attack_speed = npcAtt.attack_speed > 0?npcAtt.attack_speed : temp.base_attribute.attack_speed;
		//移动速度
		temp.move_speed = npcAtt.move_speed >0?npcAtt.move_speed : temp.base_attribute.move_speed;
		//出售价格
		temp.money_create_soldier = npcAtt.price > 0?npcAtt.price : temp.base_attribute.money_create_soldier;
		//攻击
		temp.Attack = npcAtt.Attack > 0?npcAtt.Attack : temp.levelup_attribute.Attack;
		//防御
		temp.Defense = npcAtt.Defense > 0?npcAtt.Defense : temp.levelup_attribute.Defense;
		//闪避率
		temp.rate_avoid = npcAtt.rate_avoid >0?npcAtt.rate_avoid : temp.base_attribute.rate_avoid;
		//命中率
		temp.rate_hit = npcAtt.rate_hit > 0?npcAtt.rate_hit : temp.base_attribute.rate_hit;
		//暴击率
		temp.rate_boom = npcAtt.rate_boom > 0?npcAtt.rate_boom : temp.base_attribute.rate_boom;
		//攻击克制
		temp.attack_type = npcAtt.attack_type != 0?npcAtt.attack_type : temp.base_attribute.attack_type;
		//防御克制
		temp.defense_type = npcAtt.defense_type != 0?npcAtt.defense_type : temp.base_attribute.defense_type;
		// grid_size overrides the body width when positive; any width above 10 is logged and
		// clamped to 10.
		temp.width_body = npcAtt.grid_size > 0?npcAtt.grid_size : temp.width_body;
        if (temp.width_body > 10)
        {
            HLog.LogError("May error bodySize npcId:" + npcAtt.ID + ",soldId: " + npcAtt.soldier_id);
            temp.width_body = 10;
        }
		return temp;
	}
	/// <summary>
	/// When Beilv is positive, HP, current HP, Attack and Defense are recomputed as npcAtt's own
	/// fields times Beilv, truncated. The scaling starts from npcAtt's fields rather than the table
	/// fallback values. Example: npcAtt.HP 1000 and Beilv 1.5 give 1500. The base call must not
	/// return null, since its result is written to directly.
	/// </summary>
	public SoldierAttribute GetSoldierAttributeByNPCAtt(NPCAttributeTemplate npcAtt,float Beilv)
	{
		SoldierAttribute temp = GetSoldierAttributeByNPCAtt(npcAtt);
		//当倍率大于0时，需要根据倍率修改兵的HP和攻防属性
		if(Beilv > TMath.Epsilon)
		{
			//当前血量
			temp.current_hp = (int)((float)npcAtt.HP * Beilv);
			//总血量--初始和当前血量一样
			temp.HP = (int)((float)npcAtt.HP * Beilv);
			//攻击
			temp.Attack = (int)((float)npcAtt.Attack * Beilv);
			//防御
			temp.Defense = (int)((float)npcAtt.Defense * Beilv);
		}
		
		return temp;
	}
	/// <summary>
	/// Applies per-stat multipliers on top of the Beilv result. fTizhixishu scales the
	/// already-scaled HP, while fLiliangxishu and fZhilixishu restart from npcAtt's raw Attack and
	/// Defense. Example: Attack 200, Beilv 2 gives 400, and fLiliangxishu 1.5 then sets it to 300,
	/// not 600.
	/// </summary>
	public SoldierAttribute GetSoldierAttributeByNPCAtt(NPCAttributeTemplate npcAtt, float Beilv, 
		float fLiliangxishu, float fZhilixishu, float fTizhixishu)
	{
		SoldierAttribute temp = GetSoldierAttributeByNPCAtt(npcAtt, Beilv);
		if(fTizhixishu > TMath.Epsilon)
		{
			temp.current_hp = (int)((float)temp.HP * fTizhixishu);
			//总血量--初始和当前血量一样
			temp.HP = (int)((float)temp.HP * fTizhixishu);
		}
		if(fLiliangxishu > TMath.Epsilon)
		{
			temp.Attack = (int)((float)npcAtt.Attack * fLiliangxishu);
		}
		if(fZhilixishu > TMath.Epsilon)
		{
			temp.Defense = (int)((float)npcAtt.Defense * fZhilixishu);
		}
		
		return temp;
	}
	public SoldierBaseInfo GetSoldierBaseInfoFromIDAndLevel(int iID, int iLevel)
	{
		// Uses the soldier id as user_soldier_id too, and narrows the level to short.
		SoldierBaseInfo result = new SoldierBaseInfo
		{
			soldier_id = iID,
			SoldierLevel = (short)iLevel,
            user_soldier_id = iID,
		};
		return result;
	}
	
	/// <summary>
	/// Collects every NPC id the NPC's two skills can summon through traps, following chains of
	/// summons. It recurses with CollectExtraSoldierBySkill; _level is the remaining depth budget,
	/// and a negative budget stops the chain with an empty set. Unknown NPCs or soldiers give an
	/// empty set.
	/// </summary>
	public HashSet<int> CollectExtraSoldierByNpcId(int npcId, int _level)
	{
		HashSet<int> result = new HashSet<int>();
		if (_level < 0)
		{
			return result;
		}

		if (npcId > 0)
		{
			NPCAttributeTemplate npcTemp = GameConf.Instance.GetNpcTemplateByID(npcId);
			if (npcTemp != null)
			{
				SoldierBaseAttributeTemplate soldierInfo = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(npcTemp.soldier_id);
				if (soldierInfo != null)
				{
                    int validLv = GameConf.GetValidSkillLvBySoldierLv(npcTemp.soldier_level);
                    // Skills here are looked up by soldier skill tier
                    // (GetSoldierSkillTemplateByIDAndLevel), unlike the resource collectors, which
                    // take the exact or level-1 template.
                    SoldierSkillTemplate skill_1 = GameConf.Instance.GetSoldierSkillTemplateByIDAndLevel(soldierInfo.skill_id_1, validLv);
					HashSet<int> fromSkill1Set = CollectExtraSoldierBySkill(skill_1, _level);
					foreach (int id in fromSkill1Set)
					{
						result.Add(id);
					}
					
                    SoldierSkillTemplate skill_2 = GameConf.Instance.GetSoldierSkillTemplateByIDAndLevel(soldierInfo.skill_id_2, validLv);
					fromSkill1Set = CollectExtraSoldierBySkill(skill_2, _level);
					foreach (int id in fromSkill1Set)
					{
						result.Add(id);
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Gathers the resource names a soldier needs: model resources when the model isn't cached yet,
	/// plus the AI and skill resource lists from Conf2Instance. Only the model list is
	/// de-duplicated; the AddRange calls may repeat names. With bRecsusive set, summoned NPCs'
	/// resources are added too.
	/// </summary>
	public List<string> CollectResourceByBaseInfo(SoldierBaseInfo info, bool bRecsusive, Dictionary<string, List<string>> fxDict)
	{
		List<string> result = new List<string>();
		if (info.soldier_id != 0)
		{
			SoldierBaseAttributeTemplate att = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);
			if (att == null)
			{
				return result;
			}
			
			// Model resources are skipped entirely once ResManager holds a cached object for this
			// model id.
			if (!ResManager.Instance.HaveCachedSoldierGameObject(att.id_3d_model))
			{
				List<string> full = SoldierModelHelper.GetResListFromSkinID_CombineRes(att.id_3d_model);
				foreach(string str in full)
				{
					if(!result.Contains(str))
					{
						result.Add(str);	
					}
				}
			}
			
			result.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(att.general_strategy_id, fxDict, info.soldier_id));
			// These pass the info's skill1_lv and skill2_lv values where the base-attribute
			// variant passes the skill ids.
			result.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(info.skill1_lv, fxDict, info.soldier_id));
			result.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(info.skill2_lv, fxDict, info.soldier_id));
			
			// 是否需要链式搜索他的陷阱
			if (bRecsusive)
			{
				SoldierAttribute targetTemp = null;
				// The chain through summoned NPCs only runs for soldiers the local player owns,
				// keyed by user_soldier_id.
				if (GameController.Instance.LocalPlayer.Soldiers.TryGetValue(info.user_soldier_id, out targetTemp))
				{
                    SoldierSkillTemplate skillOne = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(att.skill_id_1, 1);
					if (skillOne != null)
					{
						// A depth budget of 3 is passed, and each summoned NPC's resources are
						// collected without further recursion.
						HashSet<int> tempSet = GameConf.Instance.CollectExtraSoldierBySkill(skillOne, 3);
						if (tempSet.Count > 0)
						{
							foreach (int id in tempSet)
							{
								NPCAttributeTemplate temp = GameConf.Instance.GetNpcTemplateByID(id);
								if (temp != null)
								{
									SoldierBaseAttributeTemplate att2 = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(temp.soldier_id);
									result.AddRange(CollectResourceByBaseAtt(att2, false, fxDict));
								}
							}
						}
					}

					{
	                    SoldierSkillTemplate skillTwo = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(att.skill_id_2, 1);
						if(skillTwo != null)
						{
							HashSet<int> tempSet = GameConf.Instance.CollectExtraSoldierBySkill(skillTwo, 3);
							if (tempSet.Count > 0)
							{
								foreach (int id in tempSet)
								{
									NPCAttributeTemplate temp = GameConf.Instance.GetNpcTemplateByID(id);
									if (temp != null)
									{
										SoldierBaseAttributeTemplate att2 = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(temp.soldier_id);
										result.AddRange(CollectResourceByBaseAtt(att2, false, fxDict));
									}
								}
							}
						}
					}
				}
			}
		}

		return result;
	}
	
	/// <summary>
	/// Same collection as CollectResourceByBaseInfo but starting from a base template and passing
	/// skill_id_1 and skill_id_2 to Conf2Instance. A null template gives an empty list, which is
	/// how unresolved summoned soldiers are skipped safely.
	/// </summary>
	private List<string> CollectResourceByBaseAtt(SoldierBaseAttributeTemplate att, bool rec, Dictionary<string, List<string>> fxDict)
	{
		List<string> result = new List<string>();
		if (att != null)
		{
			if (!ResManager.Instance.HaveCachedSoldierGameObject(att.id_3d_model))
			{
				List<string> full = SoldierModelHelper.GetResListFromSkinID_CombineRes(att.id_3d_model);
				foreach (string str in full)
				{
					if (!result.Contains(str))
					{
						result.Add(str);
					}
				}
			}
			result.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(att.general_strategy_id, fxDict, att.ID));
			result.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(att.skill_id_1, fxDict, att.ID));
			result.AddRange(GameConf.Conf2Instance.GetResListFormComplexAIID(att.skill_id_2, fxDict, att.ID));

			// Recursion is one level deep: summoned NPCs are collected with rec set to false.
			if (rec)
			{
                SoldierSkillTemplate skillOne = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(att.skill_id_1, 1);

				if (skillOne != null)
				{
					HashSet<int> tempSet = GameConf.Instance.CollectExtraSoldierBySkill(skillOne, 3);
					if (tempSet.Count > 0)
					{
						foreach (int id in tempSet)
						{
							NPCAttributeTemplate temp = GameConf.Instance.GetNpcTemplateByID(id);
							if (temp != null)
							{
								SoldierBaseAttributeTemplate att2 = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(temp.soldier_id);
								result.AddRange(CollectResourceByBaseAtt(att2, false, fxDict));
							}
						}
					}
				}

                SoldierSkillTemplate skillTwo = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(att.skill_id_2, 1);
				if (skillTwo != null)
				{
					HashSet<int> tempSet = GameConf.Instance.CollectExtraSoldierBySkill(skillTwo, 3);
					if (tempSet.Count > 0)
					{
						foreach (int id in tempSet)
						{
							NPCAttributeTemplate temp = GameConf.Instance.GetNpcTemplateByID(id);
							if (temp != null)
							{
								SoldierBaseAttributeTemplate att2 = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(temp.soldier_id);
								result.AddRange(CollectResourceByBaseAtt(att2, false, fxDict));
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Follows trap effects to trap templates and then summon effects, treating every positive
	/// summon parameter as an NPC id. Each hop through an NPC lowers the budget by one, so _level 0
	/// still returns direct summons. Example: _level 3 follows four hops of summons, and the fifth
	/// call receives -1 and returns empty, so summon cycles always terminate.
	/// </summary>
	public HashSet<int> CollectExtraSoldierBySkill(SoldierSkillTemplate _skill, int _level)
	{
		HashSet<int> result = new HashSet<int>();
		if (_level < 0)
		{
			return result;
		}

		if (_skill != null)
		{
			if(_skill.Effects != null)
			{
				for(int i = 0 ;i < _skill.Effects.Length; i ++)
				{
					SoldierSkillTemplate.JnEffect effect = _skill.Effects[i];
					// --------------- 陷阱类技能
					if (effect.Type == JnEffectType.trap)
					{
						for (int j = 0; j < effect.Params.Length; j ++)
						{
							int paramJ = effect.Params[j];
							if (paramJ > 0)
							{
								TrapTemplate temp = GameConf.Instance.GetTrapTemplateByID(paramJ);
								if (temp != null)
								{
									for (int k = 0; k < temp.Effects.Length; k ++)
									{
										SoldierSkillTemplate.JnEffect effect2 = temp.Effects[k];
										if (effect2.Type == JnEffectType.zhaohuan)
										{
											for (int l = 0; l < effect2.Params.Length; l++)
											{
												int paramL = effect2.Params[l];
												if (paramL > 0)
												{
													result.Add(paramL);
													HashSet<int> tempSet = null;
													// Recurses through the summoned NPC's own skills
													// with one less level of budget and merges the ids
													// into this result.
													tempSet = CollectExtraSoldierByNpcId(paramL, _level - 1);
													foreach (int id in tempSet)
													{
														result.Add(id);
													}												
												}
											}
										}
									}
								}
							}	
						}
					}
				}
			}
		}
		return result;
	}


	// ---------------- 士兵游戏中的声音
	public SoldierSoundConfig GetSoldierSoundConfig(int iSoldierID)
	{
		// Ids above 100000 lose their last digit before the lookup: 123456 becomes 12345, while
		// 100000 itself is unchanged.
		if(iSoldierID / 100000f > 1)
		{
            iSoldierID = Mathf.FloorToInt(iSoldierID / 10f);
		}
		HLog.Log("Try get GetSoldierSoundConfig ID: -- " + iSoldierID);
		foreach (SoldierSoundConfig item in m_ConfSoldierSoundTemplate.m_SoldierSoundList)
		{
			if (item.m_iSoldierID == iSoldierID)
			{
				return item;
			}
		}
		return null;
	}

	public UISoundConfig GetUISoundConfig(eUISoundType type)
	{
		// Returns the first UI sound entry of the given type, or null.
		foreach (UISoundConfig item in m_ConfSoldierSoundTemplate.m_UISoundList)
		{
			if (item.m_SoundType == type)
			{
				return item;
			}
		}
		return null;	
	}

	/// <summary>
	/// Picks an impact sound by indexing the attack sound table with the weapon type's integer
	/// value and then its m_SoundIDs with the armor type's. The resulting group id is resolved
	/// through TemplateFinder. Either type being undefined gives null, and the enum values must be
	/// valid indices into both arrays.
	/// </summary>
	public OnAttackSoundConfigUnit GetOnAttackSoldierSound(eWeaponType weaponType, eArmorType armorType)
	{
		if ( weaponType == eWeaponType.undefined || armorType == eArmorType.undefined )
		{
			return null;
		}
		int currentAmour = (int)armorType;
		int currentWeapont = (int)weaponType;	
		OnAttackSoundConfig config = m_ConfSoldierSoundTemplate.m_OnAttackSoundList[currentWeapont];
		int groupID = config.m_SoundIDs[currentAmour];
		return GetOnAttackSoundConfigUnitByID(groupID);
	}

	protected int compareOnAttackSoundGroup(OnAttackSoundConfigUnit temp, int Id)
	{
		// Orders sound groups by m_SoundGroupID.
		if (temp.m_SoundGroupID < Id)
		{
			return -1;
		}
		if (temp.m_SoundGroupID > Id)
		{
			return 1;
		}
		return 0;
	}

	public OnAttackSoundConfigUnit GetOnAttackSoundConfigUnitByID(int id)
	{		
		return TemplateFinder.FindItemByID<OnAttackSoundConfigUnit>(m_ConfSoldierSoundTemplate.m_OnAttackSoundGroup,
			new TemplateCompare<OnAttackSoundConfigUnit>(compareOnAttackSoundGroup), id);
	}

	// ---------------------
	public StoneInfoTemplate GetStoneInfoTemplateByID(int stone_id)
	{
		// Linear scan by stone_id; the first match or null.
		for(int index = 0; index < m_confStoneInfoTemplate.m_stoneInfoTemplates.Length; index++)
		{
			if(m_confStoneInfoTemplate.m_stoneInfoTemplates[index].stone_id == stone_id)
			{
				return m_confStoneInfoTemplate.m_stoneInfoTemplates[index];
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the stone of the same type at the next level. stone_id must exist, since its template
	/// is dereferenced without a null check; the result is null at the highest configured level.
	/// </summary>
	public StoneInfoTemplate GetNextLevelStoneInfoTemplateById(int stone_id)
	{
		StoneInfoTemplate tempalte = GetStoneInfoTemplateByID(stone_id);
		for(int index = 0; index < m_confStoneInfoTemplate.m_stoneInfoTemplates.Length; index++)
		{
			if(m_confStoneInfoTemplate.m_stoneInfoTemplates[index].stone_type == tempalte.stone_type 
			   && m_confStoneInfoTemplate.m_stoneInfoTemplates[index].stone_level == tempalte.stone_level + 1)
			{
				return 	m_confStoneInfoTemplate.m_stoneInfoTemplates[index];
			}
		}
		return null;
	}
	
	//---------------- 士兵图腾合成---------------
	public SoldierTotemUpgradeInfo GetTuTengHeChengInfoByID(int iID)
	{
		// Matches on m_iTuTengID; the first match or null.
		for(int i = 0; i < m_ConfTuTengHeChengInfoTemplate.m_SoldierTotemUpgradeInfoTemplates.Length; i++)
		{
			if(m_ConfTuTengHeChengInfoTemplate.m_SoldierTotemUpgradeInfoTemplates[i].m_iTuTengID == iID)
			{
				return m_ConfTuTengHeChengInfoTemplate.m_SoldierTotemUpgradeInfoTemplates[i];
			}
		}
		return null;
	}
	//---根据图腾兵的ID,查找转换配置信息---
	public SoldierTotemUpgradeInfo GetSoldierUpgradeInfoBySoliderID(int sourceSoldierID)
	{
		// Matches on m_iSoldierID, the source soldier, instead of the upgrade's own id.
		for(int i = 0; i < m_ConfTuTengHeChengInfoTemplate.m_SoldierTotemUpgradeInfoTemplates.Length; i++)
		{
			if(m_ConfTuTengHeChengInfoTemplate.m_SoldierTotemUpgradeInfoTemplates[i].m_iSoldierID == sourceSoldierID)
			{
				return m_ConfTuTengHeChengInfoTemplate.m_SoldierTotemUpgradeInfoTemplates[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Two display names shared across all instances.
	/// </summary>
	public static readonly string[] DieEffectTypeNames = {"撞屏", "溶解",};
    /// <summary>
    /// Defines the soldier AI states PATROL, ATTACK_TARGET, ATTACK_HEADQUARTER, OUTOFCONTROL and
    /// DIE as key/value lines. Each ACTION value is a multi-line table literal with escaped line
    /// breaks. DIE runs its die animation action before an exit action. State names must match the
    /// FROM and TO names in m_SoldierTransition.
    /// </summary>
    private StateUnit[] m_SoldierStateUnits = 
        new StateUnit[]{new StateUnit(
            new string[]{"NAME = PATROL",
                        "DURATION = -1",
                        "ACTION = \r\n                { \r\n                    [0] = \r\n                    {\r\n                        TYPE = AI_MoveToHeaderquarter,\r\n                        DURATION = 100,\r\n                        FOLLOW = -1,\r\n                    },\r\n                }"}),
            new StateUnit(
            new string[]{"NAME = ATTACK_TARGET",
                        "DURATION = -1",
                        "ACTION = \r\n                {\r\n                    [0] = \r\n                    {\r\n                        TYPE = AI_AttackAction,\r\n                        DURATION = 100,\r\n                        FOLLOW = -1,\r\n                    },\r\n                }"}),
            new StateUnit(
            new string[]{"NAME = ATTACK_HEADQUARTER",
                        "DURATION = -1",
                        "ACTION = \r\n                {\r\n                    [0] = \r\n                    {\r\n                        TYPE = AI_AttackHeadquarter,\r\n                        DURATION = 100,\r\n                        FOLLOW = -1,\r\n                    },\r\n                }"}),
            new StateUnit(
            new string[]{"NAME = OUTOFCONTROL",
                        "DURATION = -1",
                        "ACTION = \r\n        {\r\n            [0] = \r\n            {\r\n                TYPE = AI_OutOfControl,\r\n                DURATION = 100,\r\n                FOLLOW = -1,\r\n            },\r\n        }"}),
            new StateUnit(
            new string[]{"NAME = DIE",
                        "DURATION = -1",
                        "ACTION = \r\n        {\r\n            [0] = \r\n            {\r\n                TYPE = AI_PlayDieAnimation,\r\n                DURATION = 3000,\r\n                FOLLOW = -1,\r\n            },\r\n            [1] = \r\n            {\r\n                TYPE = AI_Exit,\r\n                DURATION = -1,\r\n                FOLLOW = -1,\r\n            },\r\n        }"}),
        };
	/// <summary>
	/// The AI config string names this property and SoldierTransitions; both return their arrays
	/// directly.
	/// </summary>
	public StateUnit[] SoldierStateUnits
	{
		get
		{
			return m_SoldierStateUnits;
		}
	}

    /// <summary>
    /// Fourteen transitions: every non-DIE state moves to DIE on KillDie, and nothing leaves DIE.
    /// The event name XXXXXXX drives both entering OUTOFCONTROL from the three active states and
    /// returning from it to PATROL. AttackTargetDie sends both attack states back to PATROL.
    /// </summary>
    private Transition[] m_SoldierTransition =
        new Transition[]{new Transition(
            new string[]{"FROM = PATROL",
                        "EVENT = AttackTarget",
                        "TO = ATTACK_TARGET"}),
            new Transition(
            new string[]{"FROM = PATROL",
                        "EVENT = AttackHeadquarter",
                        "TO = ATTACK_HEADQUARTER"}),
            new Transition(
            new string[]{"FROM = ATTACK_TARGET",
                        "EVENT = AttackHeadquarter",
                        "TO = ATTACK_HEADQUARTER"}),
            new Transition(
            new string[]{"FROM = ATTACK_HEADQUARTER",
                        "EVENT = AttackTarget",
                        "TO = ATTACK_TARGET"}),
            new Transition(
            new string[]{"FROM = ATTACK_HEADQUARTER",
                        "EVENT = AttackTargetDie",
                        "TO = PATROL"}),
            new Transition(
            new string[]{"FROM = ATTACK_HEADQUARTER",
                        "EVENT = KillDie",
                        "TO = DIE"}),
            new Transition(
            new string[]{"FROM = ATTACK_TARGET",
                        "EVENT = AttackTargetDie",
                        "TO = PATROL"}),
            new Transition(
            new string[]{"FROM = PATROL",
                        "EVENT = XXXXXXX",
                        "TO = OUTOFCONTROL"}),
            new Transition(
            new string[]{"FROM = ATTACK_TARGET",
                        "EVENT = XXXXXXX",
                        "TO = OUTOFCONTROL"}),
            new Transition(
            new string[]{"FROM = ATTACK_HEADQUARTER",
                        "EVENT = XXXXXXX",
                        "TO = OUTOFCONTROL"}),
            new Transition(
            new string[]{"FROM = OUTOFCONTROL",
                        "EVENT = XXXXXXX",
                        "TO = PATROL"}),
            new Transition(
            new string[]{"FROM = PATROL",
                        "EVENT = KillDie",
                        "TO = DIE"}),
            new Transition(
            new string[]{"FROM = OUTOFCONTROL",
                        "EVENT = KillDie",
                        "TO = DIE"}),
            new Transition(
            new string[]{"FROM = ATTACK_TARGET",
                        "EVENT = KillDie",
                        "TO = DIE"}),
        };
	public Transition[] SoldierTransitions
	{
		get
		{
			return m_SoldierTransition;
		}
	}

	/// <summary>
	/// An empty name, which is also the default, yields null; any other name, including null,
	/// returns the whole transition table.
	/// </summary>
	public Transition[] GetTransitionByName(string name = "")
	{
		if (name == string.Empty)
		{
			return null;
		}
		return m_SoldierTransition;
	}

#region 剧情(story)
	/// <summary>
	/// Each loop pass overwrites template before testing it, so when no id matches the result is
	/// the last entry rather than null; only an empty table yields null.
	/// </summary>
	public StoryTemplate GetStoryTemplate(int story_id)
	{
		StoryTemplate template = null;
		for (int index = 0; index < m_conf_story_template.m_story_templates.Length; index++)
		{
			template = m_conf_story_template.m_story_templates[index];
			if (story_id == template.story_id)
			{
				break;
			}
		}
		return template;
	}
    
    public StoryTemplate GetStoryTemplateByIndex(int story_index)
    {
        StoryTemplate template = null;
        // Checks both bounds and logs a warning for an out-of-range index, returning null.
        if (story_index < 0 || story_index >= m_conf_story_template.m_story_templates.Length)
        {
            HLog.LogWarning("GetStoryTemplateByIndex error, index = " + story_index);
        }
        else
        {
            template = m_conf_story_template.m_story_templates[story_index];
        }
        return template;
    }

	/// <summary>
	/// Uses the same loop as GetStoryTemplate: with no match the last reward entry is returned, and
	/// only an empty table yields null.
	/// </summary>
	public StoryRewardTemplate GetStoryRewardTemplate(int story_id)
	{
		StoryRewardTemplate template = null;
		for (int index = 0; index < m_conf_story_template.m_story_reward_templates.Length; index++)
		{
			template = m_conf_story_template.m_story_reward_templates[index];
			if (story_id == template.story_id)
			{
				break;
			}
		}
		return template;
	}
#endregion

	#region 任务系统
	public TaskTemplate GetTaskTemplateByID(int task_id)
	{
		// Linear scan by task_id; the first match or null.
		for (int index = 0; index < m_confTaskTemplate.m_taskTemplates.Length; index++)
		{
			if (task_id == m_confTaskTemplate.m_taskTemplates[index].task_id)
			{
				return m_confTaskTemplate.m_taskTemplates[index];
			}
		}

		return null;
	}
	#endregion

	#region ConfTextMainTemplate 针对通用识别ID的文本表
	/// <summary>
	/// Collects every text row sharing an index id, in config order, and warns when there are none.
	/// </summary>
	private List<TextMainTemplate> GetTextTemplateByID(int index_id)
	{
		List<TextMainTemplate> list_messages = new List<TextMainTemplate>();
		for (int index = 0; index < m_confTextMainTemplate.m_textMainTemplates.Length; index++)
		{
			if (index_id == m_confTextMainTemplate.m_textMainTemplates[index].indexID)
			{
				list_messages.Add(m_confTextMainTemplate.m_textMainTemplates[index]);
			}
		}
		if (list_messages.Count == 0)
		{
			HLog.LogWarning("ConfTextMain GetTextTemplateByID, no fint text, index_id " + index_id);
		}

		return list_messages;
	}

	/// <summary>
	/// Picks one text at random, weighting each row by its rate. The integer roll from Unity's
	/// Random.Range(1, 100) runs from 1 to 99, and each row's rate is subtracted until the roll
	/// fits. Example: rates [30, 70] and roll 45: 45 is above 30, leaving 15, which fits the second
	/// row.
	/// </summary>
	public string GetRandomTextByID(int index_id)
	{
		List<TextMainTemplate> list_messages = GetTextTemplateByID(index_id);
		string str_result = null;
		int random_result = UnityEngine.Random.Range(1, 100);
		for (int index = 0; index < list_messages.Count; index++)
		{
			if (random_result <= list_messages[index].rate)
			{
				str_result = list_messages[index].strText;
				break;
			}
			random_result -= list_messages[index].rate;
		}

		// With no pick, debug builds log and return the fallback text id 10000000 plus ": " and
		// the missing id, while release builds return an empty string. Asking for the fallback id
		// itself never recurses again and can return null in debug builds.
		if (str_result == null)
		{
			if (Debug.isDebugBuild)
			{
				HLog.LogWarning("ConfTextMain GetRandomTextByID, not find text index_id " + index_id);
				if (index_id != 10000000)
				{ 
					str_result = GetRandomTextByID(10000000) + ": "+ index_id;
				}
			}
			else
			{
				str_result = string.Empty;
			}
		}
		return str_result;
	}

	#endregion

	public TrapTemplate GetTrapTemplateByID(int id)
	{
		// Linear scan by ID; the first trap or null.
		for (int i = 0; i < m_ConfTrapTemplate.m_TrapTemplates.Length; i++)
		{
			if (m_ConfTrapTemplate.m_TrapTemplates[i].ID == id)
			{
				return m_ConfTrapTemplate.m_TrapTemplates[i];
			}
		}
		return null;

	}

	#region conf_world_boss_template
	public WorldBossTemplate GetWorldBossInfoByID(int id)
	{
		// Logs once per scanned entry, then returns the first boss with a matching ID or null.
		foreach(WorldBossTemplate temp in m_ConfWorldBossTemplate.m_WorldBossTemplates)
		{
			HLog.Log("[Avery] Boss of the World----------boss table ID = "+id);
			if(temp.ID == id)
			{
				return temp;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the world boss by ID and resolves its scene through GetSceneIDByBossLevel; an unknown
	/// id passes null, which picks a random two-player map.
	/// </summary>
	public int GetSceneIDByID(int id)
	{
		WorldBossTemplate bossLevel = null;
		for (int i = 0; i < m_ConfWorldBossTemplate.m_WorldBossTemplates.Length; i++)
		{
			if (m_ConfWorldBossTemplate.m_WorldBossTemplates[i].ID == id)
			{
				bossLevel = m_ConfWorldBossTemplate.m_WorldBossTemplates[i];
				break;
			}
		}
		return GetSceneIDByBossLevel(bossLevel);
	}

	/// <summary>
	/// Same resolution as the map-ID helpers: a given boss needs a matching two-player logic level
	/// or yields -1, and null triggers a single circular pass from a random start that returns the
	/// first two-player map or -1.
	/// </summary>
	public int GetSceneIDByBossLevel(WorldBossTemplate bossLevel)
	{
		int id = -1;
		if (bossLevel != null)
		{
			foreach (ConfLogicLevel temp in m_ConfLogicLevelTemplates.m_ConfLogicLevel)
			{
				if (temp.m_iLeveID == bossLevel.MapID && temp.m_iMaxPlayer == 2)
				{
					id = bossLevel.MapID;
					break;
				}
			}
		}
		else if (bossLevel == null && m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length > 0)
		{
			int randomindex = InGameTools.SelfRandomRange(0, m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length - 1);
			for (int i = 0; i < m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length; i++)
			{
				if (m_ConfLogicLevelTemplates.m_ConfLogicLevel[randomindex].m_iMaxPlayer == 2)
				{
					id = m_ConfLogicLevelTemplates.m_ConfLogicLevel[randomindex].m_iLeveID;
					break;
				}

				randomindex = (randomindex + 1) % m_ConfLogicLevelTemplates.m_ConfLogicLevel.Length;
			}
		}

		return id;
	}
	#endregion
}
