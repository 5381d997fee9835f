/*
 * Decodes recommended friends: a 2-byte count, then per friend a 4-byte user id, a nickname field
 * of MAX_USER_NICK_BUFFER_LENTH bytes, and three 2-byte values for head icon, VIP level and user
 * level.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgFriendRecommendRespone : pNetMessage 
	{	// 好友数
		public Int16 friendCount;
		// 推荐好友信息列表
		public List<SocialHumanInfo> listInfo = new List<SocialHumanInfo>();

		public pNetMsgFriendRecommendRespone () : base()
		{
			msgId = (int)MessageID.SMSG_FRIENDS_RECOMMEND_INFO;	
		}

		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			friendCount = BitConverter.ToInt16 (data, index);
			index += 2;
			// A count of zero or less reads nothing and leaves listInfo empty.
			for (int i = 0; i < friendCount; i++) {
				SocialHumanInfo info = new SocialHumanInfo ();
				info.user_id = BitConverter.ToInt32 (data, index);
				index += 4;
				info.nick = Tools.ParseString(data, index, (int)MAX_USER_NICK_BUFFER_LENTH);
				index += (int)MAX_USER_NICK_BUFFER_LENTH;
				info.head_icon_id = BitConverter.ToInt16 (data, index);
				index += 2;
				info.vip_level = BitConverter.ToInt16 (data, index);
				index += 2;
				info.user_level = BitConverter.ToInt16 (data, index);
				index += 2;
				listInfo.Add (info);
			}
		}
	}
}
