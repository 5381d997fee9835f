/*
 * Serializable holder for the PVP rank rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP 荣誉段位表。
/// </summary>
[System.Serializable]
public class ConfPvpHonorRankTemplate
{
	public PvpRankTemplate[] m_pvp_rank_tempates = new PvpRankTemplate[0];
}
