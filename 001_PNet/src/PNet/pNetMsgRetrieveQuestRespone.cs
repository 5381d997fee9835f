/*
 * Decodes the quest list into arr_quests. The accept and update replies use fixed-width string
 * fields, but each quest here is a 4-byte id, a 1-byte state, then three strings, each preceded by
 * its own 2-byte byte length. Each quest is logged as it is read and finished with
 * GetArrayFromString.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PNet
{
	public class pNetMsgRetrieveQuestRespone : pNetMessage 
	{
		public Int16 quest_array_length;
		public quest_info[] arr_quests = new quest_info[0];

		public pNetMsgRetrieveQuestRespone () : base()
		{
			msgId = (int)MessageID.SMSG_RETIEVE_QUEST_RESP;	
		}
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			quest_array_length = BitConverter.ToInt16 (data, index);
			index += 2;


			List<quest_info> listQuest = new List<quest_info>();
			for (int i=0; i<quest_array_length; ++i)
			{
				quest_info questInfo = new quest_info();

				questInfo.quest_id = BitConverter.ToInt32 (data, index);
				index += 4;
				questInfo.quest_state = data[index];
				index++;
				NetLog.Log("----------..... qust id = " + questInfo.quest_id);

				// The length prefix sets how far index moves: a type length of 5 advances 2 + 5
				// bytes before the object id length is read.
				Int16 typeLength = BitConverter.ToInt16(data, index);
				index += 2;
				NetLog.Log("-------- num1 = " + typeLength);
				questInfo.str_quest_complete_type = Tools.ParseString(data, index, typeLength);
				index += typeLength;
				NetLog.Log("--------    ,,,, type = " + questInfo.str_quest_complete_type);

				Int16 objIdLength = BitConverter.ToInt16(data, index);
				index += 2;
				questInfo.str_quest_complete_objID = Tools.ParseString(data, index, objIdLength);
				index += objIdLength;

				Int16 valueLength = BitConverter.ToInt16(data, index);
				index += 2;
				questInfo.str_quest_complete_value = Tools.ParseString(data, index, valueLength);
				index += valueLength;
				NetLog.Log("-------------,,,,, value = " + questInfo.str_quest_complete_value);

				NetLog.Log("----------..... qust id = " + questInfo.quest_id + " type = " + questInfo.str_quest_complete_type + " value = " + questInfo.str_quest_complete_value);


				questInfo.GetArrayFromString();

				listQuest.Add(questInfo);
			}
			// A count of zero or less yields an empty array.
			arr_quests = listQuest.ToArray();
		}
	}
}
