/*
 * Decodes a chip-transfer result: the socket header first, then a fixed sequence of body fields,
 * then the read index is moved to the end of the body.
 */
using UnityEngine;

namespace Model
{
    public class SendChipInfo
    {
        public SocketHeader header;

        public byte inTheSameRoom;
        public uint successMoney;
        public uint failMoney;
        public uint limitTodayMoney;
        public ulong gameMoneySender;
        public ulong gameMoneyReceiver;
        public uint currMoneyReceiver;
        public uint senderId;
        public uint receiverId;

        public static SendChipInfo DecodeSendChipInfo(ByteBuffer buffer)
        {
            SendChipInfo info = new SendChipInfo();
            info.header = SocketDecode.DecodeHeader(buffer);

            // The start position is taken after the header, so bodyLen measures only the body.
            int start = buffer.readIndex;
            info.inTheSameRoom = buffer.ReadByte();
            info.successMoney = buffer.ReadUint();
            info.failMoney = buffer.ReadUint();
            info.limitTodayMoney = buffer.ReadUint();
            info.gameMoneySender = buffer.ReadUlong();
            info.gameMoneyReceiver = buffer.ReadUlong();
            info.currMoneyReceiver = buffer.ReadUint();
            info.senderId = buffer.ReadUint();
            info.receiverId = buffer.ReadUint();
            // The fields read here total 41 bytes, from one byte, six uints and two ulongs.
            // Jumping to start plus bodyLen skips any extra bytes, so a bodyLen of 48 skips 7.
            buffer.readIndex = start + info.header.bodyLen;

            return info;
        }
    }
}
