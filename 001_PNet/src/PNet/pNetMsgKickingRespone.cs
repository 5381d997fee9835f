/*
 * Decodes the kick reply (id 20036) from one byte at startIndex, widened into the int result, so
 * it spans 0 to 255.
 */
namespace PNet
{
    public class pNetMsgKickingRespone : pNetMessage
    {
        public pNetMsgKickingRespone()
        {
            msgId = 20036;
        }

        public int result;

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            result = data[dataIndex];
            dataIndex++;
        }
    }
}
