/*
 * Checks with the server whether players should move to another app, and acts on the answer.
 * GetSwitchAppConfig throttles requests using the previous result's request interval.
 * GetServerConfig then fetches app_migration.php with a timeout of 30 that restarts the request,
 * and parses the reply into result. Depending on the reply it jumps, opens the other app or queues
 * a tip popup. AutoJump, Download and OpenApp hand off to the store or to the other app and then
 * end this app, with separate paths for Android and other platforms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Boomlagoon.JSON;

public class SwitchApp : MonoBehaviorSingleton<SwitchApp>
{
    /// <summary>
    /// Set true after the WORLD shortcut and after every completed fetch, successful or not; a
    /// throttled call leaves it unchanged.
    /// </summary>
    public bool isResponse = false;

    public SwitchAppConfigResult result;
    /// <summary>
    /// On Android it queries the device on every read; elsewhere it is canOpenApp below, cached and
    /// refreshed on resume.
    /// </summary>
    public bool CanOpenApp
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return Singleton<AndroidIAP>.Instance.IsInstalledApk(packageName);
            }
            return canOpenApp;
        }
    }

    public bool canOpenApp;

	public static string appScheme = "EvlaraWorldPoker";

    public string packageName;

    void Start()
    {
        canOpenApp = Singleton<IOSUtility>.Instance.CanOpenApp();
    }

    public override void Init()
    {

    }

    void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            canOpenApp = Singleton<IOSUtility>.Instance.CanOpenApp();
        }
    }

    public void GetSwitchAppConfig()
    {
        // Players whose original country is WORLD never fetch the config.
        if (MonoBehaviorSingleton<ServerRouteManager>.Instance.originalCountry == Country.WORLD)
        {
            isResponse = true;
            return;
        }

        if (result != null)
        {
            // Skips the request while less than requestInterval has passed since the last parse.
            // With an interval of 86400 and a previous request 1000 earlier, the offset is 1000
            // and the call returns early.
            long now = ApplicationManager.GetTimeStamp();
            long offset = now - result.lastRequestTime;
            if (offset < result.requestInterval)
            {
                return;
            }
        }
        StartCoroutine(GetServerConfig());
    }

    public IEnumerator GetServerConfig()
    {
        string url = Singleton<ProtocolDefault>.Instance.http + "://" + Singleton<DomainDefault>.Instance.domain + "/android/app_migration.php";
        Timeout.AddTimeoutTo(this.gameObject, TimeOutCallback, 30);
        WWW www = new WWW(url);
        yield return www;
        Timeout.RemoveTimeout(this.gameObject);
        // On error the previous result is kept and no action is taken.
        if (!string.IsNullOrEmpty(www.error))
        {
            Log.PrintLogWarring("swicth app config error:" + www.error);
        }
        else
        {
            result = new SwitchAppConfigResult(www.text);
            if (result.enable)
            {
                if (result.autoJump)
                {
                    AutoJump();
                }
                else
                {
                    // When switching is forced and the other app can be opened, it opens directly.
                    // Otherwise a tip is shown, and forceSwitchNew lets it bypass the display
                    // interval.
                    if (result.forceSwitchNew && MonoBehaviorSingleton<SwitchApp>.Instance.CanOpenApp)
                    {
                        OpenApp();

                    }
                    else
                    {
                        SwitchAppTipView.ShowSwitchAppTip(result.forceSwitchNew);
                    }
                }
            }
        }
        isResponse = true;
    }

    void TimeOutCallback()
    {
        // Stops the pending request coroutine before starting a fresh one, so only one fetch runs
        // at a time.
        StopAllCoroutines();
        StartCoroutine(GetServerConfig());
    }

    public void AutoJump()
    {
        if (!MonoBehaviorSingleton<SwitchApp>.Instance.CanOpenApp)
        {
            Download();
        }
        else
        {
            OpenApp();
        }
    }

    public void Download()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android opens the store page for packageName, which the config parser fills from
            // new_app_url. Other platforms open result.appUrl, so result must already be set.
            string url = "market://details?id=" + packageName;
            Application.OpenURL(url);
            Singleton<AndroidIAP>.Instance.FinishUnityActivity();
        }
        else
        {
            Application.OpenURL(result.appUrl);
            Singleton<IOSUtility>.Instance.ExitApplication();
        }
    }
    public void OpenApp()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Singleton<AndroidIAP>.Instance.StartApp(packageName);
            Singleton<AndroidIAP>.Instance.FinishUnityActivity();
        }
        else
        {
            // The other app receives the uuid and the bundle identifier as JSON, URL-escaped into
            // the query of the appScheme URL.
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("uuid", MonoBehaviorSingleton<AccountBindingManager>.Instance.uuid);
            param.Add("bundleIdentifier", Application.bundleIdentifier);
            string json = JsonMapper.ToJson(param);
            if (string.IsNullOrEmpty(json))
            {
                Log.PrintLogWarring("json is null");
                return;
            }
            Log.PrintLog("open:" + appScheme + "://?json=" + WWW.EscapeURL(json), LogChannel.SwitchApp);
            Application.OpenURL(appScheme + "://?json=" + WWW.EscapeURL(json));
            Singleton<IOSUtility>.Instance.ExitApplication();
        }
    }

    public void Screenshooter()
    {
    }

    public void Screenshooter2()
    {
    }
}
