/*
 * Declares a read-only view of a lobby: rooms and players can be reached by id, or by index
 * alongside their counts, and players also by name. It also declares a refresh trigger for either
 * list.
 */
using UnityEngine;

namespace PNet
{
	public interface IPNetLobby
	{
		string GetLobbyName();
		
		IPNetRoom GetRoomById(int iRoomId);
		int GetRoomCount();
		IPNetRoom GetRoomByIndex(int index);
		
		int GetPlayerCount();
		IPNetPlayer GetPlayerByIndex(int index);

		IPNetPlayer GetPlayerById(int iPlayerId);
		IPNetPlayer GetPlayerByName(string playername);

		void RefrushRoomOrPlayer(bool roomOrPlayer);
	}
}
