/*
 * Declares the receiver the network layer calls back into, registered through IPNet.SetCallback.
 * It covers state changes, login, players joining and leaving, host change, raw data, readiness,
 * invites, search results, chat, mall, teams, ranks, broken connections and protocol errors.
 * Players arrive as IPNetPlayer, and raw data as a buffer plus a length. Every method returns
 * void, so a receiver cannot send anything back through the return value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PNet
{
	public interface IPNetCallback
	{
		// pNetState oldState:刚进入的状态， newState:现在变成的状态， 
		// hr:old状态中产生的结果
		void NotifyStateChanged(pNetState oldState, pNetState newState, pNetResult hr);
		void NotifyPlayerLogined(pNetResult hr);
		void NotifyPlayerJoined(IPNetPlayer player);
		void NotifyPlayerLeaving(IPNetPlayer player, bool isKick);
		void NotifyNewHost(IPNetPlayer player);
		/// <summary>
		/// length is given separately, the same shape as IPNet.SendData.
		/// </summary>
		void NotifyDataRecieved(IPNetPlayer playerFrom, byte[] data, int length);

		void NotifyWriteStats(IPNetPlayer player);
		void NotifyReadinessChanged(IPNetPlayer player, bool bReady);

		void NotifyGameInvite(int iRoomId, int iPlayerId);
		void NotifySearchingResult(IPNetSearchingResult result);
		void NotifyUseItem(int type,int id,int value);
		/// <summary>
		/// iType tells how to read the pNetStream; its values are not defined here.
		/// </summary>
		void NotifyCustomData(IPNetPlayer player, pNetStream stream, int iType);
		void NotifyNewHero(pNetResult rst);

		//主动发送结果
		void NotifyActionResult(IPNetAction action, pNetResult rst);

		/// <summary>
		/// resultID comes after the message fields and is not described by this interface.
		/// </summary>
		void NotifyChatMessage(IPNetPlayer chatPlayer, string chatMsg, int mode, int channel, bool bPrivate, int resultID);
		void NotifyNewChatMessage();
		void NotifyChatQueryResult(SoldierBaseInfo soldierInfo);
		void NotifySysMessage(string chatMsg, int mode);

		//引导
		void NotifyTutorial(int stepid, int exp, int gold, int heroLevel, int dianquan, int lijin, ItemData item);

		// 模拟商城
		void NotifyMallMessage(int nAreaType, int nType, int nMoneyType, int nStartIndex, int nTotalNum, int nCount, List<MallItemInfoToClient> lst);

		//战队相关
		void NotifyTeamCreateResult();
		void NotifyInvitePlayerResult(short sResult, int nID, byte bStatus);
		void NotifyBeInvitedResult(int nID, string strName, byte nCurNum, byte nMaxNum, int nTeamID);
		void NotifyTeamStatusResult(byte bResult, int nTeamID, int nPlayerID, List<TeamMateInfo> infoLst);
		void NotifyTeamMarkAResult(byte bResult);
		void NotifyKickTeamResult(byte bResult);
		void NotifyExitTeamResult(byte bResult);
		void NotifyBoardCastTeamResult(byte bResult, int nTeamID, int nPlayerID, string strName, TeamMateInfo info);
		void NotifyTeamStateBoradCast(int nID, byte bType);

		//排行榜
		void NotifyGetRankInfoResult(int type, int time, List<RankInfo> rkList);

		/// <summary>
		/// Takes no arguments, unlike NotifyStateChanged, which carries old and new states and a
		/// result.
		/// </summary>
		void NotifyConnectionBroken();

		/// <summary>
		/// Only an int error code is passed.
		/// </summary>
		void NotifyProtocolError(int error_code);
	}
}
