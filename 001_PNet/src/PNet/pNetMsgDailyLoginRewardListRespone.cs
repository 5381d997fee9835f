/*
 * Decodes the daily login reward list: a 2-byte count followed by that many 32-byte entries, each
 * made of a 2-byte VIP level and three reward slots.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgDailyLoginRewardListRespone : pNetMessage 
	{		
		// 道具数
		public Int16 rewardCount;
		// 道具列表
		public List<Daily_Reward_Info> rewards = new List<Daily_Reward_Info>();
		
		public pNetMsgDailyLoginRewardListRespone() : base()
		{
			msgId = (int)MessageID.SMSG_DAILY_LOGIN_REWARD_LIST;
		}
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			rewardCount = BitConverter.ToInt16 (data, index);
			index += 2;
			// Each slot is a 2-byte type cast to PRODUCT_TYPE, a 4-byte id and a 4-byte value.
			// Entries are appended to rewards, so decoding twice into one instance keeps the
			// earlier entries.
			for (int i = 0; i < rewardCount; i++) {
				Daily_Reward_Info info = new Daily_Reward_Info ();
				info.VIPLevel = BitConverter.ToInt16 (data, index);
				index += 2;

				info.rewardType_1 = (PRODUCT_TYPE)BitConverter.ToInt16 (data, index);
				index += 2;
				info.rewardId_1= BitConverter.ToInt32 (data, index);
				index += 4;
				info.rewardValue_1 = System.BitConverter.ToInt32 (data, index);
				index += 4;

				info.rewardType_2 = (PRODUCT_TYPE)BitConverter.ToInt16 (data, index);
				index += 2;
				info.rewardId_2 = BitConverter.ToInt32 (data, index);
				index += 4;
				info.rewardValue_2 = System.BitConverter.ToInt32 (data, index);
				index += 4;

				info.rewardType_3 = (PRODUCT_TYPE)BitConverter.ToInt16 (data, index);
				index += 2;
				info.rewardId_3 = BitConverter.ToInt32 (data, index);
				index += 4;
				info.rewardValue_3 = System.BitConverter.ToInt32 (data, index);
				index += 4;

				rewards.Add (info);
			}
		}
	}
}
