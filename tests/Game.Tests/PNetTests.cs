using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using PNet;
using Xunit;

namespace Game.Tests
{
    // pNet on a real loopback connection: the test plays the global login server.
    public class PNetTests
    {
        // An IPNetCallback that records every call.
        public class CallbackRecorder : DispatchProxy
        {
            public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                lock (Calls) Calls.Add(new KeyValuePair<string, object[]>(method.Name, args));
                return null;
            }

            public object[] Find(string name, Func<object[], bool> match)
            {
                lock (Calls)
                    foreach (KeyValuePair<string, object[]> c in Calls)
                        if (c.Key == name && match(c.Value)) return c.Value;
                return null;
            }
        }

        static byte[] Fixed(string s, int width)
        {
            byte[] b = new byte[width];
            byte[] t = Encoding.UTF8.GetBytes(s);
            Array.Copy(t, b, t.Length);
            return b;
        }

        // Runs pNet's frame updates, as NetController does, until done() or 5 s.
        static bool Pump(IPNet net, Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (DateTime.Now < end)
            {
                net.Update();
                net.FixedUpdate();
                if (done()) return true;
                Thread.Sleep(10);
            }
            return false;
        }

        [Fact]
        public void GlobalLogin_OverLoopback_ConnectsSendsFramedRequestAndDispatchesReply()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                IPNetCallback callback = DispatchProxy.Create<IPNetCallback, CallbackRecorder>();
                CallbackRecorder rec = (CallbackRecorder)(object)callback;
                IPNet net = pNet.Instance;
                net.SetCallback(callback);

                // connect: pNet reports the global login server as connected
                net.ConnectToGlobalLoginServer("127.0.0.1", port);
                var accept = listener.AcceptTcpClientAsync();
                Assert.True(Pump(net, () => rec.Find("NotifyStateChanged", a => (pNetState)a[1] == pNetState.PNET_STATE_GLOBAL_CONNECTED) != null));
                Assert.True(accept.Wait(5000));
                NetworkStream server = accept.Result.GetStream();
                server.ReadTimeout = 5000;

                // request 12001, framed: 12-byte header under the header transform, then the body
                ((pNet)net).SendGlobalLoginMsgRequest("player", "device", LOGIN_FROM_TYPE.LOGIN_FROM_GOOGLE, "", "", 0);
                byte[] header = new byte[12];
                int got = 0;
                Assert.True(Pump(net, () => { if (server.DataAvailable) got += server.Read(header, got, 12 - got); return got == 12; }));
                Assert.NotEqual(12001, BitConverter.ToUInt16(header, 10));
                SecurityLayer.Instance.HeaderDecrypt(header, 12);
                Assert.Equal(0, BitConverter.ToUInt16(header, 0));
                Assert.Equal(12001, BitConverter.ToUInt16(header, 10));
                byte[] body = new byte[BitConverter.ToInt32(header, 2)];
                for (int n = 0; n < body.Length; ) n += server.Read(body, n, body.Length - n);
                Assert.Equal("player", Encoding.UTF8.GetString(body, 0, 64).TrimEnd('\0'));

                // reply 12002 (result 1, one account), framed the same way
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                w.Write(1); w.Write((short)0); w.Write(0); w.Write((byte)LOGIN_FROM_TYPE.LOGIN_FROM_GOOGLE);
                w.Write(Fixed("player", 64)); w.Write(Fixed("SESSION", 32));
                w.Write((short)1); w.Write(42); w.Write(Fixed("Hero", 20));
                w.Write(3);
                foreach (string host in new[] { "127.0.0.1", "127.0.0.2", "127.0.0.1" })
                {
                    w.Write((short)host.Length); w.Write(Encoding.UTF8.GetBytes(host)); w.Write((ushort)port);
                }
                byte[] reply = ms.ToArray();
                byte[] frame = new byte[12 + reply.Length];
                BitConverter.GetBytes(reply.Length).CopyTo(frame, 2);
                BitConverter.GetBytes((ushort)12002).CopyTo(frame, 10);
                SecurityLayer.Instance.HeaderEncrypt(frame, 12);
                reply.CopyTo(frame, 12);
                server.Write(frame, 0, frame.Length);

                object[] login = null;
                Assert.True(Pump(net, () => (login = rec.Find("NotifyActionResult",
                    a => ((IPNetAction)a[0]).GetActionType() == pNetActionType.PNET_ACTION_GLOBAL_LOGIN)) != null));
                IPNetAction action = (IPNetAction)login[0];
                Assert.Equal(1, (int)action.GetActionData());
                Assert.Equal(pNetResult.PNET_S_OK, (pNetResult)login[1]);
                accept.Result.Close();
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
