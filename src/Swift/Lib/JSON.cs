/*
 * Defines one-byte type tags and a reader interface that reports the next value's tag and reads
 * typed primitives, plain or shared strings, or an object for a given tag.
 */
using System;

namespace Swift.Lib
{
    /// <summary>
    /// Backed by byte, so each tag value from 0 to 17 fits in one byte.
    /// </summary>
    public enum JSONType : byte
    {
        eJT_Null = 0,
        eJT_Enum = 1,
        eJT_Boolean = 2,
        eJT_SByte = 3,
        eJT_Int16 = 4,
        eJT_Int32 = 5,
        eJT_Int64 = 6,
        eJT_Byte = 7,
        eJT_UInt16 = 8,
        eJT_UInt32 = 9,
        eJT_UInt64 = 10,
        eJT_Single = 11,
        eJT_Double = 12,
        eJT_Dictionary = 13,
        eJT_Array = 14,
        eJT_UserObject = 15,
        eJT_String = 16,
        eJT_SharedString = 17,
    }
    public interface IJsonReader
    {
        JSONType ReadType();

        Int64 ReadInt64();

        Int32 ReadInt32();

        Int16 ReadInt16();

        SByte ReadSByte();

        UInt64 ReadUInt64();

        UInt32 ReadUInt32();

        UInt16 ReadUInt16();

        Byte ReadByte();

        Boolean ReadBoolean();

        /// <summary>
        /// Returns Float, the same declared type that ReadDouble returns.
        /// </summary>
        Float ReadSingle();

        Float ReadDouble();

        String ReadString();

        String ReadSharedString();

        /// <summary>
        /// Unlike the other readers, it takes a JSONType tag as input.
        /// </summary>
        Object ReadObject(JSONType type);
    }
}
