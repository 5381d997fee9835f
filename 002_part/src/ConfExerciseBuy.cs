/*
 * Reads m_nBuyCount then m_nDianJuan from a row of boxed ints, in that order.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ConfExerciseBuy
{
	public int m_nBuyCount;
	public int m_nDianJuan;
	
	public ConfExerciseBuy(params object[] initobjs)
	{
		int num = 0;
		m_nBuyCount = (int) initobjs[num++];
		m_nDianJuan = (int) initobjs[num++];
	}
}
