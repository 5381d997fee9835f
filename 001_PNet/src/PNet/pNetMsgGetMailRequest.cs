/*
 * Builds the mail-list request by writing the base message bytes, then userid, startIdx and num as
 * three 4-byte ints in the machine's byte order.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

namespace PNet
{
	public class pNetMsgGetMailRequest  : pNetMessage
	{
		public int userid = 0;
		public int startIdx = 0;
		public int num = 0;
		
		public pNetMsgGetMailRequest()
		{
			msgId = (int)Dgn.pNetMessageID.msg_id_get_mail_request;
		}
		
		public override int Length()
		{
			// ToBytes sizes its buffer from this, so any new field must also be counted here.
			return base.Length() + 4 + 4 + 4;
		}
		
		public override byte[] ToBytes()
		{
			int curOff = 0;
			
			byte[] buffer = new byte[Length()];
			base.ToBytes().CopyTo(buffer, curOff);
			curOff+= base.Length();
			
			BitConverter.GetBytes(userid).CopyTo(buffer, curOff);
			curOff += 4;
			
			BitConverter.GetBytes(startIdx).CopyTo(buffer, curOff);
			curOff += 4;
			
			BitConverter.GetBytes(num).CopyTo(buffer, curOff);
			curOff += 4;
			
			return buffer;
		}
	}
}
