/*
 * Holds the client-side lobby state as a list of game rooms and a list of players, found by id,
 * index or name through linear scans. The add-by-id methods return the existing entry when that id
 * is already present, so repeated updates for one id don't create duplicates. The remove methods
 * call Clear on each entry as it leaves its list.
 */
using System;
using System.Collections.Generic;


namespace PNet
{
	//lobby class
	internal class pNetLobby: IPNetLobby
	{
		List <pNetGameRoom>		m_roomList = new List<pNetGameRoom>();
		string					m_strLobbyName = string.Empty;
		List <pNetPlayer>		m_playerList = new List<pNetPlayer>();

		public pNetLobby() 
		{
			
		}

		//get lobby named
		public string GetLobbyName()
		{
			return m_strLobbyName;
		}

		//get room by unique id
		public IPNetRoom GetRoomById( int iRoomId )
		{
			foreach (pNetGameRoom r in m_roomList) {
				if (r.GetRoomId() == iRoomId) {
					return r;
				}
			}

			return null;
		}

		//get total rom count
		public int GetRoomCount()
		{
			return m_roomList.Count;
		}

		//get room by index
		public IPNetRoom GetRoomByIndex( int index )
		{
			// Out-of-range indexes, including negatives, return null instead of throwing.
			if( index>=0 && index<m_roomList.Count)
			{
				return m_roomList[index];
			}
			return null;
		}

		//get player count
		public int GetPlayerCount()
		{
			return m_playerList.Count;
		}

		//get player by index
		public IPNetPlayer GetPlayerByIndex( int index )
		{
			if(index >=0 && index < m_playerList.Count)
				return m_playerList[index];

			return null;
		}

		public IPNetPlayer GetPlayerById( int iPlayerId )
		{
			for (int i = 0; i < m_playerList.Count; i++) {
				if (m_playerList[i].GetPlayerId() == iPlayerId) {
					return m_playerList[i];
				}
			}

			return null;
		}

		public IPNetPlayer GetPlayerByName( string playername )
		{
			int count = m_playerList.Count;

			for (int i = 0; i < count; i++)
			{
				IPNetPlayer player = m_playerList[i];

				// string Equals is a case-sensitive ordinal comparison, and the first matching
				// player wins.
				if (player.GetPlayerName().Equals(playername)) {
					return player;
				}
			}
			return null;
		}

		public void RefrushRoomOrPlayer( bool roomOrPlayer )
		{
			// Refreshing is delegated to the shared pNet instance; the lobby itself keeps no
			// refresh state.
			pNet.NetInstance.RefrushRoomOrPlayer(roomOrPlayer);
		}

		//set the lobby namer
		void SetLobbyName( string name )
		{
			this.m_strLobbyName	= name;
		}

		//add new room to list
		public pNetGameRoom AddGameRoom()
		{
			pNetGameRoom tmpGameRoom = new pNetGameRoom();
			m_roomList.Add(tmpGameRoom);

			return tmpGameRoom;
		}

		public pNetGameRoom AddGameRoom( int iRoomId )
		{
			// Reuses an existing room with this id, and only a new room gets the id assigned;
			// calling this twice with 5 yields the same room.
			pNetGameRoom gameRoom = (pNetGameRoom)GetRoomById(iRoomId);
			if ( gameRoom == null )
			{
				gameRoom = AddGameRoom();
				gameRoom.SetRoomId(iRoomId);
			}

			return gameRoom;
		}

		public void RemoveGameRoom( pNetGameRoom room )
		{
			for (int i = 0; i < m_roomList.Count; i++) {
				// Rooms are matched by id rather than by reference, and only the first match is
				// removed.
				if (m_roomList[i].GetRoomId() == room.GetRoomId()) {
					m_roomList.RemoveAt(i);
					break;
				}
			}
			// The passed room is cleared even when no list entry matched its id.
			room.Clear();
		
		}

		public void RemoveAllRoom()
		{
			foreach( pNetGameRoom room in m_roomList)
			{
				room.Clear();
			}
			m_roomList.Clear();
		}

		public pNetPlayer AddPlayer()
		{
			pNetPlayer player = new pNetPlayer();
			m_playerList.Add(player);

			return player;
		}

		public pNetPlayer AddPlayer( int iPlayerId )
		{
			pNetPlayer player = (pNetPlayer)GetPlayerById(iPlayerId);
			if ( player == null )
			{
				player = AddPlayer();
				player.SetPlayerId(iPlayerId);
				// Only newly created players are flagged to fetch their last fight config; an
				// existing player keeps its current flag.
				player.SetNeedToGetLastFightConfig(true);
			}

			return player;
		}

		public void RemovePlayer(pNetPlayer player)
		{
			for (int i = 0; i < m_playerList.Count; i++) {
				if (player.GetPlayerId() == m_playerList[i].GetPlayerId()) {
					m_playerList.RemoveAt(i);
					break;
				}
			}
			player.Clear();
		}

		public void RemoveAllPlayer()
		{
			foreach( pNetPlayer player in m_playerList)
			{
				player.Clear();
			}
			m_playerList.Clear();
		}
	}
}
