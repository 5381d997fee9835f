/*
 * Decodes message 39998, whose payload is a single result byte taken at startIndex; nothing after
 * it is read.
 */
namespace PNet
{
    public class pNetMsgChatBroken : PNet.pNetMessage
    {
        public byte result;

        public pNetMsgChatBroken()
        {
            msgId = 39998;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            result = data[dataIndex];
            dataIndex += 1;
        }
    }
}
