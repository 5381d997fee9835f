/*
 * Decodes the game-server login reply (id 16002) from startIndex. It reads a one-byte result, the
 * server's current time, then two start/end pairs of elite-match times, 21 bytes in all.
 */
using UnityEngine;

namespace PNet
{
    public class pNetMsgGameServerLoginRespone : pNetMessage
    {
        public pNetMsgGameServerLoginRespone()
        {
            msgId = 16002;
        }

        public class msgRoomInfo
        {
            public short roomId;
            public string roomName;
            public string hostName;
            public byte playerCount;
            public byte maxPlayerCount;
            public byte levelThreshold;
            public byte playing,
            hasPasswd;
            public byte[] customData = new byte[0];
        }

        public class hallUserInfo
        {
            public int playerId;
            public string playerName;
            public bool gender;
            public byte level;
        }
        
        public short result = new short();
        public int current_time_game_server;
        /// <summary>
        /// These are two-element arrays indexed by pair. FromBytes fills them in wire order:
        /// start[0], end[0], start[1], end[1].
        /// </summary>
        public int[] start_time_elite_match = new int[2];
        public int[] end_time_elite_match = new int[2];

		public override void FromBytes(byte[] data, int startIndex)
		{
			int dataIndex = startIndex;
			
			// Only one byte is read even though result is a short, so its value spans 0 to 255.
			result = data[dataIndex];
            dataIndex += 1;
			
			// Each remaining field is a 4-byte int in platform byte order.
			current_time_game_server = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
			
			start_time_elite_match[0] = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
			
			end_time_elite_match[0] = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
			
			start_time_elite_match[1] = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
			
			end_time_elite_match[1] = System.BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;
        }
    }
}
