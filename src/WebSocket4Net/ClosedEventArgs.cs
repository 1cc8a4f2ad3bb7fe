using System;

namespace WebSocket4Net
{
    /// <summary>
    /// WebSocket closed event args
    /// </summary>
    public class ClosedEventArgs : EventArgs
    {
        /// <summary>
        /// Close status code and reason text, both fixed at construction.
        /// </summary>
        public ClosedEventArgs(short code, string reason)
        {
            Code = code;
            Reason = reason;
        }

        /// <summary>
        /// Gets the code.
        /// </summary>
        public short Code { get; private set; }
        /// <summary>
        /// Gets the reason.
        /// </summary>
        public string Reason { get; private set; }
    }
}
