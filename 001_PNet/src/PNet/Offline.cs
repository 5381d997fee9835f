/*
 * Builds and reads the binary messages of an offline challenge exchange: a request for challenge
 * targets and its reply listing candidate players, a request to begin a challenge and its reply,
 * and a request reporting the outcome and its reply. Each request class sets its message id in the
 * constructor and reports its size through Length(). ToBytes() writes the base message bytes
 * first, then its own fields from offset base.Length(), so Length() and ToBytes() must change
 * together. Each reply class decodes its fields in FromBytes by walking a running index from
 * startIndex through fixed-width fields. Multi-byte values go through BitConverter and so use the
 * host's byte order.
 */
using System;

namespace PNet
{
    public class pNetMsgOfflineChallengeTargetRequest : pNetMessage
    {
        public byte need_refesh;

        public pNetMsgOfflineChallengeTargetRequest()
        {
            this.msgId = 0x32e1;
        }

        /// <summary>
        /// The only payload is the single need_refesh byte after the base header.
        /// </summary>
        public override int Length()
        {
            return (base.Length() + 1);
        }

        public override byte[] ToBytes()
        {
            // The buffer is sized by this class's Length(), which must count exactly the bytes
            // written below; a smaller count would make the writes run past the end.
            byte[] buffer = new byte[this.Length()];
            int startIndex = 0;
            base.ToBytes().CopyTo(buffer, startIndex);
            startIndex += base.Length();
            buffer[startIndex] = this.need_refesh;
            startIndex++;
            return buffer;
        }
    }

    /// <summary>
    /// Reply to the target request. It has an 8-byte head (result, money_type, money_value,
    /// targets_count) followed by targets_count player records of a fixed 199 bytes each.
    /// </summary>
    public class pNetMsgOfflineChallengeTargetRespone : pNetMessage
    {
        public int result;
        public PRODUCT_TYPE money_type;
        public int money_value;
        public short targets_count;
        public OfflineChallengePlayInfo[] arrPlayerInfo = new OfflineChallengePlayInfo[0];

        public pNetMsgOfflineChallengeTargetRespone()
        {
            this.msgId = 0x32e2;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            // result is an int but is taken from a single byte, so it only ranges from 0 to 255.
            this.result = data[index];
            index++;
            // money_type is one byte here, cast straight to PRODUCT_TYPE with no range check; a
            // value outside the enum is kept as it is.
            this.money_type = (PRODUCT_TYPE) data[index];
            index++;
            this.money_value = BitConverter.ToInt32(data, index);
            index += 4;
            this.targets_count = BitConverter.ToInt16(data, index);
            index += 2;
            // A zero count gives an empty array, and a negative count makes the allocation throw.
            // The array is replaced rather than appended to, so it reflects only the latest
            // message.
            this.arrPlayerInfo = new OfflineChallengePlayInfo[this.targets_count];
            for (int i = 0; i < this.targets_count; i++)
            {
                // Each record is 199 bytes: 4 for user_id, 20 for the name, three 2-byte shorts, 5
                // slots of seven 4-byte ints (140), then 4, 1, 4, three magic ids (12), 4 and 4.
                // Two targets therefore end 8 + 398 = 406 bytes past startIndex.
                OfflineChallengePlayInfo info = new OfflineChallengePlayInfo();
                info.user_id = BitConverter.ToInt32(data, index);
                index += 4;
                info.nick_name = string.Empty;
                // The name occupies a fixed 20-byte field, and index moves 20 whatever ParseString
                // returns.
                info.nick_name = Tools.ParseString(data, index, 20);
                index += 20;
                info.head_pic = BitConverter.ToInt16(data, index);
                index += 2;
                info.hero_level = BitConverter.ToInt16(data, index);
                index += 2;
                info.vip_level = BitConverter.ToInt16(data, index);
                index += 2;
                info.soldier_id = new int[5];
                info.soldier_level = new int[5];
                info.soldier_skill_level_1 = new int[5];
                info.soldier_skill_level_2 = new int[5];
                info.weapon_id = new int[5];
                info.armor_id = new int[5];
                info.ornament_id = new int[5];
                info.icon_mask = new byte[5];
                // The five slots are interleaved: all seven values of slot 0 come before any value
                // of slot 1, so entry j of every array belongs to the same slot.
                for (int j = 0; j < 5; j++)
                {
                    info.soldier_id[j] = BitConverter.ToInt32(data, index);
                    index += 4;
                    info.soldier_level[j] = BitConverter.ToInt32(data, index);
                    index += 4;
                    info.soldier_skill_level_1[j] = BitConverter.ToInt32(data, index);
                    index += 4;
                    info.soldier_skill_level_2[j] = BitConverter.ToInt32(data, index);
                    index += 4;
                    info.weapon_id[j] = BitConverter.ToInt32(data, index);
                    index += 4;
                    info.armor_id[j] = BitConverter.ToInt32(data, index);
                    index += 4;
                    info.ornament_id[j] = BitConverter.ToInt32(data, index);
                    index += 4;
                }
                info.reward_honor = BitConverter.ToInt32(data, index);
                index += 4;
                info.is_robot = data[index];
                index++;
                info.power_can_get = BitConverter.ToInt32(data, index);
                index += 4;
                // Exactly three magic ids follow, at a fixed count with no length prefix.
                info.magicIds = new int[3];
                for (int k = 0; k < 3; k++)
                {
                    info.magicIds[k] = BitConverter.ToInt32(data, index);
                    index += 4;
                }
                info.cost_money = BitConverter.ToInt32(data, index);
                index += 4;
                info.money_can_get = BitConverter.ToInt32(data, index);
                index += 4;
                this.arrPlayerInfo[i] = info;
            }
        }
    }

    /// <summary>
    /// Request to start a challenge. It carries 11 payload bytes: target id (4), target level (2),
    /// offline_type (1) and freind_user_id (4), in that order.
    /// </summary>
    public class pNetMsgOfflineChallengeBeginRequest : pNetMessage
    {
        public int target_user_id;
        public short target_user_level;
        public byte offline_type;
        public int freind_user_id;

        public pNetMsgOfflineChallengeBeginRequest()
        {
            this.msgId = 0x32e7;
        }

        public override int Length()
        {
            // 4 + 2 + 1 + 4 = 11 bytes after the base header, matching the writes in ToBytes one
            // for one.
            return (((base.Length() + 4) + 2) + 1 + 4);
        }

        public override byte[] ToBytes()
        {
            byte[] buffer = new byte[this.Length()];
            int startIndex = 0;
            base.ToBytes().CopyTo(buffer, startIndex);
            startIndex += base.Length();
            BitConverter.GetBytes(this.target_user_id).CopyTo(buffer, startIndex);
            startIndex += 4;
            // target_user_level is a short, so GetBytes yields exactly 2 bytes here.
            BitConverter.GetBytes(this.target_user_level).CopyTo(buffer, startIndex);
            startIndex += 2;
            buffer[startIndex] = this.offline_type;
            startIndex++;
            BitConverter.GetBytes(this.freind_user_id).CopyTo(buffer, startIndex);
            startIndex += 4;
            return buffer;
        }
    }

    /// <summary>
    /// Reply to the begin request, 30 bytes long. It holds result and money_type at one byte each,
    /// then money_left, strength_left and five 4-byte reward fields.
    /// </summary>
    public class pNetMsgOfflineChallengeBeginRespone : pNetMessage
    {
        public byte result;
        public int money_left;
        public int strength_left;
        public PRODUCT_TYPE money_type = PRODUCT_TYPE.UNKNOWN;
        public Reward_info reward = new Reward_info();

        public pNetMsgOfflineChallengeBeginRespone()
        {
            this.msgId = 0x32e8;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            this.result = data[index];
            index++;
            // On the wire money_type comes second, before the money and strength values, which is
            // not the order the fields are declared in.
            this.money_type = (PRODUCT_TYPE) data[index];
            index++;
            this.money_left = BitConverter.ToInt32(data, index);
            index += 4;
            this.strength_left = BitConverter.ToInt32(data, index);
            index += 4;
            this.reward.Obj_id = BitConverter.ToInt32(data, index);
            index += 4;
            this.reward.obj_value = BitConverter.ToInt32(data, index);
            index += 4;
            this.reward.Position = BitConverter.ToInt32(data, index);
            index += 4;
            // Read as a signed int and cast to uint. In the default unchecked context the bits are
            // kept, so a negative wire value becomes one above int.MaxValue.
            this.reward.Expire_time = (uint) BitConverter.ToInt32(data, index);
            index += 4;
            this.reward.Item_type = BitConverter.ToInt32(data, index);
            index += 4;
        }
    }

    /// <summary>
    /// Reports the outcome of a challenge as target id (4), target level (2) and is_win (1): 7
    /// bytes after the base header.
    /// </summary>
    public class pNetMsgOfflineChallengeResultRequest : pNetMessage
    {
        public int target_user_id;
        public short target_user_level;
        public byte is_win;

        public pNetMsgOfflineChallengeResultRequest()
        {
            this.msgId = 0x32e3;
        }

        public override int Length()
        {
            return (((base.Length() + 4) + 2) + 1);
        }

        public override byte[] ToBytes()
        {
            byte[] buffer = new byte[this.Length()];
            int startIndex = 0;
            base.ToBytes().CopyTo(buffer, startIndex);
            startIndex += base.Length();
            BitConverter.GetBytes(this.target_user_id).CopyTo(buffer, startIndex);
            startIndex += 4;
            BitConverter.GetBytes(this.target_user_level).CopyTo(buffer, startIndex);
            startIndex += 2;
            buffer[startIndex] = this.is_win;
            startIndex++;
            return buffer;
        }
    }

    /// <summary>
    /// Reply to the outcome report, 28 bytes long. The layout is result (1), four 4-byte counters,
    /// cur_strength (2), money_type (1), then money_left and get_money at 4 bytes each.
    /// </summary>
    public class pNetMsgOfflineChallengeResultRespone : pNetMessage
    {
        public byte result;
        public int cur_power;
        public int get_power;
        public int cur_honor;
        public int cur_exp;
        public short cur_strength;
        public int money_left;
        public int get_money;
        public PRODUCT_TYPE money_type = PRODUCT_TYPE.UNKNOWN;

        public pNetMsgOfflineChallengeResultRespone()
        {
            this.msgId = 0x32e4;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            this.result = data[index];
            index++;
            this.cur_power = BitConverter.ToInt32(data, index);
            index += 4;
            this.get_power = BitConverter.ToInt32(data, index);
            index += 4;
            this.cur_honor = BitConverter.ToInt32(data, index);
            index += 4;
            this.cur_exp = BitConverter.ToInt32(data, index);
            index += 4;
            this.cur_strength = BitConverter.ToInt16(data, index);
            index += 2;
            // Here money_type follows cur_strength instead of coming right after result as in the
            // begin reply, so each reply class keeps its own field order.
            this.money_type = (PRODUCT_TYPE) data[index];
            index++;
            this.money_left = BitConverter.ToInt32(data, index);
            index += 4;
            this.get_money = BitConverter.ToInt32(data, index);
            index += 4;
        }
    }
}
