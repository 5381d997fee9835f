/*
 * Links a PVE story step to the network. StartPve remembers the level id and sends the start
 * request. NotifyActionResult then handles only the StartPVE reply. On a succeeded transport with
 * a success code, it sets the local player's level and map from the AI level template and prepares
 * the game. Other codes are logged, and missing stamina shows a purchase tip. The owning step is
 * ended on every StartPVE reply, so m_pve_id must be set through StartPve before that reply
 * arrives.
 */
using System.Net.Sockets;

using UnityEngine;

using PNet;
using System.Runtime.CompilerServices;

internal class NetCallback_SubStoryPve : PNetCallback
{
    private SubStoryPve m_sub_story;
    /// <summary>
    /// The level id is kept between the request and the reply, because the reply handler reads it
    /// back.
    /// </summary>
    private int m_pve_id;

    public NetCallback_SubStoryPve(SubStoryPve sub_story)
    {
        PNet.pNet.Instance.SetCallback(this);
        m_sub_story = sub_story;
    }

    public void StartPve(int pve_id)
    {
        m_pve_id = pve_id;
        PNet.pNet.Instance.SendPVEStartGameRequest(pve_id);
    }

    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        pNetActionType type = action.GetActionType();

        if (type == pNetActionType.ePNetAction_StartPVE)
        {
            // If the transport failed, nothing here runs, including hiding the loading views, but
            // the step is still ended below.
            if (rst == pNetResult.pNetRes_Succeed)
            {
                int result = (short)action.GetActionData();

				if (result == (int)START_GAME_RESULT.START_GAME_RESULT_SUCCESS)
                {
                    NewAILevelTemplate new_ai_level = GameConf.Instance.GetNewAILevelByID(m_pve_id);
					GameController.Instance.LocalPlayer.CurrentLevelId = m_pve_id;
					// The map id stored on the player comes from LandRealID, while players are
					// prepared with MapID from the same template.
					GameController.Instance.LocalPlayer.CurrentMapId = new_ai_level.LandRealID;
					int map_id = new_ai_level.MapID;

                    GameController.Instance.PreparePlayers(map_id);
                    uiAttachment.Instance.PreStartGame(true);
                }
                else if (result == (int)START_GAME_RESULT.START_GAME_RESULT_NOT_ENOUTH_MONEY)
                {
                    HLog.LogWarning("~~~~ SubStoryPve startGame fail ---- current energy " + GameController.Instance.LocalPlayer.PNetPlayer.GetPower() + ", not enough");
                    NotifyScreen.Instance.ShowMoneyTip(PRODUCT_TYPE.PRODUCT_TYPE_STAMINA);
                }
                else if (result == (int)START_GAME_RESULT.START_GAME_RESULT_NOT_MEET_CONDTION)
                {
                    HLog.LogWarning("SubStoryPve startGame fail， 条件不够");
                }
                else
                {
                    HLog.LogWarning("SubStoryPve startGame fail, result " + result);
                }

                // The loading views are hidden for every result code once the transport succeeded.
                if (LoadingNotify.Instance != null)
                {
                    LoadingNotify.Instance.Show(false);
                }

                //Close the Loding view
                if (LoadingScreen.Instance != null)
                {
                    LoadingScreen.Instance.Show(false);
                }
            }

            // The step ends whether or not the game started, so the story moves on either way.
            m_sub_story.EndSubStory();
        }

        base.NotifyActionResult(action, rst);
    }
}
