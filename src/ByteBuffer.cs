/*
 * A growable byte list with a read cursor. Writers append values at the end, and readers take them
 * from readIndex onward, moving it forward by each value's size.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Bytes in the wire's order (BitConverter's); strings are a ushort byte length, then UTF-8.
/// </summary>
public class ByteBuffer
{
    private List<byte> bytes = new List<byte>();
    /// <summary>
    /// Public so that decoders can save it and jump past a packet body; writes never move it.
    /// </summary>
    public int readIndex;

    public ByteBuffer()
    {
    }

    public ByteBuffer(byte[] data)
    {
        bytes.AddRange(data);
    }

    /// <summary>
    /// Counts every byte held, whether read or not.
    /// </summary>
    public int reciveSize
    {
        get { return bytes.Count; }
    }

    public byte[] ToArray()
    {
        return bytes.ToArray();
    }

    public void WriteByte(byte value)
    {
        bytes.Add(value);
    }

    public void WriteUshort(ushort value)
    {
        bytes.AddRange(BitConverter.GetBytes(value));
    }

    public void WriteUint(uint value)
    {
        bytes.AddRange(BitConverter.GetBytes(value));
    }

    public void WriteUlong(ulong value)
    {
        bytes.AddRange(BitConverter.GetBytes(value));
    }

    /// <summary>
    /// On a little-endian machine, "hi" is written as 02 00 68 69.
    /// </summary>
    public void WriteUTF8String(string value)
    {
        byte[] data = Encoding.UTF8.GetBytes(value);
        // The cast keeps only the low 16 bits of the length, so the prefix matches the data only
        // for strings up to 65535 bytes.
        WriteUshort((ushort)data.Length);
        bytes.AddRange(data);
    }

    public byte ReadByte()
    {
        // Past the end, the list indexer throws ArgumentOutOfRangeException, and readIndex has
        // already been incremented.
        return bytes[readIndex++];
    }

    public ushort ReadUshort()
    {
        return BitConverter.ToUInt16(Read(2), 0);
    }

    public uint ReadUint()
    {
        return BitConverter.ToUInt32(Read(4), 0);
    }

    public ulong ReadUlong()
    {
        return BitConverter.ToUInt64(Read(8), 0);
    }

    public string ReadUTF8String()
    {
        int length = ReadUshort();
        return Encoding.UTF8.GetString(Read(length));
    }

    private byte[] Read(int count)
    {
        // GetRange throws ArgumentException when fewer than count bytes remain, and readIndex is
        // then left unchanged.
        byte[] data = bytes.GetRange(readIndex, count).ToArray();
        readIndex += count;
        return data;
    }
}
