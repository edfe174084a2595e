/*
 * Asks the plugin whether a permission is granted, but only when a full window of 86400 timestamp
 * units has passed since the last time it asked.
 */
using UnityEngine;

public class PermissionsManager
{
    public const string permissionsLimitKey = "PermissionsLimitKey";
    public const string EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";

    public static bool HasPermission(string permission)
    {
        long lastTime = 0;
        if (PlayerPrefs.HasKey(permissionsLimitKey))
        {
            lastTime = long.Parse(PlayerPrefs.GetString(permissionsLimitKey));
        }
        long currentTime = ApplicationManager.GetTimeStamp();
        int secondsPerDay = 60 * 60 * 24;
        // Within the window it returns true without asking; e.g. last 1000 and now 50000 differ by
        // 49000, so true. One key is shared by all permissions.
        if (currentTime - lastTime < secondsPerDay)
        {
            return true;
        }
        // The time is stored before the plugin is asked, so a denied result also starts a new
        // window.
        PlayerPrefs.SetString(permissionsLimitKey, currentTime.ToString());
        return Singleton<AndroidIAP>.Instance.IsPermissionGranter(permission);
    }

    public static bool HasStoragePermission()
    {
        return HasPermission(EXTERNAL_STORAGE);
    }
}
