/*
 * Declares the contract of the game's networking facade: lifecycle hooks, connection and login
 * entry points, room hosting and joining, and a large set of request methods for soldiers, shops,
 * mail, ranks, PVE, PVP and logging. Operations that return pNetResult give the caller an
 * immediate result code. The many void Send or Request methods return nothing, so any server reply
 * has to reach the game another way, such as the IPNetCallback passed to SetCallback or one of the
 * parameterless getters declared here. Connection state is exposed through GetState and
 * GetLastStateResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PNet
{
	public interface IPNet
	{
		/// <summary>
		/// Awake, Destroy, Update and FixedUpdate share names with Unity's MonoBehaviour messages,
		/// but as interface members they run only when the implementation's owner calls them
		/// explicitly.
		/// </summary>
		void Awake();
		void Destroy();
		void Update();
		void FixedUpdate();
		/// <summary>
		/// Declared separately from FixedUpdate, and the interface sets no order between the two,
		/// so the owner decides whether and when each is called.
		/// </summary>
		void FixedUpdateFrame();

		//
		// 外部角色状态控制接口
		//
		pNetResult ConnectToGatewayServer(string ip, int port);
		/// <summary>
		/// Like ConnectToGatewayServer, this takes the host as a string and the port as int.
		/// SetGlobalGameServerAddress below takes a ushort port, so a port above 65535 is only
		/// representable in these int-based calls.
		/// </summary>
		pNetResult ConnectToLogServer(string ip, int port);
		pNetResult ConnectToGlobalLoginServer(string ip, int port);

		/// <summary>
		/// The returned pNetResult is only the immediate answer; IPNetCallback separately declares
		/// NotifyPlayerLogined with its own pNetResult for a login outcome.
		/// </summary>
		pNetResult Login(string userName, string passwd, bool bAutologin);
		/// <summary>
		/// Alternative login entry that takes a numeric user id and a session string instead of a
		/// name and password.
		/// </summary>
		pNetResult LoginFromWeb(int userId, string session);

		// 创建一个room
		pNetResult HostGame(string roomName, string password, int maxPlayerCount,int levelThresold, IPNetSerialize customData); // 房主应自己切换到loading状态
		/// <summary>
		/// Same as the overload above but without the IPNetSerialize payload; maxPlayerCount and
		/// levelThresold carry no declared range here, so any validation belongs to the
		/// implementation.
		/// </summary>
		pNetResult HostGame(string roomName, string password, int maxPlayerCount,int levelThresold);

		// 加入游戏
		pNetResult QuickJoinGame();
		/// <summary>
		/// The two JoinGame overloads differ only by the password argument.
		/// </summary>
		pNetResult JoinGame(int iRoomId);
		pNetResult JoinGame(int iRoomId, string password);
		/// <summary>
		/// The parameter pair matches IPNetCallback.NotifyGameInvite(int iRoomId, int iPlayerId),
		/// so the values received there can be passed straight back here.
		/// </summary>
		pNetResult JoinFromGameInvite(int iRoomId, int iPlayerId);
		pNetResult JoinFromGameSearch();

		// 离开游戏
		pNetResult LeaveGame();

		// 在游戏里换座位，整个房间的同步状态得停住。等待其它人操作。
		pNetResult ChangeSeat(int aimSeat);

		/// <summary>
		/// Counterpart to JoinMatchGame in the PVP section, kept apart from LeaveGame.
		/// </summary>
		pNetResult LeaveMatchGame();

		// 主机开始游戏
		pNetResult StartGame();

		// 主机结束游戏
		pNetResult EndGame();

		//
		// 与登陆和大厅相关的操作
		//
		bool IsHost();
		/// <summary>
		/// IsHost answers a yes-or-no question, while this returns the host as an IPNetPlayer;
		/// IPNetCallback.NotifyNewHost carries the IPNetPlayer when the host changes.
		/// </summary>
		IPNetPlayer GetHostPlayer();

		/// <summary>
		/// Mirrors the id and name lookups on IPNetLobby, but at the facade level rather than per
		/// lobby.
		/// </summary>
		IPNetPlayer GetPlayerById(int iPlayerId);
		IPNetPlayer GetPlayerByName(string playername);
		IPNetPlayer GetLocalPlayer();
		IPNetPlayer GetTutorialMarchPlayer();

		// 当前lobby
		IPNetLobby GetCurrentLobby();

		// 当前房间
		IPNetRoom GetCurrentRoom();

		/// <summary>
		/// roomOrPlayer picks which kind of search runs, like the flag of
		/// IPNetLobby.RefrushRoomOrPlayer; curPage and downOrUp together choose the page, and their
		/// encoding is not fixed here. Only a pNetResult comes back, and IPNetCallback declares
		/// NotifySearchingResult for search results.
		/// </summary>
		pNetResult SearchRoomOrPlayer(int curPage, int downOrUp, bool roomOrPlayer); //查询房间 或者 查询玩家

		void StartLogServer();
		/// <summary>
		/// A separate tick from Update; nothing in this interface ties the two together, so whoever
		/// drives the facade decides when this runs.
		/// </summary>
		void LogServerUpdate();

		/// <summary>
		/// Related to IsEveryoneReady and to IPNetCallback.NotifyReadinessChanged, which reports
		/// per-player readiness.
		/// </summary>
		void ResetReady();

		//
		// 游戏内的状态控制接口
		//
		bool IsEveryoneReady();

		// 状态相关
		pNetState GetState();

		/// <summary>
		/// Pairs with GetState: the state and a pNetResult can be read by polling, alongside the
		/// oldState, newState and hr values that NotifyStateChanged carries.
		/// </summary>
		pNetResult GetLastStateResult();


		//
		// 回调相关
		//
		void SetCallback(IPNetCallback callback);

		/// <summary>
		/// The start time is a float and SetStartTime and GetStartTime form a plain setter and
		/// getter pair.
		/// </summary>
		void SetStartTime(float time);

		float GetStartTime();

		void SetPNetDebugVersion(bool isDebug);
		void StartTutorialStep(int step);

		/// <summary>
		/// Takes the reward list together with three separate money amounts.
		/// </summary>
		void SendLogShop(List<REWARDINFO> sItemLst, int golds, int bcredits, int credits);



		void Pause();

		/// <summary>
		/// length is passed alongside data, which lets a caller hand over a buffer larger than the
		/// message; flag is an unsigned bit set whose values are not defined in this interface.
		/// Incoming data on the callback side arrive the same way, as
		/// NotifyDataRecieved(IPNetPlayer, byte[], int).
		/// </summary>
		pNetResult SendData(byte[] data, int length, uint flag);

		void GetRankInformation(int type, int page);

		/// <summary>
		/// The dictionary holds short values while ModifyPVEDic takes an int, so a value such as
		/// 40000 lies outside the short range of -32768 to 32767 and cannot be represented there.
		/// </summary>
		Dictionary<int, short> GetPVEDic();
		void ModifyPVEDic(int pve_id, int value);

		List<SoldierId> GetPveEndSoldierList();

		int GetNational();

		/// <summary>
		/// The delay is a long, unlike the three int clocks near the end of this interface.
		/// </summary>
		long GetGlobeServerDelay();

		void SendPingRequestToGameServer();


		/// <summary>
		/// Returns an immediate pNetResult; IPNetCallback.NotifyNewHero also carries a pNetResult
		/// for hero creation.
		/// </summary>
		pNetResult CreateHero(string name, int type, int iconId);
		bool HasCreatedHero();
		void SendCheckHeroName(string name);

		void GetSuccessRate();
		void GetCooldownTime();

		void TrainSoldier(int soldierId, int credits, int golds);
		void UpgradeSoldier(int user_soldier_id, List<int> sols);
		void EvolutionSoldier(int user_soldier_id, List<int> uids);
		void SkipJuqing(byte skip, int time);
		void ResetSoldierSkill(int userSoldierID, byte skillIndex);
		/// <summary>
		/// All amounts and ids are passed as plain ints and bools in one call.
		/// </summary>
		void ExchangeSoldierSkillToLogSvr(bool bSuccess, int soldier1, int soldier2, int dangci1, int dangci2, int skillid, bool useRate, int goldCost, bool useBaTi, int creditsCost);
		void CombieSoldierToLogSvr(int soldier1, int soldier2, int Dangci1, int Dangci2, int ret, int goldCost, bool useRate, int credateCost);

		void ReduceCooldownTime(int golds, int time);

		//Chat
		void SendChatMessage(string message, bool bPrivate, int mode, int channel);
		void SendDalabaMessage(int id, int pos, string msg);
		void QuerySoldierFromChat(int userID, int soldierID);

		/// <summary>
		/// Same buffer-plus-length shape as SendData.
		/// </summary>
		void ReportGameDetailStats(byte[] data, int dataLength);

		bool IsFirstLogin();

		//GetMatchNum
		byte GetMatchNum();

		int GetLoginedCount();

		void SetLoginedCount(int count);

		/// <summary>
		/// Online time and reward step each have a getter, and online time also has a setter.
		/// </summary>
		int GetOnlineTime();
		void SetOnlineTime(int onlineTime);
		int GetOnlineRewardStep();
		void GetOnlineReward();

		void Surrender();
		void NoInputLeave();

		//Chat state changed
		void ChatStateChange(short states);

		//Query challenge rank
		void QueryChallengeRank(int mapType, int page);
		//GetResult
		List<TopUserInfo> GetCurQueryChallengeRankResult();

		//MarkSoldier
		void MarkSoldier(int soldierid, int mark);
		// 每日所有商店(包括杂货店)
		void GetTavernInfoRequest();
		// 强制刷新所有商店(包括杂货店)
		void ForceGetTavernInfoRequest();
		// 购买商店(包括杂货店)物品
		void BuyTavernItemRequest(int shop_id, int money_value, short money_type);
		// 请求快速购买商品列表
		List<MallItemToFastBuy> GetMallList();
		// 请求快速购物车列表
		List<MallItemInfoToServer> GetBasketList();
		/// <summary>
		/// Setter counterpart to GetBasketList, taking the same list type.
		/// </summary>
		void SetBasketList(List<MallItemInfoToServer> lst);

		void DeleteMallPage(int nAreaID, int nShopTypeId, int nCreditTypeId, int nStartIndex);

		void DeleteMall();

		void QuickBuyZengZhi(int shotID, int coinType);

		/// <summary>
		/// The completed ids and the three to-do arrays come back as separate arrays rather than
		/// one record type, so a caller combining them should check that their lengths match before
		/// indexing one by another's position.
		/// </summary>
		int[] GetCompletedEventIds();
		int[] GetTodolistEventIds();
		int[] GetTodolistEventValues();
		byte[] GetTodolistEventShowValues();


		int GetUserPrivate();
		int GetUserPrivateLevel();
		/// <summary>
		/// GetUserPrivateLevel and SetUserPrivateLevel form a getter and setter pair, while
		/// GetUserPrivate has no setter here.
		/// </summary>
		void SetUserPrivateLevel(int level);

		void SubmitOnlineStatus(int s1, int s2, int s3, int s4, int s5, int s6);

		void MatchOver(byte result, int nTime);


		/// <summary>
		/// Each of these start methods takes a float delay, not an address; the global addresses
		/// are set through SetGlobalGameServerAddress and SetGlobalChatServerAddress.
		/// </summary>
		void StartConnectToChatServer(float DelayTime);

		// start connect to global chat server
		void StartConnectToGlobalGameServer(float DelayTime);
		void StartConnectToGlobalChatServer(float DelayTime);

		void DisconnectGlobalGameServer();
		void DisconnectAll();

		// one button upgrade soldier skill
		void UpgradeSoldierSkill(int user_soldier_id, int skill_id);

		// upgrade gift
		void SendGiftUpgradeRequest(int science_id);
		void SendGiftListRequest();
		/// <summary>
		/// Gift list, stone list, user item list, mall item list and tavern info each have a normal
		/// and a Force request method; SendMallItemListRequest also takes its own bool force
		/// argument.
		/// </summary>
		void ForceSendGiftListRequest();
		void SendUnlockPlayerMagicRequest(int magicID);

		// fix stone
		void SendStoneFixRequest(int user_soldier_id, int stone_id_1, int stone_id_2, int stone_id_3, int stone_id_4);
		/// <summary>
		/// money_type is a short here, as in BuyTavernItemRequest and SendUnsealTotemRequest.
		/// </summary>
		void SendStoneUpgradeRequest(int stone_id, short money_type, int money_value);
		void SendStoneListRequest();
		void ForceSendStoneListRequest();

		void SendSnipeStartGameRequest(int playerId, int snipeType);



		//------------------------- PVE -----------------------------------//
		// enter pve
		void SendPVEStartGameRequest(int pve_id);
		// leave pve
		void SendPVEEndGameRequest(int pve_id, PVE_RESULT_TYPE pve_result, short pve_score, int spend_time, short pve_factor);
		// pve list
		void SendPVEListRequest(int start, int num);
		// 3 star
		void SendPVE3StarRewardRequest(int num, List<PVEId> pveinfo);

		void SendPickCardRequest();
		void SendPlayerLimitRequest();

		//------------------------- Chest Relationship -----------------------------------//
		void SendChestRelationshipRequest();

		//------------------------- PVP -----------------------------------//
		// join pvp match
		void JoinMatchGame(PVP_MATCH_TYPE match_type);
		void GetPVPPlayerList();

		void AcceptMatchGame(bool bAccept);
		void CancelMatchGame();

		void SendPvPGameResult(PVP_RESULT_TYPE result, PVP_MATCH_TYPE match_type, int range_int, int spend_time);

		//pvp
		void SendPvpMatchRobotRequest(PVP_MATCH_TYPE match_type);

		//------------------------- BOSS -----------------------------------//
		void SendWorldBossInfoRequest();
		void SendWorldBossMyDamageRequest();
		void SendWorldBossHPRequest();
		void SendWorldBossResultRequest(int pos, int damage);
		void SendWorldBossStartBattleRequest(byte type, int pos);

		//------------------------- Offline Challenge -----------------------------------//
		// offline
		void SendOfflineChallengeTargetRequest(bool useEnergy);
		/// <summary>
		/// The cache methods HasCacheOfflineChallengeInfo, ClearCacheOfflineChallengeInfo and
		/// GetOfflineChallengeInfo operate on what SendOfflineChallengeTargetRequest asks for.
		/// </summary>
		bool HasCacheOfflineChallengeInfo();
		void ClearCacheOfflineChallengeInfo();
		List<OfflineChallengePlayInfo> GetOfflineChallengeInfo();
		/// <summary>
		/// Begin and End return a bool result, and IsOfflineChallengeBegin exposes the in-progress
		/// flag that sits between them.
		/// </summary>
		bool BeginOfflineChallenge(int iUserID, int iUserLevel, int offline_type, int freind_user_id);
		bool EndOfflineChallenge(bool isWin, bool isforceEnd);
		bool IsOfflineChallengeBegin();
		int GetOfflineChallengeType();
		int CurrentOfflineChallengeTargetUserID();
		int GetOnlineOpponentPlayerUserID();

		//------------------------- Wild Snipe Hunt -----------------------------------//
		bool IsSnipeBegin();
		int GetSnipeType();
		int GetCurrentSnipePlayerID();
		OfflineChallengePlayInfo GetSnipePlayerInfo();
		/// <summary>
		/// Unlike EndOfflineChallenge, EndSnipe returns void, so the caller gets no success flag
		/// back.
		/// </summary>
		void EndSnipe(bool isWin, bool isforceEnd);

		//------------------------- Mall -----------------------------------//
		// send item list request
		void SendMallItemListRequest(byte shop_area, bool force);
		void ForceSendMallItemListRequest(byte shop_area);
		// buy item request
		void SendBuyItemRequest(int shop_id);
		void SendGetUserItemListRequest();
		void ForceSendGetUserItemListRequest();
		// use item
		void UseItemRequest(int item_id);
		//------------------------- Story -----------------------------------//
		void SendStoryStepRequest(int step_id);

		//------------------------- Tutorial -----------------------------------//
		void SendTutorialStepRequest(int step_id);
		void SendDeviceTokenRequest(string msg_string);

		//------------------------- Chat -----------------------------------//
		void SendChatMessageRequest(string msg_string);
		/// <summary>
		/// GetChatMessageList below returns the gathered messages as a list.
		/// </summary>
		void SendGetChatMessages();

		//------------------------- EventSubmit -----------------------------------//
		void SendSubmitEventRequest(byte eventType, int relativeID, int relativeValue);
		List<Chat_Message_Info> GetChatMessageList();
		void TransformNoticeToChat(Notice_Message_Info notice, string text);

		//------------------------- NickName -----------------------------------//
		void ChangeNickNameRequest(string nick_name);
		void ChangeHeadPicRequest(short pic_id);
		void GetBillboardListRequest();

		void GetBattleConfRequest();

		void SpeedUpInstance(int instanceID);
		void ResetInstanceTimes(int instanceID);

		/// <summary>
		/// The short time argument is the only non-string value besides the enum.
		/// </summary>
		void SendGlobalLoginMsgRequest(string user_name, string device_id, LOGIN_FROM_TYPE from_id, string mac_local, string mac_wifi, short time);

		//Power
		void SendPowerRefreshRequest();
		void SendSaveTimeOutRequest();
		void SendPowerSpringLevelupRequest();
		//-------------------------social servy-------------------------
		void GetSocialRelationList();
		void ApplySocialRelation(int target_user_id);
		void DeleteSocialRelation(int target_user_id, SOCIAL_RELATION_TYPE social_type);
		void HandleSocialApply(int target_user_id);
		void SendVisitFriendMessage(int target_user_id);
		void InviteFriendByCode(string inviteCode);
		void FriendMSGRequest(int friendID, SOCIAL_RELATION_TYPE type);
		void FriendRecommendRequest();
		//Mail
		void SendMailRequest(int toID, int senderID, string senderName, string title, string content);
		void ProcessMailRequest(string mailHash, int process, int mailtype);
		void GetMailListRequest();
		void GetMailItemRequest(string mailHash, int mailtype);
		void ProcessGroupMailRequest(List<GroupMailInfo> mail_list);
		void SetShareCodeRequest(string shareCode);

		//-------------------------equipment servy-------------------------
		void ApplyGetUserEquipmentList(int start, int num);
		void ApplyInstallEquipment(int user_solider_id, int equip_pos);
		void ApplyUnloadEquipment(int user_solider_id, int equip_pos);
		void ApplyStrengthenEquipment(int equip_pos, short cost_type, int cost_pos);
		void ApplyUpgradeEquipment(int equip_pos, short cost_type, int cost_pos);
		void ApplySellEquipment(int equip_pos);
		void ApplySellItems(int pos, int num);
		void ApplyOpenChest(int chest_pos, int key_chest, int num);
		void ApplyUpdateEquipment(int user_solider_id, int weapon_pos, int armor_pos, int ornament_pos);

		//-------------------------rank list-------------------------
		void GetRankListFromServer(RANK_TYPE rank_type, short startRank, short rankNum);
		void GetUserRankInfo();
		void GetRankListUnlockMoudleInfoRequest();

		//-------------------------Daily First Recharge-------------------------
		void SendDailyFirstRechargeRequest();
		void SendDailyFirstRechargeRewardRequest();

		//-------------------------normal-------------------------
		// 获取公告请求
		void GetAnnouceListRequest();

		//-------------------------unseal -------------------------
		void SendUnsealTotemRequest(int soldierID, short costType);

		void SendGlobalPVPGameResult(PVP_RESULT_TYPE game_result);

		void SendContinuousWinRewardRequest(int contiuous_win_times, PVP_MATCH_TYPE match_type);

		//account bind
		void SendAccountBindRequest(string account, LOGIN_FROM_TYPE from_type);

		//game server login
		void SendGameServerLoginMsg();


		void SendVersionCheckRequest(FROM_TYPE from_id);
		//------------------------- Sign in-------------------------
		void SendSignRequest(int days);
		void SendSignRewardListRequest();
		// Daily Login Reward
		void SendGetDailyLoginRewardRequest();
		void SendDailyLoginRewardListRequest();

		// refresh strength
		void SendRefreshStrengthRequest();

		/// <summary>
		/// times is a short, as is the strength in BuyStrengthRequest.
		/// </summary>
		void FarmPVELevelRequeset(int levelID, short times);
		void BuyStrengthRequest(short strength);

		void BuyProtectTimeRequest();

		void GetServerConfRequest();

		void GetOutputActivitiesRequest();
		/// <summary>
		/// Parameterless read of output activities, alongside GetOutputActivitiesRequest.
		/// </summary>
		List<OutputActivity> GetOutputActivities();

		void SendFastBuyGoldRequest(short times);

		void SendGetGiftBagRequest(int pve_id, int gift_id);

		void RecruitRequest(byte type, int pos);
		void RecruitInfoRequest();

		//get code
		void SendExchangeGiftRequest(string strCodeId);

		void SendTenCardRequest(int _type);
		/// <summary>
		/// Cost data for this appears in IPNet.cs as EvolutionTenCardCostInfo, keyed by a byte
		/// soldier_quality, while this takes an int.
		/// </summary>
		void SendEvolutionTenCardRequest(int _soldierQuality);

		//iap
		void GetOrderIDRequest(int shop_item_id, byte channel_id);

		void SendQualifyingTopTenRequest();
		void SendQualifyingCanChallengeRequest();
		void SendQualifyingRefreshCanChallengeRequest();
		void SendQualifyingChallengeRequest(bool isRobot, int targetRanking, int targetUserID);
		/// <summary>
		/// Repeats the arguments of SendQualifyingChallengeRequest and adds the result.
		/// </summary>
		void SendQualifyingChallengeResultRequest(bool isRobot, int targetRanking, int targetUserID, PVE_RESULT_TYPE result);
		void SendQualifyingInfoRequest();
		void SendQualifyingRewardRequest();
		void SendQualifyingTimesBuyRequest();

		void SendRankPlayerInfoRequest(int id);
		//IOS App Store Verify
		void SendAppStoreVerifyRequest(string data);
		void SendAppStoreAsynVerifyRequest(string data);

		// Google Play Asyn Verify
		void SendGooglePlayAsynVerifyRequest(int shopid, string data, string purchaseData, string signatureData);

		// NAVER Verify
		void SendNaverVerifyRequest(int len_tran_id, string tran_id, int len_sign, string sign_data, int len_signature, string signature);

		// T Store Verify
		void SendTstoreVerifyRequest(int len_tran_id, string tran_id, int len_appId, string appId, int len_signature, string signature);

		//消费统计
		void SendConsumeInfoRequest();
		void SendConsumeGiftInfoRequest();
		void SendGetConsumeGiftRequest(byte gift_type, int gift_count);

		// immolation soldier
		void SendSoldierImmoRequest(int user_soldier_id);

		void SendInstanceInfoRequest();
		void SendInstanceDetialInfoRequest();
		void SendUserInstanceInfoRequest();
		/// <summary>
		/// list_count is passed separately from the list, and the interface does not require the
		/// two to agree.
		/// </summary>
		void SendInstanceSetBattleArrayRequest(short list_count, List<InstanceBattleArrayInfo> battle_list);
		void SendInstanceStartRequest(int instance_id, short layer_id);
		void SendInstanceResultRequest(int instance_id, short layer_id, byte result);

		void SendBuyStarStoneRequest(int index);

		void SendGetDamageRewardRequest(int index);

		void SendLevelRewardInfoRequest();
		void SendLevelRewardRequest(int level);

		void SendMapFramInfoRequest(int map_id, int level_type);
		void SendMapFramResultRequest(int map_id, int level_type);
		void SendMapFramGetRewardRequest(int map_id, int level_type);
		void SendInstanceFramInfoRequest(int instance_id);
		void SendInstanceFramResultRequest(int instance_id);

		//friend aid
		void SendFriendInterRequest(int friend_id, int type);

		void SendVitActRequest();
		void SendVitActGetRequest(int Id);

		void SendLogExceptionMsg(string logStr);
		void SendReconnectMsg();

		void SendTestTimeOut();

		void SendUrlRequest(byte type);

		/// <summary>
		/// Session and identity values exposed as read-write properties, so any caller holding
		/// IPNet can change them.
		/// </summary>
		string UserAccount { get; set; }
		string SessionKey { get; set; }
		string GameName { get; set; }
		byte UserFrom { get; set; }
		byte SystemFrom { get; set; }
		string GameVersion { get; set; }
		string UserSession { get; set; }
		bool bRefreshSRList { get; set; }
		LOGIN_FROM_TYPE LoginFromType { get; set; }

		/// <summary>
		/// Takes a ushort port, unlike the Connect methods above.
		/// </summary>
		void SetGlobalGameServerAddress(string domain, ushort port);
		void SetGlobalChatServerAddress(string domain, ushort port);

		/// <summary>
		/// Three separate clocks, each returned as an int.
		/// </summary>
		int GetCurrentLocalTime();
		int GetCurrentGatewayTime();
		int GetCurrentGameServerTime();

		//精英副本开始时间 结束时间
		int[] GetEliteMatchStartTime();
		/// <summary>
		/// The start and end arrays are returned separately, so callers pairing them by index
		/// should check that their lengths match.
		/// </summary>
		int[] GetEliteMatchEndTime();

		void SetGlobalDefinePnet();

		/// <summary>
		/// These take transport-level types (Packet, pNetAddress), marking them as the entry points
		/// through which lower network code can hand events to the facade, unlike the user-facing
		/// requests.
		/// </summary>
		void NotifyDataRecieved(Packet packet);
		/// <summary>
		/// Returns an int, not the Coroutine object that Unity's MonoBehaviour.StartCoroutine
		/// returns.
		/// </summary>
		int StartCoroutine(IEnumerator coroutine);

		void NotifyConnectionChanged(pNetAddress netAddress, pNetState state, pNetResult rt);

		/// <summary>
		/// An int return leaves room for exactly 32 bits: enough for an IPv4 address, not for IPv6.
		/// </summary>
		int Str2IP(string ipAddress);

		bool CheckChatMessageTimeOut();

		void ClientDownLoad();
		void ClientDownLoadEnd();

		//C# to Log
		void LogFinishGameInfo(byte[] dataBuff);
		/// <summary>
		/// LogFinishGameInfo, LogFinishPVEGame and LogInGameInfo take a buffer without a length
		/// argument, so the array's own length is the only size available.
		/// </summary>
		void LogMatchGameSuccess(int roomID, int matchtime);
		void LogFinishPVEGame(byte[] dataBuff);
		void LogInGameInfo(byte[] dataBuff);
		void LogComSoldier(int soldierID, int dangci);
		/// <summary>
		/// Takes an int; the matching HackReportType enum in IPNet.cs has explicit values 1 to 6.
		/// </summary>
		void LogHackReport(int hackType);
		void LogMagicStudy(int pointGot, int ItemIdUsed);
		void LogLessMagicCD(byte moneyType, int moneyValue);
		void LogBuyExtraMagicStudy(int moneyValue);
		void LogUseMagicPoint(int skillid, int pointused);
		void LogExtraEnter(int mapid, byte moneyType, int moneyValue);

		/// <summary>
		/// Configuration getters with mixed widths (int, short, byte), so callers should not assume
		/// a common type.
		/// </summary>
		int GetBuyStrengthCount();
		int GetBuyProtectTime();
		int GetBuyProtectTimeMoney();
		short GetSignTimes();
		short GetModule_num();
		short GetMaxStrength();
		short GetRefrashStrengthTime();
		int GetFastBuyGoldCost();
		int GetFastBuyGoldMaxTimes();
		byte GetDailyChallengeCount();
		short GetQualifyingTimesCost();
		int GetMaxQualifyingPlayersCount();
	}
}
