/*
 * Builds the request that reports a tutorial step: the base header, then step_id as a 4-byte
 * integer in host byte order, for a length of base.Length() + 4.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
	public class pNetMsgTutorialStepRequest : pNetMessage 
	{
		public int step_id;			// 教学步骤id

		public pNetMsgTutorialStepRequest () : base()
		{
			msgId = (int)MessageID.CMSG_TUTORIAL_STEP;	
		}
		
		public override int Length()
		{
			return base.Length() + 4;
		}
		
		public override byte[] ToBytes()
		{
			int index = 0;
			
			byte[] buffer = new byte[this.Length()];
			
			base.ToBytes().CopyTo(buffer, index);
			index += base.Length();
			
			BitConverter.GetBytes(step_id).CopyTo (buffer, index);
			index += 4;
			
			return buffer;	
		}   
	}
}
