/*
 * Serializable account record holding the tourist player, the Facebook players and the confirmed
 * country; the constructor creates the first two empty.
 */
using UnityEngine;
using System;

[Serializable]
public class IOSAccountsData
{
    //当前的tourist uuid。客户端存储
    public TouristPlayer tPlayer;
    //facebook fbid。key：fbid。
    public FBPlayers fbPlayers;
    public Country confirmedCountry;

    public IOSAccountsData()
    {
        tPlayer = new TouristPlayer();
        fbPlayers = new FBPlayers();
    }

}
