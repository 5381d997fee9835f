/*
 * Describes one outfit of a doll: its id, name, base material, weapon and armor types, and a list
 * of parts. It can be built from a flat argument list and written back as C# constructor source or
 * as a tab-indented tagged text form. In both outputs each part's text comes from DollDatePart,
 * and resource names are shortened by DollData.PathNameToResourceName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class DollDataSuit
{
	#region Fields
	public int m_SuitIndex;
	public suitType m_type;
	public string m_SuitName = "NewSuit";
	public string m_baseMaterialName = string.Empty;
	public List<DollDatePart> m_Parts = new List<DollDatePart>();
	public Vector2 m_position = Vector2.zero;
	public eWeaponType m_WeaponType = eWeaponType.eWT_NotValid;
	public eArmorType m_ArmorType = eArmorType.eAT_NotValid;
	/// <summary>
	/// Starting value that DollData.AddSuit increments from to find a free id.
	/// </summary>
	public int m_ID = 10000;
	#endregion
	#region Static Variables
	public static string[] WeaponTypeNames = { "大刀", "小刀", "剑", "钝器", "身体", "盾牌", "石块", "长枪", "牙齿", "弹弓" };
	public static string[] ArmorTypeNames = { "肉身", "木质", "重甲", "轻甲"};
	#endregion
	#region Constructors
	public DollDataSuit()
	{
	}
	/// <summary>
	/// Arguments come by position in the order GetCodeString writes them: id, name, material,
	/// weapon as an int, armor as an int, and then any number of parts.
	/// </summary>
	public DollDataSuit(params object[] paramList)
	{
		int paramIndex = 0;
		m_ID = (int)paramList[paramIndex++];
		m_SuitName = (string)paramList[paramIndex++];
		m_baseMaterialName = (string)paramList[paramIndex++];
		m_WeaponType = (eWeaponType)(int)paramList[paramIndex++];
		m_ArmorType = (eArmorType)(int)paramList[paramIndex++];
		for (; paramIndex < paramList.Length; paramIndex++)
		{
			DollDatePart part = (DollDatePart)paramList[paramIndex];
			m_Parts.Add(part);
		}
	}
	#endregion
	#region Methods
	public DollDatePart AddPart()
	{
		DollDatePart part = new DollDatePart(DollPartType.eDPT_Part);
		m_Parts.Add(part);
		return part;
	}

	public void RemovePart(int iIndex)
	{
		// Indices at or past the end leave the list unchanged.
		if (iIndex < m_Parts.Count )
		{
			m_Parts.RemoveAt(iIndex);
		}
	}
	public string GetCodeString(bool isConvert)
	{
		string ret = "new DollDataSuit(";
		ret += m_ID + ", ";
		ret += "\"" + m_SuitName + "\", ";
		ret += "\"" + DollData.PathNameToResourceName(m_baseMaterialName, isConvert) + "\", ";
		ret += "eWeaponType." + m_WeaponType + ", ";
		ret += "eArmorType." + m_ArmorType + ", ";
		foreach (DollDatePart part in m_Parts)
		{
			ret += part.GetCodeString(isConvert) + ", ";
		}
		// Trims the trailing ", "; when there are no parts, this removes the separator after the
		// armor type.
		ret = ret.Substring(0, ret.Length - 2);
		ret += ") ";
		return ret;
	}
	/// <summary>
	/// Fields are written as type-tagged values (i-, s-, e-) separated by "||". Each part becomes a
	/// c- entry whose class block is indented one tab deeper than the suit, and "&lt;&lt;" closes
	/// the record.
	/// </summary>
	public string GetCodeStringTxt(int iTabCount, bool isConvert)
	{
		string tabs = string.Empty;
		for (int i = 0; i < iTabCount; i++)
		{
			tabs += "\t";
		}
		string ret = tabs + "ParamCount:0\n";
		ret += tabs + "DataParam:";
		ret += "i-" + m_ID + "||";
		ret += "s-" + m_SuitName + "||";
		ret += "s-" + DollData.PathNameToResourceName(m_baseMaterialName, isConvert) + "||";
		ret += "e-eWeaponType." + m_WeaponType + "||";
		ret += "e-eArmorType." + m_ArmorType + "||";
		foreach (DollDatePart part in m_Parts)
		{
			ret += "c-";
			ret += "\n\t" + tabs + "Class:DollDatePart\n";
			ret += part.GetCodeStringTxt(iTabCount + 1, isConvert) + "\n";
			ret += "\t" + tabs + "Class<<DollDatePart";
			ret += "\n" + tabs + "||";
		}
		ret += "<<";
		return ret;
	}
	#endregion
}
