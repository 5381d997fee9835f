/*
 * Builds the sign-in request: the base header followed by days as a 4-byte integer in host byte
 * order, so Length adds 4 to base.Length().
 */
using System;

using System.Text;

namespace PNet
{
	public class pNetMsgSignRequest : pNetMessage 
	{
		public Int32 days;

		public pNetMsgSignRequest () : base()
		{
			msgId = (int)MessageID.CMSG_NOTIFY_SIGN;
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
			
			BitConverter.GetBytes(days).CopyTo (buffer, index);
			index += 4;
			
			return buffer;	
		}   
	}
}
