// Stand-in for the parts of WebSocket4Net that name versions, states and opcodes
// (replacement, not the library's code).
namespace WebSocket4Net
{
    /// <summary>
    /// The handshake always speaks RFC 6455 (version 13); its framing is that of draft hybi-10.
    /// </summary>
    public enum WebSocketVersion
    {
        DraftHybi10 = 8
    }

    public enum WebSocketState
    {
        None = -1,
        Connecting = 0,
        Open = 1,
        Closed = 3
    }

    public static class WebSocketStateConst
    {
        public const int None = -1;
        public const int Connecting = 0;
        public const int Open = 1;
        public const int Closing = 2;
        public const int Closed = 3;
    }

    /// <summary>
    /// Int constants, so that a command's Name and a frame's Key give the same text.
    /// </summary>
    public class OpCode
    {
        public const int Handshake = -1;
        public const int Continuation = 0;
        public const int Text = 1;
        public const int Binary = 2;
        public const int Close = 8;
        public const int Ping = 9;
        public const int Pong = 10;
    }
}
