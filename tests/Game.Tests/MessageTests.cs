/*
 * Builds pNetMsg requests and hand-written reply bodies and checks the wire format both ways.
 * Requests are serialised with ToBytes and checked byte by byte. Reply bodies are wrapped by Frame
 * into a Packet shaped like a received frame and parsed by Packet.GetMessage, which picks the
 * reply class from the id. Each BinaryWriter body must match the parser's field order and widths
 * exactly, because one byte too many or too few shifts every later field. The weekly-activities
 * test changes the shared static Tools.GatewayServerLocalOffsetTime and restores it in finally.
 */
using System;
using System.IO;
using System.Text;
using PNet;
using Xunit;

namespace Game.Tests
{
    // The pNetMsg classes on the wire: requests as pNet sends them, replies as Packet.GetMessage parses a received frame.
    public class MessageTests
    {
        // A received frame as TcpInterface queues it: 10 header bytes, the 16-bit id, then the body.
        static Packet Frame(ushort id, byte[] body)
        {
            // The packet's declared length is the 12 header bytes plus the body, for example 18
            // for a 6-byte body.
            Packet pack = new Packet(new pNetStream(), (uint)(12 + body.Length));
            // The first ten header bytes stay zero; nothing in these tests fills them.
            pack.Stream.Write(new byte[10], 0, 10);
            // BitConverter writes the id in the machine's byte order, so the two bytes sit at
            // header offsets 10 and 11.
            pack.Stream.Write(BitConverter.GetBytes(id), 0, 2);
            pack.Stream.Write(body, 0, body.Length);
            // The id is carried on the Packet as well as in its header bytes.
            pack.ID = id;
            return pack;
        }

        /// <summary>
        /// Copies the UTF-8 bytes of s into a zero-filled array of the given width, the shape of
        /// the fixed-size string fields. A string longer than width bytes makes Array.Copy throw.
        /// </summary>
        static byte[] Fixed(string s, int width)
        {
            byte[] b = new byte[width];
            byte[] t = Encoding.UTF8.GetBytes(s);
            Array.Copy(t, b, t.Length);
            return b;
        }

        [Fact]
        public void UseItem_RequestBodyEchoedUnder10075_ParsesAsTheUseItemReply()
        {
            pNetMsgUseItemRequest req = new pNetMsgUseItemRequest();
            req.itemId = 5001;
            req.itemPos = 7;
            req.itemQuantity = 1;
            byte[] data = req.ToBytes();
            Assert.Equal(req.Length(), data.Length);
            // The first two bytes of a serialised request are its id, and Length() must count
            // exactly the bytes ToBytes produces.
            Assert.Equal(10068, BitConverter.ToUInt16(data, 0));

            // Strips the two id bytes and reframes the bare body under 10075, so the reply parser
            // must read item id, position and quantity in the same order the request wrote them.
            byte[] body = new byte[data.Length - 2];
            Array.Copy(data, 2, body, 0, body.Length);
            pNetMsgUseItemRespone msg = Assert.IsType<pNetMsgUseItemRespone>(Packet.GetMessage(Frame(10075, body)));
            Assert.Equal(5001, msg.itemId);
            Assert.Equal(7, msg.itemPos);
            Assert.Equal(1, msg.itemQuantity);
        }

        [Fact]
        public void GlobalLoginReply_ReadsAccountsSessionAndServerAddresses()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // The fields are an int result of 1, a short and an int left zero, one byte, then the
            // 64-byte account and the 32-byte session.
            w.Write(1); w.Write((short)0); w.Write(0); w.Write((byte)2);
            w.Write(Fixed("player", 64)); w.Write(Fixed("SESSION", 32));
            // A short count of one account entry, followed by its int user id 42 and its 20-byte
            // nick name.
            w.Write((short)1); w.Write(42); w.Write(Fixed("Hero", 20));
            w.Write(3);
            foreach (string host in new[] { "127.0.0.1", "127.0.0.2", "chat.local" })
            {
                // Each address is a short length, the host's bytes, then a ushort port. They are
                // read in order as the gateway, global and global chat servers. host.Length counts
                // characters, which matches the byte count for these ASCII hosts.
                w.Write((short)host.Length); w.Write(Encoding.UTF8.GetBytes(host)); w.Write((ushort)9000);
            }
            pNetMsgGlobalLoginRespone msg = Assert.IsType<pNetMsgGlobalLoginRespone>(Packet.GetMessage(Frame(12002, ms.ToArray())));
            Assert.Equal(1, msg.result);
            Assert.Equal("player", msg.account);
            Assert.Equal("SESSION", msg.session);
            Assert.Equal(42, Assert.Single(msg.infos).user_id);
            Assert.Equal("Hero", msg.infos[0].nick_name);
            Assert.Equal(3, msg.gateway_server_id);
            Assert.Equal("127.0.0.1", msg.gateway_server_domain);
            Assert.Equal("127.0.0.2", msg.global_server_domain);
            Assert.Equal("chat.local", msg.global_chat_server_domain);
            Assert.Equal(9000, msg.global_chat_server_port);
        }

        [Fact]
        public void SoldierListReply_KeepsEachSoldiersMaskedLevelReadable()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((short)2);
            for (int i = 1; i <= 2; i++)
            {
                // User soldier id 100 + i, soldier id 2000 + i and a short level of 10 * i give
                // 102, 2002 and 20 for the second soldier. The ninth int of each soldier is the
                // armour id checked below.
                w.Write(100 + i); w.Write(2000 + i); w.Write((short)(10 * i));
                w.Write(1); w.Write(2); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                w.Write(350); w.Write((byte)0); w.Write(0); w.Write((byte)1);
                w.Write(0); w.Write(9); w.Write(0);
            }
            pNetMsgSoldierinfoRespone msg = Assert.IsType<pNetMsgSoldierinfoRespone>(Packet.GetMessage(Frame(10306, ms.ToArray())));
            Assert.Equal(2, msg.soldier_list.Count);
            Assert.Equal(102, msg.soldier_list[1].user_soldier_id);
            Assert.Equal(2002, msg.soldier_list[1].soldier_id);
            // Whatever SoldierLevel does internally, it must return the plain 20 that was written.
            Assert.Equal(20, msg.soldier_list[1].SoldierLevel);
            Assert.Equal(9, msg.soldier_list[1].armoruId);
        }

        [Fact]
        public void SoldierUpgradeRequest_WritesTheEatenSoldiersAfterACount()
        {
            pNetMsgSoldierUpgradeRequest req = new pNetMsgSoldierUpgradeRequest();
            req.TargetSoldierId = 11;
            req.EatSoliders.AddRange(new[] { 21, 22, 23 });
            byte[] data = req.ToBytes();
            // The size is 2 id bytes, 4 for the target, a 2-byte count and 4 per eaten soldier: 2
            // + 4 + 2 + 12 = 20.
            Assert.Equal(2 + 4 + 2 + 3 * 4, data.Length);
            Assert.Equal(req.Length(), data.Length);
            Assert.Equal(10303, BitConverter.ToUInt16(data, 0));
            Assert.Equal(11, BitConverter.ToInt32(data, 2));
            Assert.Equal(3, BitConverter.ToInt16(data, 6));
            // The eaten ids start after the count at offset 8, so the third one sits at 8 + 2 * 4
            // = 16.
            Assert.Equal(23, BitConverter.ToInt32(data, 16));
        }

        // 13166's weekly windows (wire days 0 = Monday .. 6 = Sunday), read on a Friday past their end day: the next ones
        [Fact]
        public void WeeklyActivities_AfterTheEndDay_ReadAsTheNextWindow()
        {
            DateTime friday = new DateTime(2024, 1, 5, 12, 0, 0);
            // The offset is saved so finally can put it back for the other tests that read Tools.
            int offset = Tools.GatewayServerLocalOffsetTime;
            try
            {
                int fridayStamp = (int)(friday - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
                // The offset is chosen so that the current local stamp minus the offset equals the
                // Friday's stamp.
                Tools.GatewayServerLocalOffsetTime = Tools.GetCurrentLocalTimeStamp() - fridayStamp;
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                // The body is a ushort count, then per activity two bytes, a uint start day, a
                // uint end day and three ushorts.
                w.Write((ushort)2);
                foreach (uint[] days in new[] { new uint[] { 0, 2 }, new uint[] { 5, 0 } })     // Monday-Wednesday; Saturday-Monday
                {
                    w.Write((byte)1); w.Write((byte)2); w.Write(days[0]); w.Write(days[1]);
                    w.Write((ushort)1); w.Write((ushort)0); w.Write((ushort)0);
                }
                pNetOutputActivitiesRespone msg = Assert.IsType<pNetOutputActivitiesRespone>(Packet.GetMessage(Frame(13166, ms.ToArray())));
                // Monday to Wednesday has already ended by Friday, so the next window starts on
                // the following Monday. Its end lands on the Thursday, the day after the end day,
                // at midnight.
                Assert.Equal(new DateTime(2024, 1, 8), msg.m_list[0].start);
                Assert.Equal(new DateTime(2024, 1, 11), msg.m_list[0].end);
                // Saturday to Monday starts the very next day and ends on the Tuesday after it.
                Assert.Equal(new DateTime(2024, 1, 6), msg.m_list[1].start);
                Assert.Equal(new DateTime(2024, 1, 9), msg.m_list[1].end);
            }
            finally
            {
                // Restored even when an assertion fails, so later tests see the original offset.
                Tools.GatewayServerLocalOffsetTime = offset;
            }
        }
    }
}
