using UnityEngine;

/// <summary>
/// The scene's one T, else a new GameObject holding T that lasts across scenes; null once the
/// application quits.
/// </summary>
public class MonoBehaviorSingleton<T> : MonoBehaviour where T : MonoBehaviorSingleton<T>
{
    private static T instance;
    private bool isQuitting;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(instance.gameObject);
                instance.Init();
            }
            return instance.isQuitting ? null : instance;
        }
    }

    public virtual void Init()
    {
    }

    private void OnDestroy()
    {
        OnDestroyed();
    }

    protected virtual void OnDestroyed()
    {
    }

    private void OnApplicationQuit()
    {
        ApplicationQuit();
    }

    public void ApplicationQuit()
    {
        isQuitting = true;
    }
}
