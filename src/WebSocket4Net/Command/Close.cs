namespace WebSocket4Net.Command
{
    /// <summary>
    /// close command represent a close command from server, when server receive this, it will always send a close back
    /// </summary>
    public class Close : WebSocketCommandBase
    {
        public Close()
        {

        }

        public override void ExecuteCommand(WebSocket session, WebSocketCommandInfo commandInfo)
        {
            // there isn't a close handshake in draft 75, so
            // remote endpoint has already closed output, we just need to close socket
            if (session.StateCode == WebSocketStateConst.Closing)
            {
                // The session is already closing, so no reply close frame is sent.
                session.CloseWithoutHandshake();
                return;
            }

            short statusCode = commandInfo.CloseStatusCode;

            // A missing or non-positive code is replaced with the processor's no-status value
            // before closing.
            if (statusCode <= 0)
                statusCode = session.ProtocolProcessor.CloseStatusCode.NoStatusCode;

            session.Close(statusCode, commandInfo.Text);
        }

        public override string Name
        {
            get { return OpCode.Close.ToString(); }
        }
    }
}
