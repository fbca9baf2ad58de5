/*
 * The binary JSON form: the bytes 'F' 'J' 1, then one value. A value is a JSONType tag byte and
 * its body, little-endian: integers and floats at their own width, a string as its UTF-8 length
 * (7-bit encoded) and bytes, an array as an Int32 count and the values, a dictionary as an Int32
 * count and key/value pairs (keys are strings). Every string read or written in full is numbered
 * in order; with sharing on, a string met again is written as eJT_SharedString and its number.
 * Decoding gives Dbase for dictionaries, List<object> for arrays and Float for floating numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CybeLia;

namespace Swift.Lib
{
    /// <summary>
    /// Every encoded buffer starts with the three Magic bytes. Each call uses a fresh reader or
    /// writer, so string numbering restarts for every message.
    /// </summary>
    public static class FastJson
    {
        private static readonly byte[] Magic = { (byte)'F', (byte)'J', 1 };

        public static bool IsFastJson(byte[] bytes)
        {
            return bytes.Length >= Magic.Length && bytes[0] == Magic[0] && bytes[1] == Magic[1] && bytes[2] == Magic[2];
        }

        /// <summary>
        /// Null when the result would be longer than maxSize bytes.
        /// </summary>
        public static byte[] BinarySerialize(object ob, bool shareString, int maxSize)
        {
            // The whole value is written before the size check, so maxSize limits the result but
            // not the work, and the magic bytes count towards it. Example: a null value takes 3 +
            // 1 = 4 bytes, so maxSize 3 returns null.
            using (var ms = new MemoryStream())
            {
                ms.Write(Magic, 0, Magic.Length);
                new FastJsonWriter(new BinaryWriter(ms, Encoding.UTF8), shareString).WriteObject(ob);
                if (ms.Length > maxSize)
                {
                    return null;
                }
                return ms.ToArray();
            }
        }

        public static T BinaryDeserialize<T>(byte[] bytes)
        {
            // The stream starts after the magic bytes and does not compare them; IsFastJson is the
            // method that checks them. The decoded value is then converted to T with Dbase.ToType.
            using (var ms = new MemoryStream(bytes, Magic.Length, bytes.Length - Magic.Length))
            {
                var reader = new FastJsonReader(new BinaryReader(ms, Encoding.UTF8));
                return Dbase.ToType<T>(reader.ReadObject(reader.ReadType()));
            }
        }
    }

    internal class FastJsonReader : IJsonReader
    {
        private BinaryReader br;

        /// <summary>
        /// Every string read in full is appended here, so with sharing on its position matches the
        /// number the writer gave it; shared references index this list.
        /// </summary>
        private List<string> strings = new List<string>();

        public FastJsonReader(BinaryReader br)
        {
            this.br = br;
        }

        public JSONType ReadType() { return (JSONType)br.ReadByte(); }
        public Int64 ReadInt64() { return br.ReadInt64(); }
        public Int32 ReadInt32() { return br.ReadInt32(); }
        public Int16 ReadInt16() { return br.ReadInt16(); }
        public SByte ReadSByte() { return br.ReadSByte(); }
        public UInt64 ReadUInt64() { return br.ReadUInt64(); }
        public UInt32 ReadUInt32() { return br.ReadUInt32(); }
        public UInt16 ReadUInt16() { return br.ReadUInt16(); }
        public Byte ReadByte() { return br.ReadByte(); }
        public Boolean ReadBoolean() { return br.ReadBoolean(); }
        /// <summary>
        /// Both float widths come back as Float, so after reading you cannot tell whether a value
        /// was written as a float or a double.
        /// </summary>
        public Float ReadSingle() { return Float.New(br.ReadSingle()); }
        public Float ReadDouble() { return Float.New(br.ReadDouble()); }

        public String ReadString()
        {
            string s = br.ReadString();
            strings.Add(s);
            return s;
        }

        public String ReadSharedString()
        {
            // The Int32 is a position in strings; a number for a string not yet read in full
            // throws from the List indexer.
            return strings[br.ReadInt32()];
        }

        public Object ReadObject(JSONType type)
        {
            switch (type)
            {
                case JSONType.eJT_Null: return null;
                // Enums come back as plain Int32 values, because their enum type is not recorded.
                case JSONType.eJT_Enum: return ReadInt32();
                case JSONType.eJT_Boolean: return ReadBoolean();
                case JSONType.eJT_SByte: return ReadSByte();
                case JSONType.eJT_Int16: return ReadInt16();
                case JSONType.eJT_Int32: return ReadInt32();
                case JSONType.eJT_Int64: return ReadInt64();
                case JSONType.eJT_Byte: return ReadByte();
                case JSONType.eJT_UInt16: return ReadUInt16();
                case JSONType.eJT_UInt32: return ReadUInt32();
                case JSONType.eJT_UInt64: return ReadUInt64();
                case JSONType.eJT_Single: return ReadSingle();
                case JSONType.eJT_Double: return ReadDouble();
                case JSONType.eJT_String: return ReadString();
                case JSONType.eJT_SharedString: return ReadSharedString();
                case JSONType.eJT_Dictionary:
                    {
                        // A count of zero or less gives an empty Dbase.
                        int count = ReadInt32();
                        Dbase db = new Dbase();
                        for (int i = 0; i < count; i++)
                        {
                            // A key may be a full or a shared string, because the writer passes
                            // keys through WriteString; the cast fails for any other type.
                            string key = (string)ReadObject(ReadType());
                            db[key] = ReadObject(ReadType());
                        }
                        return db;
                    }
                case JSONType.eJT_Array:
                    {
                        int count = ReadInt32();
                        // The capacity comes straight from the count, so a negative count throws
                        // from the List constructor.
                        List<object> list = new List<object>(count);
                        for (int i = 0; i < count; i++)
                        {
                            list.Add(ReadObject(ReadType()));
                        }
                        return list;
                    }
                default:
                    // Any tag not handled above, such as a corrupt byte, stops decoding with this
                    // exception.
                    throw new NotSupportedException("FastJson: cannot read " + type);
            }
        }
    }

    internal class FastJsonWriter
    {
        private BinaryWriter bw;

        private bool shareString;

        /// <summary>
        /// Maps each string written in full to its number, counted from 0 in order of first
        /// appearance.
        /// </summary>
        private Dictionary<string, int> strings = new Dictionary<string, int>();

        public FastJsonWriter(BinaryWriter bw, bool shareString)
        {
            this.bw = bw;
            this.shareString = shareString;
        }

        private void WriteType(JSONType type)
        {
            bw.Write((byte)type);
        }

        private void WriteString(string s)
        {
            int index;
            // A shared repeat is the tag plus a 4-byte Int32, 5 bytes in all. A full string is the
            // tag, a 7-bit length and the UTF-8 bytes, so "abc" also takes 1 + 1 + 3 = 5. Sharing
            // therefore saves space only for strings whose full form is longer than 5 bytes.
            if (shareString && strings.TryGetValue(s, out index))
            {
                WriteType(JSONType.eJT_SharedString);
                bw.Write(index);
                return;
            }
            WriteType(JSONType.eJT_String);
            bw.Write(s);
            // Only the first full write of a string takes a number. With sharing off no shared
            // references are written, so these numbers are never read.
            if (!strings.ContainsKey(s))
            {
                strings[s] = strings.Count;
            }
        }

        public void WriteObject(object v)
        {
            // Enums are caught before GetTypeDesc and written as their Int32 value;
            // Convert.ToInt32 throws OverflowException for an enum value outside the Int32 range.
            if (v is Enum)
            {
                WriteType(JSONType.eJT_Enum);
                bw.Write(Convert.ToInt32(v));
                return;
            }
            switch (JsonBinary.GetTypeDesc(v))
            {
                case JsonBinary.TYPE_NULL: WriteType(JSONType.eJT_Null); break;
                case JsonBinary.TYPE_STRING: WriteString((string)v); break;
                // A char becomes a one-character string and reads back as a string.
                case JsonBinary.TYPE_CHAR: WriteString(v.ToString()); break;
                case JsonBinary.TYPE_BOOLEAN: WriteType(JSONType.eJT_Boolean); bw.Write((bool)v); break;
                case JsonBinary.TYPE_SBYTE: WriteType(JSONType.eJT_SByte); bw.Write((sbyte)v); break;
                case JsonBinary.TYPE_BYTE: WriteType(JSONType.eJT_Byte); bw.Write((byte)v); break;
                case JsonBinary.TYPE_INT16: WriteType(JSONType.eJT_Int16); bw.Write((short)v); break;
                case JsonBinary.TYPE_UINT16: WriteType(JSONType.eJT_UInt16); bw.Write((ushort)v); break;
                case JsonBinary.TYPE_INT32: WriteType(JSONType.eJT_Int32); bw.Write((int)v); break;
                case JsonBinary.TYPE_UINT32: WriteType(JSONType.eJT_UInt32); bw.Write((uint)v); break;
                case JsonBinary.TYPE_INT64: WriteType(JSONType.eJT_Int64); bw.Write((long)v); break;
                case JsonBinary.TYPE_UINT64: WriteType(JSONType.eJT_UInt64); bw.Write((ulong)v); break;
                case JsonBinary.TYPE_FLOAT: WriteType(JSONType.eJT_Single); bw.Write((float)v); break;
                case JsonBinary.TYPE_DOUBLE: WriteType(JSONType.eJT_Double); bw.Write((double)v); break;
                // decimal and Float are narrowed to double and tagged eJT_Double, so both read
                // back as Float.
                case JsonBinary.TYPE_DECINAL: WriteType(JSONType.eJT_Double); bw.Write((double)(decimal)v); break;
                case JsonBinary.TYPE_FIXED_FLOAT: WriteType(JSONType.eJT_Double); bw.Write((double)(Float)v); break;
                case JsonBinary.TYPE_DBASE:
                    WriteType(JSONType.eJT_Dictionary);
                    // Dbase keys go through WriteString, so with sharing on a key seen before
                    // costs only a shared reference.
                    bw.Write(((Dbase)v).Count);
                    foreach (var kv in (Dbase)v)
                    {
                        WriteString(kv.Key);
                        WriteObject(kv.Value);
                    }
                    break;
                default:
                    if (v is IDictionary)
                    {
                        WriteType(JSONType.eJT_Dictionary);
                        bw.Write(((IDictionary)v).Count);
                        foreach (DictionaryEntry kv in (IDictionary)v)
                        {
                            // Keys of other dictionaries are written with ToString, so a
                            // non-string key reads back as its text inside a Dbase.
                            WriteString(kv.Key.ToString());
                            WriteObject(kv.Value);
                        }
                    }
                    else if (v is IEnumerable)
                    {
                        // The items are gathered into a list first, because the Int32 count must
                        // come before them and an IEnumerable does not give one.
                        var items = new List<object>();
                        foreach (object item in (IEnumerable)v)
                        {
                            items.Add(item);
                        }
                        WriteType(JSONType.eJT_Array);
                        bw.Write(items.Count);
                        foreach (object item in items)
                        {
                            WriteObject(item);
                        }
                    }
                    else
                    {
                        // A value that is not a known scalar, a dictionary or an enumerable stops
                        // serialization with this exception.
                        throw new NotSupportedException("FastJson: cannot write " + v.GetType());
                    }
                    break;
            }
        }
    }
}
