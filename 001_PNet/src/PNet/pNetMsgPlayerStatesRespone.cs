/*
 * Decodes the per-user stats list (id 20022). It reads a 2-byte user count, then one 18-byte
 * record per user. Each record holds id, score, exp and gold as 4-byte ints plus match-number and
 * end-state bytes, stored in fixed 16-slot arrays.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgPlayerStatesRespone : pNetMessage
    {
        public pNetMsgPlayerStatesRespone()
        {
            msgId = 20022;
        }

        public int userCount;
        public int[] userIds = new int[16];
        public int[] userScores = new int[16];
        public int[] userExps =new int[16];
        public int[] userGolds = new int[16];
        public byte[] userMatchNum = new byte[16];
        public byte[] userEndState = new byte[16];

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            userCount = System.BitConverter.ToInt16(data, dataIndex);
            dataIndex += 2;

            // The count is clamped to the array size, so records past the 16th are never read and
            // indexes stay in range.
            if (userCount > userIds.Length)
            {
                userCount = userIds.Length;
            }
            
            NetLog.Log("[stats log]: pNetMsgPlayerStatesRespone userCount " + userCount);
            // For example, a userCount of 3 reads 2 + 3 * 18 = 56 bytes from startIndex. Slots
            // past userCount keep their older values.
            for (int i = 0; i < userCount; i++)
            {
                userIds[i] = System.BitConverter.ToInt32(data, dataIndex);
                dataIndex += 4;

                userScores[i] = System.BitConverter.ToInt32(data, dataIndex);
                dataIndex += 4;

                userExps[i] = System.BitConverter.ToInt32(data, dataIndex);
                dataIndex += 4;

                userGolds[i] = System.BitConverter.ToInt32(data, dataIndex);
                dataIndex += 4;

                // The last two fields are single bytes, so each record is 16 + 2 = 18 bytes.
                userMatchNum[i] = data[dataIndex];
                dataIndex += 1;

                userEndState[i] = data[dataIndex];
                dataIndex += 1;
                
                NetLog.Log("[stats log]: i " + i + ",userIds[i] " + userIds[i] + ",userExps[i] " + userExps[i] + ",userGolds[i] " + userGolds[i] + ",userScores[i] " + userScores[i] + ",userMatchNum[i] " + userMatchNum[i] + ",userEndState[i] " + userEndState[i]);
            }
        }
    }
}
