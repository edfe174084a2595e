/*
 * A serializable record of guest logins: every saved UUID item and the one used last.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TouristPlayer
{
    public List<UUIDItem> uuidItems = new List<UUIDItem>();
    public UUIDItem lastLoginItem;
}
