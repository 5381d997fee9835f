using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 第三份配置 (gameconfig 包的 gameconf3)：美术关卡、场景物件、待办事项与权限、迷雾岛 (Mxd) 的 NPC 与法术组。
/// </summary>
public class Conf3 : ScriptableObject
{
	public ConfArtLevel[] m_ConfArtLevels = new ConfArtLevel[0];
	public MapObjectTemplate[] m_MapObjectTemplates = new MapObjectTemplate[0];
	public ConfToDoListTemplate m_ConfToDoListTemplate = new ConfToDoListTemplate();
	public TodoListEventType[] m_TodoListEventTypes = new TodoListEventType[0];
	public UserPrivateLevel[] m_UserPrivateLevels = new UserPrivateLevel[0];
	public NPCAttributeTemplate[] m_MXDNpcTemplates = new NPCAttributeTemplate[0];
	public ConfMagicGroup[] m_MxdMagicGroups = new ConfMagicGroup[0];

	/// <summary>
	/// With duplicate ids the earliest row wins and later ones are never reached.
	/// </summary>
	public ConfArtLevel GetArtLevelConfByID(int id)
	{
		foreach (ConfArtLevel temp in m_ConfArtLevels)
		{
			if (temp.m_iArtLeveID == id)
			{
				return temp;
			}
		}
		return null;
	}

	public MapObjectTemplate GetMapObjectTemplateByID(int id)
	{
		foreach (MapObjectTemplate temp in m_MapObjectTemplates)
		{
			if (temp.m_ID == id)
			{
				return temp;
			}
		}
		return null;
	}

	public TodoListTemplate GetTodoListTemplateByID(int id)
	{
		// The search is handed to TemplateFinder, with the nested list and a comparer by id.
		return TemplateFinder.FindItemByID<TodoListTemplate>(m_ConfToDoListTemplate.m_TodoListTemps,
			new TemplateCompare<TodoListTemplate>(TodoListTemplate.CompareTodoListById), id);
	}

	//按时间刷新的事件中，等级范围包含 level 且未完成的 (按等级排好序)
	public TodoListTemplate[] GetDateTodoListTemplateByLevel(int level, int[] completedIds)
	{
		return FilterByLevel(TodoListTemplate.LevelOrderDateEvents, level, completedIds);
	}

	//一生一次的事件中，等级范围包含 level 且未完成的
	public TodoListTemplate[] GetLifeoneTodoListTemplateByLevel(int level, int[] completedIds)
	{
		return FilterByLevel(TodoListTemplate.LevelOrderLifeoneEvents, level, completedIds);
	}

	/// <summary>
	/// Keeps rows whose range holds level, both ends inclusive, and whose id is not in
	/// completedIds, in input order; a null completedIds excludes nothing. Example: at level 5 a
	/// 3–5 row is kept, a 6–10 row is dropped, and a 1–9 row is dropped if its id is listed as
	/// completed.
	/// </summary>
	private TodoListTemplate[] FilterByLevel(TodoListTemplate[] events, int level, int[] completedIds)
	{
		List<TodoListTemplate> result = new List<TodoListTemplate>();
		foreach (TodoListTemplate temp in events)
		{
			if (temp.m_MinLevel <= level && level <= temp.m_MaxLevel
				&& (completedIds == null || Array.IndexOf(completedIds, temp.m_Id) < 0))
			{
				result.Add(temp);
			}
		}
		return result.ToArray();
	}

	public TodoListEventType GetTodolistEventType(int eventType, int eventParam1)
	{
		foreach (TodoListEventType temp in m_TodoListEventTypes)
		{
			// Both the event type and the first parameter must match, each compared as an int.
			if ((int)temp.m_EventType == eventType && (int)temp.m_EventParam1 == eventParam1)
			{
				return temp;
			}
		}
		return null;
	}

	public TodoListEventType[] GetTodoListEventTypeTemplate()
	{
		// Returns the stored array itself, so changes made through it alter the configuration.
		return m_TodoListEventTypes;
	}

	public UserPrivateLevel[] GetUserPrivateLevelTemplate()
	{
		return m_UserPrivateLevels;
	}

	public NPCAttributeTemplate GetMXDNpcTemplateByID(int id)
	{
		foreach (NPCAttributeTemplate temp in m_MXDNpcTemplates)
		{
			if (temp.ID == id)
			{
				return temp;
			}
		}
		return null;
	}

	public ConfMagicGroup GetMxdMagicGroup(int id)
	{
		foreach (ConfMagicGroup temp in m_MxdMagicGroups)
		{
			if (temp.m_iID == id)
			{
				return temp;
			}
		}
		return null;
	}
}
