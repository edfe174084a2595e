/*
 * Reads the stored remote notification token from PlayerPrefs, turning null into an empty string,
 * and returns it URL-escaped for query strings.
 */
using UnityEngine;

public class Notifications_IOS : MonoBehaviour
{
	public static readonly string NotificationTypeCompetitionLocalNotify = "NotificationTypeCompetitionLocalNotify";

	public bool setDevToken = false;
	
	void Awake()
	{
	}

	void Update()
	{
	}

	public static string GetDevToken()
	{
		string token = PlayerPrefs.GetString("RemoteNotificationToken");
		if (token == null)
		{
			token = string.Empty;
		}
		return WWW.EscapeURL(token);
	}


}
