/*
 * Decodes the player state broadcast (id 20012). A 4-byte player id and a 2-byte state are always
 * read; the profile fields follow only when the state is 5.
 */
using System;

namespace PNet
{
	public class pNetMsgPlayerBroadcastState : pNetMessage
	{
        public int playerId;
        public int playerState;
        public byte playerLevel;
        public byte playerSeat;
        public byte playerHeadPic;
        public byte playerHeroType;
        /// <summary>
        /// The fields below playerState keep their previous or default values when the state is not
        /// 5.
        /// </summary>
        public bool gender = true;
        public string playerName = string.Empty;

        public pNetMsgPlayerBroadcastState()
        {
            msgId = 20012;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int dataIndex = startIndex;

            playerId = BitConverter.ToInt32(data, dataIndex);
            dataIndex += 4;

            playerState = BitConverter.ToInt16(data, dataIndex);
            dataIndex += 2;
            // State 5 adds 25 bytes: a 20-byte name, then gender, level, seat, head picture and
            // hero type as one byte each. Other states end after 6 bytes.
            if (playerState == 5)
            {
                playerName = Tools.ParseString(data, dataIndex, 20);
                dataIndex += 20;

                int endIndex = playerName.IndexOf('\0');
                if (endIndex < playerName.Length && endIndex >= 0)
                {
                    playerName = playerName.Substring(0, endIndex);
                }

                // Any non-zero byte reads as true.
                gender = data[dataIndex] > 0 ? true : false;
                dataIndex++;

                playerLevel = data[dataIndex];
                dataIndex++;

                playerSeat = data[dataIndex];
                dataIndex++;

                playerHeadPic = data[dataIndex];
                dataIndex++;

                playerHeroType = data[dataIndex];
                dataIndex++;
            }
        }
	}
}
