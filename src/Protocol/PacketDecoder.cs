using System;
using System.Collections.Generic;
using Model;

namespace Protocol
{
    /// <summary>
    /// The decoder of each command the server sends; a command without one is handed on with no
    /// object, its body skipped.
    /// </summary>
    public class PacketDecoder
    {
        static Dictionary<ushort, Func<ByteBuffer, object>> decoders = new Dictionary<ushort, Func<ByteBuffer, object>>
        {
            { 16399, BoardActionInfo.DecodeBoardActionInfo },
            { 16398, PlayerChipInInfo.DecodePlayerChipInInfo },
            { 16424, SendChipInfo.DecodeSendChipInfo },
            { 16423, ServerWillShutdownInfo.DecodeServerWillShutdownInfo },
            { 20486, LoginResultInfo.DecodeLoginResultInfo },
        };

        public static object Decode(ushort cmd, ByteBuffer buffer)
        {
            Func<ByteBuffer, object> decoder;
            if (decoders.TryGetValue(cmd, out decoder))
            {
                return decoder(buffer);
            }
            SocketHeader header = SocketDecode.DecodeHeader(buffer);
            buffer.readIndex += header.bodyLen;
            return null;
        }
    }
}
