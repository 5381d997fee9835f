/*
 * NetEvent is the base for game network messages. It carries a message id, two millisecond times,
 * sender and receiver seats and an async flag. It writes and reads this fixed header in one of two
 * ways: through a BitStream passed as options, or as raw bytes on a MemoryStream. A static factory
 * turns a numeric id into the matching subclass, falling back to a plain NetEvent with id 40000
 * for ids it does not list. On the BitStream path the id is written by Serialize but not read by
 * Deserialize, so the reader must take it first with GetMsgIdFromBitstream.
 */
using System;
using System.IO;
using UnityEngine;
using PNet;

public class NetEvent : pNetMessage
{
    /// <summary>
    /// Not part of either serialized layout; it is kept only in memory.
    /// </summary>
    public IPNetPlayer endPlayer;
    public int timeSendMS;
    public int timeMS;
	public byte sendSeat;
	public byte recvSeat;
    public byte asyncFlag;
    /// <summary>
    /// Protected, so outside code gets instances from CreateNetEvent or from subclasses.
    /// </summary>
    protected NetEvent() { }
    protected NetEvent(int id)
    {
        msgId = id;
    }

    public delegate bool EventHandler(NetEvent evt);

    public enum NetEventType
    {
        /// <summary>
        /// Reuses the numeric value of ID_SOLIDER_KILL, so this enum and NetEventIDs stay
        /// interchangeable through casts.
        /// </summary>
        SoldierKill = (int)NetEventIDs.ID_SOLIDER_KILL,
    }

    /// <summary>
    /// Reads only the leading id, leaving the stream at the header fields that Deserialize expects
    /// next.
    /// </summary>
    public static int GetMsgIdFromBitstream(BitStream stream)
    {
        short id = 0;
        stream.Serialize(ref id);
        // The cast to ushort keeps ids above 32767 positive: a wire short of -25536 comes back as
        // 40000.
        int msgId = (ushort)id;
        return msgId;
    }

    public virtual void Serialize(pNetStream stream, object options)
    {
        // A non-null options value selects the BitStream path, and the stream argument is then
        // ignored. Otherwise stream must be a MemoryStream, or the cast throws.
        if (options != null)
        {
            BitStream bStream = (BitStream)options;
            short id = (short)msgId;
            bStream.Serialize(ref id);

            bStream.Serialize(ref timeSendMS);
            bStream.Serialize(ref timeMS);
			// The byte fields go through the char overload of BitStream.Serialize, and Deserialize
			// reads them back the same way.
			char ss = (char)sendSeat;
			bStream.Serialize(ref ss);
			ss = (char)recvSeat;
			bStream.Serialize(ref ss);
			ss = (char)asyncFlag;
            bStream.Serialize(ref ss);
        }
        else
        {
            MemoryStream ms = (MemoryStream)stream;
            // Writes only the first two bytes of base.ToBytes() as the id prefix. The raw layout
            // is 2 + 4 + 4 + 1 + 1 + 1 = 13 bytes.
            ms.Write(base.ToBytes(), 0, 2);

            // BitConverter uses the machine's byte order, so both ends must share it.
            ms.Write(BitConverter.GetBytes(timeSendMS), 0, 4);
            ms.Write(BitConverter.GetBytes(timeMS), 0, 4);
            ms.WriteByte(sendSeat);
            ms.WriteByte(recvSeat);
            ms.WriteByte(asyncFlag);
		}
    }

    public virtual void Deserialize(pNetStream stream, object options)
    {
        if (options != null)
        {
            BitStream bStream = (BitStream)options;

            // No id is read here, unlike the MemoryStream branch, because the id has already been
            // consumed from the BitStream.
            bStream.Serialize(ref timeSendMS);
            bStream.Serialize(ref timeMS);

			char ss = '\0';
			bStream.Serialize(ref ss);
            sendSeat = (byte)ss;
			bStream.Serialize(ref ss);
			recvSeat = (byte)ss;
            bStream.Serialize(ref ss);
            asyncFlag = (byte)ss;
        }
        else
        {
            // One 8-byte scratch buffer serves every field; only its first 2 or 4 bytes are used
            // each time.
            byte[] bytes = new byte[8];
            MemoryStream ms = (MemoryStream)stream;

            ms.Read(bytes, 0, 2);
            msgId = BitConverter.ToUInt16(bytes, 0);

            ms.Read(bytes, 0, 4);
            // The unsigned read is cast back to int, keeping the bit pattern, so values above
            // int.MaxValue become negative.
            timeSendMS = (int)BitConverter.ToUInt32(bytes, 0);

            ms.Read(bytes, 0, 4);
            timeMS = (int)BitConverter.ToUInt32(bytes, 0);
			// At end of stream ReadByte returns -1, which this cast turns into 255.
			sendSeat = (byte)ms.ReadByte();
			recvSeat = (byte)ms.ReadByte();
			asyncFlag = (byte)ms.ReadByte();

			bytes = null;
        }
    }

    public int nID
    {
        get { return msgId; }
    }

    static bool isrec = false;
    /// <summary>
    /// Stores IsRec in the shared static field, then builds the event through the single-argument
    /// overload.
    /// </summary>
    static public NetEvent CreateNetEvent(int id, bool IsRec)
	{
        isrec = IsRec;
        return CreateNetEvent(id);
    }

    static public NetEvent CreateNetEvent(int id)
    {
        NetEvent ev = null;

        isrec = false;

        // Subclasses are built with parameterless constructors. Any id not listed here yields a
        // plain NetEvent whose msgId is 40000, not the requested id.
        switch ((NetEventIDs)id)
        {
            case NetEventIDs.ID_TIME_PIECE: ev = new NetEventTimePiece(); break;

            case NetEventIDs.ID_TIMESYNC:
                ev = new NetEventTimesync();
                break;
            case NetEventIDs.ID_LOADCOMPLETE:
                ev = new NetEventLoadComplete();
                break;
            case NetEventIDs.ID_LOADSTEP:
                ev = new NetEventLoadStep();
                break;
            case NetEventIDs.ID_PAUSE:
                ev = new NetEventPause();
                break;
            case NetEventIDs.ID_STARTPLAYING:
                ev = new NetEventStartPlaying();
                break;
            case NetEventIDs.ID_ENDPLAYING:
                ev = new NetEventEndPlaying();
                break;
            case NetEventIDs.ID_GAME_PRODUCE_SOL:
                ev = new NetEventGameProduceSoldier();
                break;
            case NetEventIDs.ID_GAME_SKILLPLAY:
                ev = new NetEventGameSkillPlay();
                break;
			case NetEventIDs.ID_PLAYERCONF:
				ev = new NetEventPlayerConf();
				break;
            case NetEventIDs.ID_COMPAREDATA:
                ev = new NetEventCompareData();
                break;
			case NetEventIDs.ID_RESETALLSOLDIER:
				ev = new NetEventResetAllSoldier();
				break;
			case NetEventIDs.ID_ASYNCMESSAGE:
				ev = new NetEventAsyncMessage();
				break;
			case NetEventIDs.ID_RESETASYNCMESSAGE:
				ev = new NetEventResetAsyncMessage();
				break;
			case NetEventIDs.ID_GAME_ROADSIGN:
				ev = new NetEventRoadSignMessage();
				break;
			case NetEventIDs.ID_HQDIE:
				ev = new NetEventHQDieMessage();
				break;
			case NetEventIDs.ID_HQDIEACTION:
				ev = new NetEventHQDieActionMessage();
				break;
			case NetEventIDs.ID_INGAME_GROWUP:
				ev = new NetEventInGameGrowUpMessage();
				break;
			case NetEventIDs.ID_EXCHANGE_RESOURCE:
				ev = new NetEventExchangeResourceMessage();
				break;
			case NetEventIDs.ID_ENDPLAYINGOUTOFTIME:
				ev = new NetEventEndPlayingOutOfTime();
				break;
			case NetEventIDs.ID_SEC_TIMESYNC:
				ev = new NetEventSecTimeOfServer();
				break;
            case NetEventIDs.ID_SURREND_REQUEST:
                ev = new NetEventSurrendRequestMessage();
                break;
            case NetEventIDs.ID_SURREND_ACTION:
                ev = new NetEventSurrendActionMessage();
                break;
            case NetEventIDs.ID_REQ_GAME_END:
                ev = new NetEventReqGameEnd();
                break;
			case NetEventIDs.ID_SOLIDER_KILL:
				ev = new NetEventSoldierKillMessage();
				break;
			case NetEventIDs.ID_TRAP_CREATE:
				ev = new NetEventTrapCreate();
				break;
			default:
                {
                    ev = new NetEvent(40000);
                }
                break;
        }
        return ev;
    }
}
