namespace WebSocket4Net
{
    /// <summary>
    /// WebSocketContext
    /// </summary>
    public class WebSocketContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebSocketContext"/> class.
        /// </summary>
        public WebSocketContext()
        {

        }
    }
}
