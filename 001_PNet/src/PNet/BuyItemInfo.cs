/*
 * Struct pairing three int currency amounts with two lists, which stay null until assigned.
 */
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

namespace PNet
{
	public struct BuyItemInfo
	{
		public int gold;
		public int credits;
		public int bcredits;
		public List<ItemData> itemList;
		public List<MallItemToCheck> checkLst;
	};
}
