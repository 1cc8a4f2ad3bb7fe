/*
 * Checks the server's handshake reply through the session's protocol processor. If the check
 * fails, it raises the session's error event with the description and closes the session with the
 * protocol-error status. If it passes, it calls OnHandshaked on the session and does nothing else.
 */
namespace WebSocket4Net.Command
{
    /// <summary>
    /// The Handshake command is used for send any data after handshake
    /// </summary>
    public class Handshake : WebSocketCommandBase
    {
        public Handshake()
        {

        }

        public override void ExecuteCommand(WebSocket session, WebSocketCommandInfo commandInfo)
        {
            string description;
            if (!session.ProtocolProcessor.VerifyHandshake(session, commandInfo, out description))
            {
                session.FireError(new System.Exception(description));
                session.Close(session.ProtocolProcessor.CloseStatusCode.ProtocolError, description);
                return;
            }

            session.OnHandshaked();
        }

        public override string Name
        {
            get { return OpCode.Handshake.ToString(); }
        }
    }
}
