/*
 * Wraps a loaded AssetBundle so that a named asset can be loaded from it.
 */
using UnityEngine;

public class AssetLoadRequest
{
    private AssetBundle bundle;

    public AssetLoadRequest(AssetBundle bundle)
    {
        this.bundle = bundle;
    }

    public Object GetObject(string name)
    {
        return bundle.LoadAsset(name);
    }
}
