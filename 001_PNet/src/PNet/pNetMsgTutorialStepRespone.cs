/*
 * Decodes the tutorial step reply, whose payload is one byte stored in result and logged as a
 * warning.
 */
namespace PNet
{
	public class pNetMsgTutorialStepRespone : pNetMessage 
	{
		public int result;			// 次功能是否开启

		public pNetMsgTutorialStepRespone () : base()
		{
			msgId = (int)MessageID.SMSG_TUTORIAL_STEP_RESP;	
		}
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			result = data [index];
			index++;

			NetLog.LogWarning ("  pNetMsgTutorialStepRespone result : " + result);
		}
	}
}
