/*
 * Screenshooter subclass with login tip methods for a network error and another case.
 */
using UnityEngine;

public class LoginScreenshooter:Screenshooter
{
    //-----------------------------------------------------------------------
    public void ShowNetworkErrorTip()
    {
    }

    //-----------------------------------------------------------------------
    public  void ShowOtherTip()
    {
    }
}
