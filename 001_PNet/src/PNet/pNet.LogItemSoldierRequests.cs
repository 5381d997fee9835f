/*
 * Builds and sends two kinds of outgoing messages. The first kind is log records, filled from the
 * local player in m_curLocalPlayer plus the call's arguments and passed to SendLog. The second
 * kind is gameplay requests (items, bags, compounding, soldiers, rewards, chat, ranks), serialized
 * with ToBytes and Length and sent through m_netPeer to the gate, game or chat server address.
 * Three log senders parse a raw byte buffer field by field with a running offset. Some members
 * share state and need a call order: m_myGuidString links the download-start and download-end
 * logs, and m_bGotBounesList and the hero and soldier flags decide whether a request is sent or
 * answered at once through Callback.NotifySearchingResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace PNet

{
	//这个类接收各种消息，如果需要处理，就回调（NetworkManager），供UI层使用，不直接操作UI。如果不需要处理就直接处理
	public partial class pNet : IPNet
	{
		#region 使用接口

		/// <summary>
		/// Copies the five soldier slots, three skill slots and five dangci slots of conf into
		/// fixed indexes of the message arrays, so soldiers and soldiersDangci need at least five
		/// elements and jnIds at least three, or indexing throws IndexOutOfRangeException. The byte
		/// casts keep only the low eight bits, so a dangci or player level of 300 is sent as 44.
		/// The three NetLog lines only trace the copied values and don't affect the message.
		/// </summary>
		public void SendLogConfigSoldier(BattleConf conf)
		{
			pNetMsgLogConfigSoldier msg = new pNetMsgLogConfigSoldier();
			msg.userId = m_curLocalPlayer.GetPlayerId();
			msg.userLevel =(byte) m_curLocalPlayer.GetPlayerLevel();
			msg.soldiers[0] = conf.soldierID1;
			msg.soldiers[1] = conf.soldierID2;
			msg.soldiers[2] = conf.soldierID3;
			msg.soldiers[3] = conf.soldierID4;
			msg.soldiers[4] = conf.soldierID5;
			NetLog.Log("[kestrel log]: send SendLogConfigSoldier " + "conf.soldierID1 "+conf.soldierID1+",conf.soldierID2 "+conf.soldierID2+",conf.soldierID3 "+conf.soldierID3+",conf.soldierID4 "+conf.soldierID4+",conf.soldierID5 "+conf.soldierID5);
			msg.jnIds[0] = conf.jineng1;
			msg.jnIds[1] = conf.jineng2;
			msg.jnIds[2] = conf.jineng3;
			NetLog.Log("[kestrel log]: send SendLogConfigSoldier " + "conf.jineng1 "+conf.jineng1+",conf.jineng2 "+conf.jineng2+",conf.jineng3 "+conf.jineng3);
			msg.soldiersDangci[0] =(byte) conf.dangci1;
			msg.soldiersDangci[1] = (byte)conf.dangci2;
			msg.soldiersDangci[2] = (byte)conf.dangci3;
			msg.soldiersDangci[3] = (byte)conf.dangci4;
			msg.soldiersDangci[4] = (byte)conf.dangci5;
			NetLog.Log("[kestrel log]: send SendLogConfigSoldier " + "conf.dangci1 "+conf.dangci1+",conf.dangci2 "+conf.dangci2+",conf.dangci3 "+conf.dangci3+",conf.dangci4 "+conf.dangci4+",conf.dangci5 "+conf.dangci5);

			SendLog(msg);
		}

		public void SendLogStartGame()
		{
			// Sends one start-of-game record tying the current room to the player's id, level and
			// score slot 0; the room id is narrowed to short.
			pNetMsgLogStartGame msg 		= new pNetMsgLogStartGame();
			msg.roomId 		= (short)m_curLocalPlayer.gameRoom.GetRoomId();
			// m_bMatchGame selects 1; every other game is logged as 2, so this sender never
			// produces 3.
			msg.gameMode 	= (byte)(m_bMatchGame ? 1 : 2);// 1自由 2/3组队
			msg.useid		= m_curLocalPlayer.GetPlayerId();
			msg.userLevel	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore	= m_curLocalPlayer.GetScore(0);
			SendLog(msg);
		}

		/// <summary>
		/// Parses a finish-game buffer in a fixed order, and every fixed field must be read with
		/// exactly these widths and offsets. The header takes 47 bytes: 2+1+1+4+1+1+4+2+1 bytes of
		/// scalars, then five 4-byte soldier ids and two 4-byte skill ids, then a 2-byte reward
		/// count. Each reward adds 10 bytes (1+4+4+1), so cont = 2 means the buffer needs 67 bytes.
		/// BitConverter reads in machine byte order, and a short buffer makes it throw.
		/// </summary>
		public void SendLogFinishGame(byte[] dataBuf)
		{
			pNetMsgLogFinishGame msg = new pNetMsgLogFinishGame();
			int curPos = 0;
			msg.roomId			= BitConverter.ToInt16(dataBuf, curPos);
			curPos              += 2;
			NetLog.Log("[kestrel log]: SendLogFinishGame " + "msg.roomId "+msg.roomId);
			msg.gameType		= dataBuf[curPos];
			curPos				+= 1;
			msg.gameMode		= dataBuf[curPos];
			curPos				+= 1;
			msg.userId			= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			NetLog.Log("[kestrel log]: SendLogFinishGame " + "msg.userId "+msg.userId);
			msg.win				= dataBuf[curPos];
			curPos				+= 1;
			msg.userLevel		= dataBuf[curPos];
			curPos				+= 1;
			msg.userScore		= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			msg.gameTime		= BitConverter.ToInt16(dataBuf, curPos);
			curPos				+= 2;
			msg.master			= dataBuf[curPos];
			curPos				+= 1;
			msg.soldierId1		= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			msg.soldierId2		= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			msg.soldierId3		= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			msg.soldierId4		= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			msg.soldierId5		= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			msg.jinengId1		= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			msg.jinengId2		= BitConverter.ToInt32(dataBuf, curPos);
			curPos				+= 4;
			msg.cont			= BitConverter.ToInt16(dataBuf, curPos);
			curPos				+= 2;
			// One REWARDINFO is created before the loop and refilled on each pass before it is
			// added to the list.
			REWARDINFO tempinfo = new REWARDINFO();
			// A zero or negative count read from the buffer skips the loop, and no reward entries
			// are added.
			for (int i = 0; i < msg.cont; i++)
			{
				// The post-increment reads the type byte and moves the offset by one in the same
				// step; the dangci byte below works the same way.
				tempinfo.type = dataBuf[curPos++];
				tempinfo.id = BitConverter.ToInt32(dataBuf, curPos);
				curPos += 4;
				tempinfo.count = BitConverter.ToInt32(dataBuf, curPos);
				curPos += 4;
				tempinfo.dangci = dataBuf[curPos++];
				msg.m_rewardinfos.Add(tempinfo);
			}
			SendLog(msg);
		}

		/// <summary>
		/// Unlike the buffer-based senders, this record takes the room and match time from the
		/// caller and the player fields from m_curLocalPlayer.
		/// </summary>
		public void SendLogMatchSuccess(int roomID, int matchtime)
		{
			pNetMsgLogMatchSuccess msg = new pNetMsgLogMatchSuccess();
			msg.userID = m_curLocalPlayer.GetPlayerId();
			msg.roomID = roomID;
			msg.matchTime = matchtime;
			msg.userScore = m_curLocalPlayer.GetScore(0);
			msg.userLevel = m_curLocalPlayer.GetPlayerLevel();
			SendLog(msg);
		}

		/// <summary>
		/// Parses a PVE result buffer with a 17-byte header: three 4-byte ints, a 1-byte result, a
		/// 2-byte hero level and a 2-byte reward count. Then come count rewards of 10 bytes each in
		/// the same layout as SendLogFinishGame, so count = 3 needs 47 bytes.
		/// </summary>
		public void SendLogFinishPVEGame(byte[] dataBuf)
		{
			pNetMsgLogPVEResult msg = new pNetMsgLogPVEResult();
			int curPos = 0;
			msg.userID       		= BitConverter.ToInt32(dataBuf, curPos);
			curPos 					+= 4;
			msg.barrierLv			= BitConverter.ToInt32(dataBuf, curPos);
			curPos					+= 4;
			msg.gameTime			= BitConverter.ToInt32(dataBuf, curPos);
			curPos					+= 4;
			msg.ret					= dataBuf[curPos++];
			msg.heroLv				= BitConverter.ToInt16(dataBuf, curPos);
			curPos					+= 2;
			msg.count				= BitConverter.ToInt16(dataBuf, curPos);
			curPos					+= 2;
			// As in the PvP parser, one REWARDINFO is reused across passes, and a zero or negative
			// count adds nothing.
			REWARDINFO tempinfo = new REWARDINFO();
			for (int i = 0; i < msg.count; i++)
			{
				tempinfo.type = dataBuf[curPos++];
				tempinfo.id = BitConverter.ToInt32(dataBuf, curPos);
				curPos += 4;
				tempinfo.count = BitConverter.ToInt32(dataBuf, curPos);
				curPos += 4;
				tempinfo.dangci = dataBuf[curPos++];
				msg.m_rewardInfo.Add(tempinfo);
			}
			SendLog(msg);
		}

		/// <summary>
		/// All parameters are first written to NetLog and then copied into the message; the dangci
		/// values and ret are narrowed to byte and the bool useRate is encoded as 1 or 0.
		/// </summary>
		public void SendLogCombieSoldier(int soldier1,
		                                 int soldier2,
		                                 int Dangci1,
		                                 int Dangci2,
		                                 int ret,
		                                 int goldCost,
		                                 bool useRate,
		                                 int credateCost)
		{
			NetLog.Log("[kestrel log]: soldier1 "+soldier1+",soldier2 "+soldier2+",Dangci1 "+Dangci1+",Dangci2 "+Dangci2+",ret "+ret+",goldCost "+goldCost+",useRate "+useRate+",credateCost "+credateCost);
			pNetMsgLogCombineSoldier msg = new pNetMsgLogCombineSoldier();
			msg.userId = m_curLocalPlayer.GetPlayerId();
			msg.playerLevel = (short)m_curLocalPlayer.GetPlayerLevel();
			msg.playerScore = m_curLocalPlayer.GetScore(0);
			msg.soldier1 = soldier1;
			msg.soldier2 = soldier2;
			msg.Dangci1 = (byte)Dangci1;
			msg.Dangci2 = (byte)Dangci2;
			msg.result = (byte)ret;
			msg.goldCost = goldCost;
			msg.useRate = useRate ? (byte)1 : (byte)0;
			msg.creditsCost = credateCost;
			SendLog(msg);
		}

		/// <summary>
		/// deltaGolds is narrowed to short, so a change of 40000 is sent as -25536, while curGolds
		/// comes straight from the player.
		/// </summary>
		public void SendLogGolds(int deltaGolds)
		{
			pNetMsgLogGolds msg = new pNetMsgLogGolds();
			msg.userId = m_curLocalPlayer.GetPlayerId();
			msg.deltaGolds = (short)deltaGolds;
			msg.curGolds = m_curLocalPlayer.GetGolds();
			SendLog(msg);
		}
		
		/// <summary>
		/// Parses in-game stats: a 16-byte header (4+2+2+2+4 bytes, then a 2-byte skill count),
		/// followed by 14 bytes per skill (4+2+4+2+2).
		/// </summary>
		public void SendLogIngameInfo(byte[] dataBuf)
		{
			pNetMsgLogIngameInfo msg = new pNetMsgLogIngameInfo();
			int i = 0;
			msg.userId 				= BitConverter.ToInt32(dataBuf, i);
			i 						+= 4;
			msg.creates 			= BitConverter.ToInt16(dataBuf, i);
			i 						+= 2;
			msg.dies 				= BitConverter.ToInt16(dataBuf, i);
			i						+= 2;
			msg.alive_time 			= BitConverter.ToInt16(dataBuf, i);
			i 						+= 2;
			msg.battle_time 		= BitConverter.ToInt32(dataBuf, i);
			i 						+= 4;
			// The count read here only bounds the loop; it isn't stored on the message.
			int skillCnt = BitConverter.ToInt16(dataBuf, i);
			i						+= 2;
			// The message's skillCnt is fixed at 3, whatever count the buffer holds.
			msg.skillCnt = 3;
			// The loop stops at the smaller of the buffer count and jnIds.Length, so a count of 5
			// with three-slot arrays reads three entries and ignores the rest; the other jn arrays
			// need at least as many slots as jnIds.
			for (int j = 0; j < skillCnt && j < msg.jnIds.Length; j++)
			{
				msg.jnIds[j]		= BitConverter.ToInt32(dataBuf, i);
				i					+= 4;
				msg.jnAmount[j] 	= BitConverter.ToInt16(dataBuf, i);
				i					+= 2;
				msg.jnDamage[j]		= BitConverter.ToInt32(dataBuf, i);
				i					+= 4;
				msg.jnKnocking[j]	= BitConverter.ToInt16(dataBuf, i);
				i					+= 2;
				msg.jnHit[j]		= BitConverter.ToInt16(dataBuf, i);
				i					+= 2;			
			}
			SendLog(msg);
		}

		/// <summary>
		/// Logs a single combined soldier with the player's id and level; dangci is narrowed to
		/// byte.
		/// </summary>
		public void SendCombSoldier(int soldierid, int dangci)
		{
			pNetMsgCombSoldier msg 		=new pNetMsgCombSoldier();
			NetLog.Log("send combsoldier");
			msg.userId 	= m_curLocalPlayer.GetPlayerId();
			msg.heroLV 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.dangci	= (byte)dangci;
			msg.soldierid = soldierid;
			SendLog(msg);
		}


		/// <summary>
		/// Logs an item consumption; the caller's consume type is narrowed to byte and the hero
		/// level to short.
		/// </summary>
		public void SendItemConsume(int id, int count, int iConsumeType)
		{
			pNetMsgLogItemConsume msg 	= new pNetMsgLogItemConsume();
			msg.count		= count;
			msg.itemID		= id;
			msg.userID		= m_curLocalPlayer.GetPlayerId();
			msg.heroLevel	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.consumeType = (byte)iConsumeType;
			SendLog(msg);
		}

		/// <summary>
		/// The level is narrowed to short before logging.
		/// </summary>
		public void SendLogLevelUp(int lv)
		{
			pNetMsgLogLevelUp msg	 = new pNetMsgLogLevelUp();
			msg.level				= (short)lv;
			msg.userID				= m_curLocalPlayer.GetPlayerId();
			SendLog(msg);
		}

		public void SendLogStartTutorialStep(int step)
		{
			pNetMsgTutorialStep msg 		= new pNetMsgTutorialStep();
			msg.userId 		= m_curLocalPlayer.GetPlayerId();
			msg.step 		= step;
			SendLog(msg);
		}


		/// <summary>
		/// The message is fully filled before the check, but any negative currency amount returns
		/// without sending, so nothing is logged. sItemLst is stored by reference and its Count is
		/// read here, so a null list throws NullReferenceException.
		/// </summary>
		public void SendLogShopBuy(List<REWARDINFO> sItemLst, int golds, int bcredits, int credits)
		{
			pNetMsgLogShopBuy msg 	= new pNetMsgLogShopBuy();
			msg.nID 		= m_curLocalPlayer.GetPlayerId();
			msg.golds		= golds;
			msg.bcredit		= bcredits;
			msg.credit		= credits;
			msg.sItemLst	= sItemLst;
			msg.HeroLevel   = (short)m_curLocalPlayer.GetPlayerLevel();
			// The item count is narrowed to short, so it matches the list only while the list
			// holds 32767 items or fewer.
			msg.count		= (short)sItemLst.Count;
			if (golds < 0 || bcredits < 0 || credits < 0)
			{
				return;
			}
			SendLog(msg);
		}

		/// <summary>
		/// Sends a heartbeat record with time always 0 and the hero-ownership flag.
		/// </summary>
		public void SendLogHeart()
		{
			pNetMsgLogHeart msg 		= new pNetMsgLogHeart();
			msg.userId 		= m_curLocalPlayer.GetPlayerId();
			msg.time 		= 0;
			msg.bNew 		= m_curLocalPlayer.GetHasHero();
			// A player id of 0 suppresses the heartbeat.
			if (msg.userId == 0)
			{
				return;
			}
			SendLog(msg);
		}

		/// <summary>
		/// The two bools bSuccess and useRate, together with useBaTi, are each encoded as byte 1 or
		/// 0, and both dangci values are narrowed to byte.
		/// </summary>
		public void SendLogReplaceSkill(bool bSuccess,
		                                int soldier_main,
		                                int soldier_minor,
		                                int dangci1,
		                                int dangci2,
		                                int skillID,
		                                bool useRate,
		                                int goldCost,
		                                bool useBaTi,
		                                int creditsCost)
		{
			pNetMsgLogSkillReplace msg	 	= new pNetMsgLogSkillReplace();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.userLevel 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore	= m_curLocalPlayer.GetScore(0);
			msg.soldier_master 	= soldier_main;
			msg.soldier_destroy = soldier_minor;
			msg.dangci1 = (byte)dangci1;
			msg.dangci2 = (byte)dangci2;
			msg.skill_id 	= skillID;
			if (bSuccess)
			{
				msg.bSuccess = 1;
			}
			else
			{
				msg.bSuccess = 0;
			}
			msg.useRate 	= useRate ? (byte)1 : (byte)0;
			msg.useBaTi		= useBaTi ? (byte)1 : (byte)0;
			msg.goldCost	= goldCost;
			msg.crediteCost	= creditsCost;

			SendLog(msg);
		}
		
		/// <summary>
		/// hackType is narrowed to short; the record carries nothing else but the player id.
		/// </summary>
		public void SendLogHackReport(int hackType)
		{
			pNetMsgLogHackReport msg 	= new pNetMsgLogHackReport();
			msg.userId 		= m_curLocalPlayer.GetPlayerId();
			msg.hackType	= (short)hackType;
			SendLog(msg);
		}

		/// <summary>
		/// Each call creates a new GUID string and keeps it in m_myGuidString, so the
		/// download-start and download-end records can be matched.
		/// </summary>
		public void SendLogClientDownLoad()
		{
			pNetMsgLogClientDownLoad msg 	= new pNetMsgLogClientDownLoad();
			m_myGuidString = System.Guid.NewGuid ().ToString ();
			msg.IdentifyID = m_myGuidString;
			SendLog(msg);
		}

		/// <summary>
		/// Reuses whatever m_myGuidString holds, so it only pairs with a start record if
		/// SendLogClientDownLoad ran earlier; a second start call replaces the id.
		/// </summary>
		public void SendLogClientDownLoadEnd()
		{
			pNetMsgLogClientDownLoadEnd msg 	= new pNetMsgLogClientDownLoadEnd();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.IdentifyID = m_myGuidString;
			SendLog(msg);
		}

		/// <summary>
		/// The result byte and spent time are passed through unchanged.
		/// </summary>
		public void SendLogMatchOver(byte bResult, int time)
		{
			pNetMsgLogMatchOver msg	= new pNetMsgLogMatchOver();
			msg.userID = m_curLocalPlayer.GetPlayerId();
			msg.bResult = bResult;
			msg.nSpendTime = time;
			SendLog(msg);
		}



		/// <summary>
		/// The money type is passed as a byte; the player's level (as short) and score slot 0 are
		/// added.
		/// </summary>
		public void SendLogBuyTiLi(byte moneyType, int moneused)
		{
			pNetMsgLogBuyTiLi msg 		= new pNetMsgLogBuyTiLi();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.userLevel 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore 	= m_curLocalPlayer.GetScore(0);
			msg.moneyType 		= moneyType;
			msg.moneyValue 	= moneused;
			SendLog(msg);
		}
		
		/// <summary>
		/// Logs only the amount spent, together with the player id, level and score.
		/// </summary>
		public void SendLogClearCoolDown(int moneused)
		{
			pNetMsgLogClearCoolDwon msg 	= new pNetMsgLogClearCoolDwon();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.userLevel 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore 	= m_curLocalPlayer.GetScore(0);
			msg.dianquanValue 	= moneused;
			SendLog(msg);
		}
		
		/// <summary>
		/// Besides the points gained and the item used, records the hero type, narrowed to short.
		/// </summary>
		public void SendLogMagicStudy(int pointGot,int ItemIdUsed)
		{
			pNetMsgLogMagicStudy msg 	= new pNetMsgLogMagicStudy();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.heroId 		= (short)m_curLocalPlayer.GetHeroType();
			msg.userLevel 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore 	= m_curLocalPlayer.GetScore(0);
			msg.magicPointGot 	= pointGot;
			msg.usedItemId 		= ItemIdUsed;
			SendLog(msg);
		}
		
		/// <summary>
		/// Carries the same player and hero fields as SendLogMagicStudy, plus the money type and
		/// amount.
		/// </summary>
		public void SendLogLessMagicCD(byte moneyType, int moneyValue)
		{
			pNetMsgLogLessMagicCD msg 	= new pNetMsgLogLessMagicCD();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.heroId 		= (short)m_curLocalPlayer.GetHeroType();
			msg.userLevel 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore 	= m_curLocalPlayer.GetScore(0);
			msg.moneyType 	= moneyType;
			msg.moneyValue 	= moneyValue;
			SendLog(msg);
		}
		
		public void SendLogBuyExtraMagicStudy(int moneyValue)
		{
			pNetMsgLogBuyExtraMagicStudy msg 	= new pNetMsgLogBuyExtraMagicStudy();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.heroId 		= (short)m_curLocalPlayer.GetHeroType();
			msg.userLevel 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore 	= m_curLocalPlayer.GetScore(0);
			msg.moneyValue 	= moneyValue;
			SendLog(msg);
		}

		/// <summary>
		/// Records which skill received points and how many points were used.
		/// </summary>
		public void SendLogUseMagicPoint(int skillid,int pointused)
		{
			pNetMsgLogUseMagicPoint msg 	= new pNetMsgLogUseMagicPoint();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.heroId 		= (short)m_curLocalPlayer.GetHeroType();
			msg.userLevel 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore 	= m_curLocalPlayer.GetScore(0);
			msg.skillid		= skillid;
			msg.pointUsed 	= pointused;
			SendLog(msg);
		}

		/// <summary>
		/// Records the map id with the money type and amount.
		/// </summary>
		public void SendLogExtraEnter(int mapid,byte moneyType, int moneyValue)
		{
			pNetMsgLogExtraEnter msg 	= new pNetMsgLogExtraEnter();
			msg.userID 		= m_curLocalPlayer.GetPlayerId();
			msg.userLevel 	= (short)m_curLocalPlayer.GetPlayerLevel();
			msg.userScore 	= m_curLocalPlayer.GetScore(0);
			msg.mapid		= mapid;
			msg.moneyType 	= moneyType;
			msg.moneyValue 	= moneyValue;
			SendLog(msg);
		}

        /// <summary>
        /// Throttles exception reports to at most MAXSendingException sends per window. The window
        /// restarts when more than 5 seconds of Time.realtimeSinceStartup have passed since
        /// m_lastLogTime. For example, with a limit of 3, five errors in one second send three
        /// reports, and a sixth error 6 seconds later resets the counter and is sent.
        /// </summary>
        public void SendExceptionLog(int msg_id, string str_error, string str_callstack)
        {
            // Only a call where both strings are empty is dropped; a null string throws at Length.
            if (str_error.Length == 0 && str_callstack.Length == 0) return;
            // The counter resets only when a new call arrives after the gap; no timer resets it
            // between calls.
            if ((Time.realtimeSinceStartup - m_lastLogTime) > 5)
            {
                m_iSendingException = 0;
                m_lastLogTime = Time.realtimeSinceStartup;
            }
            if (m_iSendingException < MAXSendingException)
            {
                pNetMsgLogGameException msglog = new pNetMsgLogGameException();
                // The player id comes through Instance.GetLocalPlayer(), not through
                // m_curLocalPlayer as in the other senders.
                msglog.user_id = Instance.GetLocalPlayer().GetPlayerId();
                msglog.type = (short)msg_id;
                msglog.err_str = str_error;
                msglog.callstack_str = str_callstack;

                SendLog(msglog);
                // The counter goes up only for reports actually sent, so dropped calls don't use
                // up the allowance.
                ++m_iSendingException;
            }
        }
		/// <summary>
		/// Sends through SendDES rather than Send and returns true whatever the send does.
		/// </summary>
		public bool SendGetUserItemInfoRequest()
		{
			pNetMsgGetUserItemRequest pMsg = new pNetMsgGetUserItemRequest();

            m_netPeer.SendDES(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);
            return true;
		}

		public void SendGetUserRecipeRequest()
		{
            pNetMsgGetUserRecipeRequest pMsg = new pNetMsgGetUserRecipeRequest();

            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);  
		}

        /// <summary>
        /// AddRange copies the ids into the message's own lists; a null argument throws
        /// ArgumentNullException before anything is sent.
        /// </summary>
        public void SendSubmitRecipeRequest(List<int> recipeIDs, List<int> itemIDs)
        {
            pNetMsgSubmitRecipeRequest pMsg = new pNetMsgSubmitRecipeRequest();
            pMsg.lstItem_id.AddRange(itemIDs);
            pMsg.lstRecipe_id.AddRange(recipeIDs);

           m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);

        }

		/// <summary>
		/// The three material lists are attached by reference. ToBytes runs within this call, so
		/// later changes by the caller don't alter the bytes sent.
		/// </summary>
		public void SendStartCompoundRequest(int targetItemID, List<material_info> lstMaterial, List<material_info> lstDaoJuExist, List<material_info> lstDaoJuWantBuy)
		{
            pNetMsgStartCompoundRequest pMsg = new pNetMsgStartCompoundRequest();
            pMsg.result_item_id = targetItemID;
            pMsg.lst_material_info = lstMaterial;
            pMsg.lst_exist_daoju_info = lstDaoJuExist;
            pMsg.lst_buy_daoju_info = lstDaoJuWantBuy;

            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);

		}

		/// <summary>
		/// Same as SendStartCompoundRequest, plus the requested output count.
		/// </summary>
		public void SendStartMultyCompoundRequest(int targetItemID, int targetItemCount, List<material_info> lstMaterial, List<material_info> lstDaoJuExist, List<material_info> lstDaoJuWantBuy)
		{
            pNetMsgStartMultyCompoundRequest pMsg = new pNetMsgStartMultyCompoundRequest();
            pMsg.item_id = targetItemID;
            pMsg.item_count = targetItemCount;
            pMsg.lst_material_info = lstMaterial;
            pMsg.lst_exist_daoju_info = lstDaoJuExist;
            pMsg.lst_buy_daoju_info = lstDaoJuWantBuy;

            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);
		}

		/// <summary>
		/// Sends the item id and bag position as ints with no narrowing.
		/// </summary>
		public void SendUpdateCompoundCDRequest(int itemId, int itemPos)
		{
            pNetMsgUpdateCompoundCDRequest pMsg = new pNetMsgUpdateCompoundCDRequest();
            pMsg.item_id = itemId;
            pMsg.item_pos = itemPos;

            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress); 
		}

		public void SendUpgradeBagsRequest()
		{
            pNetMsgUpgradeBagsRequest pMsg = new pNetMsgUpgradeBagsRequest();

            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);   
		}

		/// <summary>
		/// The position is narrowed to short.
		/// </summary>
		public void SendDelItemOnTimeOut(int itemid, int itempos)
		{
             pNetMsgDelItemOnTimeOutRequest pMsg = new pNetMsgDelItemOnTimeOutRequest();
             pMsg.itemID = itemid;
             pMsg.itemPos = (short)itempos;

             m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);  
		}

		/// <summary>
		/// fromPos becomes curPos and toPos becomes aimPos; both are narrowed to short.
		/// </summary>
		public void SendExchangeBagPosRequest(int fromPos, int toPos)
		{
              pNetMsgExchangeItemPosRequest pMsg = new pNetMsgExchangeItemPosRequest();
              pMsg.aimPos = (short)toPos;
              pMsg.curPos = (short)fromPos;		

              m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);
		}

		/// <summary>
		/// Asks for the bonus/buff list at most once per session.
		/// </summary>
		public void SendGetUsingBufferRequest()
		{
            NetLog.Log("[kestrel log]: call SendGetUsingBufferRequest ");
            // Once the request has gone out, later calls answer at once with a completed search
            // result flagged GotBuffList. They do this even before any reply has arrived, and the
            // callback is skipped when Callback is null.
            if (m_bGotBounesList == true)
            {
                //搜索回调
                pNetSearchingResult temp = new pNetSearchingResult();
                temp.Complete = true;
                temp.GotBuffList = true;
                if (this.Callback != null)
                {
                    this.Callback.NotifySearchingResult(temp);
                }
                return;
            }

            // The flag is set before sending, so a repeat call while the first request is in
            // flight doesn't send a second request.
            m_bGotBounesList = true;
            NetLog.Log("[kestrel log]: send SendGetUsingBufferRequest ");
            pNetMsgGetUserBonusInfoRequest pMsg = new pNetMsgGetUserBonusInfoRequest();

            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);  
		}

		/// <summary>
		/// Copies only the first ItemsCapacity entries into a new array of that size, so items must
		/// hold at least that many or indexing throws. Each position is narrowed to short, as is
		/// the capacity sent as bagCurCount.
		/// </summary>
		public void SendResortBagsRequest(ItemData[] items, int ItemsCapacity)
		{
            pNetMsgSortBagsRequest pMsg = new pNetMsgSortBagsRequest();
            pMsg.bagCurCount = (short)ItemsCapacity;

            pMsg.bagInfo = new ItemData[ItemsCapacity];
            for (int i = 0; i < ItemsCapacity; ++i)
            {
                pMsg.bagInfo[i].itemId = items[i].itemId;
                pMsg.bagInfo[i].itemCount = items[i].itemCount;
                pMsg.bagInfo[i].itemPos = (short)items[i].itemPos;
            }

            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);
		}


		/// <summary>
		/// Chooses the message kind from item.itemType and sends one unit per call.
		/// </summary>
		public void SendUseItemRequest(ItemData item)
		{
            NetLog.Log("[kestrel log]: SendUseItemRequest");
            
            // Experience, tape and hero fragment items go as pNetMsgUseItemRequest with quantity
            // 1.
            if (item.itemType == Item_type.ITEM_TYPE_EXP || item.itemType == Item_type.ITEM_TYPE_TAPE || item.itemType == Item_type.ITEM_TYPE_HERO_FRAG) 
			{
                NetLog.Log("[kestrel log]: pNetMsgUseItemRequest");
                pNetMsgUseItemRequest pMsg = new pNetMsgUseItemRequest();

                pMsg.itemId = item.itemId;
                pMsg.itemPos = (short)item.itemPos;
                pMsg.itemQuantity = 1;

                m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);  
			}
			else if (item.itemType == Item_type.ITEM_TYPE_TRAIN || item.itemType == Item_type.ITEM_TYPE_SOLIDER_FRAG || item.itemType == Item_type.ITEM_TYPE_DIVINE || item.itemType == Item_type.ITEM_TYPE_DANSLOT || item.itemType == Item_type.ITEM_TYPE_BAODI)
			{
                NetLog.Log("[kestrel log]: pNetMsgUseScrollRequest");
                pNetMsgUseScrollRequest pMsg = new pNetMsgUseScrollRequest();

                pMsg.itemId = item.itemId;
                pMsg.itemPos = (short)item.itemPos;
                pMsg.itemQuantity = 1;

                m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);
			}
			else if (item.itemType == Item_type.ITEM_TYPE_BOX)
			{
                NetLog.Log("[kestrel log]: pNetMsgUseBoxRequest");
                pNetMsgUseBoxRequest pMsg = new pNetMsgUseBoxRequest();

                pMsg.itemId = item.itemId;
                pMsg.itemPos = (short)item.itemPos;

                m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress); 
			}
		}

		/// <summary>
		/// The list of soldiers to consume is attached by reference and serialized immediately.
		/// </summary>
		public void SendUpgradeSoldierRequest(int user_soldier_id, List<int> sols)
		{
			pNetMsgSoldierUpgradeRequest pMsg = new pNetMsgSoldierUpgradeRequest();
			pMsg.TargetSoldierId = user_soldier_id;
			pMsg.EatSoliders = sols;

            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);   
		}

		public void SendSkipJuqingRequest(byte skip, int time)
		{
			// Per the field comments, skip is 1 when the story is skipped, and time is the
			// playback time.
			pNetMsgSkipJuqingRequest pMsg = new pNetMsgSkipJuqingRequest();
			pMsg.skip = skip;	// 是否跳过 ＝ 1
			pMsg.play_time = time;	// 播放时间
            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);
		}

		/// <summary>
		/// The soldiers used up by the evolution are attached by reference, in the same way as
		/// SendUpgradeSoldierRequest.
		/// </summary>
		public void SendEvolutionSoldierRequest(int user_soldier_id, List<int> useSoldiers)
		{
			pNetMsgSoldierEvolutionRequest pMsg = new pNetMsgSoldierEvolutionRequest();
			pMsg.user_soldier_id = user_soldier_id;
			pMsg.UsedSoldiers = useSoldiers;


            m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);   
		}

		/// <summary>
		/// Sends the item's whole current itemCount as the count to remove, so a stack of 12 is
		/// sold as 12.
		/// </summary>
		public void SendDelUserItemRequest(ItemData item)
		{
             pNetMsgSellItemRequest pMsg = new pNetMsgSellItemRequest();
             pMsg.itemId = item.itemId;
             pMsg.itemPos = (short)item.itemPos;
             pMsg.itemDeltaCount = item.itemCount;
             m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress); 
		}

		/// <summary>
		/// Asks for hero info only while HasGotHeroInfo is false; otherwise it reports a completed
		/// search with GotHeroInfo set and SoldierCount 0.
		/// </summary>
		public void SendHeroinfoRequest()
		{
			if (m_curLocalPlayer.HasGotHeroInfo == false)
			{
				pNetMsgHeroinfoRequest pMsg = new pNetMsgHeroinfoRequest();

                m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);   
                //第一次登陆

                m_bGetErrorCode = false;
                StartCoroutine(WaitHeroinfoRespone());
			}
			else
			{
				//回调
				//搜索回调
				pNetSearchingResult temp = new pNetSearchingResult();
				temp.Complete = true;
				temp.GotHeroInfo = true;
				temp.SoldierCount = 0;
                if (this.Callback != null)
                {
                    this.Callback.NotifySearchingResult(temp);
                }
			}
		}

		#region WaitHeroinfoRespone
		/// <summary>
		/// After the 15.0f delay, reports PNET_E_GS_NORESPONE for the gate server only if hero info
		/// still hasn't arrived and no error code was flagged in the meantime.
		/// </summary>
		private IEnumerator WaitHeroinfoRespone()
		{
			yield return new pDelaySeconds(15.0f);
			if(m_curLocalPlayer.HasGotHeroInfo == false && m_bGetErrorCode == false)
			{
				this.NotifyConnectionChanged(this.m_gateServerAddress, m_curState, pNetResult.PNET_E_GS_NORESPONE);
			}
		}
		#endregion

		/// <summary>
		/// Requests the soldier list unless it was already received, in which case it reports a
		/// completed search with GotSoldierInfo set.
		/// </summary>
		public void SendSoldierinfoRequest()
		{
			if (m_have_got_user_soldier_list == false)
			{
				// WaitingSoldierInfo prevents a second request while one is outstanding; it is set
				// before the send.
				if (m_curLocalPlayer.WaitingSoldierInfo == true) return;

				pNetMsgSoldierinfoRequest pMsg = new pNetMsgSoldierinfoRequest();
				m_curLocalPlayer.WaitingSoldierInfo = true;

                m_netPeer.Send(pMsg.ToBytes(), (ushort)pMsg.Length(), m_gateServerAddress);

                //清除过往的队列信息
                m_curLocalPlayer.m_soldier_base_info_dict.Clear();
			}
			else
			{
				//搜索回调
				pNetSearchingResult temp = new pNetSearchingResult();
				temp.Complete = true;
				temp.GotSoldierInfo = true;
                if (this.Callback != null)
                {
                    this.Callback.NotifySearchingResult(temp);
                }
			}
		}

		public void SendSuccessRateRequest()
		{
			pNetMsgSuccessRateRequest pMsgGl = new pNetMsgSuccessRateRequest();
            m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress);   
		}

		/// <summary>
		/// Like the success-rate request above, this carries no fields and goes to the gate server.
		/// </summary>
		public void SendCooldownTimeRequest()
		{
			pNetMsgCooldownTimeRequest pMsgGl = new pNetMsgCooldownTimeRequest();
            m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress);   
		}

		/// <summary>
		/// The caller supplies the credits and gold to spend on training the given soldier.
		/// </summary>
		public void SendSoldierTrainRequest(int id, int credits, int golds)
		{
			pNetMsgSoldierTrainRequest pMsgGl = new pNetMsgSoldierTrainRequest();
			pMsgGl.solider1_id = id;
			pMsgGl.credits = credits;
			pMsgGl.gold = golds;

            m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress);
		}

		/// <summary>
		/// skillIndex is passed as a byte and picks which skill of the soldier to reset.
		/// </summary>
		public void SendSoldierSkillResetRequest(int userSoldierID,byte skillIndex)
		{
			pNetMsgSkillResetRequest pMsgGl =new pNetMsgSkillResetRequest();
			pMsgGl.iUserSoldierID = userSoldierID;
			pMsgGl.bSkillIndex = skillIndex;

			m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress);
		}

		/// <summary>
		/// The trainer type and trainer id are always 0 in this request.
		/// </summary>
		public void SendSoldierSkillUpgradeRequest(int user_soldier_id, int skill_id)
		{
			pNetMsgSoldierSkillUpgradeRequest pMsgGl = new pNetMsgSoldierSkillUpgradeRequest();
			pMsgGl.user_soldier_id = user_soldier_id;
			pMsgGl.skill_id = skill_id;
			pMsgGl.trainerType = 0;
			pMsgGl.trainerID = 0;

			m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress);  
		}

		/// <summary>
		/// The time is narrowed to short, while cost is sent as an int.
		/// </summary>
		public void SendReduceCooldownTimeRequest(int cost, int time)
		{
			pNetMsgReduceCooldownTimeRequest pMsgGl = new pNetMsgReduceCooldownTimeRequest();
			pMsgGl.cost = cost;
			pMsgGl.time = (short)time;
			m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress);  
		}

		/// <summary>
		/// Unlike most requests here, this one goes to the game server address, and the type is
		/// narrowed to byte.
		/// </summary>
		public void SendGetRewardRequest(int type)
		{
			pNetMsgGetRewardRequest pMsgGl = new pNetMsgGetRewardRequest();
			pMsgGl.type = (byte)type;

			m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gameServerAddress);
		}

		#region 投降或挂机消息
		/// <summary>
		/// Sent to the game server, with no payload beyond the message type.
		/// </summary>
		public void SendSurrenderRequest()
		{
			pNetMsgSurrenderRequest pMsgGl = new pNetMsgSurrenderRequest();
			m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gameServerAddress);
            NetLog.Log("[kestrel log]: sended SendSurrenderRequest");
		}

		/// <summary>
		/// Sent to the game server, like the surrender request.
		/// </summary>
		public void SendNoInputRequest()
		{
			pNetMsgNoInputRequest pMsgGl = new pNetMsgNoInputRequest();
			m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gameServerAddress);
            NetLog.Log("[kestrel log]: sended SendNoInputRequest");
		}
		#endregion

		#region 战场聊天室消息

		/// <summary>
		/// Sends only when the state changes, and caches it first, so repeated calls with the same
		/// value produce no traffic.
		/// </summary>
		public void SendChatStateChange(short state)
		{
			if (m_currentChatState != state)
			{
                NetLog.Log("[kestrel log]: SendChatStateChange " + "state " + state);
				m_currentChatState = state;
				pNetMsgChangeChatStateRequest pMsgGl = new pNetMsgChangeChatStateRequest();
				pMsgGl.states = state;
				m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_chatServerAddress);
			}
		}

		/// <summary>
		/// Resends the cached state without comparing it, for when the server may hold a different
		/// value.
		/// </summary>
		public void ForceSendChatStateChange()
		{
            NetLog.Log("[kestrel log]: ForceSendChatStateChange " + "state " + this.m_currentChatState);
			pNetMsgChangeChatStateRequest pMsgGl = new pNetMsgChangeChatStateRequest();
			pMsgGl.states = m_currentChatState; // force to send, in case of we are in groups and the captain has a different state
			m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_chatServerAddress);
		}

        internal void SendChatMessageMainRequest(string message, bool bPrivate, int mode, int channel)
        {
        }

        /// <summary>
        /// Sends the message text together with the item's id and bag position, narrowed to short,
        /// to the gate server.
        /// </summary>
        internal void SendUseDalabaRequest(int id, int pos, string message)
        {
            pNetMsgUseDalabaRequest pMsgGl = new pNetMsgUseDalabaRequest();
            pMsgGl.itemID = id;
            pMsgGl.itemPos = (short)pos;
            pMsgGl.msg = message;
		    NetLog.Log("Kestrel log"+message);
		    
		    m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress); 
        }

        /// <summary>
        /// Asks the gate server for one soldier of another user, by both ids.
        /// </summary>
        internal void SendChatQuerySoldierRequest(int userID, int soldierID)
        {
            pNetMsgQueryChatSoldierRequest pMsgGl = new pNetMsgQueryChatSoldierRequest();
            pMsgGl.user_id = userID;
            pMsgGl.soldier_id = soldierID;

            m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress);
        }

		/// <summary>
		/// type is narrowed to short and page to byte, so page 256 is sent as 0.
		/// </summary>
		internal void SendGetRankRequest(int type, int page)
        {
            pNetMsgGetRankRequest pMsgGl = new pNetMsgGetRankRequest();
            pMsgGl.type = (short)type;
			pMsgGl.page = (byte)page;
            m_netPeer.Send(pMsgGl.ToBytes(), (ushort)pMsgGl.Length(), m_gateServerAddress);
        }
        #endregion
		#endregion
	}

}
