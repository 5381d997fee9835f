/*
 * Handles network results for the package screen: selling one piece of equipment, selling in a
 * batch, and opening a chest. The constructor registers the instance with the pNet singleton as
 * its callback. Each branch hides the loading notice if one exists and reads an integer status
 * from the action data. On success it refreshes resources and, when a screen was given, the
 * screen; each listed error status shows its own message, and unlisted statuses show nothing. No
 * branch checks rst, and every action reaches the base callback at the end.
 */
using System.Collections.Generic;
internal class PackageCallback : PNetCallback
{
    private PackageScreen m_PackageScreen;
    public PackageCallback(PackageScreen screen)
    {
        m_PackageScreen = screen;
        global::PNet.pNet.Instance.SetCallback(this);
    }
    public override void NotifyActionResult(global::PNet.IPNetAction action, global::PNet.pNetResult rst)
    {
        if (action.GetActionType() == global::PNet.pNetActionType.PNET_ACTION_SELLEQUIPMENT)
        {
            if (LoadingNotify.Instance != null) LoadingNotify.Instance.Show(false);

            int status = (int)action.GetActionData();
            // The append data is cast to the sell reply before the status is checked, so it must
            // have that type even when the sale failed.
            global::PNet.pNetMsgSellEquipmentRespone tmpReply = (global::PNet.pNetMsgSellEquipmentRespone)action.GetAppendData();
            if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_OK)
            {
                // Only the first slot among weapon, armor and ornament whose id equals the sold
                // euId is cleared. For example, if euId 7 sat in both weapon and armor, only the
                // weapon slot would be zeroed. The soldier lookup must return non-null info.
                SoldierBaseInfo info = global::PNet.pNet.Instance.GetLocalPlayer().GetSoldierInfoById(tmpReply.user_soldier_id);
                if (info.weaponuId == tmpReply.euId)
                {
                    info.weaponuId = 0;
                }
                else if (info.armoruId == tmpReply.euId)
                {
                    info.armoruId = 0;
                }
                else if (info.ornamentuId == tmpReply.euId)
                {
                    info.ornamentuId = 0;
                }
                // The changed soldier info goes to the local player reached through
                // GameController, while the lookup above used pNet's local player.
                GameController.Instance.GetLocalPlayer().OnModifySoldierAttrRespone(info);
                
            }


            // Runs for every status, not only success, so the player's sell handler also receives
            // replies for failed sales.
            GameController.Instance.GetLocalPlayer().OnSellEquipRespone(tmpReply);

            if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_OK)
            {
                /* refresh ui*/
              
                ResourceScript.Instance.Refresh();
                // The screen may be null. In that case only resources and the success effect are
                // refreshed.
                if(m_PackageScreen!=null)
                   m_PackageScreen.Refresh();

                string strEquipDes = new TotemString(10001074).GetSystemString();
                uiAttachment.Instance.ShowSuccessUpgradeFX(strEquipDes);
                              
            }

            else if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_Error_DB)
            {

                NotifyScreen.Instance.ShowMessage((new TotemString(10001075)).GetSystemString());
            }
            else if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_Error_Not_Exist)
            {

                NotifyScreen.Instance.ShowMessage((new TotemString(10001076)).GetSystemString());
            }
            else if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_No_Perm)
            {
                NotifyScreen.Instance.ShowMessage((new TotemString(10001077)).GetSystemString());
            }

            

        }
        else if (action.GetActionType() == global::PNet.pNetActionType.PNET_ACTION_SELLEQUIPMENT_BATCH)
        {
            if (LoadingNotify.Instance != null) LoadingNotify.Instance.Show(false);

            int status = (int)action.GetActionData();
            // A batch sale reads no reply object, so no soldier slots are cleared here and only
            // the status is used.
            if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_OK)
            {
                ResourceScript.Instance.Refresh();
                if (m_PackageScreen != null)
                    m_PackageScreen.Refresh();
                string strEquipDes = new TotemString(10001074).GetSystemString();
                uiAttachment.Instance.ShowSuccessUpgradeFX(strEquipDes);

            }

            else if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_Error_DB)
            {

                NotifyScreen.Instance.ShowMessage((new TotemString(10001075)).GetSystemString());
            }
            else if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_Error_Not_Exist)
            {

                NotifyScreen.Instance.ShowMessage((new TotemString(10001076)).GetSystemString());
            }
            else if (status == (int)PNet.eSellEquipmentStatus.eSellEquipment_No_Perm)
            {
                NotifyScreen.Instance.ShowMessage((new TotemString(10001077)).GetSystemString());
            }

        }
        else if (action.GetActionType() == global::PNet.pNetActionType.PNET_ACTION_CHESTOPEN)
        {
            if (LoadingNotify.Instance != null) LoadingNotify.Instance.Show(false);

            int status = (int)action.GetActionData();
            if (status == (int)PNet.eChestOpenStatus.eChestOpen_OK)
            {
                // The chest's inventory position comes from the second append data. The item at
                // that position is looked up and its id is posted as an open-the-chest completion
                // before the screen refreshes.
                int position = (int)action.GetAppendData2();
                PNet.ItemData item = global::PNet.pNet.Instance.GetLocalPlayer().GetUserItemByPosition(position);
                HLog.LogError("  ~~  eOpenTheChest  :  id = " + item.itemId);
                GameActionMgr.Instance.PostTotemAction(eCompleteType.eOpenTheChest, item.itemId);
                ResourceScript.Instance.Refresh();
                if(m_PackageScreen!=null)
                {
                   m_PackageScreen.Refresh();
                   // The reward list is taken from the first append data and is handed over only
                   // when a screen exists, after that screen has refreshed.
                   m_PackageScreen.OpenChestCallBack((List<PNet.GameRewardInfo>)action.GetAppendData());
                }
            }
            else if (status == (int)PNet.eChestOpenStatus.eChestOpenError_Invalid)
            {

                NotifyScreen.Instance.ShowMessage((new TotemString(10001076)).GetSystemString());
            }
            else if (status == (int)PNet.eChestOpenStatus.eChestOpenError_NotExist)
            {
                NotifyScreen.Instance.ShowMessage((new TotemString(10001096)).GetSystemString());
            }
            else if (status == (int)PNet.eChestOpenStatus.eChestOpenError_NotStackable)
            {
                // NotStackable shows the same message as NotExist.
                NotifyScreen.Instance.ShowMessage((new TotemString(10001096)).GetSystemString());
            }
        }

        // Runs for every action type, including types that none of the branches above handle.
        base.NotifyActionResult(action, rst);
    }
}
