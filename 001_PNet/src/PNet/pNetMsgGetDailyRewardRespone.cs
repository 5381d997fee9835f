/*
 * Decodes the daily login claim reply: a 1-byte result, a 2-byte count, then that many reward
 * records of 22 bytes each.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgGetDailyRewardRespone : pNetMessage 
	{	// 签到返回结果
		public byte result;
		// 物品数
		public Int16 rewardCount;
		// 物品列表
		public List<Reward_info> rewards = new List<Reward_info>();
		
		
		public pNetMsgGetDailyRewardRespone() : base()
		{
			msgId = (int)MessageID.SMSG_NOTIFY_DAILY_LOGIN_REWARD_SUCCEED;
		}
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			result = data[index++];
			rewardCount = BitConverter.ToInt16 (data, index);
			index += 2;
			for (int i = 0; i < rewardCount; i++) {
				Reward_info info = new Reward_info ();
				// A record is a 2-byte type followed by five 4-byte values for Obj_id, obj_value,
				// Position, Expire_time (read unsigned) and Item_type, so a count of 3 spans 66
				// bytes.
				info.obj_type = (PRODUCT_TYPE)BitConverter.ToInt16 (data, index);
				index += 2;
				info.Obj_id = BitConverter.ToInt32 (data, index);
				index += 4;
				info.obj_value = BitConverter.ToInt32 (data, index);
				index += 4;
				info.Position = BitConverter.ToInt32 (data, index);
				index += 4;
				info.Expire_time = BitConverter.ToUInt32 (data, index);
				index += 4;
				info.Item_type = BitConverter.ToInt32 (data, index);
				index += 4;
				rewards.Add (info);
			}
		}
	}
}
