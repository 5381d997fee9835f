using System;
using System.IO;
using PNet;
using Xunit;

namespace Game.Tests
{
    // Enum numbers that the server's replies carry, as pNet's own handlers read them.
    public class ValuesTests
    {
        // A received frame as TcpInterface queues it: 10 header bytes, the 16-bit id, then the body.
        static Packet Frame(ushort id, byte[] body)
        {
            Packet pack = new Packet(new pNetStream(), (uint)(12 + body.Length));
            pack.Stream.Write(new byte[10], 0, 10);
            pack.Stream.Write(BitConverter.GetBytes(id), 0, 2);
            pack.Stream.Write(body, 0, body.Length);
            pack.ID = id;
            return pack;
        }

        [Fact]
        public void MailAttachment_RewardType4_EntersTheBagAsAnItem()
        {
            // 10190, a mixed attachment (mail type 11) with one reward of type 4: item 2999, new count 3
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)0); w.Write((byte)11); w.Write((byte)0); w.Write(new byte[32]);
            w.Write((short)1);
            w.Write((short)4); w.Write(2999); w.Write(3); w.Write(41); w.Write(0); w.Write(4);

            // no screen's callback from an earlier test may take the action
            pNet.Instance.SetCallback(System.Reflection.DispatchProxy.Create<IPNetCallback, PNetTests.CallbackRecorder>());
            pNet.Instance.NotifyDataRecieved(Frame(10190, ms.ToArray()));

            ItemData item = pNet.Instance.GetLocalPlayer().GetUserItemById(2999);
            Assert.Equal(3, item.itemCount);
            Assert.Equal(41, item.itemPos);
        }
    }
}
