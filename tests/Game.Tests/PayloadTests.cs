using System;
using System.Collections.Generic;
using System.IO;
using PNet;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A reply's data as pNet's handler hands it to the game's own callback, which casts it to the type its case expects.
    public class PayloadTests
    {
        // A reply as TcpInterface queues it: the 10-byte header, the message id, the body.
        internal static Packet Reply(ushort id, byte[] body)
        {
            Packet pack = new Packet(new pNetStream(), (uint)body.Length);
            pack.ID = id;
            pack.Stream.Write(new byte[10], 0, 10);
            pack.Stream.Write(BitConverter.GetBytes(id), 0, 2);
            pack.Stream.Write(body, 0, body.Length);
            return pack;
        }

        [Fact]
        public void StaminaActivities_Reply13216_ReachesTheActivityScreensCallbackAsItsList()
        {
            if (uiAttachment.Instance == null) new GameObject("uiAttachment").AddComponent<uiAttachment>();
            List<VitActInfo> before = uiAttachment.Instance.Vitacts;
            try
            {
                // the activity screen's callback (no screen shown): it casts the action data to List<VitActInfo>
                Activator.CreateInstance(typeof(uiAttachment).Assembly.GetType("ActivityCallback", true), new object[] { null });

                // 13216: two stamina activities, the later one first
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                w.Write((short)2);
                w.Write(7); w.Write(1800); w.Write(3600);
                w.Write(3); w.Write(600); w.Write(900);
                pNet.Instance.NotifyDataRecieved(Reply(13216, ms.ToArray()));

                // kept by uiAttachment, sorted by start time
                List<VitActInfo> acts = uiAttachment.Instance.Vitacts;
                Assert.Equal(new[] { 3, 7 }, acts.ConvertAll(a => a.Id).ToArray());
                Assert.Equal(3600, acts[1].EndTime);
            }
            finally
            {
                uiAttachment.Instance.SetVitActs(before);
            }
        }
    }
}
