/*
 * Builds the PVP game-end notice: the base header followed by one byte holding game_result, which
 * starts as UNKNOWN, so Length is base.Length() + 1.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgGSPVPGameEndRequest : pNetMessage 
	{
		public PVP_RESULT_TYPE game_result = PVP_RESULT_TYPE.UNKNOWN;

		public pNetMsgGSPVPGameEndRequest () : base()
		{
			msgId = (int)MessageID.CMSG_NOTIFY_PVP_GAME_END;
		}
		
		public override int Length()
		{
			return base.Length() + 1;
		}
		
		public override byte[] ToBytes()
		{
			byte[] buffer = new byte[this.Length()];
			int index = 0;
			
			base.ToBytes().CopyTo(buffer, index);
			index += base.Length();

			buffer [index] = (byte)game_result;
			index++;
			
			return buffer;	
		}
	}
}
