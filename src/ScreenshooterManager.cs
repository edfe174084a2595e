/*
 * Singleton component registered through MonoBehaviorSingleton, with empty Start and Init.
 */
using UnityEngine;

public class ScreenshooterManager : MonoBehaviorSingleton<ScreenshooterManager> {
    //--------------------------------
    void Start()
    {

    }
    public override void Init()
    {
    }
}
