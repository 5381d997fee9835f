/*
 * Packs a full reset snapshot into one CommnResetSoldier message. A header of timeSync,
 * m_SyncFlag, m_iSeed and m_seqeunce comes first, then five counted blocks (m_iHQCount, m_Count,
 * m_SPCount, m_NDCount, m_JNCount) and two fixed int tables of 44 and 18 entries. Each block is
 * stored as parallel arrays, one per field, where index i across them forms record i. Serialize
 * sends from arrays the caller has filled, and Deserialize replaces every array with a new one
 * sized by the count it just read. All four branches must keep one field order and type, since the
 * receiver places each value only by its position.
 */
using System;
using UnityEngine;



public class NetEventResetAllSoldier : NetEvent
{
    /// <summary>
    /// timeSync and m_iSeed start at -1, while m_SyncFlag and m_seqeunce start at 0; these four go
    /// out before any block in both paths.
    /// </summary>
    public int timeSync = -1;
    /// <summary>
    /// Held as a byte; the BitStream path sends it as a char, and the pNetStream path sends it as a
    /// single byte through WriteByte and ReadByte.
    /// </summary>
    public byte m_SyncFlag;

    public int m_iSeed = -1;
    public int m_seqeunce;
    /// <summary>
    /// Record count of the first block; Serialize needs each of the eleven HQ arrays, m_iHQParty
    /// through m_InGameGrowUpSlot_4 plus m_iHQGold, m_iHQBlood and m_iHQMagic, to hold at least
    /// this many entries.
    /// </summary>
    public int m_iHQCount;
    public int[] m_iHQParty;
    public int[] m_iHQSeat;
    public int[] m_InGameMorale;
    public int[] m_InGameGrowUpSlot_0;
    public int[] m_InGameGrowUpSlot_1;
    public int[] m_InGameGrowUpSlot_2;
    public int[] m_InGameGrowUpSlot_3;
    public int[] m_InGameGrowUpSlot_4;

    public int[] m_iHQGold;
    public int[] m_iHQBlood;
    public int[] m_iHQMagic;
    /// <summary>
    /// Record count of the second block, with fifteen values per record: ints, one bool (m_isNPC)
    /// and four floats (m_heigth, m_dirX, m_dirY, m_dirZ).
    /// </summary>
    public int m_Count;
    public int[] m_iSoldierID;
    public int[] m_iSeqeunceID;
    public bool[] m_isNPC;
    public int[] m_iParty;
    public int[] m_iSeat;
    public int[] m_iCrossLineX;
    public int[] m_iCrossLineY;
    public float[] m_heigth;
    public int[] m_iBlood;
    public float[] m_dirX;
    public float[] m_dirY;
    public float[] m_dirZ;
    public int[] m_CurrentNodeID;
    public int[] m_NextNodeID;
    public int[] m_AfterNextNodeID;

    /// <summary>
    /// Record count of the third block, with seven values per record including two bools, m_isStop
    /// and m_isOccupied; m_iOccupyParty and m_iOccupyingParty are separate arrays and both are
    /// sent.
    /// </summary>
    public int m_SPCount;
    public int[] m_UID;
    public int[] m_ID;
    public bool[] m_isStop;
    public bool[] m_isOccupied;
    public int[] m_iOccupyParty;
    public int[] m_OccupyingTimer;
    public int[] m_iOccupyingParty;

    /// <summary>
    /// Record count of the fourth block: m_NDID plus m_Dir0 to m_Dir5, seven ints per record.
    /// </summary>
    public int m_NDCount;
    public int[] m_NDID;
    public int[] m_Dir0;
    public int[] m_Dir1;
    public int[] m_Dir2;
    public int[] m_Dir3;
    public int[] m_Dir4;
    public int[] m_Dir5;
    /// <summary>
    /// Not tied to any count: both Serialize paths send exactly 44 entries, so the array needs at
    /// least 44 elements before sending, and Deserialize always replaces it with a new 44-element
    /// array.
    /// </summary>
    public int[] m_CDTime;

    /// <summary>
    /// Record count of the fifth block, with eight ints per record.
    /// </summary>
    public int m_JNCount;
    public int[] m_iJNSeat;
    public int[] m_iJNParty;
    public int[] m_iJineng;
    public int[] m_iItemInfoID;
    public int[] m_iButtonID;
    public int[] m_vPositionX;
    public int[] m_vPositionZ;

    /// <summary>
    /// Belongs to each m_JNCount record even though it is declared apart from the others; it is the
    /// last value in every record.
    /// </summary>
    public int[] m_iJNSoldierID;
    /// <summary>
    /// Fixed table of 18 entries with no count, sent after the m_JNCount block as the last values
    /// of the message.
    /// </summary>
    public int[] m_iDaojuUsed;

    public NetEventResetAllSoldier()
    {
        // Every instance, whether built to send or to receive into, carries CommnResetSoldier as
        // its message id.
        msgId = (int)NetMessage2.CommnResetSoldier;
    }

    /// <summary>
    /// Sends the header, then the blocks in this order: m_iHQCount, m_Count, m_SPCount, m_NDCount,
    /// the m_CDTime table, m_JNCount and finally m_iDaojuUsed. Each array of a block must hold at
    /// least as many entries as its count. A shorter array throws IndexOutOfRangeException partway
    /// through, and a null one with a positive count throws NullReferenceException. With a count of
    /// zero only the count is sent and that block's arrays are never touched, so they may be null.
    /// </summary>
    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        // Base fields come first and Deserialize consumes them first, so nothing of this class may
        // be sent before this call.
        base.Serialize(stream, options);

        // A non-null options must be a BitStream or the cast throws InvalidCastException. Values
        // then go through BitStream.Serialize by ref, which is why array elements are passed as,
        // for example, ref m_iHQParty[i].
        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref timeSync);
            // Only a char local is passed, so this path never changes the field; a flag of 3 goes
            // out as the char with code 3.
            char c = (char)m_SyncFlag;
            BitStream.Serialize(ref c);
            BitStream.Serialize(ref m_iSeed);
            BitStream.Serialize(ref m_seqeunce);
            BitStream.Serialize(ref m_iHQCount);

            // Record-major order: all eleven values of record i go out before any of record i+1.
            // With m_iHQCount = 2 the stream gets the count and then 22 ints. These are party,
            // seat, gold, blood, magic, morale and slots 0 to 4 for the first record, then the
            // same for the second.
            for (int i = 0; i < m_iHQCount; i++)
            {
                BitStream.Serialize(ref m_iHQParty[i]);
                BitStream.Serialize(ref m_iHQSeat[i]);
                BitStream.Serialize(ref m_iHQGold[i]);
                BitStream.Serialize(ref m_iHQBlood[i]);
                BitStream.Serialize(ref m_iHQMagic[i]);

                BitStream.Serialize(ref m_InGameMorale[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_0[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_1[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_2[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_3[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_4[i]);
            }

            // The wire order of these records is the loop order (party, seat, soldier id, sequence
            // id, and so on), not the order in which the arrays are declared.
            BitStream.Serialize(ref m_Count);

            for (int i = 0; i < m_Count; i++)
            {
                BitStream.Serialize(ref m_iParty[i]);
                BitStream.Serialize(ref m_iSeat[i]);
                BitStream.Serialize(ref m_iSoldierID[i]);
                BitStream.Serialize(ref m_iSeqeunceID[i]);
                BitStream.Serialize(ref m_isNPC[i]);
                BitStream.Serialize(ref m_iCrossLineX[i]);
                BitStream.Serialize(ref m_iCrossLineY[i]);
                BitStream.Serialize(ref m_heigth[i]);
                BitStream.Serialize(ref m_iBlood[i]);
                BitStream.Serialize(ref m_dirX[i]);
                BitStream.Serialize(ref m_dirY[i]);
                BitStream.Serialize(ref m_dirZ[i]);
                BitStream.Serialize(ref m_CurrentNodeID[i]);
                BitStream.Serialize(ref m_NextNodeID[i]);
                BitStream.Serialize(ref m_AfterNextNodeID[i]);
            }

            // Same count-then-records pattern as the blocks above; the two bools travel inside
            // each record between the ints rather than grouped apart.
            BitStream.Serialize(ref m_SPCount);

            for (int i = 0; i < m_SPCount; i++)
            {
                BitStream.Serialize(ref m_UID[i]);
                BitStream.Serialize(ref m_ID[i]);
                BitStream.Serialize(ref m_isStop[i]);
                BitStream.Serialize(ref m_isOccupied[i]);
                BitStream.Serialize(ref m_iOccupyParty[i]);
                BitStream.Serialize(ref m_OccupyingTimer[i]);
                BitStream.Serialize(ref m_iOccupyingParty[i]);
            }

            BitStream.Serialize(ref m_NDCount);
            for (int i = 0; i < m_NDCount; i++)
            {
                BitStream.Serialize(ref m_NDID[i]);
                BitStream.Serialize(ref m_Dir0[i]);
                BitStream.Serialize(ref m_Dir1[i]);
                BitStream.Serialize(ref m_Dir2[i]);
                BitStream.Serialize(ref m_Dir3[i]);
                BitStream.Serialize(ref m_Dir4[i]);
                BitStream.Serialize(ref m_Dir5[i]);
            }

            // No count precedes these 44 values; changing the length needs the same change in both
            // Serialize loops and in both Deserialize allocations and loops.
            for (int i = 0; i < 44; i++)
            {
                BitStream.Serialize(ref m_CDTime[i]);
            }

            BitStream.Serialize(ref m_JNCount);
            for (int i = 0; i < m_JNCount; i++)
            {
                BitStream.Serialize(ref m_iJNSeat[i]);
                BitStream.Serialize(ref m_iJNParty[i]);
                BitStream.Serialize(ref m_iJineng[i]);
                BitStream.Serialize(ref m_iItemInfoID[i]);
                BitStream.Serialize(ref m_iButtonID[i]);
                BitStream.Serialize(ref m_vPositionX[i]);
                BitStream.Serialize(ref m_vPositionZ[i]);
                BitStream.Serialize(ref m_iJNSoldierID[i]);
            }

            // If m_iDaojuUsed has fewer than 18 elements this throws only after every other value
            // has been written.
            for (int i = 0; i < 18; i++)
            {
                BitStream.Serialize(ref m_iDaojuUsed[i]);
            }
        }

        else
        {
            // Mirrors the BitStream branch value for value; the only difference is that m_SyncFlag
            // goes out through WriteByte rather than as a char.
            stream.Write(timeSync);
            stream.WriteByte(m_SyncFlag);
            stream.Write(m_iSeed);
            stream.Write(m_seqeunce);
            stream.Write(m_iHQCount);
            // Same record-major layout as the BitStream loop, eleven ints per record.
            for (int i = 0; i < m_iHQCount; i++)
            {
                stream.Write(m_iHQParty[i]);
                stream.Write(m_iHQSeat[i]);
                stream.Write(m_iHQGold[i]);
                stream.Write(m_iHQBlood[i]);
                stream.Write(m_iHQMagic[i]);

                stream.Write(m_InGameMorale[i]);
                stream.Write(m_InGameGrowUpSlot_0[i]);
                stream.Write(m_InGameGrowUpSlot_1[i]);
                stream.Write(m_InGameGrowUpSlot_2[i]);
                stream.Write(m_InGameGrowUpSlot_3[i]);
                stream.Write(m_InGameGrowUpSlot_4[i]);
            }
            stream.Write(m_Count);

            for (int i = 0; i < m_Count; i++)
            {
                stream.Write(m_iParty[i]);
                stream.Write(m_iSeat[i]);
                stream.Write(m_iSoldierID[i]);
                stream.Write(m_iSeqeunceID[i]);
                stream.Write(m_isNPC[i]);
                stream.Write(m_iCrossLineX[i]);
                stream.Write(m_iCrossLineY[i]);
                stream.Write(m_heigth[i]);
                stream.Write(m_iBlood[i]);
                stream.Write(m_dirX[i]);
                stream.Write(m_dirY[i]);
                stream.Write(m_dirZ[i]);
                stream.Write(m_CurrentNodeID[i]);
                stream.Write(m_NextNodeID[i]);
                stream.Write(m_AfterNextNodeID[i]);
            }

            stream.Write(m_SPCount);

            for (int i = 0; i < m_SPCount; i++)
            {
                stream.Write(m_UID[i]);
                stream.Write(m_ID[i]);
                stream.Write(m_isStop[i]);
                stream.Write(m_isOccupied[i]);
                stream.Write(m_iOccupyParty[i]);
                stream.Write(m_OccupyingTimer[i]);
                stream.Write(m_iOccupyingParty[i]);
            }

            stream.Write(m_NDCount);

            for (int i = 0; i < m_NDCount; i++)
            {
                stream.Write(m_NDID[i]);
                stream.Write(m_Dir0[i]);
                stream.Write(m_Dir1[i]);
                stream.Write(m_Dir2[i]);
                stream.Write(m_Dir3[i]);
                stream.Write(m_Dir4[i]);
                stream.Write(m_Dir5[i]);
            }

            for (int i = 0; i < 44; i++)
            {
                stream.Write(m_CDTime[i]);
            }

            stream.Write(m_JNCount);

            for (int i = 0; i < m_JNCount; i++)
            {
                stream.Write(m_iJNSeat[i]);
                stream.Write(m_iJNParty[i]);
                stream.Write(m_iJineng[i]);
                stream.Write(m_iItemInfoID[i]);
                stream.Write(m_iButtonID[i]);
                stream.Write(m_vPositionX[i]);
                stream.Write(m_vPositionZ[i]);
                stream.Write(m_iJNSoldierID[i]);
            }

            for (int i = 0; i < 18; i++)
            {
                stream.Write(m_iDaojuUsed[i]);
            }
        }
    }

    /// <summary>
    /// Reads the layout Serialize writes, in the same order, and replaces every array field with a
    /// new one; arrays held before are dropped, not refilled. A count of zero gives empty arrays
    /// rather than null, so loops over them simply do nothing. A negative count makes the array
    /// creation throw OverflowException.
    /// </summary>
    public override void Deserialize(PNet.pNetStream stream, System.Object options)
    {
        // Must run first so the base fields are consumed before timeSync is read.
        base.Deserialize(stream, options);

        if (options != null)
        {
            BitStream BitStream = (BitStream)options;
            BitStream.Serialize(ref timeSync);
            // The char local is seeded from the current flag and then filled by the read, matching
            // the char that Serialize sends on this path.
            char c = (char)m_SyncFlag;
            BitStream.Serialize(ref c);
            // Narrowing keeps only the low 8 bits in the default unchecked context: a char code of
            // 0x0105 would become 5.
            m_SyncFlag = (byte)c;
            BitStream.Serialize(ref m_iSeed);
            BitStream.Serialize(ref m_seqeunce);
            BitStream.Serialize(ref m_iHQCount);

            // Each block's arrays are created right after its count and before its loop, because
            // each record writes index i of every array. Reading m_iHQCount = 3 gives eleven
            // 3-element arrays and a loop that reads 33 ints.
            m_iHQParty = new int[m_iHQCount];
            m_iHQSeat = new int[m_iHQCount];
            m_iHQGold = new int[m_iHQCount];
            m_iHQBlood = new int[m_iHQCount];
            m_iHQMagic = new int[m_iHQCount];
            m_InGameMorale = new int[m_iHQCount];
            m_InGameGrowUpSlot_0 = new int[m_iHQCount];
            m_InGameGrowUpSlot_1 = new int[m_iHQCount];
            m_InGameGrowUpSlot_2 = new int[m_iHQCount];
            m_InGameGrowUpSlot_3 = new int[m_iHQCount];
            m_InGameGrowUpSlot_4 = new int[m_iHQCount];

            for (int i = 0; i < m_iHQCount; i++)
            {
                BitStream.Serialize(ref m_iHQParty[i]);
                BitStream.Serialize(ref m_iHQSeat[i]);
                BitStream.Serialize(ref m_iHQGold[i]);
                BitStream.Serialize(ref m_iHQBlood[i]);
                BitStream.Serialize(ref m_iHQMagic[i]);

                BitStream.Serialize(ref m_InGameMorale[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_0[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_1[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_2[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_3[i]);
                BitStream.Serialize(ref m_InGameGrowUpSlot_4[i]);
            }

            BitStream.Serialize(ref m_Count);

            // Element types follow the values read: m_isNPC is bool, and m_heigth, m_dirX, m_dirY
            // and m_dirZ are float, so a type change has to match the sending side.
            m_iParty = new int[m_Count];
            m_iSeat = new int[m_Count];
            m_iSoldierID = new int[m_Count];
            m_iSeqeunceID = new int[m_Count];
            m_isNPC = new bool[m_Count];
            m_iCrossLineX = new int[m_Count];
            m_iCrossLineY = new int[m_Count];
            m_heigth = new float[m_Count];
            m_iBlood = new int[m_Count];
            m_dirX = new float[m_Count];
            m_dirY = new float[m_Count];
            m_dirZ = new float[m_Count];
            m_CurrentNodeID = new int[m_Count];
            m_NextNodeID = new int[m_Count];
            m_AfterNextNodeID = new int[m_Count];

            for (int i = 0; i < m_Count; i++)
            {
                BitStream.Serialize(ref m_iParty[i]);
                BitStream.Serialize(ref m_iSeat[i]);
                BitStream.Serialize(ref m_iSoldierID[i]);
                BitStream.Serialize(ref m_iSeqeunceID[i]);
                BitStream.Serialize(ref m_isNPC[i]);
                BitStream.Serialize(ref m_iCrossLineX[i]);
                BitStream.Serialize(ref m_iCrossLineY[i]);
                BitStream.Serialize(ref m_heigth[i]);
                BitStream.Serialize(ref m_iBlood[i]);
                BitStream.Serialize(ref m_dirX[i]);
                BitStream.Serialize(ref m_dirY[i]);
                BitStream.Serialize(ref m_dirZ[i]);
                BitStream.Serialize(ref m_CurrentNodeID[i]);
                BitStream.Serialize(ref m_NextNodeID[i]);
                BitStream.Serialize(ref m_AfterNextNodeID[i]);
            }

            BitStream.Serialize(ref m_SPCount);

            // This count can only be read after all m_Count records, which is why these sizes
            // cannot be set earlier.
            m_UID = new int[m_SPCount];
            m_ID = new int[m_SPCount];
            m_isStop = new bool[m_SPCount];
            m_isOccupied = new bool[m_SPCount];
            m_iOccupyParty = new int[m_SPCount];
            m_OccupyingTimer = new int[m_SPCount];
            m_iOccupyingParty = new int[m_SPCount];

            for (int i = 0; i < m_SPCount; i++)
            {
                BitStream.Serialize(ref m_UID[i]);
                BitStream.Serialize(ref m_ID[i]);
                BitStream.Serialize(ref m_isStop[i]);
                BitStream.Serialize(ref m_isOccupied[i]);
                BitStream.Serialize(ref m_iOccupyParty[i]);
                BitStream.Serialize(ref m_OccupyingTimer[i]);
                BitStream.Serialize(ref m_iOccupyingParty[i]);
            }

            BitStream.Serialize(ref m_NDCount);

            m_NDID = new int[m_NDCount];
            m_Dir0 = new int[m_NDCount];
            m_Dir1 = new int[m_NDCount];
            m_Dir2 = new int[m_NDCount];
            m_Dir3 = new int[m_NDCount];
            m_Dir4 = new int[m_NDCount];
            m_Dir5 = new int[m_NDCount];

            for (int i = 0; i < m_NDCount; i++)
            {
                BitStream.Serialize(ref m_NDID[i]);
                BitStream.Serialize(ref m_Dir0[i]);
                BitStream.Serialize(ref m_Dir1[i]);
                BitStream.Serialize(ref m_Dir2[i]);
                BitStream.Serialize(ref m_Dir3[i]);
                BitStream.Serialize(ref m_Dir4[i]);
                BitStream.Serialize(ref m_Dir5[i]);
            }

            // Fixed size here, matching the 44-step loops on the sending side.
            m_CDTime = new int[44];

            for (int i = 0; i < 44; i++)
            {
                BitStream.Serialize(ref m_CDTime[i]);
            }

            BitStream.Serialize(ref m_JNCount);

            m_iJNSeat = new int[m_JNCount];
            m_iJNParty = new int[m_JNCount];
            m_iJineng = new int[m_JNCount];
            m_iItemInfoID = new int[m_JNCount];
            m_iButtonID = new int[m_JNCount];
            m_vPositionX = new int[m_JNCount];
            m_vPositionZ = new int[m_JNCount];

            // Allocated with the other seven m_JNCount arrays so the loop can fill it as the last
            // value of each record.
            m_iJNSoldierID = new int[m_JNCount];

            for (int i = 0; i < m_JNCount; i++)
            {
                BitStream.Serialize(ref m_iJNSeat[i]);
                BitStream.Serialize(ref m_iJNParty[i]);
                BitStream.Serialize(ref m_iJineng[i]);
                BitStream.Serialize(ref m_iItemInfoID[i]);
                BitStream.Serialize(ref m_iButtonID[i]);
                BitStream.Serialize(ref m_vPositionX[i]);
                BitStream.Serialize(ref m_vPositionZ[i]);

                BitStream.Serialize(ref m_iJNSoldierID[i]);
            }

            // Also fixed, at 18; this loop is the last read of the BitStream branch.
            m_iDaojuUsed = new int[18];

            for (int i = 0; i < 18; i++)
            {
                BitStream.Serialize(ref m_iDaojuUsed[i]);
            }
        }

        else
        {
            stream.Read(ref timeSync);
            // The pNetStream path reads the flag as one byte with ReadByte, mirroring WriteByte in
            // Serialize.
            m_SyncFlag = (byte)stream.ReadByte();
            stream.Read(ref m_iSeed);
            stream.Read(ref m_seqeunce);
            stream.Read(ref m_iHQCount);

            // Allocation and read order in this branch copy the BitStream branch above, so a
            // layout change in one of the four branches must be made in all of them.
            m_iHQParty = new int[m_iHQCount];
            m_iHQSeat = new int[m_iHQCount];
            m_iHQGold = new int[m_iHQCount];
            m_iHQBlood = new int[m_iHQCount];
            m_iHQMagic = new int[m_iHQCount];
            m_InGameMorale = new int[m_iHQCount];
            m_InGameGrowUpSlot_0 = new int[m_iHQCount];
            m_InGameGrowUpSlot_1 = new int[m_iHQCount];
            m_InGameGrowUpSlot_2 = new int[m_iHQCount];
            m_InGameGrowUpSlot_3 = new int[m_iHQCount];
            m_InGameGrowUpSlot_4 = new int[m_iHQCount];

            for (int i = 0; i < m_iHQCount; i++)
            {
                stream.Read(ref m_iHQParty[i]);
                stream.Read(ref m_iHQSeat[i]);
                stream.Read(ref m_iHQGold[i]);
                stream.Read(ref m_iHQBlood[i]);
                stream.Read(ref m_iHQMagic[i]);

                stream.Read(ref m_InGameMorale[i]);
                stream.Read(ref m_InGameGrowUpSlot_0[i]);
                stream.Read(ref m_InGameGrowUpSlot_1[i]);
                stream.Read(ref m_InGameGrowUpSlot_2[i]);
                stream.Read(ref m_InGameGrowUpSlot_3[i]);
                stream.Read(ref m_InGameGrowUpSlot_4[i]);
            }
            stream.Read(ref m_Count);
            m_iParty = new int[m_Count];
            m_iSeat = new int[m_Count];
            m_iSoldierID = new int[m_Count];
            m_iSeqeunceID = new int[m_Count];
            m_isNPC = new bool[m_Count];
            m_iCrossLineX = new int[m_Count];
            m_iCrossLineY = new int[m_Count];
            m_heigth = new float[m_Count];
            m_iBlood = new int[m_Count];
            m_dirX = new float[m_Count];
            m_dirY = new float[m_Count];
            m_dirZ = new float[m_Count];
            m_CurrentNodeID = new int[m_Count];
            m_NextNodeID = new int[m_Count];
            m_AfterNextNodeID = new int[m_Count];

            for (int i = 0; i < m_Count; i++)
            {
                stream.Read(ref m_iParty[i]);
                stream.Read(ref m_iSeat[i]);
                stream.Read(ref m_iSoldierID[i]);
                stream.Read(ref m_iSeqeunceID[i]);
                stream.Read(ref m_isNPC[i]);
                stream.Read(ref m_iCrossLineX[i]);
                stream.Read(ref m_iCrossLineY[i]);
                stream.Read(ref m_heigth[i]);
                stream.Read(ref m_iBlood[i]);
                stream.Read(ref m_dirX[i]);
                stream.Read(ref m_dirY[i]);
                stream.Read(ref m_dirZ[i]);
                stream.Read(ref m_CurrentNodeID[i]);
                stream.Read(ref m_NextNodeID[i]);
                stream.Read(ref m_AfterNextNodeID[i]);
            }
            stream.Read(ref m_SPCount);

            m_UID = new int[m_SPCount];
            m_ID = new int[m_SPCount];
            m_isStop = new bool[m_SPCount];
            m_isOccupied = new bool[m_SPCount];
            m_iOccupyParty = new int[m_SPCount];
            m_OccupyingTimer = new int[m_SPCount];
            m_iOccupyingParty = new int[m_SPCount];

            for (int i = 0; i < m_SPCount; i++)
            {
                stream.Read(ref	m_UID[i]);
                stream.Read(ref m_ID[i]);
                stream.Read(ref m_isStop[i]);
                stream.Read(ref m_isOccupied[i]);
                stream.Read(ref m_iOccupyParty[i]);
                stream.Read(ref m_OccupyingTimer[i]);
                stream.Read(ref m_iOccupyingParty[i]);
            }

            stream.Read(ref m_NDCount);
            m_NDID = new int[m_NDCount];
            m_Dir0 = new int[m_NDCount];
            m_Dir1 = new int[m_NDCount];
            m_Dir2 = new int[m_NDCount];
            m_Dir3 = new int[m_NDCount];
            m_Dir4 = new int[m_NDCount];
            m_Dir5 = new int[m_NDCount];

            for (int i = 0; i < m_NDCount; i++)
            {
                stream.Read(ref m_NDID[i]);
                stream.Read(ref m_Dir0[i]);
                stream.Read(ref m_Dir1[i]);
                stream.Read(ref m_Dir2[i]);
                stream.Read(ref m_Dir3[i]);
                stream.Read(ref m_Dir4[i]);
                stream.Read(ref m_Dir5[i]);
            }

            // Same fixed 44 as the BitStream branch; it must match the number of values Serialize
            // sends.
            m_CDTime = new int[44];

            for (int i = 0; i < 44; i++)
            {
                stream.Read(ref m_CDTime[i]);
            }

            stream.Read(ref m_JNCount);

            m_iJNSeat = new int[m_JNCount];
            m_iJNParty = new int[m_JNCount];
            m_iJineng = new int[m_JNCount];
            m_iItemInfoID = new int[m_JNCount];
            m_iButtonID = new int[m_JNCount];
            m_vPositionX = new int[m_JNCount];
            m_vPositionZ = new int[m_JNCount];
            m_iJNSoldierID = new int[m_JNCount];

            for (int i = 0; i < m_JNCount; i++)
            {
                stream.Read(ref m_iJNSeat[i]);
                stream.Read(ref m_iJNParty[i]);
                stream.Read(ref m_iJineng[i]);
                stream.Read(ref m_iItemInfoID[i]);
                stream.Read(ref m_iButtonID[i]);
                stream.Read(ref m_vPositionX[i]);
                stream.Read(ref m_vPositionZ[i]);
                stream.Read(ref m_iJNSoldierID[i]);
            }

            m_iDaojuUsed = new int[18];

            for (int i = 0; i < 18; i++)
            {
                stream.Read(ref m_iDaojuUsed[i]);
            }

        }

    }
}
