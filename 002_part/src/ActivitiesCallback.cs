/*
 * Routes the results of network actions to the activities UI. The constructor registers the
 * instance with the pNet singleton through SetCallback. NotifyActionResult then picks a branch by
 * action type. Most branches hide the loading indicator, cast the action's data (and sometimes its
 * append data) to the type that branch expects, and show a message or refresh the screen. Every
 * call ends with the base handler.
 */
using System;
using System.Collections.Generic;
using PNet;

/// <summary>
/// Keeps one screen reference for its whole life, and every screen update in the branches goes
/// through it.
/// </summary>
internal class ActivitiesCallback : PNetCallback {
    private ActivitiesScreen m_ActivityScreen;
    public ActivitiesCallback(ActivitiesScreen screen)
    {
        m_ActivityScreen = screen;
        // Registration happens inside the constructor, so results can arrive as soon as the object
        // exists.
        pNet.Instance.SetCallback(this);
    }
    /// <summary>
    /// Compares the action type against each known value in turn. rst is never inspected here and
    /// is only passed on to the base call.
    /// </summary>
    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
	{
        if (action.GetActionType() == pNetActionType.GetActivityPage)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            // The data must be a List of VitActInfo, or the cast throws. The list reaches
            // SetVitActs before any sorting takes place.
            List<VitActInfo> vitActList = (List<VitActInfo>)action.GetActionData();
            if (uiAttachment.Instance != null)
            {
                uiAttachment.Instance.SetVitActs(vitActList);
            }
            // The first result after the screen sets initVitAct only clears the flag and
            // highlights the tags for the current type. Later results sort the list and show the
            // strength page.
            if (m_ActivityScreen.initVitAct)
            {
                m_ActivityScreen.initVitAct = false;
                m_ActivityScreen.ShowTagsHalo(m_ActivityScreen.CurType);
            }
            else
            {
                // List.Sort reorders this same list object in place, using the SortVitAct
                // comparison.
                vitActList.Sort(uiAttachment.SortVitAct);
                if (m_ActivityScreen != null)
                {
                    m_ActivityScreen.ShowStrengthPage(vitActList);
                }
            }
        }
        else if (action.GetActionType() == pNetActionType.GetTaofanQuanInfo)
        {
            if (null != DetectLeaks.Instance)
            {
                DetectLeaks.Instance.AddString("   time : " + DateTime.Now);
            }
            if (null != LoadingNotify.Instance)
            {
                LoadingNotify.Instance.Show(false);
            }
            // Code 0 plays the reward sound, shows the effect and greys the level-reward button.
            // Codes 1 and 2 each show a message. Any other code does nothing beyond hiding the
            // loading indicator.
            int rspcode = (int)action.GetActionData();
            if (rspcode == 0)
            {
                GameController.Instance.PlayUISoundReward();
                string content = new TotemString(10001197).GetSystemString();
                uiAttachment.Instance.ShowSuccessUpgradeFX(content);
                m_ActivityScreen.SetLevelRewardBtnGray();
                m_ActivityScreen.RefreshResourceValue(m_ActivityScreen.CurType);
            }
            else if (rspcode == 1)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10000691).GetSystemString());
            }
            else if (rspcode == 2)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10000025).GetSystemString());
            }
        }
        else if(action.GetActionType() == pNetActionType.GetVitActReward)
        {
            if(LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            // The same response-code scheme applies here, except that every handled code ends by
            // calling ShowStrengthTime.
            int rspcode = (int)action.GetActionData();
            if (rspcode == 0)
            {
                GameController.Instance.PlayUISoundReward();
                string content = new TotemString(10001109).GetSystemString();
                // Replaces the [P1] placeholder with the append data as an int. For example,
                // append data of 5 puts "5" into the text.
                content = content.Replace("[P1]", ((int)action.GetAppendData()).ToString());
                uiAttachment.Instance.ShowSuccessUpgradeFX(content);
                m_ActivityScreen.ShowStrengthTime();
                m_ActivityScreen.RefreshResourceValue(m_ActivityScreen.CurType);
            } 
            else if(rspcode == 1)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001110).GetSystemString());
                m_ActivityScreen.ShowStrengthTime();
            }
            else if (rspcode == 2)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001111).GetSystemString());
                m_ActivityScreen.ShowStrengthTime();
            }
        }
        else if (action.GetActionType() == pNetActionType.GetWorldBossMainData)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
        }
        else if (action.GetActionType() == pNetActionType.GetWorldBossDamangeTop)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            if (m_ActivityScreen != null)
            {
                // Passes the data and the append data as two ints, plus true, before the damage
                // players are initialised.
                m_ActivityScreen.RefreshBossHP((int)action.GetActionData(), (int)action.GetAppendData(),true);
                m_ActivityScreen.InitDamagePalyers();
            }
        } else if (action.GetActionType() == pNetActionType.ATTACK_BOSS_INFO)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            if (m_ActivityScreen != null)
            {
                int rspcode = (int)action.GetActionData();
                if (rspcode == 0)
                {
                    // Posts the world-boss completion action before the battle starts, with the
                    // append data as its argument.
                    GameActionMgr.Instance.PostTotemAction(eCompleteType.ePlayWorldBoss, 0);
                    m_ActivityScreen.StartWorldBossBattle((int)action.GetAppendData());
                }
                else if (rspcode == 1)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001178).GetSystemString());
                }
                else if (rspcode == 2)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001175).GetSystemString());
                }
                else if (rspcode == 3)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001080).GetSystemString());
                }
                else if (rspcode == 4)
                {
                    NotifyScreen.Instance.ShowMessage(new TotemString(10001177).GetSystemString());
                }
            }
        }else if(action.GetActionType() == pNetActionType.GetBossRecomendSoldier)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            List<WorldBossRecomendSoldierInfo> list = (List<WorldBossRecomendSoldierInfo>)action.GetActionData();
            // Only the first entry's factor is used. An empty list leaves the factor untouched.
            if (list.Count > 0)
            {
                uiAttachment.Instance.SetSolFactor(list[0].factor);
            }
        } else if (action.GetActionType() == pNetActionType.PNET_ACTION_CONSUME_INFO_MESSAGE)
        {
            List<int> msgIds = (List<int>)action.GetActionData();
            // Indexing [0] and [1] requires the id list to hold at least two entries.
            HLog.LogError("~~~PNET_ACTION_CONSUME_INFO_MESSAGE~~ : " + msgIds[0] + "   " + msgIds[1]);
            m_ActivityScreen.ConsumeCallback(msgIds);
            // In this branch the loading indicator is hidden only after ConsumeCallback has run.
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
        }else if (action.GetActionType() == pNetActionType.FINISHED_COMMERCIAL_REWARD_MESSAGE)
        {
            if (LoadingNotify.Instance != null)
            {
                LoadingNotify.Instance.Show(false);
            }
            int rspcode = (int)action.GetActionData();
            if (rspcode == 0)
            {
                GameController.Instance.PlayUISoundReward();
                // Uses the same text id as the level-reward branch, but here the [P1] placeholder
                // is filled from the append data.
                string content = new TotemString(10001197).GetSystemString();
                content = content.Replace("[P1]", ((int)action.GetAppendData()).ToString());
                uiAttachment.Instance.ShowSuccessUpgradeFX(content);
                m_ActivityScreen.SetLibaoBtnGray();
                m_ActivityScreen.RefreshResourceValue(m_ActivityScreen.CurType);
            } 
            else if(rspcode == 3)
            {
                NotifyScreen.Instance.ShowMessage(new TotemString(10001462).GetSystemString());
            }
            
        }

        // Runs after whichever branch matched, and also for action types that none of the branches
        // handle.
        base.NotifyActionResult(action, rst);
    }
}
