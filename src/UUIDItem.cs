/*
 * A serializable pair of a bundle id and the UUID stored for it.
 */
using System;

[Serializable]
public class UUIDItem
{
    public string bundleId;
    public string uuid;
}
