/*
 * Result of a Facebook account check: a list of other apps, each known only by its Facebook app
 * id.
 */
using System.Collections.Generic;

public class FBAcountsCheckResult
{
    public FBAcountsCheckData data = new FBAcountsCheckData();
}

public class FBAcountsCheckData
{
    public List<FBOtherAppAccountData> apps = new List<FBOtherAppAccountData>();
}

public class FBOtherAppAccountData
{
    public string fb_app_id;
}
