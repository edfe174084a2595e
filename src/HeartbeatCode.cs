/*
 * Builds the heartbeat packet: command 4096, a zero body length and no body.
 */
using System;

public class HeartbeatCode
{
    public static Packet Heartbeat()
    {
        ByteBuffer header = Model.SocketCode.PacketHeader(4096);
        // 2 header bytes plus 2 body-length bytes, so 4 bytes in all.
        Packet packet = new Packet(header.reciveSize + 2);
        packet.CopyBytes(header);
        packet.CopyBytes(BitConverter.GetBytes((ushort)0), 2);
        return packet;
    }
}
