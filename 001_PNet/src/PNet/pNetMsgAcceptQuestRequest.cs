/*
 * Builds the client request that accepts one quest: ToBytes writes the base message header, then
 * quest_id as a 4-byte integer in host byte order, and Length reports that header size plus 4.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
	public class pNetMsgAcceptQuestRequest : pNetMessage 
	{
		// 任务ID
		public int quest_id;
		
		
		public pNetMsgAcceptQuestRequest () : base()
		{
			msgId = (int)MessageID.CMSG_ACCEPT_QUEST;
		}
		
		public override int Length()
		{
			return base.Length() + 4;
		}

		public override byte[] ToBytes()
		{
			byte[] buffer = new byte[this.Length()];
			int index = 0;
			
			base.ToBytes().CopyTo(buffer, index);
			index += base.Length();
			
			BitConverter.GetBytes(quest_id).CopyTo (buffer, index);
			index += 4;
			
			return buffer;	
		}   
	}
}
