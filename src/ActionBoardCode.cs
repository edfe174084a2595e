/*
 * Builds outgoing table packets as the header for a command number, then a two-byte body length,
 * then the body; a chip-in carries its type and amount, and show-hand carries an empty body.
 */
using System;
using Model;
using UnityEngine;

public class ActionBoardCode
{
	public static Packet RequestChipIn (Config.ChipInType type, uint chipValue)
	{
		ByteBuffer byteBuffer = SocketCode.PacketHeader(4101);
		ByteBuffer bodyBuffer = new ByteBuffer ();
		bodyBuffer.WriteByte ((byte)type);
		bodyBuffer.WriteUint (chipValue);
		
		// Total size is the header plus the two-byte length field plus the body, matching the
		// three copies below.
		int packetSize = byteBuffer.reciveSize;
		packetSize += sizeof(ushort);
		packetSize += bodyBuffer.reciveSize;
		var packet = new Packet (packetSize);
		packet.CopyBytes (byteBuffer);
		packet.CopyBytes (System.BitConverter.GetBytes (bodyBuffer.reciveSize), sizeof(ushort));
		packet.CopyBytes (bodyBuffer);
		
		return packet;
	}

	public static Packet RequestShowHand()
	{
		ByteBuffer byteBuffer = SocketCode.PacketHeader(4129);
		ByteBuffer bodyBuffer = new ByteBuffer ();
		
		int packetSize = byteBuffer.reciveSize;
		packetSize += sizeof(ushort);
		packetSize += bodyBuffer.reciveSize;
		var packet = new Packet (packetSize);
		packet.CopyBytes (byteBuffer);
		// The body is empty here, so the length field holds zero.
		packet.CopyBytes (System.BitConverter.GetBytes (bodyBuffer.reciveSize), sizeof(ushort));
		packet.CopyBytes (bodyBuffer);
		return packet;
	}

}
