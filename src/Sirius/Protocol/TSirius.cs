/*
 * Turns objects into Thrift values and back by reflection. WriteObject and ReadObject both switch
 * on MapTType and recurse into list elements, map keys and values, and struct members, with
 * GetMembers supplying each class's numbered members from a per-type cache. SerializeObject and
 * DesirializeObject wrap them in a TSiriusProtocol over a memory buffer, ModifyObject reads into
 * one member of an existing root, and ToString walks values the same way.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Thrift.Protocol;
using Thrift.Transport;

namespace Sirius.Protocol
{
    /// <summary>
    /// Reflection serializer over TProtocol. A class is a struct of its [TDataMember] fields and
    /// properties (a class with none uses its public fields, numbered in declaration order);
    /// lists, dictionaries, enums (as i32), float (as double), string and byte[] (as binary) map to
    /// their Thrift types. Null members are not written; absent fields keep their defaults.
    /// </summary>
    public static class TSirius
    {
        /// <summary>
        /// One serialized member: its field id, its field or property, and its declared type, which
        /// picks both the wire type and how to recurse.
        /// </summary>
        class Member
        {
            public short id;
            public MemberInfo info;
            public Type type;

            public object Get(object obj)
            {
                return info is FieldInfo f ? f.GetValue(obj) : ((PropertyInfo)info).GetValue(obj);
            }

            public void Set(object obj, object value)
            {
                if (info is FieldInfo f)
                    f.SetValue(obj, value);
                else
                    ((PropertyInfo)info).SetValue(obj, value);
            }
        }

        static ConcurrentDictionary<Type, Member[]> members_ = new ConcurrentDictionary<Type, Member[]>();

        static Member[] GetMembers(Type t)
        {
            return members_.GetOrAdd(t, type =>
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // Public and non-public fields and properties both qualify when marked
                // [TDataMember]; ids come from the attribute, not from order.
                Member[] list = type.GetFields(flags).Cast<MemberInfo>().Concat(type.GetProperties(flags))
                    .Where(m => m.IsDefined(typeof(TDataMemberAttribute), true))
                    .Select(m => new Member { id = m.GetCustomAttribute<TDataMemberAttribute>(true).ID, info = m, type = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType })
                    .ToArray();
                if (list.Length == 0)
                {
                    // Fallback numbering: public instance fields in metadata-token order get ids
                    // 1, 2, 3 and so on; properties and non-public fields are ignored here.
                    list = type.GetFields(BindingFlags.Instance | BindingFlags.Public).OrderBy(f => f.MetadataToken)
                        .Select((f, i) => new Member { id = (short)(i + 1), info = f, type = f.FieldType }).ToArray();
                }
                return list;
            });
        }

        static Type[] GenericArgs(Type t, Type def)
        {
            // Accepts the generic definition itself or any interface that closes it, so List<int>
            // yields [int] for IList<> and Dictionary<string, int> yields [string, int] for
            // IDictionary<,>; null when neither matches.
            Type it = t.IsGenericType && t.GetGenericTypeDefinition() == def ? t : t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == def);
            return it == null ? null : it.GetGenericArguments();
        }

        public static TType MapTType(Type t)
        {
            if (t == typeof(bool)) return TType.Bool;
            if (t == typeof(sbyte) || t == typeof(byte)) return TType.Byte;
            if (t == typeof(short)) return TType.I16;
            if (t == typeof(int) || t.IsEnum) return TType.I32;
            if (t == typeof(long)) return TType.I64;
            if (t == typeof(float) || t == typeof(double)) return TType.Double;
            // byte[] must be tested before the list check, since it also implements IList<byte>
            // and would otherwise go out as a list of bytes.
            if (t == typeof(string) || t == typeof(byte[])) return TType.String;
            if (GenericArgs(t, typeof(IDictionary<,>)) != null) return TType.Map;
            if (GenericArgs(t, typeof(IList<>)) != null) return TType.List;
            // Anything not matched, including object and other classes, is treated as a struct of
            // its members.
            return TType.Struct;
        }

        public static void WriteObject(TProtocol oprot, object obj, Type t)
        {
            switch (MapTType(t))
            {
                case TType.Bool: oprot.WriteBool((bool)obj); break;
                // A boxed byte cannot be unboxed as sbyte, so it is cast in two steps; values
                // above 127 go out as negative sbytes with the same bits.
                case TType.Byte: oprot.WriteByte(obj is byte b ? (sbyte)b : (sbyte)obj); break;
                case TType.I16: oprot.WriteI16((short)obj); break;
                case TType.I32: oprot.WriteI32(Convert.ToInt32(obj)); break;
                case TType.I64: oprot.WriteI64((long)obj); break;
                case TType.Double: oprot.WriteDouble(Convert.ToDouble(obj)); break;
                case TType.String:
                    if (obj is byte[] bytes)
                        oprot.WriteBinary(bytes);
                    else
                        oprot.WriteString((string)obj ?? string.Empty);
                    break;
                case TType.List:
                    {
                        Type et = GenericArgs(t, typeof(IList<>))[0];
                        IList list = (IList)obj;
                        // The header carries the element type taken from the declared type, not
                        // from the items, followed by the count.
                        oprot.WriteListBegin(new TList(MapTType(et), list.Count));
                        foreach (object item in list)
                        {
                            WriteObject(oprot, item, et);
                        }
                        oprot.WriteListEnd();
                    }
                    break;
                case TType.Map:
                    {
                        Type[] kv = GenericArgs(t, typeof(IDictionary<,>));
                        IDictionary map = (IDictionary)obj;
                        oprot.WriteMapBegin(new TMap(MapTType(kv[0]), MapTType(kv[1]), map.Count));
                        foreach (DictionaryEntry pair in map)
                        {
                            WriteObject(oprot, pair.Key, kv[0]);
                            WriteObject(oprot, pair.Value, kv[1]);
                        }
                        oprot.WriteMapEnd();
                    }
                    break;
                default:
                    oprot.WriteStructBegin(new TStruct());
                    foreach (Member m in GetMembers(t))
                    {
                        object value = m.Get(obj);
                        // A null member writes no field at all, so a reader leaves that member at
                        // whatever it already holds; value-type members are never null and are
                        // always written.
                        if (value == null)
                            continue;
                        oprot.WriteFieldBegin(new TField(m.info.Name, MapTType(m.type), m.id));
                        WriteObject(oprot, value, m.type);
                        oprot.WriteFieldEnd();
                    }
                    // The Stop marker ends the struct; a type with no members writes only this, so
                    // SerializeObject(null) writes a single zero byte.
                    oprot.WriteFieldStop();
                    oprot.WriteStructEnd();
                    break;
            }
        }

        /// <summary>
        /// Reads one value of type t. A struct is read into obj when it is given, else into a new
        /// instance; lists and dictionaries are always new.
        /// </summary>
        public static object ReadObject(TProtocol iprot, object obj, Type t)
        {
            switch (MapTType(t))
            {
                case TType.Bool: return iprot.ReadBool();
                // The wire byte is signed; a byte member gets the same bits back, so -1 becomes
                // 255.
                case TType.Byte: return t == typeof(byte) ? (object)(byte)iprot.ReadByte() : iprot.ReadByte();
                case TType.I16: return iprot.ReadI16();
                case TType.I32: return t.IsEnum ? Enum.ToObject(t, iprot.ReadI32()) : iprot.ReadI32();
                case TType.I64: return iprot.ReadI64();
                // float members are read as double and narrowed, matching the widening on write.
                case TType.Double: return t == typeof(float) ? (object)(float)iprot.ReadDouble() : iprot.ReadDouble();
                case TType.String: return t == typeof(byte[]) ? (object)iprot.ReadBinary() : iprot.ReadString();
                case TType.List:
                    {
                        Type et = GenericArgs(t, typeof(IList<>))[0];
                        // The collection is built with Activator.CreateInstance, so t must be a
                        // concrete type with a parameterless constructor, such as List<int>.
                        IList list = (IList)Activator.CreateInstance(t);
                        TList tl = iprot.ReadListBegin();
                        for (int i = 0; i < tl.Count; i++)
                        {
                            list.Add(ReadObject(iprot, null, et));
                        }
                        iprot.ReadListEnd();
                        return list;
                    }
                case TType.Map:
                    {
                        Type[] kv = GenericArgs(t, typeof(IDictionary<,>));
                        IDictionary map = (IDictionary)Activator.CreateInstance(t);
                        TMap tm = iprot.ReadMapBegin();
                        for (int i = 0; i < tm.Count; i++)
                        {
                            object key = ReadObject(iprot, null, kv[0]);
                            // Indexer assignment means a repeated key keeps its last value instead
                            // of throwing.
                            map[key] = ReadObject(iprot, null, kv[1]);
                        }
                        iprot.ReadMapEnd();
                        return map;
                    }
                default:
                    // When obj is given, fields absent from the stream keep its current values,
                    // which lets a push update only part of an object.
                    if (obj == null)
                        obj = Activator.CreateInstance(t);
                    Member[] members = GetMembers(t);
                    iprot.ReadStructBegin();
                    while (true)
                    {
                        TField field = iprot.ReadFieldBegin();
                        if (field.Type == TType.Stop)
                            break;
                        Member m = members.FirstOrDefault(x => x.id == field.ID);
                        // Unknown ids and wire types that differ from the member's mapped type are
                        // skipped whole, so reading stays aligned on the next field.
                        if (m != null && MapTType(m.type) == field.Type)
                            m.Set(obj, ReadObject(iprot, m.Get(obj), m.type));
                        else
                            TProtocolUtil.Skip(iprot, field.Type);
                        iprot.ReadFieldEnd();
                    }
                    iprot.ReadStructEnd();
                    return obj;
            }
        }

        /// <summary>
        /// Reads a value into root's member of the given name (the server's push of one user
        /// field).
        /// </summary>
        public static void ModifyObject(object root, string name, TProtocol iprot)
        {
            // First throws InvalidOperationException when root has no serialized member of that
            // name.
            Member m = GetMembers(root.GetType()).First(x => x.info.Name == name);
            m.Set(root, ReadObject(iprot, m.Get(root), m.type));
        }

        public static byte[] SerializeObject(object obj)
        {
            using (TSiriusProtocol op = new TSiriusProtocol(new TMemoryBuffer()))
            {
                // A null obj is written as a struct of type object, which has no members.
                WriteObject(op, obj, obj?.GetType() ?? typeof(object));
                return ((TMemoryBuffer)op.Transport).GetBuffer();
            }
        }

        public static T DesirializeObject<T>(byte[] data)
        {
            using (TSiriusProtocol ip = new TSiriusProtocol(new TMemoryBuffer(data)))
            {
                return (T)ReadObject(ip, null, typeof(T));
            }
        }

        /// <summary>
        /// Readable text of a value for logs, e.g. [{Uid: a, Rank: 0}].
        /// </summary>
        public static string ToString(object obj)
        {
            if (obj == null)
                return "null";
            Type t = obj.GetType();
            switch (MapTType(t))
            {
                case TType.String:
                    return obj is byte[] b ? "byte[" + b.Length + "]" : (string)obj;
                case TType.List:
                    return "[" + string.Join(", ", ((IList)obj).Cast<object>().Select(ToString)) + "]";
                case TType.Map:
                    IDictionary map = (IDictionary)obj;
                    return "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => ToString(k) + ": " + ToString(map[k]))) + "}";
                case TType.Struct:
                    // Members are listed in GetMembers order, null ones printed as null; enums and
                    // numbers fall to the default branch and use their own ToString, so an enum
                    // prints its name.
                    return "{" + string.Join(", ", GetMembers(t).Select(m => m.info.Name + ": " + ToString(m.Get(obj)))) + "}";
                default:
                    return obj.ToString();
            }
        }
    }
}
