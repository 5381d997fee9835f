/*
 * Serializable holder for the notice rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公告触发表。
/// </summary>
[System.Serializable]
public class ConfNoticeTemplate
{
	public ConfNotice[] m_noticeTemplate = new ConfNotice[0];
}
