using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 士兵技能表，按 (skill_id, skill_level) 升序。
/// </summary>
[System.Serializable]
public class ConfSoldierSkillTemplate
{
	public SoldierSkillTemplate[] m_soldierSkillTemplates = new SoldierSkillTemplate[0];

	//查找用二分法，载入后按 (skill_id, skill_level) 排序
	public void Init()
	{
		Array.Sort(m_soldierSkillTemplates, delegate(SoldierSkillTemplate a, SoldierSkillTemplate b)
		{
			return Conf.compareJinengTemplate(a, b.skill_id, b.skill_level);
		});
	}
}
