/*
 * Decodes the VIP level-up notice, whose payload is a single 2-byte vipLevel read at startIndex.
 */
using System;

namespace PNet
{
	public class pNetMsgVIPLevelUpRespone : pNetMessage 
	{
		public Int16 vipLevel;
		
		
		public pNetMsgVIPLevelUpRespone () : base()
		{
			msgId = (int)MessageID.SMSG_NOTIFY_VIP_LEVEL_UP;	
		}
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			vipLevel = BitConverter.ToInt16(data, index);
			index+=2;
		}
	}
}
