/*
 * Serializable data holder with one field, the appid string.
 */
using UnityEngine;
using System;

[Serializable]
public class DetermineGameServerResultData
{
    public string appid;


}
