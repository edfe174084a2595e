using System;
using Model;
using UnityEngine;

public class ActionBoardCode
{
	/// <summary>
	/// Packet layout is the header, then a ushort body length, then the body. Here the body is a
	/// one-byte type and a four-byte amount, so the length is 5.
	/// </summary>
	public static Packet RequestChipIn (Config.ChipInType type, uint chipValue)
	{
		ByteBuffer bo = SocketCode.PacketHeader(4101);
		ByteBuffer bb = new ByteBuffer ();
		bb.WriteByte ((byte)type);
		bb.WriteUint (chipValue);
		
		int packetSize = bo.reciveSize;
		packetSize += sizeof(ushort);
		packetSize += bb.reciveSize;
		var p = new Packet (packetSize);
		p.CopyBytes (bo);
		// Only the first two bytes of the int from GetBytes are copied, which yields the ushort
		// length field.
		p.CopyBytes (System.BitConverter.GetBytes (bb.reciveSize), sizeof(ushort));
		p.CopyBytes (bb);
		
		return p;
	}

	/// <summary>
	/// All-in request with an empty body, so the length field is 0.
	/// </summary>
	public static Packet RequestShowHand()
	{
		ByteBuffer bo = SocketCode.PacketHeader(4129);
		ByteBuffer bb = new ByteBuffer ();
		
		int packetSize = bo.reciveSize;
		packetSize += sizeof(ushort);
		packetSize += bb.reciveSize;
		var p = new Packet (packetSize);
		p.CopyBytes (bo);
		p.CopyBytes (System.BitConverter.GetBytes (bb.reciveSize), sizeof(ushort));
		p.CopyBytes (bb);
		return p;
	}

}
