/*
 * Drives the pNet singleton against a TcpListener on a loopback port. The test plays the server
 * side: it accepts the connection, reads the client's frames and writes reply frames by hand. Each
 * frame is a 12-byte header, with the body length as an int at offset 2 and the id at offset 10,
 * passed through SecurityLayer's header transform and followed by the untransformed body. A
 * DispatchProxy records callbacks, so the tests poll for NotifyStateChanged and NotifyActionResult
 * while Pump runs pNet's updates. Both tests share pNet.Instance, so each one disconnects and
 * resets it before setting its own callback.
 */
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
            /// <summary>
            /// Holds each callback's method name and arguments in call order. Both adding and
            /// searching lock the list, so a search never sees it mid-change.
            /// </summary>
            public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

            /// <summary>
            /// Every IPNetCallback method is routed here. It is only recorded, and the call returns
            /// null.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                lock (Calls) Calls.Add(new KeyValuePair<string, object[]>(method.Name, args));
                return null;
            }

            /// <summary>
            /// Returns the arguments of the first recorded call with this name that pass match. It
            /// returns null while no such call has arrived, which Pump's done functions poll for.
            /// </summary>
            public object[] Find(string name, Func<object[], bool> match)
            {
                lock (Calls)
                    foreach (KeyValuePair<string, object[]> c in Calls)
                        if (c.Key == name && match(c.Value)) return c.Value;
                return null;
            }
        }

        /// <summary>
        /// Zero-pads the UTF-8 bytes of s to a fixed-width field. A string wider than width makes
        /// Array.Copy throw.
        /// </summary>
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
            // A wall-clock deadline, so a reply that never comes makes the surrounding Assert.True
            // fail instead of hanging.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (DateTime.Now < end)
            {
                net.Update();
                net.FixedUpdate();
                // done is checked after both updates, so a callback dispatched in this pass is
                // seen at once.
                if (done()) return true;
                Thread.Sleep(10);
            }
            return false;
        }

        // Reads frames on the server side until one with the wanted id; returns its body.
        static byte[] ReadFrame(IPNet net, NetworkStream server, ushort wanted)
        {
            // Frames with other ids are read in full and discarded, so the stream stays aligned on
            // frame boundaries.
            while (true)
            {
                byte[] header = new byte[12];
                int got = 0;
                // The header can arrive in pieces, so got accumulates partial reads up to 12.
                // Meanwhile Pump keeps pNet running so its send goes out.
                Assert.True(Pump(net, () => { if (server.DataAvailable) got += server.Read(header, got, 12 - got); return got == 12; }));
                // Only the 12 header bytes are transformed; the length and id are read after
                // decrypting them in place.
                SecurityLayer.Instance.HeaderDecrypt(header, 12);
                byte[] body = new byte[BitConverter.ToInt32(header, 2)];
                // Read can return fewer bytes than asked, hence the loop until the whole body is
                // in.
                for (int n = 0; n < body.Length; ) n += server.Read(body, n, body.Length - n);
                if (BitConverter.ToUInt16(header, 10) == wanted) return body;
            }
        }

        static void WriteFrame(NetworkStream server, ushort id, byte[] body)
        {
            // Header bytes 0 and 1 stay zero, matching what the client's decrypted header shows.
            byte[] frame = new byte[12 + body.Length];
            BitConverter.GetBytes(body.Length).CopyTo(frame, 2);
            BitConverter.GetBytes(id).CopyTo(frame, 10);
            SecurityLayer.Instance.HeaderEncrypt(frame, 12);
            // The body is copied in after HeaderEncrypt, so only the header is transformed.
            body.CopyTo(frame, 12);
            server.Write(frame, 0, frame.Length);
        }

        [Fact]
        public void GlobalLogin_OverLoopback_ConnectsSendsFramedRequestAndDispatchesReply()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.Equal(port, SocketLayer.Instance.GetLocalPort(listener.Server));    // an ephemeral port, above 32767 here
                IPNetCallback callback = DispatchProxy.Create<IPNetCallback, CallbackRecorder>();
                CallbackRecorder rec = (CallbackRecorder)(object)callback;
                IPNet net = pNet.Instance;
                // Clears any connection and state left in the shared singleton by an earlier test.
                net.DisconnectAll();
                ((pNet)net).ResetState();
                net.SetCallback(callback);

                // connect: pNet reports the global login server as connected
                net.ConnectToGlobalLoginServer("127.0.0.1", port);
                // The listener has already queued the incoming connection, so starting the accept
                // after the connect call still finds it.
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
                // The raw id bytes differ from 12001, which shows the header really is transformed
                // on the wire.
                Assert.NotEqual(12001, BitConverter.ToUInt16(header, 10));
                SecurityLayer.Instance.HeaderDecrypt(header, 12);
                Assert.Equal(0, BitConverter.ToUInt16(header, 0));
                Assert.Equal(12001, BitConverter.ToUInt16(header, 10));
                byte[] body = new byte[BitConverter.ToInt32(header, 2)];
                for (int n = 0; n < body.Length; ) n += server.Read(body, n, body.Length - n);
                // The account is the first body field, 64 bytes padded with zeros.
                Assert.Equal("player", Encoding.UTF8.GetString(body, 0, 64).TrimEnd('\0'));

                // reply 12002 (result 1, one account), framed the same way
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                // The reply uses the global login reply layout; all three addresses carry the
                // listener's port.
                w.Write(1); w.Write((short)0); w.Write(0); w.Write((byte)LOGIN_FROM_TYPE.LOGIN_FROM_GOOGLE);
                w.Write(Fixed("player", 64)); w.Write(Fixed("SESSION", 32));
                w.Write((short)1); w.Write(42); w.Write(Fixed("Hero", 20));
                w.Write(3);
                foreach (string host in new[] { "127.0.0.1", "127.0.0.2", "127.0.0.1" })
                {
                    w.Write((short)host.Length); w.Write(Encoding.UTF8.GetBytes(host)); w.Write((ushort)port);
                }
                WriteFrame(server, 12002, ms.ToArray());

                object[] login = null;
                // The assignment inside the lambda keeps the matching arguments once Find
                // succeeds.
                Assert.True(Pump(net, () => (login = rec.Find("NotifyActionResult",
                    a => ((IPNetAction)a[0]).GetActionType() == pNetActionType.PNET_ACTION_GLOBAL_LOGIN)) != null));
                IPNetAction action = (IPNetAction)login[0];
                // The action's data is 1, the value written as the reply's first int.
                Assert.Equal(1, (int)action.GetActionData());
                Assert.Equal(pNetResult.PNET_S_OK, (pNetResult)login[1]);
                accept.Result.Close();
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void GatewayLogin_ThenSoldierList_FillsTheLocalPlayer()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                IPNetCallback callback = DispatchProxy.Create<IPNetCallback, CallbackRecorder>();
                CallbackRecorder rec = (CallbackRecorder)(object)callback;
                IPNet net = pNet.Instance;
                net.DisconnectAll();
                ((pNet)net).ResetState();
                net.SetCallback(callback);
                // The call returns at once; the connection itself is awaited by Pump until the
                // accept completes and the state is CONNECTED.
                Assert.Equal(pNetResult.PNET_S_OK, net.ConnectToGatewayServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
                var accept = listener.AcceptTcpClientAsync();
                Assert.True(Pump(net, () => accept.IsCompleted && net.GetState() == pNetState.PNET_STATE_CONNECTED));
                NetworkStream server = accept.Result.GetStream();
                // Login's frame is awaited and its body ignored; only its arrival matters.
                net.Login("player", "8", false);
                ReadFrame(net, server, 10001);

                // 10002: user 77, hero "Hero" level 5, 1000 golds; the rest zero
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                // The fields written here and on the next two lines total 91 bytes: 45 for the
                // user id, session, a byte and two ints; 30 for a byte, the hero name, level, an
                // int, a short and a byte; and 16 for four ints, golds second.
                w.Write(77); w.Write(Fixed("SESSION", 32)); w.Write((byte)0); w.Write(0); w.Write(0);
                w.Write((byte)1); w.Write(Fixed("Hero", 20)); w.Write((short)5); w.Write(0); w.Write((short)0); w.Write((byte)0);
                w.Write(0); w.Write(1000); w.Write(0); w.Write(0);
                // Pads the body with 132 zero bytes, to 223 in all.
                w.Write(new byte[223 - 91]);
                // GetBuffer exposes the stream's own array, so the current Unix time overwrites
                // the padding at offset 165 without changing the length.
                BitConverter.GetBytes((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()).CopyTo(ms.GetBuffer(), 165);
                WriteFrame(server, 10002, ms.ToArray());
                // The main-lobby state is reached only after the 10002 body has been parsed.
                Assert.True(Pump(net, () => net.GetState() == pNetState.PNET_STATE_MAINLOBBY));
                Assert.Equal("Hero", net.GetLocalPlayer().GetPlayerName());
                Assert.Equal(1000, net.GetLocalPlayer().GetGolds());

                // 10305 goes out only once logged in; 10306 carries one soldier
                net.GetLocalPlayer().GetSoldierList();
                // The request is confirmed on the wire before any reply is sent.
                ReadFrame(net, server, 10305);
                ms = new MemoryStream();
                w = new BinaryWriter(ms);
                // One soldier: user soldier id 501, soldier id 3 and a short level of 4. The 46
                // zero bytes fill the rest of a soldier's fixed fields.
                w.Write((short)1); w.Write(501); w.Write(3); w.Write((short)4);
                w.Write(new byte[34 + 12]);
                WriteFrame(server, 10306, ms.ToArray());
                Assert.True(Pump(net, () => rec.Find("NotifyActionResult",
                    a => ((IPNetAction)a[0]).GetActionType() == pNetActionType.PNET_ACTION_GET_SOLDIER_LIST) != null));
                Assert.Equal(1, net.GetLocalPlayer().GetSoldierCount());
                Assert.Equal(4, net.GetLocalPlayer().GetSoldierInfoById(501).SoldierLevel);
                Assert.Equal(0, net.GetLocalPlayer().GetSoldierInfoById(502).SoldierLevel);     // no such soldier: a blank one
                accept.Result.Close();
            }
            finally
            {
                // Stopped in finally, so the port is released even when an assertion fails.
                listener.Stop();
            }
        }
    }
}
