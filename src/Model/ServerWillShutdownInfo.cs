/*
 * Decodes a socket header followed by a ushort minuter from a ByteBuffer.
 */
using UnityEngine;

namespace Model
{
    public class ServerWillShutdownInfo
    {
        public SocketHeader header;
        public ushort minuter;

        public static ServerWillShutdownInfo DecodeServerWillShutdownInfo(ByteBuffer buffer)
        {
            ServerWillShutdownInfo model = new ServerWillShutdownInfo();
            model.header = SocketDecode.DecodeHeader(buffer);
            int readIndex = buffer.readIndex;

            model.minuter = buffer.ReadUshort();

            // Jumps to the end of the body, counted from just after the header, so extra bytes are
            // skipped; with bodyLen 6, four bytes after the ushort are passed over.
            buffer.readIndex = readIndex + model.header.bodyLen;

            return model;
        }
    }
}
