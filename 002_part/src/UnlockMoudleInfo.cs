/*
 * Holds one module unlock row. Init reads nine cells in order, and every one must be a boxed int.
 * All of them except the name id, the condition parameter and the icon id are turned into enums or
 * a flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能模块解锁表的一行：模块、解锁条件及锁定/解锁时的表现。
/// </summary>
[System.Serializable]
public class UnlockMoudleInfo
{
	public eGameSystemType m_GameSystem;
	public eGameMoudleType m_GameMoudle;
	public int m_name_ID;
	public eUnlockConditionType m_Condition;
	public int m_ConditionParam;
	public eLockEffectType m_LockEffect;
	public eUnlockEffectType m_UnlockEffect;
	public bool m_isNeedNotify;
	public int m_NotifyIconID;

	public UnlockMoudleInfo(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_GameSystem = (eGameSystemType)(int)initobjs[num++];
		m_GameMoudle = (eGameMoudleType)(int)initobjs[num++];
		m_name_ID = (int)initobjs[num++];
		m_Condition = (eUnlockConditionType)(int)initobjs[num++];
		m_ConditionParam = (int)initobjs[num++];
		m_LockEffect = (eLockEffectType)(int)initobjs[num++];
		m_UnlockEffect = (eUnlockEffectType)(int)initobjs[num++];
		// Any positive cell sets the flag, so 1 or 2 gives true, while 0 or a negative number
		// gives false.
		m_isNeedNotify = ((int)initobjs[num++] > 0);
		m_NotifyIconID = (int)initobjs[num++];
	}
}
