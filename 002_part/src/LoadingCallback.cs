/*
 * Bridges network callbacks to the loading scene and the match state. The constructor registers
 * the instance with pNet, after which pNet drives it through the overridden Notify methods. Action
 * results go to uiAttachment first and are handled here only if it declines. State changes either
 * leave a match, return toward the lobby while detaching the loading scene's resource listener,
 * or, on entering gameplay, send the local player's configuration and any robot opponent's
 * configuration. A readiness change lets the host start the game once every player is ready.
 */
using UnityEngine;
using PNet;

internal class LoadingCallback : PNetCallback
{
    /// <summary>
    /// Loading scene whose objects and resource handler this callback hides or detaches; set once
    /// in the constructor.
    /// </summary>
    LoadingScene m_loadingScene;

    public LoadingCallback(LoadingScene loadingScreen)
    {
        m_loadingScene = loadingScreen;
        // Registers this instance with pNet so that its overrides receive network notifications.
        pNet.Instance.SetCallback(this);
    }

    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        // When uiAttachment reports the result as handled, the method returns at once, so neither
        // the handling below nor the base class sees it.
        if (uiAttachment.Instance.NotifyActionResult(action, rst))
        {
            return;
        }

        // Only successful results get the scene handling below; other results go straight to the
        // base class.
        if (rst == pNetResult.PNR_OK)
        {
            if (action.GetActionType() == pNetActionType.PNA_ESCAPE)
            {
                EscapePlayerInfo escapeInfo = (EscapePlayerInfo)action.GetActionData();
                // The escaping player may be null, for example when it is already gone; the
                // message then uses a generic text with no name.
                IPNetPlayer escapePlayer = pNet.Instance.GetPlayerById(escapeInfo.iPlayerID);
                string content = string.Empty;
                if (escapePlayer != null)
                {
                    content = new TotemString(36000008).GetSystemString() + escapePlayer.GetPlayerName();
                }
                else
                {
                    content = new TotemString(36000009).GetSystemString();
                }

                // The leave type picks the suffix: only type 4 gets its own text, while types 3
                // and 5 and any other value share the same one.
                switch (escapeInfo.iLeaveType)
                {
                    case 3:
                        content += new TotemString(36000010).GetSystemString();

                        break;
                    case 4:
                        content += new TotemString(36000011).GetSystemString();
                        break;
                    case 5:
                        content += new TotemString(36000010).GetSystemString();
                        break;
                    default:
                        content += new TotemString(36000010).GetSystemString();
                        break;
                }
                HLog.Log("Hello Scene Loading screen remove res listener");
                // Detaches the loading scene's OnResEvent handler from the GameRes group, so
                // resource events stop reaching the scene after an escape.
                ResManager.Instance.RemoveGroupItemsListeners(
                    new HLoaderListenerUnit("GameRes",
                        m_loadingScene.OnResEvent,
                        new System.Collections.Generic.List<string>()));
            }
            else if (action.GetActionType() == pNetActionType.PNA_START_GAME_FAIL)
            {
                // A failed start hides the four loading-scene objects before ending the game
                // through the same timeout path used for a normal game end.
                m_loadingScene.m_LoadingAnimation.SetActiveRecursively(false);
                m_loadingScene.m_pveLoading.SetActiveRecursively(false);
                m_loadingScene.m_pvpLoading.SetActiveRecursively(false);
                m_loadingScene.m_loadingBack.SetActiveRecursively(false);
                uiAttachment.Instance.OnGameEndTimeOut(0);
            }
            else if (action.GetActionType() == pNetActionType.PNA_ROOMAT)
            {
                // The action data must be a boxed byte, since the unboxing cast throws on any
                // other type; it is then converted to the PVP result enum.
                OnlinePVPException.Instance.SetLost((PVP_RESULT_TYPE)((byte)action.GetActionData()), (PVPGameRewardInfo)action.GetAppendData());
            }
            else if (action.GetActionType() == pNetActionType.PNA_GAME_END)
            {
                uiAttachment.Instance.OnGameEndTimeOut(0);
            }
        }

        base.NotifyActionResult(action, rst);
    }

    void OnOpponentLost(PVP_RESULT_TYPE pvp_result, PVPGameRewardInfo reward_info)
    {
        HLog.LogWarning("LoadingCallback, OnOpponentLost ");

        // PvpRewardInfo is assigned only after OnPvpGameEnd has run, so that call still sees the
        // reward info stored before.
        GameController.Instance.PvpOpponentLost = true;
        GameController.Instance.EndType = GameEndType.CONNECTION_BREAK;
        GameController.Instance.OnPvpGameEnd(pvp_result);
        GameController.Instance.PvpRewardInfo = reward_info;

        NetEventManager.Instance.OnOppoentLost();
    }

    public override void NotifyPlayerLeaving(IPNetPlayer player, bool isKick)
    {
        base.NotifyPlayerLeaving(player, isKick);
    }

    public override void NotifyStateChanged(pNetState oldState, pNetState newState, pNetResult hr)
    {
        HLog.LogWarning("PVPSceneCallback notify ~~~ " + newState);

        if (hr == pNetResult.PNR_OK)
        {
            if (newState == pNetState.PNET_STATE_VESTROOM)
            {
                // Reaching the vest room while in match mode makes the client leave the match
                // game.
                if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
                {
                    pNet.Instance.LeaveMatchGame();
                }
            }
            else if (newState == pNetState.PNET_STATE_LOBBY)
            {
                // Level 1 is loaded only from levels other than 0 and 1, and only when no async
                // load is running, so an ongoing load is not cut off.
                if (Application.loadedLevel != 0 && Application.loadedLevel != 1)
                {
                    if (uiAttachment.Instance.AsyncLoader == null || uiAttachment.Instance.AsyncLoader.isDone)
                    {
                        HLog.Log("PNET_STATE_LOBBY LoadLevel(1)");
                        Application.LoadLevel(1);
                    }
                }
                NetEventManager.Instance.ResetNetEvent();

                HLog.Log("Hello Scene Loading screen remove res listener 2");
                // This is the same listener removal as the escape path, so a return to the lobby
                // also detaches the scene's resource handler.
                ResManager.Instance.RemoveGroupItemsListeners(
                    new HLoaderListenerUnit("GameRes",
                        m_loadingScene.OnResEvent,
                        new System.Collections.Generic.List<string>()));
                // If no load is running, the StartGame coroutine stops and match mode falls back
                // to single player. Otherwise only the AsyncLoadComleteExit flag is set and
                // nothing is stopped.
                if (uiAttachment.Instance.AsyncLoader == null || uiAttachment.Instance.AsyncLoader.isDone)
                {
                    HLog.Log("uiAttachment.Instance.AsyncLoader == null || uiAttachment.Instance.AsyncLoader.isDone");
                    uiAttachment.Instance.StopCoroutine("StartGame");
                    if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode)
                    {
                        GameController.Instance.MatchInfo.m_bMatchingGame = false;
                        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
                    }
                }
                else
                {
                    HLog.Log("uiAttachment.Instance.AsyncLoadComleteExit = true;");
                    uiAttachment.Instance.AsyncLoadComleteExit = true;
                }
            }
            else if (newState == pNetState.PNET_STATE_GAMEPLAY)
            {
                // Only the host sends the time sync event, so a single client issues it.
                if (pNet.Instance.IsHost())
                {
                    //send, if host
                    NetEventTimesync lpc1 = new NetEventTimesync();
                    NetEventManager.Instance.SendNetEvent(lpc1, null);

                }


                // send configure event
                NetEventPlayerConf lpc = new NetEventPlayerConf();

                // For each soldier slot, the configuration is copied, and each positive weapon,
                // armor or ornament id adds one equip entry. That id is the position used to look
                // up the equipment. For example, weaponuId 12 and armoruId 0 add one entry with
                // pos 12.
                for (int i = 0; i < lpc.SoldierIDs.Length; i++)
                {
                    lpc.SoldierIDs[i].SetValue(GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[i]);


                    //add equip equipment to send netevent
                    if (GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[i].weaponuId > 0)
                    {
                        NetEventPlayerEquip netPlayerEquip = new NetEventPlayerEquip();
                        netPlayerEquip.pos = GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[i].weaponuId;
                        netPlayerEquip.equipID = GameController.Instance.LocalPlayer.PNetPlayer.GetEquipmentInfoByPos(netPlayerEquip.pos).equip_id;
                        lpc.equipIDs.Add(netPlayerEquip);
                    }

                    if (GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[i].armoruId > 0)
                    {
                        NetEventPlayerEquip netPlayerEquip = new NetEventPlayerEquip();
                        netPlayerEquip.pos = GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[i].armoruId;
                        netPlayerEquip.equipID = GameController.Instance.LocalPlayer.PNetPlayer.GetEquipmentInfoByPos(netPlayerEquip.pos).equip_id;
                        lpc.equipIDs.Add(netPlayerEquip);
                    }
                    if (GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[i].ornamentuId > 0)
                    {
                        NetEventPlayerEquip netPlayerEquip = new NetEventPlayerEquip();
                        netPlayerEquip.pos = GameController.Instance.LocalPlayer.SoldierBaseInfo_Array_Conf[i].ornamentuId;
                        netPlayerEquip.equipID = GameController.Instance.LocalPlayer.PNetPlayer.GetEquipmentInfoByPos(netPlayerEquip.pos).equip_id;
                        lpc.equipIDs.Add(netPlayerEquip);
                    }                   
                }

                // SelectedJinengs must be at least as long as JinengIDs, or indexing throws.
                for (int i = 0; i < lpc.JinengIDs.Length; i++)
                {
                    lpc.JinengIDs[i] = GameController.Instance.LocalPlayer.SelectedJinengs[i];
                }

                for (int i = 0; i < lpc.DaoJuIDs.Length; i++)
                {
                    // An item slot is copied only when both its id and its count are positive;
                    // other slots keep the value the event already holds.
                    if (GameController.Instance.LocalPlayer.ItemData_Array_Conf[i].itemId > 0 && GameController.Instance.LocalPlayer.ItemData_Array_Conf[i].itemCount > 0)
                    {
                        lpc.DaoJuIDs[i] = GameController.Instance.LocalPlayer.ItemData_Array_Conf[i].itemId;
                    }
                }

                // The fixed bound of 4 requires slotIds to hold at least four entries.
                for (int i = 0; i < 4; ++i)
                {
                    lpc.slotIds[i] = pNet.Instance.GetLocalPlayer().GetSlotId(i);
                }

                HLog.LogWarning("NotifyStateChanged pNetState.PNET_STATE_GAMEPLAY sendNetEvent playerConf ");
                NetEventManager.Instance.SendNetEvent(lpc);

                // send autoPlayer event
                HLog.Log("GameController.Instance.RobotSeat:" + GameController.Instance.RobotSeat);
                // In a robot game, the local client also sends the robot's configuration, read
                // from the player in RobotSeat.
                if (GameController.Instance.isRobotGame)
                {
                    HiccupPlayer playerAI = GameController.Instance.getPlayerBySeat(GameController.Instance.RobotSeat);
                    NetEventPlayerConf lpc_ai = new NetEventPlayerConf();

                    for (int i = 0; i < lpc_ai.SoldierIDs.Length; i++)
                    {
                        lpc_ai.SoldierIDs[i].SetValue(playerAI.SoldierBaseInfo_Array_Conf[i]);
                    }

                    for (int i = 0; i < lpc_ai.JinengIDs.Length; i++)
                    {
                        lpc_ai.JinengIDs[i] = playerAI.SelectedJinengs[i];
                    }

                    for (int i = 0; i < lpc_ai.DaoJuIDs.Length; i++)
                    {
                        // Robot items are copied from ItemID_Array_Conf with no count check, and
                        // no equip entries are built for the robot.
                        lpc_ai.DaoJuIDs[i] = playerAI.ItemID_Array_Conf[i];
                    }

                    for (int i = 0; i < 4; ++i)
                    {
                        lpc_ai.slotIds[i] = playerAI.PNetPlayer.GetSlotId(i);
                    }

                    // This call passes true as the second argument, unlike the earlier
                    // single-argument send for the local player.
                    NetEventManager.Instance.SendNetEvent(lpc_ai, true);
                }

            }
        }

        base.NotifyStateChanged(oldState, newState, hr);
    }

    public override void NotifyReadinessChanged(IPNetPlayer player, bool bReady)
    {
        HLog.LogWarning("~~~~ PVPSceneCallback, current state is " + pNet.Instance.GetState());
        HLog.LogWarning("~~~~ local is host? " + pNet.Instance.IsHost());
        HLog.LogWarning("~~~~ opponent is ready and IsEveryoneReady " + pNet.Instance.IsEveryoneReady());

        // The game starts only on the host, only when everyone is ready, and only while in the
        // vest room. Any other readiness change just logs.
        if (pNet.Instance.IsHost() && pNet.Instance.IsEveryoneReady() && pNet.Instance.GetState() == pNetState.PNET_STATE_VESTROOM)
        {
            HLog.LogWarning("~~~~ PVPSceneCallback pnet start game ");

            pNet.Instance.StartGame();
        }
    }

    bool IsUsed(int usid)
    {

        // During the tutorial every id counts as unused.
        if (uiNewTutorialPracticeMgr.Instance.IsDoingTutorial())
        {
            return false;
        }
        else
        {
            HiccupPlayer player = GameController.Instance.LocalPlayer;

            for (int i = 0; i < player.SoldierBaseInfo_Array_Conf.Length; i++)
            {
                // A slot matches only when its soldier_id is positive. For example, usid 7 in a
                // slot with soldier_id 0 is not counted, so the method returns false unless
                // another slot matches.
                if (player.SoldierBaseInfo_Array_Conf[i].user_soldier_id == usid && player.SoldierBaseInfo_Array_Conf[i].soldier_id > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
