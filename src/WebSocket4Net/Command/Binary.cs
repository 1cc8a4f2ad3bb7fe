/*
 * Handles a binary frame by passing its payload to the session's data-received event, which is how
 * frames reach handlers such as NetManager's receive queue.
 */
namespace WebSocket4Net.Command
{
    /// <summary>
    /// Binary command for Binary fragment
    /// </summary>
    public class Binary : WebSocketCommandBase
    {
        public Binary()
        {

        }

        public override void ExecuteCommand(WebSocket session, WebSocketCommandInfo commandInfo)
        {
            session.FireDataReceived(commandInfo.Data);
        }

        public override string Name
        {
            get { return OpCode.Binary.ToString(); }
        }
    }
}
