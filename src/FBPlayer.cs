/*
 * Records one Facebook user's accounts across apps, merging server check results into a list of
 * candidate FBItems. AddCheckResult adds only app IDs not already listed. It keeps a worldwide app
 * only when the server returned exactly one app, and keeps a country-specific app only when that
 * country version is active in this build.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Facebook login data
/// </summary>
[Serializable]
public class FBPlayer
{
    public string fbid;
    public List<FBItem> fbIDs = new List<FBItem>();
    public FBItem lastFBLoginData = new FBItem();
    public bool isChecked = false;

    public FBPlayer() { }
    public FBPlayer(string fbid)
    {
        this.fbid = fbid;
    }

    public void AddCheckResult(FBAcountsCheckResult result)
    {
        foreach (FBOtherAppAccountData appData in result.data.apps)
        {
            FBItem find = Find(appData.fb_app_id);
            if (find == null) // 服务器的fbid还没有绑定过
            {              
                Country country = MonoBehaviorSingleton<Configs>.Instance.GetCountryFromFBAppId(appData.fb_app_id); // 该fabid所属的国家 
                if (Country.WORLD == country) // 国际fbid (其他国家的fbid母包不能登录)
                {
                    // 国际服的都过来问一下，但只保留一个作为待选项
                    if (result.data.apps.Count == 1)
                    {
                        // For a worldwide entry the configured country is replaced by the
                        // confirmed country when there is one, otherwise by the IP-derived
                        // country.
                        FBItem tmpFbItem = new FBItem(appData.fb_app_id);
                        if (Country.CountryUnknow == MonoBehaviorSingleton<IOSAcountsManager>.Instance.accountsData.confirmedCountry)
                        {// 系统未确认，国家使用Ip决定
                            tmpFbItem.country = MonoBehaviorSingleton<ServerRouteManager>.Instance.ipCountry;
                        }
                        else
                        {// 系统已经确认的国家，在选择的时候，要使当前的国家被选中
                            tmpFbItem.country = MonoBehaviorSingleton<IOSAcountsManager>.Instance.accountsData.confirmedCountry;
                        }
                        fbIDs.Add(tmpFbItem);
                    }
                }
                else
                {             
                    if (CountryVersionUtility.CountryVersionIsActive(country)) // 当前包里面开启的国家fbid 
                    {
                        FBItem tmpFbItem = new FBItem(appData.fb_app_id);
                        fbIDs.Add(tmpFbItem);
                    }
                }
            }
        }
    }

    // 从当前列表中寻找appid的实体
    private FBItem Find(string appId)
    {
        // A linear scan returning the first item with the same app ID, or null; this check keeps
        // IDs unique, even within a single result.
        FBItem find = null;
        foreach (FBItem fbItem in fbIDs)
        {
            if(fbItem.fbAppId == appId)
            {
                find = fbItem;
                break;
            }
        }
        return find;
    }
}
