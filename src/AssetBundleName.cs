/// <summary>
/// Names of asset bundles; store is its only value.
/// </summary>
public enum AssetBundleName
{
    store
}
