using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Net;
using Xunit;

namespace Game.Tests
{
    /// <summary>A GC body as ByteArray reads it: varint numbers and string lengths (7 bits a byte, low group
    /// first), raw bytes, big-endian floats.</summary>
    internal sealed class Body
    {
        public readonly List<byte> Bytes = new List<byte>();

        public Body N(long v)
        {
            ulong u = (ulong)v;
            for (; u >= 0x80; u >>= 7) Bytes.Add((byte)(u | 0x80));
            Bytes.Add((byte)u);
            return this;
        }

        public Body B(int v) { Bytes.Add((byte)v); return this; }

        public Body S(string s) { byte[] x = Encoding.UTF8.GetBytes(s); N(x.Length); Bytes.AddRange(x); return this; }

        public Body F(float f) { byte[] x = BitConverter.GetBytes(f); Array.Reverse(x); Bytes.AddRange(x); return this; }
    }

    /// <summary>
    /// The server's side of the game wire. Dispatch hands a GC body to the GameMessage that
    /// MessageController.InitAll() registered for its id, as GameConnection does; Sent runs a CG send over
    /// GameConnection's socket on a loopback pair. An instance collects notices (Listen) on this thread;
    /// new Wire(true) also opens a loopback server that GameConnection connects to: Send writes a GC frame
    /// and waits until the client handled it, Read returns the next CG frame. Dispose undoes it all.
    /// </summary>
    internal sealed class Wire : IDisposable
    {
        private const int ProbeId = 32001;
        private static readonly AutoResetEvent probed = new AutoResetEvent(false);
        private static bool registered;
        private readonly List<Action> undo = new List<Action>();
        private readonly Socket server;

        private sealed class Probe : GameMessage
        {
            public override void RegisterActions() { Register(ProbeId, _ => probed.Set()); }
        }

        private static void Register()
        {
            if (!registered)
            {
                new MessageController().InitAll();
                new Probe();
                registered = true;
            }
        }

        public Wire(bool link = false)
        {
            Register();
            NotificationManager.Instance.Init();
            NotificationManager.Instance.Reset();
            if (!link)
            {
                return;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            GameConnection.Singleton.StartConnect((IPEndPoint)listener.LocalEndpoint);
            server = listener.AcceptSocket();
            server.ReceiveTimeout = 5000;
            undo.Add(() => { GameConnection.Singleton.Close(false); server.Close(); listener.Stop(); });
            Assert.Equal(510, Read().Id);
        }

        public static void Dispatch(int msgId, Body body)
        {
            Register();
            GameMessageMapper.Singleton.GetGameMessage(msgId).InvokeCallback(msgId, new MsgBuffer(body.Bytes.ToArray(), msgId));
        }

        /// <summary>Runs a CG send over GameConnection's socket on a loopback pair; returns all bytes sent, as hex.</summary>
        public static string Sent(Action send)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            client.Connect((IPEndPoint)listener.LocalEndpoint);
            Socket old = GameConnection.Singleton.socket;
            using (Socket peer = listener.AcceptSocket())
            {
                try
                {
                    GameConnection.Singleton.socket = client;
                    send();
                }
                finally
                {
                    GameConnection.Singleton.socket = old;
                    client.Close();
                    listener.Stop();
                }
                MemoryStream got = new MemoryStream();
                new NetworkStream(peer).CopyTo(got);
                return Convert.ToHexString(got.ToArray());
            }
        }

        /// <summary>The values of the notices of that name raised while this wire is open.</summary>
        public List<object> Listen(string name)
        {
            List<object> got = new List<object>();
            NotificationManager.MsgCallback cb = m => got.Add(m.MsgValue);
            NotificationManager.Instance.Subscribe(name, cb);
            undo.Add(() => NotificationManager.Instance.UnSubscribe(name, cb));
            return got;
        }

        /// <summary>Writes one GC frame (2-byte length with header, 2-byte id, body), waits until the client
        /// handled it, then delivers the notices it raised.</summary>
        public void Send(int msgId, Body body)
        {
            foreach (int id in new[] { msgId, ProbeId })
            {
                byte[] b = id == ProbeId ? new byte[0] : body.Bytes.ToArray();
                byte[] frame = new byte[b.Length + 4];
                frame[0] = (byte)(frame.Length >> 8); frame[1] = (byte)frame.Length;
                frame[2] = (byte)(id >> 8); frame[3] = (byte)id;
                b.CopyTo(frame, 4);
                server.Send(frame);
            }
            Assert.True(probed.WaitOne(5000), "client did not handle the frame");
            NotificationManager.Instance.Update();
        }

        /// <summary>The next CG frame the client wrote.</summary>
        public (int Id, byte[] Body) Read()
        {
            byte[] head = Take(4);
            return ((head[2] << 8) | head[3], Take(((head[0] << 8) | head[1]) - 4));
        }

        private byte[] Take(int n)
        {
            byte[] b = new byte[n];
            for (int got = 0; got < n; )
            {
                int r = server.Receive(b, got, n - got, SocketFlags.None);
                Assert.True(r > 0, "link closed");
                got += r;
            }
            return b;
        }

        public void Dispose()
        {
            undo.ForEach(a => a());
            NotificationManager.Instance.Reset();
        }
    }
}
