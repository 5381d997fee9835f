/*
 * Turns pNet server replies for the elite instance screen into UI and game-state updates. The
 * constructor stores the screen and registers this object with the shared pNet instance, so
 * replies arrive in NotifyActionResult. That method picks a branch by action type and reads an
 * integer result code from GetActionData. Extra payloads come from GetAppendData and
 * GetAppendData2. Depending on the code, a branch updates GameController or the screen, sends a
 * follow-up request, or shows a text looked up by ID. A refresh-soldier success can send the start
 * request, whose own reply later arrives as pNet_EliteInstanceStart.
 */
using System.Collections.Generic;
using UnityEngine;
using PNet;
internal class EliteInstanceScreenCallback : PNetCallback
{
    EliteInstanceUIScreen m_EliteInstanceScreen;

    public EliteInstanceScreenCallback(EliteInstanceUIScreen EliteInstanceScreen)
    {
        // The screen is stored before registering, so every branch that uses m_EliteInstanceScreen
        // finds it set once replies start arriving.
        m_EliteInstanceScreen = EliteInstanceScreen;	
        PNet.pNet.Instance.SetCallback(this);
    }

    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        // Branches are exclusive. An action type not matched here reaches only the base handler at
        // the end.
        if (action.GetActionType() == PNet.pNetActionType.pNet_RefreshEliteInstanceSoldier)
        {
            // For these actions the action data is an integer result code, compared against RESULT
            // values cast to int.
            int result = (int)action.GetActionData();
            HLog.LogError("  result : " + result);
            if (result == (int)RESULT.RESULT_SUCCESS)
            {
                // The battle configuration is reset first. The start request is sent only when the
                // screen's soldier configuration is active, so a refresh can succeed without
                // starting anything.
                GameController.Instance.GetLocalPlayer().ResetInstanceBattleConf();
                HLog.LogError("  EliteInstanceSoldierConf.active " + m_EliteInstanceScreen.m_eliteInstanceSoldierConf.active);

                if (m_EliteInstanceScreen.m_eliteInstanceSoldierConf.active)
                {
                    GameController.Instance.SendInstanceStartRequest();
                }
            }
            else
            {
                NotifyScreen.Instance.ShowMessage("Config failed !");
            }
        }
        else if (action.GetActionType() == pNetActionType.pNet_GetTex)
        {
            // Returning here also skips base.NotifyActionResult for this action type.
            if (null == m_EliteInstanceScreen)
            {
                return;
            }

            uiAttachment.Instance.NotifyTexURL = ((string)action.GetActionData());
            // The texture URL is overwritten on every reply, but elite_notify lets the notice
            // texture open only the first time.
            if (!uiAttachment.Instance.elite_notify)
            {
                uiAttachment.Instance.ShowNotifyTex(m_EliteInstanceScreen);
                uiAttachment.Instance.elite_notify = true;
            }

        }
        else if (action.GetActionType() == PNet.pNetActionType.pNet_EliteInstanceStart)
        {
            // close 防止弹框内存在菊花
            if (null != LoadingNotify.Instance)
            {
                // The loading indicator is hidden before any message or transition, whatever the
                // result code.
                LoadingNotify.Instance.Show(false);
            }

            int result = (int)action.GetActionData();
            HLog.LogError("  result : " + result);
            // Result codes not listed below give no feedback to the player.
            if (result == (int)RESULT.RESULT_SUCCESS)
            {
                GameController.Instance.StartInstance();
            }
            else if (result == (int)RESULT.RESULT_NOT_MATCH)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000713));
            }
            else if (result == (int)RESULT.RESULT_INSTANCE_NOT_UNLOCK)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000687));
            }
            else if (result == (int)RESULT.RESULT_INSTANCE_DIFF_COMBAT)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000713));
            }
            else if (result == (int)RESULT.RESULT_NO_STAMINA)
            {
                // Lack of stamina opens the stamina purchase object instead of showing a message.
                RootScript.Instance.m_strengthBuy.SetActive(true);
            }
			else if( result==(int)RESULT.RESULT_NOT_ENOUGH)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000683));
			}
			else if( result==(int)RESULT.RESULT_SOLIDER_FATIGUE)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001061));
			}
        }
        else if (action.GetActionType() == PNet.pNetActionType.pNet_UnlockEliteInstance)
        {
            int result = (int)action.GetActionData();

            if (result == (int)RESULT.RESULT_SUCCESS)
            {
                // The screen is found through the scene hierarchy rather than
                // m_EliteInstanceScreen. Costs refresh only when that object exists, is active
                // itself and has the component.
                GameObject uiRoot = GameObject.Find("UI Root (2D)");
                if (null != uiRoot)
                {
                    Transform eliteTransform = uiRoot.transform.Find("EliteInstanceScreen");
                    if (null != eliteTransform)
                    {
                        if (eliteTransform.gameObject.activeSelf == true)
                        {
                            EliteInstanceUIScreen eliteInsScreen = eliteTransform.GetComponent<EliteInstanceUIScreen>();
                            if (null != eliteInsScreen)
                            {
                                eliteInsScreen.RefreshCostItemValue();
                            }
                        }
                    }
                }
            }
            else if (result == (int)RESULT.RESULT_MISS)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000713));
            }
            else if (result == (int)RESULT.RESULT_INSTANCE_NOT_UNLOCK)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000687));
            }
            else if (result == (int)RESULT.RESULT_INSTANCE_DIFF_COMBAT)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000713));
            }
            else if (result == (int)RESULT.RESULT_INSTANCE_NO_COST)
            {
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000683));
            }
        }
        else if (action.GetActionType() == pNetActionType.pNet_UpdateUserInstanceInfo)
        {
            int result = (int)action.GetActionData();
            HLog.LogError("  result : " + result);
            if (result == (int)RESULT.RESULT_SUCCESS)
            {
                // On success the append data holds the updated instance info. It replaces the
                // global copy, and its cooldown is copied onto the screen.
                PNet.UserInstanceInfo userInstanceInfo = (PNet.UserInstanceInfo)action.GetAppendData();
                GameController.Instance.CurUserInstanceInfo = userInstanceInfo;
                m_EliteInstanceScreen.m_cdTime = userInstanceInfo.cd_time;
                NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000842));
            }
			else if( result==(int)RESULT.RESULT_NO_MONEY)
			{
                // Not enough money sends the player to the mall instead of showing a message.
                uiAttachment.Instance.ToMall();
			}
        }
        else if (action.GetActionType() == PNet.pNetActionType.pNet_ShowFarmsList)
        {
            int result = (int)action.GetActionData();
            if (result == (int)RESULT.RESULT_SUCCESS)
            {
                // The two farm arguments travel as a Vector2 and are truncated back to ints; (3.0,
                // 2.0) opens farm (3, 2).
                Vector2 appendData = (Vector2)action.GetAppendData();
                m_EliteInstanceScreen.OpenInstanceFarm((int)appendData.x, (int)appendData.y);
            }
            else if (result == (int)RESULT.RESULT_INSTANCE_NOT_UNLOCK)
            {
                if (null != NotifyScreen.Instance)
                {
                    NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10001394));
                }
            }
        }
        else if (action.GetActionType() == PNet.pNetActionType.pNet_InstanceLucky)
        {
            int result = (int)action.GetActionData();
            if (result == (int)RESULT.RESULT_SUCCESS)
            {
                // show
                List<Reward_info> luckyList = (List<Reward_info>)action.GetAppendData();
                // Two payloads come back: the reward list in GetAppendData and the refreshed
                // instance info in GetAppendData2. Both go to the screen together.
                PNet.UserInstanceInfo userInstanceInfo = (PNet.UserInstanceInfo)action.GetAppendData2();
                GameController.Instance.CurUserInstanceInfo = userInstanceInfo;
                m_EliteInstanceScreen.ShowFarmsCallback(luckyList, userInstanceInfo);

            }
            else if (result == (int)RESULT.RESULT_INSTANCE_NO_REWARD)
            {
                if (null != NotifyScreen.Instance)
                {
                    NotifyScreen.Instance.ShowMessage(GameConf.Instance.GetRandomTextByID(10000341));
                }

            }
            else if (result == (int)RESULT.RESULT_INSTANCE_HAVEPAYED)
            {
                uiAttachment.Instance.ToMall();
            }
        }

        // The base handler runs after every branch, whether or not a branch matched. Only the
        // early return above skips it.
        base.NotifyActionResult(action, rst);
    }

}
