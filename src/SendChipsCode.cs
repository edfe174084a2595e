/*
 * Builds the send-chip request packet: a header for command 4111, then a two-byte body length,
 * then a body of the receiver uid and the chip amount.
 */
using System;
using UnityEngine;

public class SendChipsCode
{
    /// <summary>
    /// 赠送金币Socket发送
    /// </summary>
    /// <param name="uid">筹码接收者的UID</param>
    /// <param name="chips">赠送的金额</param>
    /// <returns></returns>
    public static Packet RequestSendChip(uint uid, uint chips)
    {
        ByteBuffer byteBuffer = Model.SocketCode.PacketHeader(4111);

        ByteBuffer bodyBuffer = new ByteBuffer();
        bodyBuffer.WriteUint(uid);
        bodyBuffer.WriteUint(chips);

        int len = byteBuffer.reciveSize;
        // These 2 bytes hold the body length written at 706, between the header and the body.
        len += 2;//add bufferLen
        len += bodyBuffer.reciveSize;

        Packet send = new Packet(len);
        send.CopyBytes(byteBuffer);
        // GetBytes on the int gives four bytes, and only sizeof(ushort), two, are meant for the
        // packet. For the 8-byte body of two uints, the length field carries 8.
        send.CopyBytes(BitConverter.GetBytes(bodyBuffer.reciveSize), sizeof(ushort));
        send.CopyBytes(bodyBuffer);

        return send;
    }
}
