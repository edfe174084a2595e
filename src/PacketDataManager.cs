/*
 * Buffers bytes that a socket thread appends through AddData, and when Update runs on the main
 * thread it cuts them into packets. Each packet has a four-byte header holding a command and a
 * body length; each is decoded by PacketDecoder and the command and result go to
 * SocketDataDecodeCompleteMethod. The received list is the only shared state, and every access to
 * it takes its lock. Decoding and the callback run outside the lock, so AddData can keep appending
 * meanwhile.
 */
using System;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// Collects what the socket receives (on its own thread) and, on the main thread, decodes each
/// whole packet and hands it on.
/// </summary>
public class PacketDataManager
{
    public delegate void SocketDataDecodeComplete(ushort cmd, object objectStruct);
    public SocketDataDecodeComplete SocketDataDecodeCompleteMethod;

    private List<byte> received = new List<byte>();

    public void AddData(byte[] bytes, int count)
    {
        lock (received)
        {
            received.AddRange(new ArraySegment<byte>(bytes, 0, count));
        }
    }

    public void Clear()
    {
        lock (received)
        {
            received.Clear();
        }
    }

    public void Update()
    {
        // Loops until less than one whole packet remains, so one Update hands on every complete
        // packet already buffered.
        while (true)
        {
            byte[] packet;
            lock (received)
            {
                if (received.Count < 4)
                {
                    return;
                }
                // Bytes 2 and 3 are the body length in this machine's byte order, and the four
                // header bytes are added: a length of 10 gives a 14-byte packet.
                int size = 4 + BitConverter.ToUInt16(new byte[] { received[2], received[3] }, 0);
                if (received.Count < size)
                {
                    // A partial packet stays at the front of the list until more bytes arrive.
                    return;
                }
                packet = received.GetRange(0, size).ToArray();
                received.RemoveRange(0, size);
            }
            ushort cmd = BitConverter.ToUInt16(packet, 0);
            // The buffer gets the whole packet, header included.
            ByteBuffer buffer = new ByteBuffer(packet);
            object objectStruct = PacketDecoder.Decode(cmd, buffer);
            if (SocketDataDecodeCompleteMethod != null)
            {
                SocketDataDecodeCompleteMethod(cmd, objectStruct);
            }
        }
    }
}
