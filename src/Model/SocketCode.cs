/*
 * Encodes and decodes socket packet framing. PacketHeader starts an outgoing buffer with the
 * command, and DecodeHeader reads the command and body length. Each body decoder reads its fields
 * and then sets readIndex to the end of the body.
 */
namespace Model
{
    /// <summary>
    /// A packet is this header (the command), a ushort body length, then the body.
    /// </summary>
    public class SocketCode
    {
        public static ByteBuffer PacketHeader(ushort cmd)
        {
            ByteBuffer buffer = new ByteBuffer();
            buffer.WriteUshort(cmd);
            return buffer;
        }
    }

    public class SocketHeader
    {
        public ushort cmd;
        public ushort bodyLen;
    }

    public class SocketDecode
    {
        public static SocketHeader DecodeHeader(ByteBuffer buffer)
        {
            SocketHeader header = new SocketHeader();
            header.cmd = buffer.ReadUshort();
            // The two fields take 4 bytes together; the buffer must hold them or Read throws.
            header.bodyLen = buffer.ReadUshort();
            return header;
        }
    }

    public class PlayerChipInInfo
    {
        public SocketHeader header;
        public byte chipInType;
        public uint userId;

        public static PlayerChipInInfo DecodePlayerChipInInfo(ByteBuffer buffer)
        {
            PlayerChipInInfo info = new PlayerChipInInfo();
            info.header = SocketDecode.DecodeHeader(buffer);
            // Start of the body, saved so that readIndex can be moved past the whole body
            // afterwards.
            int start = buffer.readIndex;
            info.chipInType = buffer.ReadByte();
            info.userId = buffer.ReadUint();
            // Skips any body bytes beyond the 5 read, so the next packet starts in the right
            // place: bodyLen 8 leaves 3 unread. A bodyLen under 5 moves readIndex back.
            buffer.readIndex = start + info.header.bodyLen;
            return info;
        }
    }

    /// <summary>
    /// The socket login's answer (20486); result 0 is a success.
    /// </summary>
    public class LoginResultInfo
    {
        public SocketHeader header;
        public byte result;

        public static LoginResultInfo DecodeLoginResultInfo(ByteBuffer buffer)
        {
            LoginResultInfo info = new LoginResultInfo();
            info.header = SocketDecode.DecodeHeader(buffer);
            int start = buffer.readIndex;
            info.result = buffer.ReadByte();
            // Same skip as above: with bodyLen 1, only result is read and nothing is skipped.
            buffer.readIndex = start + info.header.bodyLen;
            return info;
        }
    }
}
