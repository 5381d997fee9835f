/*
 * Routes network action results for soldier and equipment operations to the local player's
 * handlers. Construction registers the instance with the pNet singleton, so no result reaches
 * NotifyActionResult before that. Every action type is tested with its own if, not else-if, and
 * the base handler runs at the end for all actions, known or not. The equipment install and sell
 * branches first write the change into pNet's cached soldier info. Only then do they call the
 * HiccupPlayer handler.
 */
using PNet;

internal class SoldierDetailCallback : PNetCallback
{
    private SoldierDetailScreen m_SoldierDetailScreen = null;
    
    public SoldierDetailCallback(SoldierDetailScreen screen)
    {
        m_SoldierDetailScreen = screen;
        // Registers this instance with the pNet singleton so completed actions are delivered to
        // NotifyActionResult.
        PNet.pNet.Instance.SetCallback(this);
    }
    
    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        if (action.GetActionType() == PNet.pNetActionType.PN_ACT_UPDATE_SOLDIER_SKILL_LEVEL)
        {
            // LoadingNotify may not exist, so the loading indicator is hidden only when there is
            // an instance.
            if(LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }

            PNet.pNetMsgSoldierSkillUpgradeRespone msg = (PNet.pNetMsgSoldierSkillUpgradeRespone)action.GetActionData();
            
            HiccupPlayer  player = GameController.Instance.GetLocalPlayer();
            player.OnUpgradeSoldierSkillRespone(msg);
        }
        if (action.GetActionType() == PNet.pNetActionType.PN_ACT_UPDATE_SOLDIER)
        {
            PNet.pNetMsgSoldierUpgradeRespone msg = (PNet.pNetMsgSoldierUpgradeRespone)action.GetActionData();
            // For a soldier upgrade the soldier id comes as the action's append data, not inside
            // the response message.
            int soldierId = (int)action.GetAppendData();
            GameController.Instance.GetLocalPlayer().OnUpgradeSoldierRespone(msg, soldierId);
        }
        if (action.GetActionType() == pNetActionType.PN_ACT_SOLDIER_EVO)
        {
            PNet.pNetMsgSoldierEvolutionRespone msg = (PNet.pNetMsgSoldierEvolutionRespone)action.GetActionData();
            GameController.Instance.GetLocalPlayer().OnSoldierEvolutionRespone(msg);
        }

        if (action.GetActionType() == pNetActionType.PN_ACT_INSTALL_EQUIPMENT)
        {
            pNetMsgInstallEquipmentRespone msg = (pNetMsgInstallEquipmentRespone)action.GetActionData();
            // Only a result of 0 rewrites the cached soldier with its new equipment. The player
            // handler is called afterwards whatever the result.
            if (msg.result == 0)
            {
                SoldierBaseInfo soldier = PNet.pNet.Instance.GetLocalPlayer().GetSoldierInfoById(msg.user_soldier_id);
                PNet.pNet.Instance.GetLocalPlayer().ModifySoldierBaseInfo(uiAttachment.Instance.ModifySoldierEquipTypePos(soldier, msg.EquipuId));
            }

            HiccupPlayer player = GameController.Instance.GetLocalPlayer();
            player.OnEquipItemRespone(msg);
        }
        
        if (action.GetActionType() == pNetActionType.PN_ACT_UNLOAD_EQUIPMENT)
        {
            pNetMsgUnloadEquipmentRespone msg = (pNetMsgUnloadEquipmentRespone)action.GetActionData();
            HiccupPlayer player = GameController.Instance.GetLocalPlayer();
            player.OnUnequipItemRespone(msg);
        }

        if (action.GetActionType() == pNetActionType.PN_ACT_STRENGTHEN_EQUIPMENT)
        {
            pNetMsgStrengthenEquipmentRespone msg = (pNetMsgStrengthenEquipmentRespone)action.GetActionData();
            HiccupPlayer player = GameController.Instance.GetLocalPlayer();
            player.OnImproveEquipRespone(msg);
        }

        if (action.GetActionType() == pNetActionType.PN_ACT_SELL_EQUIPMENT)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }

            // For a sale the two slots are swapped: action data holds the int result and append
            // data holds the response message.
            int result = (int)action.GetActionData();
            pNetMsgSellEquipmentRespone msg = (pNetMsgSellEquipmentRespone)action.GetAppendData();
            if (result == 0)
            {
                SoldierBaseInfo soldier = PNet.pNet.Instance.GetLocalPlayer().GetSoldierInfoById(msg.user_soldier_id);
                // Clears the first slot (weapon, then armor, then ornament) that holds the sold
                // uId. If no slot matches, the unchanged soldier is still passed on.
                if (soldier.weaponuId == msg.euId)
                {
                    soldier.weaponuId = 0;
                }
                else if (soldier.armoruId == msg.euId)
                {
                    soldier.armoruId = 0;
                }
                else if (soldier.ornamentuId == msg.euId)
                {
                    soldier.ornamentuId = 0;
                }
                GameController.Instance.GetLocalPlayer().OnModifySoldierAttrRespone(soldier);
            }
            GameController.Instance.GetLocalPlayer().OnSellEquipRespone(msg);
        }

        // Runs after every branch above, including for action types this class does not handle.
        base.NotifyActionResult(action, rst);
    }
}
