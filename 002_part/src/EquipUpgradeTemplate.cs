/*
 * Reads an equipment upgrade row of six ints: source and target equip ids, gold and diamond costs,
 * and the upgrade goods id and count.
 */
using System;
using UnityEngine;


[System.Serializable]
public class EquipUpgradeTemplate
{
	public int equipID;
	public int targetEquipID;
	public int costGoldValue;
	public int costDiamondValue;
	public int upgradeGoods;
	public int upgradeGoodsCount;
	public EquipUpgradeTemplate(params object[] initobjs)
	{
		Init(initobjs);
	}
	
	public void Init(params object[] initobjs)
	{
		// A null or short row logs its length and returns, leaving every field at zero; extra
		// entries are ignored.
		if(initobjs == null || initobjs.Length < 6)
		{
			int lenth = initobjs == null ? 0 : initobjs.Length;
			HLog.LogError(string.Format("EquipUpgrade error，length:{0}", lenth));
			return;
		}
		int num = 0;
		this.equipID = (int)initobjs[num++];
		this.targetEquipID = (int)initobjs[num++];
		this.costGoldValue = (int)initobjs[num++];
		this.costDiamondValue = (int)initobjs[num++];
		this.upgradeGoods = (int)initobjs[num++];
		this.upgradeGoodsCount = (int)initobjs[num++];
	}
}
