/*
 * Gives the server domain for ServerRouteManager's current country, found through the scene's
 * DomainConfig on each read.
 */
using UnityEngine;

public class DomainDefault : Singleton<DomainDefault>
{
    public string domain
    {
        get { return Object.FindObjectOfType<DomainConfig>().GetDomain(MonoBehaviorSingleton<ServerRouteManager>.Instance.country); }
    }
}
