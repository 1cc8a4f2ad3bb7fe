// Replacement of the Thrift 0.9 C# API: TType, TField, TStruct, TList, TMap.
namespace Thrift.Protocol
{
    /// <summary>
    /// Lacks Thrift's Void (1) and Set (14).
    /// </summary>
    public enum TType : byte
    {
        Stop = 0,
        Bool = 2,
        Byte = 3,
        Double = 4,
        I16 = 6,
        I32 = 8,
        I64 = 10,
        String = 11,
        Struct = 12,
        Map = 13,
        List = 15,
    }

    public struct TStruct
    {
    }

    public struct TField
    {
        /// <summary>
        /// Drops name, which Thrift's TField keeps as Name.
        /// </summary>
        public TField(string name, TType type, short id)
        {
            Type = type;
            ID = id;
        }

        public TType Type { get; }
        public short ID { get; }
    }

    public struct TList
    {
        public TList(TType elementType, int count)
        {
            ElementType = elementType;
            Count = count;
        }

        public TType ElementType { get; }
        public int Count { get; }
    }

    public struct TMap
    {
        public TMap(TType keyType, TType valueType, int count)
        {
            KeyType = keyType;
            ValueType = valueType;
            Count = count;
        }

        public TType KeyType { get; }
        public TType ValueType { get; }
        public int Count { get; }
    }
}
