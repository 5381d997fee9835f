/*
 * Decodes the reconnect reply (id 13154) as a single result byte read at startIndex.
 */
namespace PNet
{
	public class pNetMsgReconnectSocketRespone : pNetMessage
	{
		public pNetMsgReconnectSocketRespone()
		{
            msgId = 13154;
		}
	
		public byte	result;
	
		public override void FromBytes(byte[] data, int startIndex)
		{
			int dataIndex = startIndex;

			result = data[dataIndex];
            dataIndex++;
		}
	}
}
