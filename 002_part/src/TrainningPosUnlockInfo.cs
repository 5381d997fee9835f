/*
 * Holds how a training slot unlocks and what it costs, read by Init from three cells in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练位解锁表的一行：解锁方式与花费。
/// </summary>
[System.Serializable]
public class TrainningPosUnlockInfo
{
	public int m_ID;
	public SlotUnlockType m_unlockType;
	public int m_moneyValue;

	public TrainningPosUnlockInfo(params object[] initobjs)
	{
		Init(initobjs);
	}

	public void Init(params object[] initobjs)
	{
		int num = 0;
		m_ID = (int)initobjs[num++];
		m_unlockType = (SlotUnlockType)(int)initobjs[num++];
		m_moneyValue = (int)initobjs[num++];
	}

	/// <summary>
	/// Copy constructor: all three fields are value types, so the copy shares no state with other;
	/// a null other throws NullReferenceException.
	/// </summary>
	public TrainningPosUnlockInfo(TrainningPosUnlockInfo other)
	{
		m_ID = other.m_ID;
		m_unlockType = other.m_unlockType;
		m_moneyValue = other.m_moneyValue;
	}
}
