/*
 * Builds the request that completes a quest, carrying the quest id, a soldier id and a counted
 * list of costs after the base message header.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
	public class pNetMsgCompleteQuestRequest : pNetMessage 
	{
		// 任务ID
		public int quest_id;
		// UserSoldier ID
		public int soldierUserID;

		// 数量
		public Int16 costCount;
		// 花费信息
		public List<quest_cost> listCost = new List<quest_cost>();
		
		public pNetMsgCompleteQuestRequest () : base()
		{
			msgId = (int)MessageID.CMSG_COMPLETE_QUEST;
		}

		public override int Length()
		{
			// 4 bytes for quest_id, 4 for soldierUserID, 2 for costCount, then 13 bytes per cost
			// (1 type byte plus three 4-byte ints); with costCount 2 the payload is 36 bytes.
			return base.Length() + 4 + 4 + 2 + costCount * 13;
		}
		
		public override byte[] ToBytes()
		{
			byte[] buffer = new byte[this.Length()];
			int index = 0;
			
			base.ToBytes().CopyTo(buffer, index);
			index += base.Length();
			
			BitConverter.GetBytes(quest_id).CopyTo (buffer, index);
			index += 4;
			BitConverter.GetBytes(soldierUserID).CopyTo (buffer, index);
			index += 4;
			BitConverter.GetBytes(costCount).CopyTo (buffer, index);
			index += 2;

			// costCount, not listCost.Count, drives the loop, so listCost must hold at least
			// costCount entries or the indexing throws.
			for (int i=0; i<costCount; ++i)
			{
				quest_cost item = listCost[i];
				// The cost type is narrowed to a single byte on the wire.
				buffer[index] = (byte)item.costType;
				index += 1;
				BitConverter.GetBytes(item.id).CopyTo (buffer, index);
				index += 4;
				BitConverter.GetBytes(item.value).CopyTo (buffer, index);
				index += 4;
				BitConverter.GetBytes(item.position).CopyTo (buffer, index);
				index += 4;
				
				listCost.Add(item);
			}

			return buffer;	
		}
	}
}
