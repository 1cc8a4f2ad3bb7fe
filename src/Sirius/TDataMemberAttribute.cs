using System;

namespace Thrift.Protocol
{
    /// <summary>
    /// Marks a field or property that TSirius reads and writes, with its Thrift field id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TDataMemberAttribute : Attribute
    {
        public short ID { get; private set; }

        public TDataMemberAttribute(int id)
        {
            ID = (short)id;
        }
    }
}
