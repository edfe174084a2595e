using System;

public class LoginCode
{
	/// <summary>
	/// The facebook and facebookId arguments are not used for the result; the id comes from the
	/// player's login type.
	/// </summary>
	public static Packet SocketLogin(bool facebook, string facebookId, uint userId, string token)
	{
		ByteBuffer byteBuffer = Model.SocketCode.PacketHeader(20486);
		ByteBuffer byteBuffer2 = new ByteBuffer();
		byteBuffer2.WriteUint(userId);
		// Guest logins send an empty Facebook id.
		facebookId = ((Singleton<Player>.Instance.PlayerLoginType == Config.LoginType.kLoginTypeFb) ? Singleton<Player>.Instance.FacebookId : string.Empty);
		byteBuffer2.WriteUTF8String(facebookId);
		byteBuffer2.WriteUTF8String(token);
		string devModel = Singleton<DeviceInfomation>.Instance.DevModel;
		string systemVersion = Singleton<DeviceInfomation>.Instance.SystemVersion;
		string appTimeZone = Singleton<DeviceInfomation>.Instance.AppTimeZone;
		string devicePushToken = string.Empty;
		string devName = Singleton<DeviceInfomation>.Instance.DevName;
		string appVersion = Singleton<DeviceInfomation>.Instance.AppVersion;
		byteBuffer2.WriteUTF8String(devModel);
		byteBuffer2.WriteUTF8String(systemVersion);
		byteBuffer2.WriteUTF8String(appTimeZone);
		byteBuffer2.WriteUTF8String(devicePushToken);
		byteBuffer2.WriteUTF8String(devName);
		byteBuffer2.WriteUTF8String(appVersion);
		// Total size is header, then a 2-byte body length, then body; e.g. header 8 and body 40
		// give 50.
		int num = byteBuffer.reciveSize;
		num += 2;
		num += byteBuffer2.reciveSize;
		Packet packet = new Packet(num);
		packet.CopyBytes(byteBuffer);
		// Only the first two bytes of the int length are written, so body sizes above 65535 would
		// not fit.
		packet.CopyBytes(BitConverter.GetBytes(byteBuffer2.reciveSize), 2);
		packet.CopyBytes(byteBuffer2);
		return packet;
	}
}
