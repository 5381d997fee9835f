/*
 * Holds per-soldier combat statistics for a battle. SoldierAttackStatistic keeps damage totals.
 * SoldierStatisticItem keeps production, death and timing counts, plus a skill-ID-keyed map of
 * SoldierSkillStatisticItem entries created on first request. It can pack itself into a
 * fixed-layout byte array or a localized text line.
 */
#region U3D_USING
using UnityEngine;
#endregion
using System;
using System.Collections.Generic;

public class SoldierAttackStatistic {
	public int m_SoldierID;

	public int m_BaseHurt;
	public int m_SpecialSoldierHurt;
	public int m_HuiXinHurt;
	
	public int m_TotalHurt;
	
	public SoldierAttackStatistic(int _soldierID){
		m_SoldierID = _soldierID;
		// The damage fields start as 0 XOR 140313, so they are stored masked; a true value needs
		// another XOR with the same constant, as Output does for the total.
		m_TotalHurt = 0 ^ 140313;
		m_BaseHurt = 0 ^ 140313;
		m_HuiXinHurt = 0 ^ 140313;
		m_SpecialSoldierHurt = 0 ^ 140313;
	}
	
	public string Output(){
		return "m_SoldierID = " + m_SoldierID + " totalHurt = " + (m_TotalHurt ^ 140313) 
		+ " baseHurt " + m_BaseHurt + " specialsoldierHurt = " + m_SpecialSoldierHurt + "  huixinHurt = " + m_HuiXinHurt;
	}
	
};


public class SoldierSkillStatisticItem {
	public int m_iSkillID;
	public int m_iUsingTimes; // 使用次数
	public int m_iTotalHurt;  // 总伤害
	
	
	public int m_iCriticalTimes ; // 暴击次数
	public int m_iMingZhongTimes; // 命中次数
                                
	public SoldierSkillStatisticItem(int iID ) {
		m_iSkillID = iID;
	}
	
	public string GetOutPutString(){
		return "";
	}
};

public class SoldierStatisticItem {
	public int m_iSoldierID;
	public int m_iProduceCount;
	public int m_iDieCount;
	public float m_fLifeTime; // 士兵的生命时间
	public float m_fFightTime;

	public Dictionary<int, SoldierSkillStatisticItem> m_SkillStatisticsMap 
	= new Dictionary<int, SoldierSkillStatisticItem>();

	public SoldierStatisticItem(int iID) {
		m_iSoldierID = iID;
	}	
	/// <summary>
	/// Returns null for IDs of zero or less; otherwise it returns the stored entry or creates and
	/// stores a new one, so repeated calls share one item.
	/// </summary>
	public SoldierSkillStatisticItem GetSkillStatistics(int iID) {
		if( iID <= 0 ) return null;
		
		if( m_SkillStatisticsMap.ContainsKey(iID) ) {
			return m_SkillStatisticsMap[iID] ;
		}
		else {
			SoldierSkillStatisticItem tmp = new SoldierSkillStatisticItem(iID);
			m_SkillStatisticsMap.Add( iID, tmp );
			return tmp;
		}
	} 
	
	/// <summary>
	/// Layout: a 16-byte header (int soldier ID, short produce count, short die count, short life
	/// time, int fight time, short skill count), then 14 bytes per skill (int ID, short uses, int
	/// total hurt, short criticals, short hits), in BitConverter's machine byte order; two skills
	/// give 16 + 28 = 44 bytes.
	/// </summary>
	public byte[] ToBytes() {
		int iIndex = 0;
		byte[] bytes = new byte[16 + 14 * m_SkillStatisticsMap.Count];
		
		BitConverter.GetBytes(m_iSoldierID).CopyTo(bytes,iIndex);
		iIndex+=4;
		short sTmp = (short)m_iProduceCount;
		BitConverter.GetBytes(sTmp).CopyTo( bytes,iIndex );
		iIndex+=2;
		sTmp = (short)m_iDieCount;
		BitConverter.GetBytes(sTmp).CopyTo( bytes,iIndex );
		iIndex+=2;
		// Casts truncate: a life time of 12.7 is written as 12, and counts above 32767 wrap when
		// narrowed to short.
		sTmp = (short)m_fLifeTime;
		BitConverter.GetBytes(sTmp).CopyTo( bytes,iIndex);
		iIndex+=2;
		int iTmp = (int)m_fFightTime;
		BitConverter.GetBytes(iTmp).CopyTo(bytes, iIndex);
		iIndex += 4;
		sTmp = (short)m_SkillStatisticsMap.Count;
		BitConverter.GetBytes(sTmp).CopyTo( bytes,iIndex );
		iIndex+=2;
		
		// Skill entries follow the dictionary's enumeration order.
		foreach( KeyValuePair<int, SoldierSkillStatisticItem> item in m_SkillStatisticsMap ){
			BitConverter.GetBytes( item.Value.m_iSkillID).CopyTo(bytes,iIndex);
			iIndex+=4;
			sTmp = (short)item.Value.m_iUsingTimes;
			BitConverter.GetBytes(sTmp).CopyTo( bytes,iIndex );
			iIndex+=2;
			BitConverter.GetBytes(item.Value.m_iTotalHurt).CopyTo(bytes,iIndex);
			iIndex+=4;
			sTmp = (short)item.Value.m_iCriticalTimes;
			BitConverter.GetBytes(sTmp).CopyTo( bytes,iIndex );
			iIndex+=2;
			sTmp = (short)item.Value.m_iMingZhongTimes;
			BitConverter.GetBytes(sTmp).CopyTo( bytes,iIndex );
			iIndex+=2;
		}
		
		return bytes;
	}
	
	/// <summary>
	/// Joins localized labels with the ID, produce count, life time, fight time and die count, then
	/// appends each skill item's string.
	/// </summary>
	public string GetOutPutString() {
		String strTmp = new TotemString((int)TotemStringID.kTotemString_id_36000057_soldier_statistic_82).GetSystemString() + m_iSoldierID +
			new TotemString((int)TotemStringID.kTotemString_id_36000058_soldier_statistic_83).GetSystemString() + m_iProduceCount  +
			new TotemString((int)TotemStringID.kTotemString_id_36000059_soldier_statistic_84).GetSystemString() + m_fLifeTime 	+ 
			new TotemString((int)TotemStringID.kTotemString_id_36000060_soldier_statistic_85).GetSystemString() + m_fFightTime	+ 
			new TotemString((int)TotemStringID.kTotemString_id_36000061_soldier_statistic_86).GetSystemString() + m_iDieCount;
		
		foreach(KeyValuePair<int,SoldierSkillStatisticItem> item in m_SkillStatisticsMap ) {
			strTmp += item.Value.GetOutPutString();
		}
		return strTmp;
	}
};
