/*
 * Handles server results for the world-boss rewards screen. A rank-prize status result always
 * reloads the reward list, and the contribution ranking also refreshes the reward-claim button.
 * The constructor only stores the screen and does not call SetCallback. Every result then reaches
 * the base callback.
 */
using UnityEngine;
using PNet;

class WorldBossRewardsCallback : PNetCallback
{
    WorldBossRewards m_bossRewardsScreen;

    public WorldBossRewardsCallback(WorldBossRewards bossRewards)
    {
        this.m_bossRewardsScreen = bossRewards;
    }
    public override void NotifyActionResult(IPNetAction action, pNetResult rst)
    {
        if (action.GetActionType() == pNetActionType.PNA_REQ_WORLDBOSS_RANGLIST)
        {
        }
        else if (action.GetActionType() == pNetActionType.PNA_GET_RANKPRIZE_STATUS)
        {
            // The action data is unboxed to int and then cast to RANK_TYPE, which picks the
            // refresh below.
            RANK_TYPE requestType = (RANK_TYPE)(int)action.GetActionData();

            if (requestType == RANK_TYPE.RT_WORLD_BOSS_DAMAGE)
            {
                m_bossRewardsScreen.InitRankRewardList();
            }
            else if (requestType == RANK_TYPE.RT_WORLD_BOSS_CONTRIBUTION)
            {
                m_bossRewardsScreen.InitRankRewardList();
                m_bossRewardsScreen.RefreshGetBossRankRewardBtn();
            }
        }
        else if (action.GetActionType() == pNetActionType.PNA_GET_RANK_PRIZE)
        {
    
        }

        base.NotifyActionResult(action, rst);
    }
}
