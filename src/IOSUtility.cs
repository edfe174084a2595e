/*
 * Gives the rest of the game one singleton for device, account and store calls. In this build most
 * calls do nothing and queries answer with empty, null, false or zero. The model reports an
 * escaped "ios", the version comes from ApplicationManager, and deep-link checks compare the link
 * against the configured Apple id.
 */
using UnityEngine;
using System;

public class IOSUtility : Singleton<IOSUtility> {
	public IOS iosTool;
	public FeatureImage feature;

	private bool isInit;
	public Action<string> loginResponesHandler;

	public enum ImageSource {
		Camera = 0,
		PhotoLibrary = 1
	}

	public IOSUtility()
	{
	}

	public void Init(){
	}

	public string UUID()
	{
		return WWW.EscapeURL (string.Empty);
	}

	public string Model()
	{
		// The escaped model string becomes the apnstype query parameter of receipt verification
		// URLs.
		return WWW.EscapeURL ("ios");
	}

	public string Nickname()
	{
		return WWW.EscapeURL (string.Empty);
	}

	public void OpenImageSource(ImageSource type)
	{
	}

	public void RequestAllProductIds()
	{
	}

	public void PaymentProduct(string productId)
	{
	}

	public void VerifyReceiptCompleted(string transactionIdentifier) {
	}

	public bool CanSendSMS()
	{
		return false;
		
	}

	public void OpenSMSUI(string bodyMessage)
	{
	}

	public void GameCenterLogin()
	{
	}

	public void GameCenterRelogin()
	{
	}

	public string GetLocalGKID()
	{
		return null;
	}

	public void SaveGKID(string gkid)
	{
		// A null or empty id is logged as a warning and ignored; a non-empty id has no further
		// effect here.
		if (String.IsNullOrEmpty(gkid))
		{
			Log.PrintLogWarring("gkid is null");
			return;
		}
	}

	public void SetCurrentServerType(string serverType)
	{
	}

	public void SetWorldPokerTrue()
	{
	}

	public void UpdateUUID(string uuid)
	{
	}

	public void ClearGKID()
	{
	}

	public string  GetAppShortVersion()
	{
		return ApplicationManager.AppVersion();
	}


	public void LocalNotif(string args)
	{
	}

	public bool DeeplinkUUID(string url)
	{
		bool ret = false;
		if (string.IsNullOrEmpty(url))
		{
			Log.PrintLogWarring("DeeplinkUUID url is null");
			return false;
		}
		// Matches any URL containing "uuid-" followed by the configured Apple id, anywhere in the
		// string; for an id of 123 a link ending in "uuid-123" returns true, and so does one
		// ending in "uuid-1234".
		if (url.Contains("uuid-" + MonoBehaviorSingleton<Configs>.Instance.GetPlatformDataOriginal().appleId))
		{
			ret = true;
		}
		return ret;
	}

	public bool CanOpenApp()
	{
		return false;
	}

	public void OpenAppWithUrl(string url)
	{
	}

	public string CreateUUID()
	{
		return null;
	}

	public string GetAllUUID()
	{
		return null;
	}

	public static bool IsPad()
	{
		return false;
	}

	public string ReadOldVersionUUID()
	{
		return null;
	}

	public long GetFreeDiskSize()
	{
		return 0;
	}

	public long GetTotalDiskSize()
	{
		return 0;
	}

	public void Login(string url)
	{
	}

	public void ClearAllAccounts()
	{
	}

	public void ClearUUID()
	{
	}

	public void SaveDisactive(string uuids)
	{
	}

	public string GetDisactive()
	{
		return null;
	}

	public void Pasteboard(string text)
	{
	}

	public void LoadWebview(string text)
	{
	}

	public void CloseWebview()
	{
	}

	public void ExitApplication()
	{
	}
}
