/*
 * Decides which country version the build runs as, and stores a chosen country by enum name in
 * PlayerPrefs under one key. The current and saved country both return a fixed value. The private
 * reader, SaveLocalCountry and ClearLocalCountry work on the stored string. CountryVersionIsActive
 * tests membership in activeVersions.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 国家版本控制工具
/// </summary>
public class CountryVersionUtility
{
    public const string key = "serverRounterCountry";

    /// <summary>
    /// 获取当前版本Country
    /// </summary>
    /// <returns></returns>
    public static Country GetCountry()
    {
        return Country.HUNGARY;
    }

    /// <summary>
    /// 获取当前版本Country
    /// </summary>
    /// <returns></returns>
    public static Country GetSaveCountry()
    {
        return GetCountry();
    }

    /// <summary>
    /// 获取本地缓存的Country
    /// </summary>
    /// <returns></returns>
    private static Country GetLocalSavedCountry()
    {
        Country country = Country.Unknown;
        // With no stored key the result stays Unknown. An empty stored string logs a warning and
        // also gives Unknown.
        if (PlayerPrefs.HasKey(key))
        {
            string countryName = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(countryName))
            {
                Log.PrintLogWarring("数据异常，json是空的");
                return Country.Unknown;
            }
            // Enum.Parse is case-sensitive and throws on a name that is not a Country member, so a
            // stored value must match an enum name exactly.
            country = (Country)System.Enum.Parse(typeof(Country), countryName);
        }
        return country;
    }

    /// <summary>
    /// 保存本地记录的Country
    /// </summary>
    /// <param name="item"></param>
    public static void SaveLocalCountry(Country item)
    {
        // Unknown is never written, so the reader can only get Unknown from a missing or empty
        // entry.
        if (item != Country.Unknown)
        {
            // The country is stored by its ToString name, so renaming an enum member stops earlier
            // saved values from parsing.
            PlayerPrefs.SetString(key, item.ToString());
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 清楚本地Country
    /// </summary>
    public static void ClearLocalCountry()
    {
        PlayerPrefs.DeleteKey(key);
    }


    /// <summary>
    /// true 表示版本激活和配置了 false 表示版本没有激活
    /// </summary>
    /// <param name="country"></param>
    /// <returns></returns>

    public static bool CountryVersionIsActive(Country country)
    {
        // Unknown is rejected before the scan, even if it were ever added to activeVersions.
        if (country == Country.Unknown)
        {
            return false;
        }

        // Linear scan over a copy of the array. For example, HUNGARY returns true, and any country
        // not listed, such as RUSSIAN, returns false.
        List<Country> list = new List<Country>(activeVersions);
        foreach (var item in list)
        {
            if (item == country) return true;
        }

        return false;
    }

    /// <summary>
    /// 所有可用的版本
    /// </summary>
    public static Country[] activeVersions = new Country[]
        {
            Country.CZECH, Country.SLOVAK, Country.HOLLAND,
            Country.BELGIUM, Country.HUNGARY, Country.AUSTRALIA,
            Country.AUSTRIA, Country.BALKANS, Country.BRAZIL,
            Country.BRITAIN, Country.CANADA, Country.CANADA_FRANCE,
            Country.CYPRUS, Country.FRANCE, Country.GERMAN,
            Country.GREECE, Country.INDIA_ENGLISH, Country.INDONESIA,
            Country.IRELAND, Country.ITALY, Country.LATIN,
            Country.PHILIPPINES, Country.POLAND,
            Country.PORTUGAL, Country.ROMANIA,
            Country.SPAIN, Country.THAI,
            Country.TURKEY, Country.USA, Country.WORLD,
            Country.BULGARIA
        };
}
