// Plain stand-in of the game's server: a WebSocket server on 127.0.0.1 that answers AccountLogin,
// AccountRegister, UsrSavSet, RankGetRange and RankCommit from what it is sent, keeping accounts,
// saved users and rank boards in one file in the game's data folder (GAME_DATA_DIR or its default),
// written when they change and read when it starts. It decodes with the game's own TSirius.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sirius.Protocol;
using Thrift.Protocol;
using Thrift.Transport;

public class GameServerStandIn
{
    class Account
    {
        public string Pass;
        public UserInfo User;
    }

    // What the file holds, in the game's own encoding.
    class Saved
    {
        public Dictionary<string, Account> Accounts;
        public Dictionary<int, List<SRankItem>> Boards;
    }

    TcpListener listener_;
    readonly List<TcpClient> clients_ = new List<TcpClient>();
    readonly Dictionary<string, Account> accounts_ = new Dictionary<string, Account>();
    readonly Dictionary<string, Account> sessions_ = new Dictionary<string, Account>();
    readonly Dictionary<int, List<SRankItem>> boards_ = new Dictionary<int, List<SRankItem>>();

    string file_;

    public int Port { get; private set; }

    /// <summary>Listens on 127.0.0.1:port; port 0 takes a free one (see Port).</summary>
    public void Start(int port)
    {
        file_ = Path.Combine(UnityEngine.EngineHost.DataRoot, "GameServer.dat");
        if (File.Exists(file_))
        {
            Saved saved = TSirius.DesirializeObject<Saved>(File.ReadAllBytes(file_));
            foreach (KeyValuePair<string, Account> p in saved.Accounts)
                accounts_[p.Key] = p.Value;
            foreach (KeyValuePair<int, List<SRankItem>> p in saved.Boards)
                boards_[p.Key] = p.Value;
        }
        listener_ = new TcpListener(IPAddress.Loopback, port);
        listener_.Start();
        Port = ((IPEndPoint)listener_.LocalEndpoint).Port;
        Task.Run(AcceptLoop);
    }

    /// <summary>Stops listening and drops every open connection.</summary>
    public void Stop()
    {
        listener_.Stop();
        lock (clients_)
        {
            foreach (TcpClient c in clients_)
                c.Close();
            clients_.Clear();
        }
    }

    async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener_.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            lock (clients_)
                clients_.Add(client);
            _ = Task.Run(() => Serve(client));
        }
    }

    async Task Serve(TcpClient client)
    {
        try
        {
            NetworkStream stream = client.GetStream();
            if (!Handshake(stream))
                return;
            WebSocket ws = WebSocket.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30));
            byte[] buf = new byte[8192];
            MemoryStream msg = new MemoryStream();
            while (ws.State == WebSocketState.Open)
            {
                WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    break;
                }
                msg.Write(buf, 0, r.Count);
                if (!r.EndOfMessage)
                    continue;
                byte[] reply;
                lock (accounts_)
                    reply = Handle(msg.ToArray());
                msg.SetLength(0);
                if (reply != null)
                    await ws.SendAsync(new ArraySegment<byte>(reply), WebSocketMessageType.Binary, true, CancellationToken.None);
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            lock (clients_)
                clients_.Remove(client);
            client.Close();
        }
    }

    /// <summary>Reads the HTTP upgrade request and answers 101 (any Sec-WebSocket-Version).</summary>
    static bool Handshake(NetworkStream stream)
    {
        StringBuilder head = new StringBuilder();
        while (!head.ToString().EndsWith("\r\n\r\n"))
        {
            int b = stream.ReadByte();
            if (b < 0)
                return false;
            head.Append((char)b);
        }
        // Only the key header is read; the request line and the Upgrade and Connection headers go
        // unchecked, whereas a server keeping the WebSocket standard rejects a handshake that
        // lacks them.
        string key = head.ToString().Split("\r\n").Select(l => l.Split(':', 2))
            .Where(p => p.Length == 2 && p[0].Trim().Equals("Sec-WebSocket-Key", StringComparison.OrdinalIgnoreCase))
            .Select(p => p[1].Trim()).FirstOrDefault();
        if (key == null)
            return false;
        string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
        stream.Write(answer, 0, answer.Length);
        return true;
    }

    /// <summary>
    /// One request ('t', name, session, token, content; or 'x' + the deflated request) to one
    /// reply ('t', name, token, ret, msg, then fields 1 result, 4 session, 5 server time).
    /// </summary>
    byte[] Handle(byte[] data)
    {
        if (data[0] == 'x')
        {
            using (DeflateStream z = new DeflateStream(new MemoryStream(data, 1, data.Length - 1), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                z.CopyTo(ms);
                data = ms.ToArray();
            }
        }
        TSiriusProtocol ip = new TSiriusProtocol(new TMemoryBuffer(data));
        ip.ReadByte();
        string name = ip.ReadString();
        string session = ip.ReadString();
        short token = ip.ReadI16();

        int ret = 0;
        string msg = string.Empty;
        object result = null;
        string newSession = null;
        bool changed = false;
        try
        {
            switch (name)
            {
                case "AccountLogin":
                    {
                        Dictionary<string, string> p = ReadParams(ip);
                        string key = p.GetValueOrDefault("name", "");
                        if (key == "")
                            key = p.GetValueOrDefault("plat") + ":" + p.GetValueOrDefault("platid");
                        string pass = p.GetValueOrDefault("pass", "");
                        Account acc;
                        if (!accounts_.TryGetValue(key, out acc))
                        {
                            accounts_[key] = acc = new Account { Pass = pass };
                            changed = true;
                        }
                        if (acc.Pass != pass)
                        {
                            ret = 1;
                            msg = "wrong password";
                            break;
                        }
                        newSession = Guid.NewGuid().ToString("N");
                        sessions_[newSession] = acc;
                        result = acc.User ?? new UserInfo();
                    }
                    break;
                case "AccountRegister":
                    {
                        Dictionary<string, string> p = ReadParams(ip);
                        if (accounts_.ContainsKey(p["name"]))
                        {
                            ret = 2;
                            msg = "account exists";
                            break;
                        }
                        accounts_[p["name"]] = new Account { Pass = p["pass"] };
                        changed = true;
                        result = new UserInfo();
                    }
                    break;
                case "UsrSavSet":
                    {
                        byte[] save = (byte[])TSirius.ReadObject(ip, null, typeof(byte[]));
                        Account acc;
                        if (!sessions_.TryGetValue(session, out acc))
                        {
                            ret = QueryManager.kNetErr_NeedLogin;
                            msg = "not logged in";
                            break;
                        }
                        acc.User = TSirius.DesirializeObject<UserInfo>(save);
                        changed = true;
                    }
                    break;
                case "RankGetRange":
                    {
                        Dictionary<string, string> p = ReadParams(ip);
                        int st = int.Parse(p["st"]);
                        result = Board(p["tbl"]).Skip(st).Take(int.Parse(p["end"]) - st).ToList();
                    }
                    break;
                case "RankCommit":
                    {
                        Dictionary<string, string> p = ReadParams(ip);
                        List<SRankItem> board = Board(p["tbl"]);
                        SRankItem item = board.Find(x => x.Uid == p["uid"]);
                        if (item == null)
                            board.Add(item = new SRankItem { Uid = p["uid"] });
                        item.DispName = p["nick"];
                        item.IconName = p["icon"];
                        item.Score = Math.Max(item.Score, int.Parse(p["score"]));
                        board.Sort((a, b) => b.Score.CompareTo(a.Score));
                        for (int i = 0; i < board.Count; i++)
                            board[i].Rank = i;
                        changed = true;
                    }
                    break;
                default:
                    ret = QueryManager.kNetErr_UnKnownCmd;
                    msg = "unknown query " + name;
                    break;
            }
        }
        catch (Exception e)
        {
            ret = QueryManager.kNetErr_Exception;
            msg = e.Message;
            result = null;
        }
        if (changed)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file_));
            File.WriteAllBytes(file_, TSirius.SerializeObject(new Saved { Accounts = accounts_, Boards = boards_ }));
        }

        TSiriusProtocol op = new TSiriusProtocol(new TMemoryBuffer());
        op.WriteByte((sbyte)'t');
        op.WriteString(name);
        op.WriteI16(token);
        op.WriteI32(ret);
        op.WriteString(msg);
        if (result != null)
        {
            op.WriteFieldBegin(new TField("result", TSirius.MapTType(result.GetType()), 1));
            TSirius.WriteObject(op, result, result.GetType());
        }
        if (newSession != null)
        {
            op.WriteFieldBegin(new TField("session", TType.String, 4));
            op.WriteString(newSession);
        }
        op.WriteFieldBegin(new TField("time", TType.I32, 5));
        op.WriteI32((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        op.WriteFieldStop();
        return ((TMemoryBuffer)op.Transport).GetBuffer();
    }

    static Dictionary<string, string> ReadParams(TProtocol ip)
    {
        return (Dictionary<string, string>)TSirius.ReadObject(ip, null, typeof(Dictionary<string, string>));
    }

    List<SRankItem> Board(string tbl)
    {
        int t = int.Parse(tbl);
        if (!boards_.ContainsKey(t))
            boards_[t] = new List<SRankItem>();
        return boards_[t];
    }
}
