/*
 * Starts the PVE level whose id is in parameter 1. It creates a NetCallback_SubStoryPve, which
 * registers itself and ends this step when the start reply arrives. Before sending, StartPve
 * compares the player's power with the level's cost.
 */
using UnityEngine;

class SubStoryPve : SubStory
{
    private int m_pve_id = 0;
    private NetCallback_SubStoryPve m_net_callback;

    public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        base.StartSubStory(sub_story_template, story_screen);

        base.gameObject.active = true;
        m_net_callback = new NetCallback_SubStoryPve(this);

        m_pve_id = m_param_1;
        StartPve();
    }

    public override void EndSubStory()
    {
        base.gameObject.active = false;
        GameObject.Destroy(this);

        base.EndSubStory();
    }

    private void StartPve()
    {
        LevelRewardTemplate level_reward = GameConf.Instance.GetLevelRewardByLevelID(m_pve_id);
        // With no reward template, the power check is skipped and the request is sent.
        if (level_reward != null)
        {
            if (GameController.Instance.LocalPlayer.PNetPlayer.GetPower() < level_reward.money_cost)
            {
                NotifyScreen.Instance.ShowMoneyTip(PRODUCT_TYPE.PRODUCT_TYPE_STAMINA);
                // Returning here sends no request, so nothing ends this step.
                return;
            }
        }

        m_net_callback.StartPve(m_pve_id);
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(true);
        }
    }
}
