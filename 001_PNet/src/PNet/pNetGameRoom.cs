/*
 * Keeps the client-side state of one game room: its id, name, host, password and the privacy flag
 * derived from it, custom data, map id, and a fixed seat array of size
 * pNetDefine.MAX_USERS_GAMEROOM. Players enter through PlayerJoin and exit through PlayerLeave.
 * These two keep four things in step: the seat array, each player's seat, the player's gameRoom
 * back-reference and the current count. When pNet.NetInstance.Callback is set, they also notify
 * it. SetPlaying, GameEnd, ResetReady and Clear push playing and ready flags down to seated
 * players, and IsEveryoneReady reads the ready flags back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PNet
{
    internal class pNetGameRoom : IPNetRoom
    {
        public pNetGameRoom()
        {
            Init();
        }

        /// <summary>
        /// Drops every seat reference, the same loop Init runs at construction.
        /// </summary>
        ~pNetGameRoom()
        {
            for (int idex = 0; idex < pNetDefine.MAX_USERS_GAMEROOM; idex++)
            {
                m_roomPlayers[idex] = null;
            }
        }

        public int GetRoomId()
        {
            return m_iRoomId;
        }

        public void SetRoomId(int id)
        {
            m_iRoomId = id;
        }

        public string GetRoomName()
        {
            return m_strName;
        }

        public void SetRoomName(string name)
        {
            m_strName = name;
        }

        public string GetRoomPassword()
        {
            return m_strPasswd;
        }

        public void SetRoomPassword(string psd)
        {
            m_strPasswd = psd;
            // Privacy follows the password alone. Any non-empty password marks the room private,
            // and an empty one marks it public.
            if (m_strPasswd.Length > 0)
            {
                PrivateRoom = true;
            }
            else
            {
                PrivateRoom = false;
            }
        }

        public string GetRoomHost()
        {
            return m_strRoomHost;
        }

        public void SetRoomHost(string host)
        {
            m_strRoomHost = host;
        }

        public object GetCustomDataValue()
        {
            return m_customData;
        }

        public void SetCustomDataValue(object dataValue)
        {
            m_customData = dataValue;
        }

        public bool IsPrivateRoom()
        {
            return PrivateRoom;
        }

        public IPNetPlayer GetPlayerBySeat(int iSeat)
        {
            if (iSeat >= 0 && iSeat < pNetDefine.MAX_USERS_GAMEROOM)
            {
                return m_roomPlayers[iSeat];
            }
            return null;
        }

        public IPNetPlayer GetPlayerById(int iPlayerId)
        {
            for (int idex = 0; idex < pNetDefine.MAX_USERS_GAMEROOM; idex++)
            {
                if (m_roomPlayers[idex] != null && m_roomPlayers[idex].GetPlayerId() == iPlayerId)
                {
                    return m_roomPlayers[idex];
                }
            }
            return null;
        }

        public int GetMaxPlayerCount()
        {
            // Never reports fewer than 2, so a room whose maximum was never set (0) reads as 2,
            // while a maximum of 4 reads as 4.
            return Math.Max(2, m_iMaxPlayerCount);
        }

        public int GetPlayerCount()
        {
            // Never reports fewer than 1, so a count of 0 reads as 1.
            return Math.Max(1, m_iCurPlayerCount);
        }

        public bool IsPlaying()
        {
            return m_bPlayiing;
        }

        /// <summary>
        /// Marks a joining teammate, seats the player, links it to this room, bumps the count, sets
        /// its fight-config flag, and then raises the join action.
        /// </summary>
        public void PlayerJoin(pNetPlayer player, int iSeat)
        {
            List<TeamMateInfo> my_team_members = pNet.NetInstance.GetLocalPlayer().GetTeam().TeamMates;

            // Only a local player with a team keeps the list for the scan below; while bHasTeam
            // is false the list is dropped and no joining player is marked.
            if (!pNet.NetInstance.GetLocalPlayer().GetTeam().bHasTeam)
                my_team_members = null;
            if (my_team_members != null)
            {
                for (int i = 0; i < my_team_members.Count; i++)
                {
                    // A joining player whose id is in the local team list, and who is not the
                    // local player itself, takes the local team's id and mate list. The updated
                    // info is then written back through SetTeam.
                    if (my_team_members[i].nPlayerID == player.GetPlayerId())
                    {
                        if (my_team_members[i].nPlayerID != pNet.NetInstance.GetLocalPlayer().GetPlayerId())
                        {
                            NetLog.Log("这人是我队伍里的人");
                            TeamInfo info = player.GetTeam();
                            info.nTeamID = pNet.NetInstance.GetLocalPlayer().GetTeam().nTeamID;
                            info.bHasTeam = true;
                            info.TeamMates = pNet.NetInstance.GetLocalPlayer().GetTeam().TeamMates;

                            player.SetTeam(info);
                        }
                    }
                }
            }

            // An out-of-range seat such as -1 is not stored. The player still gets that seat value
            // and the room reference, and the count still rises.
            if (iSeat >= 0 && iSeat < pNetDefine.MAX_USERS_GAMEROOM)
            {
                m_roomPlayers[iSeat] = player;
            }

            player.SetSeat(iSeat);
            player.gameRoom = this;
            m_iCurPlayerCount++;

            // Only remote players are flagged as needing the last fight config.
            if (player.IsLocal())
            {
                player.SetNeedToGetLastFightConfig(false);
            }
            else
            {
                player.SetNeedToGetLastFightConfig(true);
            }

            // The callback fires after the seat, room link and count are updated, so handlers see
            // the player already seated.
            if (pNet.NetInstance.Callback != null)
            {
                pNetAction action = new pNetAction();
                action.Type = pNetActionType.PNET_ACTION_PVP_PLAYER_JOIN;
                action.AppendData = player;

                pNet.NetInstance.Callback.NotifyActionResult(action, pNetResult.PNET_S_OK);
            }
        }

        public void PlayerLeave(pNetPlayer player)
        {
            PlayerLeave(player, false);
        }

        public void PlayerLeave(pNetPlayer player, bool isKick)
        {
            // A negative seat means the player is not seated here. The method returns without
            // notifying, clearing or decrementing.
            if (player.GetSeat() < 0) return;
            // The leaving callback runs before the seat is cleared and before gameRoom is nulled,
            // so handlers still see the player in place.
            if (pNet.NetInstance.Callback != null)
            {
                pNet.NetInstance.Callback.NotifyPlayerLeaving(player, isKick);
            }
            // Seat values at or above MAX_USERS_GAMEROOM pass the check above but were never stored,
            // so only in-range seats are cleared.
            if (player.GetSeat() < pNetDefine.MAX_USERS_GAMEROOM)
                m_roomPlayers[player.GetSeat()] = null;
            player.gameRoom = null;
            NetLog.Log("pNet: PlayerLeave seat:" + player.GetSeat());
            m_iCurPlayerCount--;
        }

        /// <summary>
        /// Moving seats is a full leave followed by a join, so listeners get a leaving notice and
        /// then a join action. For in-range seats the count ends where it started.
        /// </summary>
        public void PlayerChangeSeat(pNetPlayer player, int iSeat)
        {
            PlayerLeave(player);
            PlayerJoin(player, iSeat);
        }

        public void SetMaxPlayerCount(int maxPlayers)
        {
            m_iMaxPlayerCount = maxPlayers;
        }

        /// <summary>
        /// Overwrites the count that PlayerJoin and PlayerLeave maintain incrementally.
        /// </summary>
        public void SetCurPlayerCount(int curPlayers)
        {
            m_iCurPlayerCount = curPlayers;
        }

        /// <summary>
        /// Stores the flag on the room and copies it to each seated player. Empty seats are
        /// skipped.
        /// </summary>
        public void SetPlaying(bool bPlaying)
        {
            m_bPlayiing = bPlaying;
            for (int i = 0; i < m_roomPlayers.Length; i++)
            {
                if (m_roomPlayers[i] != null) {
                    m_roomPlayers[i].SetLocalPlaying(bPlaying);
                }
            }
        }

        public void GameStart()
        {
            SetPlaying(true);
        }

        public void GameEnd()
        {
            // Ending a game also clears every seated player's ready flag.
            SetPlaying(false);
            ResetReady();
        }

        public void ResetReady()
        {
            for (int i = 0; i < m_roomPlayers.Length; i++)
            {
                if (m_roomPlayers[i] != null) {
                    m_roomPlayers[i].SetLocalReady(false);
                }
            }
        }

        public bool IsEveryoneReady()
        {
            // Counts seated players who report ready, then compares against the raw
            // m_iMaxPlayerCount rather than GetMaxPlayerCount. For example, a maximum of 4 with
            // four ready seats gives true, and with three gives false.
            int readyNum = 0;
            for (int i = 0; i < m_roomPlayers.Length; i++)
            {
                if (m_roomPlayers[i] != null && m_roomPlayers[i].IsReady())
                {
                    readyNum ++;
                }
            }
            return readyNum == m_iMaxPlayerCount;
        }

        private void Init()
        {
            for (int idex = 0; idex < pNetDefine.MAX_USERS_GAMEROOM; idex++)
            {
                m_roomPlayers[idex] = null;
            }
            PrivateRoom = false;
        }

        /// <summary>
        /// Clears each seated player's playing and ready flags before dropping it. Name, password
        /// and host become null rather than empty, and the count returns to 0. Room id, maximum
        /// count, custom data and map id keep their values.
        /// </summary>
        public void Clear()
        {
            for (int idex = 0; idex < pNetDefine.MAX_USERS_GAMEROOM; idex++)
            {
                if(m_roomPlayers[idex] != null)
                {
                    m_roomPlayers[idex].SetLocalPlaying(false);
                    m_roomPlayers[idex].SetLocalReady(false);
                }
                m_roomPlayers[idex] = null;
            }

            m_strName = null;
            m_strPasswd = null;
            m_strRoomHost = null;
            m_bPlayiing = false;

            m_iCurPlayerCount = 0;

            PrivateRoom = false;
        }

        #region 属性

        public bool PrivateRoom
        {
            get;set;
        }

        public void SetMapID(int id)
        {
            map_id = id;
        }

        public int GetMapID()
        {
            return map_id;
        }

        #endregion

        /// <summary>
        /// Opaque value set and read by callers and never inspected here. Clear leaves it in place.
        /// </summary>
        private object m_customData;

        //房间的名称
        private string m_strName = string.Empty;
        //房间的密码
        private string m_strPasswd = string.Empty;
        //房主的名称
        private string m_strRoomHost = string.Empty;
        //房间的ID
        private int m_iRoomId = -1;
        //房间里的人数
        private int m_iCurPlayerCount;
        //所能容纳的最多人数
        private int m_iMaxPlayerCount;
        //玩家是否正在玩的状态
        private bool m_bPlayiing;

        /// <summary>
        /// Stays 0 until SetMapID is called, and Clear does not reset it.
        /// </summary>
        private int map_id;

        /// <summary>
        /// Indexed by seat number, where null marks an empty seat. Its length bounds every seat
        /// check in this class.
        /// </summary>
        private pNetPlayer[] m_roomPlayers = new pNetPlayer[pNetDefine.MAX_USERS_GAMEROOM];
    }
}
