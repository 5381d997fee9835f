/*
 * Decodes the sign-in reply: a 1-byte result, the 4-byte signTag and signDay, a 2-byte reward
 * count, then that many reward records laid out as the block comment lists.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgSignRespone : pNetMessage 
	{	// 签到返回结果
		public byte result;
		// 本月签到记录
		public Int32 signTag;
		// 本月过去的总天数
		public Int32 signDay;
		// 物品数
		public Int16 rewardCount;
		// 物品列表
		public List<Reward_info> rewards = new List<Reward_info>();

		/*	每个物品：
        物品类型    短整型    PRODUCT_TYPE
        物品Id	    四字节整型
        物品个数    四字节整型
        位置	    四字节整型
        道具到期时间 四字节整型
        道具类型     四字节整型
    */

		public pNetMsgSignRespone() : base()
		{
			msgId = (int)MessageID.SMSG_NOTIFY_SIGN_FAILED_RESP;
		}

		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			result = data[index++];
			signTag = BitConverter.ToInt32 (data, index);
			index += 4;
			signDay = BitConverter.ToInt32 (data, index);
			index += 4;
			rewardCount = BitConverter.ToInt16 (data, index);
			index += 2;
			// Each record is 22 bytes (2 for the type, 4 for each of the other five), and the
			// expiry is read as unsigned. Records are appended to rewards, which is not cleared
			// first.
			for (int i = 0; i < rewardCount; i++) {
				Reward_info info = new Reward_info ();
				info.obj_type = (PRODUCT_TYPE)BitConverter.ToInt16 (data, index);
				index += 2;
				info.Obj_id = BitConverter.ToInt32 (data, index);
				index += 4;
				info.obj_value = System.BitConverter.ToInt32 (data, index);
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
