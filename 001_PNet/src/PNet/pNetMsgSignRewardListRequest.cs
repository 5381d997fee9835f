/*
 * Builds the sign-in reward list request, which sends only the base message header; Length and
 * ToBytes add no payload.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgSignRewardListRequest : pNetMessage 
	{
		public pNetMsgSignRewardListRequest () : base()
		{
			msgId = (int)MessageID.CMSG_SIGN_REWARD_LIST;
		}

		public override int Length()
		{
			return base.Length();
		}
		
		public override byte[] ToBytes()
		{
			byte[] buffer = new byte[this.Length()];
			int index = 0;
			
			base.ToBytes().CopyTo(buffer, index);
			index += base.Length();
			
			return buffer;	
		}   
	}
}
