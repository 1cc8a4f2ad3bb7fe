/*
 * Encodes the values TSirius asks for as fixed-width big-endian integers through one scratch
 * buffer, with WriteBytes and ReadBytes doing all number packing. Each header read must mirror its
 * write byte for byte. For example, an SRankItem with Uid "a", Rank 0, Score 3 and null names
 * takes 23 bytes: 8 for the Uid field, 7 each for Rank and Score, and 1 for Stop.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace Sirius.Protocol
{
    /// <summary>
    /// The wire encoding of client and server: big-endian binary. A string or binary is an i32
    /// length plus its bytes, a field a type byte plus an i16 id, Stop a single 0; a list is an
    /// element-type byte plus an i32 count, a map a key-type and a value-type byte plus an i32
    /// count. Struct begin and end write nothing, so a message starts with its first value.
    /// </summary>
    public class TSiriusProtocol : TProtocol
    {
        /// <summary>
        /// Eight bytes fit the widest value, an i64 or a double.
        /// </summary>
        byte[] buf_ = new byte[8];

        public TSiriusProtocol(TTransport trans)
            : base(trans)
        {
        }

        void WriteBytes(long v, int n)
        {
            for (int i = 0; i < n; i++)
            {
                // Most significant byte first: WriteI16(-2) takes the low two bytes of the
                // sign-extended value and writes FF FE.
                buf_[i] = (byte)(v >> (8 * (n - 1 - i)));
            }
            trans.Write(buf_, 0, n);
        }

        long ReadBytes(int n)
        {
            trans.ReadAll(buf_, 0, n);
            long v = 0;
            for (int i = 0; i < n; i++)
            {
                // Bytes are assembled unsigned and the narrowing casts in ReadI16, ReadI32 and
                // ReadByte restore the sign, so FF FE builds 65534 and ReadI16 turns it into -2.
                v = (v << 8) | buf_[i];
            }
            return v;
        }

        public override void WriteStructBegin(TStruct struc) { }
        public override void WriteStructEnd() { }
        public override void WriteFieldEnd() { }
        public override void WriteMapEnd() { }
        public override void WriteListEnd() { }

        public override void WriteFieldBegin(TField field)
        {
            // The TField name is dropped; only the type byte and the id reach the wire.
            WriteBytes((byte)field.Type, 1);
            WriteI16(field.ID);
        }

        public override void WriteFieldStop()
        {
            WriteBytes((byte)TType.Stop, 1);
        }

        public override void WriteMapBegin(TMap map)
        {
            WriteBytes((byte)map.KeyType, 1);
            WriteBytes((byte)map.ValueType, 1);
            WriteI32(map.Count);
        }

        public override void WriteListBegin(TList list)
        {
            WriteBytes((byte)list.ElementType, 1);
            WriteI32(list.Count);
        }

        public override void WriteBool(bool b) { WriteBytes(b ? 1 : 0, 1); }
        public override void WriteByte(sbyte b) { WriteBytes(b, 1); }
        public override void WriteI16(short i16) { WriteBytes(i16, 2); }
        public override void WriteI32(int i32) { WriteBytes(i32, 4); }
        public override void WriteI64(long i64) { WriteBytes(i64, 8); }
        /// <summary>
        /// Doubles travel as their raw IEEE 754 bits, so values round-trip exactly.
        /// </summary>
        public override void WriteDouble(double d) { WriteBytes(BitConverter.DoubleToInt64Bits(d), 8); }

        public override void WriteBinary(byte[] b)
        {
            WriteI32(b.Length);
            trans.Write(b, 0, b.Length);
        }

        public override TStruct ReadStructBegin() { return new TStruct(); }
        public override void ReadStructEnd() { }
        public override void ReadFieldEnd() { }
        public override void ReadMapEnd() { }
        public override void ReadListEnd() { }

        public override TField ReadFieldBegin()
        {
            TType type = (TType)ReadBytes(1);
            // Stop carries no id, so none is read and the field reports id 0.
            return new TField(string.Empty, type, type == TType.Stop ? (short)0 : ReadI16());
        }

        public override TMap ReadMapBegin()
        {
            TType key = (TType)ReadBytes(1);
            TType value = (TType)ReadBytes(1);
            return new TMap(key, value, ReadI32());
        }

        public override TList ReadListBegin()
        {
            TType type = (TType)ReadBytes(1);
            return new TList(type, ReadI32());
        }

        public override bool ReadBool() { return ReadBytes(1) != 0; }
        public override sbyte ReadByte() { return (sbyte)ReadBytes(1); }
        public override short ReadI16() { return (short)ReadBytes(2); }
        public override int ReadI32() { return (int)ReadBytes(4); }
        public override long ReadI64() { return ReadBytes(8); }
        public override double ReadDouble() { return BitConverter.Int64BitsToDouble(ReadBytes(8)); }

        public override byte[] ReadBinary()
        {
            // The i32 length prefix sizes the array before the bytes themselves are read.
            byte[] b = new byte[ReadI32()];
            trans.ReadAll(b, 0, b.Length);
            return b;
        }
    }
}
