/*
 * Builds the request to view another player's info: the base header followed by target_user_id as
 * a 4-byte integer, so Length is base.Length() + 4.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
	public class pNetMsgVisitFriendRequest : pNetMessage
	{
		public int target_user_id;

		public pNetMsgVisitFriendRequest () : base()
		{
			msgId = (int)MessageID.CMSG_VISIT_FRIEND_INFO;
		}
		
		public override int Length()
		{
			return base.Length()+4;
		}
		
		public override byte[] ToBytes()
		{
			byte[] buffer = new byte[this.Length()];
			int index = 0;
			
			base.ToBytes().CopyTo(buffer, index);
			index += base.Length();

			BitConverter.GetBytes(target_user_id).CopyTo (buffer, index);
			index += 4;
			
			return buffer;	
		}   
	}
}
