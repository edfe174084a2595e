/*
 * Both login paths set the player's login type and run HttpLogin: the tourist path with an empty
 * fbid, the Facebook path with the id that FB.LogIn hands back. HttpLogin reads or creates a saved
 * device uuid and posts it with the fbid. On success it stores the uid and token, starts the
 * Android IAP service and passes the ip and port to SocketManager; on error it hands over to
 * SocketErrorManager.
 */
using System;
using System.Collections;
using Facebook.Unity;
using LitJson;
using UnityEngine;

/// <summary>
/// Logs in at the game's web server (guest uuid, and the fbid for a Facebook login); the answer
/// gives the player's uid and token and the socket server the SocketManager connects to.
/// </summary>
public class LoginManager : MonoBehaviorSingleton<LoginManager>
{
    /// <summary>
    /// PlayerPrefs key for the guest uuid; changing it makes every existing install create a new
    /// uuid.
    /// </summary>
    private const string uuidKey = "TouristUUID";

    public bool isLoginSuccess;

    public override void Init()
    {
    }

    public void TouristLogin()
    {
        Singleton<Player>.Instance.PlayerLoginType = Config.LoginType.kLoginTypeTourist;
        StartCoroutine(HttpLogin(string.Empty));
    }

    public void FBLoginTask(bool isReconnect)
    {
        FB.LogIn(delegate (string fbid)
        {
            Singleton<Player>.Instance.FacebookId = fbid;
            Singleton<Player>.Instance.PlayerLoginType = Config.LoginType.kLoginTypeFb;
            StartCoroutine(HttpLogin(fbid));
        });
    }

    private IEnumerator HttpLogin(string fbid)
    {
        if (!PlayerPrefs.HasKey(uuidKey))
        {
            // Created once per install and kept, so each later login sends the same uuid; the "N"
            // format gives 32 hex digits without hyphens.
            PlayerPrefs.SetString(uuidKey, Guid.NewGuid().ToString("N"));
            PlayerPrefs.Save();
        }
        WWWForm form = new WWWForm();
        form.AddField("uuid", PlayerPrefs.GetString(uuidKey));
        form.AddField("fbid", fbid);
        WWW www = new WWW(Singleton<ProtocolDefault>.Instance.http + "://" + Singleton<DomainDefault>.Instance.domain + "/login.php", form);
        yield return www;
        if (www.error != null)
        {
            Log.PrintLogWarring("login: " + www.error);
            Singleton<SocketErrorManager>.Instance.NetworkErrorTasks(false);
            yield break;
        }
        JsonData data = JsonMapper.ToObject(www.text);
        // uint.Parse throws on a uid that is not an unsigned number, which ends the coroutine
        // before the token is stored.
        Singleton<Player>.Instance.UserId = uint.Parse(data["uid"].ToString());
        Singleton<Player>.Instance.Token = (string)data["token"];
        Singleton<AndroidIAP>.Instance.StartupInitService();
        // Comes last, so the socket connects only after the uid and token are set.
        MonoBehaviorSingleton<SocketManager>.Instance.HttpLoginSuccese((string)data["ip"], (string)data["port"]);
    }
}
