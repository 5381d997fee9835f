using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能 buff 表及 buff 之间的关系判断。
/// </summary>
[System.Serializable]
public class ConfBuffTemplate
{
	public JnBuffTemplate[] m_JnBuffTemplates = new JnBuffTemplate[0];

	/// <summary>
	/// 同一 buff 类型下、同一 typeID 的已有 buff 是新 buff 的相关 buff，记入 relations (模板 ID, 类型)。
	/// 光环返回是否有相关 buff；其他 buff 返回能否加入：已有相关 buff 的优先级更高，
	/// 或优先级相同而等级更高时不能加入。
	/// </summary>
	public bool CheckBuffRelation(int buffID, int typeID, JnBuffType type, int level, int priority, bool isHalo,
		out List<KeyValuePair<int, JnBuffType>> relations, Dictionary<JnBuffType, List<Buff>> buffDic)
	{
		relations = new List<KeyValuePair<int, JnBuffType>>();
		bool blocked = false;
		List<Buff> list = null;
		if (buffDic != null && buffDic.TryGetValue(type, out list))
		{
			foreach (Buff buff in list)
			{
				JnBuffTemplate existing = buff.BuffTemplate;
				if (existing == null || existing.typeID != typeID)
				{
					continue;
				}
				relations.Add(new KeyValuePair<int, JnBuffType>(existing.ID, type));
				if (existing.priority > priority || (existing.priority == priority && existing.Level > level))
				{
					blocked = true;
				}
			}
		}
		if (isHalo)
		{
			return relations.Count > 0;
		}
		return !blocked;
	}
}
