/*
 * Screenshooter subclass exposing room tip methods for general, sit-and-go and competition cases.
 */
using UnityEngine;

public class RoomScreenshooter:Screenshooter
{
    //-----------------------------------------------------------------------
    public void ShowOtherTips()
    {

    }

    public void ShowSitAndGoTips()
    {
    }

    public void ShowCompetitionTips()
    {
    }
}
