/*
 * Holds the compile-time event-reporting tokens and the static URL suffix, app link and app id
 * strings used for this iOS build.
 */
using UnityEngine;

public class IOSVersionDiffs
{
	public const string appToken = "YOUR_ADJUST_APP_TOKEN";
	public const string login = "YOUR_ADJUST_LOGIN_EVENT_TOKEN";
	public const string buyIAP = "YOUR_ADJUST_BUY_IAP_EVENT_TOKEN";
	public const string play10 = "YOUR_ADJUST_PLAY10_EVENT_TOKEN";

	public static string iosURLSuffix = "iphonehungary";
	public static string applink = "evrebex-texaspoker-applink-YOUR_APPLE_APP_ID";
	public static string appId = "YOUR_APPLE_APP_ID";
}
