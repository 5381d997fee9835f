/*
 * Decodes the server's reply to completing a quest. It reads a 1-byte result and a 4-byte quest
 * id. Then comes a 2-byte reward count and that many reward records, and after them a 2-byte cost
 * count and that many cost records. Each list is gathered in a temporary List and stored as an
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PNet
{
	public class pNetMsgCompleteQuestRespone : pNetMessage 
	{
		public byte result;
		public int quest_id;

		public Int16 reward_count;
		public Int16 cost_count;

		public quest_reward_info[] arr_reward_info = new quest_reward_info[0];
		public quest_cost[] arr_cost_info = new quest_cost[0];
		
		
		public pNetMsgCompleteQuestRespone () : base()
		{
			msgId = (int)MessageID.SMSG_NOTIFY_ON_QUEST_COMPLETE_RESP;
		}
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			result = data[index];
			index++;
			quest_id = System.BitConverter.ToInt32(data, index);
			index += 4;

			reward_count = BitConverter.ToInt16 (data, index);
			index += 2;

			List<quest_reward_info> listReward = new List<quest_reward_info>();
			// Each reward record is 21 bytes: a 1-byte type, then five 4-byte values, with the
			// expiry (the fourth) read as unsigned.
			for (int i=0; i<reward_count; ++i)
			{
				quest_reward_info temp;
				temp = new quest_reward_info();

				temp.reward_type = data[index];
				index += 1;

				temp.reward_id = BitConverter.ToInt32 (data, index);
				index += 4;
				temp.reward_value = BitConverter.ToInt32 (data, index);
				index += 4;
				temp.pos = BitConverter.ToInt32 (data, index);
				index += 4;
				temp.iexpire = BitConverter.ToUInt32 (data, index);
				index += 4;
				temp.item_type = BitConverter.ToInt32 (data, index);
				index += 4;

				listReward.Add(temp);
			}
			arr_reward_info = listReward.ToArray();
			listReward.Clear();

			// The cost count sits right after the last reward, so its offset depends on
			// reward_count; with 2 rewards it lies 1 + 4 + 2 + 42 = 49 bytes past startIndex.
			cost_count = BitConverter.ToInt16 (data, index);
			index += 2;

			List<quest_cost> listCost = new List<quest_cost>();
			// Each cost record is 13 bytes, the same layout the complete-quest request writes.
			for (int i=0; i<cost_count; ++i)
			{
				quest_cost temp;
				temp = new quest_cost();
				
				temp.costType = (PRODUCT_TYPE)data[index];
				index += 1;
				temp.id = BitConverter.ToInt32 (data, index);
				index += 4;
				temp.value = BitConverter.ToInt32 (data, index);
				index += 4;
				temp.position = BitConverter.ToInt32 (data, index);
				index += 4;
				listCost.Add(temp);
			}
			arr_cost_info = listCost.ToArray();
			listCost.Clear();
		}
	}
}
