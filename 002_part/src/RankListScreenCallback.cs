/*
 * Routes network action results to a rank list screen and the snipe game start. A successful
 * action is dispatched by its type: page changes redraw the page, rank responses are counted until
 * a full list has arrived, and self rank fills the player's row. Snipe results start the game,
 * open the mall or show a message.
 */
using PNet;
using UnityEngine;

internal class RankListScreenCallback : PNetCallback
{
	private RankListScreen mRankListScreen;

	public RankListScreenCallback(RankListScreen screen)
	{
		mRankListScreen = screen;
		// Constructing the object registers it with pNet, so results reach NotifyActionResult
		// without further setup.
		pNet.Instance.SetCallback(this);
	}

	public override void NotifyActionResult(IPNetAction action, pNetResult rst)
	{
		if (rst == pNetResult.ACTION_NOERROR)
		{
			pNetActionType actionType = action.GetActionType();
			switch (actionType)
			{
				case pNetActionType.PNET_ACTION_RANK_PAGE_CHANGED:
				{
					mRankListScreen.SetPageContent();
					break;
				}
				case pNetActionType.PNET_ACTION_RANK_REQUEST:
				{
					if ((Object)null != (Object)LoadingNotify.Instance)
					{
						LoadingNotify.Instance.Show(false);
					}

					RANK_TYPE type = (RANK_TYPE)((int)action.GetActionData());
					mRankListScreen.m_RequestIndex[(int)type]++;
					// Responses are counted per rank type, and the table is built only on the last
					// expected one; with a list length of 100 and a refresh count of 20, the fifth
					// response fills it. The division is integer division, and the counter is not
					// reset here.
					if (mRankListScreen.m_RequestIndex[(int)type] == mRankListScreen.mRankListLength / mRankListScreen.mEachRefreshCount)
					{
						mRankListScreen.FillRankTypePageContent(type);
						mRankListScreen.FillNewTable(type);
						mRankListScreen.SetPageContent();
					}
					break;
				}
				case pNetActionType.PNET_ACTION_RANK_SELF:
				{
					// The trophy type is always used, whatever the action data holds.
					mRankListScreen.FillSelfInfo(RANK_TYPE.TROPHY);
					break;
				}
				case pNetActionType.PNET_ACTION_SNIPE_BEGIN:
				{
					if ((Object)LoadingNotify.Instance != (Object)null)
					{
						LoadingNotify.Instance.Show(false);
					}

					int result = (int)action.GetActionData();
					// Result 0 prepares and starts the game, 1 opens the mall, 2 and 3 show
					// messages, and any other value is only logged.
					if (result == 0)
					{
						HLog.LogError("[CTX]--------- PNET_ACTION_SNIPE_BEGIN result: " + result);
						GameController.Instance.CurrentSelectedMapID = 7;
						GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Snipe;
						GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
						GameController.Instance.PreparePlayers(7);
						GameController.Instance.RobotSeat = 1;
						uiAttachment.Instance.PreStartGame(true);
					}				
					else if (result == 1)
					{					
						uiAttachment.Instance.ToMall();
					}
					else if (result == 2)
					{						
						NotifyScreen.Instance.ShowMessage(new TotemString(10001384).GetSystemString(), Color.white);
					}
					else if (result == 3)
					{
						NotifyScreen.Instance.ShowMessage(new TotemString(10001385).GetSystemString(), Color.white);
					}
					else
					{
						HLog.LogError("[CTX]--------- PNET_ACTION_SNIPE_BEGIN  uknown result: " + result);
					}
					break;
				}
			}
		}
		// The base call runs for every result, including failures and unhandled types.
		base.NotifyActionResult(action, rst);
	}
}
