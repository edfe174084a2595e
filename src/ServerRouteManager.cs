/*
 * Holds the active country for server routing and switches servers when a country is chosen. Awake
 * sets originalCountry from the version country, then sets country from the saved country.
 * SelectCountryLanguage records the choice, notifies Configs and ThaiTextFont, resets the AMF
 * gateway and runs ChangeServer. ChangeServer updates the image and broadcast addresses and saves
 * the country through CountryVersionUtility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerRouteManager : MonoBehaviorSingleton<ServerRouteManager>
{
    #region operation

    /// <summary>
    /// 当前所属国家
    /// </summary>
    public Country ipCountry;
    public Country originalCountry = Country.USA;
    public Country country = Country.USA;

    void Awake()
    {
        // originalCountry must be captured before country is replaced by the saved value.
        country = CountryVersionUtility.GetCountry();
        originalCountry =  country;
        country = CountryVersionUtility.GetSaveCountry();
    }

   
    void Start()
    {
        // domainConfig is assigned in the inspector, and a missing one only logs a warning here.
        if (domainConfig == null)
        {
            Log.PrintLogWarring("domainconfig is null");
        }
    }
    #endregion



    #region ignore operation

    public IEnumerator CheckNewPlayerIP()
    {
        // Waits for the IOSAcountsManager coroutine, and ipCountry is set only through its
        // callback.
        yield return  MonoBehaviorSingleton<IOSAcountsManager>.Instance.CheckNewPlayerCountry((Country obj) => 
        {
            ipCountry = obj;
        });
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="country"></param>
    public void SelectCountryLanguage(Country country)
    {
        Log.PrintLog("SelectCountryLanguage:" + country.ToString(), LogChannel.ServerRouter);
        MonoBehaviorSingleton<ServerRouteManager>.Instance.country = country;
       
        //版本选择记录
        PlayerPrefs.SetInt("CountrySelect", (int)country);
        PlayerPrefs.Save();

        MonoBehaviorSingleton<Configs>.Instance.ServerChanged();
        MonoBehaviorSingleton<ThaiTextFont>.Instance.ServerChanged(); 


        //amf 重连地址
        MonoBehaviorSingleton<AMFManager>.Instance.ac.Gateway = ServerAddressManager.GetAmfUrl();

        StartCoroutine( ChangeServer(country));
    }

    bool isChanging = false;

    /// <param name="country"></param>
    /// <returns></returns>
    IEnumerator ChangeServer(Country country)
    {
        // A call made while isChanging is set ends at once, without changing servers.
        if (isChanging) yield break;
        isChanging = true;

        MonoBehaviorSingleton<VersionController>.Instance.ChangeServer();//图片下载地址更改
        Singleton<RoomEventSystem>.Instance.ChangeServer();//广播消息地址更换
        // SaveLocalCountry skips Unknown, so selecting Unknown leaves the stored country
        // unchanged.
        CountryVersionUtility.SaveLocalCountry(country);
        
        isChanging = false;
        yield return 1;
    }

    public override void Init()
    {
    }

    [SerializeField]DomainConfig domainConfig;
    #endregion
}
