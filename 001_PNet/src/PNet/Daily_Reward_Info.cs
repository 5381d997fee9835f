/*
 * Struct keyed by an Int16 VIPLevel with three fixed reward slots, each a PRODUCT_TYPE, an id and
 * a value; a fourth slot would need new fields.
 */
using System;
using System.Timers;
using UnityEngine;
namespace PNet
{
	public struct Daily_Reward_Info
	{
		public Int16	VIPLevel;
		public PRODUCT_TYPE	rewardType_1;
		public Int32	rewardId_1;
		public Int32	rewardValue_1;
		public PRODUCT_TYPE	rewardType_2;
		public Int32	rewardId_2;
		public Int32	rewardValue_2;
		public PRODUCT_TYPE	rewardType_3;
		public Int32	rewardId_3;
		public Int32	rewardValue_3;
	};
}
