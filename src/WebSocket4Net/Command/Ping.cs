/*
 * Answers a ping by sending a pong through the session's protocol processor, carrying back the
 * same text the ping delivered.
 */
namespace WebSocket4Net.Command
{
    /// <summary>
    /// The ping command
    /// </summary>
    public class Ping : WebSocketCommandBase
    {
        public Ping()
        {

        }

        public override void ExecuteCommand(WebSocket session, WebSocketCommandInfo commandInfo)
        {
            string text = commandInfo.Text;
            session.ProtocolProcessor.SendPong(session, text);
        }

        public override string Name
        {
            get { return OpCode.Ping.ToString(); }
        }
    }
}
