/*
 * Decodes message 39999 as one result byte at startIndex, the same one-byte layout as message
 * 39998.
 */
namespace PNet
{
    public class pNetMsgConnectionBroken : pNetMessage
    {
        public byte result;
	
	    public pNetMsgConnectionBroken()
	    {
            msgId = 39999;
	    }
	
	    public override void FromBytes(byte[] data, int startIndex)
	    {
		    int dataIndex = startIndex;

		    result = data[dataIndex];
		    dataIndex += 1;
	    }
    }
}
