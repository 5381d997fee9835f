/*
 * Serializable holder for the offline PVP gain and loss rows and the refresh cost rows, each empty
 * by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 离线 PVP 挑战与刷新花费表。
/// </summary>
[System.Serializable]
public class ConfOfflinePvpTemplate
{
	public OfflinePvpGetLoseTemplate[] m_offline_pvp_get_lose_templates = new OfflinePvpGetLoseTemplate[0];
	public OfflinePvpRefreshTemplate[] m_offline_pvp_refresh_templates = new OfflinePvpRefreshTemplate[0];
}
