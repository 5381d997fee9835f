/*
 * Defines the base wire message and the factory that turns a numeric message id into the object
 * that decodes it. The base form is only a 2-byte id: ToBytes writes msgId as a 16-bit value,
 * FromBytes reads it back, and Length reports those 2 bytes, while subclasses override these
 * virtuals to add a body. On receipt, GetMsgId reads the id stored right after the package header.
 * GetFromMsgId then builds a fresh, empty instance of the matching type, and that instance's
 * FromBytes fills msgId and any body fields from the same buffer. An id with no case comes back as
 * a plain pNetMessage, never null.
 */
using System;
using System.Text;

namespace PNet
{
   /// <summary>
   /// Base of every type built in GetFromMsgId. Each case there assigns its new object to a
   /// pNetMessage variable, so every type listed must convert to this class. Its virtual ToBytes,
   /// FromBytes and Length are what a caller uses without knowing the concrete type.
   /// </summary>
   public class pNetMessage
    {
        // Buffer sizes of the quest and nick strings of the messages.
        public const int MAX_QUEST_COMPLETE_TYPE_BUFFER_LENTH = 64;
        public const int MAX_QUEST_COMPLETE_OBJ_ID_BUFFER_LENTH = 64;
        public const int MAX_QUEST_COMPLETE_VALUE_BUFFER_LENTH = 64;
        /// <summary>
        /// These are public const, so their values are copied at compile time into any assembly
        /// that reads them. Changing a size here has no effect in another assembly until that
        /// assembly is rebuilt. The nick buffer is 20 bytes, compared with 64 for each quest field.
        /// </summary>
        public const int MAX_USER_NICK_BUFFER_LENTH = 20;

        /// <summary>
        /// Message id. Field initialisation leaves it 0. FromBytes overwrites it with a value in
        /// 0..65535, and ToBytes writes only its low 16 bits.
        /// </summary>
        public int msgId = 0;
        public int bodyLength = 0;

        /// <summary>
        /// Parameterless constructor. GetFromMsgId creates each type with a no-argument new, and
        /// any subclass constructor runs this one first, so msgId and bodyLength start at 0.
        /// </summary>
        public pNetMessage() { }

        /// <summary>
        /// Base encoding writes the id alone as 2 bytes, the size Length reports. An override that
        /// adds a body can place these bytes first, so the id sits at the offset its FromBytes
        /// reads from.
        /// </summary>
        public virtual byte[] ToBytes()
        {
            // In the default unchecked context, the cast keeps only the low 16 bits. For example,
            // 1001 stays 1001. 40000 becomes -25536 but still writes the same two bytes as ushort
            // 40000, so ToUInt16 reads back 40000. 70000 wraps to 4464, and the original value is
            // lost.
            short data = (short)msgId;
            // BitConverter uses the machine's byte order, which BitConverter.IsLittleEndian
            // reports. On a little-endian machine, id 0x0102 is written as the bytes 02 01.
            // FromBytes and GetMsgId read with the same BitConverter order, so a round trip holds
            // between machines of equal endianness.
            return BitConverter.GetBytes(data);
        }

        /// <summary>
        /// 默认前先解析好ID
        /// </summary>
        /// <param name="data"></param>
        /// <param name="startIndex"></param>
        public virtual void FromBytes(byte[] data, int startIndex)
        {
            // Reads two bytes at startIndex as an unsigned 16-bit id, so msgId lands in 0..65535
            // whatever sign the short had in ToBytes. BitConverter throws ArgumentNullException
            // for null data. It throws an argument exception when startIndex is out of range or
            // fewer than two bytes follow it. The base version reads nothing past the id, so body
            // bytes are left for overrides.
            msgId = BitConverter.ToUInt16(data, startIndex);
        }

        public virtual int Length()
        {
            // Byte count of the base encoding, equal to the length of the array ToBytes returns
            // here. An override that adds a body should return the id plus body so it keeps
            // matching its own ToBytes.
            return 2;
        }


        /// <summary>
        /// Overload for a stream. It passes the stream's buffer to the byte[] overload, so it uses
        /// the same header offset and byte order.
        /// </summary>
        public static int GetMsgId(pNetStream stream)
        {
            return GetMsgId(stream.GetBuffer());
        }

        public static int GetMsgId(byte[] data)
        {
            // The id starts right after pNetDefine.PACKAGE_HEADER_LENGTH header bytes. The buffer
            // must hold at least that many bytes plus two, or BitConverter throws. The raw
            // unsigned value is returned without checking it against DefaultMessageIDs, so an
            // unknown id passes through here and only falls to default in GetFromMsgId.
            return BitConverter.ToUInt16(data, pNetDefine.PACKAGE_HEADER_LENGTH);
        }
         /// <summary>
         /// Maps an id to a new, empty message object of the matching type. It decodes nothing
         /// itself, so the returned object still needs FromBytes run on the received bytes to fill
         /// msgId and its fields. Each call allocates a fresh instance, so two calls never hand
         /// back the same object.
         /// </summary>
         public static pNetMessage GetFromMsgId(int msgId)
        {
            // Starts as null, but every branch below assigns it, the default included.
            pNetMessage msg = null;

            // Casting an int to an enum never throws in C#. An id with no named member, or a named
            // member with no case here, reaches default. Each case label must have a distinct
            // numeric value or the switch does not compile, so two enum members with the same
            // value cannot both be listed.
            switch ((DefaultMessageIDs)msgId)
            {
                // Gateway login has cases for both the request and the response id, so this one
                // factory decodes messages in either direction.
                case DefaultMessageIDs.ID_USER_GATEWAY_LOGIN_REQUEST:
                    msg = new pNetMsgGateWayLogin();
                    break;
                case DefaultMessageIDs.ID_USER_GATEWAY_LOGIN_RESPONE:
                    msg = new pNetMsgGateWayLoginRespone();
                    break;
                case DefaultMessageIDs.ID_GS_CREATEROOM_REQUEST:
                    msg = new pNetMsgCreateRoomRequest();
                    break;
                case DefaultMessageIDs.ID_GS_CREATEROOM_RESPONE:
                    msg = new pNetMsgCreateRoomRespone();
                    break;
                case DefaultMessageIDs.ID_GS_ENTERROOM_REQUEST:
                    msg = new pNetMsgEnterRoomRequest();
                    break;
                case DefaultMessageIDs.ID_GS_START_GAME_RESPONE:
                    msg = new pNetMsgEnterRoomRespone();
                    break;
                // Send-state and broadcast-state ids decode to two different types. A state sent
                // by a player and a state broadcast to players are therefore read by separate
                // FromBytes overrides.
                case DefaultMessageIDs.ID_GS_USER_SENDSTATE:
                    msg = new pNetMsgPlayerSendState();
                    break;
                case DefaultMessageIDs.ID_GS_BROADCASTSTATE:
                    msg = new pNetMsgPlayerBroadcastState();
                    break;
                case DefaultMessageIDs.ID_GS_EXITROOM_REQUEST:
                    msg = new pNetMsgExitRoomRequest();
                    break;
                case DefaultMessageIDs.ID_GS_EXIT_REQUEST:
                    msg = new pNetMsgExitRequest();
                    break;
                case DefaultMessageIDs.ID_GS_EXIT_RESPONE:
                    msg = new pNetMsgExitRespone();
                    break;
                case DefaultMessageIDs.ID_GS_MOREINFO_REQUEST:
                    msg = new pNetMsgMoreinfoRequest();
                    break;
                case DefaultMessageIDs.ID_GS_CHANGESEAT_REQUEST:
                    msg = new pNetMsgChangeSeatRequest();
                    break;
                case DefaultMessageIDs.ID_GS_CHANGESEAT_RESPONE:
                    msg = new pNetMsgChangeSeatRespone();
                    break;
                // Each rank kind here, match, PVE and privilege, decodes its response to its own
                // type. Any rank id without a case decodes as a bare pNetMessage.
                case DefaultMessageIDs.ID_GS_GETRANK_MATCH_RESPONSE:
                    msg = new pNetMsgMatchRankResponse();
                    break;
                case DefaultMessageIDs.ID_GS_GETRANK_PVE_RESPONSE:
                    msg = new pNetMsgPVERankResponse();
                    break;
                case DefaultMessageIDs.ID_GS_GETRANK_PRIVILEGE_RESPONSE:
                    msg = new pNetMsgTQRankResponse();
                    break;
                // The error response has its own type, so its payload is read by that type's
                // FromBytes rather than the base two-byte read.
                case DefaultMessageIDs.ID_ERROR_RESPONE:
                    msg = new pNetMsgErrorRespone();
                    break;


                //-----------------------------英雄-----------------------------------
                case DefaultMessageIDs.ID_HERO_CREATEREQUEST:
                    msg = new pNetMsgCreateHero();
                    break;
                case DefaultMessageIDs.ID_HERO_CREATERESPONE:
                    msg = new pNetMsgCreateHeroRespone();
                    break;
                case DefaultMessageIDs.ID_HERO_CHECKNAMEREQUEST:
                    msg = new pNetMsgCheckHeroNameRequest();
                    break;
                case DefaultMessageIDs.ID_HERO_CHECKNAMERESPONE:
                    msg = new pNetMsgCheckHeroNameRespone();
                    break;
                case DefaultMessageIDs.ID_HEROINFO_REQUEST:
                    msg = new pNetMsgHeroinfoRequest();
                    break;
                case DefaultMessageIDs.ID_HEROINFO_RESPONE:
                    msg = new pNetMsgHeroinfoRespone();
                    break;


                //-----------------------------士兵-----------------------------------
                case DefaultMessageIDs.ID_SOLDIER_LIST_REQUEST:
                    msg = new pNetMsgSoldierinfoRequest();
                    break;
                case DefaultMessageIDs.ID_SOLDIER_LIST_RESPONE:
                    msg = new pNetMsgSoldierinfoRespone();
                    break;
                // ID_XB_COMBINEREQUEST and ID_XB_COMBINERESPONE decode to the soldier-train types,
                // and the other XB ids map to cooldown and success-rate types. Find the decoder
                // for an id by its case here, not by matching words in the two names.
                case DefaultMessageIDs.ID_XB_COMBINEREQUEST:
                    msg = new pNetMsgSoldierTrainRequest();
                    break;
                case DefaultMessageIDs.ID_XB_COMBINERESPONE:
                    msg = new pNetMsgSoldierTrainRespone();
                    break;
                case DefaultMessageIDs.ID_XB_COOLDOWNTIMEREQUEST:
                    msg = new pNetMsgCooldownTimeRequest();
                    break;
                
                case DefaultMessageIDs.ID_XB_COOLDOWNTIMERESPONE:
                    msg = new pNetMsgCooldownTimeRespone();
                    break;
                case DefaultMessageIDs.ID_XB_REDUCECOOLDOWNREQUEST:
                    msg = new pNetMsgReduceCooldownTimeRequest();
                    break;
                case DefaultMessageIDs.ID_XB_REDUCECOOLDOWNRESPONE:
                    msg = new pNetMsgReduceCooldownTimeRespone();
                    break;
                // Skill reset and skill upgrade each have request and response types. The skill
                // ids use the SOLDIER prefix, while training and cooldown use XB.
                case DefaultMessageIDs.ID_SOLDIER_SKILL_RESET_REQUEST:
                    msg = new pNetMsgSkillResetRequest();
                    break;
                case DefaultMessageIDs.ID_SOLDIER_SKILL_RESET_RESPONE:
                    msg = new pNetMsgSkillResetRespone();
                    break;
                
                case DefaultMessageIDs.ID_SOLDIER_SKILL_UPGRADE_REQUEST:
                    msg = new pNetMsgSoldierSkillUpgradeRequest();
                    break;
                case DefaultMessageIDs.ID_SOLDIER_SKILL_UPGRADE_RESPONE:
                    msg = new pNetMsgSoldierSkillUpgradeRespone();
                    break;
                 
                
                case DefaultMessageIDs.ID_XB_SUCCESSRATERESPONE:
                    msg = new pNetMsgSuccessRateRespone();
                    break;


                // Reward request and response sit among the GS ids but decode to their own types
                // like any other case.
                case DefaultMessageIDs.ID_GS_REWARDREQUEST:
                    msg = new pNetMsgGetRewardRequest();
                    break;
                case DefaultMessageIDs.ID_GS_REWARDRESPONE:
                    msg = new pNetMsgGetRewardRespone();
                    break;
                // ID_PING_RESPONE and ID_PING_BROADCAST decode to two separate types.
                // ID_GS_PING_RESPONE, near the end of the switch, uses a third type,
                // pNetMsgPingResponeGlobalGameServer.
                case DefaultMessageIDs.ID_PING_RESPONE:
                    msg = new pNetMsgPingRespone();
                    break;
                case DefaultMessageIDs.ID_PING_BROADCAST:
                    msg = new pNetMsgPingBroadcast();
                    break;

                case DefaultMessageIDs.ID_GS_PLAYER_STATES:
                    msg = new pNetMsgPlayerStatesRespone();
                    break;
                case DefaultMessageIDs.ID_GS_KICKING_RESPONE:
                    msg = new pNetMsgKickingRespone();
                    break;


                



                // Chat-server login response. The chat request, chat response and event ids that
                // follow each have their own type.
                case DefaultMessageIDs.ID_CHAT_SERVER_LOGIN_RESPONE:
                    msg = new pNetMsgChatServerLoginRespone();
                    break;

                case DefaultMessageIDs.ID_CS_CHAT_REQUEST:
                    msg = new pNetMsgChatRequest();
                    break;
                case DefaultMessageIDs.ID_CS_CHAT_RESPONE:
                    msg = new pNetMsgChatRespone();
                    break;

                // Event submission: the request id carries the CS prefix and maps to
                // pNetSendEventRequest, and the response carries the SC prefix. Event notices
                // decode to a separate notice type.
                case DefaultMessageIDs.ID_CS_SUBMIT_EVENT_REQUEST:
                    msg = new pNetSendEventRequest();
                    break;

                case DefaultMessageIDs.ID_SC_SUBMIT_EVENT_RESPONE:
                    msg = new pNetMsgSubmitEventRespone();
                    break;

                case DefaultMessageIDs.ID_SC_EVENT_NOTICE_RESPONE:
                    msg = new pNetMsgEventNoticeRespone();
                    break;



                // ID_CS_CHAT_RESPONSE is a different enum member from ID_CS_CHAT_RESPONE above,
                // and it maps to a different type. Both labels compile only because their values
                // differ. Giving either one the other's value stops the build with a duplicate
                // case label.
                case DefaultMessageIDs.ID_CS_CHAT_RESPONSE:
                    msg = new pNetMsgBroadcastChatMsgReponse();
                    break;
                case DefaultMessageIDs.ID_CS_CHAT_STATECHANGEREQUEST:
                    msg = new pNetMsgChangeChatStateRequest();
                    break;
                case DefaultMessageIDs.ID_SC_CHAT_STATECHANGRESPNSE:
                    msg = new pNetMsgChangeChatStateResponse();
                    break;

                // Chat soldier query and ID_CS_USEDALABA each list both request and response ids,
                // so both directions decode to typed messages.
                case DefaultMessageIDs.ID_CS_CHAT_QUERYSOLDIER_REQUEST:
                    msg = new pNetMsgQueryChatSoldierRequest();
                    break;
                case DefaultMessageIDs.ID_CS_CHAT_QUERYSOLDIER_RESPONSE:
                    msg = new pNetMsgQueryChatSoldierResponse();
                    break;
                case DefaultMessageIDs.ID_CS_USEDALABA_REQUEST:
                    msg = new pNetMsgUseDalabaRequest();
                    break;
                case DefaultMessageIDs.ID_CS_USEDALABA_RESPONSE:
                    msg = new pNetMsgUseDalabaResponse();
                    break;

                // PVE barrier messages: the result, buy, start, info, count and last-config
                // responses each map to a distinct type. The player level-up response sits between
                // them.
                case DefaultMessageIDs.ID_ONLINEREWARD_RESPONE:
                    msg = new pNetMsgOnlineRewardRespone();
                    break;
                case DefaultMessageIDs.ID_PVE_BARRIERRESULT_RESPONE:
                    msg = new pNetMsgBarrierResultRespone();
                    break;
                case DefaultMessageIDs.ID_PVE_BUYBARRIER_RESPONE:
                    msg = new pNetMsgBuyBarrierRespone();
                    break;

                case DefaultMessageIDs.ID_PLAYER_LEVELUP_RESPONE:
                    msg = new pNetMsgPlayerLevelUpRespone();
                    break;

                case DefaultMessageIDs.ID_PVE_STARTBARRIER_RESPONE:
                    msg = new pNetMsgStartBarrierRespone();
                    break;

                case DefaultMessageIDs.ID_PVE_BARRIERINFO_RESPONE:
                    msg = new pNetMsgBarrierInfoRespone();
                    break;

                case DefaultMessageIDs.ID_PVE_QUERYBARRIERCOUNT_RESPONE:
                    msg = new pNetMsgQueryBarrierCountRespone();
                    break;


                case DefaultMessageIDs.ID_PVE_QUERYLASTCONFIG_RESPONE:
                    msg = new pNetMsgQueryLastConfigRespone();
                    break;


                // Item, recipe, compound and bag responses. ID_DJ_SATRT_COMPOUND_RESPONE and
                // ID_DJ_SATRT_MULTY_COMPOUND_RESPONE are separate ids with separate types, so
                // single and multiple compound starts are parsed differently.
                case DefaultMessageIDs.ID_DJ_GETUSERITEM_RESPONE:
                    msg = new pNetMsgGetUserItemRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_UPDATE_COMPOUND_CD_RESPONE:
                    msg = new pNetMsgUpdateCompoundCDRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_SUBMIT_RECIPE_RESPONE:
                    msg = new pNetMsgSubmitRecipeRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_SATRT_COMPOUND_RESPONE:
                    msg = new pNetMsgStartCompoundRespone();
                    break;

                case DefaultMessageIDs.ID_DJ_SATRT_MULTY_COMPOUND_RESPONE:
                    msg = new pNetMsgStartMultyCompoundRespone();
                    break;


                                       

                case DefaultMessageIDs.ID_DJ_GETUSER_RECIPE_RESPONE:
                    msg = new pNetMsgGetUserRecipeRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_UPGRADEBAGS_RESPONE:
                    msg = new pNetMsgUpgradeBagsRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_USEITEM_RESPONE:
                    msg = new pNetMsgUseItemRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_USESCROLL_RESPONE:
                    msg = new pNetMsgUseScrollRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_USEBOX_RESPONE:
                    msg = new pNetMsgUseBoxRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_SELLITEM_RESPONE:
                    msg = new pNetMsgSellItemRespone();
                    break;
                case DefaultMessageIDs.ID_DJ_CHANGEITEMPOS_RESPONE:
                    msg = new pNetMsgEchangeItemPosRespone();
                    break;
                
                // Deletion of items on timeout has its own SC-prefixed id, apart from the DJ item
                // ids above.
                case DefaultMessageIDs.ID_SC_DELITEMTIMEOUT_RESPONE:
                    msg = new pNetMsgDelItemOnTimeOutRespone();
                    break;

                case DefaultMessageIDs.ID_CHALLENGERANK_RESPONSE:
                    msg = new pNetChallengeRankRespone();
                    break;
                case DefaultMessageIDs.ID_SOLDIER_UPGRADE_RESPONE:
                    msg = new pNetMsgSoldierUpgradeRespone();
                    break;

                case DefaultMessageIDs.ID_SOLDIER_EVOLUTION_RESPONE:
                    msg = new pNetMsgSoldierEvolutionRespone();
                    break;

                // ID_DJ_USEITEM_REQUEST is a request id placed among responses. Because it has a
                // case, its bytes go through pNetMsgUseItemRequest.FromBytes, while
                // ID_DJ_USEITEM_RESPONE above uses pNetMsgUseItemRespone.
                case DefaultMessageIDs.ID_DJ_USEITEM_REQUEST:
                    msg = new pNetMsgUseItemRequest();
                    break;


                case DefaultMessageIDs.ID_DJ_GETUSERBONUSINFO_RESPONE:
                    msg = new pNetMsgGetUserBonusInfoRespone();
                    break;


                case DefaultMessageIDs.ID_SKIP_JUQING_RESPONE:
                    msg = new pNetMsgSkipJuqingRespone();
                    break;
                case DefaultMessageIDs.ID_SC_DEVICE_TOKEN_RESPONE:
                    msg = new pNetMsgDeviceTokenRespone();
                    break;
                case DefaultMessageIDs.ID_SURRENDER_RESPONE:
                    msg = new pNetMsgSurrenderRespone();
                    break;
                // No-input, player-leave and shutdown-countdown ids. ID_PLAYERLEAVE_RESPONE
                // decodes to pNetMsgPlayerEscapeRespone, and ID_GS_SHUTDOWN_SECOND_LEFT decodes to
                // pNetShutDownBroadcast.
                case DefaultMessageIDs.ID_NOIMPUT_RESPONE:
                    msg = new pNetMsgNoInputRespone();
                    break;
                case DefaultMessageIDs.ID_PLAYERLEAVE_RESPONE:
                    msg = new pNetMsgPlayerEscapeRespone();
                    break;
                case DefaultMessageIDs.ID_GS_SHUTDOWN_SECOND_LEFT:
                    msg = new pNetShutDownBroadcast();
                    break;

                case DefaultMessageIDs.ID_SOLDER_MARK_RESPONE:
                    msg = new pNetMsgMarkSoldierRespone();
                    break;
                case DefaultMessageIDs.ID_SC_GETTAVERNINFO_RESPONE:
                    msg = new pNetMsgGetTavernInfoRespone();
                    break;
                case DefaultMessageIDs.ID_SC_BUYTAVERNITEM_RESPONE:
                    msg = new pNetMsgBuyTavernItemRespone();
                    break;
                case DefaultMessageIDs.ID_OSSIFNO_RESPONE:
                    msg = new pNetMsgOSSRespone();
                    break;

                case DefaultMessageIDs.ID_SC_QUICKBUYZENGZHI_RESPONE:
                    msg = new pNetMsgQuickbuyZengZhiRespone();
                    break;

                // The three MAGIC ids decode to pNetMsgGiftListRespone, pNetMsgGiftUpgradeRespone
                // and pNetMsgMagicUnlockRespone. The stone fix, upgrade and list responses follow
                // with their own types.
                case DefaultMessageIDs.ID_MAGIC_LIST_RESPONE:
                    msg = new pNetMsgGiftListRespone();
                    break;
                case DefaultMessageIDs.ID_MAGIC_UPGRADE_RESPONE:
                    msg = new pNetMsgGiftUpgradeRespone();
                    break;
                case DefaultMessageIDs.ID_MAGIC_UNLOCK_RESPONE:
                    msg = new pNetMsgMagicUnlockRespone();
                    break;
                case DefaultMessageIDs.ID_STONE_FIX_RESPONE:
                    msg = new pNetMsgStoneFixRespone();
                    break;
                case DefaultMessageIDs.ID_STONE_UPGRADE_RESPONE:
                    msg = new pNetMsgStoneUpgradeRespone();
                    break;
                case DefaultMessageIDs.ID_STONE_LIST_RESPONE:
                    msg = new pNetMsgStoneListRespone();
                    break;

                // PVE and snipe game start and end each have separate response types. PVE start
                // and end do not share a type with the snipe ids.
                case DefaultMessageIDs.ID_PVE_START_GAME_RESPONE:
                    msg = new pNetMsgPVEStartGameRespone();
                    break;
                case DefaultMessageIDs.ID_PVE_END_GAME_RESPONE:
                    msg = new pNetMsgPVEEndGameRespone();
                    break;

                case DefaultMessageIDs.ID_SNIPE_START_GAME_RESPONE:
                    msg = new pNetMsgSnipeStartGameRespone();
                    break;
                case DefaultMessageIDs.ID_SNIPE_GAME_RESULT_RESPONE:
                    msg = new pNetMsgSnipeGameResultRespone();
                    break;

                case DefaultMessageIDs.ID_PVE_3STAR_REWARD_RESPONE:
                    msg = new pNetMsgPVE3StarRewardRespone();
                    break;

                case DefaultMessageIDs.ID_SC_CHEST_RELATIONSHIP_RESPONE:
                    msg = new pNetMsgChestRelationshipRespone();
                    break;

                // Five world boss responses, each decoded by its own type: info, own damage, HP,
                // battle start and result.
                case DefaultMessageIDs.ID_SC_WORLD_BOSS_INFO_RESPONE:
                    msg = new pNetMsgWorldBossInfoRespone();
                    break;
                case DefaultMessageIDs.ID_SC_WORLD_BOSS_MY_DEMAGE_RESPONE:
                    msg = new pNetMsgWorldBossMyDamageRespone();
                    break;
                case DefaultMessageIDs.ID_SC_WORLD_BOSS_HP_RESPONE:
                    msg = new pNetMsgWorldBossHPRespone();
                    break;
                case DefaultMessageIDs.ID_SC_WORLD_BOSS_START_BATTLE_RESPONE:
                    msg = new pNetMsgWorldBossStartBattleRespone();
                    break;
                case DefaultMessageIDs.ID_WORLD_BOSS_RESULT_RESPONE:
                    msg = new pNetMsgWorldBossResultRespone();
                    break;

                case DefaultMessageIDs.ID_PVE_PICK_CARD_RESPONE:
                    msg = new pNetMsgPVEPickCardRespone();
                    break;

                case DefaultMessageIDs.ID_PLAYER_LIMIT_RESPONE:
                    msg = new pNetMsgPlayerLimitRespone();
                    break;

                case DefaultMessageIDs.ID_PVE_LIST_RESPONE:
                    msg = new pNetMsgPVEUserListRespone();
                    break;

                case DefaultMessageIDs.ID_SET_BATTLE_CONF_RESPONE:
                    msg = new pNetMsgSetBattleConfRespone();
                    break;


                // Mall item list and purchase, the user item list, and ID_SC_RMB_BUY_ITEM each map
                // to a distinct response type.
                case DefaultMessageIDs.ID_MALL_GET_ITEM_LIST_RESPONE:
                    msg = new pNetMsgMallItemListRespone();
                    break;
                case DefaultMessageIDs.ID_MALL_BUY_ITEM_RESPONE:
                    msg = new pNetMsgMallItemBuyRespone();
                    break;
                case DefaultMessageIDs.ID_GET_USERITEM_RESPONE:
                    msg = new pNetMsgUserItemRespone();
                    break;

                case DefaultMessageIDs.ID_SC_RMB_BUY_ITEM:
                    msg = new pNetMsgRMBBuyRespone();
                    break;

                // Matching uses four ids and four types: the request, the response, a result
                // notify and a result commit.
                case DefaultMessageIDs.ID_GS_MATCH_REQUEST:
                    msg = new pNetMsgMatchRequest();
                    break;
                case DefaultMessageIDs.ID_GS_MATCH_RESPONE:
                    msg = new pNetMsgMatchRespone();
                    break;
                case DefaultMessageIDs.ID_GS_MATCH_RESULT_NOTIFY:
                    msg = new pNetMsgMatchResultNotify();
                    break;
                case DefaultMessageIDs.ID_GS_MATCH_RESULT_COMMIT:
                    msg = new pNetMsgMatchResultCommit();
                    break;

                case DefaultMessageIDs.ID_GS_PVP_PLAYER_LIST_REQUEST:
                    msg = new pNetMsgGetPlayerListRequest();
                    break;
                case DefaultMessageIDs.ID_GS_PVP_PLAYER_LIST_RESPONE:
                    msg = new pNetMsgGetPlayerListRespone();
                    break;

                case DefaultMessageIDs.ID_PVP_MATCH_ROBOT_RESPONE:
                    msg = new pNetMsgPvpRobotRespone();
                    break;

                // Game-server login lists both request and response, like the gateway login at the
                // top of the switch.
                case DefaultMessageIDs.ID_GS_LOGIN_REQUEST:
                    msg = new pNetMsgGameServerLoginRequest();
                    break;
                case DefaultMessageIDs.ID_GS_LOGIN_RESPONE:
                    msg = new pNetMsgGameServerLoginRespone();
                    break;

                case DefaultMessageIDs.ID_PLAYER_FIGHT_CAPACITY_NOTIFY:
                    msg = new pNetMsgFightCapacityRespone();
                    break;

                case DefaultMessageIDs.ID_CHAT_SEND_MSG_RESPONE:
                    msg = new pNetMsgChatBroadcastResponse();
                    break;

                case DefaultMessageIDs.ID_SC_CHANGE_NICKNAME_RESPONE:
                    msg = new pNetMsgChangeNickNameResponse();
                    break;

                case DefaultMessageIDs.ID_SC_CHANGE_HEADPIC_RESPONE:
                    msg = new pNetMsgChangeHeadPicResponse();
                    break;

                case DefaultMessageIDs.ID_SC_PVE_BILLBOARD_RESPONE:
                    msg = new pNetMsgPVEBillboardResponse();
                    break;

                case DefaultMessageIDs.ID_SC_SCORE_BILLBOARD_RESPONE:
                    msg = new pNetMsgScoreBillboardResponse();
                    break;

                case DefaultMessageIDs.ID_SC_NOTIFY_UPDATE:
                    msg = new pNetMsgNotifyUpdate();
                    break;

                case DefaultMessageIDs.ID_SC_GET_BATTLE_CONF_RESPONE:
                    msg = new pNetMsgGetBattleConfResponse();
                    break;

                case DefaultMessageIDs.ID_SC_SPEEDUP_INSTANCE_RESPONE:
                    msg = new pNetMsgSpeedUpInstanceResponse();
                    break;

                case DefaultMessageIDs.ID_SC_RESET_INSTANCE_TIMES_RESPONE:
                    msg = new pNetMsgResetInstanceTimesResponse();
                    break;

                // Global login, version check and account binding responses each have their own
                // decoder.
                case DefaultMessageIDs.ID_USER_LOGIN_RESPONE:
                    msg = new pNetMsgGlobalLoginRespone();
                    break;

                case DefaultMessageIDs.ID_VERSION_CHECK_RESPONE:
                    msg = new pNetMsgVersionCheckRespone();
                    break;

                case DefaultMessageIDs.ID_ACCOUNT_BIND_RESPONE:
                    msg = new pNetMsgAccountBindRespone();
                    break;

                case DefaultMessageIDs.ID_SC_POWER_REFRESH_RESPONE:
                    msg = new pNetMsgPowerRefreshRespone();
                    break;

                case DefaultMessageIDs.ID_SC_SAVETIMEOUT_RESPONE:
                    msg = new pNetMsgSaveTimeOutRespone();
                    break;

                case DefaultMessageIDs.ID_SC_POWER_SPRING_LEVELUP_RESPONE:
                    msg = new pNetMsgPowerSpringLevelupRespone();
                    break;

                case DefaultMessageIDs.ID_SC_POWER_ROB_NOTICE:
                    msg = new pNetMsgPowerRobNotice();
                    break;

                // Mail messages: send, process, new-mail, list, item and group-mail processing
                // each map to a separate response type.
                case DefaultMessageIDs.ID_SC_SENDMAIL_RESPONSE:
                    msg = new pNetMsgSendMailRespone();
                    break;

                case DefaultMessageIDs.ID_SC_PROCESSMAIL_RESPONSE:
                    msg = new pNetMsgProcessMailRespone();
                    break;

                case DefaultMessageIDs.ID_SC_NEWMAIL_RESPONSE:
                    msg = new pNetMsgNewMailRespone();
                    break;

                case DefaultMessageIDs.ID_SC_GETMAILLIST_RESPONSE:
                    msg = new pNetMsgGetMailRespone();
                    break;
                case DefaultMessageIDs.ID_SC_GETMAILITEM_RESPONSE:
                    msg = new pNetMsgGetMailItemRespone();
                    break;
                case DefaultMessageIDs.ID_SC_PROCESSGROUPMAIL_RESPONSE:
                    msg = new pNetMsgProcessGroupMailRespone();
                    break;

                // Equipment list, install, unload, strengthen, upgrade, sell and update are seven
                // ids with seven types. Selling items in bulk, opening chests and rank lists
                // follow.
                case DefaultMessageIDs.ID_SC_USER_EQUIPMENTS_RESPONE:
                    msg = new pNetMsgUserEquipmentListRespone();
                    break;

                case DefaultMessageIDs.ID_SC_INSTALL_EQUIPMENTS_RESPONE:
                    msg = new pNetMsgInstallEquipmentRespone();
                    break;

                case DefaultMessageIDs.ID_SC_UNLOAD_EQUIPMENTS_RESPONE:
                    msg = new pNetMsgUnloadEquipmentRespone();
                    break;

                case DefaultMessageIDs.ID_SC_STRENGTHEN_EQUIPMENTS_RESPONE:
                    msg = new pNetMsgStrengthenEquipmentRespone();
                    break;

                case DefaultMessageIDs.ID_SC_UPGRADE_EQUIPMENTS_RESPONE:
                    msg = new pNetMsgUpgradeEquipmentRespone();
                    break;

                case DefaultMessageIDs.ID_SC_SELL_EQUIPMENTS_RESPONE:
                    msg = new pNetMsgSellEquipmentRespone();
                    break;

                case DefaultMessageIDs.ID_SC_UPDATE_EQUIPMENTS_RESPONE:
                    msg = new pNetMsgUpdateEquipmentRespone();
                    break;

                case DefaultMessageIDs.ID_SC_SELL_ITEMS_RESPONE:
                    msg = new pNetMsgSellItemsRespone();
                    break;

                case DefaultMessageIDs.ID_SC_OPEN_CHEST_RESPONE:
                    msg = new pNetMsgOpenChestRespone();
                    break;

                case DefaultMessageIDs.ID_SC_RANK_LIST_RESPONE:
                    msg = new pNetMsgGetRankListRespone();
                    break;

                case DefaultMessageIDs.ID_SC_USER_RANK_INFO_RESPONE:
                    msg = new pNetMsgGetUserRankPosRespone();
                    break;

                case DefaultMessageIDs.ID_SC_RANK_LIST_UNLOCK_MOUDLE_RESPONE:
                    msg = new pNetMsgGetRankListUnlockMoudleRespone();
                    break;

                case DefaultMessageIDs.ID_SC_DAILY_FIRST_RECHARGE_RESPONE:
                    msg = new pNetMsgDailyFirstRechargeRespone();
                    break;

                case DefaultMessageIDs.ID_SC_DAILY_FIRST_RECHARGE_REWARD_RESPONE:
                    msg = new pNetMsgDailyFirstRechargeRewardRespone();
                    break;

                case DefaultMessageIDs.ID_SC_ANNOUNCE_LIST_RESPONE:
                    msg = new pNetMsgGetAnnounceListRespone();
                    break;

                // The login-from-another-place notify has its own type. It is followed by the
                // three offline challenge ids for target, begin and result.
                case DefaultMessageIDs.ID_SC_LOGIN_OTHER_PLACE_NOTIFY:
                    msg = new pNetMsgLoginOtherPlaceNotify();
                    break;

                case DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_TARGET_RESPONE:
                    msg = new pNetMsgOfflineChallengeTargetRespone();
                    break;
                case DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_BEGIN_RESPONE:
                    msg = new pNetMsgOfflineChallengeBeginRespone();
                    break;
                case DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_RESULT_RESPONE:
                    msg = new pNetMsgOfflineChallengeResultRespone();
                    break;

                // Social list, apply, apply notify, delete, handle, visit, invite and share-code
                // responses, then friend messages and recommendations. Each id maps to its own
                // type.
                case DefaultMessageIDs.ID_SC_SOCIAL_LIST_RESPONE:
                    msg = new pNetMsgGetSocialListRespone();
                    break;

                case DefaultMessageIDs.ID_SC_SUBMIT_SOCIAL_APPLY_RESPONE:
                    msg = new pNetMsgSubmitSocialApplyRespone();
                    break;
                case DefaultMessageIDs.ID_SC_SUBMIT_SOCIAL_APPLY_NOTIFY:
                    msg = new pNetMsgSubmitSocialApplyNotify();
                    break;

                case DefaultMessageIDs.ID_SC_DELETE_SOCIAL_RELATION_RESPONE:
                    msg = new pNetMsgDeleteSocialRelationRespone();
                    break;

                case DefaultMessageIDs.ID_SC_HANDLE_SOCIAL_APPLY_RESPONE:
                    msg = new pNetMsgHandleSocialApplyRespone();
                    break;
                case DefaultMessageIDs.ID_SC_VISIT_FRIEND_RESPONE:
                    msg = new pNetMsgVisitFriendRespone();
                    break;

                case DefaultMessageIDs.ID_SC_CODE_INVITE_RESPONE:
                    msg = new pNetMsgCodeInviteRespone();
                    break;
                case DefaultMessageIDs.ID_SC_SET_SHARE_CODE_RESPONE:
                    msg = new pNetMsgCodeShareRespone();
                    break;

                case DefaultMessageIDs.ID_SC_FRIEND_MSG_RESPONE:
                    msg = new pNetMsgFriendMessageRespone();
                    break;

                case DefaultMessageIDs.ID_SC_FRIEND_RECOMMEND_RESPONE:
                    msg = new pNetMsgFriendRecommendRespone();
                    break;

                case DefaultMessageIDs.ID_SC_QUEST_RETRIEVE_RESPONE:
                    msg = new pNetMsgRetrieveQuestRespone();
                    break;

                // ID_CS_QUEST_COMPLETE_RESPONE uses the CS prefix, unlike the SC quest ids around
                // it. The case still matches by the enum value, whatever the prefix.
                case DefaultMessageIDs.ID_CS_QUEST_COMPLETE_RESPONE:
                    msg = new pNetMsgCompleteQuestRespone();
                    break;

                case DefaultMessageIDs.ID_SC_QUEST_UPDATE_RESPONE:
                    msg = new pNetMsgUpdateQuestRespone();
                    break;

                case DefaultMessageIDs.ID_SC_QUEST_ACCEPT_RESPONE:
                    msg = new pNetMsgAcceptQuestRespone();
                    break;

                case DefaultMessageIDs.ID_SC_UNSEAL_TOTEM_RESPONE:
                    msg = new pNetMsgUnsealTotemRespone();
                    break;

                case DefaultMessageIDs.ID_SC_STORY_STEP_RESPONE:
                    msg = new pNetMsgStoryStepRespone();
                    break;

                case DefaultMessageIDs.ID_SC_TUTORIAL_STEP_RESPONE:
                    msg = new pNetMsgTutorialStepRespone();
                    break;

                // The PVP game end and won't-start ids come from the GS range and decode to
                // separate types.
                case DefaultMessageIDs.ID_SC_GS_PVP_GAME_END_RESPONE:
                    msg = new pNetMsgGSPVPGameEndRespone();
                    break;
                case DefaultMessageIDs.ID_SC_GS_PVP_GAME_WONT_START:
                    msg = new pNetMsgGSPVPGameWontStartRespone();
                    break;

                case DefaultMessageIDs.ID_CS_CONTINUOUS_WIN_REWARD_RESPONE:
                    msg = new pNetMsgContinuousWinRewardRespone();
                    break;
                // Connection-broken and chat-broken ids are decoded here like any other message
                // and return their own types.
                case DefaultMessageIDs.ID_SC_CONNECT_BROKEN:
                    msg = new pNetMsgConnectionBroken();
                    break;

                case DefaultMessageIDs.ID_SC_CHAT_BROKEN:
                    msg = new pNetMsgChatBroken();
                    break;

                case DefaultMessageIDs.ID_SC_VIP_LEVELUP_RESPONE:
                    msg = new pNetMsgVIPLevelUpRespone();
                    break;

                // Sign-in, sign rewards, daily login reward list and daily reward claim are four
                // ids with four types.
                case DefaultMessageIDs.ID_SC_SIGN_RESPONE:
                    msg = new pNetMsgSignRespone();
                    break;
                case DefaultMessageIDs.ID_SC_SIGN_REWARDS_RESPONE:
                    msg = new pNetMsgSignRewardListRespone();
                    break;

                case DefaultMessageIDs.ID_SC_DAILY_LOGIN_REWARD_LIST_RESPONE:
                    msg = new pNetMsgDailyLoginRewardListRespone();
                    break;

                case DefaultMessageIDs.ID_SC_GET_DAILY_LOGIN_REWARD_RESPONE:
                    msg = new pNetMsgGetDailyRewardRespone();
                    break;

                case DefaultMessageIDs.ID_SC_REFRESH_STRENGTH_RESPONE:
                    msg = new pNetMsgRefreshStrengthRespone();
                    break;

                case DefaultMessageIDs.ID_SC_FARM_RESPONE:
                    msg = new pNetMsgFarmRespone();
                    break;

                case DefaultMessageIDs.ID_SC_BUY_STRENGTH_RESPONE:
                    msg = new pNetMsgBuyStrengthRespone();
                    break;

                case DefaultMessageIDs.ID_SC_BUY_PROTECT_TIME_RESPONE:
                    msg = new pNetMsgBuyProtectTimeRespone();
                    break;

                case DefaultMessageIDs.ID_SC_SERVER_CONFIG_RESPONE:
                    msg = new pNetMsgServerConfigRespone();
                    break;

                case DefaultMessageIDs.ID_MODULE_STATE_CHANGE_RESPONE:
                    msg = new pNetModuleStateChangeRespone();
                    break;

                case DefaultMessageIDs.ID_SC_FAST_BUY_GOLD_RESPONE:
                    msg = new pNetMsgFastBuyGoldRespone();
                    break;

                case DefaultMessageIDs.ID_SC_GET_GIFT_BAG_RESPONE:
                    msg = new pNetMsgGetGiftBagRespone();
                    break;

                // Recruit, recruit info, soul recruit, soul shop refresh and ten-card responses,
                // each with its own decoder.
                case DefaultMessageIDs.ID_SC_RECRUIT_RESPONE:
                    msg = new pNetMsgRecruitRespone();
                    break;

                case DefaultMessageIDs.ID_SC_RECRUIT_INFO_RESPONE:
                    msg = new pNetMsgRecruitInfoRespone();
                    break;

                case DefaultMessageIDs.ID_SC_SOUL_RECRUIT_RESPONE:
                    msg = new pNetMsgSoulRecruitRespone();
                    break;

                case DefaultMessageIDs.ID_SC_REFRESH_SOULSHOP_RESPONE:
                    msg = new pNetMsgRefreshSoulShopRespone();
                    break;

                case DefaultMessageIDs.ID_SC_TENCARD_RESPONE:
                    msg = new pNetMsgTenCardRespone();
                    break;

                case DefaultMessageIDs.ID_SC_EXCHANGE_GIFT_RESPONE:
                    msg = new pNetMsgExchangeGiftRespone();
                    break;

                case DefaultMessageIDs.ID_SC_GET_ORDERID_RESPONE:
                    msg = new pNetMsgGetOrderIDRespone();
                    break;

                // Credit-add has two notify ids: ID_SC_CREDIT_ADD_NOTIFY_APPID has its own type,
                // separate from the plain notify.
                case DefaultMessageIDs.ID_SC_CREDIT_ADD_NOTIFY:
                    msg = new pNetMsgCreditAddNotify();
                    break;

                case DefaultMessageIDs.ID_SC_CREDIT_ADD_NOTIFY_APPID:
                    msg = new pNetMsgCreditAddAPPIDNotify();
                    break;

                // Qualifying messages: top ten, challengeable list and its refresh, challenge,
                // rank player info, challenge result, info, reward and buying times. Each id maps
                // to a distinct type.
                case DefaultMessageIDs.ID_SC_QUALIFYING_TOPTEN_RESPONE:
                    msg = new pNetMsgQualifyingTopTenRespone();
                    break;

                case DefaultMessageIDs.ID_SC_CAN_CHALLENGE_RESPONE:
                    msg = new pNetMsgQualifyingCanChallengeRespone();
                    break;
                case DefaultMessageIDs.ID_SC_REFRESH_CAN_CHALLENGE_RESPONE:
                    msg = new pNetMsgQualifyingRefreshCanChallengeRespone();
                    break;
                case DefaultMessageIDs.ID_SC_QUALIFYING_CHALLENGE_RESPONE:
                    msg = new pNetMsgQualifyingChallengeRespone();
                    break;
                case DefaultMessageIDs.ID_SC_RANK_PLAYER_INFO_RESPONE:
                    msg = new pNetMsgRankPlayerInfoRespone();
                    break;
                case DefaultMessageIDs.ID_SC_QUALIFYING_CHALLENGE_RESULT_RESPONE:
                    msg = new pNetMsgQualifyingChallengeResultRespone();
                    break;
                case DefaultMessageIDs.ID_SC_QUALIFYING_INFO_RESPONE:
                    msg = new pNetMsgQualifyingInfoRespone();
                    break;

                case DefaultMessageIDs.ID_SC_QUALIFYING_REWARD_RESPONE:
                    msg = new pNetMsgQualifyingRewardRespone();
                    break;

                case DefaultMessageIDs.ID_SC_QUALIFYING_TIMES_BUY_RESPONE:
                    msg = new pNetMsgQualifyingTimesBuyRespone();
                    break;

                // Purchase verification responses per store. App Store has separate sync and async
                // ids, and Google Play, Tstore and Naver each have their own type.
                case DefaultMessageIDs.ID_SC_APPSTORE_VERIFY_RESPONE:
                    msg = new pNetMsgAppStoreVerifyRespone();
                    break;

                case DefaultMessageIDs.ID_SC_APPSTORE_ASYN_VERIFY_RESPONE:
                    msg = new pNetMsgAppStoreAsynVerifyRespone();
                    break;

                case DefaultMessageIDs.ID_SC_GOOGLEPLAY_ASYN_VERIFY_RESPONE:
                    msg = new pNetMsgGooglePlayAsynVerifyRespone();
                    break;

                case DefaultMessageIDs.ID_SC_TSTORE_VERIFY_RESPONE:
                    msg = new pNetMsgTstoreVerifyRespone();
                    break;

                case DefaultMessageIDs.ID_SC_NAVER_VERIFY_RESPONE:
                    msg = new pNetMsgNaverVerifyRespone();
                    break;

                // System notifies from ID_SC_SYSTEM_NOTIFY_FORM_OSS and the drop-message notify
                // decode to separate types.
                case DefaultMessageIDs.ID_SC_SYSTEM_NOTIFY_FORM_OSS:
                    msg = new pNetMsgSystemNotifyFromOSSRespone();
                    break;

                case DefaultMessageIDs.ID_SC_SYSTEM_NOTIFY_DROP_MSG:
                    msg = new pNetMsgSystemNotifyDropMsg();
                    break;

                case DefaultMessageIDs.ID_SC_RECONNECT_SOCKET_RESPONE:
                    msg = new pNetMsgReconnectSocketRespone();
                    break;

                case DefaultMessageIDs.ID_SC_LOG_EXCEPTION_RESPONE:
                    msg = new pNetMsgLogExceptionRespone();
                    break;

                case DefaultMessageIDs.ID_SC_OUTPUT_ACTIVITIES_RESPONSE:
                    msg = new pNetOutputActivitiesRespone();
                    break;
                case DefaultMessageIDs.ID_CONSUME_INFO_RESPONE:
                    msg = new pNetMsgConsumeInfoRespone();
                    break;

                case DefaultMessageIDs.ID_CONSUME_GIFT_INFO_RESPONE:
                    msg = new pNetMsgConsumeGiftInfoRespone();
                    break;
                case DefaultMessageIDs.ID_GET_CONSUME_GIFT_RESPONE:
                    msg = new pNetMsgGetConsumeGiftRespone();
                    break;
                case DefaultMessageIDs.ID_SOLDIER_IMMO_RESPONE:
                    msg = new pNetMsgSoldierImmoRespone();
                    break;

                // Instance info, detail, user info, battle array, start and result responses. The
                // blank lines inside the detail case do not change its behaviour.
                case DefaultMessageIDs.ID_INSTANCE_INFO_RESPONE:
                    msg = new pNetMsgInstanceInfoRespone();
                    break;

                case DefaultMessageIDs.ID_INSTANCE_DETIAL_INFO_RESPONE:

                    msg = new pNetMsgInstanceDetialInfoRespone();

                    break;
                case DefaultMessageIDs.ID_INSTANCE_USER_INFO_RESPONE:
                    msg = new pNetMsgUserInstanceInfoRespone();
                    break;

                case DefaultMessageIDs.ID_INSTANCE_SET_BATTLE_ARRAY_RESPONE:
                    msg = new pNetMsgInstanceSetBattleArrayRespone();
                    break;

                case DefaultMessageIDs.ID_INSTANCE_START_RESPONE:
                    msg = new pNetMsgInstanceStartRespone();
                    break;

                case DefaultMessageIDs.ID_INSTANCE_RESULT_RESPONE:
                    msg = new pNetMsgInstanceResultRespone();
                    break;

                case DefaultMessageIDs.ID_FRIEND_INTER_RESPONE:
                    msg = new pNetMsgFriendInterRespone();
                    break;
                case DefaultMessageIDs.ID_PRESENTED_STRENGTH_RESPONE:
                    msg = new pNetMsgPresentedStrengthRespone();
                    break;

                case DefaultMessageIDs.ID_VITACT_RESPONE:
                    msg = new pNetMsgVitActRespone();
                    break;

                case DefaultMessageIDs.ID_VITACTGET_RESPONE:
                    msg = new pNetMsgVitActGetRespone();
                    break;

                case DefaultMessageIDs.ID_BUY_STAR_STONE_RESPONE:
                    msg = new pNetMsgBuyStarStoneRespone();
                    break;

                // Damage reward and the two level reward ids. Both level reward types end in
                // Respones, and so does pNetMsgURLRespones further down.
                case DefaultMessageIDs.ID_GET_DAMAGE_REWARD_RESPONE:
                    msg = new pNetMsgGetDamageRewardRespone();
                    break;
                case DefaultMessageIDs.ID_LEVEL_REWARD_INFO_RESPONE:
                    msg = new pNetMsgLevelRewardInfoRespones();
                    break;

                case DefaultMessageIDs.ID_LEVEL_REWARD_RESPONE:
                    msg = new pNetMsgLevelRewardRespones();
                    break;

                // Map and instance farm ids map to the types spelled with Fram, as written. The
                // reward-again id has its own type.
                case DefaultMessageIDs.ID_MAP_LEVEL_FARM_INFO_RESPONE:
                    msg = new pNetMsgMapFramInfoRespone();
                    break;
                case DefaultMessageIDs.ID_MAP_LEVEL_FARM_RESULT_RESPONE:
                    msg = new pNetMsgMapFramResultRespone();
                    break;
                case DefaultMessageIDs.ID_MAP_FARM_GET_REWARD_AGAIN_RESPONE:
                    msg = new pNetMsgMapFramGetRewardRespone();
                    break;
                case DefaultMessageIDs.ID_INSTANCE_FARM_RESULT_RESPONE:
                    msg = new pNetMsgInstanceFramResultRespone();
                    break;
                case DefaultMessageIDs.ID_INSTANCE_FARM_INFO_RESPONE:
                    msg = new pNetMsgInstanceFramInfoRespone();
                    break;
                case DefaultMessageIDs.ID_SC_URL_RESPONES:
                    msg = new pNetMsgURLRespones();
                    break;

                case DefaultMessageIDs.ID_GS_PING_RESPONE:
                    msg = new pNetMsgPingResponeGlobalGameServer();
                    break;

                // Fallback for any id without a case: a base pNetMessage. Its FromBytes reads only
                // the 2-byte id and its Length is 2, so an unknown message's body is never parsed.
                // A new message type needs its own case above; without one, its data decodes in
                // this bare form without any error.
                default:
                    msg = new pNetMessage();
                    break;

            }

            // Never null, because every path, default included, assigns msg before reaching the
            // return.
            return msg;
        }
       
    }
}
