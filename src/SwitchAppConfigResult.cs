/*
 * Holds one switch-app server answer, with a default for each field whose key is absent. The JSON
 * constructor sets fields by key, turns enable off for players whose original country is WORLD,
 * and stamps lastRequestTime. SwitchApp uses that stamp to throttle the next request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Boomlagoon.JSON;

public class SwitchAppConfigResult
{
    public bool enable = false;
    public int displayInterval = 24 * 3600;//display app top icon interval

    public string message;
    public bool autoJump = false;
    public string appUrl;
    public bool displayBackOld = false;

    public bool forceSwitchNew = false;

    /// <summary>
    /// No JSON key sets this, so the request throttle always uses this default.
    /// </summary>
    public long requestInterval = 24 * 3600;
    /// <summary>
    /// PlayerPrefs key under which SwitchAppTipView stores when the tip was last shown.
    /// </summary>
    public const string key = "switchApp_display";
    public long lastRequestTime;
    public SwitchAppConfigResult()
    {

    }

    /// <summary>
    /// Flags arrive as integers and only 1 counts as true. Keys with empty or null values are skipped
    /// and keep their defaults.
    /// </summary>
    public SwitchAppConfigResult(string json)
    {
        Log.PrintLog("json:" + json, LogChannel.SwitchApp);
        if (string.IsNullOrEmpty(json))
        {
            Log.PrintLog("json is null", LogChannel.ServerConfig);
            return;
        }
        // A non-integer flag or interval makes int.Parse throw, which leaves the constructor
        // before lastRequestTime is set. Unknown keys fall through the switch.
        IDictionary data = JsonMapper.ToObject(json);
        if (data != null)
        {
            foreach (string ikey in data.Keys)
            {
                if (data[ikey] == null || string.IsNullOrEmpty(data[ikey].ToString()))
                {
                    Log.PrintLog("key:" + ikey + " is null", LogChannel.ServerConfig);
                    continue;
                }
                switch (ikey)
                {
                    case "enable":
                        enable = int.Parse(data[ikey].ToString()) == 1;
                        break;
                    case "display_interval":
                        displayInterval = int.Parse(data[ikey].ToString());
                        break;
                    case "message":
                        message = data[ikey].ToString();
                        break;
                    case "auto_jump":
                        autoJump = int.Parse(data[ikey].ToString()) == 1;
                        break;
                    case "new_app_url":
                        appUrl = data[ikey].ToString();
                        // Also stores the URL as SwitchApp's packageName, which Android uses as
                        // the package to check, start or look up in the store.
                        MonoBehaviorSingleton<SwitchApp>.Instance.packageName = appUrl;
                        break;
                    case "display_back_to_old":
                        displayBackOld = int.Parse(data[ikey].ToString()) == 1;
                        break;
                    case "force_switch_new":
                        forceSwitchNew = int.Parse(data[ikey].ToString()) == 1;
                        break;
                }
            }

            if (enable && MonoBehaviorSingleton<ServerRouteManager>.Instance.originalCountry == Country.WORLD)
            {
                enable = false;
            }
            // Not reached for empty JSON, so lastRequestTime stays 0 and the next throttle check
            // sees a large elapsed time.
            lastRequestTime = ApplicationManager.GetTimeStamp();
        }
    }
}
