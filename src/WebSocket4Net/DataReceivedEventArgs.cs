using System;

namespace WebSocket4Net
{
    /// <summary>
    /// Data reveived event args
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the given array reference; this constructor makes no copy.
        /// </summary>
        public DataReceivedEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}
