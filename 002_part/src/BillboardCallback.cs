/*
 * Collects the PVE and score leaderboard results from two separate network actions and hands both
 * to the BillboardScreen, calling its Init only once both have arrived, in either order; every
 * action, handled or not, is then passed on to the base callback.
 */
using UnityEngine;
using System.Collections.Generic;
using PNet;

class BillboardCallback : PNetCallback
{
	private BillboardScreen m_screen;
	private bool m_isNotify_pve_billboard = false;
	private bool m_isNotify_score_billboard = false;
	
	public BillboardCallback(BillboardScreen screen)
	{
		m_screen = screen;
	}
	
	public override void NotifyActionResult(PNet.IPNetAction action, PNet.pNetResult rst)
	{
		if(action.GetActionType() == PNet.pNetActionType.PNET_ACTION_PVE_BILLBOARD) //显示当前排行榜上的数据
		{
			PNet.PVERankInfo rank_info = (PNet.PVERankInfo)action.GetActionData();
			List<PNet.PVERankInfo> top_ranking = (List<PNet.PVERankInfo>)action.GetAppendData();

			m_screen.PVEList = top_ranking;
			m_screen.PVERank = rank_info;
			// Each branch sets its own flag and fires Init only if the other flag is already set,
			// then clears both, so a later pair of results triggers Init again.
			m_isNotify_pve_billboard = true;
			if(m_isNotify_score_billboard)
			{
				m_isNotify_pve_billboard = false;
				m_isNotify_score_billboard = false;
				m_screen.Init();
			}
		}
		else if(action.GetActionType() == PNet.pNetActionType.PNET_ACTION_SCORE_BILLBOARD)//显示积分排行榜
		{
			PNet.ScoreRankInfo rank_info = (PNet.ScoreRankInfo)action.GetActionData();
			List<PNet.ScoreRankInfo> top_ranking = (List<PNet.ScoreRankInfo>)action.GetAppendData();
			
			m_isNotify_score_billboard = true;
			m_screen.ScoreList = top_ranking;
			m_screen.ScoreRank = rank_info;
			if(m_isNotify_pve_billboard)
			{
				m_isNotify_pve_billboard = false;
				m_isNotify_score_billboard = false;
				m_screen.Init();
			}
		}
		base.NotifyActionResult(action,rst);
	}
}
