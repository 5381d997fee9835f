/*
 * Decodes the server's reply to a quest acceptance into result and questInfo. The payload is read
 * in this order: a 1-byte result, a 4-byte quest id, three fixed-width string fields sized by the
 * MAX_QUEST_COMPLETE_* constants, and a 1-byte state.
 */
using System;


namespace PNet
{
	public class pNetMsgAcceptQuestRespone : pNetMessage
	{
		public byte result;
		public quest_info questInfo = new quest_info();
		
	
		public pNetMsgAcceptQuestRespone () : base()
		{
			msgId = (int)MessageID.SMSG_NOTIFY_ON_QUEST_ACCEPT_RESP;
		}
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			result = data[index];
			index++;
			questInfo.quest_id = BitConverter.ToInt32 (data, index);
			index += 4;
			questInfo.str_quest_complete_type = Tools.ParseString(data, index, (int)MAX_QUEST_COMPLETE_TYPE_BUFFER_LENTH);
			index += (int)MAX_QUEST_COMPLETE_TYPE_BUFFER_LENTH;
			questInfo.str_quest_complete_objID = Tools.ParseString(data, index, (int)MAX_QUEST_COMPLETE_OBJ_ID_BUFFER_LENTH);
			index += (int)MAX_QUEST_COMPLETE_OBJ_ID_BUFFER_LENTH;
			questInfo.str_quest_complete_value = Tools.ParseString(data, index, (int)MAX_QUEST_COMPLETE_VALUE_BUFFER_LENTH);
			index += (int)MAX_QUEST_COMPLETE_VALUE_BUFFER_LENTH;
			questInfo.quest_state = data[index];
			index++;
			// Runs only after all three strings and the state are filled, so GetArrayFromString
			// sees the complete quest record.
			questInfo.GetArrayFromString();
		}
	}
}
