/*
 * Serializable holder of two tables, story rows and story reward rows, both starting empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剧情与剧情奖励表。
/// </summary>
[System.Serializable]
public class ConfStoryTemplate
{
	public StoryTemplate[] m_story_templates = new StoryTemplate[0];
	public StoryRewardTemplate[] m_story_reward_templates = new StoryRewardTemplate[0];
}
