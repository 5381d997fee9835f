/*
 * Routes the results of finished server actions to the activity screen and to uiAttachment. The
 * constructor registers the new instance with pNet.Instance, and NotifyActionResult then picks a
 * branch by action type. Most branches hide the loading indicator, cast the action's data and
 * append data to the expected types, and then pass them to the screen or uiAttachment or show a
 * message chosen by a result code. After any branch, or when no branch matches, the base callback
 * handles the result.
 */
using UnityEngine;
using System.Collections.Generic;
using PNet;

class ActivityCallback : PNetCallback
{
    ActivityScreen m_ActivityScreen;

    public ActivityCallback(ActivityScreen screen)
    {
       m_ActivityScreen = screen;
        // Registration happens inside the constructor, so the screen reference is stored first on
        // the line above, before any result can arrive.
        pNet.Instance.SetCallback(this);
    }
    
    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        if (action.GetActionType() == pNetActionType.PNA_ASK_VIT_ACT_INFO)
        {
            if (LoadingNotify.Instance!=null)
            {
                LoadingNotify.Instance.Show(false);
            }

            // The payload for this action type is cast straight to a List<VitActInfo>, so a
            // payload of any other type throws InvalidCastException.
            List<VitActInfo> vitActs = (List<VitActInfo>)action.GetActionData();
            if (uiAttachment.Instance!=null)
            {
                uiAttachment.Instance.SetVitActs(vitActs);                
            }

            // The list is handed to uiAttachment before this sort, and the strength page receives
            // it afterwards in the order set by uiAttachment.SortVitAct.
            vitActs.Sort(uiAttachment.SortVitAct);
            
            if (m_ActivityScreen!=null)
            {         
                m_ActivityScreen.ShowStrengthPage(vitActs);
            }
        }
        else if (action.GetActionType() == pNetActionType.PNA_WORLD_BOSS_DAMAGE)
        {
            if (LoadingNotify.Instance!=null)
            {
                LoadingNotify.Instance.Show(false);
            }

            if (m_ActivityScreen != null)
            {
                m_ActivityScreen.RefreshDamageInfo();
            }
        }
        else if (action.GetActionType() == pNetActionType.PNA_REQ_WORLD_BOSS_HP)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }

            if (m_ActivityScreen != null)
            {
                // The current HP comes from the action data and the total from the append data,
                // and both are unboxed as int.
                int hp = (int)(action.GetActionData());
                int total = (int)(action.GetAppendData());
                m_ActivityScreen.RefreshBossHP(hp, total, true);
            }
        }
        else if (action.GetActionType() == pNetActionType.PNA_START_WORLD_BOSS)
        {
            if (LoadingNotify.Instance!=null)
            {
                LoadingNotify.Instance.Show(false);
            }
                        
            if (m_ActivityScreen!=null)
            {
                int result = (int)(action.GetActionData());
                // Result codes are matched against RT_WORLD_BOSS values, and a code not listed
                // here neither starts a battle nor shows a message.
                if (result == (int)PNetDefine.RT_WORLD_BOSS.SUCCESS)
                {
                    // On success, the world-boss play is posted to GameActionMgr before the battle
                    // starts with the append data as its argument.
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayWorldBoss, 0);
                    m_ActivityScreen.StartWorldBossBattle((int)(action.GetAppendData()));
                }
                else if (result == (int)PNetDefine.RT_WORLD_BOSS.NO_VIT)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001178).GetSystemString());
                }
                else if (result == (int)PNetDefine.RT_WORLD_BOSS.CD_TIME_NO_END)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001175).GetSystemString());
                }
                else if (result == (int)PNetDefine.RT_WORLD_BOSS.NOT_ENOUGH_DIAMOND)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001080).GetSystemString());
                }
                else if (result == (int)PNetDefine.RT_WORLD_BOSS.FIGHTING)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001177).GetSystemString());
                }
            }
            
        }
        else if (action.GetActionType() == pNetActionType.PNA_GET_VIT_FROM_ACT)
        {
            if (LoadingNotify.Instance!=null)
            {
                LoadingNotify.Instance.Show(false);
            }

            int result = (int)(action.GetActionData());
            // uiAttachment receives the result code and the second append value before the
            // branches below, so every code reaches it, including ones with no message.
            uiAttachment.Instance.SetStrengthGetOrNot(result, (int)(action.GetAppendData2()));
            if (result == 0)
            {
                //insert fx

                string fxString = new TotemString(10000647).GetSystemString();
                uiAttachment.Instance.ShowSuccessUpgradeFX(fxString);
                
                fxString = new TotemString(10001109).GetSystemString();
                // The [P1] placeholder in the looked-up text is replaced with the append data as a
                // number, so an append value of 20 puts "20" in the message.
                fxString = fxString.Replace("[P1]", ((int)(action.GetAppendData())).ToString());

                NotifyScreen.Instance.ShowMessage(fxString);
            }
            else if (result == 1)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001110).GetSystemString());
            }
            else if (result == 2)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001111).GetSystemString());
            }
        }
        else if (action.GetActionType() == pNetActionType.PNA_REQ_BOSS_FACTOR)
        {
            if (LoadingNotify.Instance!=null)
            {
                LoadingNotify.Instance.Show(false);
            }
            List<WorldBossRecomendSoldierInfo> sols = (List<WorldBossRecomendSoldierInfo>)action.GetActionData();
            // Only the factor of the first entry is used, and an empty list skips it, but the boss
            // page is still initialised.
            if (sols.Count > 0)
            {
                uiAttachment.Instance.SetSolFactor(sols[0].factor);
            }
            
            m_ActivityScreen.InitBossPage();
        }
        
         
        // The base callback runs after every branch and also for action types that match none of
        // them.
        base.NotifyActionResult(action, rst);
    }
}
