using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 待办事项 (每日与一生一次的事件) 表，按 m_Id 升序。
/// </summary>
[System.Serializable]
public class ConfToDoListTemplate
{
	public TodoListTemplate[] m_TodoListTemps = new TodoListTemplate[0];
}
