// Stand-in for the parts of WebSocket4Net.Protocol that the commands and WebSocketCommandInfo use:
// the data frame, the protocol processor (RFC 6455 client) and the close codes (replacement, not the library's code).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SuperSocket.ClientEngine.Protocol;

namespace WebSocket4Net.Protocol
{
    /// <summary>
    /// One received frame; InnerData holds its header followed by its payload.
    /// </summary>
    public class WebSocketDataFrame
    {
        public WebSocketDataFrame()
        {
            InnerData = new ArraySegmentList();
        }

        public ArraySegmentList InnerData { get; private set; }
        public bool FIN { get; internal set; }
        public sbyte OpCode { get; internal set; }
        public bool HasMask { get; internal set; }
        public long ActualPayloadLength { get; internal set; }
        public byte[] MaskKey { get; internal set; }
    }

    /// <summary>
    /// Only three close codes are given here. RFC 6455, and the library's close status class, also
    /// name others, such as 1001 for going away, that this stub cannot return.
    /// </summary>
    class CloseStatusCodeRfc6455
    {
        public short NormalClosure { get { return 1000; } }
        public short ProtocolError { get { return 1002; } }
        public short NoStatusCode { get { return 1005; } }
    }

    /// <summary>
    /// RFC 6455 client side: the upgrade request and its check, masked frames out, frames in.
    /// </summary>
    class Rfc6455Processor
    {
        const string Magic = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

        private string m_Key;

        public CloseStatusCodeRfc6455 CloseStatusCode { get; } = new CloseStatusCodeRfc6455();

        public byte[] CreateHandshake(Uri uri, string subProtocol)
        {
            m_Key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));

            var request = new StringBuilder();
            request.Append("GET ").Append(uri.PathAndQuery).Append(" HTTP/1.1\r\n");
            request.Append("Host: ").Append(uri.Authority).Append("\r\n");
            request.Append("Upgrade: websocket\r\nConnection: Upgrade\r\n");
            request.Append("Sec-WebSocket-Key: ").Append(m_Key).Append("\r\n");
            request.Append("Sec-WebSocket-Version: 13\r\n");
            if (!string.IsNullOrEmpty(subProtocol))
                request.Append("Sec-WebSocket-Protocol: ").Append(subProtocol).Append("\r\n");
            request.Append("\r\n");

            return Encoding.ASCII.GetBytes(request.ToString());
        }

        /// <summary>
        /// Reads the server's HTTP answer up to its blank line.
        /// </summary>
        public string ReadHandshake(Stream input)
        {
            var text = new StringBuilder();

            while (text.Length < 4 || text.ToString(text.Length - 4, 4) != "\r\n\r\n")
            {
                int b = input.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException("connection closed during the handshake");
                text.Append((char)b);
            }

            return text.ToString();
        }

        public bool VerifyHandshake(WebSocket websocket, WebSocketCommandInfo handshakeInfo, out string description)
        {
            var lines = handshakeInfo.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var status = lines.Length > 0 ? lines[0].Split(' ') : new string[0];

            if (status.Length < 2 || status[1] != "101")
            {
                description = "handshake refused: " + (lines.Length > 0 ? lines[0] : "no answer");
                return false;
            }

            string accept = null;
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0 && lines[i].Substring(0, colon).Trim().Equals("Sec-WebSocket-Accept", StringComparison.OrdinalIgnoreCase))
                    accept = lines[i].Substring(colon + 1).Trim();
            }

            var expected = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(m_Key + Magic)));
            if (accept != expected)
            {
                description = "handshake failed: Sec-WebSocket-Accept does not match";
                return false;
            }

            description = string.Empty;
            return true;
        }

        public void SendPong(WebSocket websocket, string pong)
        {
            var data = Encoding.UTF8.GetBytes(pong ?? string.Empty);
            SendFrame(websocket, OpCode.Pong, data, 0, data.Length);
        }

        public void SendData(WebSocket websocket, byte[] data, int offset, int length)
        {
            SendFrame(websocket, OpCode.Binary, data, offset, length);
        }

        /// <summary>
        /// NoStatusCode may not travel in a frame, so it gives an empty close payload.
        /// </summary>
        public void SendCloseHandshake(WebSocket websocket, int statusCode, string closeReason)
        {
            byte[] payload = new byte[0];

            if (statusCode != CloseStatusCode.NoStatusCode)
            {
                var reason = Encoding.UTF8.GetBytes(closeReason ?? string.Empty);
                payload = new byte[2 + reason.Length];
                payload[0] = (byte)(statusCode >> 8);
                payload[1] = (byte)statusCode;
                reason.CopyTo(payload, 2);
            }

            SendFrame(websocket, OpCode.Close, payload, 0, payload.Length);
        }

        /// <summary>
        /// One final frame, masked with a fresh key as a client must.
        /// </summary>
        void SendFrame(WebSocket websocket, int opCode, byte[] data, int offset, int length)
        {
            int ext = length < 126 ? 0 : (length <= 0xFFFF ? 2 : 8);
            var frame = new byte[6 + ext + length];

            frame[0] = (byte)(0x80 | opCode);
            frame[1] = (byte)(0x80 | (ext == 0 ? length : (ext == 2 ? 126 : 127)));
            for (int i = 0; i < ext; i++)
                frame[1 + ext - i] = (byte)((long)length >> (8 * i));

            var mask = RandomNumberGenerator.GetBytes(4);
            mask.CopyTo(frame, 2 + ext);
            for (int i = 0; i < length; i++)
                frame[6 + ext + i] = (byte)(data[offset + i] ^ mask[i % 4]);

            websocket.SendRaw(frame);
        }

        /// <summary>
        /// Reads one frame (7-, 16- or 64-bit length); null when the stream ends between frames.
        /// </summary>
        public WebSocketDataFrame ReadFrame(Stream input)
        {
            int b0 = input.ReadByte();
            if (b0 < 0)
                return null;

            int b1 = input.ReadByte();
            int len = b1 & 0x7F;
            int ext = len == 126 ? 2 : (len == 127 ? 8 : 0);
            bool masked = (b1 & 0x80) != 0;

            var header = new byte[2 + ext + (masked ? 4 : 0)];
            header[0] = (byte)b0;
            header[1] = (byte)b1;
            input.ReadExactly(header, 2, header.Length - 2);

            long payloadLength = ext == 0 ? len : 0;
            for (int i = 0; i < ext; i++)
                payloadLength = (payloadLength << 8) | header[2 + i];

            var frame = new WebSocketDataFrame
            {
                FIN = (b0 & 0x80) != 0,
                OpCode = (sbyte)(b0 & 0x0F),
                HasMask = masked,
                ActualPayloadLength = payloadLength,
                MaskKey = masked ? header[(header.Length - 4)..] : null
            };

            var payload = new byte[checked((int)payloadLength)];
            input.ReadExactly(payload, 0, payload.Length);

            frame.InnerData.AddSegment(header, 0, header.Length);
            if (payload.Length > 0)
                frame.InnerData.AddSegment(payload, 0, payload.Length);

            return frame;
        }
    }
}
