/*
 * A list of player statuses, created empty with each instance.
 */
using System.Collections.Generic;

public class PopPlayersInfo
{
    public List<PlayerStatusInfo> players = new List<PlayerStatusInfo>();
}
