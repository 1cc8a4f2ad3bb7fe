// Replacement of the Thrift 0.9 C# API: Thrift.Transport.TTransport.
using System;
using System.IO;

namespace Thrift.Transport
{
    public abstract class TTransport : IDisposable
    {
        /// <summary>True while unread bytes remain; consumes nothing.</summary>
        public abstract bool Peek();

        public abstract int Read(byte[] buf, int off, int len);

        public abstract void Write(byte[] buf, int off, int len);

        /// <summary>
        /// A short read ends in EndOfStreamException, where Thrift throws TTransportException.
        /// </summary>
        public int ReadAll(byte[] buf, int off, int len)
        {
            int got = 0;
            while (got < len)
            {
                int n = Read(buf, off + got, len - got);
                if (n <= 0)
                    throw new EndOfStreamException("Cannot read, remote side has closed");
                got += n;
            }
            return got;
        }

        public virtual void Dispose()
        {
        }
    }
}
