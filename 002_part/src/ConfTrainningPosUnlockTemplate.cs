/*
 * Serializable wrapper for the training position unlock table, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练位解锁表。
/// </summary>
[System.Serializable]
public class ConfTrainningPosUnlockTemplate
{
	public TrainningPosUnlockInfo[] m_TrainningPosUnlockInfo = new TrainningPosUnlockInfo[0];
}
