/*
 * Carries five reward slots. Each slot has a checked flag, a reward type, a box type and an
 * experience amount, then a soldier block or an item block chosen by that slot's type. Both
 * methods walk the slots in index order after the base header. They use a Unity BitStream when
 * options is non-null, or the pNetStream otherwise. Types 1 and 2 add the soldier block, type 5
 * adds the item block, and any other type adds nothing. Each step logs the values it handled.
 */
using UnityEngine;
using PNet;

public class NetEventPlayerReward : NetEvent
{
    /// <summary>
    /// These six arrays run in parallel at length 5; every loop runs to rewardTypes.Length, so the
    /// other arrays must be at least that long or indexing throws.
    /// </summary>
    public bool[] boxChecked = new bool[5];
    public short[] rewardTypes = new short[5];
    public short[] boxTypes = new short[5];
    public int[] rewardExps = new int[5];
    /// <summary>
    /// Entry i is touched only when rewardTypes[i] is 1 or 2; other entries keep whatever they
    /// held.
    /// </summary>
    public SoldierBaseInfo[] rewardBaseInfos = new SoldierBaseInfo[5];
    /// <summary>
    /// Entry i is touched only when rewardTypes[i] is 5.
    /// </summary>
    public PNet.ItemData[] rewardItemInfos = new PNet.ItemData[5];

    public NetEventPlayerReward()
    {
        msgId = (int)NetIdMsg.eMsgIdRewardInfo;
    }

    public override void Serialize(PNet.pNetStream stream, System.Object options)
    {
        HLog.Log("[tester log]: NetEventPlayerReward Write");
        base.Serialize(stream, options);
        if (options != null)
        {
            BitStream bitStream = (BitStream)options;
            // Each slot's type is handled before the branch below, so when reading, the branch
            // tests the type just received. Example: types {1,0,5,0,0} give a soldier block after
            // slot 0, an item block after slot 2, and nothing else.
            for (int i=0; i < rewardTypes.Length; i++)
            {
                bitStream.Serialize(ref boxChecked[i]);
                bitStream.Serialize(ref rewardTypes[i]);
                bitStream.Serialize(ref boxTypes[i]);
                bitStream.Serialize(ref rewardExps[i]);
                HLog.Log("[tester log]: NetEventPlayerReward Write, i " + i + ", boxChecked[i] " + boxChecked[i] + ", rewardTypes[i] " + rewardTypes[i] + ",boxTypes[i] " + boxTypes[i] + ", rewardExps[i] " + rewardExps[i]);
                if (rewardTypes[i] == 1 || rewardTypes[i] == 2)
                {
                    // The soldier block order is user soldier id, soldier id, level, skill 1
                    // level, skill 2 level; the reading side must follow the same order.
                    bitStream.Serialize(ref rewardBaseInfos[i].user_soldier_id);
                    bitStream.Serialize(ref rewardBaseInfos[i].soldier_id);
                    // The level is copied into a short local, passed by ref, then assigned back
                    // through SoldierLevel.
                    short tempLevel = rewardBaseInfos[i].soldier_level;
                    bitStream.Serialize(ref tempLevel);
                    rewardBaseInfos[i].SoldierLevel = tempLevel;
                    bitStream.Serialize(ref rewardBaseInfos[i].skill1_lv);
                    bitStream.Serialize(ref rewardBaseInfos[i].skill2_lv);
                    HLog.Log("[tester log]: NetEventPlayerReward Write, rewardBaseInfos[i].user_soldier_id " + rewardBaseInfos[i].user_soldier_id);
                }
                else if (rewardTypes[i] == 5)
                {
                    // On the BitStream path the item block is id, type, position, count.
                    bitStream.Serialize(ref rewardItemInfos[i].itemId);
                    bitStream.Serialize(ref rewardItemInfos[i].itemType);
                    bitStream.Serialize(ref rewardItemInfos[i].itemPos);
                    bitStream.Serialize(ref rewardItemInfos[i].itemCount);
                    HLog.Log("[tester log]: NetEventPlayerReward Write, rewardItemInfos[i].itemId " + rewardItemInfos[i].itemId);
                }
            }
        }
        else
        {
            // The pNetStream path keeps the same slot order and writes the soldier level straight
            // from SoldierLevel.
            for (int i = 0; i < rewardTypes.Length; i++)
            {
                stream.Write(boxChecked[i]);
                stream.Write(rewardTypes[i]);
                stream.Write(boxTypes[i]);
                stream.Write(rewardExps[i]);
                HLog.Log("[tester log]: NetEventPlayerReward Write, i " + i + ", boxChecked[i] " + boxChecked[i] + ", rewardTypes[i] " + rewardTypes[i] + ",boxTypes[i] " + boxTypes[i] + ", rewardExps[i] " + rewardExps[i]);
                if (rewardTypes[i] == 1 || rewardTypes[i] == 2)
                {
                    stream.Write(rewardBaseInfos[i].user_soldier_id);
                    stream.Write(rewardBaseInfos[i].soldier_id);
                    stream.Write(rewardBaseInfos[i].SoldierLevel);
                    stream.Write(rewardBaseInfos[i].skill1_lv);
                    stream.Write(rewardBaseInfos[i].skill2_lv);
                    HLog.Log("[tester log]: NetEventPlayerReward Write, rewardBaseInfos[i].user_soldier_id " + rewardBaseInfos[i].user_soldier_id);
                }
                else if (rewardTypes[i] == 5)
                {
                    // On this path the item block is id, expiry time, type, position, count, and
                    // Deserialize's pNetStream branch reads it in that order.
                    stream.Write(rewardItemInfos[i].itemId);
                    stream.Write(rewardItemInfos[i].itemExpireTime);
                    stream.Write(rewardItemInfos[i].itemType);
                    stream.Write(rewardItemInfos[i].itemPos);
                    stream.Write(rewardItemInfos[i].itemCount);
                    HLog.Log("[tester log]: NetEventPlayerReward Write, rewardItemInfos[i].itemId " + rewardItemInfos[i].itemId);
                }
            }
        }            
    }

    public override void Deserialize(pNetStream stream, System.Object options)
    {
        // The base header is read first, matching Serialize's base-first order, before any slot
        // field.
        base.Deserialize(stream, options);

        HLog.Log("[tester log]: NetEventPlayerReward Read");
        if (options != null)
        {
            // The same Serialize calls as the write side; on a reading BitStream they fill the
            // arrays in place.
            BitStream bitStream = (BitStream)options;
            for (int i = 0; i < rewardTypes.Length; i++)
            {
                bitStream.Serialize(ref boxChecked[i]);
                bitStream.Serialize(ref rewardTypes[i]);
                bitStream.Serialize(ref boxTypes[i]);
                bitStream.Serialize(ref rewardExps[i]);
                HLog.Log("[tester log]: NetEventPlayerReward Read, i " + i + ", boxChecked[i] " + boxChecked[i] + ", rewardTypes[i] " + rewardTypes[i] + ",boxTypes[i] " + boxTypes[i] + ", rewardExps[i] " + rewardExps[i]);
                if (rewardTypes[i] == 1 || rewardTypes[i] == 2)
                {
                    bitStream.Serialize(ref rewardBaseInfos[i].user_soldier_id);
                    bitStream.Serialize(ref rewardBaseInfos[i].soldier_id);
                    short tempLevel = rewardBaseInfos[i].soldier_level;
                    bitStream.Serialize(ref tempLevel);
                    rewardBaseInfos[i].SoldierLevel = tempLevel;
                    bitStream.Serialize(ref rewardBaseInfos[i].skill1_lv);
                    bitStream.Serialize(ref rewardBaseInfos[i].skill2_lv);
                    HLog.Log("[tester log]: NetEventPlayerReward Read, rewardBaseInfos[i].user_soldier_id " + rewardBaseInfos[i].user_soldier_id);
                }
                else if (rewardTypes[i] == 5)
                {
                    bitStream.Serialize(ref rewardItemInfos[i].itemId);
                    bitStream.Serialize(ref rewardItemInfos[i].itemType);
                    bitStream.Serialize(ref rewardItemInfos[i].itemPos);
                    bitStream.Serialize(ref rewardItemInfos[i].itemCount);
                    HLog.Log("[tester log]: NetEventPlayerReward Read, rewardItemInfos[i].itemId " + rewardItemInfos[i].itemId);
                }
            }
        }
        else
        {
            // Values are read into the existing arrays in place, so a slot's soldier or item entry
            // changes only when that slot's type selects it.
            for (int i = 0; i < rewardTypes.Length; i++)
            {
                stream.Read(ref boxChecked[i]);
                stream.Read(ref rewardTypes[i]);
                stream.Read(ref boxTypes[i]);
                stream.Read(ref rewardExps[i]);
                HLog.Log("[tester log]: NetEventPlayerReward Read, i " + i + ", boxChecked[i] " + boxChecked[i] + ", rewardTypes[i] " + rewardTypes[i] + ",boxTypes[i] " + boxTypes[i] + ", rewardExps[i] " + rewardExps[i]);
                if (rewardTypes[i] == 1 || rewardTypes[i] == 2)
                {
                    stream.Read(ref rewardBaseInfos[i].user_soldier_id);
                    stream.Read(ref rewardBaseInfos[i].soldier_id);
                    // The local starts from the entry's current soldier_level, is overwritten by
                    // the read, then is stored through SoldierLevel.
                    short tempLevel = rewardBaseInfos[i].soldier_level;
                    stream.Read(ref tempLevel);
                    rewardBaseInfos[i].SoldierLevel = tempLevel;
                    stream.Read(ref rewardBaseInfos[i].skill1_lv);
                    stream.Read(ref rewardBaseInfos[i].skill2_lv);
                    HLog.Log("[tester log]: NetEventPlayerReward Read, rewardBaseInfos[i].user_soldier_id " + rewardBaseInfos[i].user_soldier_id);
                }
                else if (rewardTypes[i] == 5)
                {
                    stream.Read(ref rewardItemInfos[i].itemId);
                    // The expiry time sits between id and type here, matching the pNetStream write
                    // order.
                    stream.Read(ref rewardItemInfos[i].itemExpireTime);
                    stream.Read(ref rewardItemInfos[i].itemType);
                    stream.Read(ref rewardItemInfos[i].itemPos);
                    stream.Read(ref rewardItemInfos[i].itemCount);
                    HLog.Log("[tester log]: NetEventPlayerReward Read, rewardItemInfos[i].itemId " + rewardItemInfos[i].itemId);
                }
            }
        }            
    }
}
