/*
 * Singleton holding server config state. Awake sets isResponse to true directly, while
 * GetServerConfig sets it only when its WWW request returns without error.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ServerConfig : MonoBehaviorSingleton<ServerConfig>
{
    public bool isResponse = false;

    public bool isWorldVersionOpen = true;

    void Awake()
    {
        isResponse = true;
    }

    public override void Init()
    {
    }

    IEnumerator GetServerConfig()
    {
        string url = string.Empty;
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            isResponse = true;
        }
    }
}
