using System;
using System.Collections.Generic;
using System.Linq;

namespace PNet
{
	/// <summary>
	/// Quest list; each quest has an id, a state byte and three length-prefixed strings.
	/// </summary>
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
				quest_info tmp = new quest_info();

				tmp.quest_id = BitConverter.ToInt32 (data, index);
				index += 4;
				tmp.quest_state = data[index];
				index++;
				NetLog.Log("----------..... qust id = " + tmp.quest_id);

				Int16 num1 = BitConverter.ToInt16(data, index);
				index += 2;
				NetLog.Log("-------- num1 = " + num1);
				// Each string is read using its own 16-bit length; index must advance by that
				// length to stay aligned.
				tmp.str_quest_complete_type = Tools.ParseString(data, index, num1);
				index += num1;
				NetLog.Log("--------    ,,,, type = " + tmp.str_quest_complete_type);

				Int16 num2 = BitConverter.ToInt16(data, index);
				index += 2;
				tmp.str_quest_complete_objID = Tools.ParseString(data, index, num2);
				index += num2;

				Int16 num3 = BitConverter.ToInt16(data, index);
				index += 2;
				tmp.str_quest_complete_value = Tools.ParseString(data, index, num3);
				index += num3;
				NetLog.Log("-------------,,,,, value = " + tmp.str_quest_complete_value);

				NetLog.Log("----------..... qust id = " + tmp.quest_id + " type = " + tmp.str_quest_complete_type + " value = " + tmp.str_quest_complete_value);


				// Fills the array form of the quest from the three strings just parsed.
				tmp.GetArrayFromString();

				listQuest.Add(tmp);
			}
			arr_quests = listQuest.ToArray();
		}
	}
}
