using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the view bundles that ship with the game from Resources/Bundles/&lt;bundleName&gt;.json.
/// </summary>
public class AssetManager : MonoBehaviorSingleton<AssetManager>
{
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    public override void Init()
    {
    }

    /// <summary>
    /// Hands the callback a request for the loaded bundle, or null when the bundle or the asset is not there.
    /// </summary>
    public void LoadAssetBundle(string assetName, string bundleName, MonoBehaviour mono, Action<AssetLoadRequest> callback)
    {
        AssetBundle bundle;
        if (!bundles.TryGetValue(bundleName, out bundle))
        {
            bundle = AssetBundle.LoadFromFile(Path.Combine(AppContext.BaseDirectory, "Resources", "Bundles", bundleName + ".json"));
            if (bundle != null)
            {
                bundles[bundleName] = bundle;
            }
        }
        callback(bundle != null && bundle.LoadAsset(assetName) != null ? new AssetLoadRequest(bundle) : null);
    }

    public void Unload(string bundleName)
    {
        AssetBundle bundle;
        if (bundles.TryGetValue(bundleName, out bundle))
        {
            bundles.Remove(bundleName);
            bundle.Unload(false);
        }
    }
}
