// Stand-in for the game's server: one TCP port on 127.0.0.1 (taken from the shipped server list) carrying the game's frames and the few HTTP files the client fetches.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Assets.Scripts.Game.Net;

namespace GameServer
{
    public static class Program
    {
        public static string ResourcesDir;
        public static int Port;
        /// <summary>The server's one state, for tests that run the server in their own process.</summary>
        public static State State;

        /// <summary>Usage: GameServer [Resources folder]. Without it, the first Resources/Configs/ios_service.xml
        /// found from the working folder (then the program folder) upward is used.</summary>
        public static void Main(string[] args)
        {
            ResourcesDir = args.Length > 0 ? Path.GetFullPath(args[0]) : FindResources();
            if (ResourcesDir == null)
            {
                Console.Error.WriteLine("No Resources/Configs/ios_service.xml found; give the Resources folder as the argument.");
                Environment.Exit(1);
            }
            // The server list's url is http://127.0.0.1:<port>; that port serves both the client's
            // <url>/media/config.xml (which names LoginAddress/LoginPort) and the game link.
            var server = XDocument.Load(Path.Combine(ResourcesDir, "Configs", "ios_service.xml")).Root.Element("servers").Elements("server")
                .Select(e => new Uri(e.Attribute("url").Value)).First(u => u.IsLoopback);
            Port = server.Port;
            // The answer table is built now, so that a message with two answers stops the start.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Session).TypeHandle);
            var state = State = new State(Path.Combine(ResourcesDir, "Data", "Templates"));
            var listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + Port + " (Resources: " + ResourcesDir + ")");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client, state));
            }
        }

        static string FindResources()
        {
            foreach (var start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string r = Path.Combine(d.FullName, "Resources");
                    if (File.Exists(Path.Combine(r, "Configs", "ios_service.xml"))) return r;
                }
            }
            return null;
        }

        static void Serve(TcpClient client, State state)
        {
            using (client)
            {
                var stream = client.GetStream();
                var buf = new byte[102400];
                int len = 0;
                try
                {
                    while (true)
                    {
                        int n = stream.Read(buf, len, buf.Length - len);
                        if (n <= 0) return;
                        len += n;
                        if (len < 4) continue;
                        if (Encoding.ASCII.GetString(buf, 0, 4) == "GET ")
                        {
                            string request = Encoding.ASCII.GetString(buf, 0, len);
                            if (!request.Contains("\r\n\r\n")) continue;
                            Http.Answer(stream, request, state);
                            client.Client.Shutdown(SocketShutdown.Send);
                            return;
                        }
                        var session = new Session(stream, state);
                        lock (state) state.Online.Add(session);
                        // Frames: 2-byte big-endian length (header included), 2-byte id, body.
                        while (true)
                        {
                            int used = 0;
                            while (len - used >= 4)
                            {
                                var head = new ByteArray(buf, used, 4);
                                int packLen = head.ReadNormalUnsignedShort(), id = head.ReadNormalShort();
                                if (packLen < 4) return;
                                if (len - used < packLen) break;
                                var body = new byte[packLen - 4];
                                Array.Copy(buf, used + 4, body, 0, body.Length);
                                used += packLen;
                                session.Handle(id, new ByteArray(body));
                            }
                            Array.Copy(buf, used, buf, 0, len - used);
                            len -= used;
                            n = stream.Read(buf, len, buf.Length - len);
                            if (n <= 0) return;
                            len += n;
                        }
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                catch (Exception e) { Console.WriteLine("link failed: " + e); }
                finally { lock (state) state.Online.RemoveAll(s => s.Stream == stream); }
            }
        }
    }

    /// <summary>Reads a client body: the client writes fixed-width big-endian numbers and 2-byte-length UTF-8 strings.</summary>
    public class In
    {
        readonly ByteArray b;
        public In(ByteArray b) { this.b = b; }
        long Num(int n) { long v = 0; foreach (var x in b.ReadBytes(n)) v = (v << 8) | x; return v; }
        public byte Byte() => b.ReadByte();
        public bool Bool() => b.ReadBoolean();
        public short Short() => (short)Num(2);
        public int Int() => (int)Num(4);
        public long Long() => Num(8);
        public string Str() => Encoding.UTF8.GetString(b.ReadBytes(b.ReadNormalUnsignedShort()));
    }

    /// <summary>Writes a server body as the client reads it: ReadShort/ReadInt/ReadLong and the UTF length are
    /// varints (7 bits a byte, low group first), bytes and booleans are one byte.</summary>
    public class Out
    {
        public readonly ByteArray B = new ByteArray(256);
        void Var(ulong v) { do { B.WriteByte((int)(v & 0x7F | (v > 0x7F ? 0x80UL : 0))); v >>= 7; } while (v != 0); }
        public Out Byte(int v) { B.WriteByte(v); return this; }
        public Out Bool(bool v) { B.WriteBoolean(v); return this; }
        public Out Short(int v) { Var((uint)(short)v); return this; }
        public Out Int(int v) { Var((uint)v); return this; }
        public Out Long(long v) { Var((ulong)v); return this; }
        public Out Str(string s) { var x = Encoding.UTF8.GetBytes(s ?? ""); Var((uint)x.Length); B.WriteBytes(x); return this; }
    }

    public partial class State
    {
        /// <summary>Tokens given to the publisher SDK's sign-ins (sdk.login.php), each to its account's name.</summary>
        public readonly System.Collections.Generic.Dictionary<string, string> SdkTokens = new System.Collections.Generic.Dictionary<string, string>();
    }

    /// <summary>The HTTP files the client loads from the server list's url: media/config.xml (game address),
    /// the service list itself, the dev platform's account check/registration and the guest registration (platformDomain), and the publisher
    /// SDK's sign-in (sdk.login.php?account=: "ok:account id:token", the account made at the first sign-in).</summary>
    static class Http
    {
        public static void Answer(Stream stream, string request, State state)
        {
            string target = request.Split(' ')[1];
            string path = target.Split('?')[0];
            var query = target.Contains('?') ? target.Substring(target.IndexOf('?') + 1).Split('&').Select(p => p.Split('='))
                .ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "") : new System.Collections.Generic.Dictionary<string, string>();
            string body = null;
            lock (state)
            {
                if (path.EndsWith("/media/config.xml"))
                    body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><config><LoginAddress>127.0.0.1</LoginAddress><LoginPort>" + Program.Port + "</LoginPort></config>";
                else if (path.EndsWith("/ios_service.xml"))
                    body = File.ReadAllText(Path.Combine(Program.ResourcesDir, "Configs", "ios_service.xml"));
                else if (path.EndsWith("client.userverify.php"))
                    body = !query.TryGetValue("username", out var u) || u.Trim() == "" ? "fail:1" : state.Accounts.ContainsKey(u) ? "fail:2" : "ok";
                else if (path.EndsWith("sdk.login.php"))
                {
                    if (!query.TryGetValue("account", out var u) || u.Trim() == "") body = "fail:1";
                    else
                    {
                        if (!state.Accounts.ContainsKey(u)) state.Accounts[u] = new Account { Name = u, Password = Guid.NewGuid().ToString("N") };
                        string token = Guid.NewGuid().ToString("N");
                        state.SdkTokens[token] = u;
                        body = "ok:" + (100000 + state.Accounts.Keys.ToList().IndexOf(u)) + ":" + token;
                    }
                }
                else if (path.EndsWith("client.quickreg.php"))
                {
                    string u = "guest" + (100000 + state.Accounts.Count), p = Guid.NewGuid().ToString("N").Substring(0, 8);
                    while (state.Accounts.ContainsKey(u)) u += "x";
                    state.Accounts[u] = new Account { Name = u, Password = p };
                    body = "ok:1:" + (100000 + state.Accounts.Keys.ToList().IndexOf(u)) + ":" + u + ":" + p;
                }
                else if (path.EndsWith("client.reg.php"))
                {
                    query.TryGetValue("username", out var u);
                    query.TryGetValue("password", out var p);
                    if (string.IsNullOrWhiteSpace(u) || string.IsNullOrEmpty(p)) body = "fail:1";
                    else if (state.Accounts.ContainsKey(u)) body = "fail:2";
                    else { state.Accounts[u] = new Account { Name = u, Password = p }; body = "ok"; }
                }
            }
            Console.WriteLine("[HTTP] " + path + (body == null ? " 404" : ""));
            byte[] data = Encoding.UTF8.GetBytes(body ?? "not found");
            string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(data);
        }
    }
}
