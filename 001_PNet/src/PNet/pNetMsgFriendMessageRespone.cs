/*
 * Decodes a friend's detailed info as a flat record of fixed fields read in order. First come the
 * 1-byte result and a nickname field MAX_USER_NICK_BUFFER_LENTH bytes wide. Then come 44 bytes of
 * numbers: three 2-byte fields, the 4-byte login time and soldier id, the 2-byte soldier level,
 * and seven 4-byte values ending in the three equipment ids.
 */
using System;

namespace PNet
{
	public class pNetMsgFriendMessageRespone : pNetMessage 
	{	// 返回结果
		public byte result;// 0x00 不成功, 0x01 成功，0x02 已经为好友关系
		// 玩家昵称
		public string name=string.Empty;
	    // 玩家头像id
		public Int16 headPic;
		// 玩家等级
		public Int16 level;
		// vip等级
		public Int16 vipLevel;
		// 最后登录时间
		public Int32 lastLoginTime;
		// 战士ID
		public Int32 soldierID;
		// 战士等级
		public Int16 soldierLevel;
		// 技能1当前等级
		public Int32 skill1_level;
		// 技能2当前等级
		public Int32 skill2_level;
		// 友情ID
		public Int32 friendID;
		// 无期限体力到期时间(故事模式)
		public Int32 selfExpireTime;

		// 战士武器id
		public Int32 weapon_id;							
		// 战士防具id
		public Int32 armor_id;
		// 战士佩戴物id
		public Int32 ornament_id;

		public pNetMsgFriendMessageRespone () : base()
		{
			msgId = (int)MessageID.SMSG_FRIEND_DETAILED_INFO;	
		}

		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			result = data[index];
			index++;
			name = Tools.ParseString(data, index, (int)MAX_USER_NICK_BUFFER_LENTH);
			index += (int)MAX_USER_NICK_BUFFER_LENTH;
			// Offsets are not stored anywhere, so inserting or widening a field here shifts every
			// later read.
			headPic = BitConverter.ToInt16(data, index);
			index += 2;
			level = BitConverter.ToInt16(data, index);
			index += 2;
			vipLevel = BitConverter.ToInt16(data, index);
			index += 2;
			lastLoginTime = BitConverter.ToInt32(data, index);
            index += 4;
			soldierID = BitConverter.ToInt32(data, index);
			index += 4;
			soldierLevel = BitConverter.ToInt16(data, index);
			index += 2;
			skill1_level = BitConverter.ToInt32(data, index);
			index += 4;
			skill2_level = BitConverter.ToInt32(data, index);
			index += 4;
			friendID = BitConverter.ToInt32(data, index);
			index += 4;
			selfExpireTime = BitConverter.ToInt32(data, index);
			index += 4;

			// 战士武器id
			weapon_id = BitConverter.ToInt32(data, index);
			index += 4;							
			// 战士防具id
			armor_id = BitConverter.ToInt32(data, index);
			index += 4;
			// 战士佩戴物id
			ornament_id = BitConverter.ToInt32(data, index);
			index += 4;

		}

	}
}
