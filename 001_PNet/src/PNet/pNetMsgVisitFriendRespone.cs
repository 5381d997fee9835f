/*
 * Decodes a visited friend's soldiers into soldier_info_list. It reads a 1-byte result, a 4-byte
 * user id and a 2-byte level. Then it reads one soldier record, which is handled separately and
 * placed first, followed by a 2-byte count of further records.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgVisitFriendRespone : pNetMessage
	{
		public byte result;
		public int target_user_id;
		public Int16 target_user_level;
		public List<SoldierBaseInfo> soldier_info_list = new List<SoldierBaseInfo>();

		public pNetMsgVisitFriendRespone() : base()
		{
			msgId = (int)MessageID.SMSG_VISIT_FRIEND_RESP;
		}	
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			result = data [index];
			index++;
			target_user_id = BitConverter.ToInt32 (data, index);
			index += 4;
			target_user_level = BitConverter.ToInt16 (data, index);
			index += 2;

			// The first record carries soldier id, user soldier id and exp (12 bytes); its level
			// is fixed at 1, its state at SOLDIER_TRAINING and its flag at 1.
			SoldierBaseInfo motherInfo = new SoldierBaseInfo ();
			motherInfo.soldier_id = BitConverter.ToInt32 (data, index);
			index += 4;
			motherInfo.SoldierLevel = 1;
			motherInfo.user_soldier_id = BitConverter.ToInt32 (data, index);
			index += 4;
			motherInfo.Exp = BitConverter.ToInt32 (data, index);
			index += 4;
			motherInfo.soldier_state = SOLDIER_STATE.SOLDIER_TRAINING;
			motherInfo.soldier_flag = 1;
			soldier_info_list.Add (motherInfo);

			// The later records carry no user soldier id of their own, so ids are numbered on from
			// the first one: if it is 100, the others get 101, 102 and so on.
			int user_soldier_id = motherInfo.user_soldier_id + 1;

			Int16 child_soldier_count = BitConverter.ToInt16 (data, index);
			index += 2;
			// Each further record is 7 bytes: a 4-byte soldier id, a 2-byte level and a 1-byte
			// flag, and every one is set to SOLDIER_IDLE.
			for (int i = 0; i < child_soldier_count; i++) {
				SoldierBaseInfo childInfo = new SoldierBaseInfo ();
				childInfo.soldier_id = BitConverter.ToInt32 (data, index);
				index += 4;
				childInfo.SoldierLevel = BitConverter.ToInt16 (data, index);
				index += 2;
				childInfo.soldier_flag = data [index];
				index++;
				childInfo.user_soldier_id = user_soldier_id + i;
				childInfo.soldier_state = SOLDIER_STATE.SOLDIER_IDLE;
				soldier_info_list.Add (childInfo);
			}
		}
	}
}
