/*
 * Builds the quest update request from questInfo. It writes the base header and a 4-byte quest id,
 * then the type, object id and value strings. Each string goes in a fixed-width field sized by the
 * MAX_QUEST_COMPLETE_* constants, the same widths the update reply is read with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PNet
{
	public class pNetMsgUpdateQuestRequest : pNetMessage
	{
		// 任务字符串
		public quest_info questInfo = new quest_info();

		
		public pNetMsgUpdateQuestRequest () : base()
		{
			msgId = (int)MessageID.CMSG_UPDATE_QUEST;
		}
		
		public override int Length()
		{
			return base.Length() + 4 + (int)MAX_QUEST_COMPLETE_TYPE_BUFFER_LENTH 
				+ (int)MAX_QUEST_COMPLETE_OBJ_ID_BUFFER_LENTH + (int)MAX_QUEST_COMPLETE_VALUE_BUFFER_LENTH;
		}
		
		public override byte[] ToBytes()
		{
			byte[] buffer = new byte[this.Length()];
			int index = 0;
			
			base.ToBytes().CopyTo(buffer, index);
			index += base.Length();

			// Called before the strings are encoded, so the bytes written are the strings as they
			// stand after this call.
			questInfo.GetStringFromArray();

			BitConverter.GetBytes(questInfo.quest_id).CopyTo (buffer, index);
			index += 4;
			byte[] data1 = System.Text.Encoding.UTF8.GetBytes(questInfo.str_quest_complete_type);
			// Strings are UTF-8 encoded and cut to the field width. A shorter string leaves the
			// rest of its field as the zeros the new array starts with, and index always advances
			// by the full width.
			int minLength1 = Math.Min(data1.Length, (int)MAX_QUEST_COMPLETE_TYPE_BUFFER_LENTH);
			Array.Copy(data1, 0, buffer, index, minLength1);
			index += (int)MAX_QUEST_COMPLETE_TYPE_BUFFER_LENTH;

			byte[] data2 = System.Text.Encoding.UTF8.GetBytes(questInfo.str_quest_complete_objID);
			int minLength2 = Math.Min(data2.Length, (int)MAX_QUEST_COMPLETE_OBJ_ID_BUFFER_LENTH);
			Array.Copy(data2, 0, buffer, index, minLength2);
			index += (int)MAX_QUEST_COMPLETE_OBJ_ID_BUFFER_LENTH;

			byte[] data3 = System.Text.Encoding.UTF8.GetBytes(questInfo.str_quest_complete_value);
			int minLength3 = Math.Min(data3.Length, (int)MAX_QUEST_COMPLETE_VALUE_BUFFER_LENTH);
			Array.Copy(data3, 0, buffer, index, minLength3);
			index += (int)MAX_QUEST_COMPLETE_VALUE_BUFFER_LENTH;

			return buffer;	
		}   
	}
}
