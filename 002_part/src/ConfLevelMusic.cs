/*
 * Track list for one level, stepped through by an index that the caller holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡背景音乐：按顺序循环播放的曲目表与淡入淡出时间(秒)。
/// </summary>
[System.Serializable]
public class ConfLevelMusic
{
	public int m_iID;
	public List<string> m_Sounds = new List<string>();
	public int m_iFadeInTime;
	public int m_iFadeOutTime;

	/// <summary>
	/// 取下一首：index 前进一位并循环 (-1 从第一首开始)。曲目表为空时 index 置 -1、返回空串。
	/// </summary>
	public string GetSound(ref int index)
	{
		if (m_Sounds == null || m_Sounds.Count == 0)
		{
			index = -1;
			return string.Empty;
		}
		// Example with three tracks: index 2 becomes 0, and -1 becomes 0.
		index = (index + 1) % m_Sounds.Count;
		// The C# remainder keeps the sign, so an index such as -3 gives -2 here and is clamped to
		// the first track.
		if (index < 0)
		{
			index = 0;
		}
		return m_Sounds[index];
	}

	//除正在播放的一首外的其他曲目 (提前下载)
	public List<string> GetOtherSounds(int index)
	{
		List<string> result = new List<string>();
		for (int i = 0; i < m_Sounds.Count; i++)
		{
			// Index -1 excludes nothing, and each name is listed once: for a, b, a with index 0
			// the result is b, a.
			if (i != index && !result.Contains(m_Sounds[i]))
			{
				result.Add(m_Sounds[i]);
			}
		}
		return result;
	}
}
