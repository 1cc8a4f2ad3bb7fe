// Replacement of the Thrift 0.9 C# API: Thrift.Transport.TMemoryBuffer.
using System.IO;

namespace Thrift.Transport
{
    /// <summary>
    /// Lacks Thrift's IsOpen, Open and Close and its static Serialize and DeSerialize helpers.
    /// </summary>
    public class TMemoryBuffer : TTransport
    {
        readonly MemoryStream stream_;

        public TMemoryBuffer()
        {
            stream_ = new MemoryStream();
        }

        public TMemoryBuffer(byte[] buf)
        {
            stream_ = new MemoryStream(buf);
        }

        /// <summary>Exactly the bytes written, no spare capacity.</summary>
        public byte[] GetBuffer()
        {
            return stream_.ToArray();
        }

        public override bool Peek()
        {
            return stream_.Position < stream_.Length;
        }

        public override int Read(byte[] buf, int off, int len)
        {
            return stream_.Read(buf, off, len);
        }

        public override void Write(byte[] buf, int off, int len)
        {
            stream_.Write(buf, off, len);
        }

        public override void Dispose()
        {
            stream_.Dispose();
        }
    }
}
