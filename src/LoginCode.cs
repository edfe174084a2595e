/*
 * Builds the socket login packet: a header from the socket code, a two-byte body length, then a
 * body holding the user id followed by UTF-8 strings for the Facebook id, the token and the device
 * details.
 */
using System;

public class LoginCode
{
	public static Packet SocketLogin(bool facebook, string facebookId, uint userId, string token)
	{
		ByteBuffer byteBuffer = Model.SocketCode.PacketHeader(20486);
		ByteBuffer bodyBuffer = new ByteBuffer();
		bodyBuffer.WriteUint(userId);
		// The facebookId argument is replaced: the player's own Facebook id is sent for Facebook
		// logins, and an empty string otherwise.
		facebookId = ((Singleton<Player>.Instance.PlayerLoginType == Config.LoginType.kLoginTypeFb) ? Singleton<Player>.Instance.FacebookId : string.Empty);
		bodyBuffer.WriteUTF8String(facebookId);
		bodyBuffer.WriteUTF8String(token);
		string devModel = Singleton<DeviceInfomation>.Instance.DevModel;
		string systemVersion = Singleton<DeviceInfomation>.Instance.SystemVersion;
		string appTimeZone = Singleton<DeviceInfomation>.Instance.AppTimeZone;
		string devicePushToken = string.Empty;
		string devName = Singleton<DeviceInfomation>.Instance.DevName;
		string appVersion = Singleton<DeviceInfomation>.Instance.AppVersion;
		bodyBuffer.WriteUTF8String(devModel);
		bodyBuffer.WriteUTF8String(systemVersion);
		bodyBuffer.WriteUTF8String(appTimeZone);
		bodyBuffer.WriteUTF8String(devicePushToken);
		bodyBuffer.WriteUTF8String(devName);
		bodyBuffer.WriteUTF8String(appVersion);
		// The size is header plus two length bytes plus body, so a 10-byte header and a 40-byte
		// body give a 52-byte packet.
		int packetSize = byteBuffer.reciveSize;
		packetSize += 2;
		packetSize += bodyBuffer.reciveSize;
		Packet packet = new Packet(packetSize);
		packet.CopyBytes(byteBuffer);
		packet.CopyBytes(BitConverter.GetBytes(bodyBuffer.reciveSize), 2);
		packet.CopyBytes(bodyBuffer);
		return packet;
	}
}
