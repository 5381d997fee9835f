/*
 * Carries the outcome of one query as a completed flag, either a room list or a player list chosen
 * by RoomOrPlayer, and flags for which other kinds of data arrived. Callers fill RoomList or
 * PlayerList through the live references and set the flags. Readers then call
 * GetSearchingResultCount and the index getters, which check the same flags to pick which list to
 * read. Destroy empties and drops both lists, so it must be the last call.
 */
using System.Collections.Generic;
using PNet;


namespace PNet
{
    internal class pNetSearchingResult : IPNetSearchingResult
    {
        /// <summary>
        /// Filled by callers through RoomList and read only while RoomOrPlayer is true.
        /// </summary>
        private List<pNetGameRoom> m_roomList = new List<pNetGameRoom>();

        private List<pNetPlayer> m_playerList = new List<pNetPlayer>();
        /// <summary>
        /// A new result reads as complete and in room mode with no rooms, so
        /// GetSearchingResultCount returns 0 until something is added.
        /// </summary>
        public pNetSearchingResult()
        {
            Complete = true;
            RoomOrPlayer = true;
        }

        /// <summary>
        /// After this both lists are null, so the count and index methods throw
        /// NullReferenceException on their list branches.
        /// </summary>
        public void Destroy()
        {
            NetLog.Log("pNetSearchingResult Destroy");
            m_roomList.Clear();
            m_roomList = null;
            m_playerList.Clear();
            m_playerList = null;
        }
        public bool IsCompleted()
        {
            return Complete;
        }
        public int GetSearchingResultCount()
        {
            // The soldier flag wins over the room/player choice: with GotSoldierInfo true and
            // SoldierCount 4, the result is 4 even if RoomList holds 2 rooms.
            if (IsSoldierInfo())
            {
                return SoldierCount;
            }
            else if (RoomOrPlayer)
            {
                return m_roomList.Count;
            }
            else
            {
                return m_playerList.Count;
            }
        }
        public IPNetRoom GetRoomByIndex(int index)
        {
            // Returns null in player mode or for an index outside 0..Count-1, e.g. index 2 when
            // there are 2 rooms.
            if (RoomOrPlayer && index >= 0 && index < m_roomList.Count)
            {
                return ((IPNetRoom)m_roomList[index]);
            }
            return null;
        }
        public IPNetPlayer GetPlayerByIndex(int index)
        {
            // Mirror of GetRoomByIndex: null in room mode or for an out-of-range index.
            if (!RoomOrPlayer && index >= 0 && index < m_playerList.Count)
            {
                return ((IPNetPlayer)m_playerList[index]);
            }
            return null;
        }

        public bool Complete
        {
            set;
            get;
        }

        /// <summary>
        /// Returns the live list, not a copy, so whatever callers add here is what GetRoomByIndex
        /// later reads.
        /// </summary>
        public List<pNetGameRoom> RoomList
        {
            get { return m_roomList; }
        }

        public List<pNetPlayer> PlayerList
        {
            get { return m_playerList; }
        }

        /// <summary>
        /// These Is* methods only report the matching Got* flags; nothing in this class sets them,
        /// so they stay false until a caller does.
        /// </summary>
        public bool IsHeroInfo()
        {
            return GotHeroInfo;
        }

        public bool IsRoomList()
        {
            return RoomOrPlayer;
        }

        public bool IsSoldierInfo()
        {
            return GotSoldierInfo;
        }

        public bool IsBattleConf()
        {
            return GotBattleConf;
        }

        public bool IsSuccessRate()
        {
            return GotSuccessRate;
        }

        public bool IsItemInfo()
        {
            return GotItemInfo;
        }

        public bool IsBuffList()
        {
            return GotBuffList;
        }

        public bool IsCooldownTime()
        {
            return GotCooldownTime;
        }


        public bool IsGotTopUserInfo()
        {
            return GotTopUserInfo;
        }

        public bool GotHeroInfo
        {
            set;
            get;
        }

        public bool RoomOrPlayer
        {
            set;
            get;
        }

        public bool GotSoldierInfo
        {
            set;
            get;
        }

        public bool GotBattleConf
        {
            set;
            get;
        }

        public bool GotTopUserInfo
        {
            set;
            get;
        }

        public bool GotSuccessRate
        {
            set;
            get;
        }

        public bool GotCooldownTime
        {
            set;
            get;
        }

        public int SoldierCount
        {
            set;
            get;
        }

        public bool GotItemInfo
        {
            set;
            get;
        }

        public bool GotBuffList
        {
            set;
            get;
        }

    }
}
