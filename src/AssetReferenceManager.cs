/*
 * Keeps, for each bundle name, the GameObjects built from that bundle. Each frame Update drops
 * destroyed objects and asks AssetManager to unload any bundle whose list has emptied.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unloads a bundle once every object made from it is gone.
/// </summary>
public class AssetReferenceManager : MonoBehaviorSingleton<AssetReferenceManager>
{
    private Dictionary<string, List<GameObject>> references = new Dictionary<string, List<GameObject>>();

    public override void Init()
    {
    }

    public void AddAssetReference(string bundleName, GameObject obj)
    {
        if (!references.ContainsKey(bundleName))
        {
            references[bundleName] = new List<GameObject>();
        }
        references[bundleName].Add(obj);
    }

    private void Update()
    {
        // The keys are copied first because the loop removes dictionary entries, which a live key
        // enumeration would not allow.
        foreach (string bundleName in new List<string>(references.Keys))
        {
            // Unity's == null is also true for destroyed objects, so this clears the entries whose
            // object was destroyed.
            references[bundleName].RemoveAll(obj => obj == null);
            if (references[bundleName].Count == 0)
            {
                references.Remove(bundleName);
                MonoBehaviorSingleton<AssetManager>.Instance.Unload(bundleName);
            }
        }
    }
}
