/*
 * Routes game-progress notifications, keyed by eCompleteType, to public events that other code
 * subscribes to, through one lazily created shared instance. Init clears the subscribers of every
 * event, then RegisterAction rebuilds the dictionary that maps each completion type to a private
 * forwarding method. PostTotemAction looks up the posted type, logs it and calls the mapped
 * forwarder. The forwarder invokes its matching event with the same untyped parameter, or returns
 * false when nothing is attached. Init has to run before any post, because the dictionary starts
 * empty and types missing from it are ignored without a log line.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameActionMgr
{
	/// <summary>
	/// Shared signature for the forwarders and for subscribers; what the object carries depends on
	/// the completion type posted, so a subscriber must know which type its event is fed by and
	/// cast accordingly.
	/// </summary>
	public delegate bool GameActionHandler(object paramArray);
	/// <summary>
	/// Created on the first read of Instance and kept for the rest of the run; every caller shares
	/// the dictionary and the subscriber lists held by this one object.
	/// </summary>
	private static GameActionMgr m_instance = null;
	public static GameActionMgr Instance
	{
		get
		{
			if(null == m_instance)
				m_instance = new GameActionMgr();
			return m_instance;
		}
	}
	/// <summary>
	/// Completion type to forwarder; stays empty until Init calls RegisterAction, and
	/// PostTotemAction reads nothing else when deciding whether a type is handled.
	/// </summary>
	Dictionary<eCompleteType, GameActionHandler> m_GameActionDictionary = new Dictionary<eCompleteType, GameActionHandler>();
	
	/// <summary>
	/// Subscribers attach with +=; when several are attached, invoking the event runs them all in
	/// order and hands back only the last handler's bool, so the forwarder's result reflects one
	/// subscriber, not all of them.
	/// </summary>
	public event GameActionHandler OnPopGoldHandler;
    public event GameActionHandler OnPopDiamondHandler;
    public event GameActionHandler OnPopPowerHandler;
    public event GameActionHandler OnPVPWinTimesHandler;
    public event GameActionHandler OnPVEWinTimesHandler;

    public event GameActionHandler OnSolderLevelHandler;
    public event GameActionHandler OnPlayerLevelHandler;
    public event GameActionHandler OnStoryEndHandle;
    public event GameActionHandler OnManualUnlockMoudleHandle;
    public event GameActionHandler OnTaskCompleteHandler;
    public event GameActionHandler OnCommitItemsHandle;
    public event GameActionHandler OnInGamePVECreateBossHandler;

    public event GameActionHandler OnGetItemsHandler;
    public event GameActionHandler OnArriveDestinationHandler;
    public event GameActionHandler OnGetFriendsHandler;
    public event GameActionHandler OnGetSoldierHandler;
    public event GameActionHandler OnPowerSpringLevelHandler;
    public event GameActionHandler OnVIPLevelHandler;
    public event GameActionHandler OnSoldierSkill1LevelHandler;
    public event GameActionHandler OnSoldierSkill2LevelHandler;

    public event GameActionHandler OnOffLineWinHandler;
    public event GameActionHandler OnPveRakeHandler;
    public event GameActionHandler OnJingyingWinHandler;
    public event GameActionHandler OnHireFriendTrainerHandler;
    public event GameActionHandler OnEquipEnhanceHandler;
    public event GameActionHandler OnGetEquipHandler;
	public event GameActionHandler OnGetPVPBoxHandler;
    public event GameActionHandler OnBuyGoodsHandler;
    public event GameActionHandler OnSummonTimesHandler;
    public event GameActionHandler OnQualifyingTimesHandler;
    public event GameActionHandler OnPve3StarsHandler;

    public event GameActionHandler OnGetRankSoldierHandler;
    public event GameActionHandler OnGetRankEquipmentHandler;

    public event GameActionHandler OnPlayEliteInstanceHandler;
    public event GameActionHandler OnPlayBountyInstanceHandler;
    public event GameActionHandler OnPlayHeroInstanceHandler;
    public event GameActionHandler OnPlayWorldBossHandler;
    public event GameActionHandler OnOpenTheChestHandler;
    public event GameActionHandler OnKillWorldBossHandler;

    /// <summary>
    /// Resets the manager: drops every subscriber and re-registers the forwarders. Anything that
    /// subscribed before a call to Init is detached by it, so subscriptions must be made after the
    /// last Init or they silently stop receiving posts.
    /// </summary>
    public void Init()
	{
		// Assigning null to a field-like event is only allowed inside the declaring class; outside
		// code can only add or remove its own handler.
		OnPopGoldHandler = null;
		OnPopDiamondHandler = null;
		OnPopPowerHandler = null;
		OnPVPWinTimesHandler = null;
		OnPVEWinTimesHandler = null;
		
		OnSolderLevelHandler = null;
		OnPlayerLevelHandler = null;
		OnStoryEndHandle = null;
		OnManualUnlockMoudleHandle = null;
		OnTaskCompleteHandler = null;
        OnCommitItemsHandle = null;
        OnInGamePVECreateBossHandler = null;
        
        OnGetItemsHandler = null;
		OnArriveDestinationHandler = null;
        OnHireFriendTrainerHandler = null;
		OnGetFriendsHandler = null;
		OnGetSoldierHandler = null;
		OnPowerSpringLevelHandler = null;
		OnVIPLevelHandler = null;
        OnSoldierSkill1LevelHandler = null;
        OnSoldierSkill2LevelHandler = null;

        OnEquipEnhanceHandler = null;
        OnOffLineWinHandler = null;
        OnPveRakeHandler = null;
        OnJingyingWinHandler = null;
        OnGetPVPBoxHandler = null;
        OnGetEquipHandler = null;
		OnBuyGoodsHandler = null;
        OnSummonTimesHandler = null;
        OnQualifyingTimesHandler = null;
        OnPve3StarsHandler = null;

        OnGetRankSoldierHandler = null;
        OnGetRankEquipmentHandler = null;
        OnPlayEliteInstanceHandler = null;
        OnPlayBountyInstanceHandler = null;
        OnPlayHeroInstanceHandler = null;
        OnPlayWorldBossHandler = null;
        OnOpenTheChestHandler = null;
        OnKillWorldBossHandler = null;

        // The forwarders read their event field at call time rather than capturing it, so the
        // dictionary built here keeps working for subscribers that attach later.
        RegisterAction();
	}
	
	/// <summary>
	/// Clearing first matters because Dictionary.Add throws ArgumentException on a key that is
	/// already present; without it a second Init would throw on the first entry.
	/// </summary>
	private void RegisterAction()
	{
		m_GameActionDictionary.Clear();
		
		m_GameActionDictionary.Add(eCompleteType.ePopGold, new GameActionHandler(OnPopGoldeAction));
		m_GameActionDictionary.Add(eCompleteType.ePopDiamond, new GameActionHandler(OnPopDiamondAction));
		m_GameActionDictionary.Add(eCompleteType.ePopPower, new GameActionHandler(OnPopPowerAction));
		// The key here is eDisposedPvpWin while the forwarder and event are named for PVP win
		// times, so search by the key when tracing what a post of that type reaches.
		m_GameActionDictionary.Add(eCompleteType.eDisposedPvpWin, new GameActionHandler(OnPVPWinTimesAction));
		m_GameActionDictionary.Add(eCompleteType.ePVEWinTimes, new GameActionHandler(OnPVEWinTimesAction));
		
		m_GameActionDictionary.Add(eCompleteType.eSoldierLevel, new GameActionHandler(OnSolderLevelAction));
		m_GameActionDictionary.Add(eCompleteType.ePlayerLevel, new GameActionHandler(OnPlayerLevelAction));
		m_GameActionDictionary.Add(eCompleteType.eStoryEnd, new GameActionHandler(OnStoryEndAction));
        // Key name is written as the enum declares it; the event it feeds is
        // OnManualUnlockMoudleHandle.
        m_GameActionDictionary.Add(eCompleteType.eManualUnlcokMoudle, new GameActionHandler(OnManualUnlockMoudleAction));
		// Unlike most keys this one and ARRIVE_DESTINATION use upper-case names; they feed
		// OnTaskCompleteHandler and OnArriveDestinationHandler respectively.
		m_GameActionDictionary.Add(eCompleteType.TASK_COMPLETE, new GameActionHandler(OnTaskCompleteAction));
		m_GameActionDictionary.Add(eCompleteType.eCommitItems, new GameActionHandler(OnCommitItemsAction));
		m_GameActionDictionary.Add(eCompleteType.ARRIVE_DESTINATION, new GameActionHandler(OnArriveDestinationAction));
		m_GameActionDictionary.Add(eCompleteType.eInGame_PVE_CreateBoss, new GameActionHandler(OnInGamePVECreateBossAction));

        //  friend
        m_GameActionDictionary.Add(eCompleteType.eGetFriends, new GameActionHandler(OnGetFriendsAction));
        m_GameActionDictionary.Add(eCompleteType.eHireFriendTrainer, new GameActionHandler(OnHireFriendTrainerAction));
        m_GameActionDictionary.Add(eCompleteType.eGetSoldier, new GameActionHandler(OnGetSoldierAction));
		m_GameActionDictionary.Add(eCompleteType.ePowerSpringLevel, new GameActionHandler(OnPowerSpringLevelAction));
		m_GameActionDictionary.Add(eCompleteType.eVIPLevel, new GameActionHandler(OnVIPLevelAction));
        m_GameActionDictionary.Add(eCompleteType.eSoldierSkillLevel_1, new GameActionHandler(OnSoldierSkill1LevelAction));
        m_GameActionDictionary.Add(eCompleteType.eSoldierSkillLevel_2, new GameActionHandler(OnSoldierSkill2LevelAction));

        // The forwarder for eEquipEnhance is named OnEquipEnhance without the Action suffix, but
        // behaves like the others.
        m_GameActionDictionary.Add(eCompleteType.eEquipEnhance, new GameActionHandler(OnEquipEnhance));
        m_GameActionDictionary.Add(eCompleteType.eOffLineWin, new GameActionHandler(OnOffLineWinAction));
        m_GameActionDictionary.Add(eCompleteType.ePveRake, new GameActionHandler(OnPveRakeAction));
        m_GameActionDictionary.Add(eCompleteType.eJingyingWin, new GameActionHandler(OnJingyingWinAction));
        m_GameActionDictionary.Add(eCompleteType.eGetPVPBox, new GameActionHandler(OnGetPVPBoxAction));
        m_GameActionDictionary.Add(eCompleteType.eGetEquip, new GameActionHandler(OnGetEquipAction));

		m_GameActionDictionary.Add(eCompleteType.eBuyGoods, new GameActionHandler(OnBuyGoodsAction));
        m_GameActionDictionary.Add(eCompleteType.eSummonTimes, new GameActionHandler(OnSummonTimesAction));
        m_GameActionDictionary.Add(eCompleteType.eQualifyingTimes, new GameActionHandler(OnQualifyingTimesAction));
        m_GameActionDictionary.Add(eCompleteType.ePve3Stars, new GameActionHandler(OnPve3StarsAction));

        m_GameActionDictionary.Add(eCompleteType.eGetRankSoldier, new GameActionHandler(OnGetRankSoldierAction));
        m_GameActionDictionary.Add(eCompleteType.eGetRankEquipment, new GameActionHandler(OnGetRankEquipmentAction));

        m_GameActionDictionary.Add(eCompleteType.ePlayEliteInstance, new GameActionHandler(OnPlayEliteInstanceAction));
        m_GameActionDictionary.Add(eCompleteType.ePlayBountyInstance, new GameActionHandler(OnPlayBountyInstanceAction));
        m_GameActionDictionary.Add(eCompleteType.ePlayHeroInstance, new GameActionHandler(OnPlayHeroInstanceAction));
        m_GameActionDictionary.Add(eCompleteType.ePlayWorldBoss, new GameActionHandler(OnPlayWorldBossAction));
        m_GameActionDictionary.Add(eCompleteType.eOpenTheChest, new GameActionHandler(OnOpenTheChestAction));
        
        // Last mapping; a new completion type needs an event, a forwarder, a null assignment in
        // Init and an entry here, or posts of it are dropped.
        m_GameActionDictionary.Add(eCompleteType.eKillWorldBoss, new GameActionHandler(OnKillWorldBossAction));
    }
	
	/// <summary>
	/// Dispatch entry point. Example: PostTotemAction(eCompleteType.ePopGold, x) finds the entry,
	/// logs, calls OnPopGoldeAction(x), which calls OnPopGoldHandler(x) if anything is attached.
	/// The bool it returns is discarded here, so a caller cannot tell whether any subscriber
	/// handled the post.
	/// </summary>
	public void PostTotemAction(eCompleteType actionId, object paramArray)
	{
		if(m_GameActionDictionary.ContainsKey(actionId))
		{
			// Logged only for registered types, and before checking whether any subscriber exists,
			// so a log line does not mean a handler ran.
			HLog.Log("  PostTotemAction.eCompleteType : "+actionId+"  paramArray : "+paramArray);
			// RegisterAction only stores freshly built delegates and the dictionary is private, so
			// this guard only matters if entries are ever set to null.
			if(null != m_GameActionDictionary[actionId])
				m_GameActionDictionary[actionId](paramArray);
		}
	}
	
	/// <summary>
	/// Returns the subscribers' result, or false when nothing is attached; the forwarders that
	/// follow use the same shape, reading the event field once for the null test and again for the
	/// call.
	/// </summary>
	private bool OnPVPWinTimesAction(object param)
	{
		if (OnPVPWinTimesHandler != null)
		{
			return OnPVPWinTimesHandler(param);
		}
		return false;
	}
	
	
	/// <summary>
	/// Registered for ePopGold under this spelling; renaming it means updating RegisterAction too.
	/// </summary>
	private bool OnPopGoldeAction(object param)
	{
		if (OnPopGoldHandler != null)
		{
			return OnPopGoldHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through ePopDiamond; result of OnPopDiamondHandler, or false when unsubscribed.
	/// </summary>
	private bool OnPopDiamondAction(object param)
	{
		if (OnPopDiamondHandler != null)
		{
			return OnPopDiamondHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through ePopPower; result of OnPopPowerHandler, or false when unsubscribed.
	/// </summary>
	private bool OnPopPowerAction(object param)
	{
		if (OnPopPowerHandler != null)
		{
			return OnPopPowerHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through ePVEWinTimes.
	/// </summary>
	private bool OnPVEWinTimesAction(object param)
	{
		if (OnPVEWinTimesHandler != null)
		{
			return OnPVEWinTimesHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through eSoldierLevel; the event name keeps the spelling OnSolderLevelHandler.
	/// </summary>
	private bool OnSolderLevelAction(object param)
	{
		if (OnSolderLevelHandler != null)
		{
			return OnSolderLevelHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through ePlayerLevel.
	/// </summary>
	private bool OnPlayerLevelAction(object param)
	{
		if (OnPlayerLevelHandler != null)
		{
			return OnPlayerLevelHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through eStoryEnd.
	/// </summary>
	private bool OnStoryEndAction(object param)
	{
		if (OnStoryEndHandle != null)
		{
			return OnStoryEndHandle(param);
		}
		return false;
	}

    private bool OnManualUnlockMoudleAction(object param)
    {
        if (OnManualUnlockMoudleHandle != null)
        {
            return OnManualUnlockMoudleHandle(param);
        }
        return false;
    }
	
	/// <summary>
	/// Reached through TASK_COMPLETE.
	/// </summary>
	private bool OnTaskCompleteAction(object param)
	{
		if (OnTaskCompleteHandler != null)
		{
			return OnTaskCompleteHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through eCommitItems.
	/// </summary>
	private bool OnCommitItemsAction(object param)
	{
		if (OnCommitItemsHandle != null)
		{
			return OnCommitItemsHandle(param);
		}
		return false;
	}
	
	private bool OnGetItems(object param)
	{
		if (OnGetItemsHandler != null)
		{
			return OnGetItemsHandler(param);
		}
		return false;	
	}
	
	/// <summary>
	/// Reached through ARRIVE_DESTINATION.
	/// </summary>
	private bool OnArriveDestinationAction(object param)
	{
		if (OnArriveDestinationHandler != null)
		{
			return OnArriveDestinationHandler(param);
		}
		return false;	
	}
	
	/// <summary>
	/// Reached through eInGame_PVE_CreateBoss.
	/// </summary>
	private bool OnInGamePVECreateBossAction(object param)
	{
		if (OnInGamePVECreateBossHandler != null)
		{
			return OnInGamePVECreateBossHandler(param);
		}
		return false;	
	}

    /// <summary>
    /// Reached through eGetFriends; the only forwarder that logs an error when nothing is
    /// subscribed, so posting this type before a listener attaches shows up in the error log
    /// instead of passing silently.
    /// </summary>
    private bool OnGetFriendsAction(object param)
    {
        if (OnGetFriendsHandler != null)
        {
            return OnGetFriendsHandler(param);
        }
        HLog.LogError("GameActionMgr OnGetFriendsAction, not find match handler ");
        return false;	
    }
	
	/// <summary>
	/// Reached through eHireFriendTrainer.
	/// </summary>
	private bool OnHireFriendTrainerAction(object param)
    {
        if (OnHireFriendTrainerHandler != null)
        {
            return OnHireFriendTrainerHandler(param);
        }
        return false;
    }
	
	/// <summary>
	/// Reached through eGetSoldier.
	/// </summary>
	private bool OnGetSoldierAction(object param)
    {
        if (OnGetSoldierHandler != null)
        {
            return OnGetSoldierHandler(param);
        }
        return false;	
    }
	
	/// <summary>
	/// Reached through ePowerSpringLevel.
	/// </summary>
	private bool OnPowerSpringLevelAction(object param)
	{
		if(OnPowerSpringLevelHandler != null)
		{
			return OnPowerSpringLevelHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through eVIPLevel.
	/// </summary>
	private bool OnVIPLevelAction(object param)
	{
		if(OnVIPLevelHandler != null)
		{
			return OnVIPLevelHandler(param);
		}
		return false;
	}
	
	/// <summary>
	/// Reached through eSoldierSkillLevel_1; the second skill has its own key and event below.
	/// </summary>
	private bool OnSoldierSkill1LevelAction(object param)
	{
		if(OnSoldierSkill1LevelHandler != null)
		{
			return OnSoldierSkill1LevelHandler(param);
		}
		return false;
	}

    /// <summary>
    /// Reached through eSoldierSkillLevel_2.
    /// </summary>
    private bool OnSoldierSkill2LevelAction(object param)
    {
        if (OnSoldierSkill2LevelHandler != null)
        {
            return OnSoldierSkill2LevelHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through eEquipEnhance.
    /// </summary>
    private bool OnEquipEnhance(object param)
    {
        if (OnEquipEnhanceHandler != null)
        {
            return OnEquipEnhanceHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through eOffLineWin.
    /// </summary>
    private bool OnOffLineWinAction(object param)
    {
        if (OnOffLineWinHandler != null)
        {
            return OnOffLineWinHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through ePveRake.
    /// </summary>
    private bool OnPveRakeAction(object param)
    {
        if (OnPveRakeHandler != null)
        {
            return OnPveRakeHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through eJingyingWin.
    /// </summary>
    private bool OnJingyingWinAction(object param)
    {
        if (OnJingyingWinHandler != null)
        {
            return OnJingyingWinHandler(param);
        }
        return false;
    }
	
	/// <summary>
	/// Reached through eGetPVPBox.
	/// </summary>
	private bool OnGetPVPBoxAction(object param)
	{
        if (OnGetPVPBoxHandler != null)
        {
            return OnGetPVPBoxHandler(param);
        }
        return false;
	}

    /// <summary>
    /// Reached through eGetEquip.
    /// </summary>
    private bool OnGetEquipAction(object param)
    {
        if (OnGetEquipHandler != null)
        {
            return OnGetEquipHandler(param);
        }
        return false;
    }

	/// <summary>
	/// Reached through eBuyGoods.
	/// </summary>
	private bool OnBuyGoodsAction(object param)
    {
        if (OnBuyGoodsHandler != null)
        {
            return OnBuyGoodsHandler(param);
        }
        return false;	
    }

    /// <summary>
    /// Reached through eSummonTimes.
    /// </summary>
    private bool OnSummonTimesAction(object param)
    {
        if (OnSummonTimesHandler != null)
        {
            return OnSummonTimesHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through eQualifyingTimes.
    /// </summary>
    private bool OnQualifyingTimesAction(object param)
    {
        if (OnQualifyingTimesHandler != null)
        {
            return OnQualifyingTimesHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through ePve3Stars.
    /// </summary>
    private bool OnPve3StarsAction(object param)
    {
        if (OnPve3StarsHandler != null)
        {
            return OnPve3StarsHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through eGetRankSoldier.
    /// </summary>
    private bool OnGetRankSoldierAction(object param)
    {
        if (OnGetRankSoldierHandler != null)
        {
            return OnGetRankSoldierHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through eGetRankEquipment.
    /// </summary>
    private bool OnGetRankEquipmentAction(object param)
    {
        if (OnGetRankEquipmentHandler != null)
        {
            return OnGetRankEquipmentHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through ePlayEliteInstance.
    /// </summary>
    private bool OnPlayEliteInstanceAction(object param)
    {
        if (OnPlayEliteInstanceHandler != null)
        {
            return OnPlayEliteInstanceHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through ePlayBountyInstance.
    /// </summary>
    private bool OnPlayBountyInstanceAction(object param)
    {
        if (OnPlayBountyInstanceHandler != null)
        {
            return OnPlayBountyInstanceHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through ePlayHeroInstance.
    /// </summary>
    private bool OnPlayHeroInstanceAction(object param)
    {
        if (OnPlayHeroInstanceHandler != null)
        {
            return OnPlayHeroInstanceHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through ePlayWorldBoss.
    /// </summary>
    private bool OnPlayWorldBossAction(object param)
    {
        if (OnPlayWorldBossHandler != null)
        {
            return OnPlayWorldBossHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through eOpenTheChest.
    /// </summary>
    private bool OnOpenTheChestAction(object param)
    {
        if (OnOpenTheChestHandler != null)
        {
            return OnOpenTheChestHandler(param);
        }
        return false;
    }

    /// <summary>
    /// Reached through eKillWorldBoss.
    /// </summary>
    private bool OnKillWorldBossAction(object param)
    {
        if (OnKillWorldBossHandler != null)
        {
            return OnKillWorldBossHandler(param);
        }
        return false;
    }
}
