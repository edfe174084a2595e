/*
 * Keeps the saved iOS account data and the player's version choice. SelectVersion and
 * SelectFBLoginVersion record the last tourist or Facebook item used. CheckNewPlayerCountry is a
 * coroutine that reports a country through its callback. DevelopChangeCountry stores the current
 * server country as the confirmed one.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class IOSAcountsManager : MonoBehaviorSingleton<IOSAcountsManager>
{
    public IOSAccountsData accountsData = new IOSAccountsData();
    public Action<IOSSelectVersionLoginCell> playerSelectVersionHandler;
    public bool isPlayerSelectVersion;
    public bool isNeedPopupSelectVersionView_FB;
    public bool isNeedPopupSelectVersionView_TU;

    public override void Init()
    {
    }

    public void SelectVersion(UUIDItem item)
    {
        accountsData.tPlayer.lastLoginItem = item;
    }

    public void SelectFBLoginVersion(string fbid, FBItem fbItem)
    {
        // Throws if Find returns null for the given fbid.
        accountsData.fbPlayers.Find(fbid).lastFBLoginData = fbItem;
        // The chosen item's country also becomes the confirmed country.
        accountsData.confirmedCountry = fbItem.country;
    }

    /// <summary>
    /// Asks the game's web server which country the player's address is in; Unknown when it cannot tell.
    /// </summary>
    public IEnumerator CheckNewPlayerCountry(Action<Country> callback)
    {
        // The URL needs both ProtocolDefault and the scene's DomainConfig.
        WWW www = new WWW(Singleton<ProtocolDefault>.Instance.http + "://" + Singleton<DomainDefault>.Instance.domain + "/country.php");
        // Runs as a coroutine, so the callback fires only after the request ends.
        yield return www;
        Country country = Country.Unknown;
        if (string.IsNullOrEmpty(www.error))
        {
            // TryParse also accepts numeric strings. When parsing fails, country is set to the
            // enum's default value.
            Enum.TryParse((string)JsonMapper.ToObject(www.text)["country"], out country);
        }
        else
        {
            Log.PrintLogWarring("check country error:" + www.error);
        }
        // Reached on both the success and the error path.
        callback(country);
    }

    public void DevelopChangeCountry()
    {
        accountsData.confirmedCountry = MonoBehaviorSingleton<ServerRouteManager>.Instance.country;
        // Persists the country through CountryVersionUtility so it is saved locally, not only held
        // in accountsData.
        CountryVersionUtility.SaveLocalCountry(accountsData.confirmedCountry);
    }
}
