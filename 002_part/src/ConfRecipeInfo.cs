/*
 * Parses a recipe row. It reads five header values, six material triples of type, id and count,
 * and a comma-separated list of wanted function types. It then reads compound time, success rate
 * and retrieve cost. Only materials with a known type and a positive count are kept, so
 * m_materials holds zero to six entries. The row needs 5 + 18 + 4 = 27 entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RecipeMaterialInfo
{
	public int m_materialID;
	public int m_materialCount;
	public PRODUCT_TYPE m_materialType = PRODUCT_TYPE.UNKNOWN;
}
[System.Serializable]
public class RecipeInfoTemplate
{
	public int m_ID;
	public ITEM_TYPE m_TargetType;
	public ItemInfoType2 m_TargetType2 = ItemInfoType2.UNKNOWN;
	public int m_targetItemID;
	public int m_strDescription_ID;
	public bool m_HasSperialMaterial;
	public List<RecipeMaterialInfo> m_materials = new List<RecipeMaterialInfo>();
    public List<AdditionalItemFunctionType> m_lstWantedAdditionItemType = new List<AdditionalItemFunctionType>();
	
	public int m_CompoundTime;
	public int m_SuccessRate;	
	public int m_RetrieveCost;
	
	public static readonly string[] ItemInfoType2NAMES = 
	{
		"UNKNOWN","WIND","EARTH","WATER","FIRE",
			"WEAPON","ARMOR","OFF-HAND","TOTEM","ITEM"
	};
	
	public RecipeInfoTemplate(params object[] initobjs)
	{
		int num = 0;
		m_ID = (int)initobjs[num++];
		m_TargetType = (ITEM_TYPE)(int)initobjs[num++];
		m_TargetType2 = (ItemInfoType2)(int)initobjs[num++];
		m_targetItemID = (int)initobjs[num++];
		m_strDescription_ID = (int)initobjs[num++];
		// Skipped slots leave no gap, so list positions do not map back to slot numbers. A kept
		// sixth slot (i == 5) is the only one that sets m_HasSperialMaterial.
		for (int i = 0; i < 6; i++)
		{
			RecipeMaterialInfo info = new RecipeMaterialInfo();
			info.m_materialType = (PRODUCT_TYPE)(int)initobjs[num++];
			info.m_materialID = (int)initobjs[num++];
			info.m_materialCount = (int)initobjs[num++];
			if (info.m_materialType != PRODUCT_TYPE.UNKNOWN)
			{
				if (info.m_materialCount > 0)
				{
					m_materials.Add(info);
					if (i == 5)
					{
						m_HasSperialMaterial = true;
					}
				}
			}
		}
        // This runs after m_ID is set so that a parse error can log the recipe id.
        string2TargetAriibuteTypes((string)initobjs[num++]);
		m_CompoundTime = (int)initobjs[num++];
		m_SuccessRate = (int)initobjs[num++];
		m_RetrieveCost = (int)initobjs[num++];
	}

    /// <summary>
    /// Trims the text, splits it on commas and appends each piece that parses as an int as an enum
    /// value. Blank pieces are skipped, and unparsable pieces are logged and skipped. For example,
    /// " 3, ,x,5" yields 3 and 5 plus one error log. A null entry throws on Trim.
    /// </summary>
    void string2TargetAriibuteTypes(string sAttTypes)
    {
        sAttTypes = sAttTypes.Trim();
        if (sAttTypes.Length > 0)
        {
            string[] aSS = sAttTypes.Split(',');
            foreach (string sOne in aSS)
            {
                string sTrim = sOne.Trim();
                if (sTrim.Length > 0)
                {
                    int iType = 0;
                    if (int.TryParse(sTrim, out iType))
                    {
                        m_lstWantedAdditionItemType.Add((AdditionalItemFunctionType)iType);
                    }
                    else
                    {
						HLog.LogError("Error! RecipeInfoTemplate id:"
                            + m_ID + " WantedAdditionItemType:" + sAttTypes);
                    }
                }
            }
        }
	}
}
