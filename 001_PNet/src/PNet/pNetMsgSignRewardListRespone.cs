/*
 * Decodes the sign-in reward table. It reads a 2-byte sign_diff and a 2-byte count, then for each
 * entry the 4-byte days and picID, three reward slots, and a length-prefixed text. Each slot is a
 * 2-byte type with a 4-byte id and a 4-byte value.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgSignRewardListRespone : pNetMessage 
	{	
		// 签到差额 
		public Int16 sign_diff;
		// 道具数
		public Int16 rewardCount;
		// 道具列表
		public List<Sign_Reward_Info> rewards = new List<Sign_Reward_Info>();

		public pNetMsgSignRewardListRespone() : base()
		{
			msgId = (int)MessageID.SMSG_SIGN_REWARD_LIST;
		}

		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			sign_diff = BitConverter.ToInt16 (data, index);
			index += 2;
			rewardCount = BitConverter.ToInt16 (data, index);
			index += 2;
			for (int i = 0; i < rewardCount; i++) {
				Sign_Reward_Info info = new Sign_Reward_Info ();
				info.days = System.BitConverter.ToInt32 (data, index);
				index += 4;
				info.picID = System.BitConverter.ToInt32 (data, index);
				index += 4;

				info.rewardType_1 = (PRODUCT_TYPE)BitConverter.ToInt16 (data, index);
				index += 2;
				info.rewardId_1 = BitConverter.ToInt32 (data, index);
				index += 4;
				info.rewardValue_1 = BitConverter.ToInt32 (data, index);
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

				// The text is the only variable part: an entry with txtlen 12 takes 4 + 4 + 30 + 2
				// + 12 = 52 bytes, so the next entry's offset depends on it.
				Int16 txtlen = BitConverter.ToInt16 (data, index);
				index += 2;
				info.text = Tools.ParseString (data, index, txtlen);
				index += txtlen;

				rewards.Add (info);
			}
		}
	}
}
