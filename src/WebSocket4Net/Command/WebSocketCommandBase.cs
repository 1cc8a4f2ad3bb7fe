/*
 * Base for WebSocket commands: each subclass supplies its name and an ExecuteCommand that acts on
 * the WebSocket session with the parsed command info, which satisfies both the typed and untyped
 * command interfaces.
 */
using SuperSocket.ClientEngine.Protocol;

namespace WebSocket4Net.Command
{
    /// <summary>
    /// Websocket command base
    /// </summary>
    public abstract class WebSocketCommandBase : ICommand<WebSocket, WebSocketCommandInfo>, ICommand
    {

        #region ICommand<WebSocket,WebSocketCommandInfo> Members

        public abstract void ExecuteCommand(WebSocket session, WebSocketCommandInfo commandInfo);

        #endregion

        #region ICommand Members

        public abstract string Name { get; }

        #endregion
    }
}
