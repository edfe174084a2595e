using System;

/// <summary>
/// No scenes are loaded in this client: loading one only records its name.
/// </summary>
public class SceneLoaderManager : MonoBehaviorSingleton<SceneLoaderManager>
{
    public string currentSceneName;

    public override void Init()
    {
    }

    public static void LoadNoTaskOnlyScene(string sceneName)
    {
        MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName = sceneName;
        Action handler = Singleton<EventSystem>.Instance.loginSceneLoadCompleteHandler;
        if (sceneName == "Login" && handler != null)
        {
            handler();
        }
    }
}
