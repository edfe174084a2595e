/*
 * Loads configs.json once in Init and keeps settings for each country. OriginalConfigsData holds
 * the settings for ServerRouteManager's originalCountry, and CurrentData holds those for its
 * current country. ServerChanged must be called after the country changes to refresh CurrentData.
 * The other methods search the file's country table by Facebook app id, iOS bundle id or country.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class Configs : MonoBehaviorSingleton<Configs>
{
    public ConfigsData CurrentData;
    public ConfigsData OriginalConfigsData;

    /// <summary>
    /// Set only in Init, so every method here needs Init to have run; MonoBehaviorSingleton's
    /// Instance runs it on first access.
    /// </summary>
    ConfigsFile file;

    public override void Init()
    {
        file = JsonMapper.ToObject<ConfigsFile>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "configs.json")));
        // Countries are looked up by their enum name; a country missing from the file throws
        // KeyNotFoundException.
        OriginalConfigsData = file.countries[MonoBehaviorSingleton<ServerRouteManager>.Instance.originalCountry.ToString()];
        ServerChanged();
    }

    public void ServerChanged()
    {
        CurrentData = file.countries[MonoBehaviorSingleton<ServerRouteManager>.Instance.country.ToString()];
    }

    public string GetGoogleKey()
    {
        return file.googleKey;
    }

    public PlatformData GetPlatformDataOriginal()
    {
        // Any platform other than iPhone, the editor included, gets the android data.
        return Application.platform == RuntimePlatform.IPhonePlayer ? OriginalConfigsData.ios : OriginalConfigsData.android;
    }

    public Country GetCountryFromFBAppId(string fbAppId)
    {
        foreach (KeyValuePair<string, ConfigsData> item in file.countries)
        {
            if (item.Value.fbAppId == fbAppId)
            {
                // Enum.Parse throws if the key is not a Country name.
                return (Country)Enum.Parse(typeof(Country), item.Key);
            }
        }
        return Country.Unknown;
    }

    public string GetAppNameFromBundleId(string bundleId)
    {
        foreach (ConfigsData data in file.countries.Values)
        {
            // Every "HD" is removed from the incoming id, so "com.x.gameHD" matches a stored
            // "com.x.game".
            if (data.ios.bundleId == bundleId.Replace("HD", string.Empty))
            {
                return data.appName;
            }
        }
        // Returns string.Empty, not null, when no iOS bundle id matches.
        return string.Empty;
    }

    public string GetAppNameFromCountry(Country country)
    {
        ConfigsData data;
        return file.countries.TryGetValue(country.ToString(), out data) ? data.appName : string.Empty;
    }
}

public class ConfigsFile
{
    public string googleKey;
    public Dictionary<string, ConfigsData> countries;
}

public class ConfigsData
{
    public string fbAppId;
    public string appName;
    public string fanspageID;
    public PlatformData android;
    public PlatformData ios;
}

public class PlatformData
{
    public string goldTag;
    public string versionTag;
    public string bundleId;
    public string appleId;
}
