/*
 * Serializable list of FBPlayer records, looked up by fbid and updated from account check results.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class FBPlayers
{
    public List<FBPlayer> fbPlayers = new List<FBPlayer>();

    public FBPlayers() { }

    public void RecvFBAcountsCheckResult(string fbid, FBAcountsCheckResult result)
    {
        FBPlayer p = Find(fbid);
        // Only a newly created player is marked as checked; an existing one just has the new
        // result merged in.
        if(p == null)
        {
            p = new FBPlayer(fbid);
            p.isChecked = true;
            fbPlayers.Add(p);
        }
        p.AddCheckResult(result);
    }

    public FBPlayer Find(string fbid)
    {
        FBPlayer find = null;
        foreach (FBPlayer p in fbPlayers)
        {
            if (p.fbid == fbid)
            {
                find = p;
                break;
            }
        }
        return find;
    }
}
