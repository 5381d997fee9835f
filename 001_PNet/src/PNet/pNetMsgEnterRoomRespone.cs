/*
 * Decodes the enter-room reply (id 16008). It reads a 32-byte round id, a 2-byte map id and a
 * 2-byte player count, then that many 40-byte player records. Each record becomes a RoomUserInfo
 * that is logged and appended to player_list.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
    public class pNetMsgEnterRoomRespone : pNetMessage
    {
        public pNetMsgEnterRoomRespone()
        {
            msgId = 16008;
        }

        /// <summary>
        /// Holds one seat's data. The wire order differs from the field order here, so FromBytes,
        /// not this declaration, defines the layout.
        /// </summary>
        public class RoomUserInfo
        {
            public int player_id;
            public string player_name;
            public short level;
            public short seat;
            public short head_icon;
			public PRODUCT_TYPE cost_type;
			public int cost_value;
			public short cur_strength;
			public short VipLevel;
        }
        
        public string round_id;
        public int map_id;
        public int player_count;
        /// <summary>
        /// FromBytes only appends, so decoding twice into the same instance leaves both sets of
        /// players in the list.
        /// </summary>
        public List<RoomUserInfo> player_list = new List<RoomUserInfo>();

		public override void FromBytes(byte[] data, int startIndex)
		{
		    int dataIndex = startIndex;
		    
            byte[] tmp_round_id = new byte[32];
            Array.Copy(data, dataIndex, tmp_round_id, 0, 32);
            round_id = Tools.ParseString(data, dataIndex, 32);
            dataIndex += 32;

            map_id = BitConverter.ToInt16(data, dataIndex);
            dataIndex += 2;

            // The count is read as an Int16; a count of zero or below skips the loop entirely.
            player_count = BitConverter.ToInt16(data, dataIndex);
            dataIndex += 2;

            // Each record is 4+2+4+2+2+2+20+2+2 = 40 bytes. With 3 players the message spans 36 +
            // 120 = 156 bytes from startIndex.
            for(int i = 0; i < player_count; i++)
            {
                byte[] playerName = new byte[20];

                RoomUserInfo tmpInfo = new RoomUserInfo();

                tmpInfo.player_id = BitConverter.ToInt32(data, dataIndex);
                dataIndex += 4;
                
				// The 2-byte value is cast straight to PRODUCT_TYPE with no range check.
				tmpInfo.cost_type = (PRODUCT_TYPE)BitConverter.ToInt16(data, dataIndex);
				dataIndex += 2;
                
				tmpInfo.cost_value = BitConverter.ToInt32(data, dataIndex);
				dataIndex += 4;
                
                tmpInfo.cur_strength = BitConverter.ToInt16(data, dataIndex);
				dataIndex += 2;
                
                tmpInfo.head_icon = BitConverter.ToInt16(data, dataIndex);
                dataIndex += 2;

                tmpInfo.level = BitConverter.ToInt16(data, dataIndex);
                dataIndex += 2;
                
                Array.Copy(data, dataIndex, playerName, 0, 20);
                tmpInfo.player_name = Tools.ParseString(data, dataIndex, 20);
                dataIndex += 20;

                tmpInfo.seat = BitConverter.ToInt16(data, dataIndex);
                dataIndex += 2;
                
                tmpInfo.VipLevel = BitConverter.ToInt16(data, dataIndex);
                dataIndex += 2;

                NetLog.LogWarning("pNet player name " + tmpInfo.player_name + ", seat " + tmpInfo.seat + ", level " + tmpInfo.level + ", head " + tmpInfo.head_icon + ", id " + tmpInfo.player_id +  ", vip_level " + tmpInfo.VipLevel);
                playerName = null;
                player_list.Add(tmpInfo);
            }
        }
    }
}
