/*
 * Serializable wrapper for the task table, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务系统表。
/// </summary>
[System.Serializable]
public class ConfTaskTemplate
{
	public TaskTemplate[] m_taskTemplates = new TaskTemplate[0];
}
