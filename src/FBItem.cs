/*
 * Serializable pairing of a Facebook app ID with the country that configuration maps it to.
 */
using UnityEngine;
using System;

[Serializable]
public class FBItem
{
    public string fbAppId;
    public Country country;

    public FBItem() { }
    public FBItem(string appid)
    {
        // A null or empty appid is logged and leaves both fields at their defaults.
        if (string.IsNullOrEmpty(appid))
        {
            Log.PrintLog("appid is null", LogChannel.IOSUUIDManager);
            return;
        }
        fbAppId = appid;
        country = MonoBehaviorSingleton<Configs>.Instance.GetCountryFromFBAppId(appid);
    }
    
}
