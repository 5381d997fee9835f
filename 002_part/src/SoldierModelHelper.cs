/*
 * Builds the list of resource names for a soldier skin from its doll config: the character's
 * "_base" entry, a "_suit" entry when the first suit has parts, and that suit's base material. A
 * missing config is logged as an error and yields an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoldierModelHelper
{
	public SoldierModelHelper(){}

	public static List<string> GetResListFromSkinID_CombineRes(int iSkinID)
	{
		List<string> resList = new List<string>();
		// Skin IDs of zero or below return an empty list with no config lookup.
		if(iSkinID > 0)
		{
			DollDataCore dollCfg = GameConf.Instance.GetSoldierDollConfigByID(iSkinID);
			if(dollCfg == null)
			{
				HLog.LogError("solconf is null skinid = " + iSkinID);
				return resList;
			}
			HLog.Log("solconf is not null skinid = " + iSkinID + "   solConf.m_CharacterName = " + dollCfg.m_CharacterName);			
			if(dollCfg.m_CharacterName.Length > 0 && !resList.Contains(dollCfg.m_CharacterName + "_base"))
			{
				resList.Add(dollCfg.m_CharacterName + "_base");
			}
			if(dollCfg.m_SuitsList.Count > 0)
			{
				// Only the first suit is read; later suits add nothing.
				DollDataSuit oneSuitData = dollCfg.m_SuitsList[0];
				if(oneSuitData.m_Parts.Count > 0 && dollCfg.m_CharacterName.Length > 0 && !resList.Contains(dollCfg.m_CharacterName + "_suit"))
				{
					resList.Add(dollCfg.m_CharacterName + "_suit");
				}
				string zhujuesuitMaterial = oneSuitData.m_baseMaterialName;
				
				if(!resList.Contains(zhujuesuitMaterial) && zhujuesuitMaterial.Length > 0)
				{
					resList.Add(zhujuesuitMaterial);
				}
			}
		}
		return resList;
	}
}
