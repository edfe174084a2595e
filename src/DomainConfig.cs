/*
 * Maps each Country to a domain string set on this component in the Unity inspector. GetDomain
 * starts from the USA domain and overwrites it in a switch, so any country without a case falls
 * back to usaDomain. WORLD and Unknown are examples of this fallback. Each case reads exactly one
 * field, so the same field can serve several countries only if the same case target is reused.
 */
using UnityEngine;

public class DomainConfig : MonoBehaviour
{
    //备注 当修改多个时，一定左查阅是否两个国家用的同一套域名
    //            如果使用的同一套需要“同时”修改否则会出现bug
    public string czechDomain;
    public string indiaEnDomain;
    public string italyDomain;
    public string germanDomain;
    public string franceDomain;
    public string hungaryDomain;
    public string hollandDomain;
    public string greeceDomain;
    public string brazilDomain;
    public string thaiDomain;
    public string latinDomain;
    public string russianDomain;
    public string belgaDomain;
    public string spainDomain;
    public string romaniaDomain;
    public string cyprusDomain;
    public string balkansDomain;
    public string turkeyDomain;
    public string portugalDomain;
    public string ukraineDomain;
    public string polandDomain;
    public string austriaDomain;
    public string canadaDomain;
    public string canadaFranceDomain;
    public string usaDomain;
    public string irelandDomain;
    public string australiaDomain;
    public string ukDomain;
    public string denmarkDomain;
    public string arabDomain;
    public string bobaasDomain;
    public string slovakDomain;
    public string bengalDomain;
    public string finlandDomain;
    public string swedenDomain;
    public string  norwayDomain;
    public string sloveniaDomain;
    public string macedoniaDomain;
    public string estionaDomain;
    public string philippinesDomain;
    public string indonesiaDomain;
    public string bulgariaDomain;


    public  string GetDomain(Country country)
    {
        // Fallback for every country the switch does not list, such as WORLD, which is in
        // activeVersions but has no case here.
        string domain = usaDomain;

        // Some cases read fields whose names differ from the enum member, and these pairings must
        // be kept when either side is renamed.
        switch (country)
        {
            case Country.CZECH:
                domain = czechDomain;
                break;
            // AFRIKAANS reads bobaasDomain.
            case Country.AFRIKAANS:
                domain = bobaasDomain;
                break;
            case Country.ARAB:
                domain = arabDomain;
                break;
            case Country.AUSTRALIA:
                domain = australiaDomain;
                break;
            case Country.AUSTRIA:
                domain = austriaDomain;
                break;
            case Country.BALKANS:
                domain = balkansDomain;
                break;
            // BELGIUM reads belgaDomain.
            case Country.BELGIUM:
                domain = belgaDomain;
                break;
            case Country.BENGAL:
                domain = bengalDomain;
                break;
            case Country.BRAZIL:
                domain = brazilDomain;
                break;
            // BRITAIN reads ukDomain.
            case Country.BRITAIN:
                domain = ukDomain;
                break;
            case Country.CANADA:
                domain = canadaDomain;
                break;
            case Country.CANADA_FRANCE:
                domain = canadaFranceDomain;
                break;
            case Country.CYPRUS:
                domain = cyprusDomain;
                break;
            case Country.DENMARK:
                domain = denmarkDomain;
                break;
            // ESTONIA reads estionaDomain.
            case Country.ESTONIA:
                domain = estionaDomain;
                break;
            case Country.FINLAND:
                domain = finlandDomain;
                break;
            case Country.FRANCE:
                domain = franceDomain;
                break;
            case Country.GERMAN:
                domain = germanDomain;
                break;
            case Country.GREECE:
                domain = greeceDomain;
                break;
            case Country.HOLLAND:
                domain = hollandDomain;
                break;
            case Country.HUNGARY:
                domain = hungaryDomain;
                break;
            // INDIA_ENGLISH reads indiaEnDomain.
            case Country.INDIA_ENGLISH:
                domain = indiaEnDomain;
                break;
            case Country.IRELAND:
                domain = irelandDomain;
                break;
            case Country.ITALY:
                domain = italyDomain;
                break;
            case Country.LATIN:
                domain = latinDomain;
                break;
            case Country.MACEDONIA:
                domain = macedoniaDomain;
                break;
            // The enum member NORMAY reads norwayDomain.
            case Country.NORMAY:
                domain = norwayDomain;
                break;
            case Country.POLAND:
                domain = polandDomain;
                break;
            case Country.PORTUGAL:
                domain = portugalDomain;
                break;
            case Country.ROMANIA:
                domain = romaniaDomain;
                break;
            case Country.RUSSIAN:
                domain = russianDomain;
                break;
            case Country.SLOVAK:
                domain = slovakDomain;
                break;
            case Country.SLOVENIA:
                domain = sloveniaDomain;
                break;
            case Country.SPAIN:
                domain = spainDomain;
                break;
            case Country.SWEDEN:
                domain = swedenDomain;
                break;
            case Country.THAI:
                domain = thaiDomain;
                break;
            case Country.TURKEY:
                domain = turkeyDomain;
                break;
            case Country.UKRAINE:
                domain = ukraineDomain;
                break;
            // USA is listed explicitly, but it gives the same value as the fallback.
            case Country.USA:
                domain = usaDomain;
                break;
            case Country.PHILIPPINES:
                domain = philippinesDomain;
                break;
            case Country.INDONESIA:
                domain = indonesiaDomain;
                break;
            case Country.BULGARIA:
                domain = bulgariaDomain;
                break;

        }
        // The field's value is returned as is, with no check for an empty or unassigned domain, so
        // callers get whatever the inspector holds.
        return domain;
    }
}
