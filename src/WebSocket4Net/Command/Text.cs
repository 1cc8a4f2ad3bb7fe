/*
 * Handles a text frame by raising the session's message-received event with its text; binary data
 * goes through the Binary command instead.
 */
namespace WebSocket4Net.Command
{
    /// <summary>
    /// Text command for Text fragment
    /// </summary>
    public class Text : WebSocketCommandBase
    {
        public Text()
        {

        }

        public override void ExecuteCommand(WebSocket session, WebSocketCommandInfo commandInfo)
        {
            session.FireMessageReceived(commandInfo.Text);
        }

        public override string Name
        {
            get { return OpCode.Text.ToString(); }
        }
    }
}
