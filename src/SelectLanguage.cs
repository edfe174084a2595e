/*
 * Takes a country by enum name, typically from a UI event, applies it to server routing, then
 * hides the selection's children.
 */
using System;
using UnityEngine;

public class SelectLanguage : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SelectCountry(string countryName)
    {
        // Enum.Parse throws on a name that is not a Country member, so event strings must match
        // enum names exactly.
        Country country = (Country)Enum.Parse(typeof(Country), countryName);
        // On iPhone this sets the country and notifies Configs and IOSAcountsManager directly.
        // Elsewhere SelectCountryLanguage also saves the choice, updates fonts and the AMF
        // gateway, and starts the server change.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            MonoBehaviorSingleton<ServerRouteManager>.Instance.country = country;
            MonoBehaviorSingleton<Configs>.Instance.ServerChanged();
            MonoBehaviorSingleton<IOSAcountsManager>.Instance.DevelopChangeCountry();
        }
        else
        {
            MonoBehaviorSingleton<ServerRouteManager>.Instance.SelectCountryLanguage(country);
        }
        Show(false);
    }

    public void Show(bool isShow)
    {
        // Toggles every direct child but not this object itself, so the selector stays active and
        // can be shown again.
        foreach (Transform item in transform)
        {
            item.gameObject.SetActive(isShow);
        }
    }

    private void OnGUI()
    {

    }
}
