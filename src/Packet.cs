/*
 * A fixed-size byte array filled in order: each CopyBytes appends at the running offset size.
 */
using System;

public class Packet
{
    public byte[] data;
    private int size;

    public Packet(int size)
    {
        data = new byte[size];
    }

    public void CopyBytes(ByteBuffer buffer)
    {
        CopyBytes(buffer.ToArray(), buffer.reciveSize);
    }

    public void CopyBytes(byte[] bytes, int count)
    {
        // Throws when the copy would pass the end of the array.
        Array.Copy(bytes, 0, data, size, count);
        size += count;
    }
}
