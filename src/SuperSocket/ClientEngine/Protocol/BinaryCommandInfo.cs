/*
 * Command info whose payload is a raw byte array; the key and data are passed straight to
 * CommandInfo.
 */
using SuperSocket.ClientEngine.Protocol;

namespace SuperSocket.ClientEngine.Protocol
{
    public class BinaryCommandInfo : CommandInfo<byte[]>
    {
        public BinaryCommandInfo(string key, byte[] data)
            : base(key, data)
        {
            
        }
    }
}
