/*
 * Reacts to network action results for the story screen. It registers itself as the shared pNet
 * callback when it is built. For a story end with result 0, it tells the story controller which
 * story finished and may post a manual unlock of two modules. A head picture change with a code of
 * 9000 or more lets the ChangeHeadPic step finish. Every action, handled or not, is then passed to
 * the base callback.
 */
using System.Collections.Generic;
using System.Net.Sockets;

using UnityEngine;

using PNet;

internal class NetCallback_Story : PNetCallback
{
	StoryScreen m_story_screen = null;

    public NetCallback_Story(StoryScreen story_screen)
    {
        // The callback is registered before the screen reference is stored, so the screen field is
        // set only once construction finishes.
        PNet.pNet.Instance.SetCallback(this);
        m_story_screen = story_screen;
    }

    public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
    {
        pNetActionType type = action.GetActionType();
        switch (type)
        {
            case PNet.pNetActionType.ePNetAction_StoryEnd:
                {
                    //客户端【必须】判断服务器的通讯，避免不正常的 Task 提前开启
                    int result = (int)action.GetActionData();
                                        // 0 means the server accepted the step. Any other value
                                        // only logs a warning, but the screen still ends below.
                                        if (result == 0)
                    {
						PNet.StoryRewardInfo info = (PNet.StoryRewardInfo)action.GetAppendData();
						int story_id = info.story_id;
                        StoryController.Instance.OnStoryEnd(story_id);
						// The second append data is unboxed as int before becoming the enum. Only
						// the blood bottle unlock value posts the unlock, and it unlocks two
						// modules at once.
						PNet.SPECIAL_ACTION special_action = (PNet.SPECIAL_ACTION)(int)action.GetAppendData2();
						if(special_action == SPECIAL_ACTION.SPECIAL_ACTION_UNLOCK_1_1_BLOOD_BOTTLE)
						{
							List<int> moudle_list = new List<int>();
							moudle_list.Add((int)eMoudleID.MOUDLE_FIRST_BLOOD_BOTTLE);
							moudle_list.Add((int)eMoudleID.MOUDLE_HOT_TEACH);
							GameActionMgr.Instance.PostTotemAction(eCompleteType.eManualUnlcokMoudle, moudle_list);
						}
                    }
                    else
                    {
                        HLog.LogWarning("NetCallback_Story story step error " + result);
                    }
				}
                // This sits outside the result check, so OnStoryEnd runs for failed results too.
                m_story_screen.OnStoryEnd();
                break;

			case PNet.pNetActionType.ePNetAction_ChangeHeadPic:
	        {
				SubStoryChangeHeadPic sub_story = m_story_screen.transform.FindChild("ChangeHeadPic").GetComponent<SubStoryChangeHeadPic>();
				int result = (short)action.GetActionData();
				// A reply of 9003, for example, finishes the step, while a reply of 5 is only
				// logged as an error and leaves the picker open.
				if(result >=9000)//玩家头像从9000起计
				{
					HLog.Log("4444: Change Head Pic Result : "+result);
					sub_story.NotifyChangeHeadPic();
				}else
				{
					HLog.LogError("4444: Change Head Pic failed, error result " + result);
				}
			}break;
        }

        // Unhandled action types still reach the base callback.
        base.NotifyActionResult(action, rst);
    }
}
