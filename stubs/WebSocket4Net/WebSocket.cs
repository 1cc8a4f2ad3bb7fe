// Stand-in for the WebSocket class of WebSocket4Net that NetManager and the src commands call
// (replacement, not the library's code). Transport: a TcpClient and the RFC 6455 client processor.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SuperSocket.ClientEngine.Protocol;
using WebSocket4Net.Command;
using WebSocket4Net.Protocol;

namespace WebSocket4Net
{
    /// <summary>
    /// Open() returns at once; a background thread connects, shakes hands and hands each received
    /// frame (or fragment list) to the command named by its opcode. Every failure ends in Closed.
    /// </summary>
    public class WebSocket : IDisposable
    {
        const int ConnectTimeout = 5000;
        const int CloseTimeout = 3000;

        private readonly Uri m_Uri;
        private readonly string m_SubProtocol;
        private readonly Rfc6455Processor m_Processor = new Rfc6455Processor();
        private readonly Dictionary<string, ICommand<WebSocket, WebSocketCommandInfo>> m_Commands = new Dictionary<string, ICommand<WebSocket, WebSocketCommandInfo>>();
        private readonly object m_Lock = new object();
        private readonly object m_SendLock = new object();
        private TcpClient m_Client;
        private volatile int m_StateCode = WebSocketStateConst.None;

        /// <summary>
        /// Only DataReceived exists here. The library's WebSocket also raises Opened, Closed, Error
        /// and MessageReceived events, which this stub neither declares nor raises.
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived;

        /// <summary>
        /// The version argument is ignored, and the stub always uses Rfc6455Processor. The
        /// library's constructor chooses its protocol processor by this version.
        /// </summary>
        public WebSocket(string uri, string subProtocol, WebSocketVersion version)
        {
            m_Uri = new Uri(uri);
            m_SubProtocol = subProtocol;
            LastActiveTime = DateTime.Now;

            foreach (var command in new WebSocketCommandBase[] { new Handshake(), new Text(), new Binary(), new Close(), new Ping(), new Pong() })
                m_Commands[command.Name] = command;
        }

        public int StateCode
        {
            get { return m_StateCode; }
        }

        public WebSocketState State
        {
            get { return (WebSocketState)m_StateCode; }
        }

        public bool Handshaked { get; private set; }

        public DateTime LastActiveTime { get; private set; }

        internal Rfc6455Processor ProtocolProcessor
        {
            get { return m_Processor; }
        }

        internal string LastPongResponse { get; set; }

        public void Open()
        {
            TcpClient client;

            lock (m_Lock)
            {
                if (m_StateCode != WebSocketStateConst.None && m_StateCode != WebSocketStateConst.Closed)
                    return;

                m_StateCode = WebSocketStateConst.Connecting;
                Handshaked = false;
                LastActiveTime = DateTime.Now;
                client = m_Client = new TcpClient { NoDelay = true };
            }

            new Thread(Run) { IsBackground = true, Name = "WebSocket " + m_Uri }.Start(client);
        }

        void Run(object state)
        {
            var client = (TcpClient)state;

            try
            {
                if (!client.ConnectAsync(m_Uri.Host, m_Uri.Port < 0 ? 80 : m_Uri.Port).Wait(ConnectTimeout))
                    throw new TimeoutException("connecting to " + m_Uri + " timed out");

                client.ReceiveTimeout = ConnectTimeout;
                client.GetStream().Write(m_Processor.CreateHandshake(m_Uri, m_SubProtocol));
                var input = new System.IO.BufferedStream(client.GetStream());
                LastActiveTime = DateTime.Now;

                Execute(new WebSocketCommandInfo(OpCode.Handshake.ToString(), m_Processor.ReadHandshake(input)));
                if (!Handshaked || client != m_Client)
                    return;

                client.ReceiveTimeout = 0;
                List<WebSocketDataFrame> fragments = null;
                WebSocketDataFrame frame;

                while ((frame = m_Processor.ReadFrame(input)) != null)
                {
                    LastActiveTime = DateTime.Now;

                    if (frame.OpCode == OpCode.Continuation)
                    {
                        fragments.Add(frame);
                        if (frame.FIN)
                        {
                            Execute(new WebSocketCommandInfo(fragments));
                            fragments = null;
                        }
                    }
                    else if (!frame.FIN)
                        fragments = new List<WebSocketDataFrame> { frame };
                    else
                        Execute(new WebSocketCommandInfo(frame));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Lost(client);
            }
        }

        void Execute(WebSocketCommandInfo commandInfo)
        {
            ICommand<WebSocket, WebSocketCommandInfo> command;
            if (m_Commands.TryGetValue(commandInfo.Key, out command))
                command.ExecuteCommand(this, commandInfo);
        }

        public void Send(byte[] data, int offset, int length)
        {
            m_Processor.SendData(this, data, offset, length);
        }

        /// <summary>
        /// Writes bytes to the current connection; a failed write ends it.
        /// </summary>
        internal void SendRaw(byte[] data)
        {
            var client = m_Client;
            if (client == null)
                return;

            try
            {
                lock (m_SendLock)
                    client.GetStream().Write(data, 0, data.Length);
                LastActiveTime = DateTime.Now;
            }
            catch (Exception)
            {
                Lost(client);
            }
        }

        public void Close()
        {
            Close(m_Processor.CloseStatusCode.NormalClosure, string.Empty);
        }

        /// <summary>
        /// When open, sends the close frame and waits (at most CloseTimeout) for the server's close;
        /// while connecting, drops the connection.
        /// </summary>
        public void Close(int statusCode, string reason)
        {
            TcpClient client;
            bool handshake;

            lock (m_Lock)
            {
                client = m_Client;
                if (client == null || m_StateCode == WebSocketStateConst.Closing)
                    return;

                handshake = m_StateCode == WebSocketStateConst.Open;
                if (handshake)
                    m_StateCode = WebSocketStateConst.Closing;
            }

            if (!handshake)
            {
                Lost(client);
                return;
            }

            m_Processor.SendCloseHandshake(this, statusCode, reason);
            Task.Delay(CloseTimeout).ContinueWith(t => Lost(client));
        }

        internal void CloseWithoutHandshake()
        {
            Lost(m_Client);
        }

        /// <summary>
        /// Ends the given connection if it is still the current one.
        /// </summary>
        void Lost(TcpClient client)
        {
            lock (m_Lock)
            {
                if (client == null || client != m_Client)
                    return;

                m_Client = null;
                Handshaked = false;
                m_StateCode = WebSocketStateConst.Closed;
            }

            client.Dispose();
        }

        /// <summary>
        /// The library raises its Opened event once the handshake succeeds. This stub only sets
        /// Handshaked, the Open state and the activity time.
        /// </summary>
        internal void OnHandshaked()
        {
            lock (m_Lock)
            {
                if (m_StateCode != WebSocketStateConst.Connecting)
                    return;

                Handshaked = true;
                m_StateCode = WebSocketStateConst.Open;
                LastActiveTime = DateTime.Now;
            }
        }

        internal void FireDataReceived(byte[] data)
        {
            var handler = DataReceived;
            if (handler != null)
                handler(this, new DataReceivedEventArgs(data));
        }

        // Text frames and errors have no listener in the game: they are dropped.
        internal void FireMessageReceived(string message) { }

        internal void FireError(Exception e) { }

        public void Dispose()
        {
            CloseWithoutHandshake();
        }
    }
}
