/*
 * Stores the text of the latest pong on the session, replacing the previous value; nothing is sent
 * back.
 */
namespace WebSocket4Net.Command
{
    /// <summary>
    /// The pong command
    /// </summary>
    public class Pong : WebSocketCommandBase
    {
        public Pong()
        {

        }

        public override void ExecuteCommand(WebSocket session, WebSocketCommandInfo commandInfo)
        {
            session.LastPongResponse = commandInfo.Text;
        }

        public override string Name
        {
            get { return OpCode.Pong.ToString(); }
        }
    }
}
